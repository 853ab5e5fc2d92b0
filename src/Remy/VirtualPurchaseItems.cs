/*
 * Virtual purchase items: four boosters and a capacity increase, with eNone as 0.
 */
namespace Remy
{
    public enum VirtualPurchaseItems
    {
        eNone = 0,
        eSmasher,
        eSwapper,
        eColorBomb,
        eMagicWand,
        eIncreaseCapacity
    }
}
