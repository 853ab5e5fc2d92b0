/*
 * Upgrade prompt kinds: none, a general upgrade, or a forced one.
 */
namespace Remy
{
    public enum VersionUpgradeType
    {
        eNone = 0,
        eGeneral,
        eForced
    }
}
