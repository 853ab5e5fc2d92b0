/*
 * Drives the special-offer popup: it reads the current offer from the shared offer manager, lays
 * out the gold and star artwork for the offer type, and shows the store or config price beside a
 * computed pre-discount price. The first time the popup opens for an offer, it records start and
 * end times in PlayerPrefs and starts the manager's countdown, whose update and completion events
 * it listens to. Buying goes through an internet check and the in-app purchase call. On success it
 * credits balances and tracks spending. Closing through the timer, a purchase or a lost connection
 * also ends the offer in the manager.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Remy.UserInterface;
using System.Collections.Generic;
using Remy;

public class RYUIScreenSpecialOffer : RYUserInterface
{
    [SerializeField] private TextMeshProUGUI m_percentageText;
    [SerializeField] private Text m_oldPriceText;
    [SerializeField] private Text m_priceText;
    [SerializeField] private TextMeshProUGUI m_timerText;
    [SerializeField] private TextMeshProUGUI m_goldBarCountOffersText;
    [SerializeField] private TextMeshProUGUI m_starsCountOffersText;
    [SerializeField] private TextMeshProUGUI m_specialOfferTitleText;
    [SerializeField] private TextMeshProUGUI m_buyNowText;
    [SerializeField] private TextMeshProUGUI m_offerValidTillText;
    [SerializeField] private TextMeshProUGUI m_goldBarCount;
    [SerializeField] private TextMeshProUGUI m_starCount;
    /// <summary>
    /// Spinner that EnableLoading rotates while a purchase is in progress.
    /// </summary>
    [SerializeField] private GameObject m_loadingImage;
    [SerializeField] private GameObject m_plusImageObj;
    /// <summary>
    /// Pack artwork and glow, which InitializeScreen shows, hides, scales and places for each offer
    /// type.
    /// </summary>
    [SerializeField] private GameObject m_starsPackMainObj, m_starsPackGlowObj;
    [SerializeField] private GameObject m_goldBarMainObj, m_goldBarGlowObj;
    /// <summary>
    /// Character animation shown together with the tint during a purchase. Its clip is chosen in
    /// InitializeScreen.
    /// </summary>
    [SerializeField] private RYSpineUISpecialOfferBOB m_specialOfferBOBSpine;
    [SerializeField] private GameObject m_LoadingTintObj;
    /// <summary>
    /// Animation and skin names passed to the spine when buying. InitializeScreen overwrites these
    /// defaults for each known offer type.
    /// </summary>
    private String m_animationName = "offer_1";
    private String m_spineName = "star";
    private List<object> m_offerDetailsList = null;
    public bool updateOfferPackTimer = false;
    private DateTime endDate;
    private TimeSpan remainingDays;
    /// <summary>
    /// Amounts credited on a successful purchase, set per offer type so that a gold-only offer
    /// credits no stars.
    /// </summary>
    private int goldCounts = 0;
    private int starCounts = 0;
    /// <summary>
    /// Price used only for the old-price calculation. It comes from the store when the store
    /// returns a localized price and otherwise from config.
    /// </summary>
    private float m_price = 0.0f;
    /// <summary>
    /// Config price from the offer details. Purchase, spend tracking and analytics use this value,
    /// not the store price.
    /// </summary>
    private float m_localfilePrice = 0.0f;
    /// <summary>
    /// Marks which currencies the offer credits, passed to the purchase analytics event.
    /// </summary>
    private bool m_isGoldBarCredit = false;
    private bool m_isStarsCredit = false;
    /// <summary>
    /// Set after a successful purchase so that later buy taps are ignored. InitializeScreen resets
    /// it.
    /// </summary>
    private bool m_purchased = false;
    private int m_campaignID = 0;
    private bool m_networkCheckInProgress = false;

    /// <summary>
    /// Store product id from the offer's android_id config field, used for both the price lookup
    /// and the purchase.
    /// </summary>
    private String m_storeSpecificID;

    private RYSpecialOfferManager.OFFER_DETAILS m_offerDetail;


    /// <summary>
    /// Each handler is removed before it is added so that repeated enables never register it twice.
    /// The balances are pushed right away so the labels show current values before any event fires.
    /// </summary>
    private void OnEnable()
    {
        GameEventManager.Instance.UpdateStarsCurrency -= new GameEventManager.GameEventLong(UpdateStarCurrency);
        GameEventManager.Instance.UpdateStarsCurrency += new GameEventManager.GameEventLong(UpdateStarCurrency);
        UpdateStarCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));

        GameEventManager.Instance.UpdateGoldCurrency -= new GameEventManager.GameEventLong(UpdateGoldCurrency);
        GameEventManager.Instance.UpdateGoldCurrency += new GameEventManager.GameEventLong(UpdateGoldCurrency);
        UpdateGoldCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));

        GameEventManager.Instance.EventOnSimpleDialogueClose -= new GameEventManager.GameEventInt(OnSimpleDialogueClosed);
        GameEventManager.Instance.EventOnSimpleDialogueClose += new GameEventManager.GameEventInt(OnSimpleDialogueClosed);

        //registering the event
        GameEventManager.Instance.EventCompleateSpecialOfferTimer -= new GameEventManager.GameEvent(CompletedTimer);
        GameEventManager.Instance.EventCompleateSpecialOfferTimer += new GameEventManager.GameEvent(CompletedTimer);

        m_buyNowText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes the handlers added in OnEnable. The timer text handler added in InitializeScreen is
    /// removed in OnClickCloseButtonUI instead.
    /// </summary>
    void OnDisable()
    {
        GameEventManager.Instance.UpdateStarsCurrency -= new GameEventManager.GameEventLong(UpdateStarCurrency);
        GameEventManager.Instance.UpdateGoldCurrency -= new GameEventManager.GameEventLong(UpdateGoldCurrency);
        GameEventManager.Instance.EventOnSimpleDialogueClose -= new GameEventManager.GameEventInt(OnSimpleDialogueClosed);
        GameEventManager.Instance.EventCompleateSpecialOfferTimer -= new GameEventManager.GameEvent(CompletedTimer);
    }


    private void UpdateStarCurrency(long totalStarsbars)
    {
        if (null != m_starCount)
        {
            m_starCount.text = totalStarsbars.ToString();
        }
    }

    private void UpdateGoldCurrency(long totalGoldbars)
    {
        if (null != m_goldBarCount)
        {
            m_goldBarCount.text = totalGoldbars.ToString();
        }
    }

    private void UpdateTimerText(string timerText)
    {
        m_timerText.text = timerText;
    }

    /// <summary>
    /// Raised by the manager's TimerUpdate when the deadline passes, so an open popup closes and
    /// the offer ends.
    /// </summary>
    private void CompletedTimer()
    {
        CloseOfferPackPaanel();
    }

    /// <summary>
    /// Runs each time the entry animation starts, so every opening reloads the offer and resets the
    /// purchase state.
    /// </summary>
    private void InitializeScreen()
    {
        GameEventManager.Instance.EventUpdateSpecialOfferTimer -= new GameEventManager.GameEventString(UpdateTimerText);
        GameEventManager.Instance.EventUpdateSpecialOfferTimer += new GameEventManager.GameEventString(UpdateTimerText);

        m_networkCheckInProgress = false;
        float m_percentageVal = 0.0f;
        float m_oldPriceVal = 0.0f;
        int m_campaignDuration = 0;
        m_purchased = false;
        EnableLoading(false);
        EnableBobLoadingAnimation(false);

        RYUserConfigManager.SharedInstance().AddGamePlayThrough("26");
        m_buyNowText.text = RYLocalizationManager.SharedInstance().getLocalizedString("buy_now");
        m_offerValidTillText.text = RYLocalizationManager.SharedInstance().getLocalizedString("offer_valid_till");

        // Takes a copy of the struct, so later reloads in the manager do not change what this
        // screen shows or buys.
        m_offerDetail = RYSpecialOfferManager.SharedInstance().GetOfferDetails();
        m_campaignID = m_offerDetail.mCompaignID;
        m_percentageVal = m_offerDetail.mOffPercent;
        m_localfilePrice = m_offerDetail.mPrice;
        starCounts = m_offerDetail.mStarCount;
        m_storeSpecificID = m_offerDetail.mStoreSpecificID;

        m_specialOfferTitleText.text = m_offerDetail.mOfferName;
        m_percentageText.text = ((int)m_percentageVal).ToString() + "% " + RYLocalizationManager.SharedInstance().getLocalizedString("off");
        // Each known type sets visibility, layout, spine names and credited amounts, and a combo
        // shrinks both packs to 0.7 and places them 200 units left and right of centre. For eNone
        // nothing here changes, so goldCounts keeps its previous value and starCounts keeps the
        // value read above.
        switch (m_offerDetail.mOfferType)
        {
            case RYSpecialOfferManager.OfferType.eGoldBars:
                m_goldBarMainObj.SetActive(true);
                m_starsPackMainObj.SetActive(false);
                m_plusImageObj.SetActive(false);
                m_isGoldBarCredit = true;
                m_isStarsCredit = false;
                m_spineName = "gold";
                m_animationName = "offer_01";
                m_goldBarMainObj.transform.localScale = Vector3.one;
                m_goldBarMainObj.transform.localPosition = new Vector3(0, -11, 0);
                m_goldBarGlowObj.transform.localScale = Vector3.one;
                m_goldBarGlowObj.transform.localPosition = Vector3.zero;
                goldCounts = m_offerDetail.mGoldCount;
                starCounts = 0;
                break;
            case RYSpecialOfferManager.OfferType.eStarPack:
                m_goldBarMainObj.SetActive(false);
                m_starsPackMainObj.SetActive(true);
                m_plusImageObj.SetActive(false);
                m_isGoldBarCredit = false;
                m_isStarsCredit = true;
                m_spineName = "star";
                m_animationName = "offer_01";
                m_starsPackMainObj.transform.localScale = Vector3.one;
                m_starsPackMainObj.transform.localPosition = new Vector3(0, -11, 0);
                m_starsPackGlowObj.transform.localScale = Vector3.one;
                m_starsPackGlowObj.transform.localPosition = Vector3.zero;
                starCounts = m_offerDetail.mStarCount;
                goldCounts = 0;
                break;
            case RYSpecialOfferManager.OfferType.eCombos:
                m_goldBarMainObj.SetActive(true);
                m_starsPackMainObj.SetActive(true);
                m_plusImageObj.SetActive(true);
                m_isGoldBarCredit = true;
                m_isStarsCredit = true;
                m_spineName = "gold";
                m_animationName = "offer_03";
                m_starsPackMainObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_starsPackMainObj.transform.localPosition = new Vector3(-200, -50, 0);
                m_starsPackGlowObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                m_starsPackGlowObj.transform.localPosition = new Vector3(0f, 30, 0);
                m_goldBarMainObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_goldBarMainObj.transform.localPosition = new Vector3(200, -50, 0);
                m_goldBarGlowObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                m_goldBarGlowObj.transform.localPosition = new Vector3(0f, 30, 0);
                goldCounts = m_offerDetail.mGoldCount;
                starCounts = m_offerDetail.mStarCount;
                break;
            default:
                break;
        }
        m_goldBarCountOffersText.text = goldCounts.ToString();
        m_starsCountOffersText.text = starCounts.ToString();

        // A non-null result is the store's localized price string. The numeric price is then
        // fetched by passing false.
        object localizedPrice = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
        if (null != localizedPrice)
        {
            m_price = (float)Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
            RYUtilities.LogText("AlmeviaLocalized Price :" + m_price);
            RYUtilities.LogText("AlmeviaLocalized PriceString :" + localizedPrice.ToString());
            // Example: a price of 4.99 at 50 percent off gives 4.99 * 100 / 50 = 9.98 as the old
            // price.
            m_oldPriceVal = getPercentOfPrice(m_percentageVal, m_price);
            // The old price uses only the first character of the localized price string as its
            // prefix, followed by the value with two decimals.
            String percentageString = localizedPrice.ToString();
            char[] tempStringChars = percentageString.ToCharArray();
            percentageString = tempStringChars[0].ToString();

            m_priceText.text = localizedPrice.ToString();
            m_oldPriceText.text = percentageString+ " "+m_oldPriceVal.ToString("f2");
        }
        else
        {
            // Without a store price, the config price is shown, and the c2 format writes it as
            // currency in the current culture.
            m_price = m_localfilePrice;
            m_oldPriceVal = getPercentOfPrice(m_percentageVal, m_price);
            m_priceText.text = m_price.ToString("c2");
            m_oldPriceText.text = m_oldPriceVal.ToString("c2");
        }
        
        // Only the first opening of an offer starts the countdown, and later openings keep the
        // stored end time. Example: a duration of 1440 minutes ends 24 hours after that first
        // opening. Both times are stored as DateTime.ToBinary strings, which the manager decodes
        // with FromBinary.
        if (PlayerPrefs.GetInt("SpecialOffer_IsShowing", -1) == -1)
        {
            m_campaignDuration = m_offerDetail.mDurationMinuts;
            TimeSpan campaignTimeSpan = new TimeSpan(0, m_campaignDuration, 0);
            DateTime endTime = DateTime.Now.Add(campaignTimeSpan);
            PlayerPrefs.SetString("SpecialOffer_StartTime", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetString("SpecialOffer_EndTime", endTime.ToBinary().ToString());
            PlayerPrefs.SetInt("SpecialOffer_IsShowing", 1);
            RYSpecialOfferManager.SharedInstance().StartUpdateTimer();
            // Reported once per offer, since this branch runs only while SpecialOffer_IsShowing is
            // unset.
            RYRalveVioEventManager.SharedInstance().OfferSeen(m_campaignID);
        }
    }

    /// <summary>
    /// Recovers the undiscounted price from the discounted one, which equals price / (1 -
    /// percentage / 100). Example: 8 at 20 percent gives 800 / 80 = 10.
    /// </summary>
    private float getPercentOfPrice(float percentage, float price)
    {
        return ((price * 100) / (100 - percentage));
    }

    private string timeDisplay(TimeSpan span)
    {
        string tempDur;
        if (span.TotalDays >= 1)
        {
            if (span.TotalDays >= 10)
            {
                tempDur = "{0:00}D:{1:00}H";
            }
            else
            {
                tempDur = "{0:0}D:{1:00}H";
            }
            tempDur = string.Format(tempDur, span.Days, span.Hours);
        }
        else if (span.TotalHours >= 1)
        {
            if (span.TotalHours >= 10)
            {
                tempDur = "{0:00}H:{1:00}M";
            }
            else
            {
                tempDur = "{0:0}H:{1:00}M";
            }
            tempDur = string.Format(tempDur, span.Hours, span.Minutes);
        }
        else if (span.TotalMinutes >= 1)
        {
            if (span.TotalMinutes >= 10)
            {
                tempDur = "{0:00}M:{1:00}S";
            }
            else
            {
                tempDur = "{0:0}M:{1:00}S";
            }
            tempDur = string.Format(tempDur, span.Minutes, span.Seconds);
        }
        else if (span.TotalSeconds >= 1)
        {
            if (span.TotalSeconds >= 10)
            {
                tempDur = "{0:00}S";
            }
            else
            {
                tempDur = "{0:0}S";
            }
            tempDur = string.Format(tempDur, span.Seconds);
        }
        else
        {
            tempDur = string.Empty;
        }
        return tempDur;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Ends the offer in the manager before closing, which clears its flags and stops its timer.
    /// The level map lookup sits in a try/catch, so a missing map screen or component does not stop
    /// the close.
    /// </summary>
    private void CloseOfferPackPaanel()
    {
        updateOfferPackTimer = false;
        RYSpecialOfferManager.SharedInstance().OfferPurchasedOrExpired();
        try
        {
            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>().HideSpecialOfferIcon();
        }
        catch{}
        OnClickCloseButtonUI();
    }

    /// <summary>
    /// Initialization runs before the base entry handling.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        InitializeScreen();
        base.OnDialogueEntryAnimationStarted();
    }

    /// <summary>
    /// Does nothing while the purchase manager is busy, so the popup cannot close during a
    /// purchase. The timer handlers are removed first so that a hidden popup gets no countdown or
    /// completion events.
    /// </summary>
    public void OnClickCloseButtonUI()
    {
        if(RYInAppManager.SharedInstance().isIAPManagerBusy())
        {
            return;
        }
        GameEventManager.Instance.EventUpdateSpecialOfferTimer -= new GameEventManager.GameEventString(UpdateTimerText);
        GameEventManager.Instance.EventCompleateSpecialOfferTimer -= new GameEventManager.GameEvent(CompletedTimer);
        OnBackButtonClick();
    }

    /// <summary>
    /// Ignores taps while a purchase is pending or after one has succeeded.
    /// </summary>
    public void OnClickBuyNowButton()
    {
        RYUtilities.LogText("AlmeviaShop Star BuyNow : ");

        if(RYInAppManager.SharedInstance().isIAPManagerBusy() ||  m_purchased )
        {
            return;
        }
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
        // Spinner, tint and animation cover the popup until the purchase callback runs.
        EnableLoading(true);
        EnableBobLoadingAnimation(true);
        m_buyNowText.gameObject.SetActive(false);

        #region Network Check
        m_networkCheckInProgress = true;

        // The purchase starts only once the coroutine reports a connection. Without one, the offer
        // is ended and a no-network alert is shown.
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet((isInternetAvailable) =>
        {
            m_networkCheckInProgress = false;

            if (isInternetAvailable)
            {
                // The callback undoes the loading state first, whichever way the purchase ends.
                RYInAppManager.SharedInstance().BuyOfferPack(m_storeSpecificID, m_offerDetail.mAnalyticsName, m_localfilePrice, null, delegate(bool isPurchaseDone, string msg)
                {
                    EnableLoading(false);
                    EnableBobLoadingAnimation(false);
                    m_buyNowText.gameObject.SetActive(true);
                    if (isPurchaseDone)
                    {
                        RYRalveVioEventManager.SharedInstance().CheckForEasyLevelOnIAP();
                        RYUtilities.LogText("AlmeviaReciept : " + msg);
                        try
                        {
                            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>().HideSpecialOfferIcon();
                        }
                        catch { }
                        // Balances rise by the amounts chosen in InitializeScreen. Example: a
                        // combo of 50 gold and 200 stars adds both, while a gold-only offer adds 0
                        // stars.
                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + goldCounts);
                        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + starCounts);
                        // Set before CloseOfferPackPaanel so that a tap during closing cannot buy
                        // again.
                        m_purchased = true;
                        CloseOfferPackPaanel();
                        // A running purchase count and total cost are kept in PlayerPrefs, growing
                        // by one and by the config price on each success.
                        int iapCounter = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);
                        iapCounter++;
                        PlayerPrefs.SetInt("Apsalar_IAP_Count", iapCounter);

                        float totalCost = (float)m_localfilePrice;
                        totalCost += PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);
                        PlayerPrefs.SetFloat("Apsalar_IAP_Total_Cost", (float)totalCost);
                        updateSpend(m_localfilePrice);

                        String achievementChecker = m_offerDetail.mAnalyticsName;
                        RYRalveVioEventManager.SharedInstance().SendInAppEvent(achievementChecker, m_storeSpecificID, m_localfilePrice);
                        RYRalveVioEventManager.SharedInstance().OfferPurchased(m_campaignID);

                        RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents(m_offerDetail.mAnalyticsName, m_isGoldBarCredit, m_isStarsCredit, m_storeSpecificID, (float)m_localfilePrice, goldCounts, starCounts);
                    }
                    else
                    {
                        // The failure alert is an eCommonSlideInPanel, so OnSimpleDialogueClosed
                        // closes this popup when the alert is dismissed. The offer itself stays
                        // active.
                        displayPurchaseFailedDialogue();
                    }
                }, m_campaignID, RYSpecialOfferManagerBundle.OfferType.eNone);
            }
            else
            {
                // A lost connection ends the offer, not just the popup.
                CloseOfferPackPaanel();
                displayNoNetworkDialogue();
            }
        }));
        #endregion
    }

    private void displayNoNetworkDialogue()
    {
        Dictionary<string, object> dictnCommonSlideIn = new Dictionary<string, object>();
        dictnCommonSlideIn.Add("alert_type", SimpleAlertTypes.eNoNetwork);
        dictnCommonSlideIn.Add("title", "no_network_title");
        dictnCommonSlideIn.Add("desc", "no_network_desc");
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictnCommonSlideIn);
    }

    /// <summary>
    /// Adds the config price to the user's stored total spend.
    /// </summary>
    private void updateSpend(float val)
    {
        float currSpend = RYUserConfigManager.SharedInstance().getTotalSpendByUser();
        currSpend += val;
        RYUserConfigManager.SharedInstance().setTotalSpendByUser(currSpend);
    }

    /// <summary>
    /// Killing running tweens first keeps repeated calls from stacking rotations. When enabled, the
    /// spinner turns a relative -360 degrees on z each second and loops until the next call kills
    /// it.
    /// </summary>
    private void EnableLoading(bool enable)
    {
        m_loadingImage.SetActive(enable);
        m_loadingImage.transform.DOKill(false);
        if (enable)
        {
            m_loadingImage.transform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.Fast).SetRelative().SetLoops(-1);
        }
    }

    /// <summary>
    /// Also guarded by the busy check, since it can be reached directly. After the base close, it
    /// lets the level map run its pointer checks if the map is found.
    /// </summary>
    public override void OnBackButtonClick()
    {
        if (RYInAppManager.SharedInstance().isIAPManagerBusy())
        {
            return;
        }
        base.OnBackButtonClick();

        RYLevelMapScreen LevelMapScreen = null;

        try
        {
            LevelMapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
        }
        catch
        {}
        if (null != LevelMapScreen)
        {
            LevelMapScreen.PrePointerChecks();
        }
    }

    private void displayPurchaseFailedDialogue()
    {
        Dictionary<string, object> dictnCommonSlideIn = new Dictionary<string, object>();
        dictnCommonSlideIn.Add("alert_type", SimpleAlertTypes.eCommonSlideInPanel);
        dictnCommonSlideIn.Add("title", "purchase_failed");
        dictnCommonSlideIn.Add("desc", "purchase_failed_desc");
        dictnCommonSlideIn.Add("bob_animation_name", "sad");
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictnCommonSlideIn);
    }

    /// <summary>
    /// Only the slide-in alert type closes the popup, and the no-network alert uses eNoNetwork, so
    /// it does not.
    /// </summary>
    private void OnSimpleDialogueClosed(int alertType)
    {
        if (alertType == (int)(SimpleAlertTypes.eCommonSlideInPanel))
        {
            OnClickCloseButtonUI();
        }
    }
    /// <summary>
    /// Shows or hides the tint and character together. Enabling also restarts the spine with the
    /// names picked in InitializeScreen.
    /// </summary>
    public void EnableBobLoadingAnimation(bool val)
    {
        m_LoadingTintObj.SetActive(val);
        m_specialOfferBOBSpine.gameObject.SetActive(val);
        if (val)
        {
            SetUpSpecialOfferSpine();
        }
    }
    private void SetUpSpecialOfferSpine()
    {
        m_specialOfferBOBSpine.AssignSpecialOfferUIProperties();
        m_specialOfferBOBSpine.PlayAnimation(m_animationName, m_spineName);
    }
}
