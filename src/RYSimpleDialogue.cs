/*
 * Shows one modal dialogue at a time inside a single overlay object, choosing the panel from an
 * "alert_type" entry in a string-keyed data dictionary. DisplaySimpleDialogue reads that type and
 * ignores a repeat of the one already showing. If the overlay is free it fills the panel at once;
 * otherwise showDialog waits until the current dialogue has closed. UpdateDetails hides every
 * panel through ResetUI, reads each key with a default, points the shared widget fields at the
 * chosen panel, fills in rewards and plays an entry tween. The button handlers credit rewards,
 * open a store page or quit depending on mAlertStype, and then CloseSimpleDailogue plays an exit
 * tween that ends in DisableGO. DisableGO resets mAlertStype to eNone and deactivates the object
 * 0.2 s later; mAlertStype and mCloseAnimationRunning are the shared state that keep showing and
 * closing in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System;
using Remy.UserInterface;
using Remy;
using DG.Tweening;

public class RYSimpleDialogue : MonoBehaviour
{

    /// <summary>
    /// Inspector-wired panel groups, one per alert type. Each group's mMainObject is hidden by
    /// ResetUI and re-enabled only by the matching case in UpdateDetails.
    /// </summary>
    [SerializeField]
    VersionUpgrade VersionUpgradeDialogue = null;
    
    [SerializeField]
    CustomerSupportGift SupportGiftDialogue = null;
    
    [SerializeField]
    NoNetwork NetworkDialogue = null;

    [SerializeField]
    AndroidQuit AndroidQuitDialogue = null;
    
    [SerializeField]
    WelcomeBack WelcomeBackDialogue = null;
    
    [SerializeField]
    CommonSuccess SuccessDialogue = null;
    
    [SerializeField]
    CommonFailure FailureDialogue = null;
    
    [SerializeField]
    CommonSlideDialogue SlideDialogue = null;

    [SerializeField]
    CommonIAPSuccessDialogue IAPSuccessDialogue = null;
    
    [SerializeField]
    GameSyncDialogue SyncGameDialogue = null;

    /// <summary>
    /// Parent transform of every panel. Scale-based dialogues grow it from zero to one on entry and
    /// shrink it back to zero on exit. Sliding dialogues instead set it straight to one and let
    /// RYSlidingAnimationWithBob move the panel.
    /// </summary>
    [SerializeField]
    Transform mHolder = null;
    
    [SerializeField]
    LowMemoryWarning LowMemoryWarningDialogue = null;

    [SerializeField]
    InFoScreen m_infoScreen = null;

    [SerializeField]
    Subscription_Login_Screen m_sbuLoginScreen = null;

    /// <summary>
    /// Tint behind the dialogue. UpdateDetails disables it when the data carries "hide_overlay" =
    /// true.
    /// </summary>
    [SerializeField]
    Image m_overlayTint = null;

    /// <summary>
    /// Reward row of the active panel, bound in UpdateDetails and read again by OnOKButtonClick. It
    /// is not cleared between dialogues, which is why the reward switches test it against null
    /// before hiding it.
    /// </summary>
    RewardDetails mCurrentRewardRef;
    /// <summary>
    /// Second reward row, used only for the second item of an eFreeOfferCombo reward. When it is
    /// null, the combo-2 switch falls through to its default branch and nothing is shown.
    /// </summary>
    RewardDetails mCurrentRewardRef1;

    /// <summary>
    /// Widget fields re-pointed to the active panel's header, description, OK label and close
    /// button each time UpdateDetails runs. They therefore always refer to whichever panel was
    /// shown most recently.
    /// </summary>
    TextMeshProUGUI mTitle;
    TextMeshProUGUI mDesc;
    TextMeshProUGUI mOkButtonText;
    Button        mCloseButton;

    /// <summary>
    /// -1 means no offer. OnOKButtonClick only calls the free-offer redeem request when this is not
    /// -1.
    /// </summary>
    int   mOfferId;
    /// <summary>
    /// Analytics source label passed to GoldSourceByLevel and StarsSourceByLevel when a slide-in
    /// panel reward is claimed. It falls back to "unknown" when the key is absent.
    /// </summary>
    string reward_reason = "unknown";

    /// <summary>
    /// Main reward type and count. When the type is eFreeOfferCombo, the two Combo1 and Combo2
    /// pairs carry the actual items instead.
    /// </summary>
    RewardTypes mRewardType;
    RewardTypes mRewardTypeCombo1;
    RewardTypes mRewardTypeCombo2;

    int   mRewardCount;
    int mRewardCountCombo1;
    int mRewardCountCombo2;
    /// <summary>
    /// 1 means the dialogue grants a reward on OK. Any other value, including the default 0, means
    /// it does not.
    /// </summary>
    int   mShouldRewardUser;

    /// <summary>
    /// Type of the dialogue currently showing. eNone means the overlay is free: showDialog waits
    /// for this value, and DisableGO sets it back.
    /// </summary>
    SimpleAlertTypes mAlertStype = SimpleAlertTypes.eNone;
    /// <summary>
    /// Extra context from the caller. A slide-in panel whose source state is Language uses its
    /// mOtherData as the language to switch to.
    /// </summary>
    Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData usercomunicationData;

    /// <summary>
    /// Taken from "should_enable_closebtn" and true when that key is absent. It controls
    /// close-button visibility and whether the back button may dismiss a slide-in panel.
    /// </summary>
    bool mShouldEnableCloseBtn;

    RYSlidingAnimationWithBob mSlidingAnimation = null;

    /// <summary>
    /// True whenever the "from_level_map" key is present, whatever its value. On the level map the
    /// slide-in panel skips its currency counter tween and closes immediately on OK.
    /// </summary>
    bool isOnLevelMap;

    bool m_versionUpgdLevelMapShown = false;

    /// <summary>
    /// Set while an exit tween plays. CloseSimpleDailogue ignores any call made while it is true,
    /// and setObjectFalse clears it after the overlay has been deactivated.
    /// </summary>
    bool mCloseAnimationRunning = false;

    public bool CLOSE_ANIM_STATUS
    {
        get {
            return mCloseAnimationRunning;
        }
    }

    #region System
    /// <summary>
    /// Seeds the info screen's timer text from the configured special-event duration in minutes.
    /// For example, 90 becomes a TimeSpan of 1 h 30 m, which timeDisplayWithDHMS formats. After
    /// that, the two event handlers keep the text up to date.
    /// </summary>
    void OnEnable()
    {
        int eventTimerDuration = RYConfigManager.SharedInstance().getSpecialEventTimerDurations();
        TimeSpan ts = TimeSpan.FromMinutes(Convert.ToDouble(eventTimerDuration));
        m_infoScreen.m_timerText.text = RYUtilities.timeDisplayWithDHMS(ts, true);

        // Removing each handler before adding it keeps the subscription count at one, even when
        // the object is enabled many times.
        GameEventManager.Instance.EventCompletedForSpecialEventTimer -= OnSpecialEventTimerComplete;
        GameEventManager.Instance.EventCompletedForSpecialEventTimer += OnSpecialEventTimerComplete;

        GameEventManager.Instance.SpecialEventTimerTextWithDHM -= OnSpecialEventTimerUpdate;
        GameEventManager.Instance.SpecialEventTimerTextWithDHM += OnSpecialEventTimerUpdate;

        // On iPhone X-class devices the version-upgrade border is moved and stretched to twice its
        // height so it fits that screen.
        if (RYUtilities.IsDeviceIPhoneX())
        {
            VersionUpgradeDialogue.m_border.gameObject.transform.localPosition = new Vector3(-0.1f, 164f, 0f);
            VersionUpgradeDialogue.m_border.gameObject.transform.localScale = new Vector2(1f, 2f);
        }
    }

    /// <summary>
    /// Unsubscribes while the object is disabled, so timer events never write to the hidden info
    /// screen.
    /// </summary>
    void OnDisable()
    {
        GameEventManager.Instance.EventCompletedForSpecialEventTimer -= OnSpecialEventTimerComplete;
        GameEventManager.Instance.SpecialEventTimerTextWithDHM -= OnSpecialEventTimerUpdate;
    }

    /// <summary>
    /// When the event timer finishes, the text is set to a zeroed minutes/seconds string followed
    /// by the localized "left" word.
    /// </summary>
    void OnSpecialEventTimerComplete()
    {
        if (m_infoScreen != null)
        {
            m_infoScreen.m_timerText.text = "00M : 00S" + " " + RYLocalizationManager.SharedInstance().getLocalizedString("left");
        }
    }

    /// <summary>
    /// Receives the already formatted countdown text from GameEventManager and shows it unchanged.
    /// </summary>
    void OnSpecialEventTimerUpdate(string timer)
    {
        if (m_infoScreen != null)
        {
            m_infoScreen.m_timerText.text = timer;
        }
    }

    #endregion


    #region Actions

    /// <summary>
    /// True while the Android quit panel's root object is active.
    /// </summary>
    public bool IsQuitDialogueInView
    {
        get
        {
            return AndroidQuitDialogue.mMainObject.activeSelf;
        }
    }

    /// <summary>
    /// Plain flag that callers set and read. Nothing in this class reads it.
    /// </summary>
    public bool IS_VERSION_UPGRADESHOWN_LVLMAP
    {
        get {
            return m_versionUpgdLevelMapShown;
        }
        set {
            m_versionUpgdLevelMapShown = value;
        }
    }

    /// <summary>
    /// Entry point for showing a dialogue. Missing data or a missing "alert_type" key resolves to
    /// eNone.
    /// </summary>
    public void DisplaySimpleDialogue(System.Object data)
    {
        Dictionary<string, object> formattedData = data as Dictionary<string, object>;
        SimpleAlertTypes type = (formattedData != null && formattedData.ContainsKey("alert_type")) ? (SimpleAlertTypes)(System.Convert.ToInt32(formattedData["alert_type"])) : SimpleAlertTypes.eNone;

        // A request for the type already showing is dropped. This stops the same alert from
        // stacking, for example when no-network is reported twice.
        if (mAlertStype == type)
        {
            return;
        }

        // An active overlay means another dialogue is still open or closing, so the request is
        // queued in a coroutine that waits for it to finish.
        if (gameObject.activeSelf)
        {
            StartCoroutine(showDialog(data));
        }
        else
        {
            // The shown event fires even for eNone, but only a real type is stored and rendered.
            GameEventManager.Instance.onSimpleDialogueShown((int)type);
            if (type != SimpleAlertTypes.eNone)
            {
                mAlertStype = type;
                // Sets the no-network close button from online support. UpdateDetails sets it
                // again from the same check combined with mShouldEnableCloseBtn.
                if(type == SimpleAlertTypes.eNoNetwork)
                {
                    bool online = RYConfigManager.SharedInstance().checkForOnlineSupport();
                    if (!online)
                    {
                        NetworkDialogue.mCloseButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        NetworkDialogue.mCloseButton.gameObject.SetActive(false);
                    }
                }

                UpdateDetails(formattedData);
            }
        }
    }

    /// <summary>
    /// Queued path of DisplaySimpleDialogue. It resumes only once DisableGO has reset mAlertStype
    /// to eNone, so the new dialogue never overwrites one that is still open.
    /// </summary>
    IEnumerator showDialog(System.Object data)
    {
        yield return new WaitUntil(() => mAlertStype == SimpleAlertTypes.eNone);

        // Clears the close flag left from the previous dialogue so the new one can be closed.
        mCloseAnimationRunning = false;
        Dictionary<string, object> formattedData = data as Dictionary<string, object>;
        SimpleAlertTypes type = (formattedData != null && formattedData.ContainsKey("alert_type")) ? (SimpleAlertTypes)(System.Convert.ToInt32(formattedData["alert_type"])) : SimpleAlertTypes.eNone;

        GameEventManager.Instance.onSimpleDialogueShown((int)type);
        if (type != SimpleAlertTypes.eNone)
        {
            mAlertStype = type;
            // When offline, a no-network alert waits one frame before it is rendered.
            if (type == SimpleAlertTypes.eNoNetwork)
            {
                bool online = RYConfigManager.SharedInstance().checkForOnlineSupport();
                if (!online)
                {
                    yield return null;
                }
            }

            UpdateDetails(formattedData);
        }
    }

	/// <summary>
	/// Hides every panel and restores the no-network retry label in place of its spinner. It then
	/// activates the overlay root, which is needed because the root may have been deactivated by
	/// setObjectFalse.
	/// </summary>
	void ResetUI()
	{ 
      VersionUpgradeDialogue.mMainObject.gameObject.SetActive(false);
	  SupportGiftDialogue.mMainObject.gameObject.SetActive(false);
	  NetworkDialogue.mMainObject.gameObject.SetActive(false);
	  AndroidQuitDialogue.mMainObject.gameObject.SetActive(false);
	  WelcomeBackDialogue.mMainObject.gameObject.SetActive(false);
	  SuccessDialogue.mMainObject.gameObject.SetActive(false);
	  FailureDialogue.mMainObject.gameObject.SetActive(false);
      SlideDialogue.mMainObject.gameObject.SetActive(false);
      IAPSuccessDialogue.mMainObject.gameObject.SetActive(false);
      SyncGameDialogue.mMainObject.SetActive(false);
      NetworkDialogue.mRetry.gameObject.SetActive(true);
      NetworkDialogue.mLoadingObject.gameObject.SetActive(false);
      m_infoScreen.mMainObject.gameObject.SetActive(false);
      LowMemoryWarningDialogue.mMainObject.SetActive(false);
      m_sbuLoginScreen.mMainObject.SetActive(false);

      gameObject.SetActive(true);

	}

    /// <summary>
    /// Builds the dialogue for mAlertStype from formattedData. It does not read its own type from
    /// the data, so DisplaySimpleDialogue or showDialog must set mAlertStype first. Values read
    /// with a (bool), (Sprite) or (FreeCredit) cast must hold exactly those types, or the cast
    /// throws. Numeric values go through Convert.ToInt32, so boxed ints, longs or numeric strings
    /// all work.
    /// </summary>
    public void UpdateDetails(Dictionary<string, object> formattedData)
    {
        ResetUI();

        //Common Args begin
        string dialTitle = (formattedData != null && formattedData.ContainsKey("title")) ? RYLocalizationManager.SharedInstance().getLocalizedString( formattedData["title"].ToString()) : "key not present";
        // Title and description are passed through localization only when their keys exist;
        // otherwise the literal "key not present" is shown.
        string dialDesc = (formattedData != null && formattedData.ContainsKey("desc")) ? RYLocalizationManager.SharedInstance().getLocalizedString( formattedData["desc"].ToString()) : "key not present";
        mRewardType = (formattedData != null && formattedData.ContainsKey("reward_type")) ? (RewardTypes)(System.Convert.ToInt32(formattedData["reward_type"])) : RewardTypes.eNone;
        mRewardCount = (formattedData != null && formattedData.ContainsKey("reward_count")) ? System.Convert.ToInt32(formattedData["reward_count"]) : 0;

        // Combo items are read only for eFreeOfferCombo. For other reward types the combo fields
        // keep whatever the previous dialogue left in them.
        if(mRewardType == RewardTypes.eFreeOfferCombo)
        {
            mRewardTypeCombo1 = (formattedData != null && formattedData.ContainsKey("combo_item1")) ? (RewardTypes)(System.Convert.ToInt32(formattedData["combo_item1"])) : RewardTypes.eNone;
            mRewardCountCombo1 = (formattedData != null && formattedData.ContainsKey("combo_item1_count")) ? System.Convert.ToInt32(formattedData["combo_item1_count"]) : 0;
            mRewardTypeCombo2 = (formattedData != null && formattedData.ContainsKey("combo_item2")) ? (RewardTypes)(System.Convert.ToInt32(formattedData["combo_item2"])) : RewardTypes.eNone;
            mRewardCountCombo2 = (formattedData != null && formattedData.ContainsKey("combo_item2_count")) ? System.Convert.ToInt32(formattedData["combo_item2_count"]) : 0;
        }

        // The free-credit object is handed to the gift dialogue as it is. A null here reaches
        // UpdateDialogue when the key is missing.
        FreeCredit customerSupportGiftDetails = (formattedData != null && formattedData.ContainsKey("free_credit")) ? (FreeCredit)formattedData["free_credit"] : null;
        VersionUpgradeType upgrade = (formattedData != null && formattedData.ContainsKey("upgrade_type")) ? (VersionUpgradeType)(System.Convert.ToInt32(formattedData["upgrade_type"])) : VersionUpgradeType.eNone;
        mOfferId = (formattedData != null && formattedData.ContainsKey("offer_id")) ? System.Convert.ToInt32(formattedData["offer_id"]) : (-1);
        mShouldRewardUser = (formattedData != null && formattedData.ContainsKey("should_reward")) ? System.Convert.ToInt32(formattedData["should_reward"]) : 0;
        // Animation name for the sliding panels' character; "sad" is the default.
        string bobAnimation = (formattedData != null && formattedData.ContainsKey("bob_animation_name")) ? (formattedData["bob_animation_name"].ToString()) : "sad";
        reward_reason = (formattedData != null && formattedData.ContainsKey("reward_reason")) ? formattedData["reward_reason"].ToString() : "unknown";
        Sprite purchaseStarIcon = (formattedData != null && formattedData.ContainsKey("purchased_item_star")) ? (Sprite)(formattedData["purchased_item_star"]) : null;
        Sprite purchaseGoldIcon = (formattedData != null && formattedData.ContainsKey("purchased_item_gold")) ? (Sprite)(formattedData["purchased_item_gold"]) : null;
        string nextversionNum = (formattedData != null && formattedData.ContainsKey("next_version")) ? (formattedData["next_version"].ToString()) : "next_version";

        // These flags are plain casts, so callers must store real bool values under these keys.
        bool hideOverlay = (formattedData != null && formattedData.ContainsKey("hide_overlay")) ? (bool)formattedData["hide_overlay"] : false;
        isOnLevelMap = (formattedData != null && formattedData.ContainsKey("from_level_map")) ? true : false;
        mShouldEnableCloseBtn = (formattedData != null && formattedData.ContainsKey("should_enable_closebtn")) ? (bool)formattedData["should_enable_closebtn"] : true;
        usercomunicationData = (formattedData != null && formattedData.ContainsKey("user_comunication_data")) ? (Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData)formattedData["user_comunication_data"] : null;
        // The overlay tint follows hide_overlay for every alert type.
        m_overlayTint.enabled = !hideOverlay;
        //Common Args end

        //Sub common Args
        string okButtonText = (formattedData != null && formattedData.ContainsKey("ok_btn_text")) ? formattedData["ok_btn_text"].ToString() : "continue";
        // Controls only the info screen's timer row.
        bool showTimer = (formattedData != null && formattedData.ContainsKey("showTimer")) ? (bool)formattedData["showTimer"] : false;

        //IAP COMBO
        System.Collections.Generic.Dictionary<string, object> comboItemsReward = (formattedData != null && formattedData.ContainsKey("combo_items_decn")) ? (formattedData["combo_items_decn"] as System.Collections.Generic.Dictionary<string, object>) : null;
        // Purchase-success inputs. The star and gold counts are what was bought, and
        // extra_credit_count is a bonus added on top. chefIdOfPurchase of 0 means no character was
        // bought, and a positive unlimited_heart_duration is shown as hours.
        int iapItemCount_star = (formattedData != null && formattedData.ContainsKey("iapItemCount_star")) ? System.Convert.ToInt32(formattedData["iapItemCount_star"]) : 0;
        int iapItemCount_gold = (formattedData != null && formattedData.ContainsKey("iapItemCount_gold")) ? System.Convert.ToInt32(formattedData["iapItemCount_gold"]) : 0;
        int chefIdOfPurchase = (formattedData != null && formattedData.ContainsKey("chefIdOfPurchase")) ? System.Convert.ToInt32(formattedData["chefIdOfPurchase"]) : 0;
        int extraCount = (formattedData != null && formattedData.ContainsKey("extra_credit_count")) ? System.Convert.ToInt32(formattedData["extra_credit_count"]) : 0;
        bool isSingleItem = (formattedData != null && formattedData.ContainsKey("single_item_purchase")) ? (bool)formattedData["single_item_purchase"] : false;
        int unlimitedHeartDuration = (formattedData != null && formattedData.ContainsKey("unlimited_heart_duration")) ? System.Convert.ToInt32(formattedData["unlimited_heart_duration"]) : 0;


        // The holder starts at zero scale so the panel is hidden while it is being filled; the
        // tween at the end of this method brings it to full size.
        if (mAlertStype != SimpleAlertTypes.eNone)
        {
            mHolder.localScale = Vector3.zero;
            switch (mAlertStype)
            {
                // Version upgrade. The close button is hidden for eForced and shown for eGeneral.
                // For any other upgrade value it keeps its previous state.
                case SimpleAlertTypes.eVersionUpgrade:

                    RYLocalizationManager.SharedInstance().SetTextMat(VersionUpgradeDialogue.mHeaderText, FontMatType.eTitleMat);

                    VersionUpgradeDialogue.mMainObject.gameObject.SetActive(true);
                    mCloseButton = VersionUpgradeDialogue.mCloseButton;
                    mOkButtonText = VersionUpgradeDialogue.mOkButtonText;
                    mTitle = VersionUpgradeDialogue.mHeaderText;
                    mDesc = VersionUpgradeDialogue.mUpdateGameDescText;
                    mCurrentRewardRef = VersionUpgradeDialogue.mRewardsDeatils;
                    // Each scale-based panel loads its main image from Resources here.
                    // DeferenceLoadedSprites clears these references again when the dialogue
                    // closes.
                    VersionUpgradeDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/chr_02");

                    mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("version_upgrade_now");
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    VersionUpgradeDialogue.mWhatsNew.text =  RYLocalizationManager.SharedInstance().getLocalizedString("whats_new");
                    VersionUpgradeDialogue.mVersionNumber.text = nextversionNum;

                    // The reward row shows only when should_reward is 1. The shared reward block
                    // below then fills in its icon and count.
                    if (mShouldRewardUser == 1)
                    {
                        mCurrentRewardRef.mMainObject.gameObject.SetActive(true);
                    }
                    else
                    {
                        mCurrentRewardRef.mMainObject.gameObject.SetActive(false);
                    }


                    switch (upgrade)
                    {
                        case VersionUpgradeType.eForced:
                            mCloseButton.gameObject.SetActive(false);
                            break;

                        case VersionUpgradeType.eGeneral:
                            mCloseButton.gameObject.SetActive(true);
                            break;
                    }
                    break;

                // Gift dialogue. Its content comes entirely from the FreeCredit object, and the
                // shared mTitle and mDesc fields are not rebound for it.
                case SimpleAlertTypes.eCreditFreeOffer:

                    SupportGiftDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/gift_for_us");
                    SupportGiftDialogue.mDialogue.UpdateDialogue(customerSupportGiftDetails);
                    SupportGiftDialogue.mMainObject.SetActive(true);
                    break;

                // Welcome back reuses the shared reward row. OnOKButtonClick later credits
                // mRewardCount to the matching balance.
                case SimpleAlertTypes.eWelcomeBack:
                    RYLocalizationManager.SharedInstance().SetTextMat(WelcomeBackDialogue.mHeaderText, FontMatType.eTitleMat);
                    WelcomeBackDialogue.mMainObject.SetActive(true);
                    WelcomeBackDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/gift_for_us");

                    mCloseButton = WelcomeBackDialogue.mCloseButton;
                    mOkButtonText = WelcomeBackDialogue.mOkButtonText;
                    mTitle = WelcomeBackDialogue.mHeaderText;
                    mDesc = WelcomeBackDialogue.mWelcomeBackDesc;
                    mCurrentRewardRef = WelcomeBackDialogue.mRewardsDeatils;

                    mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("collect");
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    break;

                // Common success. On OK it credits the reward and deletes the pending
                // forced-upgrade key written by the version-upgrade dialogue.
                case SimpleAlertTypes.eCommonSuccess:
                    RYLocalizationManager.SharedInstance().SetTextMat(SuccessDialogue.mHeaderText, FontMatType.eTitleMat);
                    SuccessDialogue.mMainObject.SetActive(true);
                    SuccessDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/gift_for_us");

                    mCloseButton = SuccessDialogue.mCloseButton;
                    mOkButtonText = SuccessDialogue.mOkButtonText;
                    mTitle = SuccessDialogue.mHeaderText;
                    mDesc = SuccessDialogue.mSuccessDesc;
                    mCurrentRewardRef = SuccessDialogue.mRewardsDeatils;

                    mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("collect");
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    break;

                // Failure. The extra image is shown whenever "fb_failed_dialogue" is present,
                // whatever its value.
                case SimpleAlertTypes.eCommonFailure:
                    RYLocalizationManager.SharedInstance().SetTextMat(FailureDialogue.mHeaderText, FontMatType.eTitleMat);
                    FailureDialogue.mMainObject.SetActive(true);
                    mCloseButton = FailureDialogue.mCloseButton;
                    mTitle = FailureDialogue.mHeaderText;
                    mDesc = FailureDialogue.mFailuresDesc;

                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    FailureDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/no_network");
                    if (formattedData != null && formattedData.ContainsKey("fb_failed_dialogue"))
                    {
                        FailureDialogue.mFbImage.SetActive(true);
                    }
                    else
                    {
                        FailureDialogue.mFbImage.SetActive(false);
                    }
                    break;

                // No network. The close button appears only when there is no online support and
                // the caller allowed closing, so a dialogue opened with should_enable_closebtn =
                // false cannot be dismissed with it.
                case SimpleAlertTypes.eNoNetwork:
                    NetworkDialogue.m_titlePanel.sprite = RYCellDisplayManager.SharedInstance().GetUITitlePanlelSprite(false);
                    NetworkDialogue.m_bgPanel.sprite = RYCellDisplayManager.SharedInstance().GetUIBGPanelSprite(false);
                    RYLocalizationManager.SharedInstance().SetTextMat(NetworkDialogue.mHeaderText, FontMatType.eTitleMat);
                    NetworkDialogue.mMainObject.SetActive(true);
                    NetworkDialogue.m_mainImage.sprite = Resources.Load<Sprite>("Sprites/no_network");
                    mTitle = NetworkDialogue.mHeaderText;
                    mDesc = NetworkDialogue.mDescText;
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    NetworkDialogue.mRetry.text = RYLocalizationManager.SharedInstance().getLocalizedString("retry");
                    NetworkDialogue.mMainObject.SetActive(true);
                    if (!RYConfigManager.SharedInstance().checkForOnlineSupport() && mShouldEnableCloseBtn)
                    {
                        NetworkDialogue.mCloseButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        NetworkDialogue.mCloseButton.gameObject.SetActive(false);
                    }
                    break;

                // The character is turned off and on again to restart it, then reassigned and set
                // to play "sad". Its animation always starts fresh each time the quit dialogue
                // opens.
                case SimpleAlertTypes.eAndroidQuit:
                    RYLocalizationManager.SharedInstance().SetTextMat(AndroidQuitDialogue.mHeaderText, FontMatType.eTitleMat);
                    AndroidQuitDialogue.mMainObject.SetActive(true);

                    AndroidQuitDialogue.m_rySpineUIBOB.gameObject.SetActive(false);
                    AndroidQuitDialogue.m_rySpineUIBOB.gameObject.SetActive(true);
                    AndroidQuitDialogue.m_rySpineUIBOB.AssignUIBOBProperties();
                    AndroidQuitDialogue.m_rySpineUIBOB.PlayUIBOBAnimation("sad");
                    
                    mCloseButton = AndroidQuitDialogue.mCloseButton;
                    mOkButtonText = AndroidQuitDialogue.mOkButtonText;
                    mTitle = AndroidQuitDialogue.mHeaderText;
                    mDesc = AndroidQuitDialogue.mQuitDesc;
                    AndroidQuitDialogue.mEndGameText.text = RYLocalizationManager.SharedInstance().getLocalizedString("end_game");
                    AndroidQuitDialogue.mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("play_on");
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    AndroidQuitDialogue.mMainObject.SetActive(true);
                    break;

                // Slide-in panel. The claim and animation flags are reset so a new reward can be
                // credited once and its counter played once.
                case SimpleAlertTypes.eCommonSlideInPanel:

                    mSlidingAnimation = SlideDialogue.mMainObject.GetComponent<RYSlidingAnimationWithBob>();
                    mCurrentRewardRef = SlideDialogue.mRewardsDeatils;
                    mSlidingAnimation.initializeAlertPanel(bobAnimation);
                    SlideDialogue.m_currencyTopObj.localScale = Vector3.zero;
                    SlideDialogue.m_rewardClaimed = false;
                    SlideDialogue.m_rewardAnimation = false;

                    // With a reward, the continue button is hidden and the green reward label
                    // reads "collect". Away from the level map, the top currency counter also
                    // scales in after 0.5 s.
                    if (mShouldRewardUser == 1)
                    {
                        SlideDialogue.m_continueButton.gameObject.SetActive(false);
                        mCurrentRewardRef.mMainObject.SetActive(true);
                        mCurrentRewardRef.mRewardTextinGreen.text = RYLocalizationManager.SharedInstance().getLocalizedString("collect");

                        if (!isOnLevelMap)
                        {
                            SlideDialogue.m_currencyTopObj.transform.DOScale(Vector3.one , 0.3f).SetDelay(0.5f).SetEase(Ease.OutExpo);
                        }
                        
                        // The counter starts from the current balance. For example, 1200 gold is
                        // shown as "1,200" under an English culture, and OnOKButtonClick counts it
                        // up to the new total.
                        switch (mRewardType)
                        {
                            case RewardTypes.eGoldBars:
                                SlideDialogue.m_currencyTopImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eGoldBars);
                                SlideDialogue.m_lastCurrencyValue = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
                                SlideDialogue.m_currencyTopText.text = SlideDialogue.m_lastCurrencyValue.ToString("n0");
                                break;
                            case RewardTypes.eStars:
                                SlideDialogue.m_currencyTopImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eStars);
                                SlideDialogue.m_lastCurrencyValue = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);
                                SlideDialogue.m_currencyTopText.text = SlideDialogue.m_lastCurrencyValue.ToString("n0");
                                break;

                        }
                    }
                    else
                    {
                        SlideDialogue.m_continueButton.gameObject.SetActive(true);
                        mCurrentRewardRef.mMainObject.SetActive(false);
                        SlideDialogue.mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
                    }

                    SlideDialogue.mMainObject.SetActive(true);
                    mCloseButton = SlideDialogue.mCloseButton;

                    mCloseButton.gameObject.SetActive(mShouldEnableCloseBtn);

                    mOkButtonText = SlideDialogue.mOkButtonText;
                    mTitle = SlideDialogue.mHeaderText;
                    mDesc = SlideDialogue.mDescriptionText;
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    break;

                // Purchase-success dialogue. It has two layouts: a single purchased item, or a row
                // of up to five reward slots.
                case SimpleAlertTypes.eCommonIAPSuccessDialogue:

                    mSlidingAnimation = IAPSuccessDialogue.mMainObject.GetComponent<RYSlidingAnimationWithBob>();
                    mCurrentRewardRef = IAPSuccessDialogue.mRewardsDeatils;
                    mSlidingAnimation.initializeAlertPanel(bobAnimation);

                    if (mShouldRewardUser == 1)
                    {
                        IAPSuccessDialogue.m_continueButton.gameObject.SetActive(false);
                        mCurrentRewardRef.mRewardTextinGreen.text = RYLocalizationManager.SharedInstance().getLocalizedString("collect");

                    }
                    else
                    {
                        IAPSuccessDialogue.m_continueButton.gameObject.SetActive(true);
                        mCurrentRewardRef.mMainObject.SetActive(false);
                        IAPSuccessDialogue.mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
                    }

                    IAPSuccessDialogue.mMainObject.SetActive(true);
                    mCloseButton = IAPSuccessDialogue.mCloseButton;
                    mOkButtonText = IAPSuccessDialogue.mOkButtonText;
                    mTitle = IAPSuccessDialogue.mHeaderText;
                    mDesc = IAPSuccessDialogue.mDescriptionText;

                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;

                    // Single-item layout. All row slots and the first four plus icons are hidden,
                    // and the single-item block is shown.
                    if (isSingleItem == true)
                    {
                        for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                        {
                            IAPSuccessDialogue.m_iapRewardsObject[iDx].mMainObject.SetActive(false);
                            if (iDx < 4)
                            {
                                IAPSuccessDialogue.m_iapRewardsPlusIcon[iDx].SetActive(false);
                            }
                        }
                        IAPSuccessDialogue.mSingleItemObj.m_singleItemMainObject.SetActive(true);
                        IAPSuccessDialogue.mSingleItemObj.m_singleItemHeartObject.SetActive(false);
                        IAPSuccessDialogue.mSingleItemObj.m_singleItemParentObject.SetActive(true);


                        // A positive gold count wins. Otherwise the star icon and star count are
                        // shown, even when both counts are zero.
                        if (iapItemCount_gold > 0)
                        {
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemPurchasedImage.sprite = purchaseGoldIcon;
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCountImage.sprite = RYCellDisplayManager.SharedInstance().GetIAPSucessExtraCountSprites(true);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemRewardCount.text = iapItemCount_gold.ToString();
                        }
                        else
                        {
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemPurchasedImage.sprite = purchaseStarIcon;
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCountImage.sprite = RYCellDisplayManager.SharedInstance().GetIAPSucessExtraCountSprites(false);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemRewardCount.text = iapItemCount_star.ToString();
                        }

                        if (unlimitedHeartDuration > 0)
                        {
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemHeartObject.SetActive(true);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemHeartDuration.text = (unlimitedHeartDuration.ToString() + "H");
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemUnlimitedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("unlimited_lives");
                        }
                        // A bonus shifts the purchased item left to -300 and places the bonus item
                        // at 200, with a plus icon between them. Without a bonus the purchased
                        // item is centred at x = 0.
                        if (extraCount > 0)
                        {
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCountObj.SetActive(true);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCount.text = extraCount.ToString();
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCountObj.transform.localPosition = new Vector3(200f, -30f, 0f);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemBonusText.text = RYLocalizationManager.SharedInstance().getLocalizedString("first_purchase_bonus");
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemPlusIcon.SetActive(true);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemPlusIcon.transform.localPosition = new Vector3(0f, 40f, 0f);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemParentObject.transform.localPosition = new Vector3(-300f, -30f, 0f);

                        }
                        else
                        {
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemExtraCountObj.SetActive(false);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemPlusIcon.SetActive(false);
                            IAPSuccessDialogue.mSingleItemObj.m_singleItemParentObject.transform.localPosition = new Vector3(0, -30f, 0f);


                        }
                    }
                    else
                    {
                        // Row layout. Slots are hidden first, then collected into iapItems in a
                        // fixed order: currency slots in array order, then character slots, then
                        // combo items in dictionary enumeration order.
                        IAPSuccessDialogue.mSingleItemObj.m_singleItemMainObject.SetActive(false);
                        List<IAPRewardDetail> iapItems = new List<IAPRewardDetail> { };
                        for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                        {
                            IAPSuccessDialogue.m_iapRewardsObject[iDx].mMainObject.SetActive(false);
                            if (iDx < 4)
                            {
                                IAPSuccessDialogue.m_iapRewardsPlusIcon[iDx].SetActive(false);
                            }

                            // The bonus is added to the star total at each star-typed slot. With
                            // one such slot and 100 stars plus a bonus of 20, the slot reads
                            // "120". The gold check below does the same for gold.
                            if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eIAPitemStar)
                            {
                                iapItemCount_star = iapItemCount_star + extraCount;
                                if (iapItemCount_star > 0)
                                {
                                    IAPSuccessDialogue.m_purchasedStarImage.sprite = purchaseStarIcon;
                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = iapItemCount_star.ToString();
                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                }
                            }

                            if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eIAPitemGold)
                            {
                                iapItemCount_gold = iapItemCount_gold + extraCount;
                                if (iapItemCount_gold > 0)
                                {
                                    IAPSuccessDialogue.m_purchasedGoldImage.sprite = purchaseGoldIcon;
                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = iapItemCount_gold.ToString();
                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                }
                            }
                        }

                        // Every slot of type eCharacter receives the bought character's sprite and
                        // joins the row.
                        if (chefIdOfPurchase != 0)
                        {
                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                            {
                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eCharacter)
                                {
                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].m_objImage.sprite = RYCellDisplayManager.SharedInstance().getCharacterSprite(chefIdOfPurchase);
                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                }
                            }
                        }

                        // Combo keys are numeric strings converted to ComboIAPItems values. A zero
                        // key or a non-positive count is skipped. Each known item fills the first
                        // slot of the matching credit type, with eMagicBowl using the eMagicWand
                        // slot.
                        if (comboItemsReward != null)
                        {
                            foreach (KeyValuePair<string, object> kvp in comboItemsReward)
                            {

                                int comboItemConvertedFromKey = Convert.ToInt32(kvp.Key);
                                int comboItemCount = Convert.ToInt32(kvp.Value);

                                if (comboItemConvertedFromKey != 0 && comboItemCount > 0)
                                {
                                    switch (comboItemConvertedFromKey)
                                    {
                                        case (int)ComboIAPItems.ePicker:
                                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                                            {
                                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.ePicker)
                                                {
                                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = comboItemCount.ToString();
                                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                                    break;
                                                }
                                            }
                                            break;

                                        case (int)ComboIAPItems.eSwapper:
                                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                                            {
                                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eSwaper)
                                                {
                                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = comboItemCount.ToString();
                                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                                    break;
                                                }
                                            }
                                            break;

                                        case (int)ComboIAPItems.eColorBomb:
                                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                                            {
                                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eColorBomb)
                                                {
                                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = comboItemCount.ToString();
                                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                                    break;
                                                }
                                            }
                                            break;

                                        case (int)ComboIAPItems.eMagicBowl:
                                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                                            {
                                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eMagicWand)
                                                {
                                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = comboItemCount.ToString();
                                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                                    break;
                                                }
                                            }
                                            break;

                                        case (int)ComboIAPItems.eUnlimitedLives:
                                            for (int iDx = 0; iDx < IAPSuccessDialogue.m_iapRewardsObject.Length; iDx++)
                                            {
                                                if (IAPSuccessDialogue.m_iapRewardsObject[iDx].creditType == IAPCreditType.eUnlimitedHeart)
                                                {
                                                    // Unlimited lives show as hours, so a count of 24
                                                    // displays "24H".
                                                    IAPSuccessDialogue.m_iapRewardsObject[iDx].mRewardCount.text = comboItemCount.ToString() + "H";
                                                    iapItems.Add(IAPSuccessDialogue.m_iapRewardsObject[iDx]);
                                                    break;
                                                }
                                            }
                                            break;

                                    }
                                    
                                }
                            }
                        }

                        // At most five slots fit. Extra entries in iapItems stay hidden, and the
                        // layout table below covers counts from 1 to 5.
                        int iCount = iapItems.Count;
                        iCount = iCount > 5 ? 5 : iCount;
                        Vector3[] positionForItems = new Vector3[iCount];
                        Vector3[] plusIconItems = new Vector3[0];
                        if (iCount > 1)
                        {
                            plusIconItems = new Vector3[iCount - 1];
                        }
                        // Fixed x positions spaced about 211 to 215 units apart and centred on
                        // 1153. For example, three items sit at 941, 1153 and 1365, with plus
                        // icons at -105 and 109 between them. A count of zero places nothing.
                        switch (iCount)
                        {
                            case 1:
                                positionForItems[0] = new Vector3(1153f, 110f, 0f);
                                break;
                            case 2:
                                positionForItems[0] = new Vector3(1052f, 110f, 0f);
                                positionForItems[1] = new Vector3(1264f, 110f, 0f);
                                plusIconItems[0] = new Vector3(6f, 78f, 0f);
                                break;
                            case 3:
                                positionForItems[0] = new Vector3(941f, 110f, 0f);
                                positionForItems[1] = new Vector3(1153f, 110f, 0f);
                                positionForItems[2] = new Vector3(1365f, 110f, 0f);

                                plusIconItems[0] = new Vector3(-105f, 78f, 0f);
                                plusIconItems[1] = new Vector3(109f, 78f, 0f);
                                break;
                            case 4:
                                positionForItems[0] = new Vector3(837f, 110f, 0f);
                                positionForItems[1] = new Vector3(1052f, 110f, 0f);
                                positionForItems[2] = new Vector3(1264f, 110f, 0f);
                                positionForItems[3] = new Vector3(1476f, 110f, 0f);

                                plusIconItems[0] = new Vector3(-205f, 78f, 0f);
                                plusIconItems[1] = new Vector3(6f, 78f, 0f);
                                plusIconItems[2] = new Vector3(220f, 78f, 0f);

                                break;
                            case 5:
                                positionForItems[0] = new Vector3(726f, 110f, 0f);
                                positionForItems[1] = new Vector3(941f, 110f, 0f);
                                positionForItems[2] = new Vector3(1153f, 110f, 0f);
                                positionForItems[3] = new Vector3(1365f, 110f, 0f);
                                positionForItems[4] = new Vector3(1575f, 110f, 0f);

                                plusIconItems[0] = new Vector3(-316f, 78f, 0f);
                                plusIconItems[1] = new Vector3(-105f, 78f, 0f);
                                plusIconItems[2] = new Vector3(109f, 78f, 0f);
                                plusIconItems[3] = new Vector3(324f, 78f, 0f);
                                break;
                        }
                        for (int iDx = 0; iDx < iCount; iDx++)
                        {
                            iapItems[iDx].mMainObject.SetActive(true);
                            iapItems[iDx].mMainObject.transform.localPosition = positionForItems[iDx];
                        }
                        // One plus icon goes between each pair of shown items, so n items use n-1
                        // icons.
                        for (int iDx = 0; iDx < iCount - 1; iDx++)
                        {
                            IAPSuccessDialogue.m_iapRewardsPlusIcon[iDx].SetActive(true);
                            IAPSuccessDialogue.m_iapRewardsPlusIcon[iDx].transform.localPosition = plusIconItems[iDx];
                        }
                    }
                    break;

                // Game-sync choice. Cloud values come from the GameSync_* PlayerPrefs keys; local
                // values come from LevelProgress.Count and the current balances.
                case SimpleAlertTypes.eGameSyncDialogue:

                    mSlidingAnimation = SyncGameDialogue.mMainObject.GetComponent<RYSlidingAnimationWithBob>();
                    SyncGameDialogue.mOrText.text = RYLocalizationManager.SharedInstance().getLocalizedString("or");

                    string alert = RYLocalizationManager.SharedInstance().getLocalizedString("alert");
                    string alertDec = RYLocalizationManager.SharedInstance().getLocalizedString("game_sync_alert_desc");
                    SyncGameDialogue.mCallOutText.text = RYLocalizationManager.SharedInstance().getLocalizedString("game_sync_callout_desc");
                    // Rich-text markup colours and enlarges the "alert" word ahead of the
                    // localized description.
                    SyncGameDialogue.mAlertText.text = string.Format("<size=45><color=#D648C0ff>{0}</color></size> <color=#AF91B2FF>{1}</color>", alert, alertDec);

                    mSlidingAnimation.initializeAlertPanel(bobAnimation);
                    SyncGameDialogue.mMainObject.SetActive(true);
                    SyncGameDialogue.m_calloutObject.transform.localScale = Vector3.zero;
                    mCloseButton = SyncGameDialogue.mCloseButton;
                    SyncGameDialogue.mHeaderText.text = RYLocalizationManager.SharedInstance().getLocalizedString("game_sync_in_progress");

                    SyncGameDialogue.mCloudGameDetails.mButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("load_game");
                    SyncGameDialogue.mCloudGameDetails.mDescription.text = RYLocalizationManager.SharedInstance().getLocalizedString("gamesync_cloud_desc");
                    SyncGameDialogue.mCloudGameDetails.mLevelText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level");
                    SyncGameDialogue.mCloudGameDetails.mLevelNumberText.text = PlayerPrefs.GetInt("GameSync_CloudLevel").ToString();
                    SyncGameDialogue.mCloudGameDetails.mGoldBarCount.text = PlayerPrefs.GetInt("GameSync_GOldBars").ToString("n0");
                    SyncGameDialogue.mCloudGameDetails.mStarsCount.text = PlayerPrefs.GetInt("GameSync_Stars").ToString("n0");
                    SyncGameDialogue.mLocalGameDetails.mButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("keep_current_game");
                    SyncGameDialogue.mLocalGameDetails.mDescription.text = RYLocalizationManager.SharedInstance().getLocalizedString("gamesync_local_desc");
                    SyncGameDialogue.mLocalGameDetails.mLevelText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level");
                    SyncGameDialogue.mLocalGameDetails.mLevelNumberText.text = RYUserConfigManager.SharedInstance().LevelProgress.Count.ToString();
                    SyncGameDialogue.mLocalGameDetails.mGoldBarCount.text = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars).ToString("n0");
                    SyncGameDialogue.mLocalGameDetails.mStarsCount.text = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars).ToString("n0");
                    // The callout starts at zero scale and pops in after 0.5 s.
                    SyncGameDialogue.m_calloutObject.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack);
                    break;

                case SimpleAlertTypes.eLowMemoryWarning:
                    RYLocalizationManager.SharedInstance().SetTextMat(LowMemoryWarningDialogue.mHeaderText, FontMatType.eTitleMat);
                    LowMemoryWarningDialogue.mMainObject.SetActive(true);
                    mTitle = LowMemoryWarningDialogue.mHeaderText;
                    mDesc = LowMemoryWarningDialogue.mDescText;
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;
                    break;

                    case SimpleAlertTypes.eInfoScreen:
                        m_infoScreen.m_titlePanel.sprite = RYCellDisplayManager.SharedInstance().GetUITitlePanlelSprite(true);
                        m_infoScreen.m_bgPanel.sprite = RYCellDisplayManager.SharedInstance().GetUIBGPanelSprite(true);
                        RYLocalizationManager.SharedInstance().SetTextMat(m_infoScreen.mHeaderText, FontMatType.eTitleMat);
                        m_infoScreen.mMainObject.SetActive(true);

                        // The info icon is taken from the Halloween bundle for e2D_Event and from
                        // the special-event bundle for every other event type. The texture is
                        // wrapped in a sprite covering the whole image with a centred pivot.
                        SpecialEventType currentEvent = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
                        RemyAssetBundleType assetBundleType = RemyAssetBundleType.eSpecialEventAssetBundle;
                        if (currentEvent == SpecialEventType.e2D_Event)
                        {
                            assetBundleType = RemyAssetBundleType.eHalloweenEventAssetBundle;
                        }

                        Texture2D tex = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(assetBundleType, "info_icon") as Texture2D;
                        m_infoScreen.m_mainImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        mOkButtonText = m_infoScreen.mOkButtonText;
                        mTitle = m_infoScreen.mHeaderText;
                        mDesc = m_infoScreen.mInfoDesc;
                        // Here the OK label is a localization key taken from "ok_btn_text", with
                        // "continue" as the default.
                        mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString(okButtonText);
                        mCloseButton = m_infoScreen.mCloseButton;
                        mCloseButton.gameObject.SetActive(mShouldEnableCloseBtn);
                        mTitle.text = dialTitle;
                        mDesc.text = dialDesc;

                    if (showTimer)
                        {
                            m_infoScreen.m_infoTimerParent.SetActive(true);
                        }
                        else
                        {
                         m_infoScreen.m_infoTimerParent.SetActive(false);

                        }
                    break;
                // Subscription login panel. It slides in with its character animation and has no
                // close button binding of its own.
                case SimpleAlertTypes.eSubLoginScreen:
                    m_sbuLoginScreen.mMainObject.SetActive(true);
                    mTitle = m_sbuLoginScreen.mHeaderText;
                    mDesc = m_sbuLoginScreen.mDescriptionText;

                    m_sbuLoginScreen.mOkButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
                    mTitle.text = dialTitle;
                    mDesc.text = dialDesc;

                    mSlidingAnimation = m_sbuLoginScreen.mMainObject.GetComponent<RYSlidingAnimationWithBob>();
                    mSlidingAnimation.initializeAlertPanel(bobAnimation);

                break;
            }
        }

        // The slide-in panel shows the bare count and other panels add a plus sign. For example, a
        // reward of 50 reads "50" in the slide panel and "+50" elsewhere.
        string prefixString = "";

        if (mAlertStype == SimpleAlertTypes.eCommonSlideInPanel)
        {
            prefixString = "{0}";
        }
        else
        {
            prefixString = "+{0}";
        }

        // Fills the shared reward row for single gold, star or life rewards. Any other type hides
        // the row when a row is bound. eNone leaves the row as the panel case set it.
        if (mRewardType != RewardTypes.eFreeOfferCombo && mRewardType != RewardTypes.eNone)
        {
            switch (mRewardType)
            {
                case RewardTypes.eGoldBars:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eGoldBars);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCount.ToString());
                    break;
                case RewardTypes.eStars:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eStars);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCount.ToString());
                    break;
                case RewardTypes.eLives:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eLives);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCount.ToString());
                    break;
                default:
                    if (mCurrentRewardRef != null)
                    {
                        mCurrentRewardRef.mMainObject.SetActive(false);
                    }
                    break;
            }
        }
        else if (mRewardType == RewardTypes.eFreeOfferCombo)
        {
            switch (mRewardTypeCombo1)
            {
                case RewardTypes.eGoldBars:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eGoldBars);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo1.ToString());
                    break;
                case RewardTypes.eStars:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eStars);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo1.ToString());
                    break;
                case RewardTypes.eLives:
                    mCurrentRewardRef.mMainObject.SetActive(true);
                    mCurrentRewardRef.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eLives);
                    mCurrentRewardRef.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo1.ToString());
                    break;
                default:
                    if (mCurrentRewardRef != null)
                    {
                        mCurrentRewardRef.mMainObject.SetActive(false);
                    }
                    break;
            }
            switch (mCurrentRewardRef1 != null ? mRewardTypeCombo2 : RewardTypes.eNone)
            {
                case RewardTypes.eGoldBars:
                    mCurrentRewardRef1.mMainObject.SetActive(true);
                    mCurrentRewardRef1.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eGoldBars);
                    mCurrentRewardRef1.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo2.ToString());
                    break;
                case RewardTypes.eStars:
                    mCurrentRewardRef1.mMainObject.SetActive(true);
                    mCurrentRewardRef1.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eStars);
                    mCurrentRewardRef1.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo2.ToString());
                    break;
                case RewardTypes.eLives:
                    mCurrentRewardRef1.mMainObject.SetActive(true);
                    mCurrentRewardRef1.mRewardImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eLives);
                    mCurrentRewardRef1.mRewardCountText.text = string.Format(prefixString, mRewardCountCombo2.ToString());
                    break;
                default:
                    if (mCurrentRewardRef1 != null)
                    {
                        mCurrentRewardRef1.mMainObject.SetActive(false);
                    }
                    break;
            }
        }
        // Stops any tween still running on the holder before starting the entry animation, so an
        // unfinished exit shrink cannot fight the new grow.
        mHolder.DOKill();
        switch (mAlertStype)
        {
            // Sliding types snap the holder to full size and rely on their own entry animation.
            // All other types grow from zero over 0.5 s with an overshoot ease.
            case SimpleAlertTypes.eCommonSlideInPanel:
            case SimpleAlertTypes.eCommonIAPSuccessDialogue:
            case SimpleAlertTypes.eGameSyncDialogue:
            case SimpleAlertTypes.eSubLoginScreen:
                mHolder.localScale = Vector3.one;
                mSlidingAnimation.EntryAnimation();
                break;
            default:
                mHolder.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                break;
        }
    }

    /// <summary>
    /// Drops references to the sprites loaded from Resources when a dialogue closes. It is called
    /// from DisableGO before the object is hidden.
    /// </summary>
    void DeferenceLoadedSprites()
    {
        FailureDialogue.m_mainImage.sprite = null;
        NetworkDialogue.m_mainImage.sprite = null;
        VersionUpgradeDialogue.m_mainImage.sprite = null;
        SupportGiftDialogue.m_mainImage.sprite = null;
        WelcomeBackDialogue.m_mainImage.sprite = null;
        SuccessDialogue.m_mainImage.sprite = null;
        FailureDialogue.m_mainImage.sprite = null;
        NetworkDialogue.m_mainImage.sprite = null;
        m_infoScreen.m_mainImage.sprite = null;
    }

  /// <summary>
  /// Handles the OK or primary button for the current dialogue. valueToShow holds the new currency
  /// total that the slide-in counter animates to, and stays 0 when nothing was credited.
  /// </summary>
  public void  OnOKButtonClick()
  {
          long valueToShow = 0;
          RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		  switch (mAlertStype) 
		  {
          // Free offers are credited only after the server confirms the redeem. The callback runs
          // later and reads the reward fields as they are at that time, while the dialogue is
          // closed straight away below.
          case SimpleAlertTypes.eCreditFreeOffer:
              if (mOfferId != (-1))
              {
                  RYServerInterface.SharedInstance().RedeemFreeOffer(mOfferId,
                    (RYServerResponse resp) =>
                    {
                        if (resp.m_status == eResponseStatus.Success)
                        {
                            RYUtilities.LogText("The User is been Credited");

                            if (mRewardType != RewardTypes.eFreeOfferCombo && mRewardType != RewardTypes.eNone)
                            {
                                switch (mRewardType)
                                {
                                    case RewardTypes.eGoldBars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCount);
                                        RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCount, "Free Credit");
                                        break;
                                    case RewardTypes.eStars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCount);
                                        // The analytics level label is the next level, zero-padded
                                        // to three digits: 41 finished levels gives "Level_042".
                                        RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCount, "Free Credit", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));

                                        break;
                                    case RewardTypes.eLives:
                                        break;
                                    default:
                                        if (mCurrentRewardRef != null)
                                        {
                                            mCurrentRewardRef.mMainObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                            else if (mRewardType == RewardTypes.eFreeOfferCombo)
                            {
                                // A combo credits each of its two items on its own. Lives and
                                // unknown types are not credited.
                                switch (mRewardTypeCombo1)
                                {
                                    case RewardTypes.eGoldBars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCountCombo1);
                                        RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCountCombo1, "Free Credit");
                                        break;
                                    case RewardTypes.eStars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCountCombo1);
                                        RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCountCombo1, "Free Credit", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));

                                        break;
                                    case RewardTypes.eLives:
                                        break;
                                }
                                switch (mRewardTypeCombo2)
                                {
                                    case RewardTypes.eGoldBars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCountCombo2);
                                        RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCountCombo2, "Free Credit");
                                        break;
                                    case RewardTypes.eStars:
                                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCountCombo2);
                                        RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCountCombo2, "Free Credit", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));

                                        break;
                                    case RewardTypes.eLives:
                                        break;
                                }
                            }

                        }
                        else
                        {
                            RYUtilities.LogText("The User Credit failed");
                        }

                        return;
                    });

              }

              break;

              // OK on the info screen starts the special-event timer.
              case SimpleAlertTypes.eInfoScreen:
                    RYSpecialEventManager.SharedInstance().StartTimer();
                  break;

		      // Credits the pending forced-upgrade reward and deletes the PlayerPrefs key that the
		      // version-upgrade case stores, so the same reward is not kept for a second time.
		      case SimpleAlertTypes.eCommonSuccess:
			      switch (mRewardType) {
			      case RewardTypes.eGoldBars:
				      PlayerPrefs.DeleteKey ("forced_upgrade_version_gold");
                      RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCount);
                      RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCount, "Forced Upgrade Credit");
				      break;
			      case RewardTypes.eStars:
				      PlayerPrefs.DeleteKey ("forced_upgrade_version_stars");
                      RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCount);
                      RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCount, "Forced Upgrade Credit", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
				      break;
			      case RewardTypes.eLives:
				      break;
			      }
			      break;

		      case SimpleAlertTypes.eWelcomeBack:
			      switch (mRewardType) {
			      case RewardTypes.eGoldBars:
                      RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCount);
                      RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCount, "Welcome Back Credit");
				      break;
			      case RewardTypes.eStars:
                      RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCount);
                      RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCount, "Welcome Back Credit", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));

				      break;
			      case RewardTypes.eLives:
				      break;
			      }
			      break;

		      // Opens the store page. If the upgrade carries a reward, its count is saved under
		      // the forced_upgrade_version_* key, to be granted later by the common success
		      // dialogue.
		      case SimpleAlertTypes.eVersionUpgrade:
			      Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZaldaLia.fantasticchefs");
			      if (mShouldRewardUser == 1) 
			  	  {
                      switch (mRewardType) {
                          case RewardTypes.eGoldBars:
                              PlayerPrefs.SetInt("forced_upgrade_version_gold", mRewardCount);
                              break;
                          case RewardTypes.eStars:
                              PlayerPrefs.SetInt("forced_upgrade_version_stars", mRewardCount);
                              break;
                          case RewardTypes.eLives:
                              break;
                      }
			  	  }
			  	  else
			  	  {
			  		  mCurrentRewardRef.mMainObject.gameObject.SetActive (false);
			  	  }
			      break;

		      // The claim flag makes a second tap add nothing: 500 gold plus a reward of 100 is
		      // set to 600 once. Without a pending reward, the Language path switches language,
		      // clears the bundle cache, notifies listeners and reloads scene 1.
		      case SimpleAlertTypes.eCommonSlideInPanel:

                      if (mShouldRewardUser == 1 && !SlideDialogue.m_rewardClaimed)
                      {
                          SlideDialogue.m_rewardClaimed = true;
                          switch (mRewardType)
                          {
                              case RewardTypes.eGoldBars:
                                  valueToShow = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mRewardCount;
                                  RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, valueToShow);
                                  RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(mRewardCount, reward_reason);
                                  break;
                              case RewardTypes.eStars:
                                  valueToShow = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + mRewardCount;
                                  RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, valueToShow);

                                  RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(mRewardCount, reward_reason, "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
                                  break;
                              case RewardTypes.eLives:
                                  break;
                          }
                      }
                      else if(usercomunicationData != null && usercomunicationData.mSourceState == Remy.UserInterface.UserInterfaceStates.Language && usercomunicationData.mOtherData != null)
                      {
                          RYLocalizationManager.SharedInstance().SetLocalizationLanguage((Remy.Languages)Convert.ToInt32(usercomunicationData.mOtherData));
                          RYAssetBundleManager.SharedInstance().CleanCache();
                          GameEventManager.Instance.OnEventLanguageChange();
                          RYAnalyticsEventManager.SharedInstance().SendCurrentLanguageSelected(true);
							UnityEngine.SceneManagement.SceneManager.LoadScene(1);
                      }
                     
			  	  break;

		      // When above the level threshold, the first quit sets LoadFirst to 0 and
		      // FirstTimeQuit to 1, so this happens only once. A local notification is scheduled
		      // before the app exits.
		      case SimpleAlertTypes.eAndroidQuit:
                  RYSoundManager.SharedInstance().StopAllBGMusic();

                  bool isAboveThreshhold = RYConfigManager.SharedInstance().IsAboveLevelThreshHold();
			  	  if (isAboveThreshhold && PlayerPrefs.GetInt("FirstTimeQuit") == 0)
			  	  {
			  		  PlayerPrefs.SetInt("LoadFirst", 0);
			  		  PlayerPrefs.SetInt("FirstTimeQuit", 1);
			  	  }
			  	RYLocalNotificationManager.SharedInstance().ScheduleLocalNotification();
			  	Application.Quit();
			  break;
		      }
        

        // A rewarded slide-in panel away from the level map closes only after its effect plays.
        // The counter counts from the old balance to valueToShow over 1 s, and the punch tween's
        // completion calls the close. Further taps do nothing while m_rewardAnimation is set.
        if (mAlertStype == SimpleAlertTypes.eCommonSlideInPanel && mShouldRewardUser == 1 && !isOnLevelMap)
        {
                if (!SlideDialogue.m_rewardAnimation)
                {
                  SlideDialogue.m_rewardAnimation = true;
                  SlideDialogue.m_purchaseSuccesEffect.Play();
                    SlideDialogue.m_currencyTopObj.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1, 10, 1).OnComplete( () =>{
                    CloseSimpleDailogue(mAlertStype);
                });
                      DOVirtual.Float(SlideDialogue.m_lastCurrencyValue, valueToShow, 1f, (val) => {
                      int conVal = (int)val;
                        SlideDialogue.m_currencyTopText.text = conVal.ToString("n0");
                  });
              }
        }
        else
        {
            CloseSimpleDailogue(mAlertStype);
        }
  }

  /// <summary>
  /// Close button and back button path. The level map is told first; if it cannot be found, the
  /// lookup fails and the exception is swallowed so closing still goes ahead.
  /// </summary>
  public void OnCloseButtonClick(bool fromBackButton = false)
  {
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

            RYLevelMapScreen levelmapObjectScript = null;
            try
            {
                levelmapObjectScript = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
                levelmapObjectScript.SimpleDialogueCloseButtonPressed();
            }
            catch
            {

            }

            CloseSimpleDailogue(mAlertStype, fromBackButton);
  
  }

  /// <summary>
  /// End-game click plays the tap sound and then runs the OK handler, which plays it again and, for
  /// the quit dialogue, exits the app.
  /// </summary>
  public void OnEndGameClick()
  {  
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
        OnOKButtonClick();
  }



  /// <summary>
  /// Retry does nothing when no spinner object is wired.
  /// </summary>
  public void OnNetworkRetryClicked()
  {
       RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
       if (NetworkDialogue.mLoadingObject != null)
       {
           StartCoroutine(AnimateLoading());

       }
       
  }

  /// <summary>
  /// Starts the network recheck, swaps the retry label for a spinner turning a full circle every
  /// 0.5 s, then restores the label after 5 s, whatever the result of the check.
  /// </summary>
  IEnumerator AnimateLoading()
  {
      RYServerInterface.SharedInstance().CheckRepetiveNetworkRepete(true);
      NetworkDialogue.mRetry.gameObject.SetActive(false);
      NetworkDialogue.mLoadingObject.gameObject.SetActive(true); 
      NetworkDialogue.mLoadingObject.transform.DOKill();
      NetworkDialogue.mLoadingObject.transform.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.Fast).SetRelative(true).SetLoops(-1);
      yield return new WaitForSeconds(5);
      NetworkDialogue.mLoadingObject.transform.DOKill();
      NetworkDialogue.mLoadingObject.gameObject.SetActive(false);
      NetworkDialogue.mRetry.gameObject.SetActive(true);

  }

  /// <summary>
  /// Back-button side effects, run after CloseSimpleDailogue has started or refused the close. For
  /// welcome back and slide-in panels this calls OnOKButtonClick. Its own CloseSimpleDailogue call
  /// is ignored while mCloseAnimationRunning is true, and goes ahead when the refused close has
  /// cleared that flag.
  /// </summary>
  void OnClosingSimpleDialogue(SimpleAlertTypes inAlertType, bool fromBack = false)
  {
      switch(inAlertType)
      {
        case SimpleAlertTypes.eGameSyncDialogue:
              if(fromBack)
              {
                  SyncGameDialogue.mGameSynButtonScript.OnClickContinueGame();
              }
              break;

          case SimpleAlertTypes.eWelcomeBack:
              if(fromBack)
              {
                  OnOKButtonClick();
              }
              break;

          case SimpleAlertTypes.eNoNetwork:
              if(fromBack)
              {
                  OnNetworkRetryClicked();
              }
              break;

          // Back on the version upgrade quits the app only when the "version_upgrade_no" key
          // exists.
          case SimpleAlertTypes.eVersionUpgrade:
              if(fromBack)
              {
                 if(PlayerPrefs.HasKey("version_upgrade_no"))
                 {
                     Application.Quit();
                 }
              }
              break;

          case SimpleAlertTypes.eCreditFreeOffer:
              if(fromBack)
              {
                  SupportGiftDialogue.mDialogue.OnClickContinue();
              }
              break;

          // Back on a slide-in panel that cannot be closed, or that still owes a reward, acts as
          // OK. The reward is then claimed and the panel closes through the OK path.
          case SimpleAlertTypes.eCommonSlideInPanel:
              if(fromBack)
              {
                  if(!mShouldEnableCloseBtn || mShouldRewardUser == 1)
                  {
                    OnOKButtonClick();
                  }
                  
              }
              break;
      }
  }

  /// <summary>
  /// Closes the dialogue only when inType matches what is showing and no close is already running.
  /// A stale or repeated request is a no-op.
  /// </summary>
  public void CloseSimpleDailogue(SimpleAlertTypes inType = SimpleAlertTypes.eNone, bool fromBack = false)
  {
     if(mAlertStype == inType && mCloseAnimationRunning == false)
     {
         // The holder is snapped to full size and its tweens are killed, so the exit shrink always
         // starts from scale one, even if the entry tween was still running.
         mHolder.localScale = Vector3.one;
         mHolder.DOKill();
         // When false, the dialogue stays open and the closed event is not raised.
         bool shouldCloseSet = true;

         if(gameObject.activeSelf)
         {
            mCloseAnimationRunning = true;
            switch(inType)
            {
                case SimpleAlertTypes.eNoNetwork:
                    bool online = RYConfigManager.SharedInstance().checkForOnlineSupport();

                    // Back while online leaves the no-network dialogue open. In every other case
                    // it shrinks out over 0.2 s, provided its panel is showing.
                    if(fromBack)
                    {
                        if(!online)
                        {
                           if(NetworkDialogue.mMainObject.activeSelf)
                            mHolder.DOScale(Vector3.zero, 0.2f).OnComplete(DisableGO);
                        }
                        else
                        {
                            shouldCloseSet = false;
                            mCloseAnimationRunning = false;
                        }

                    }
                    else
                    {
                        if(NetworkDialogue.mMainObject.activeSelf)
                        mHolder.DOScale(Vector3.zero, 0.2f).OnComplete(DisableGO);
                    }

                    
                  break;

                // A back press cannot close a slide-in panel with the close disabled or an
                // unclaimed reward. OnClosingSimpleDialogue then routes those cases through OK.
                case SimpleAlertTypes.eCommonSlideInPanel:
                  if(fromBack)
                  {
                        if(!mShouldEnableCloseBtn)
                        {
                            shouldCloseSet = false;
                            mCloseAnimationRunning = false;
                        }
                        else
                        {
                            if(mShouldRewardUser == 1)
                            {
                                shouldCloseSet = false;
                                mCloseAnimationRunning = false;
                            }
                            else
                            {
                                mSlidingAnimation.ExitAnimation(DisableGO);

                            }
                        }
                        
                  }
                  else
                  {
                      mSlidingAnimation.ExitAnimation(DisableGO);
                  }
                  break;

                 case SimpleAlertTypes.eCommonIAPSuccessDialogue:
                     mSlidingAnimation.ExitAnimation(DisableGO);
                  break;

                 // Game sync and gift dialogues ignore back for the close itself and leave the
                 // choice to their own buttons through OnClosingSimpleDialogue.
                 case SimpleAlertTypes.eGameSyncDialogue:
                      if (fromBack)
                      {
                          shouldCloseSet = false;
                          mCloseAnimationRunning = false;
                      }
                      else
                      {
                          mSlidingAnimation.ExitAnimation(DisableGO);
                      }
                      break;

                case SimpleAlertTypes.eCreditFreeOffer:
                      if (fromBack)
                      {
                          shouldCloseSet = false;
                          mCloseAnimationRunning = false;
                      }
                      else
                      {
                          mHolder.DOScale(Vector3.zero, 0.2f).OnComplete(DisableGO);
                      }
                      break;
                case SimpleAlertTypes.eSubLoginScreen:
                        mSlidingAnimation.ExitAnimation(DisableGO);
                    break;
                 default:
                          mHolder.DOScale(Vector3.zero, 0.2f).OnComplete(DisableGO);
                          break;
            }
            OnClosingSimpleDialogue(inType, fromBack);
         }
        
			// The closed event is raised for every accepted close except welcome back. It is also
			// raised when the overlay was already inactive and no animation ran.
			if (mAlertStype == inType && mAlertStype!=SimpleAlertTypes.eWelcomeBack && shouldCloseSet) {
				GameEventManager.Instance.onSimpleDialogueClosed((int)inType);	
			}
     }
     
  }

  /// <summary>
  /// Final step of every exit animation. Resetting mAlertStype here is what releases a queued
  /// showDialog.
  /// </summary>
  void DisableGO()
  {
      DeferenceLoadedSprites();
      mAlertStype = SimpleAlertTypes.eNone;
      StartCoroutine(setObjectFalse());
  }

  /// <summary>
  /// Waits 0.2 s and hides the overlay only when no new dialogue has taken it in the meantime. This
  /// stops a queued dialogue from being hidden just after it appeared.
  /// </summary>
  IEnumerator setObjectFalse()
  {
      yield return new WaitForSeconds(0.2f);
      if(mAlertStype == SimpleAlertTypes.eNone)
      {
          gameObject.SetActive(false);
      }

      mCloseAnimationRunning = false;

  }

    /// <summary>
    /// True when any of the listed panels is showing. The no-network, purchase-success and
    /// low-memory panels are not among those checked.
    /// </summary>
    bool isAnyEnabled()
    {
         bool isUIEnabled = false;
         if (VersionUpgradeDialogue.mMainObject.activeSelf || SupportGiftDialogue.mMainObject.activeSelf || AndroidQuitDialogue.mMainObject.activeSelf || WelcomeBackDialogue.mMainObject.activeSelf || SuccessDialogue.mMainObject.activeSelf ||
             FailureDialogue.mMainObject.activeSelf || SlideDialogue.mMainObject.activeSelf || SyncGameDialogue.mMainObject.activeSelf || m_sbuLoginScreen.mMainObject.activeSelf ||
             m_infoScreen.mMainObject.activeSelf )
	     {
		     isUIEnabled = true;
	     }
         return isUIEnabled;
    }

    /// <summary>
    /// Hands input back to the level map by calling PrePointerChecks. It does nothing when no level
    /// map is found, because a failed lookup is caught.
    /// </summary>
    void SwitchControlToLevelMap()
    {
        RYLevelMapScreen levelmapObjectScript = null;
        try
        {
            levelmapObjectScript = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
        }
        catch
        {

        }

        if (levelmapObjectScript != null)
        {
            levelmapObjectScript.PrePointerChecks();
        }
        
    }

    /// <summary>
    /// Turns deep-link offer data into a gift dialogue. A missing offer_id does nothing. An
    /// offer_id of -1, or no reward item with a positive count, hands control back to the level map
    /// instead.
    /// </summary>
    public void DisplayDeeplinkRewardDialogue(Dictionary<string, object> inOfferDetails)
    {
        Dictionary<string, object> deepLinkOfferDetaisl = inOfferDetails;

        if (deepLinkOfferDetaisl != null && deepLinkOfferDetaisl.ContainsKey("offer_id"))
        {
            Dictionary<string, object> offerDetails = deepLinkOfferDetaisl;
            if (offerDetails != null)
            {
                int DLoffer_id = (offerDetails.ContainsKey("offer_id")) ? System.Convert.ToInt32(offerDetails["offer_id"]) : -1;
                if (DLoffer_id != -1)
                {
                    string DL_desc = (offerDetails.ContainsKey("offer_desc")) ? offerDetails["offer_desc"].ToString() : string.Empty;
                    string DL_title = (offerDetails.ContainsKey("offer_title")) ? offerDetails["offer_title"].ToString() : string.Empty;
                    Dictionary<AppleWatchRewardType, int> DL_rewarditems = new Dictionary<AppleWatchRewardType, int>();
					Dictionary<string, object> rewardItems = (offerDetails.ContainsKey("reward_items")) ? offerDetails["reward_items"] as Dictionary<string, object> : null;
					if (rewardItems != null)
					{
						int value = 0;
						// Reward keys are numeric strings converted to AppleWatchRewardType, and
						// only positive counts are kept: {"1": 50, "2": 0} keeps just type 1. Two
						// keys that convert to the same number, such as "1" and "01", make Add
						// throw.
						foreach (KeyValuePair<string, object> kvp in rewardItems)
						{
							value = System.Convert.ToInt32(kvp.Value);
							if (value > 0)
							{
                                DL_rewarditems.Add((AppleWatchRewardType)(System.Convert.ToInt32(kvp.Key)), value);
							}
						}
					}
                    if(DL_rewarditems.Count > 0)
                    {
                        FreeCredit customerSupportGiftNotification = new FreeCredit(DLoffer_id, DL_title, DL_desc, FreeCreditType.eDeepLinkOffer, DL_rewarditems);
                        if (customerSupportGiftNotification != null)
                        {
                            Dictionary<string, object> customerGiftDetails = new Dictionary<string, object>();
                            // The enum value is stored as it is; DisplaySimpleDialogue converts it
                            // back through Convert.ToInt32.
                            customerGiftDetails["alert_type"] = SimpleAlertTypes.eCreditFreeOffer;
                            customerGiftDetails["free_credit"] = customerSupportGiftNotification;
                            DisplaySimpleDialogue(customerGiftDetails);
                           
                        }
                        else
                        {
                            SwitchControlToLevelMap();
                        }
                    }
                    else
                    {
                        SwitchControlToLevelMap();
                    }

                }
                else
                {
                    SwitchControlToLevelMap();
                }
            }
            else
            {
                SwitchControlToLevelMap();
            }
            

        }
        
    }
    #endregion

    /// <summary>
    /// Serializable groups of scene references, one per panel, assigned in the inspector. Most
    /// carry mMainObject as the root that ResetUI hides.
    /// </summary>
    [System.Serializable]
    class VersionUpgrade
    {
        [SerializeField]
        public TextMeshProUGUI mUpdateGameDescText;
        [SerializeField]
        public TextMeshProUGUI mWhatsNew;
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mVersionNumber;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public RewardDetails mRewardsDeatils;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public Image m_mainImage;
        /// <summary>
        /// Border image whose position and scale OnEnable changes on iPhone X-class devices.
        /// </summary>
        [SerializeField]
        public Image m_border;
    }

    [System.Serializable]
    class CustomerSupportGift
    {
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Image m_mainImage;
        /// <summary>
        /// Gift content and its continue button live in this component. UpdateDetails passes it the
        /// FreeCredit, and a back press calls its OnClickContinue.
        /// </summary>
        public RYGiftFromUsSimpleDialogue mDialogue;
    }

    [System.Serializable]
    class WelcomeBack
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mWelcomeBackDesc;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public RewardDetails mRewardsDeatils;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public Image m_mainImage;
    }

    [System.Serializable]
    class NoNetwork
    {
        [SerializeField]
        public Image m_titlePanel;
        [SerializeField]
        public Image m_bgPanel;
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mDescText;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public TextMeshProUGUI mRetry;
        /// <summary>
        /// Spinner shown in place of the retry label while AnimateLoading runs.
        /// </summary>
        [SerializeField]
        public GameObject mLoadingObject;
        [SerializeField]
        public Image m_mainImage;
        [SerializeField]
        public Button mCloseButton;
    }

    [System.Serializable]
    class AndroidQuit
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mQuitDesc;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public TextMeshProUGUI mEndGameText;
        [SerializeField]
        public RYSpineUIBOB m_rySpineUIBOB;
    }

    [System.Serializable]
    class CommonSuccess
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mSuccessDesc;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public RewardDetails mRewardsDeatils;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public Image m_mainImage;
    }

    [System.Serializable]
    class CommonFailure
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mFailuresDesc;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public GameObject mFbImage;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public Image m_mainImage;
    }

    /// <summary>
    /// Reward row shared by several panels: an icon and a count text filled by UpdateDetails, plus
    /// a green label that reads "collect".
    /// </summary>
    [System.Serializable]
    class RewardDetails
    {
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Image mRewardImage;
        [SerializeField]
        public TextMeshProUGUI mRewardTextinGreen;
        [SerializeField]
        public TextMeshProUGUI mRewardCountText;
        [SerializeField]
        public TextMeshProUGUI mLevelText;
    }

    /// <summary>
    /// One side of the game-sync choice, filled with either the cloud or the local save's level and
    /// balances.
    /// </summary>
    [System.Serializable]
    class LoadGameDetails
    {
        [SerializeField]
        public TextMeshProUGUI mDescription;
        [SerializeField]
        public TextMeshProUGUI mGoldBarCount;
        [SerializeField]
        public TextMeshProUGUI mStarsCount;
        [SerializeField]
        public TextMeshProUGUI mButtonText;
        [SerializeField]
        public TextMeshProUGUI mLevelText;
        [SerializeField]
        public TextMeshProUGUI mLevelNumberText;
    }

    [System.Serializable]
    class CommonSlideDialogue
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mDescriptionText;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public RYSpineUIBOB m_rySpineUIBOB;
        [SerializeField]
        public RewardDetails mRewardsDeatils;
        [SerializeField]
        public Button m_continueButton;
        [SerializeField]
        public Transform m_currencyTopObj;
        [SerializeField]
        public Image m_currencyTopImage;
        [SerializeField]
        public TextMeshProUGUI m_currencyTopText;
        [SerializeField]
        public ParticleSystem m_purchaseSuccesEffect;
        /// <summary>
        /// Runtime state of the slide-in panel, reset by UpdateDetails. The balance shown before
        /// crediting is where the counter tween starts. The two flags make crediting and the
        /// counter animation each happen once per showing.
        /// </summary>
        public long m_lastCurrencyValue;
        public bool m_rewardClaimed;
        public bool m_rewardAnimation;
    }

    [System.Serializable]
    class CommonIAPSuccessDialogue
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mDescriptionText;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public RYSpineUIBOB m_rySpineUIBOB;
        [SerializeField]
        public RewardDetails mRewardsDeatils;
        [SerializeField]
        public Image m_purchasedStarImage;
        [SerializeField]
        public Image m_purchasedGoldImage;
        [SerializeField]
        public Button m_continueButton;
        /// <summary>
        /// Reward slots for the row layout. Each slot's creditType decides which purchase or combo
        /// item may occupy it. Only the first four plus icons are reset when the row is rebuilt.
        /// </summary>
        [SerializeField]
        public IAPRewardDetail[] m_iapRewardsObject;
        [SerializeField]
        public GameObject[] m_iapRewardsPlusIcon;
        [SerializeField]
        public Image mIAPImageHolder;
        [SerializeField]
        public Image mChefImageHolder;
        [SerializeField]
        public IAPSingleItemDetail mSingleItemObj;
    }

    /// <summary>
    /// One reward slot. creditType is matched against purchase and combo items, and m_objImage
    /// receives the character sprite.
    /// </summary>
    [System.Serializable]
    class IAPRewardDetail
    {
        public IAPCreditType creditType;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public TextMeshProUGUI mRewardCount;
        [SerializeField]
        public Image m_objImage;
    }

    /// <summary>
    /// Widgets for the single-item purchase layout: the item, an optional unlimited-lives badge,
    /// and an optional bonus item with a plus icon that shifts the item to the left.
    /// </summary>
    [System.Serializable]
    class IAPSingleItemDetail
    {
        [SerializeField]
        public GameObject m_singleItemMainObject;
        [SerializeField]
        public GameObject m_singleItemParentObject;
        [SerializeField]
        public GameObject m_singleItemHeartObject;
        [SerializeField]
        public TextMeshProUGUI m_singleItemHeartDuration;
        [SerializeField]
        public TextMeshProUGUI m_singleItemUnlimitedText;
        [SerializeField]
        public Image m_singleItemPurchasedImage;
        [SerializeField]
        public TextMeshProUGUI m_singleItemRewardCount;
        [SerializeField]
        public GameObject m_singleItemPlusIcon;
        [SerializeField]
        public GameObject m_singleItemExtraCountObj;
        [SerializeField]
        public Image m_singleItemExtraCountImage;
        [SerializeField]
        public TextMeshProUGUI m_singleItemBonusText;
        [SerializeField]
        public TextMeshProUGUI m_singleItemExtraCount;
    }

    [System.Serializable]
    class GameSyncDialogue
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mOrText;
        [SerializeField]
        public TextMeshProUGUI mAlertText;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public RYSpineUIBOB mRySpineUIBOB;
        [SerializeField]
        public LoadGameDetails mCloudGameDetails;
        [SerializeField]
        public LoadGameDetails mLocalGameDetails;
        [SerializeField]
        public GameObject m_calloutObject;
        [SerializeField]
        public TextMeshProUGUI mCallOutText;
        /// <summary>
        /// Button handler whose OnClickContinueGame runs when the back button is pressed on the
        /// game-sync dialogue.
        /// </summary>
        [SerializeField]
        public GameSyncButtonClickEvents mGameSynButtonScript;
    }

    [System.Serializable]
    class LowMemoryWarning
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mDescText;
        [SerializeField]
        public GameObject mMainObject;
    }

    [System.Serializable]
    class InFoScreen
    {
        [SerializeField]
        public Image m_titlePanel;
        [SerializeField]
        public Image m_bgPanel;
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mInfoDesc;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public Image m_mainImage;
        /// <summary>
        /// Timer row, shown only when the data sets showTimer to true. The OnEnable subscriptions
        /// update its text.
        /// </summary>
        [SerializeField]
        public GameObject m_infoTimerParent;
        [SerializeField]
        public Button mCloseButton;
        [SerializeField]
        public TextMeshProUGUI m_timerText;
    }

    [System.Serializable]
    class Subscription_Login_Screen
    {
        [SerializeField]
        public TextMeshProUGUI mHeaderText;
        [SerializeField]
        public TextMeshProUGUI mDescriptionText;
        [SerializeField]
        public GameObject mMainObject;
        [SerializeField]
        public TextMeshProUGUI mOkButtonText;
        [SerializeField]
        public RYSpineUIBOB m_rySpineUIBOB;
    }
}
