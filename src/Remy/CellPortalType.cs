/*
 * Portal role of a cell: none 0, entry 1, exit 2.
 */
namespace Remy
{
    public enum CellPortalType
    {
        eNone = 0,
        eEntry,
        eExit
    }
}
