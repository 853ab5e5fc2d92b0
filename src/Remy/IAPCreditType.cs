/*
 * Eight purchase credit kinds numbered 0 to 7, with gold first.
 */
namespace Remy
{
    public enum IAPCreditType
    {
        eIAPitemGold = 0,
        eIAPitemStar,
        eUnlimitedHeart,
        ePicker,
        eSwaper,
        eColorBomb,
        eMagicWand,
        eCharacter
    }
}
