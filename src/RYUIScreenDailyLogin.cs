using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Remy.UserInterface;
using Remy;
using Spine.Unity;
using DG.Tweening;
using SlimUI.ModernMenu;
using TMPro;
using UnityEngine.UI;

public class RYUIScreenDailyLogin : RYUserInterface
{
    #region Editor Var
    /// <summary>
    /// Both prefabs are switched active only while CreateCells instantiates from them, so the
    /// clones start active; they are switched off again at the end of that method.
    /// </summary>
    [SerializeField] GameObject mCellPrefab;
    [SerializeField] GameObject mGiantCellPrefab;
    [SerializeField] GridLayoutGroup mCommonCellGrid;
    [SerializeField] Transform mGiantCellHolder;
    [SerializeField] TextMeshProUGUI mTitleText, mHeaderText;
    /// <summary>
    /// Zero-based index of the day shown as claimable and the index into mCellList for the current
    /// cell. UpdateDetails sets it, OnClickContinue resets it to 0 and OnClickRegainCallback sets
    /// it to the streak index.
    /// </summary>
    int mCurDayIndex;
    /// <summary>
    /// Date taken from UpdateDetails and written as the saved login date on restart, on regain and
    /// at the end of a cycle.
    /// </summary>
    DateTime mNewCurrentDate;
    [SerializeField] GameObject mOnClickSkipPanel; 
    [SerializeField] GameObject mOnClickSkipCellEffectPanel, mOnClickAnywherePanel;
    [SerializeField] CanvasGroup mOnClickContinuePanel;
    [SerializeField] GameObject mOnClikIntroContinuePanel;
    [SerializeField] Material mGreyScaleMaterial;
    /// <summary>
    /// Although serialized, CreateCells destroys every entry and replaces the list with freshly
    /// instantiated cells each time it runs.
    /// </summary>
    [SerializeField] List<RYDailyLoginCell> mCellList;
    [SerializeField] RYSpineAnimationUIModel mCatSpine;
    [SerializeField] RYChefUI mWitchSpine;
    /// <summary>
    /// Taken from the giant cell inside CreateCells, so it stays null until cells have been built
    /// once.
    /// </summary>
    RYSpineAnimationUIModel mCauldronSpine;
    /// <summary>
    /// Images flown during collection; a giant claim appends clones of element 0 to this list, so
    /// it grows with each giant claim on the same instance.
    /// </summary>
    [SerializeField] List<RYDailyRewardAnimator> mImageToAnimate;
    
    [SerializeField, Header("Don't Change Order")] List<Sprite> mRewardSpritesBasket;
    /// <summary>
    /// DistributeAndSetAnimSprites indexes this list by the integer value of a reward type, and
    /// CreateCells uses element 0 for the gold reward, so positions must line up with those values.
    /// </summary>
    [SerializeField] List<Sprite> mRewardSpritesIndividual;

    /// <summary>
    /// Each get wraps the list in a new read-only view rather than copying it, so cells see the
    /// same sprites but cannot change the list.
    /// </summary>
    public ReadOnlyCollection<Sprite> REWARD_SPRITES_BASKET { get { return mRewardSpritesBasket.AsReadOnly(); } }
    public ReadOnlyCollection<Sprite> REWARD_SPRITES_INDIVIDUAL { get { return mRewardSpritesIndividual.AsReadOnly(); } }
    /// <summary>
    /// Number of days before the current one whose status is not missed. It forms cauldron
    /// animation names such as "02_day_static" and "03_day", and sets how many extra images a giant
    /// claim clones.
    /// </summary>
    int mClaimCountTillCurDay;

    /// <summary>
    /// First cell whose configured category is giant; found by CreateCells after all cells exist.
    /// </summary>
    RYDailyLoginCell mGiantCell;
    #region Top Reward Panel
    [SerializeField, Header("Top Reward Panel")] GameObject mTopRewardBar;
    [SerializeField] Image mTopRewardBarImage;
    [SerializeField] TextMeshProUGUI mTopRewardBarCount;
    [SerializeField] ParticleSystem mTopRewardBarEffect;
    #endregion Top Reward Panel

    [SerializeField] ParticleSystem mConfettiOnFocusCurrent, mConfettiOnTickCurrent, mConfettiCommon;
    [SerializeField] RectTransform mMainPanel;

    #region Wood Board
    [SerializeField, Header("Wood Board")] Transform mLeftLeaf;
    [SerializeField] Transform mRightLeaf1;
    #endregion Wood Board

    #region Missed Panel
    [SerializeField, Header("Missed Panel")] CanvasGroup mMissedPanel;
    [SerializeField] TextMeshProUGUI mMissedTitle, mMissedDesc1, mMissedDesc2, mMissedContinue, mMissedDesc;
    [SerializeField] CanvasGroup mMissedContinueCanvasGroup;
    [SerializeField] Button mWatchAd, mPerformIAP;
    [SerializeField] TextMeshProUGUI mWatchAdText;
    [SerializeField] Text mPerformIapText;
    [SerializeField] TextMeshProUGUI mStartOverText;
    [SerializeField] GameObject mLoadingImage;

    /// <summary>
    /// Regain product id and local price for the streak day, filled when the missed panel opens and
    /// reused by the purchase call and by UpdateCurrencyValue.
    /// </summary>
    float mRegainIapPrice;
    string mRegainIapID = string.Empty;
    #endregion Missed Panel
    #region Intro Panel
    [SerializeField, Header("Intro Panel")] CanvasGroup mIntroPanel;
    [SerializeField] TextMeshProUGUI mIntroDesc, mIntroBannerText, mIntroContinue;
    [SerializeField] CanvasGroup mIntroContinueCanvasGroup;
    [SerializeField] RectTransform mIntroMask;
    /// <summary>
    /// Read from the "regainNextOnly" key; becomes the current day after a successful regain and is
    /// shown plus one in the missed message.
    /// </summary>
    int mCurDayIndexStreak;
    #endregion Intro Panel

    /// <summary>
    /// Set from UpdateDetails; when true, the entry completion sound is not played.
    /// </summary>
    bool mHasMissed;
    /// <summary>
    /// Days after this index and before the current one are reported to analytics as completed
    /// automatically when a claim is made.
    /// </summary>
    int mSavedDayIndex;
    #endregion Editor Var
    /// <summary>
    /// Public skip flags set by the skip handlers. CellEffect checks mSkipCellEffect inside its
    /// tween callbacks so pending steps stop, and mSkipAnimation is passed by ref to the giant
    /// cell's collection effect.
    /// </summary>
    public bool mSkipAnimation, mSkipCellEffect;
    /// <summary>
    /// Makes the non-giant collection animation in OnClickAnyWhere run at most once per instance,
    /// even if the claim is triggered again by autoTap or the back button.
    /// </summary>
    bool mCollectionAnimationDoneOnce = false;
    private void OnDisable()
    {
        // Drops the store-initialized handler that ShowMissedPanel may add; removing a handler
        // that was never added is a no-op in C#.
        GameEventManager.Instance.EventInappInitialized -= UpdateCurrencyValue;
    }

    #region Cells 

    /// <summary>
    /// With no argument the default Vector3 is zero, so callers use ScaleCells() to hide every cell
    /// before CellEffect grows them back to one.
    /// </summary>
    void ScaleCells(Vector3 inScale = default)
    {
        for (int i = 0; i < mCellList.Count; i++)
        {
            mCellList[i].transform.localScale = inScale;
        }
    }

    /// <summary>
    /// Maps indices 0 to 9 onto ten chain clips and anything else onto the first one; CellEffect
    /// passes a rising counter so successive cells play successive clips.
    /// </summary>
    void playSoundForCellEffect(int i, float volume = 0.5f)
    {
        switch (i)
        {
            case 0:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_01, volume: volume);
                break;
            case 1:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_02, volume: volume);
                break;
            case 2:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_03, volume: volume);
                break;
            case 3:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_04, volume: volume);
                break;
            case 4:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_05, volume: volume);
                break;
            case 5:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_06, volume: volume);
                break;
            case 6:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_07, volume: volume);
                break;
            case 7:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_08, volume: volume);
                break;
            case 8:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_09, volume: volume);
                break;
            case 9:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_10, volume: volume);
                break;
            default:
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_ingredient_match_chain_01, volume: volume);
                break;
        }
    }
    /// <summary>
    /// Each cell grows to scale one over 0.66 s, started 0.2 s after the previous one; the fourth
    /// cell, for example, starts at 0.6 s. If the skip flag is already set when the loop starts,
    /// all cells snap to one and no tweens are made. The focus sequence on the current cell starts
    /// once the completion count reaches one less than the cell count (after the sixth of seven
    /// tweens, say). Because the count keeps rising past that value, the sequence runs only once.
    /// </summary>
    void CellEffect()
    {
        int count = 0, soundCount = 0;
        for (int i = 0; i < mCellList.Count; i++)
        {
            if(mSkipCellEffect)
            {
                ScaleCells(Vector3.one);
                return;
            }
            float duration = 0.66f;
            // The delegates capture the shared locals count and soundCount, so every tween
            // advances the same counters.
            mCellList[i].transform.DOScale(Vector3.one, duration).SetDelay(i * 0.2f).OnStart(() =>
            {
                playSoundForCellEffect(soundCount++);
            }).OnComplete(() =>
            {
                if (mSkipCellEffect)
                    return;
                count++;
                if (count == mCellList.Count - 1)
                {
                    mCellList[mCurDayIndex].SetClaimBGActiveWithDelay(0.5f);
                    RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_boxopening_01);
                    mCellList[mCurDayIndex].transform.DOPunchScale(Vector3.one * 0.3f, duration, 4).SetDelay(0.5f).OnComplete(() =>
                    {
                        mOnClickAnywherePanel.SetActive(true);
                        mOnClickSkipCellEffectPanel.SetActive(false);
                    });

                    //Confetti on current Box
                    mConfettiOnFocusCurrent.transform.position = mCellList[mCurDayIndex] == mGiantCell ? mCellList[mCurDayIndex].GetDayPanelPosition() : mCellList[mCurDayIndex].transform.position;
                    mConfettiOnFocusCurrent.Play();

                    // On any day but the last, autoTap claims after the configured delay. On the
                    // last day nothing claims automatically and the cauldron pulses until the
                    // player taps.
                    if (mCurDayIndex < RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays() - 1)
                    {
                        StartCoroutine(autoTap(RYConfigManager.SharedInstance().GetDailyLoginAutoCollectTime()));
                    }
                    else
                    {
                        mCauldronSpine.transform.DOKill();
                        mCauldronSpine.transform.localScale = Vector3.one * 0.7f;

                        // From() makes the tween start at 0.75 and move to the 0.7 just set, and
                        // the endless yoyo keeps it pulsing until DOKill.
                        mCauldronSpine.transform.DOScale(Vector3.one * 0.75f, 0.5f).From().SetLoops(-1, LoopType.Yoyo);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Function to create all the cells
    /// </summary>
    void CreateCells()
    {
        // Needs mCurDayIndex within the configured day count, because it indexes mCellList with
        // it. It also needs at least one giant day, because the giant cell's cauldron is fetched
        // and used without a null check.
        int mMaxDays = RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays();

        
        // The grid uses three columns for more than five days and two otherwise; seven days gives
        // 3.
        mCommonCellGrid.constraintCount = mMaxDays > 5 ? 3 : 2;
        if (mCellList != null)
        {
            for (int i = 0; i < mCellList.Count; i++)
            {
                if (mCellList[i] != null)
                    Destroy(mCellList[i].gameObject);
            }
        }
        mCellList = new List<RYDailyLoginCell>();
        mCellPrefab.SetActive(true);
        mGiantCellPrefab.SetActive(true);

        //Instantiate all the cells
        for (int i = 0; i < mMaxDays; i++)
        {
            RYDailyLoginCell cell = null;

            DailyLoginRewardCategory mDailyRewardCategory = RYDailyLoginConfig.SharedInstance().GetRewardBoxTypeForDay(i);
            switch (mDailyRewardCategory)
            {
                // Giant days go into the separate holder; double reward days and any other
                // category share the default branch and go into the grid.
                case DailyLoginRewardCategory.eGiant:
                    cell = Instantiate(mGiantCellPrefab).GetComponent<RYDailyLoginCell>();
                    cell.transform.SetParent(mGiantCellHolder, false);
                    cell.AdjustRectTransformForGiantCell();
                    break;
                case DailyLoginRewardCategory.eDoubleReward:
                default:
                    cell = Instantiate(mCellPrefab).GetComponent<RYDailyLoginCell>();
                    cell.transform.SetParent(mCommonCellGrid.transform, false);
                    break;
            }

            cell.Init(i, REWARD_SPRITES_BASKET, REWARD_SPRITES_INDIVIDUAL);

            cell.SetDayNumberText(RYLocalizationManager.SharedInstance().getLocalizedString("journal_day") + " " + (i+1));

            // Only the current day's cell can be tapped and gets rays and star particles; a
            // non-giant current cell is also stretched to 1.1 by 1.15.
            bool isInteractable = (i == mCurDayIndex);
            cell.SetInteractable(isInteractable);

            cell.SetClaimBGVisibility(false);
            if (isInteractable)
            {
                cell.AnimateRays();
                cell.AnimateStarParticles();

                if(mDailyRewardCategory != DailyLoginRewardCategory.eGiant)
                    cell.transform.localScale = new Vector3(1.1f, 1.15f, 1f);
            }
            else
            {
                cell.transform.localScale = Vector3.one;
            }

            mCellList.Add(cell);
        }

        //UPDATE THE BASKET START STATE
        mClaimCountTillCurDay = 0;

        // For each earlier day, a missed status greys the cell and hides its check mark; any other
        // status counts as claimed. For example, with the current day at index 3 and day 1 missed,
        // the count ends at 2.
        for (int i=0; i< mCurDayIndex; i++)
        {
            RewardClaimStatus mClaimStatus = RYUserConfigManager.SharedInstance().GetLoginRewardClaimStatusForDay(i);

            if (mClaimStatus == RewardClaimStatus.eMissed)
            {
                mCellList[i].SetMaterialForCell(mGreyScaleMaterial);
                mCellList[i].ShowCheckMark(false);
            }
            else
            {
                mClaimCountTillCurDay++;
                mCellList[i].ShowCheckMark(true);
            }

            // The claim text is the enum member's name, taken from ToString.
            mCellList[i].SetClaimText(mClaimStatus.ToString());
        }
        

        mGiantCell = GetFirstDailyCellOfCategoty(DailyLoginRewardCategory.eGiant);
        mCauldronSpine = mGiantCell.GetCauldronSpine();

        // The cauldron name is built by prefixing "0" to the claimed count, so 3 claimed days give
        // "03_day_static".
        string start = "0" + mClaimCountTillCurDay + "_day_static";
        // Only on the first day, and only when the last day's gold reward count is zero, is the
        // "_02" variant of the static animation used.
        if (mCurDayIndex == 0 && RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(mMaxDays - 1, DailyLoginRewardType.eGold) == 0)
        {
            start += "_02";
        }
        mCauldronSpine.PlayAnimation(start);

        // When today is the giant day, the top bar shows the gold bar balance formatted with group
        // separators ("n0", so 12500 shows as "12,500" in an English culture); otherwise today's
        // cell animates its reward image.
        if (mCellList[mCurDayIndex] == mGiantCell)
        {
            mTopRewardBar.SetActive(true);

            long count = RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eGoldBars);
            mTopRewardBarCount.text = count.ToString("n0");
        }
        else
        {
            mCellList[mCurDayIndex].AnimateRewardImage();
        }

        // After the first day, if the last day has no configured gold, a gold reward using
        // individual sprite 0 is added to the giant cell.
        if (mCurDayIndex != 0 && RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(mMaxDays - 1, DailyLoginRewardType.eGold) == 0)
        {
            mGiantCell.CreateReward(mMaxDays - 1, false, DailyLoginRewardType.eGold, REWARD_SPRITES_INDIVIDUAL[0], true, null, 1, "WTF", true);
        }

        mCellPrefab.SetActive(false);
        mGiantCellPrefab.SetActive(false);
    }

    #endregion Cells
    /// <summary>
    /// Casts data to a string-keyed dictionary and needs all five keys. A missing key throws
    /// KeyNotFoundException and a value Convert cannot parse throws, so callers must supply the
    /// full set.
    /// </summary>
    public override void UpdateDetails(object data)
    {
        mClaimCountTillCurDay = 0;
        Dictionary<string, object> mParsedData = (Dictionary<string, object>)data;

        mCurDayIndex = Convert.ToInt32(mParsedData["curDayIndex"]);
        mNewCurrentDate = Convert.ToDateTime(mParsedData["dateTime"]);
        mHasMissed = Convert.ToBoolean(mParsedData["hasMissed"]);
        mSavedDayIndex = Convert.ToInt32(mParsedData["savedDayIndex"]);
        mCurDayIndexStreak = Convert.ToInt32(mParsedData["regainNextOnly"]);

        // The cells are built before every day's status is reset to cannot-claim-yet, so
        // CreateCells still reads the old statuses and greys the days that were missed.
        if (mHasMissed)
        {
            InitWitchWithAnimName("daily_bonus_sad", true,false,false);
            InitCat("sad", true);
            mHeaderText.gameObject.SetActive(false);

            CreateCells();
            ScaleCells();
            for (int i = 0; i < mCellList.Count; i++)
            {
                RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eCannotClaimYet);
            }
            // The first delegate runs when the scroll-open tween completes and the second when it
            // starts; here the missed panel is shown at the start and the continue panel becomes
            // tappable only at the end.
            ScrollEffectUIOpen(()=> 
            { 
                mOnClickContinuePanel.interactable = true; 
            }, ()=> 
            {
                mOnClickContinuePanel.interactable = false;
                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_failed_01);
                mOnClickSkipCellEffectPanel.SetActive(false);
                ShowMissedPanel(() => {
                    mOnClickContinuePanel.gameObject.SetActive(true);
                    mOnClickContinuePanel.transform.localScale = Vector3.one;
                });
            }, 0.75f);
        }
        else if(RYUserConfigManager.SharedInstance().IsDailyLoginIntroDone())
        {
            InitCat("idle", true);
            InitWitch();

            CreateCells();
            ScaleCells();
            mOnClickSkipCellEffectPanel.SetActive(true);
            ScrollEffectUIOpen(null, () => {
                mHeaderText.DOFade(1, 5f);
                CellEffect();
            }, 1.5f);
        }
        else
        {
            InitCat("idle", true);
            InitWitch(1,1.5f);
            mHeaderText.gameObject.SetActive(false);
            CreateCells();
            ScaleCells();
            ScrollEffectUIOpen(()=> 
            {
                mConfettiCommon.Play();
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chef_upgrade);
                mOnClickSkipCellEffectPanel.SetActive(false);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_combo_multiplier, false, 0f, 1f, 0.7f);
                ShowIntroPanel(()=> 
                {
                    mOnClikIntroContinuePanel.SetActive(true);
                    mOnClickSkipCellEffectPanel.SetActive(true);
                });
            }, null, 1.5f); 
        }

        base.UpdateDetails(data);
    }

    #region Missed and Intro
    /// <summary>
    /// The ad button is shown only when the config asks for an ad and a rewarded video is
    /// available; in every other case the purchase button is shown instead.
    /// </summary>
    void ShowAdOrIapButton()
    {
        DailyLoginStreakRegainType mRegainType = RYDailyLoginConfig.SharedInstance().GetStreakRegainTypeForDay(mCurDayIndex);
        bool mUseAD = mRegainType == DailyLoginStreakRegainType.eWatchAd && RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eRewardedVideo, AdsDisplayArea.eDailyLogin);
        mWatchAd.gameObject.SetActive(mUseAD);
        mPerformIAP.gameObject.SetActive(!mUseAD);
    }
    /// <summary>
    /// The message shows the streak index plus one, so a streak index of 4 reads as day 5. The
    /// scale tween has zero duration, so its completion, which sets the buttons and price, follows
    /// almost at once.
    /// </summary>
    void ShowMissedPanel(Action callback = null)
    {
        int dayIndex = mCurDayIndexStreak;
        mMissedDesc.text = System.String.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_regain_msg"), dayIndex + 1);
        mMissedPanel.gameObject.SetActive(true);

        // From() loops the continue label's alpha between 1 and its current value until
        // HideMissedPanel kills it.
        mMissedContinueCanvasGroup.DOFade(1f, RYUIAnimationManager.mDailyDefaultAnimationDuration).From().SetLoops(-1, LoopType.Yoyo);
        mMissedPanel.transform.DOScale(Vector3.one, 0f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            ShowAdOrIapButton();

            //Check IAP amount
            mRegainIapID = RYDailyLoginConfig.SharedInstance().GetStreakRegainIapIdForDay(dayIndex);
            mRegainIapPrice = RYDailyLoginConfig.SharedInstance().GetStreakRegainIapLocalPriceForDay(dayIndex);

            // If the store returns no localized price text, a "$" plus the configured price is
            // shown instead. The handler is removed before it is added so that opening the panel
            // again never subscribes it twice.
            string mCurrencySymbol = (string)RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, mRegainIapID);
            if (string.IsNullOrEmpty(mCurrencySymbol))
            {
                GameEventManager.Instance.EventInappInitialized -= UpdateCurrencyValue;
                GameEventManager.Instance.EventInappInitialized += UpdateCurrencyValue;
                mCurrencySymbol = "$" + mRegainIapPrice;
            }
            mPerformIapText.text = System.String.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_regain_iap"), mCurrencySymbol);

            //Pause Execution until continue is pressed
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Reads the localized price again once the store reports it is initialized and rewrites the
    /// purchase button text.
    /// </summary>
    void UpdateCurrencyValue()
    {
        string mCurrencySymbol = (string)RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, mRegainIapID);
        mPerformIapText.text = System.String.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_regain_iap"), mCurrencySymbol);
    }

    /// <summary>
    /// Scales the panel in, then lowers the mask's top edge by the mask's full height over three
    /// default durations, and calls back when the reveal ends.
    /// </summary>
    void ShowIntroPanel(Action callback = null)
    {
        mIntroPanel.gameObject.SetActive(true);

        mIntroContinueCanvasGroup.DOFade(1f, RYUIAnimationManager.mDailyDefaultAnimationDuration).From().SetLoops(-1, LoopType.Yoyo);
        mIntroPanel.transform.DOScale(Vector3.one, 0.66f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            float mHeight = mIntroMask.rect.height;
            DOVirtual.Float(0, mHeight, RYUIAnimationManager.mDailyDefaultAnimationDuration * 3, (value) =>
            {
                mIntroMask.offsetMax = new Vector2(mIntroMask.offsetMax.x, -1 * value);
            }).OnComplete(() =>
            {
                //Pause Execution until continue is pressed
                if (callback != null)
                    callback();
            });
        });
    }

    /// <summary>
    /// Kills the blinking continue tween first so it stops changing alpha, then fades out the
    /// panel, disables it and runs the callback.
    /// </summary>
    void HideMissedPanel(Action callback = null)
    {
        mMissedContinueCanvasGroup.DOKill(false);
        mMissedPanel.DOFade(0, RYUIAnimationManager.mDailyDefaultAnimationDuration).OnStart(() =>
        {
            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_cardcollection_01);
        }).OnComplete(() =>
        {
            mMissedPanel.gameObject.SetActive(false);

            //Pause Execution until continue is pressed
            if (callback != null)
                callback();
        });
    }

    void HideIntroPanel(Action callback = null)
    {
        mIntroContinueCanvasGroup.DOKill(false);
        mIntroPanel.DOFade(0, RYUIAnimationManager.mDailyDefaultAnimationDuration).OnStart(()=> 
        {
            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_cardcollection_01);
        }).OnComplete(() =>
        {
            mIntroPanel.gameObject.SetActive(false);

            //Pause Execution until continue is pressed
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Restarts the streak. It sets the cycle to 1 and both stored indices to 0, and resets every
    /// day's status before CreateCells, so the rebuilt cells show a fresh board. After saving the
    /// new date, it hides the missed panel and then runs the normal pop-in sequence.
    /// </summary>
    public void OnClickContinue()
    {

        if (mTopRewardBar.activeSelf)
        {
            mTopRewardBar.SetActive(false);
        }

        // Clears any ad or purchase completion type recorded earlier, so a restart is not reported
        // with it.
        RYUserConfigManager.SharedInstance().ClearDayCompleteType();
        mOnClickContinuePanel.gameObject.SetActive(false);
        RYUserConfigManager.SharedInstance().SetDailyLoginCycle(1);
        RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(0);
        RYUserConfigManager.SharedInstance().SetPrevDailyLoginIndex(0);
        mCurDayIndex = 0;
        for (int i = 0; i < mCellList.Count; i++)
        {
            RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eCannotClaimYet);
        }


        CreateCells();
        ScaleCells();
            
        RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(mNewCurrentDate.ToString());
        mOnClickSkipCellEffectPanel.SetActive(true);
        HideMissedPanel(() =>
        {
            InitWitch();
            InitCat("idle", true);
            CellEffect();
            mHeaderText.gameObject.SetActive(true);
            if(!mSkipCellEffect)
            {
                mHeaderText.alpha = 0;
                mHeaderText.DOFade(1, 5f);
            }
        });
    }

    /// <summary>
    /// Does nothing when no loading image is assigned. The old rotation is killed before a new one
    /// starts, so the spins never stack; while enabled, the image turns a relative -360 degrees
    /// each second forever.
    /// </summary>
    void EnableLoading(bool enable)
    {
        if (mLoadingImage != null)
        {
            mLoadingImage.SetActive(enable);
            mLoadingImage.transform.DOKill(false);
            if (enable)
                mLoadingImage.transform.DORotate(new Vector3(0, 0, -360f), 1f, RotateMode.Fast).SetRelative().SetLoops(-1);
        }
    }

    /// <summary>
    /// The button is disabled against a second tap and is enabled again only by the failure
    /// dialogue. The ad callback's second flag means no ad was shown and the first means the reward
    /// was earned. Only in the earned case is WatchAd stored as the completion type before the
    /// regain runs.
    /// </summary>
    public void OnClickRegainWatchAd()
    {
        mWatchAd.interactable = false;
        EnableLoading(true);
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet(isInternetAvailable =>
        {
            if (isInternetAvailable)
            {
                RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eRewardedVideo, (response, value) =>
                {
                    EnableLoading(false);
                    // A missing preference counts as music on, since the default read is 1.
                    bool mMusicEnabled = PlayerPrefs.GetInt("music_enabled", 1) == 0 ? false : true;
                    if (mMusicEnabled == true)
                    {
                        PlayerPrefs.SetInt("music_enabled", 1);
                        RYSoundManager.SharedInstance().PlayBGMusic(Remy.AudioClips.level_map, false, 0f, 0.6f);
                    }

                    if (value) //No ad available
                    {
                        displayAdsFailedDialogue();
                    }
                    else if (response)
                    {
                        RYAnalyticsEventManager.SharedInstance().Ads_Interaction(Remy.AdsType.eRewardedVideo, Remy.AdsDisplayArea.eDailyLogin);
                        RYUserConfigManager.SharedInstance().SetDayCompleteType(DailyLoginDayCompleteType.WatchAd);
                        OnClickRegainCallback();
                    }
                    else
                    {
                        //Did not win reward
                        displayAdsFailedDialogue();
                    }
                }, Remy.AdsDisplayArea.eDailyLogin, "Weekly_Bonus");
            }
            else
            {
                displayAdsFailedDialogue();
            }
        }));
    }

    /// <summary>
    /// Same shape as the ad path: the button is disabled, the internet is checked, and a completed
    /// purchase stores InApp as the completion type and logs the offer before the regain; any
    /// failure shows the purchase dialogue.
    /// </summary>
    public void OnClickRegainPerformIAP()
    {
        mPerformIAP.interactable = false;
        EnableLoading(true);
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet(isInternetAvailable =>
        {
            if(isInternetAvailable)
            {
                RYInAppManager.SharedInstance().BuyOfferPack(mRegainIapID, "daily_login_streak_regain", mRegainIapPrice, null, (isPurchasedone, msg) =>
                {
                    EnableLoading(false);
                    if (isPurchasedone)
                    {
                        RYUserConfigManager.SharedInstance().SetDayCompleteType(DailyLoginDayCompleteType.InApp);
                        RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents("daily_login_streak_regain", mRegainIapID, mRegainIapPrice, 0, 0);
                        OnClickRegainCallback();
                    }
                    else
                    {
                        displayPurchaseFailedDialogue();
                    }
                }, 70, RYSpecialOfferManagerBundle.OfferType.eNone, false, false);
            }
            else
            {
                displayPurchaseFailedDialogue();
            }
        }));
    }

    /// <summary>
    /// Restores the broken streak. The current day becomes the streak index, which is stored with
    /// the new date, and every earlier day is marked claimed before CreateCells. With a streak
    /// index of 4, for example, days 0 to 3 show check marks and the claimed count is 4.
    /// </summary>
    void OnClickRegainCallback()
    {
        mOnClickContinuePanel.gameObject.SetActive(false);
        mCurDayIndex = mCurDayIndexStreak;
        RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(mCurDayIndex);
        RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(mNewCurrentDate.ToString());
        // Set cells as claimed 
        for (int i = 0; i < mCurDayIndex; i++)
        {
            RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eClaimed);
        }
        CreateCells();
        ScaleCells();

        mOnClickSkipCellEffectPanel.SetActive(true);
        HideMissedPanel(() =>
        {
            InitWitch(); 
            InitCat("idle", true);
            CellEffect();
            mHeaderText.gameObject.SetActive(true);
            if (!mSkipCellEffect)
            {
                mHeaderText.alpha = 0;
                mHeaderText.DOFade(1, 5f);
            }
        });
    }

    /// <summary>
    /// Stops the spinner, re-enables the purchase button and re-picks which button to show, since
    /// ad availability may have changed, then opens a slide-in alert built from localization keys.
    /// </summary>
    void displayPurchaseFailedDialogue()
    {
        EnableLoading(false);
        mPerformIAP.interactable = true;
        ShowAdOrIapButton();
        Dictionary<string, object> dialogData = new Dictionary<string, object>();
        dialogData["alert_type"] = Remy.SimpleAlertTypes.eCommonSlideInPanel;
        dialogData["title"] = "purchase_failed";
        dialogData["desc"] = "purchase_failed_desc";
        dialogData["bob_animation_name"] = "sad";
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dialogData);
    }

    /// <summary>
    /// Ad counterpart of the purchase dialogue: it restores the ad button and shows the ad failure
    /// alert.
    /// </summary>
    void displayAdsFailedDialogue()
    {
        EnableLoading(false);
        mWatchAd.interactable = true;
        ShowAdOrIapButton();
        Dictionary<string, object> mDialogueData = new Dictionary<string, object>();
        mDialogueData["alert_type"] = Remy.SimpleAlertTypes.eCommonSlideInPanel;
        mDialogueData["title"] = "dly_log_ad_fail_title";
        mDialogueData["desc"] = "dly_log_ad_fail_desc";
        mDialogueData["bob_animation_name"] = "sad";
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(mDialogueData);
    }

    /// <summary>
    /// Stores that the intro is done, so the next UpdateDetails without a missed day takes the
    /// returning-player flow.
    /// </summary>
    public void OnClickIntroContinue()
    {
        mOnClikIntroContinuePanel.SetActive(false);
        RYUserConfigManager.SharedInstance().SetDailyLoginIntroDone(true);
        mOnClickSkipCellEffectPanel.SetActive(true);
        HideIntroPanel(() =>
        {
            CellEffect();
            mHeaderText.gameObject.SetActive(true);

            if (!mSkipCellEffect)
            {
                mHeaderText.alpha = 0;
                mHeaderText.DOFade(1, 5f);
            }
        });
    }
    #endregion Missed and Intro
    #region Spine
    /// <summary>
    /// Plays the start animation once, then loops idle from its completion callback. A negative
    /// audio delay skips the sound, and the two leaves punch at 2.25 s and 2.45 s.
    /// </summary>
    void InitWitch(float playSpeed = 1,float witchAudioDelay = 1.5f)
    {
        mWitchSpine.AssignChefProperties(222);
        mWitchSpine.PlayIngredientAnimation("daily_bonus_start", false, playSpeed, (complete) =>
        {
            mWitchSpine.PlayIngredientAnimation("daily_bonus_idle", true, 1f, null, true, false);
        }, true, true);
        if(witchAudioDelay >= 0)
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_witch_booster,delay : witchAudioDelay);

        //Witch Leaf Punch effect
        mLeftLeaf.DOPunchScale(Vector3.one * 0.3f, 0.66f, 10,1).SetDelay(2.25f);
        mRightLeaf1.DOPunchScale(Vector3.one * 0.3f, 0.66f, 10,1).SetDelay(2.45f);
    }
    /// <summary>
    /// Plays the named animation with an empty completion callback; the sound and the leaf punches
    /// happen only when playSound is true.
    /// </summary>
    void InitWitchWithAnimName(string animName,bool isLoop,bool playSound = false,bool isSetupPose = false,float playSpeed = 1)
    {
        mWitchSpine.AssignChefProperties(222);
        mWitchSpine.PlayIngredientAnimation(animName, isLoop, playSpeed, (complete) =>
        {
        }, true, isSetupPose);
        if(playSound)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_witch_booster);

            //Witch Leaf Punch effect
            mLeftLeaf.DOPunchScale(Vector3.one * 0.3f, 0.66f, 10, 1).SetDelay(1.85f);
            mRightLeaf1.DOPunchScale(Vector3.one * 0.3f, 0.66f, 10, 1).SetDelay(2.05f);
        }
    }

    /// <summary>
    /// Fills the skeleton data from the attached SkeletonGraphic when none is assigned, so the
    /// animation can play.
    /// </summary>
    void InitCat(string animName, bool isLoop)
    {
        if (mCatSpine.AnimationModel == null)
        {
            mCatSpine.AnimationModel = mCatSpine.GetComponent<SkeletonGraphic>().SkeletonDataAsset;
        }

        mCatSpine.PlayAnimation(animName, null, isLoop);
    }

    #endregion Spine

    #region Unique Pop UI effect
    /// <summary>
    /// Moves the panel's bottom offset up to its height minus 46 and tweens it back to 0 with an
    /// OutBack ease; a height of 846, for example, starts at 800. startCallback runs from OnStart
    /// and closeCallback when the tween completes.
    /// </summary>
    void ScrollEffectUIOpen(Action closeCallback, Action startCallback = null, float openDuration = 1.5f)
    {
        float mHeight = mMainPanel.rect.height - 46f;

        //SET INIT POS
        mMainPanel.offsetMin = new Vector2(mMainPanel.offsetMin.x, mHeight);

        DOVirtual.Float(mHeight, 0, openDuration, (heightVal) =>
        {
            mMainPanel.offsetMin = new Vector2(mMainPanel.offsetMin.x, heightVal);
        }).SetEase(Ease.OutBack).OnComplete(()=> { if (closeCallback != null) closeCallback(); }).OnStart(() => {
            if (startCallback != null)
                startCallback();
        });
    }

    /// <summary>
    /// Reverses the open, tweening the bottom offset from 0 to the panel height minus 46 after
    /// startDelay. When it starts it runs startCallback, plays a sound and shrinks the cat to zero
    /// over the same duration. A zero duration, as used by the skip panel, closes at once.
    /// </summary>
    void ScrollEffectUIClose(Action closeCallback, float startDelay = 0, float closeDuraion = RYUIAnimationManager.mDailyDefaultAnimationDuration,Action startCallback = null)
    {
        float mHeight = mMainPanel.rect.height - 46f;
        DOVirtual.Float(0, mHeight, closeDuraion, (heightVal) =>
        {
            mMainPanel.offsetMin = new Vector2(mMainPanel.offsetMin.x, heightVal);
        }).OnStart(()=> 
        {
            if (startCallback != null)
                startCallback();

            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_blocker_removal_01);
            mCatSpine.transform.DOScale(Vector3.zero, closeDuraion);
        }).SetDelay(startDelay).OnComplete(() => { if (closeCallback != null) closeCallback(); });
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Fills every localized label as the entry animation begins; the intro continue label reuses
    /// the missed continue text.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        base.OnDialogueEntryAnimationStarted();
        RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_dialog_open_01);
        mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_ttle");
        mHeaderText.text = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notifier");
        mMissedContinue.text = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_tap_to_continue");
        mIntroContinue.text = mMissedContinue.text;
        mIntroDesc.text = RYLocalizationManager.SharedInstance().getLocalizedString("weekly_bonus_intro_message");
        mIntroBannerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("weekly_bonus_intro_header");
        mStartOverText.text = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_start_over_btn");
        mWatchAdText.text = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_regain_watch_ad");
    }

    public override void OnDialogueEntryAnimationCompleted()
    {
        if (!mHasMissed)
            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_complete_logo_animation);

        base.OnDialogueEntryAnimationCompleted();
    }

    public override void OnDialogueExitAnimationStarted()
    {
        RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_dialog_close_01);
        base.OnDialogueExitAnimationStarted();
    }

    /// <summary>
    /// Each continue panel is checked on its own, in order: tap-anywhere, restart continue, intro
    /// continue. When none is active the back press does nothing, since the base back handling runs
    /// only through OnBackButtonActions.
    /// </summary>
    public override void OnBackButtonClick()
    {

        if (mOnClickAnywherePanel.activeSelf)
        {
            OnClickAnyWhere();
        }

        if (mOnClickContinuePanel.gameObject.activeSelf)
        {
            OnClickContinue();
        }

        {
            if (mOnClikIntroContinuePanel.activeSelf)
            {
                OnClickIntroContinue();
            }
        }
    }
    #endregion Overrides
    /// <summary>
    /// Plays static cauldron animations from the claimed count down to zero, one per second, then
    /// calls back. The count is zeroed first, so this plays "00_day_static" once and leaves
    /// mClaimCountTillCurDay at -1.
    /// </summary>
    IEnumerator ResetCauldron(System.Action inCallback)
    {
        mClaimCountTillCurDay = 0;

        while (mClaimCountTillCurDay >= 0)
        {
            mCauldronSpine.PlayAnimation("0" + (mClaimCountTillCurDay) + "_day_static");

            yield return new WaitForSeconds(1);
            mClaimCountTillCurDay--;
        }

        if (inCallback != null)
            inCallback();

        yield return null;
    }

    /// <summary>
    /// Grows the cauldron to 1.4 over 3 s, then plays "00_day_loop" once and calls back.
    /// </summary>
    void OnClickGiantCell(System.Action inCallback)
    {
        //Grow Cauldron
        mCauldronSpine.transform.DOScale(Vector3.one * 1.4f, 3).OnComplete(() =>
        {
            mCauldronSpine.PlayAnimation("00_day_loop", loop: false);

            if (inCallback != null)
                inCallback();
        });


    }

    /// <summary>
    /// Any exception while looking up the level map screen is swallowed and leaves it null; when it
    /// is found, its pointer checks run before the base back-button handling.
    /// </summary>
    void OnBackButtonActions()
    {
        RYLevelMapScreen levelMapScreen = null;
        try
        {
            levelMapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
        }
        catch
        {
        }

        if (levelMapScreen != null)
        {
            levelMapScreen.PrePointerChecks();
        }

        base.OnBackButtonClick();
    }

    /// <summary>
    /// After the delay it checks again that today is not the last day and that the tap-anywhere
    /// panel is still active, so a claim the player already made is not repeated.
    /// </summary>
    IEnumerator autoTap(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (mCurDayIndex < RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays() - 1 && mOnClickAnywherePanel.activeSelf)
        {
            OnClickAnyWhere();
        }
    }

    /// <summary>
    /// Sets the skip flag passed to the collection effect, hides every flying image and closes the
    /// panel with zero delay and duration before the back actions.
    /// </summary>
    public void OnClickSkipPanel()
    {
        mSkipAnimation = true;
        for (int i = 0; i < mImageToAnimate.Count; i++)
        {
            mImageToAnimate[i].gameObject.SetActive(false);
        }
        mOnClickSkipPanel.SetActive(false);
        ScrollEffectUIClose(OnBackButtonActions,0,0);
    }

    /// <summary>
    /// Stops CellEffect's pending steps through the flag and shows the header at full alpha. On any
    /// day but the last it activates the tap-anywhere panel and claims right away. On the last day
    /// it replays the focus punch, confetti and cauldron pulse without claiming. Finally every cell
    /// is set to scale one.
    /// </summary>
    public void OnClickSkipCellEffect()
    {
        mSkipCellEffect = true;
        mOnClickSkipCellEffectPanel.SetActive(false);
        mHeaderText.transform.localScale = Vector3.one;
        mHeaderText.gameObject.SetActive(true);
        mHeaderText.alpha = 1;


        if (mCurDayIndex < RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays() - 1)
        {
            mOnClickAnywherePanel.SetActive(true);
            if (mOnClickAnywherePanel.activeSelf)
            {
                OnClickAnyWhere();
            }
        }
        else
        {
            mCellList[mCurDayIndex].SetClaimBGActiveWithDelay(0.5f);
            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_boxopening_01);
            mCellList[mCurDayIndex].transform.DOPunchScale(Vector3.one * 0.3f, 0.66f, 4).SetDelay(0.5f).OnComplete(() =>
            {
                mOnClickAnywherePanel.SetActive(true);
            });

            //Confetti on current Box
            mConfettiOnFocusCurrent.transform.position = mCellList[mCurDayIndex].GetDayPanelPosition();
            mConfettiOnFocusCurrent.Play();

            mCauldronSpine.transform.DOKill();
            mCauldronSpine.transform.localScale = Vector3.one * 0.7f;

            mCauldronSpine.transform.DOScale(Vector3.one * 0.75f, 0.5f).From().SetLoops(-1, LoopType.Yoyo);
        }

        ScaleCells(Vector3.one);
    }

    /// <summary>
    /// Claims the current day, so mCurDayIndex must index an existing cell. Other cells dim to half
    /// alpha, and the skip panel appears on every day except the last.
    /// </summary>
    public void OnClickAnyWhere()
    {
        RYDailyLoginCell mClickedCell = mCellList[mCurDayIndex];
        RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_collectible_generic_01);
        mClickedCell.SetInteractable(false);
        mOnClickAnywherePanel.SetActive(false);

        // Dim out other cells
        for (int i = 0; i < mCellList.Count; i++)
        {
            if (i != mCurDayIndex)
                mCellList[i].SetCellAlpha(0.5f);
        }

        int mMaxDays = RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays();
        if (mCurDayIndex != mMaxDays - 1)
            mOnClickSkipPanel.SetActive(true);

        DailyLoginRewardCategory mBoxType = RYDailyLoginConfig.SharedInstance().GetRewardBoxTypeForDay(mCurDayIndex);
        // Daily bonus days persist their claim here, before any animation; giant days do the same
        // later, in mBlastAction.
        if (mBoxType == DailyLoginRewardCategory.eDailyBonus)
        {
            RYUserConfigManager.SharedInstance().SetDailyLoginClaimedForToday(true);
            RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(mCurDayIndex, RewardClaimStatus.eClaimed);
            int mCurrentLoginCycle = RYUserConfigManager.SharedInstance().GetDailyLoginCycle();
            DailyLoginDayCompleteType mDayCompleteType = RYUserConfigManager.SharedInstance().GetDayCompleteType();
            int mGoldRewardCount = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(mCurDayIndex, DailyLoginRewardType.eGold);

            // Days skipped by a regain are reported as auto-completed. With a saved index of 1 and
            // a current index of 4, days 3 and 4 (one-based) are logged as AutoInApp, AutoWatchAd
            // or Normal. The current day is then logged as day 5 with the stored type.
            for (int i = mSavedDayIndex + 1; i < mCurDayIndex; i++)
            {
                int mStreakRewardCount = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(i, DailyLoginRewardType.eGold);
                DailyLoginDayCompleteType mStreakCompleteType = DailyLoginDayCompleteType.Normal;
                if (mDayCompleteType == DailyLoginDayCompleteType.InApp)
                {
                    mStreakCompleteType = DailyLoginDayCompleteType.AutoInApp;
                }
                else if (mDayCompleteType == DailyLoginDayCompleteType.WatchAd)
                {
                    mStreakCompleteType = DailyLoginDayCompleteType.AutoWatchAd;
                }
                RYAnalyticsEventManager.SharedInstance().DailyLoginDayCompleted((i + 1), mStreakRewardCount, mCurrentLoginCycle, mStreakCompleteType);
            }
            RYAnalyticsEventManager.SharedInstance().DailyLoginDayCompleted((mCurDayIndex + 1), mGoldRewardCount, mCurrentLoginCycle, mDayCompleteType);
            RYUserConfigManager.SharedInstance().ClearDayCompleteType();
            // Checks the stored index, not mCurDayIndex. On the last day it starts the next cycle
            // at index -1 with every status reset and the date saved; otherwise both stored
            // indices move to today.
            if (RYUserConfigManager.SharedInstance().GetCurrentDailyLoginIndex() == mMaxDays - 1)
            {
                RYUserConfigManager.SharedInstance().SetDailyLoginCycle(mCurrentLoginCycle + 1);
                RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(-1);
                RYUserConfigManager.SharedInstance().SetPrevDailyLoginIndex(0);
                for (int i = 0; i < mMaxDays; i++)
                {
                    RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eCannotClaimYet);
                }
                RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(mNewCurrentDate.ToString());
            }
            else
            {

                RYUserConfigManager.SharedInstance().SetPrevDailyLoginIndex(mCurDayIndex);
                RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(mCurDayIndex);
            }
        }

        string mCatAnimName = mBoxType == DailyLoginRewardCategory.eGiant ? "idle6" : "idle6";
        mCatSpine.PlayAnimation(mCatAnimName, (complete) => 
        {
            mCatSpine.PlayAnimation("idle", null, loop : true);
        },false);

        //ACTION COMES HERE
        Action callback = () =>
        {
            if (mBoxType == DailyLoginRewardCategory.eDailyBonus)
            {
                mClickedCell.OnClickClaim(mGiantCell, REWARD_SPRITES_INDIVIDUAL);

                string action = "0" + (mClaimCountTillCurDay + 1) + "_day";

                mCellList[mCurDayIndex].ShowCheckMark(true);
                mCellList[mCurDayIndex].AnimateCheckMark(() => 
                {
                    mCellList[mCurDayIndex].transform.DOPunchScale(Vector3.one * 0.3f, 0.66f, 4);
                    mConfettiOnTickCurrent.transform.position = mCellList[mCurDayIndex].transform.position;
                    mConfettiOnTickCurrent.Play();

                    ScrollEffectUIClose(()=> 
                    {
                        OnBackButtonActions();
                    }, 2.25f,RYUIAnimationManager.mDailyDefaultAnimationDuration, ()=> 
                    {
                        mOnClickSkipPanel.SetActive(false);
                    });
                });

                mCauldronSpine.PlayAnimation(action, (complete) =>
                {
                }, loop: false, playSpeedFactor: 1.5f);
            }
            else
            {
                if (mTopRewardBarEffect != null)
                {
                    mTopRewardBarEffect.Play();
                }

                RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_complete_stars_01);

                if (mTopRewardBarImage != null)
                {
                    mTopRewardBarImage.transform.DOPunchScale(Vector3.one * 0.3f, 1, 10).OnComplete(() =>
                    {
                        //play delighted witch
                        InitWitchWithAnimName("daily_bonus_happy_loop", true,true);
                        mConfettiCommon.Play();
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chef_upgrade);
                        RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_complete_dancing);

                        ScrollEffectUIClose(OnBackButtonActions, RYUIAnimationManager.mDailyDefaultAnimationDuration * 3);
                        DOVirtual.Float(1, 0, RYUIAnimationManager.mDailyDefaultAnimationDuration * 2, (updateVal) =>
                        {
                            mGiantCell.SetCellAlpha(updateVal);
                        });

                        mCauldronSpine.transform.DOScale(Vector3.one * 0.7f, 0.25f)
                        .OnComplete(()=> 
                        {
                        });
                    });
                }
            }
        };

        // Giant day: the cauldron is set to 0.7 and grows to 0.95 over 1 s, then the flying images
        // launch. Each image leaves (position+1) × 0.05 s later, the third after 0.15 s. The first
        // arrival persists the claim, the last runs the callback, and the rest spark the top bar.
        // With a single image the last-image check comes first, so that image gets the callback.
        if (mBoxType == DailyLoginRewardCategory.eGiant)
        {
            mClickedCell.StopRayAnimation(true);
            InitWitchWithAnimName("dance", true);
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01, false, 0f, 7f, 0.75f);
            {
                //Grow Cauldron
                mCauldronSpine.transform.DOKill();
                mCauldronSpine.transform.localScale = Vector3.one * 0.7f;


                mCauldronSpine.transform.DOScale(Vector3.one * 0.95f, 1f).OnComplete(() =>
                {
                    mCauldronSpine.PlayAnimation("06_day_static_02", (complete) =>
                    {
                        mCauldronSpine.PlayAnimation("00_day_static_02", null, true, 1f, false);

                    }, loop: false, playSpeedFactor: 1.5f);
                    {
                        // Adds one clone of the first image per claimed day under the same parent;
                        // a list of one plus 6 claimed days gives 7 images.
                        for (int i = 0; i < mClaimCountTillCurDay; i++)
                            mImageToAnimate.Add(Instantiate(mImageToAnimate[0].gameObject, mImageToAnimate[0].transform.parent).GetComponent<RYDailyRewardAnimator>());

                        DistributeAndSetAnimSprites();
                        SetAnimatingImagesPosition(mCellList[mCurDayIndex].transform.position);


                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredients_popup_levelstart_01);
                        {
                            int cnt = 0;

                            // Persists the claim the same way as the daily bonus path. It reads
                            // the gold bar balance before and after the giant cell claims, then
                            // counts the top bar text between them over 1.5 default durations,
                            // cutting each value to an int.
                            Action mBlastAction = () =>
                            {
                                RYUserConfigManager.SharedInstance().SetDailyLoginClaimedForToday(true);
                                RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(mCurDayIndex, RewardClaimStatus.eClaimed);
                                int mCurrentLoginCycle = RYUserConfigManager.SharedInstance().GetDailyLoginCycle();
                                DailyLoginDayCompleteType mDayCompleteType = RYUserConfigManager.SharedInstance().GetDayCompleteType();
                                int mGoldRewardCount = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(mCurDayIndex, DailyLoginRewardType.eGold);

                                for (int i = mSavedDayIndex + 1; i < mCurDayIndex; i++)
                                {
                                    int mStreakRewardCount = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay(i, DailyLoginRewardType.eGold);
                                    DailyLoginDayCompleteType mStreakCompleteType = DailyLoginDayCompleteType.Normal;
                                    if (mDayCompleteType == DailyLoginDayCompleteType.InApp)
                                    {
                                        mStreakCompleteType = DailyLoginDayCompleteType.AutoInApp;
                                    }
                                    else if (mDayCompleteType == DailyLoginDayCompleteType.WatchAd)
                                    {
                                        mStreakCompleteType = DailyLoginDayCompleteType.AutoWatchAd;
                                    }
                                    RYAnalyticsEventManager.SharedInstance().DailyLoginDayCompleted((i + 1), mStreakRewardCount, mCurrentLoginCycle, mStreakCompleteType);
                                }
                                RYAnalyticsEventManager.SharedInstance().DailyLoginDayCompleted((mCurDayIndex + 1), mGoldRewardCount, mCurrentLoginCycle, mDayCompleteType);
                                RYUserConfigManager.SharedInstance().ClearDayCompleteType();

                                if (RYUserConfigManager.SharedInstance().GetCurrentDailyLoginIndex() == mMaxDays - 1)
                                {
                                    RYUserConfigManager.SharedInstance().SetDailyLoginCycle(mCurrentLoginCycle + 1);
                                    RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(-1);
                                    RYUserConfigManager.SharedInstance().SetPrevDailyLoginIndex(0);
                                    for (int i = 0; i < mMaxDays; i++)
                                    {
                                        RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eCannotClaimYet);
                                    }
                                    RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(mNewCurrentDate.ToString());
                                }
                                else
                                {

                                    RYUserConfigManager.SharedInstance().SetPrevDailyLoginIndex(mCurDayIndex);
                                    RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(mCurDayIndex);
                                }

                                long count = RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eGoldBars);
                                mClickedCell.OnClickClaim(mGiantCell, REWARD_SPRITES_BASKET);
                                 long count1 = RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eGoldBars);
                                DOVirtual.Float(count, count1, RYUIAnimationManager.mDailyDefaultAnimationDuration * 1.5f, (countValue) =>
                                {
                                    mTopRewardBarCount.text = ((int)countValue).ToString("n0");
                                });


                            };
                            for (int i = 0; i < mImageToAnimate.Count; i++)
                            {
                                mImageToAnimate[i].MoveComponent(mImageToAnimate[i].transform.position, mTopRewardBarImage.transform.position,
                                    (cnt+1) * 0.05f,
                                cnt == mImageToAnimate.Count - 1 ? callback : cnt == 0 ? mBlastAction : () =>
                                {
                                    if(!RYSoundManager.SharedInstance().IsSFXPlaying(Remy.AudioClips.sx_level_complete_stars_01))
                                    {
                                        RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_complete_stars_01);
                                    }
                                    
                                    if (mTopRewardBarEffect != null)
                                    {
                                        mTopRewardBarEffect.Play();
                                    }
                                }, 1f, true, PathType.CatmullRom, true
                                );
                                cnt++;
                            }

                            mGiantCell.AnimateAndResetCumilitiveRewards();
                        }
                    }

                });
            }
        }
        else if (!mCollectionAnimationDoneOnce)
        {
            mCollectionAnimationDoneOnce = true;
            InitWitchWithAnimName("daily_bonus_happy_loop", true,!mSkipCellEffect);

            mClickedCell.OnClickAnimation();

            SetAnimatingImagesPosition(mCellList[mCurDayIndex].transform.position);

            RYSoundManager.SharedInstance().PlaySFX(Remy.AudioClips.sx_level_complete_stars_01);
            for (int i = 0; i < mImageToAnimate.Count; i++)
            {
                mImageToAnimate[i].MoveComponent(mImageToAnimate[i].transform.position, mGiantCell.transform.position + new Vector3(0, 0.3f, 0), i * 0.05f, () =>
                {
                    mGiantCell.AnimateCollectionEffect(ref mSkipAnimation);
                }, 0.5f, true, PathType.CatmullRom,false);


                if (i == mImageToAnimate.Count - 1)
                {
                    callback();
                }
            }
        }
    }


    /// <summary>
    /// Returns the first cell whose configured day category matches, or null when none does; this
    /// relies on cell i having been built for day i.
    /// </summary>
    RYDailyLoginCell GetFirstDailyCellOfCategoty(DailyLoginRewardCategory inCategory)
    {
        for (int i = 0; i < mCellList.Count; i++)
        {
            if (RYDailyLoginConfig.SharedInstance().GetRewardBoxTypeForDay(i) == inCategory)
            {
                return mCellList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// With distortion on, the offsets add up because initPos is changed in place, so each image
    /// moves a further random step of up to distortionFactor on each axis. Without it, every image
    /// is placed on the same point.
    /// </summary>
    void SetAnimatingImagesPosition(Vector3 initPos, bool distort = false, float distortionFactor = 2) 
    {
        for (int i = 0; i < mImageToAnimate.Count; i++)
        {
            if (distort)
            {
                int mRandom = UnityEngine.Random.Range(0, 2);
                if (mRandom == 0)
                {
                    initPos.x += UnityEngine.Random.Range(0, distortionFactor);
                }
                else
                {
                    initPos.x -= UnityEngine.Random.Range(0, distortionFactor);
                }

                mRandom = UnityEngine.Random.Range(0, 2);
                if (mRandom == 0)
                {
                    initPos.y += UnityEngine.Random.Range(0, distortionFactor);
                }
                else
                {
                    initPos.y -= UnityEngine.Random.Range(0, distortionFactor);
                }
            }

            mImageToAnimate[i].transform.position = initPos;
        }
    }

    /// <summary>
    /// Splits the images into equal blocks, one per cumulative reward type, each of size imageCount
    /// divided by typeCount rounded down. With 7 images and 3 types, images 0–1, 2–3 and 4–5 get
    /// one type each and image 6 gets sprite 6 modulo the sprite count. With fewer images than
    /// types, every image gets a sprite by its own index; with none of either, nothing changes.
    /// </summary>
    void DistributeAndSetAnimSprites()
    {
        var mRandomTypes = mGiantCell.GetTypesOfCumilitiveRewards();
        int mAnimatorCount = mImageToAnimate.Count;
        int mImageCount = mRandomTypes.Count;

        if(mImageCount > 0 && mAnimatorCount > 0)
        {
            int i = 0; int j = 0;
            for (i = 0; i < mImageCount; i++)
            {
                var mImageType = mRandomTypes[i];
                // The reward type is cast to int to pick its sprite from the individual list.
                var mSprite = REWARD_SPRITES_INDIVIDUAL[(int)mImageType];

                for (j = (i * (mAnimatorCount / mImageCount)); j < ((i+1) * (mAnimatorCount / mImageCount)); j++)
                {
                    mImageToAnimate[j].SetImageSprite(mSprite);
                }
            }

            while(j < mAnimatorCount)
            {
                mImageToAnimate[j].SetImageSprite(REWARD_SPRITES_INDIVIDUAL[j% REWARD_SPRITES_INDIVIDUAL.Count]);
                j++;
            }
        }
    }
}
