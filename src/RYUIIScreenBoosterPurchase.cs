/*
 * Shows a purchase screen for one in-game booster item: it fills pack rows from server-provided
 * pack details and buys packs with the item's configured currency. UpdateDetails takes the item id
 * from the passed data and builds the screen through InitializeScreen, which sets sprites,
 * localized texts, per-pack count, price and discount tags, and the glow and animation for that
 * item. OnClickBoosterBuy reads the pack details again, deducts the price, credits the boosters
 * and starts a fly-in animation. While that animation runs, m_isBoosterAddAnimating blocks further
 * buys and the back button. A balance that is too low opens a currency shop popup instead, and the
 * gold total follows the UpdateGoldCurrency event while the screen is enabled.
 */
using Remy;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYUIIScreenBoosterPurchase : RYUserInterface
{
    [SerializeField]
    TextMeshProUGUI m_titleText;

    [SerializeField]
    TextMeshProUGUI m_titleText1;

    [SerializeField]
    TextMeshProUGUI m_goldBarCount;

    [SerializeField]
    TextMeshProUGUI m_boosterdescription;

    [SerializeField]
    private Image m_boosterIconImage;

    /// <summary>
    /// Index 0 is the large top icon and index i + 1 belongs to pack row i, so this list needs one
    /// more entry than there are packs.
    /// </summary>
    [SerializeField]
    private List<Image> m_boosterTypeImage;

    /// <summary>
    /// This list and the other per-pack lists below are indexed by pack row and must hold at least
    /// as many entries as the server returns packs.
    /// </summary>
    [SerializeField]
    private List<TextMeshProUGUI> m_boosterCountText;

    [SerializeField]
    private List<TextMeshProUGUI> m_boosterPriceText;

    [SerializeField]
    private List<GameObject> m_offerTag;

    [SerializeField]
    private List<TextMeshProUGUI> m_offerTagText;

    [SerializeField]
    private TextMeshProUGUI m_goldCountDeductionText;

    [SerializeField]
    private Image m_currencyDeductionIcon;

    [SerializeField]
    private TextMeshProUGUI m_boosterCountTextTop;

    [SerializeField]
    private GameObject m_currencyIcon;

    [SerializeField]
    private GameObject m_currencyIconParent;

    [SerializeField]
    private RYBoosterPurchaseAnimator m_animator;

    [SerializeField]
    private Image m_bgGlow;

    [SerializeField]
    private GameObject m_bgGlowSmall;


    [SerializeField]
    private Animator m_colorBlasterAnimator;

    [SerializeField]
    private Animator m_swaperAnimator;

    [SerializeField]
    private RYSpineUISpatula m_spatulaSpine;

    [SerializeField]
    private RYSpineUISpatula m_magicWandSpine;

    [SerializeField]
    private RYSpineParticleSystem m_particleSystemSpine;

    [SerializeField]
    private Image m_titlePanelImage;

    [SerializeField]
    private Image m_BGPanelImage;

    [SerializeField]
    private List<Image> m_boosterPurchaseBtnImage;

    /// <summary>
    /// Set by UpdateDetails; every sprite, text, price and balance lookup on this screen is keyed
    /// by it.
    /// </summary>
    VirtualPurchaseItems m_itemId;
    string m_offText;

    /// <summary>
    /// True from the moment a purchase animation starts until its completion callback runs; while
    /// true, buys and the back button are ignored.
    /// </summary>
    bool m_isBoosterAddAnimating;

    private void OnEnable()
    {
        // Removing before adding keeps a repeated enable from subscribing the handler twice; the
        // direct call below shows the current balance at once instead of waiting for the next
        // event.
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
        GameEventManager.Instance.UpdateGoldCurrency += UpdateGoldCurrency;

        UpdateGoldCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
    }

    private void OnDisable()
    {
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
    }

    public override void UpdateDetails(object data)
    {
        // The data must be a boxed VirtualPurchaseItems value; any other type makes this unboxing
        // cast throw.
        m_itemId = (VirtualPurchaseItems)data;

        InitializeScreen();

        base.UpdateDetails(data);
    }

    void InitializeScreen()
    {
        RYLocalizationManager.SharedInstance().SetTextMat(m_titleText, FontMatType.eTitleMat);

        m_titlePanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUITitlePanlelSprite();

        m_BGPanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUIBGPanelSprite();

        // Sets the deduction text and icon alpha to zero, so any leftover from an earlier purchase
        // is hidden.
        ColorTweenComplete();

        // Clears the lock on every open, so a screen reopened mid-animation accepts taps again.
        m_isBoosterAddAnimating = false;

        Sprite boosterSprite = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(m_itemId);

        Sprite boosterPurchaseBtnSprite = RYCellDisplayManager.SharedInstance().GetIAPCellPanelSprite();

        m_boosterTypeImage[0].sprite = boosterSprite;

        m_boosterIconImage.sprite = boosterSprite;

        m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eName).ToString());

        m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eName).ToString());

        m_offText = RYLocalizationManager.SharedInstance().getLocalizedString("off");

        // The top counter starts at "0" and changes only through the booster tween after a
        // purchase.
        m_boosterCountTextTop.text = "0";

        m_currencyIconParent.SetActive(true);

        m_boosterdescription.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eDescription).ToString());

        // Each entry is a list holding price at [0], pack count at [1] and discount percent at
        // [2]; for example {50, 3, 20} shows "3x", price "50" and a tag of "20%" followed by the
        // localized "off" text.
        List<object> _boosterData = RYVirtualItemDetailManager.SharedInstance().GetInGameBoosterPacksDetails(m_itemId) as List<object>;

        if (_boosterData != null)
        {
            for (int i = 0; i < _boosterData.Count; i++)
            {
                List<object> _details = _boosterData[i] as List<object>;

                m_boosterTypeImage[i + 1].sprite = boosterSprite;

                m_boosterPurchaseBtnImage[i].sprite = boosterPurchaseBtnSprite;

                m_boosterCountText[i].text = string.Format("{0}x", Convert.ToInt32(_details[1]));

                m_boosterPriceText[i].text = Convert.ToInt32(_details[0]).ToString();

                int offerVal = Convert.ToInt32(_details[2]);

                // A zero discount hides the tag, so a reused row never keeps an earlier pack's
                // tag.
                if (offerVal != 0)
                {
                    m_offerTag[i].SetActive(true);

                    m_offerTagText[i].text = string.Format("{0}% {1}", offerVal, m_offText);
                }
                else
                {
                    m_offerTag[i].SetActive(false);
                }
            }
        }
        else
        {
            RYUtilities.LogError("data not provided from server for ingame booster");
        }

        // Stays "star_02" except for the color bomb, which switches to "star_01".
        string particleName = "star_02";

        m_bgGlow.gameObject.SetActive(true);

        m_bgGlowSmall.gameObject.SetActive(false);

        switch (m_itemId)
        {
            case VirtualPurchaseItems.eColorBomb:

                m_bgGlow.color = new Color(0.89f, 0.41f, 0.92f, 1);

                // The animator is turned off here and turned back on one second later by
                // EnableAnimator, which delays its animation; the swapper case does the same.
                m_colorBlasterAnimator.enabled = false;

                StartCoroutine(EnableAnimator(m_colorBlasterAnimator));

                    m_colorBlasterAnimator.gameObject.SetActive(true);

                m_swaperAnimator.gameObject.SetActive(false);

                m_spatulaSpine.gameObject.SetActive(false);

                m_magicWandSpine.gameObject.SetActive(false);

                particleName = "star_01";

                break;

            case VirtualPurchaseItems.eSwapper:

                m_bgGlow.color = new Color(0.84f, 0.47f, 0.94f, 1);

                // The small glow is off by default and is turned on only for the swapper, smasher
                // and magic wand.
                m_bgGlowSmall.gameObject.SetActive(true);

                m_swaperAnimator.enabled = false;

                StartCoroutine(EnableAnimator(m_swaperAnimator));

                m_colorBlasterAnimator.gameObject.SetActive(false);

                m_swaperAnimator.gameObject.SetActive(true);

                m_spatulaSpine.gameObject.SetActive(false);

                m_magicWandSpine.gameObject.SetActive(false);

                break;

            case VirtualPurchaseItems.eSmasher:

                m_bgGlow.color = new Color(0.84f, 0.47f, 0.94f, 1);

                m_bgGlowSmall.gameObject.SetActive(true);

                m_colorBlasterAnimator.gameObject.SetActive(false);

                m_swaperAnimator.gameObject.SetActive(false);

                m_magicWandSpine.gameObject.SetActive(false);

                m_spatulaSpine.gameObject.SetActive(true);

                // Smasher and magic wand use spine objects instead of Animators; they are
                // configured and then played without a named animation.
                m_spatulaSpine.AssignSpatualProperties();

                m_spatulaSpine.PlaySpineAnimation(null);

                break;

            case VirtualPurchaseItems.eMagicWand:

                m_bgGlow.color = new Color(0.84f, 0.47f, 0.94f, 1);

                m_bgGlowSmall.gameObject.SetActive(true);

                m_colorBlasterAnimator.gameObject.SetActive(false);

                m_swaperAnimator.gameObject.SetActive(false);

                m_spatulaSpine.gameObject.SetActive(false);

                m_magicWandSpine.gameObject.SetActive(true);

                m_magicWandSpine.AssignSpatualProperties();

                m_magicWandSpine.PlaySpineAnimation(null);

                break;
        }

        // Turning the particle object off and then on restarts it before its properties are
        // assigned and it plays.
        m_particleSystemSpine.gameObject.SetActive(false);

        m_particleSystemSpine.gameObject.SetActive(true);

        m_particleSystemSpine.AssignParticleSystemProperties();

        m_particleSystemSpine.PlaySpineAnimation(particleName);
    }

    public IEnumerator EnableAnimator(Animator anim)
    {
        // WaitForSeconds uses scaled time, and the coroutine stops if this component is disabled
        // before the second passes, leaving the animator off.
        yield return new WaitForSeconds(1f);

        anim.enabled = true;
    }

    void UpdateGoldCurrency(long totalGoldbars)
    {
        if (m_goldBarCount != null)
        {
            // The "n0" format adds group separators and no decimals; for example, 1234567 becomes
            // "1,234,567" under an English culture.
            m_goldBarCount.text = totalGoldbars.ToString("n0");
        }
    }

    public override void OnBackButtonClick()
    {
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

        // Back presses during the purchase animation only play the tap sound.
        if (!m_isBoosterAddAnimating)
        {
            // Any exception while reaching the grid manager is swallowed, so the screen still
            // closes after trying to clear the grid's busy flag.
            try
            {
                var gridManager = GameSceneManager.SharedInstance().mGridManager;

                if (gridManager != null)
                {
                    gridManager.GRID_BUSY = false;
                }
            }
            catch
            {
            }

            base.OnBackButtonClick();
        }
    }

    /// <summary>
    /// buttonValue is the pack row index; a value beyond the server's pack list throws.
    /// </summary>
    public void OnClickBoosterBuy(int buttonValue)
    {
        if (m_isBoosterAddAnimating)
        {
            return;
        }

        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

        // The details are read again here instead of cached, so the purchase uses the values the
        // manager currently holds.
        List<object> _boosterData = RYVirtualItemDetailManager.SharedInstance().GetInGameBoosterPacksDetails(m_itemId) as List<object>;

        if (_boosterData != null)
        {

            List<object> _details = _boosterData[buttonValue] as List<object>;

            int boosterCount = Convert.ToInt32(_details[1]);
            int boosterPrice = Convert.ToInt32(_details[0]);

            bool canBuy = false;

            // The currency comes from the item's own parameter, so a pack can cost gold bars or
            // another currency type.
            CurrencyType _currType = (CurrencyType)Convert.ToInt32(RYVirtualItemDetailManager.SharedInstance().
            getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eCurrencyType));

            long _userCurrencyBalance = 0L;

            _userCurrencyBalance = RYUserConfigManager.SharedInstance().GetUserBalance(_currType);

            // An equal balance is enough; for example, a balance of 50 and a price of 50 buys the
            // pack and leaves 0.
            canBuy = _userCurrencyBalance >= boosterPrice;

            int _oldBoosterCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId);

            if (canBuy)
            {
                _userCurrencyBalance -= boosterPrice;

                // The floating deduction always starts at the gold bar counter's position,
                // whichever currency was charged.
                AnimateGoldDeduction(m_goldBarCount.transform.position, boosterPrice);

                RYUserConfigManager.SharedInstance().SetUserBalance(_currType, _userCurrencyBalance, true);

                // The new count is the stored count plus the pack size; for example, 2 owned plus
                // a 3-pack saves 5.
                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(m_itemId, _oldBoosterCount + boosterCount, true);

                var icon = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(m_itemId);
                var boosterIconPos = m_boosterTypeImage[buttonValue + 1].transform.position;

                var boosterActualPos = m_boosterIconImage.gameObject.transform.position;
                // The flag is set before the fly-in starts so taps during the flight are ignored;
                // the callback clears it and then animates the counter.
                m_isBoosterAddAnimating = true;
                m_animator.animateBooster(icon, boosterIconPos, boosterActualPos, () =>
                {
                    m_isBoosterAddAnimating = false;

                    AnimateBoosterAddition(boosterCount);
                });

                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_buying_ingame_booster);

                RYAnalyticsEventManager.SharedInstance().GoldSinkByLevel(boosterPrice, "InGameBooster_Purchase_" + m_itemId);

                var boostersPairs = new Dictionary<VirtualPurchaseItems, int>();
                boostersPairs.Add(m_itemId, boosterCount);

                RYAnalyticsEventManager.SharedInstance().BoosterSources("ingame_purchase", boostersPairs);
            }
            else
            {
                // The currency icon stays hidden while the shop popup is open; OnPopUpClosed shows
                // it again.
                m_currencyIconParent.SetActive(false);
                UserInterfaceCommunicationData inData = new UserInterfaceCommunicationData(UserInterfaceStates.InGameBoosterShop, AlertStatus.eNuetral, null);
                // Gold bars lead to the coin shop; any other currency leads to the gift point
                // shop.
                UserInterfaceStates _popup = _currType == CurrencyType.eGoldBars ? UserInterfaceStates.RYUIIScreenBuyCoin : UserInterfaceStates.RYUIIScreenBuyGiftPoint;

                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(_popup, inData);
            }
        }
        else
        {
            RYUtilities.LogError("data not provided from server for ingame booster");
        }
    }

    private void AnimateGoldDeduction(Vector3 pos, int deductionVal)
    {
        m_goldCountDeductionText.text = "-" + deductionVal.ToString();

        // The text starts on the counter and drifts 0.75 units down over one second while the
        // currency icon pulses.
        m_goldCountDeductionText.transform.position = pos;

        pos.y -= 0.75f;

        m_goldCountDeductionText.transform.DOMove(pos, 1f);

        var _scale = new Vector3(0.1f, 0.1f, 0.1f);

        m_currencyIcon.transform.DOPunchScale(_scale, 1f, 10, 1f);

        // Alpha fades from 1 to 0.5 over one second, and ColorTweenComplete then drops it straight
        // to 0.
        DOVirtual.Float(1F, 0.5F, 1F, ColorTweenUpdate).OnComplete(ColorTweenComplete);
    }

    private void ColorTweenUpdate(float val)
    {
        // Only alpha is animated: the text is always light red, and the icon keeps its own RGB.
        m_goldCountDeductionText.color = new Color(1f, 0.5f, 0.5f, val);

        Color tempColor = m_currencyDeductionIcon.color;
        tempColor.a = val;
        m_currencyDeductionIcon.color = tempColor;
    }

    private void ColorTweenComplete()
    {
        m_goldCountDeductionText.color = new Color(1f, 0.5f, 0.5f, 0f);

        Color tempColor = m_currencyDeductionIcon.color;
        tempColor.a = 0f;
        m_currencyDeductionIcon.color = tempColor;
    }

    private void AnimateBoosterAddition(int addedCount)
    {
        // The stored count already includes the new boosters, because it was saved before the
        // animation; with 5 stored and 3 added, the counter runs from 2 to 5 over 0.6 seconds.
        int currCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId);

        var _scale = new Vector3(0.1f, 0.1f, 0.1f);

        m_boosterIconImage.transform.DOPunchScale(_scale, 1f, 10, 1f);

        DOVirtual.Float((float)(currCount - addedCount), (float)currCount, 0.6F, BoosterTweenUpdate).OnComplete(BoosterTweenComplete);
    }

    private void BoosterTweenUpdate(float val)
    {
        // The cast truncates, so the label shows whole steps as the value climbs.
        int _t = (int)val;

        m_boosterCountTextTop.text = _t.ToString();
    }

    private void BoosterTweenComplete()
    {
        // The final text comes from the stored count, so the label ends exact even if the tween's
        // last value was truncated.
        m_boosterCountTextTop.text = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId).ToString();
    }

    public override void OnPopUpClosed(UserInterfaceCommunicationData inData)
    {
        // Restores the currency icon hidden when the shop popup was opened for a low balance.
        m_currencyIconParent.SetActive(true);

        base.OnPopUpClosed(inData);
    }
}
