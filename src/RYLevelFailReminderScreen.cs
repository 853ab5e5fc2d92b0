/*
 * Shows a reminder popup after a level is lost, suggesting either a chef upgrade or one in-game
 * booster. UpdateDetails picks the screen from the caller's dictionary.
 * OnDialogueEntryAnimationStarted then plays the animations, sets the booster id and fills the
 * texts, in that order. The suggestion button has three outcomes: it opens the chef description
 * screen, closes the popup when the player already owns the booster, or buys a booster pack with
 * the item's currency and animates the balance and count before closing. isAnimating is shared by
 * both button handlers and blocks input while a purchase tween or shop visit is in progress.
 */
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYLevelFailReminderScreen : RYUserInterface
{
    /// <summary>
    /// The member order is used as an index into discriptionText, so adding or reordering members
    /// must be mirrored there.
    /// </summary>
    private enum RemiderScreen
    {
        eChefUpgrade,
        eColorBooster,
        ePickerBooster,
        eSwapperBooster
    }

    [SerializeField]
    TextMeshProUGUI m_itemPanelText = null;
    [SerializeField]
    TextMeshProUGUI m_itemPanelBackgroundText = null;
    [SerializeField]
    TextMeshProUGUI m_DiscriptionText = null;
    [SerializeField]
    TextMeshProUGUI m_OKButtonText = null;
    [SerializeField]
    GameObject m_SuggestedImg = null;
    [SerializeField]
    RYSpineUIBOB m_rySpineUIBOB = null;
    [SerializeField]
    Image m_bgGlow = null;
    [SerializeField]
    GameObject m_bgGlowSmall = null;
    [SerializeField]
    GameObject m_colorBlasterParent = null;
    [SerializeField]
    Animator m_colorBlasterAnimator = null;
    [SerializeField]
    Animator m_swaperAnimator = null;
    [SerializeField]
    RYSpineUISpatula m_spatulaSpine = null;
    [SerializeField]
    RYSpineParticleSystem m_particleSystemSpine = null;
    [SerializeField]
    TextMeshProUGUI m_boosterCountText = null;
    [SerializeField]
    TextMeshProUGUI m_boosterPriceText = null;
    [SerializeField]
    GameObject m_boosterBuyButtonParent = null;
    [SerializeField]
    TextMeshProUGUI m_boosterCountTextTop = null;
    [SerializeField]
    TextMeshProUGUI m_goldBarCount = null;
    [SerializeField]
    Image m_boosterIconImage = null;
    [SerializeField]
    GameObject m_goldTopParent = null;
    [SerializeField]
    GameObject m_boosterTopParent = null;
    [SerializeField]
    TextMeshProUGUI m_buyText = null;
    [SerializeField]
    TextMeshProUGUI m_goldCountDeductionText = null;
    [SerializeField]
    GameObject m_currencyIcon = null;
    [SerializeField]
    Image m_currencyDeductionIcon = null;

    RemiderScreen currentScreen;
    /// <summary>
    /// Localization keys for the description text, indexed by (int)currentScreen; for example,
    /// eSwapperBooster (3) reads the fourth key.
    /// </summary>
    string[] discriptionText = { "chef_upgrade_reminder_dis", "color_booster_reminder_dis",
        "picker_booster_reminder_dis" , "swapper_booster_reminder_dis"};
    /// <summary>
    /// Price and pack size of the first booster pack. SetBoosterDetails fills them and
    /// ResetAllUIelements sets them back to 0.
    /// </summary>
    int m_boosterPrice = 0;
    int m_boosterCount = 0;
    /// <summary>
    /// Booster shown and bought; it is eNone on the chef screen. StartImageAnimation assigns it,
    /// and InitializeText and the purchase code read it, so it must be set before those run.
    /// </summary>
    VirtualPurchaseItems m_itemId;
    /// <summary>
    /// Input lock checked by both button handlers; set during a purchase and cleared by
    /// ColorTweenComplete or OnPopUpClosed.
    /// </summary>
    bool isAnimating = false;
    bool isEventTriggerd = false; 
    /// <summary>
    /// Limits the notch shift in InitializeText to a single application for the lifetime of this
    /// object, since the popup can be shown repeatedly.
    /// </summary>
    bool isNotchOffsetApplied = false;

    /// <summary>
    /// Removing before adding keeps a single subscription when the object is enabled repeatedly.
    /// The direct call shows the current gold bar balance without waiting for an event.
    /// </summary>
    private void OnEnable()
    {
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
        GameEventManager.Instance.UpdateGoldCurrency += UpdateGoldCurrency;
        UpdateGoldCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
    }

    private void OnDisable()
    {
        // Unsubscribes so balance events do not update this screen while it is inactive.
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
    }

    /// <summary>
    /// Resets the UI first, then reads the screen choice only when the source is the game scene.
    /// Under the key "booster", eColorBomb, eSmasher and eSwapper map to their screens; other
    /// booster values leave currentScreen as it was. The "chef_upgrade" key selects the chef screen
    /// and starts the chef's enable animation on the game scene's controller.
    /// </summary>
    public override void UpdateDetails(object data)
    {
        ResetAllUIelements();
        if (data != null)
        {
            UserInterfaceCommunicationData userInterfaceCommunicationData = data as UserInterfaceCommunicationData;
            switch (userInterfaceCommunicationData.mSourceState)
            {
                case UserInterfaceStates.GameScene:
                    if (userInterfaceCommunicationData.mOtherData != null)
                    {
                        Dictionary<string, object> tempDictionary = userInterfaceCommunicationData.mOtherData as Dictionary<string, object>;
                        if (tempDictionary.ContainsKey("booster"))
                        {
                            // The value is boxed as object, so Convert.ToInt32 turns it into an
                            // int before the cast to the enum.
                            VirtualPurchaseItems tempItem = (VirtualPurchaseItems)Convert.ToInt32(tempDictionary["booster"]);
                            switch (tempItem)
                            {
                                case VirtualPurchaseItems.eColorBomb:
                                    currentScreen = RemiderScreen.eColorBooster;
                                    break;
                                case VirtualPurchaseItems.eSmasher:
                                    currentScreen = RemiderScreen.ePickerBooster;
                                    break;
                                case VirtualPurchaseItems.eSwapper:
                                    currentScreen = RemiderScreen.eSwapperBooster;
                                    break;
                            }
                        }
                        else if (tempDictionary.ContainsKey("chef_upgrade"))
                        {
                            currentScreen = RemiderScreen.eChefUpgrade;
                            StartCoroutine(GameSceneManager.SharedInstance().mChefController.PlayChefEnableAnimation());  
                        }
                    }
                  
                    break;
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// Hides every optional visual and clears texts and counts, so a reused instance starts blank
    /// before the next screen is chosen.
    /// </summary>
    private void ResetAllUIelements()
    {
        isAnimating = false;
        isEventTriggerd = false;
        m_SuggestedImg.SetActive(false);
        m_colorBlasterParent.SetActive(false);
        m_swaperAnimator.gameObject.SetActive(false);
        m_spatulaSpine.gameObject.SetActive(false);
        m_bgGlowSmall.gameObject.SetActive(false);
        m_bgGlow.gameObject.SetActive(false);
        m_particleSystemSpine.gameObject.SetActive(false);
        m_boosterCountText.text = string.Empty;
        m_boosterPriceText.text = string.Empty;
        m_boosterTopParent.SetActive(false);
        m_goldTopParent.SetActive(false);
        m_boosterBuyButtonParent.SetActive(false);
        m_OKButtonText.gameObject.SetActive(false);
        m_boosterPrice = 0;
        m_boosterCount = 0;
    }

    /// <summary>
    /// Runs after StartImageAnimation, so m_itemId is already set. The title is the item's
    /// localized name, or the chef title when m_itemId is eNone. If the player owns at least one of
    /// the item, only an OK label is shown; otherwise the buy button and pack size appear. Finally
    /// it stores close-callback data carrying a button index for the booster.
    /// </summary>
    void InitializeText()
    {
        // On an iPhone X class device both top bars move down 150 local units once; without the
        // flag, each showing would push them further.
        if(RYUtilities.IsDeviceIPhoneX() && !isNotchOffsetApplied)
        {
            isNotchOffsetApplied = true;
            Vector3 goldTopPos = m_goldTopParent.transform.localPosition;
            goldTopPos.y -= 150f;
            m_goldTopParent.transform.localPosition = goldTopPos;

            goldTopPos = m_boosterTopParent.transform.localPosition;
            goldTopPos.y -= 150f;
            m_boosterTopParent.transform.localPosition = goldTopPos;
        }
        RYLocalizationManager.SharedInstance().SetTextMat(m_itemPanelText, FontMatType.eTitleMat);
        string itemTitle = string.Empty;
        if (m_itemId != VirtualPurchaseItems.eNone)
        {
            itemTitle = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eName).ToString());
        }
        else
        {
            itemTitle = RYLocalizationManager.SharedInstance().getLocalizedString("chef_upgrade_title");
        }

        m_itemPanelText.text = itemTitle;
        m_itemPanelBackgroundText.text = itemTitle;
        m_DiscriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString(discriptionText[(int)currentScreen]);
        if (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId) > 0)
        {
            m_OKButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("ok");
            m_OKButtonText.gameObject.SetActive(true);
            m_boosterCountText.gameObject.SetActive(false);
        }
        else
        {
            m_buyText.text = RYLocalizationManager.SharedInstance().getLocalizedString("buy");
            m_boosterBuyButtonParent.SetActive(true);
            m_boosterCountText.gameObject.SetActive(true);
        }

        // Maps the item to the index sent as "boosterMoveIndex": eSmasher 0, eColorBomb 1,
        // eSwapper 2, eMagicWand 3. Any other id, such as eNone on the chef screen, keeps the
        // starting value 2.
        int buttonIndex = 2;
        switch (m_itemId)
        {
            case VirtualPurchaseItems.eSmasher:
                buttonIndex = 0;
                break;
            case VirtualPurchaseItems.eColorBomb:
                buttonIndex = 1;
                break;
            case VirtualPurchaseItems.eSwapper:
                buttonIndex = 2;
                break;
            case VirtualPurchaseItems.eMagicWand:
                buttonIndex = 3;
                break;
        }
        Dictionary<string, object> inDirDictionary = new Dictionary<string, object>();
        inDirDictionary.Add("boosterMoveIndex", buttonIndex);
        UserInterfaceCommunicationData tempData = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, inDirDictionary);
        SetPopUpCloseCallbackData(tempData);
    }

    /// <summary>
    /// Order matters: StartImageAnimation assigns m_itemId and the booster details that
    /// InitializeText reads.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        base.OnDialogueEntryAnimationStarted();
        startChefAnimation();
        StartImageAnimation();
        InitializeText();
    }

    /// <summary>
    /// The chef screen only shows the suggested image and sets m_itemId to eNone. Booster screens
    /// show the glow and both top bars, tint the glow, start a booster-specific animation and then
    /// fill in the booster details. The looping particle spine plays "star_01" for the color
    /// booster and "star_02" otherwise.
    /// </summary>
    void StartImageAnimation()
    {
        if (currentScreen == RemiderScreen.eChefUpgrade)
        {
            m_itemId = VirtualPurchaseItems.eNone;
            m_SuggestedImg.SetActive(true);
        }
        else
        {
            string spineToPlay = "star_02";
            m_bgGlow.gameObject.SetActive(true);
            m_boosterTopParent.SetActive(true);
            m_goldTopParent.SetActive(true);
            switch (currentScreen)
            {
                case RemiderScreen.eColorBooster:
                    m_bgGlow.color = new Color(0.89f, 0.41f, 0.92f, 1);
                    // The animator is disabled before its object is activated and re-enabled one
                    // second later by EnableAnimator, so its animation starts after that delay.
                    m_colorBlasterAnimator.enabled = false;
                    StartCoroutine(EnableAnimator(m_colorBlasterAnimator));
                    m_colorBlasterParent.SetActive(true);
                    spineToPlay = "star_01";
                    SetBoosterDetails(VirtualPurchaseItems.eColorBomb);
                    break;
                case RemiderScreen.eSwapperBooster:
                    m_bgGlow.color = new Color(0.84f, 0.47f, 0.94f, 1);
                    m_bgGlowSmall.gameObject.SetActive(true);
                    m_swaperAnimator.enabled = false;
                    StartCoroutine(EnableAnimator(m_swaperAnimator));
                    m_swaperAnimator.gameObject.SetActive(true);
                    SetBoosterDetails(VirtualPurchaseItems.eSwapper);
                    break;
                case RemiderScreen.ePickerBooster:
                    m_bgGlow.color = new Color(0.84f, 0.47f, 0.94f, 1);
                    m_bgGlowSmall.gameObject.SetActive(true);
                    m_spatulaSpine.gameObject.SetActive(true);
                    m_spatulaSpine.AssignSpatualProperties();
                    m_spatulaSpine.PlaySpineAnimation();
                    SetBoosterDetails(VirtualPurchaseItems.eSmasher);
                    break;
            }
            m_particleSystemSpine.gameObject.SetActive(true);
            m_particleSystemSpine.AssignParticleSystemProperties();
            m_particleSystemSpine.PlaySpineAnimation(spineToPlay, true);
        }
    }

    /// <summary>
    /// Takes the first pack from the item's pack list, where entry 0 is the price and entry 1 the
    /// count; a pack [200, 3] shows price 200 and count x3. If no pack list is returned, price and
    /// count stay at the 0 set by the reset.
    /// </summary>
    void SetBoosterDetails(VirtualPurchaseItems itemId)
    {
        m_itemId = itemId;
        Sprite sprite = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(m_itemId);
        m_boosterIconImage.sprite = sprite;
        m_boosterCountTextTop.text = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId).ToString();

        List<object> tempInAppVirtualCurrencyDict = RYVirtualItemDetailManager.SharedInstance().GetInGameBoosterPacksDetails(m_itemId) as List<object>;
        if (tempInAppVirtualCurrencyDict != null)
        {
            List<object> boosterPackDetailsList = tempInAppVirtualCurrencyDict[0] as List<object>;
            m_boosterCount = Convert.ToInt32(boosterPackDetailsList[1]);
            m_boosterCountText.text = String.Format("x{0}", m_boosterCount);
            m_boosterPrice = Convert.ToInt32(boosterPackDetailsList[0]);
            m_boosterPriceText.text = m_boosterPrice.ToString();
        }
    }

    /// <summary>
    /// Waits one second of scaled time before enabling; it runs as a coroutine on this component,
    /// so it stops if the object is deactivated.
    /// </summary>
    public IEnumerator EnableAnimator(Animator anim)
    {
        yield return new WaitForSeconds(1);
        anim.enabled = true;
    }

    /// <summary>
    /// Ignored while isAnimating. On booster screens it tells the chef controller to start its
    /// coroutine before the base class closes the popup; the chef screen skips that call.
    /// </summary>
    public override void OnBackButtonClick()
    {
        if (isAnimating)
        {
            return;
        }
        if(!isEventTriggerd)
        {
            isEventTriggerd = true;
        }
        if (currentScreen != RemiderScreen.eChefUpgrade) { 
            GameSceneManager.SharedInstance().mChefController.StartTheCoroutin();
        }
            
        
        base.OnBackButtonClick();
    }

    /// <summary>
    /// Configures the spine character and plays its "thinking" animation.
    /// </summary>
    void startChefAnimation()
    {
        m_rySpineUIBOB.AssignUIBOBProperties();
        m_rySpineUIBOB.PlayUIBOBAnimation("thinking");
    }

    public void OnClickSuggestionButton()
    {
        if (isAnimating)
        {
            return;
        }
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
        // The chef path closes through the base class directly, skipping the chef coroutine
        // started by this class's override. It then resets the level, records the loss and opens
        // the chef description screen.
        if (currentScreen == RemiderScreen.eChefUpgrade)
        {
            base.OnBackButtonClick();
            ResetOtherData();
            isEventTriggerd = true;
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefDescriptionScreen,
           new UserInterfaceCommunicationData(UI_STATE));
        }
        else
        {
            // If the player already owns the booster, nothing is bought and the popup simply
            // closes.
            if (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId) > 0)
            {
                OnBackButtonClick();
            }
            else
            {
                // Locks input before deciding. After a purchase the lock lasts until
                // ColorTweenComplete; on the shop path it lasts until OnPopUpClosed.
                isAnimating = true;
                isEventTriggerd = true;
                bool canPurchase = false;
                // The currency comes from the item's data, so a booster may cost gold bars or
                // coins, and the matching shop is opened below.
                CurrencyType currencyType = (CurrencyType)Convert.ToInt32(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eCurrencyType));
                long currentBalance = 0;
                currentBalance = RYUserConfigManager.SharedInstance().GetUserBalance(currencyType);
                // Example: a balance of 500 and a price of 200 allow the purchase, leaving 300 and
                // adding the pack count to the current booster count.
                canPurchase = currentBalance >= m_boosterPrice;
                int currentCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId);

                if (canPurchase)
                {
                    currentBalance -= m_boosterPrice;
                    // The deduction animation starts at the gold label; its completion closes the
                    // popup one second later.
                    AnimateGoldDeduction(m_goldBarCount.transform.position, m_boosterPrice);
                    RYUserConfigManager.SharedInstance().SetUserBalance(currencyType, currentBalance);
                    // The count is saved before AnimateBoosterAddition runs, because that method
                    // derives its starting value from the stored count.
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(m_itemId, currentCount + m_boosterCount);
                    RYAnalyticsEventManager.SharedInstance().GoldSinkByLevel(m_boosterPrice, "InGameBooster_Purchase_" + m_itemId);
                    AnimateBoosterAddition(m_boosterCount);
                }
                else
                {
                    // Hides the gold bar during the shop visit; OnPopUpClosed shows it again.
                    m_goldTopParent.SetActive(false);
                    UserInterfaceCommunicationData communicationDataActual = new UserInterfaceCommunicationData(UserInterfaceStates.LevelFailReminderScreen, AlertStatus.eNuetral);
                    RYUserInterfaceManager.SharedInstance().DisplayUserInterface(currencyType == CurrencyType.eGoldBars ? UserInterfaceStates.GoldBarShop : UserInterfaceStates.CoinShop, communicationDataActual);
                }
            }
        }
    }

    /// <summary>
    /// Called when a popup opened from here closes, such as the shop; it releases the input lock
    /// left set by the purchase path.
    /// </summary>
    public override void OnPopUpClosed(UserInterfaceCommunicationData inData)
    {
        isAnimating = false;
        m_goldTopParent.SetActive(true);
        base.OnPopUpClosed(inData);
    }

    /// <summary>
    /// Resets the game scene and deducts energy unless unlimited lives are active. It then logs the
    /// level as lost with reason "Out of Moves" and the near-miss flag, and ends any tutorial.
    /// </summary>
    void ResetOtherData()
    {
        GameSceneManager.SharedInstance().ResetGameScene(false);
        if (!RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
        {
            GameEventManager.Instance.onEventReduceEnergySuccess();
        }
        RYAnalyticsEventManager.SharedInstance().LevelOverEvents(RYGamePlayer.SharedInstance().CURRENT_LEVEL,
            false, "Out of Moves", RYGamePlayer.SharedInstance().IS_NEAR_MISS);
        RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
        RYTutorialManager.SharedInstance().EndTutorial(false);
    }

    private void UpdateGoldCurrency(long totalGoldbars)
    {
        if (m_goldBarCount != null)
        {
            // The "n0" format adds group separators and no decimals, so 12345 appears as 12,345 in
            // a culture that uses commas.
            m_goldBarCount.text = totalGoldbars.ToString("n0");
        }
    }

    /// <summary>
    /// Places the "-price" text on the gold label, moves it 0.75 world units down over one second
    /// and punches the currency icon. Over the same second, both the text and the deduction icon
    /// fade from alpha 1 to 0.5.
    /// </summary>
    void AnimateGoldDeduction(Vector3 pos, int deductionVal)
    {
        m_goldCountDeductionText.text = "-" + deductionVal.ToString();
        m_goldCountDeductionText.transform.position = pos;
        pos.y -= 0.75f;
        m_goldCountDeductionText.transform.DOMove(pos, 1);
        m_currencyIcon.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1, 10, 1);
        DOVirtual.Float(1, 0.5f, 1, ColorTweenUpdate).OnComplete(ColorTweenComplete);
    }

    void ColorTweenUpdate(float val)
    {
        m_goldCountDeductionText.color = new Color(1f, 0.5f, 0.5f, val);
        Color color = m_currencyDeductionIcon.color;
        color.a = val;
        m_currencyDeductionIcon.color = color;
    }

    /// <summary>
    /// Sets both to fully transparent, then releases the input lock and closes. The lock must be
    /// cleared first because OnBackButtonClick returns early while isAnimating is true.
    /// </summary>
    void ColorTweenComplete()
    {
        m_goldCountDeductionText.color = new Color(1f, 0.5f, 0.5f, 0);
        Color color = m_currencyDeductionIcon.color;
        color.a = 0;
        m_currencyDeductionIcon.color = color;
        isAnimating = false;
        OnBackButtonClick();
    }

    /// <summary>
    /// Reads the stored count after the purchase, so with 5 stored and 3 added the label counts
    /// from 2 to 5 over 0.6 seconds. On completion the label is set to the stored count.
    /// </summary>
    void AnimateBoosterAddition(int addedCount)
    {
        int afterCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId);
        int beforeCount = afterCount - addedCount;
        m_boosterIconImage.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1, 10, 1);
        DOVirtual.Float(beforeCount, afterCount, 0.6f, BoosterTweenUpdate).OnComplete(() => {
            m_boosterCountTextTop.text = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId).ToString();
        });
    }

    void BoosterTweenUpdate(float val)
    {
        // The cast truncates, so 4.9 shows as 4 until the value reaches 5.
        int count = (int)val;
        m_boosterCountTextTop.text = count.ToString();
    }
}
