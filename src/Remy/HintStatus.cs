/*
 * Hint modes numbered 0 to 2; OFF is another name for eNoHint.
 */
namespace Remy
{
    public enum HintStatus
    {
        eNoHint = 0,
        eLevelSpecific = 1,
        ePooledHints = 2,
        OFF = eNoHint
    }
}
