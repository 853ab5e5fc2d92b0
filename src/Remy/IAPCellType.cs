/*
 * Purchase cell kinds: normal 0, combo 1.
 */
namespace Remy
{
    public enum IAPCellType
    {
        eNormal = 0,
        eCombo
    }
}
