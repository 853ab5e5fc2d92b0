/*
 * Supported languages: English is 0 and Japanese is 1.
 */
namespace Remy
{
    public enum Languages
    {
        eEnglish = 0,
        eJapanese
    }
}
