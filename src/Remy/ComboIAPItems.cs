/*
 * Combo pack items with explicit values 1 to 5.
 */
namespace Remy
{
    public enum ComboIAPItems
    {
        ePicker = 1,
        eSwapper = 2,
        eColorBomb = 3,
        eUnlimitedLives = 4,
        eMagicBowl = 5
    }
}
