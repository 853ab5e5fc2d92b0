/*
 * Level theme kinds: indoor (0) or outdoor (1).
 */
namespace Remy
{
    public enum ThemeType
    {
        eIndoor = 0,
        eOutdoor
    }
}
