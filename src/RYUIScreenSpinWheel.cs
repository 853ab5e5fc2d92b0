/*
 * Runs the daily wheel. OnClickSpin uses up a free spin by raising the stored stop count, draws a
 * weighted item with PickItem and tweens the wheel onto it, and the tween's completion calls
 * CreditItem. Spins left is the configured free count minus that stop count, so a watched rewarded
 * video buys a spin by lowering it. mIsSpinning stays set for the whole animation and blocks new
 * spins and the back button.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spin wheel: each spin picks one of the wheel's items (gold, stars, the jackpot's gold) by its probability and credits it. The day's free spins are
/// counted by the stop button count; with none left a rewarded video can give one more.
/// </summary>
public class RYUIScreenSpinWheel : RYUserInterface
{
    #region VARIABLES

    private const float kSpinDuration = 3f;
    private const int kSpinTurns = 5;

    [SerializeField] List<SpinInfo> mWheelItems;
    [SerializeField] Transform mWheel;
    [SerializeField] Button mSpinButton;
    [SerializeField] GameObject mWatchAdButton;
    [SerializeField] TextMeshProUGUI mTitleText, mSpinsLeftText, mRewardText;
    [SerializeField] Image mRewardImage;

    /// <summary>
    /// Set when the opening data has a from_prepointer key at all, whatever its value; closing then
    /// resumes the level map's pre-pointer checks.
    /// </summary>
    private bool mFromPrePointer;
    private bool mIsSpinning;

    #endregion

    #region SETUP

    public override void UpdateDetails(object data)
    {
        UserInterfaceCommunicationData communicationData = data as UserInterfaceCommunicationData;
        Dictionary<string, object> otherData = communicationData != null ? communicationData.mOtherData as Dictionary<string, object> : null;
        mFromPrePointer = otherData != null && otherData.ContainsKey("from_prepointer");
        mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("spin_wheel_title");
        mRewardText.text = string.Empty;
        RefreshSpins();
        base.UpdateDetails(data);
    }

    /// <summary>
    /// Can go negative once the stop count passes the free spins, e.g. 3 free and a count of 4
    /// gives -1; callers treat any value at or below 0 as none left.
    /// </summary>
    int GetSpinsLeft()
    {
        int freeSpins = Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeTrails));
        return freeSpins - RYUserConfigManager.SharedInstance().GetStopButtonCount();
    }

    bool IsVideoSpinOffered()
    {
        object required = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eRewardedAdsRequiredInSpinWheel);
        object level = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eRewardedAdsRequiredLevelInSpinWheel);
        // Needs the config flag, a current level (completed levels plus one) at or above the
        // configured level, 10 when that entry is missing, and a rewarded video ready for the spin
        // wheel area.
        return required != null && Convert.ToBoolean(required)
            && RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= (level != null ? Convert.ToInt32(level) : 10)
            && RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eRewardedVideo, AdsDisplayArea.eSpinWheel);
    }

    void RefreshSpins()
    {
        int spinsLeft = Mathf.Max(0, GetSpinsLeft());
        mSpinsLeftText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("spin_wheel_spins_left"), spinsLeft);
        mWatchAdButton.SetActive(spinsLeft == 0 && IsVideoSpinOffered());
    }

    #endregion

    #region SPIN

    public void OnClickSpin()
    {
        // Ignores taps during the animation so one spin is never counted or paid twice.
        if (mIsSpinning)
        {
            return;
        }
        if (GetSpinsLeft() <= 0)
        {
            mRewardText.text = RYLocalizationManager.SharedInstance().getLocalizedString("spin_wheel_no_spins");
            RefreshSpins();
            return;
        }
        mIsSpinning = true;
        mSpinButton.interactable = false;
        // Raising the stop count here is what lowers GetSpinsLeft by one for the next check.
        int stopCount = RYUserConfigManager.SharedInstance().GetStopButtonCount() + 1;
        RYUserConfigManager.SharedInstance().SetStopButtonCount(stopCount);
        RYUserConfigManager.SharedInstance().SetTotalSpinButtonCount(RYUserConfigManager.SharedInstance().GetTotalSpinButtonCount() + 1);
        // Only on the first counted spin with no first tap date stored, the time saved under
        // current_time_new becomes that date and the level map recomputes its target time.
        if (stopCount == 1 && RYUserConfigManager.SharedInstance().GetFirstTappedDate() == 0 && PlayerPrefs.HasKey("current_time_new"))
        {
            RYUserConfigManager.SharedInstance().SetFirstTappedDate(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).GetComponent<RYLevelMapScreen>().SetTargetTime();
        }

        int index = PickItem();
        SpinInfo item = mWheelItems[index];
        // The picked count is stored as the pending spin state before the animation; CreditItem
        // sets it back to 0 after paying.
        RYUserConfigManager.SharedInstance().SetSpinWheelState(item.mItemCount);
        // Negative z turns clockwise: five full turns plus the item's share of a circle, e.g. 8
        // items and index 3 give -1800 - 135 = -1935 degrees; FastBeyond360 keeps the extra turns.
        float angle = -360f * kSpinTurns - index * 360f / mWheelItems.Count;
        mWheel.DORotate(new Vector3(0f, 0f, angle), kSpinDuration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            CreditItem(item);
            mIsSpinning = false;
            mSpinButton.interactable = true;
            RefreshSpins();
        });
    }

    /// <summary>
    /// An item by the wheel's probabilities; the jackpot only while it has not been won.
    /// </summary>
    int PickItem()
    {
        // Once the jackpot flag is set its slot is left out of both the total and the walk, so it
        // cannot be drawn again.
        bool jackpotWon = RYUserConfigManager.SharedInstance().GetJackpotFlag();
        float total = 0f;
        foreach (SpinInfo info in mWheelItems)
        {
            if (!(jackpotWon && info.mItemNumber == (int)SpinRewards.eJackpot))
            {
                total += info.mProbability;
            }
        }
        // Each eligible weight is subtracted until the remainder drops below 0: with weights 50,
        // 30 and 20 a pick of 65 leaves 15, then -15, giving index 1.
        float pick = UnityEngine.Random.Range(0f, total);
        int last = 0;
        for (int i = 0; i < mWheelItems.Count; i++)
        {
            if (jackpotWon && mWheelItems[i].mItemNumber == (int)SpinRewards.eJackpot)
            {
                continue;
            }
            last = i;
            pick -= mWheelItems[i].mProbability;
            if (pick < 0f)
            {
                return i;
            }
        }
        // A float Random.Range can return the total itself, which never drops below 0; the last
        // eligible index then wins.
        return last;
    }

    void CreditItem(SpinInfo inItem)
    {
        SpinRewards reward = (SpinRewards)inItem.mItemNumber;
        // Star items pay stars; every other item, the jackpot included, pays gold bars.
        CurrencyType currency = reward == SpinRewards.eStar ? CurrencyType.eStars : CurrencyType.eGoldBars;
        RYUserConfigManager.SharedInstance().SetUserBalance(currency, RYUserConfigManager.SharedInstance().GetUserBalance(currency) + inItem.mItemCount, true);
        if (reward == SpinRewards.eJackpot)
        {
            RYUserConfigManager.SharedInstance().SetJackpotFlag(true);
        }
        RYUserConfigManager.SharedInstance().SetTotalItemsCollectedSoFarFromSpinWheel(reward, RYUserConfigManager.SharedInstance().GetTotalItemsCollectedSoFarFromSpinWheel(reward) + inItem.mItemCount);
        RYUserConfigManager.SharedInstance().SetPreviousItemValue(inItem.mItemNumber);
        RYUserConfigManager.SharedInstance().SetSpinWheelState(0);
        RYUserConfigManager.SharedInstance().SaveUpdatedUserData();
        RYAppsFlyerManager.SharedInstance().SpinWheelreward((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString(), reward.ToString(), inItem.mItemCount);

        mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForSpinReward(reward);
        mRewardText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("spin_wheel_reward"), inItem.mItemCount, RYLocalizationManager.SharedInstance().getLocalizedString("spin_reward_" + reward));
    }

    public void OnClickWatchAd()
    {
        mWatchAdButton.SetActive(false);
        RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eRewardedVideo, (watched, noAdAvailable) =>
        {
            if (watched)
            {
                RYAnalyticsEventManager.SharedInstance().Ads_Interaction(AdsType.eRewardedVideo, AdsDisplayArea.eSpinWheel);
                // One less on the stop count gives GetSpinsLeft one more spin; the refresh runs
                // whether or not the video was watched.
                RYUserConfigManager.SharedInstance().SetStopButtonCount(RYUserConfigManager.SharedInstance().GetStopButtonCount() - 1);
            }
            RefreshSpins();
        }, AdsDisplayArea.eSpinWheel, "Spin_Wheel");
    }

    #endregion

    #region OVERRIDES

    public override void OnBackButtonClick()
    {
        // Closing is refused mid-spin so the tween's completion still credits and refreshes an
        // open screen.
        if (mIsSpinning)
        {
            return;
        }
        if (mFromPrePointer)
        {
            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).GetComponent<RYLevelMapScreen>().PrePointerChecks();
        }
        base.OnBackButtonClick();
    }

    #endregion
}
