/*
 * Runs the badge chest dialog: it shows how far the player's badge progress has got toward a
 * configured target, and when the target is reached it lets them open the chest for rewards.
 * UpdateDetails sets the fixed texts. InitializeScreen then runs at the start of each entry
 * animation: it reads progress, fills the bar and picks either the ready state or the in-progress
 * state. OnClickOpen gives the rewards and starts ClaimEffects, which animates the reward chest
 * and then runs the AnimateGiftBox coroutine to fly in the reward icons. OnClickTapToClaim redraws
 * the dialog, fades the reward overlay and closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using UnityEngine.Purchasing;

public class RYUIScreenBadgeChest : RYUserInterface
{
    /// <summary>
    /// These texts are filled from localization keys, partly in UpdateDetails and partly in
    /// InitializeScreen, depending on whether the chest is ready.
    /// </summary>
    [Header("---------Localization------")]
    [SerializeField] TextMeshProUGUI mTitleText;
    [SerializeField] TextMeshProUGUI mTitleTextShadow;
    [SerializeField] TextMeshProUGUI mDescText;
    [SerializeField] TextMeshProUGUI mProgressDescText;
    [SerializeField] TextMeshProUGUI mClaimText;
    [SerializeField] TextMeshProUGUI mContinueText;
    [SerializeField] TextMeshProUGUI mRewardTitleText;
    [SerializeField] TextMeshProUGUI mTapToClaimText;

    [Header("---------------")]
    [SerializeField] RYSpineLevelMapGiftBoxUI mBadgeChestSpine;
    /// <summary>
    /// The bar is filled by scaling its transform on x from 0 to 1, not through the Image fill
    /// amount, so its pivot decides which side it grows from.
    /// </summary>
    [SerializeField] Image mBadgeChestProgress;
    [SerializeField] GameObject mProgressParent;
    [SerializeField] GameObject mButtonClaim;
    [SerializeField] GameObject mButtonContinue;
    /// <summary>
    /// These star effects are restarted only when the chest is ready to open, and hidden otherwise.
    /// </summary>
    [SerializeField] RYSpineParticleSystem[] mStars;

    [Header("---------RewardScreen References------")] 
    [SerializeField] Sprite[] mRewardSprites;
    [SerializeField] CanvasGroup mRewardScreen;
    [SerializeField] ParticleSystem mConfetti;
    [SerializeField] Transform mChestFinalPos;
    /// <summary>
    /// Slot use depends on the reward count: one reward uses slot 1, two use slots 3 and 4, and
    /// three use slots 0, 1 and 2, so at least five entries are needed.
    /// </summary>
    [SerializeField] Transform[] mRewardPositions;
    /// <summary>
    /// At least three images are required, because OnClickTapToClaim scales images 0 to 2 whatever
    /// the reward count.
    /// </summary>
    [SerializeField] Image[] mRewardImages;
    [SerializeField] TextMeshProUGUI[] mRewardImagesCount;
    [SerializeField] RYSpineLevelMapGiftBoxUI mRewardChestSpine;
    /// <summary>
    /// Made interactable only when the first reward icon has landed in AnimateGiftBox, so the
    /// overlay can't be dismissed mid-flight.
    /// </summary>
    [SerializeField] Button mTapToClaimButton;

    // --------------- [VARIABLES] ---------------
    private int mProgress;
    private int mTarget;
    /// <summary>
    /// Set in OnClickOpen and then read by both CreditRewards and AnimateGiftBox, so it must stay
    /// unchanged until the icon animation has started.
    /// </summary>
    private BadgeChestReward[] mRewards;
    /// <summary>
    /// Set true only in the ready branch of InitializeScreen and cleared on the first open tap, so
    /// repeated taps can't credit the rewards twice.
    /// </summary>
    private bool mCanClaim;
    // --------------- [INITIALIZATION] ---------------

    public override void UpdateDetails(object data)
    {
        // Only text that never depends on progress is set here; status and description texts wait
        // for InitializeScreen.
        base.UpdateDetails(data);
        mBadgeChestSpine.AssignGiftLevelMapProperties();
        mBadgeChestSpine.ChangeSkin("blue");
        mTitleTextShadow.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_title");
        mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_title");
        mClaimText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_open");
        mContinueText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_continue");
    }
    
    public override void OnDialogueEntryAnimationStarted()
    {
        base.OnDialogueEntryAnimationStarted();
        // Running this at the start of the entry animation means progress is read again each time
        // the dialog opens.
        InitializeScreen();
    }

    private void ShowStarEffect(bool isShow = true)
    {
        if (isShow)
        {
            for (int i = 0; i < mStars.Length; i++)
            {
                // Turning the object off and then on restarts the effect from its first frame,
                // even if it was already playing.
                mStars[i].gameObject.SetActive(false);
                mStars[i].gameObject.SetActive(true);
                mStars[i].AssignParticleSystemProperties();
                mStars[i].PlaySpineAnimation("star_02");
            }
        }
        else
        {
            for (int i = 0; i < mStars.Length; i++)
            {
                mStars[i].gameObject.SetActive(false);
            }
        }
    }
    
    private void InitializeScreen()
    {
        mProgress = RYUserConfigManager.SharedInstance().GetBadgeChestProgress();
        mTarget = RYConfigManager.SharedInstance().BadgeChestConfig.Target;

        // Without this clamp, progress above the target would push the bar scale past 1 and make
        // the remaining count in the status text negative.
        if (mProgress > mTarget)
        {
            mProgress = mTarget;
        }

        // Multiplying by 1f forces float division. For example, progress 3 and target 5 give an x
        // scale of 0.6, where integer division would give 0.
        mBadgeChestProgress.transform.localScale = new Vector3(mProgress / (mTarget * 1f),1, 1);

        // The ready branch also sets up the reward chest skin and the reward screen texts ahead of
        // time, so the overlay is ready as soon as Open is pressed.
        if (mProgress >= mTarget)
        {
            mRewardChestSpine.AssignGiftLevelMapProperties();
            mRewardChestSpine.ChangeSkin("blue");
            ShowStarEffect();
            mCanClaim = true;
            mProgressDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_finish_status");
            mDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_finish_desc");  

            
            mRewardTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_reward_title");
            mTapToClaimText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_claim_reward");
            mBadgeChestSpine.PlaySpineAnimation("Target Achieved_Ready to Open",true);
            mButtonClaim.SetActive(true);
            mButtonContinue.SetActive(false);
        }
        else
        {
            ShowStarEffect(false);
            // The status text gets the count still needed. For example, target 5 and progress 3
            // pass 2 into the format string.
            mProgressDescText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_progress_status"),mTarget - mProgress);
            mDescText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("badge_chest_progress_desc"),mTarget);
            mBadgeChestSpine.PlaySpineAnimation("Idle3",true);
            mButtonClaim.SetActive(false);
            mButtonContinue.SetActive(true);
        }
    }

    public void OnClickOpen()
    {
        // The flag is cleared before the config lookup, so if no rewards are returned the button
        // stays inert until InitializeScreen runs again.
        if (mCanClaim)
        {
            mCanClaim = false;
            // The level passed to the config is one more than the number of LevelProgress entries;
            // for example, 12 entries ask for level 13's rewards.
            int levelCount = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
            mRewards = RYConfigManager.SharedInstance().BadgeChestConfig.GetRewardForLevel(levelCount);
            if (mRewards != null)
            {
                // Balances are written before any animation starts, so the rewards are kept even
                // if the effects are cut short.
                CreditRewards();
                ClaimEffects();
            }
        }
    }

    /// <summary>
    /// By this point CreditRewards has reset progress to 0, so InitializeScreen redraws the dialog
    /// behind in its in-progress state before the overlay fades and OnBackButtonClick closes it.
    /// </summary>
    public void OnClickTapToClaim()
    {
        mTapToClaimText.gameObject.SetActive(false);
        InitializeScreen();
        mRewardScreen.DOFade(0,0.5f).OnComplete(()=>{OnBackButtonClick();});
        mRewardChestSpine.transform.DOScale(Vector3.zero, 0.5f);
        // All three icons are shrunk whatever the reward count; scaling an image that was never
        // shown has no visible effect.
        mRewardImages[0].transform.DOScale(Vector3.zero, 0.5f);
        mRewardImages[1].transform.DOScale(Vector3.zero, 0.5f);
        // Only the third icon's tween hides the overlay; it runs as long as the 0.5 s fade, so
        // both finish together.
        mRewardImages[2].transform.DOScale(Vector3.zero, 0.5f).OnComplete(()=>
        {
            mRewardScreen.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Progress is reset before anything is credited. Each reward reads the current amount and
    /// writes back the amount plus the reward count, and reward types without a case here are
    /// skipped without any effect.
    /// </summary>
    void CreditRewards()
    {
        //Set reward
        RYUserConfigManager.SharedInstance().SetBadgeChestProgress(0);
        for (int i = 0; i < mRewards.Length; i++)
        {
            int reward = mRewards[i].Count;
            switch (mRewards[i].RewardType)
            {
                case AppleWatchRewardType.eGold:
                    RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, reward + RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars), true);
                    RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(reward, "badge_chest");
                    break;
                case AppleWatchRewardType.eStars:
                    RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, reward + RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars), true);
                    // D3 pads the level number to three digits; for example, 6 LevelProgress
                    // entries give Level_007.
                    string levelString = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
                    RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(reward,"badge_chest", levelString);
                    break;
                case AppleWatchRewardType.ePicker:
                    // A picker reward is stored as the eSmasher booster.
                    int previousSmasher = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher);
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, previousSmasher + reward);
                    RYAnalyticsEventManager.SharedInstance().BoosterSources("badge_chest",
                        new Dictionary<VirtualPurchaseItems, int>()
                            { { VirtualPurchaseItems.eSmasher, reward } });
                    break;
                case AppleWatchRewardType.eColorBomb:
                    int previousColorBomb = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb);
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, previousColorBomb + reward);
                    RYAnalyticsEventManager.SharedInstance().BoosterSources("badge_chest",
                        new Dictionary<VirtualPurchaseItems, int>()
                            { { VirtualPurchaseItems.eColorBomb, reward } });
                    break;
                case AppleWatchRewardType.eSwaper:
                    int previousSwap = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper);
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, previousSwap + reward);
                    RYAnalyticsEventManager.SharedInstance().BoosterSources("badge_chest",
                        new Dictionary<VirtualPurchaseItems, int>()
                            { { VirtualPurchaseItems.eSwapper, reward } });
                    break;
                case AppleWatchRewardType.eHeart:
                    // Hearts go through the energy controller instead of a user balance, with the
                    // badge chest given as the source.
                    RYEnergyController.SharedInstance().CreditEnergy(reward, NewInboxItemSourceEnum.eBadgeChest);
                    RYAnalyticsEventManager.SharedInstance().LivesSourceByLevel(reward, "badge_chest");
                    break;
                case AppleWatchRewardType.eUnlimitedHeart:
                    // The count is treated as minutes here, and AnimateGiftBox shows the same
                    // value through GetUnLimitedLivesOfferTime.
                    RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(reward, false, 0);
                    break;
                case AppleWatchRewardType.eMagicWand:
                    int magicWand = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, magicWand + reward);
                    RYAnalyticsEventManager.SharedInstance().BoosterSources("badge_chest",
                        new Dictionary<VirtualPurchaseItems, int>()
                            { { VirtualPurchaseItems.eMagicWand, reward } });
                    break;
            }
        }
    }

    /// <summary>
    /// The steps are chained: the overlay fades in over 1 s while the chest grows to 1.3 scale.
    /// When the growth starts, the chest also glides to mChestFinalPos over 1.5 s, and only on
    /// arrival does it play open and start the icon coroutine.
    /// </summary>
    void ClaimEffects()
    {
        mRewardScreen.gameObject.SetActive(true);
        mRewardScreen.alpha = 0;
        mRewardScreen.DOFade(1, 1f);  
        mRewardChestSpine.PlaySpineAnimation("Idle3",true);
        mRewardChestSpine.transform.DOScale(new Vector3(1.3f,1.3f,1.3f),1f).SetEase(Ease.OutExpo).OnStart(()=>
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01);
            mRewardChestSpine.transform.DOMove(mChestFinalPos.position,1.5f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chef_unlock_animation);
                // The callback switches to the looping open_idle animation once the one-shot open
                // clip ends, so the chest doesn't freeze on its last frame.
                mRewardChestSpine.PlaySpineAnimation("open",false,(bool resp) =>
                {
                    mRewardChestSpine.PlaySpineAnimation("open_idle",true);
                });
                // The coroutine starts at the same moment as the open clip, not after it, so the
                // icons appear while the lid is opening.
                StartCoroutine(AnimateGiftBox());
            });
        });
    }
    
    /// <summary>
    /// Formats minutes as hours and minutes, dropping a zero minute part. For example, 90 gives
    /// 1H:30M, 120 gives 2H and 45 gives 45M.
    /// </summary>
    string GetUnLimitedLivesOfferTime(int inTimeInMinutes)
    {
        string timeString = string.Empty;
        if (inTimeInMinutes >= 60)
        {
            int hours = inTimeInMinutes / 60;
            int minutes = inTimeInMinutes % 60;
            if(minutes == 0)
            {
                timeString = string.Format("{0}H", hours);
            }
            else
            {
                timeString = string.Format("{0}H:{1}M", hours, minutes);
            }
        }
        else
        {
            timeString = string.Format("{0}M", inTimeInMinutes);
        }
        return timeString;
    }
    /// <summary>
    /// After a 0.5 s pause and confetti, the layout is chosen by reward count. One and two rewards
    /// have their own branches, and any other count takes the three-icon branch, which reads
    /// mRewards[0] to mRewards[2].
    /// </summary>
    IEnumerator AnimateGiftBox()
    {
        yield return new WaitForSeconds(0.5f);
        mConfetti.gameObject.SetActive(true);
        mConfetti.Play();
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing);
        if (mRewards.Length == 1)
        {
            // Starting from zero scale lets the scale tween grow the icon while it flies from
            // where it was placed to its slot.
            mRewardImages[0].transform.localScale = Vector3.zero;
            mRewardImages[0].gameObject.SetActive(true);
            // The reward type's enum value selects the sprite, so a type with no matching sprite
            // index would fail here.
            mRewardImages[0].sprite = mRewardSprites[(int) mRewards[0].RewardType];
            mRewardImagesCount[0].text = mRewards[0].Count.ToString();
            if (mRewards[0].RewardType == AppleWatchRewardType.eUnlimitedHeart)
            {
                // Unlimited-heart rewards show a duration label instead of the raw count.
                mRewardImagesCount[0].text = GetUnLimitedLivesOfferTime(mRewards[0].Count);
            }
            mRewardImages[0].transform.DOMove(mRewardPositions[1].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
            {
                mRewardImages[0].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo) ;
            }).OnComplete(()=>
            {

                // The bob uses the local y read at landing and loops forever between it and 40
                // units lower.
                mRewardImages[0].gameObject.transform.DOLocalMoveY(mRewardImages[0].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo) ;
                // The first icon's landing is the only event that enables tap-to-claim, in every
                // branch.
                mTapToClaimButton.interactable = true;
                mTapToClaimText.gameObject.SetActive(true);
            });
        }

        else if (mRewards.Length == 2)
        {
            mRewardImages[0].transform.localScale = Vector3.zero;
            mRewardImages[0].gameObject.SetActive(true);
            mRewardImages[0].sprite = mRewardSprites[(int) mRewards[0].RewardType];
            mRewardImagesCount[0].text = mRewards[0].Count.ToString();
            if (mRewards[0].RewardType == AppleWatchRewardType.eUnlimitedHeart)
            {
                mRewardImagesCount[0].text = GetUnLimitedLivesOfferTime(mRewards[0].Count);
            }
            mRewardImages[0].transform.DOMove(mRewardPositions[3].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
            {
                mRewardImages[0].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo) ;
            }).OnComplete(()=>
            {
                mRewardImages[0].gameObject.transform.DOLocalMoveY(mRewardImages[0].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo) ;
                mTapToClaimButton.interactable = true;
                mTapToClaimText.gameObject.SetActive(true);
            });

            mRewardImages[1].transform.localScale = Vector3.zero;
            mRewardImages[1].gameObject.SetActive(true);
            mRewardImages[1].sprite = mRewardSprites[(int) mRewards[1].RewardType];
            mRewardImagesCount[1].text = mRewards[1].Count.ToString();
            if (mRewards[1].RewardType == AppleWatchRewardType.eUnlimitedHeart)
            {
                mRewardImagesCount[1].text = GetUnLimitedLivesOfferTime(mRewards[1].Count);
            }
            mRewardImages[1].transform.DOMove(mRewardPositions[4].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
            {
                mRewardImages[1].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo);
            }).OnComplete(()=>
            {
                // The 1 s delay offsets the second icon's bobbing so the two icons don't move in
                // step.
                mRewardImages[1].gameObject.transform.DOLocalMoveY(mRewardImages[1].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(1f) ;
            });

        }
        
        else 
        {
            mRewardImages[0].transform.localScale = Vector3.zero;
            mRewardImages[0].gameObject.SetActive(true);
            mRewardImages[0].sprite = mRewardSprites[(int) mRewards[0].RewardType];
            mRewardImagesCount[0].text = mRewards[0].Count.ToString();
            if (mRewards[0].RewardType == AppleWatchRewardType.eUnlimitedHeart)
            {
                mRewardImagesCount[0].text = GetUnLimitedLivesOfferTime(mRewards[0].Count);
            }
            // With three rewards, icon 0 goes to slot 0, icon 1 to slot 1 and icon 2 to slot 2.
            mRewardImages[0].transform.DOMove(mRewardPositions[0].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
            {
                mRewardImages[0].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo) ;
            }).OnComplete(()=>
            {
                mRewardImages[0].gameObject.transform.DOLocalMoveY(mRewardImages[0].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo) ;
                mTapToClaimButton.interactable = true;
                mTapToClaimText.gameObject.SetActive(true);
            });
        

        mRewardImages[1].transform.localScale = Vector3.zero;
        mRewardImages[1].gameObject.SetActive(true);
        mRewardImages[1].sprite = mRewardSprites[(int) mRewards[1].RewardType];
        mRewardImagesCount[1].text = mRewards[1].Count.ToString();
        if (mRewards[1].RewardType == AppleWatchRewardType.eUnlimitedHeart)
        {
            mRewardImagesCount[1].text = GetUnLimitedLivesOfferTime(mRewards[1].Count);
        }
        mRewardImages[1].transform.DOMove(mRewardPositions[1].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
        {
            mRewardImages[1].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo);
        }).OnComplete(()=>
        {
            mRewardImages[1].gameObject.transform.DOLocalMoveY(mRewardImages[1].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(1f) ;
        });
        
        mRewardImages[2].transform.localScale = Vector3.zero;
        mRewardImages[2].gameObject.SetActive(true);
        mRewardImages[2].sprite = mRewardSprites[(int) mRewards[2].RewardType];
        mRewardImagesCount[2].text = mRewards[2].Count.ToString();
        if (mRewards[2].RewardType == AppleWatchRewardType.eUnlimitedHeart)
        {
            mRewardImagesCount[2].text = GetUnLimitedLivesOfferTime(mRewards[2].Count);
        }
        mRewardImages[2].transform.DOMove(mRewardPositions[2].position, 1.5f).SetEase(Ease.OutExpo).OnStart(() =>
        {
            mRewardImages[2].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo);
        }).OnComplete(()=>
        {
            // Unlike the middle icon, this bob has no delay, so the outer icons move together
            // while the middle one lags.
            mRewardImages[2].gameObject.transform.DOLocalMoveY(mRewardImages[2].transform.localPosition.y -40, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo) ;
        });
        }
    }
}
