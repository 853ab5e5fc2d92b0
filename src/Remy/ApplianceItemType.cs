/*
 * Selects all (0), left (1) or right (2) appliance items.
 */
namespace Remy
{
    public enum ApplianceItemType
    {
        eAllItems = 0,
        eLeftItems,
        eRightItems
    }
}
