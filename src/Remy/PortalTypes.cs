/*
 * eOpen is another name for CellPortalType.eNone, whose value is zero.
 */
namespace Remy
{
    public static class PortalTypes
    {
        public const CellPortalType eOpen = CellPortalType.eNone;
    }
}
