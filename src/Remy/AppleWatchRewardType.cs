/*
 * Reward kinds numbered from one, so ePickerLast comes out as 9.
 */
namespace Remy
{
    public enum AppleWatchRewardType
    {
        eGold = 1,
        eStars,
        eHeart,
        eUnlimitedHeart,
        ePicker,
        eSwaper,
        eColorBomb,
        eMagicWand,
        ePickerLast
    }
}
