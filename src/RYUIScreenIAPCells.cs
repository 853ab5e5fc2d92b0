/*
 * Drives one purchasable shop cell in a Unity UI list. It fills one of seven serialized layouts
 * with product or offer data, then runs the purchase when the cell's button is tapped.
 * InitializeIAPCells handles regular currency packs: plain, first-purchase bonus, or combo with
 * boosters. InitializeRalvevioCells handles timed special offers. Both hide every layout first,
 * show one, and store handles to its spinner, price text and background so the shared helpers act
 * on whichever layout is live. The two click handlers guard against overlapping taps and wait for
 * an internet-check coroutine before passing a store-id-keyed reward map to the in-app manager;
 * the callback credits the purchase and shows a result dialogue.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;

using UnityEngine.UI;
using UnityEngine;
using Spine.Unity;
using TMPro;
using UnityEngine.Purchasing;

public class RYUIScreenIAPCells : MonoBehaviour
{
    /// <summary>
    /// Widget set for a plain currency pack. InitializeIAPCells fills it when the product has no
    /// first-purchase bonus or the bonus was already used. It copies this layout's price text,
    /// loading image and background into the shared handles that the purchase flow toggles.
    /// </summary>
    [System.Serializable]
    class IAP_Normal_Cell
    {
        public Image m_iapBgPanel;
        /// <summary>
        /// Root of the layout; both init methods switch it off first and on again only when this
        /// layout is chosen.
        /// </summary>
        public GameObject m_mainObject;
        public GameObject m_tagObject;
        public TextMeshProUGUI m_tagText;
        public TextMeshProUGUI m_itemCountText;
        public Text m_priceText;
        public Image m_iapImage;
        /// <summary>
        /// Spinner shown while a purchase is pending; EnableLoading rotates it in an endless loop
        /// and kills the tween when it is hidden.
        /// </summary>
        public GameObject m_loadingImage;
        /// <summary>
        /// Shown only when the product's unlimited-lives duration is above zero; the duration label
        /// shows the hour count with an H suffix, e.g. 24 becomes 24H.
        /// </summary>
        public GameObject m_unlimitedLivesPanel;
        public TextMeshProUGUI m_unlimitedLivesText;
        public TextMeshProUGUI m_unlimitedLivesDurationText;
    }

    /// <summary>
    /// Bonus layout. It reuses a full normal cell for the shared widgets and adds a bonus currency
    /// icon, a formatted bonus count and a first-purchase label. After a successful buy the tag is
    /// hidden and the row shrinks back to the plain height.
    /// </summary>
    [System.Serializable]
    class IAP_Normal_FPC_Cell
    {
        public IAP_Normal_Cell m_noramalCellsDetails;
        /// <summary>
        /// Hidden by OnClickIAP once a bonus purchase succeeds.
        /// </summary>
        public GameObject m_firstPurchaseBonusTag;
        public Image m_bonusCurencyImage;
        public TextMeshProUGUI m_bonusCurencyCountText;
        public TextMeshProUGUI m_firstPurchaseBonusText;
    }

    /// <summary>
    /// Combo layout for a currency pack bundled with boosters. The init code reaches slots 0 to 3
    /// of m_BoosterDeatils, so the array needs at least four entries. The spine image plays a
    /// variant picked from which booster kinds are present.
    /// </summary>
    [System.Serializable]
    class IAP_Combo_Cell
    {
        public Image m_iapBgPanel;
        public GameObject m_mainObject;
        public TextMeshProUGUI m_comboTitle;
        public TextMeshProUGUI m_itemCountText;
        public Text m_priceText;
        public Image m_iapImage;
        public GameObject m_loadingImage;
        public GameObject m_tagObject;
        public TextMeshProUGUI m_tagText;
        /// <summary>
        /// Spine image given the star or gold skin by the pack currency, and an animation chosen by
        /// GetAnimationNameForCurrencyBundle.
        /// </summary>
        public RYGenericUISpineAnimation m_mainImageSpine;
        public BoosterDetails[] m_BoosterDeatils;
    }

    /// <summary>
    /// One booster slot. m_mainObj is shown, hidden and moved by the position tables. The image and
    /// count label receive the reward's sprite and amount, with an H suffix for timed rewards.
    /// </summary>
    [System.Serializable]
    class BoosterDetails
    {
        public Remy.ComboIAPItems m_boosterType;
        public Transform m_mainObj;
        public Image m_mainImage;
        public TextMeshProUGUI m_boosterCount;
    }

    /// <summary>
    /// Shared art and text keys wired in the inspector and read by every layout.
    /// </summary>
    [System.Serializable]
    class UtilitiesData
    {
        /// <summary>
        /// Booster icons by kind. The combo path indexes them with a fixed index per ComboIAPItems
        /// case. The offer path indexes them by reward key minus one, so key 1 maps to icon 0 and
        /// key 5 to icon 4.
        /// </summary>
        public Sprite[] m_boosterImageSprite = new Sprite[5];
        /// <summary>
        /// Star and gold panel icons. They are used for the currency slots of chef offers, the
        /// pack-with-boosters art and the offer success dialogue.
        /// </summary>
        public Sprite m_boosterPannelStarImage;
        public Sprite m_boosterPannelGoldImage;
        /// <summary>
        /// Localization key for the offer success text. InitializeRalvevioCells overwrites it per
        /// offer type and DisplayPurchaseSuccessDialogueRalvevio reads it, so an offer must be
        /// initialized before its purchase completes.
        /// </summary>
        public string m_ralvevioPurchaseSucessDesc;
        /// <summary>
        /// Spine skeleton whose star and gold skins draw the currency art; the init code picks
        /// level_ animation names on it.
        /// </summary>
        public Spine.Unity.SkeletonDataAsset m_itemDataAsset;
    }

    //*start* - ralvevio IAP
    [System.Serializable]
    class RalveVioCommonData
    {
        /// <summary>
        /// Widgets every special-offer layout shares: title, discount and sale captions, validity
        /// label and countdown, price and spinner. The init code copies the live layout's
        /// references into the class-level handles, so Update and the purchase flow need not know
        /// which layout is showing.
        /// </summary>
        public Image m_iapBgPanel;
        public GameObject m_mainObject;
        public TextMeshProUGUI m_offerTitleText;
        public TextMeshProUGUI m_offText;
        public Text m_percentageValueText;
        public Text m_priceText;
        public TextMeshProUGUI m_offerValidForText;
        public TextMeshProUGUI m_offerValidTimerText;
        public GameObject m_loadingImage;
        public TextMeshProUGUI m_saleText;
    }
           
    /// <summary>
    /// Chef offer layout. It holds a spine chef, a grid demo animation, power and cooking-speed
    /// labels, a description, an info label used by the seasonal variant, and four booster slots
    /// used by the chef-with-boosters variant.
    /// </summary>
    [System.Serializable]
    class IAP_RalveVio_Chef_Cell
    {
        public TextMeshProUGUI m_powerText;
        public TextMeshProUGUI m_powerNameText;
        public TextMeshProUGUI m_cookingSpeedText;
        public TextMeshProUGUI m_cookingSpeedValueText;
        public TextMeshProUGUI m_descriptionText;
        public TextMeshProUGUI m_chefBuyInfoText;
        /// <summary>
        /// Grid demo played with the chef's booster and ingredient type.
        /// </summary>
        public RYSpineGridDemoAnimation m_GridAnim;
        public RYChefUI m_ChefSpine;
        public RalveVioCommonData m_ralvevioComonData;
        public BoosterDetails[] m_BoosterDeatils;
    }

    /// <summary>
    /// Gold or star pack with boosters: currency art and count, plus booster slots laid out by
    /// SetUpBoosterPositionForCount.
    /// </summary>
    [System.Serializable]
    class IAP_RalveVio_CurencyBooster_Cell
    {
        public Image m_itemImage;
        public TextMeshProUGUI m_itemCreditCount;
        public RalveVioCommonData m_ralvevioComonData;
        public BoosterDetails[] m_BoosterDeatils;
        public RYGenericUISpineAnimation m_mainImageSpine;
    }

    /// <summary>
    /// Offer with a single currency: one count and one spine image.
    /// </summary>
    [System.Serializable]
    class IAP_RalveVio_SingleCurency_Cell
    {
        public TextMeshProUGUI m_itemCreditCount;
        public RalveVioCommonData m_ralvevioComonData;
        public RYGenericUISpineAnimation m_mainImageSpine;
    }

    /// <summary>
    /// Offer carrying both stars and gold, each with its own count and spine image.
    /// </summary>
    [System.Serializable]
    class IAP_RalveVio_Curency_Combo_Cell
    {
        public TextMeshProUGUI m_starCreditCount;
        public TextMeshProUGUI m_goldCreditCount;
        public RalveVioCommonData m_ralvevioComonData;
        public RYGenericUISpineAnimation m_StarImageSpine;
        public RYGenericUISpineAnimation m_GoldImageSpine;
    }
    //*end* - ralvevio IAP

    [SerializeField]
    IAP_Normal_Cell m_normal_cell;
    [SerializeField]
    IAP_Normal_FPC_Cell m_normal_fpc_cell;
    [SerializeField]
    IAP_Combo_Cell m_combo_cell;
    [SerializeField]
    UtilitiesData utilitie_data;
    //*start* - ralvevio IAP
    [SerializeField]
    IAP_RalveVio_Chef_Cell ralvevio_chef_cell;
    [SerializeField]
    IAP_RalveVio_CurencyBooster_Cell ralvevio_curency_booster_cell;
    [SerializeField]
    IAP_RalveVio_SingleCurency_Cell ralvevio_single_curency_cell;
    [SerializeField]
    IAP_RalveVio_Curency_Combo_Cell ralvevio_curency_combo_cell;
    /// <summary>
    /// Handles to the tag and unlimited-lives labels of whichever regular layout was filled. They
    /// stay unset when the tag text is empty or the pack has no lives.
    /// </summary>
    TextMeshProUGUI m_tagText;
    TextMeshProUGUI m_unlimitedLivesText;
    //*end* - ralvevio IAP
    [SerializeField]
    LayoutElement m_layoutSize;
    /// <summary>
    /// Product id that, with inType, keys every lookup into the in-app data and the store-specific
    /// ids sent to analytics.
    /// </summary>
    int m_itemID;
    /// <summary>
    /// Base currency amount of the pack; a purchase adds this plus m_extraCreditCount to the
    /// balance.
    /// </summary>
    int m_itemCreditCount;
    /// <summary>
    /// Unlimited-lives length in hours from product data. Zero or less means the pack has none;
    /// crediting multiplies it by 60.
    /// </summary>
    int m_unlimitedHeartDuration;
    string m_packName;
    /// <summary>
    /// True when m_unlimitedHeartDuration is above zero; it shows the lives panel and, after
    /// purchase, adds the lives.
    /// </summary>
    bool enableUnlimitedLives;
    /// <summary>
    /// Currency of the pack. It picks the balance to credit, the gold or star branches of analytics
    /// and dialogues, and which shop screen the dialogue helpers look for.
    /// </summary>
    CurrencyType inType;
    /// <summary>
    /// Chooses the layout in InitializeIAPCells. Afterwards it decides whether the bonus row
    /// shrinks after purchase and whether the success dialogue marks a single-item buy.
    /// </summary>
    IAPCellType m_cellType;
    /// <summary>
    /// Pack icon kept so the success dialogue can show the bought item.
    /// </summary>
    Sprite m_iapIconSprite;
    string tagText;
    /// <summary>
    /// Set before the internet check starts and cleared first thing in its callback. Either click
    /// handler returns at once while it is true, so extra taps during the check start no second
    /// purchase.
    /// </summary>
    bool m_networkCheckInProgress;
    /// <summary>
    /// Store product id. It keys the reward map passed to BuyConsumable and is saved as purchased,
    /// which later drops the first-purchase bonus layout.
    /// </summary>
    string storeID = string.Empty;
    string mComboPackName;

    /// <summary>
    /// Bonus currency granted on a first purchase. It is zeroed in the plain layout and after a
    /// successful purchase, so later taps on this cell credit only the base amount until it is
    /// initialized again.
    /// </summary>
    int m_extraCreditCount;

    /// <summary>
    /// Combo boosters with non-zero counts, keyed by booster type as a numeric string. Filled
    /// during initialization and read again to build the reward map, credit inventory and fill the
    /// success dialogue.
    /// </summary>
    Dictionary<string, object> m_comboBoosters = new Dictionary<string, object>();

    /// <summary>
    /// Spinner and price text of the live layout; the click handlers swap them so the price hides
    /// while a purchase runs.
    /// </summary>
    GameObject m_loadingImage;
    GameObject m_priceTextObject;
    /// <summary>
    /// Offer being shown. SetUpBoosterPositionForCount and the offer purchase flow read its type,
    /// rewards, chef id, campaign id and analytics name.
    /// </summary>
    RYSpecialOfferManagerBundle.OFFER_DETAILS m_currentOfferDetail;
    /// <summary>
    /// Store price when the store reports one, else the local file price. The purchase call and
    /// spend totals use m_localfilePrice instead.
    /// </summary>
    float m_price;
    float m_localfilePrice;
    string m_storeSpecificID;
    /// <summary>
    /// Gold and star amounts of the current offer. Besides being credited, they add currency slots
    /// on a chef-with-boosters offer.
    /// </summary>
    int goldCounts;
    int starCounts;

    /// <summary>
    /// Booster amounts recorded by SetUpBoosterPositionForCount from the slots it fills.
    /// GetBoosterItemsToBeCredited(true) reads them and they are credited after an offer purchase;
    /// unlimitedDuration is stored already multiplied by 60.
    /// </summary>
    int cbCount;
    int magicWandCount;
    int pickerCount;
    int swaperCount;
    int unlimitedDuration;
    /// <summary>
    /// Slot array of the offer layout being filled. SetUpBoosterPositionForCount writes into it, so
    /// it must be assigned before that call.
    /// </summary>
    RYUIScreenIAPCells.BoosterDetails[] ralvevioBoosterDetails;

    //others
    string m_analyticsNameForBoosterSource = "none_iap";

    //**
    //Cells UI display section
    //**
    public void InitializeIAPCells(int indexID, int id, CurrencyType currencyType, Sprite iapSprite, IAPCellType cellType, Dictionary<string,object> boosterItems)
    {
            // Reads the product data by id and currency, hides every layout, then fills the one
            // matching cellType and records the handles the purchase flow needs. The store id read
            // here decides below whether the first-purchase bonus is still offered.
            this.storeID = (string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eGoogleStoreId);
            // Regular packs have no countdown, so Update must not touch the offer timer for this
            // cell.
            m_canUpdateTime = false;// ralvevio
            m_cellType = cellType;
            m_itemID = id;
            this.inType = currencyType;
            m_networkCheckInProgress = false;
            this.m_iapIconSprite = iapSprite;
            this.m_packName = (string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductName);
            m_extraCreditCount = RYInAppDetailManager.SharedInstance().GetExtraCurrencyCount(currencyType, id);
            // The count comes back as an object and is converted; a non-numeric value makes
            // Convert throw here.
            m_itemCreditCount = System.Convert.ToInt32(RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductCount));
            // When the localized tag is empty, each layout below hides its tag object instead of
            // showing a blank badge.
            this.tagText = RYLocalizationManager.SharedInstance().getLocalizedString((string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductTagName));
            // Hiding all seven layouts first leaves at most the one picked by the switch visible,
            // whatever this cell showed before.
            m_normal_cell.m_mainObject.SetActive(false);
        m_normal_fpc_cell.m_noramalCellsDetails.m_mainObject.SetActive(false);
        m_combo_cell.m_mainObject.SetActive(false);
        //* start* ralvevio
        ralvevio_chef_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_curency_booster_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_single_curency_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_curency_combo_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        //* end* ralvevio
        switch (m_cellType)
            {
                // Normal packs choose between the bonus layout and the plain layout.
                case Remy.IAPCellType.eNormal: {
                        m_extraCreditCount = RYInAppDetailManager.SharedInstance().GetExtraCurrencyCount(currencyType, id);
                        m_unlimitedHeartDuration = System.Convert.ToInt32(RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eUnlimitedLivesDurationHours));
                        // Example: a duration of 24 turns the lives panel on and shows 24H; 0
                        // hides it.
                        enableUnlimitedLives = m_unlimitedHeartDuration > 0 ? true : false;
                        // The bonus layout is used only while the pack grants extra currency and
                        // its store id is not yet saved as purchased. After the first buy,
                        // SavePurchasedId makes this false and the plain layout is chosen.
                        if (m_extraCreditCount > 0 && !RYUserConfigManager.SharedInstance().IsIAPIDPresent(storeID)) {
                            m_normal_fpc_cell.m_noramalCellsDetails.m_mainObject.SetActive(true);
                            // The bonus row is 220 high, taller than the plain 187, to fit the
                            // first-purchase label; combo rows use 550 and offers 620.
                            m_layoutSize.preferredHeight = 220;

                            // Remembered so the common panel sprite can be applied after the
                            // switch.
                            m_iapBgPanel = m_normal_fpc_cell.m_noramalCellsDetails.m_iapBgPanel;
                            // Fallback format for currencies other than stars and gold; the
                            // localized formats below replace it. string.Format puts the bonus
                            // into {0}, e.g. 50 gives +50 gold.
                            string bonusText = "+{0} gold";
                            m_normal_fpc_cell.m_firstPurchaseBonusText.text = RYLocalizationManager.SharedInstance().getLocalizedString("first_purchase_bonus");
                            if (currencyType == CurrencyType.eStars) {
                                m_normal_fpc_cell.m_bonusCurencyImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eStars);
                                bonusText = RYLocalizationManager.SharedInstance().getLocalizedString("extra_count_star");
                            }else if (currencyType == CurrencyType.eGoldBars) {
                                m_normal_fpc_cell.m_bonusCurencyImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward(RewardTypes.eGoldBars);
                                bonusText = RYLocalizationManager.SharedInstance().getLocalizedString("extra_count_gold");
                            }
                            // The bonus count is written through whichever format was chosen
                            // above.
                            m_normal_fpc_cell.m_bonusCurencyCountText.text = string.Format(bonusText, m_extraCreditCount);

                            m_normal_fpc_cell.m_noramalCellsDetails.m_unlimitedLivesPanel.SetActive(enableUnlimitedLives);
                            if (enableUnlimitedLives) {
                                m_normal_fpc_cell.m_noramalCellsDetails.m_unlimitedLivesText.text = RYLocalizationManager.SharedInstance().getLocalizedString("unlimited_lives");
                                m_unlimitedLivesText = m_normal_fpc_cell.m_noramalCellsDetails.m_unlimitedLivesText;
                                m_normal_fpc_cell.m_noramalCellsDetails.m_unlimitedLivesDurationText.text = m_unlimitedHeartDuration + "H";
                            }

                            m_normal_fpc_cell.m_noramalCellsDetails.m_iapImage.sprite = iapSprite;
                            m_normal_fpc_cell.m_noramalCellsDetails.m_itemCountText.text = m_itemCreditCount.ToString();
                            m_normal_fpc_cell.m_noramalCellsDetails.m_priceText.text = (string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductPriceString);
                            // These two handles are what OnClickIAP hides and EnableLoading spins
                            // while a purchase is pending.
                            m_priceTextObject = m_normal_fpc_cell.m_noramalCellsDetails.m_priceText.gameObject;
                            m_loadingImage = m_normal_fpc_cell.m_noramalCellsDetails.m_loadingImage;
                            if (!string.IsNullOrEmpty(tagText)) {
                                m_normal_fpc_cell.m_noramalCellsDetails.m_tagObject.SetActive(true);
                                m_normal_fpc_cell.m_noramalCellsDetails.m_tagText.text = tagText;
                                m_tagText = m_normal_fpc_cell.m_noramalCellsDetails.m_tagText;
                            } else {
                                m_normal_fpc_cell.m_noramalCellsDetails.m_tagObject.SetActive(false);
                            }
                        }else {
                            // The plain layout shows no bonus, so the extra count is cleared and a
                            // purchase credits only the base amount, e.g. 500 instead of 550.
                            m_extraCreditCount = 0;
                            m_normal_cell.m_mainObject.SetActive(true);
                            m_layoutSize.preferredHeight = 187;

                            m_iapBgPanel = m_normal_cell.m_iapBgPanel;
                            m_normal_cell.m_unlimitedLivesPanel.SetActive(enableUnlimitedLives);
                            if (enableUnlimitedLives) {
                                m_normal_cell.m_unlimitedLivesText.text = RYLocalizationManager.SharedInstance().getLocalizedString("unlimited_lives");
                                m_unlimitedLivesText = m_normal_cell.m_unlimitedLivesText;
                                m_normal_cell.m_unlimitedLivesDurationText.text = m_unlimitedHeartDuration + "H";
                            }

                            m_normal_cell.m_iapImage.sprite = iapSprite;
                            m_normal_cell.m_itemCountText.text = m_itemCreditCount.ToString();
                            m_normal_cell.m_priceText.text = (string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductPriceString);
                            m_priceTextObject = m_normal_cell.m_priceText.gameObject;
                            m_loadingImage = m_normal_cell.m_loadingImage;
                            if (!string.IsNullOrEmpty(tagText)) {
                                m_normal_cell.m_tagObject.SetActive(true);
                                m_normal_cell.m_tagText.text = tagText;
                                m_tagText = m_normal_cell.m_tagText;
                            } else {
                                m_normal_cell.m_tagObject.SetActive(false);
                            }
                        }
                    }
                    break;

                // Combo packs show the currency amount plus up to four booster slots placed by
                // booster count.
                case IAPCellType.eCombo: {
                        m_combo_cell.m_mainObject.SetActive(true);
                        // Combo row height; boosters are placed inside it by fixed local
                        // coordinates below.
                        m_layoutSize.preferredHeight = 550;

                        m_iapBgPanel = m_combo_cell.m_iapBgPanel;
                        m_combo_cell.m_iapImage.sprite = iapSprite;
                        m_combo_cell.m_itemCountText.text = m_itemCreditCount.ToString();
                        m_combo_cell.m_priceText.text = (string)RYInAppManager.SharedInstance().GetInAppData(id, currencyType, InAppParam.eProductPriceString);
                        m_priceTextObject = m_combo_cell.m_priceText.gameObject;
                        m_loadingImage = m_combo_cell.m_loadingImage;
                        // Star combos report booster sources as iap_combo_stars; every other
                        // currency reports as iap_combo_golds.
                        if (currencyType == CurrencyType.eStars) {
                            m_analyticsNameForBoosterSource = "iap_combo_stars";
                        }else  {
                            m_analyticsNameForBoosterSource = "iap_combo_golds";
                        }

                        // boosters collects the filled slot objects in order, and boosterCount is
                        // the next free slot index. It advances only for non-zero entries, so a
                        // zero entry leaves no gap.
                        List<GameObject> boosters = new List<GameObject>();
                        int boosterCount = 0;
                        foreach (var boostrerKeys in boosterItems) {
                            // Keys are booster types as strings and values are their amounts; both
                            // pass through Convert, so non-numeric data throws here.
                            int boosterType = System.Convert.ToInt32(boostrerKeys.Key);
                            int boosterCount1 = System.Convert.ToInt32(boosterItems[boostrerKeys.Key]);
                            // All four slots are hidden again for every key, and the used ones are
                            // shown after positioning. With an empty boosterItems the loop never
                            // runs and the slots keep their previous visibility.
                            for (int i = 0; i < 4; i++) {
                                m_combo_cell.m_BoosterDeatils[i].m_mainObj.gameObject.SetActive(false);
                            }
                            // Zero-count entries are skipped entirely: they are not stored in
                            // m_comboBoosters, get no slot and are never credited.
                            if (boosterCount1 != 0) {
                                m_comboBoosters.Add(boostrerKeys.Key, boostrerKeys.Value);
                                // Each known kind fills the next slot with its amount and the
                                // sprite at a fixed index from 0 to 4. An unknown kind still
                                // advances boosterCount but is not added to boosters, so that slot
                                // stays hidden.
                                switch ((Remy.ComboIAPItems)boosterType) {
                                    case Remy.ComboIAPItems.eColorBomb: {
                                            boosters.Add(m_combo_cell.m_BoosterDeatils[boosterCount].m_mainObj.gameObject);
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_boosterCount.text = boosterCount1.ToString();
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[0];
                                        }
                                        break;
                                    case Remy.ComboIAPItems.ePicker: {
                                            boosters.Add(m_combo_cell.m_BoosterDeatils[boosterCount].m_mainObj.gameObject);
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_boosterCount.text = boosterCount1.ToString();
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[1];
                                        }
                                        break;

                                    case Remy.ComboIAPItems.eSwapper: {
                                            boosters.Add(m_combo_cell.m_BoosterDeatils[boosterCount].m_mainObj.gameObject);
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_boosterCount.text = boosterCount1.ToString();
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[2];
                                        }
                                        break;
                                    case Remy.ComboIAPItems.eUnlimitedLives: {
                                            boosters.Add(m_combo_cell.m_BoosterDeatils[boosterCount].m_mainObj.gameObject);
                                            // Unlimited lives are labelled in hours, e.g. 24
                                            // becomes 24H.
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_boosterCount.text = boosterCount1.ToString()+"H";
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[3];
                                        }
                                        break;
                                    case Remy.ComboIAPItems.eMagicBowl: {
                                            boosters.Add(m_combo_cell.m_BoosterDeatils[boosterCount].m_mainObj.gameObject);
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_boosterCount.text = boosterCount1.ToString();
                                            m_combo_cell.m_BoosterDeatils[boosterCount].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[4];
                                        }
                                        break;
                                }
                                boosterCount++;
                            }
                        }
                        // Layout by count. One booster sits alone at x -276. Two share a row at x
                        // -384 and -180. Three add a third below them at x -276, y -120. Four form
                        // a two-by-two grid with the lower row at y -120. Other counts leave
                        // positions unchanged.
                        switch (boosters.Count) {
                            case 1: {
                                    boosters[0].transform.localPosition = new Vector3(-276f, -30f);
                                }
                                break;
                            case 2: {
                                    boosters[0].transform.localPosition = new Vector3(-384f, -30f);
                                    boosters[1].transform.localPosition = new Vector3(-180f, -30f);
                                }
                                break;
                            case 3: {
                                    boosters[0].transform.localPosition = new Vector3(-384f, -30f);
                                    boosters[1].transform.localPosition = new Vector3(-180f, -30f);
                                    boosters[2].transform.localPosition = new Vector3(-276f, -120f);
                                }
                                break;
                            case 4: {
                                    boosters[0].transform.localPosition = new Vector3(-384f, -30f);
                                    boosters[1].transform.localPosition = new Vector3(-180f, -30f);
                                    boosters[2].transform.localPosition = new Vector3(-384f, -120f);
                                    boosters[3].transform.localPosition = new Vector3(-180f, -120f);
                                }
                                break;
                        }

                        // Slots are activated only after they are positioned.
                        for (int i = 0; i < boosters.Count; i++) {
                            boosters[i].SetActive(true);
                        }
                        // The star or gold skin matches the pack currency; the animation variant
                        // depends on which booster kinds the combo holds.
                        string animationSkin2 = currencyType == CurrencyType.eStars ? "star" : "gold";
                        m_combo_cell.m_mainImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, animationSkin2);
                        m_combo_cell.m_mainImageSpine.PlayAnimation(GetAnimationNameForCurrencyBundle(m_comboBoosters));

                        // The title is the localized combo pack name, drawn with the title font
                        // material.
                        m_combo_cell.m_comboTitle.text = RYLocalizationManager.SharedInstance().getLocalizedString(
                            RYInAppDetailManager.SharedInstance().GetInAppData(id, inType, InAppParam.eComboPackName).ToString());
                        RYLocalizationManager.SharedInstance().SetTextMat(m_combo_cell.m_comboTitle, FontMatType.eTitleMat);
                        // The combo tag follows the same rule as the other layouts: shown with
                        // text when non-empty, hidden otherwise.
                        if (!string.IsNullOrEmpty(tagText)) {
                            m_combo_cell.m_tagObject.SetActive(true);
                            m_combo_cell.m_tagText.text = tagText;
                            m_tagText = m_combo_cell.m_tagText;
                        } else {
                            m_combo_cell.m_tagObject.SetActive(false);
                        }
                    }
                    break;
            }
            // Hides and stops the chosen layout's spinner so the cell starts idle; if
            // m_loadingImage is still null, EnableLoading does nothing.
            EnableLoading(false);
            // Null when no layout was chosen, in which case the panel sprite is left alone.
            if (m_iapBgPanel != null) {
                m_iapBgPanel.sprite = RYCellDisplayManager.SharedInstance().GetIAPCellPanelSprite();
            }
    }

    //*start* - ralvevio IAP
    public void InitializeRalvevioCells(RYSpecialOfferManagerBundle.OFFER_DETAILS offerDetail)
    {
        // Stored first because SetUpBoosterPositionForCount, called from several branches below,
        // reads the offer type from it.
        m_currentOfferDetail = offerDetail;
        // Offer rows share one height of 620 whatever the offer type.
        m_layoutSize.preferredHeight = 620;
        m_networkCheckInProgress = false;
        // Receives the store's display price for the offer. A null result makes each branch fall
        // back to the price from the local offer file.
        object abc = null;

        m_normal_cell.m_mainObject.SetActive(false);
        m_normal_fpc_cell.m_noramalCellsDetails.m_mainObject.SetActive(false);
        m_combo_cell.m_mainObject.SetActive(false);
        //* start* ralvevio
        ralvevio_chef_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_curency_booster_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_single_curency_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        ralvevio_curency_combo_cell.m_ralvevioComonData.m_mainObject.SetActive(false);
        //* end* ralvevio

        goldCounts = offerDetail.mGoldCount;
        // Gold and star amounts, local price and store id are copied before the switch. The
        // branches, SetUpBoosterPositionForCount and the later purchase all read these fields.
        starCounts = offerDetail.mStarCount;
        m_localfilePrice = offerDetail.mPrice;
        m_storeSpecificID = offerDetail.mStoreSpecificID;
        // Update counts down to this end time once m_canUpdateTime is set at the end of this
        // method.
        endDate = offerDetail.m_OfferEndTime;

        switch (offerDetail.mOfferType) {
            // Chef with boosters shows the chef's spine, stats and power text, the store or local
            // price, and reward slots that include gold and stars.
            case RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters: {
                    ralvevio_chef_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_chef_cell.m_ralvevioComonData.m_iapBgPanel;
                    m_analyticsNameForBoosterSource = "iap_ralvevio_chef";
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_specialChef_offer_desc";
                    m_loadingImage = ralvevio_chef_cell.m_ralvevioComonData.m_loadingImage;
                    // This layout's title, validity label and timer become the shared handles
                    // written after the switch and by Update.
                    m_offerTitleText = ralvevio_chef_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_chef_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_chef_cell.m_ralvevioComonData.m_offerValidTimerText;
                    m_priceTextObject = ralvevio_chef_cell.m_ralvevioComonData.m_priceText.gameObject;
                    // The stat captions are localized here; their values are filled below.
                    ralvevio_chef_cell.m_cookingSpeedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("cooking_speed");
                    ralvevio_chef_cell.m_powerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("power");
                    /* texts related to all*/
                    ralvevio_chef_cell.m_ralvevioComonData.m_offerTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(offerDetail.mChef_id, ChefParam.eChefName).ToString());
                    /* texts related to all*/

                    /* getting ingredient type -> chef grid images */
                    IngredientsType chefIngType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(offerDetail.mChef_id, ChefParam.eIngredientType));

                    /* getting ingredient type */
                    ralvevio_chef_cell.m_ChefSpine.AssignChefProperties(offerDetail.mChef_id);
                    // Plays the cooking animation once; its completion callback switches the chef
                    // to a looping idle animation.
                    ralvevio_chef_cell.m_ChefSpine.PlayChefAnimation(Remy.ChefAnimationStatus.eCookingAnim, false, 1f, (Action<bool>)
                        (resp =>
                        {
                            this.ralvevio_chef_cell.m_ChefSpine.PlayChefAnimation(Remy.ChefAnimationStatus.eIdleAnim, true, 1f, null, true);
                        }),
                        true);

                    // The grid demo uses the chef's booster and the ingredient type read from chef
                    // data just above.
                    ralvevio_chef_cell.m_GridAnim.PlayBoosterAnimation(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, chefIngType);

                    // booster description section

                    string boosterAnim = RYCellDisplayManager.SharedInstance().getIngredientBoosterAnimationNames(offerDetail.mChef_id, chefIngType, ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER);

                    // Power name and description are looked up with the booster range moved down
                    // by one and clamped at zero: BOOSTER_RANGE 3 gives 2, and 0 gives -1, which
                    // becomes 0.
                    int rangeSet = ralvevio_chef_cell.m_ChefSpine.BOOSTER_RANGE;
                    rangeSet--;
                    rangeSet = (rangeSet > -1) ? rangeSet : 0;

                    ralvevio_chef_cell.m_powerNameText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eName, rangeSet); ;



                    /* texts related to cooking speed */
               
                    int chefEvolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((Remy.ChefType)offerDetail.mChef_id);
                    // Cooking speed shows the chef's hit-point stat at the player's own upgrade
                    // and evolve level for this chef.
                    int chefUpgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((Remy.ChefType)offerDetail.mChef_id);

                    int hitPoints = Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(offerDetail.mChef_id, Remy.ChefParam.eChefHitPoint, chefUpgradeLevel, chefEvolveLevel));

                    ralvevio_chef_cell.m_cookingSpeedValueText.text = hitPoints.ToString();
                    ralvevio_chef_cell.m_descriptionText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eDescription, rangeSet);
                    /* texts related to cooking speed */

                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        // The store's numeric price is converted through Convert.ToDecimal into
                        // m_price, while the label shows the store's display string as returned.
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_chef_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        // With no store price, the local file price is shown in the current
                        // culture's currency format with two decimals, e.g. 4.99 shows as $4.99
                        // under en-US.
                        m_price = m_localfilePrice;
                        ralvevio_chef_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    // bosster positions according to count
                    if (offerDetail.mRewards != null) {
                        // Slots are laid out only when the offer lists rewards; otherwise they
                        // keep their previous state and no amounts are recorded.
                        ralvevioBoosterDetails = ralvevio_chef_cell.m_BoosterDeatils;
                        SetUpBoosterPositionForCount(offerDetail.mRewards);
                    }
                    // The buy-info label belongs to the seasonal chef variant and is hidden here.
                    ralvevio_chef_cell.m_chefBuyInfoText.gameObject.SetActive(false);

                }
                break;

           // Seasonal chef uses the same chef presentation and pricing as above. It has no reward
           // slots and shows a localized description in the info label instead.
           case RYSpecialOfferManagerBundle.OfferType.eSeasonalChef:
                {
                    ralvevio_chef_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_chef_cell.m_ralvevioComonData.m_iapBgPanel;
                    m_analyticsNameForBoosterSource = "iap_ralvevio_chef";
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_specialChef_offer_desc";
                    m_loadingImage = ralvevio_chef_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_chef_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_chef_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_chef_cell.m_ralvevioComonData.m_offerValidTimerText;
                    m_priceTextObject = ralvevio_chef_cell.m_ralvevioComonData.m_priceText.gameObject;
                    ralvevio_chef_cell.m_cookingSpeedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("cooking_speed");
                    ralvevio_chef_cell.m_powerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("power");
                    /* texts related to all*/
                    ralvevio_chef_cell.m_ralvevioComonData.m_offerTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(offerDetail.mChef_id, ChefParam.eChefName).ToString());
                    /* texts related to all*/

                    /* getting ingredient type -> chef grid images */
                    IngredientsType chefIngType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(offerDetail.mChef_id, ChefParam.eIngredientType));

                    /* getting ingredient type */
                    ralvevio_chef_cell.m_ChefSpine.AssignChefProperties(offerDetail.mChef_id);
                    ralvevio_chef_cell.m_ChefSpine.PlayChefAnimation(Remy.ChefAnimationStatus.eCookingAnim, false, 1f, (Action<bool>)
                        (resp => {
                            this.ralvevio_chef_cell.m_ChefSpine.PlayChefAnimation(Remy.ChefAnimationStatus.eIdleAnim, true, 1f, null, true);
                        }),
                        true);

                    ralvevio_chef_cell.m_GridAnim.PlayBoosterAnimation(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, chefIngType);


                    // booster description section

                    string boosterAnim = RYCellDisplayManager.SharedInstance().getIngredientBoosterAnimationNames(offerDetail.mChef_id, chefIngType, ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER);

                    int rangeSet = ralvevio_chef_cell.m_ChefSpine.BOOSTER_RANGE;
                    rangeSet--;
                    rangeSet = (rangeSet > -1) ? rangeSet : 0;

                    ralvevio_chef_cell.m_powerNameText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eName, rangeSet); ;



                    /* texts related to cooking speed */
                   
                    int chefEvolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((Remy.ChefType)offerDetail.mChef_id);
                    int chefUpgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((Remy.ChefType)offerDetail.mChef_id);

                    int hitPoints = Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(offerDetail.mChef_id, Remy.ChefParam.eChefHitPoint, chefUpgradeLevel, chefEvolveLevel));

                    ralvevio_chef_cell.m_cookingSpeedValueText.text = hitPoints.ToString();
                    ralvevio_chef_cell.m_descriptionText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(ralvevio_chef_cell.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eDescription, rangeSet);
                    /* texts related to cooking speed */

                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_chef_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_chef_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    //hide the boosters for the seasonal chef offer
                    for (int i = 0; i < 4; i++)
                    {
                        // All four slots are hidden and SetUpBoosterPositionForCount is not called
                        // for this variant.
                        ralvevio_chef_cell.m_BoosterDeatils[i].m_mainObj.gameObject.SetActive(false);
                    }

                    ralvevio_chef_cell.m_chefBuyInfoText.gameObject.SetActive(true);
                    // The seasonal description is a localization key carried by the offer.
                    ralvevio_chef_cell.m_chefBuyInfoText.text = RYLocalizationManager.SharedInstance().getLocalizedString(offerDetail.mSeasonalChefDesc);

                }
                break;

            // Gold pack with boosters shows the discount and sale captions, gold art and count,
            // and price. Its reward slots have no gold or star entries, because those are added
            // only for chef offers.
            case RYSpecialOfferManagerBundle.OfferType.eGoldPackWithBoosters: {
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_gold_desc";
                    m_loadingImage = ralvevio_curency_booster_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerValidTimerText;
                    // The off and sale captions and the discount percent are set only by the
                    // currency offer branches.
                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_offText.text = RYLocalizationManager.SharedInstance().getLocalizedString("off");
                    // The percent is truncated to an integer before display, e.g. 33.7 shows as
                    // 33%.
                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_percentageValueText.text = (((int)offerDetail.mOffPercent).ToString() + "%");

                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_saleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("sale");
                    m_priceTextObject = ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.gameObject;
                    m_analyticsNameForBoosterSource = "iap_ralvevio_gold";

                    // curency amount and boopsters images
                    ralvevio_curency_booster_cell.m_mainImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "gold");
                    // The spine variant comes from which reward kinds the offer contains; see
                    // GetAnimationNameForCurrencyBundle.
                    ralvevio_curency_booster_cell.m_mainImageSpine.PlayAnimation(GetAnimationNameForCurrencyBundle(offerDetail.mRewards));
                    // The panel icon is the shared gold sprite, the same one the offer success
                    // dialogue uses.
                    ralvevio_curency_booster_cell.m_itemImage.sprite = utilitie_data.m_boosterPannelGoldImage;
                    ralvevio_curency_booster_cell.m_itemCreditCount.text = goldCounts.ToString();
                    // curency amount and boopsters images

                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }


                    if (offerDetail.mRewards != null) {
                        // The slot array is pointed at this layout before the layout call writes
                        // into it.
                        ralvevioBoosterDetails = ralvevio_curency_booster_cell.m_BoosterDeatils;
                        SetUpBoosterPositionForCount(offerDetail.mRewards);
                    }

                    // The layout is activated after its contents are filled.
                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_curency_booster_cell.m_ralvevioComonData.m_iapBgPanel;

                }
                break;
            // Star pack with boosters mirrors the gold branch with the star skin, star count, star
            // icon and star analytics label.
            case RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters: {
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_stars_desc";
                    m_loadingImage = ralvevio_curency_booster_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_curency_booster_cell.m_ralvevioComonData.m_offerValidTimerText;
                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_offText.text = RYLocalizationManager.SharedInstance().getLocalizedString("off");
                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_percentageValueText.text = (((int)offerDetail.mOffPercent).ToString() + "%");

                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_saleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("sale");

                    m_priceTextObject = ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.gameObject;
                    m_analyticsNameForBoosterSource = "iap_ralvevio_stars";

                    // curency amount and boopsters images
                    ralvevio_curency_booster_cell.m_mainImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "star");
                    ralvevio_curency_booster_cell.m_mainImageSpine.PlayAnimation(GetAnimationNameForCurrencyBundle(offerDetail.mRewards));
                    ralvevio_curency_booster_cell.m_itemImage.sprite = utilitie_data.m_boosterPannelStarImage;
                    ralvevio_curency_booster_cell.m_itemCreditCount.text = starCounts.ToString();
                    // curency amount and boopsters images

                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_curency_booster_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    if (offerDetail.mRewards != null) {
                        ralvevioBoosterDetails = ralvevio_curency_booster_cell.m_BoosterDeatils;
                        SetUpBoosterPositionForCount(offerDetail.mRewards);
                    }

                    ralvevio_curency_booster_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_curency_booster_cell.m_ralvevioComonData.m_iapBgPanel;

                }
                break;
            // Gold-only offer: a fixed level_31 animation on the gold skin, the gold count, and no
            // booster slots.
            case RYSpecialOfferManagerBundle.OfferType.eGoldBars: {
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_gold_desc";
                    m_loadingImage = ralvevio_single_curency_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerValidTimerText;
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_offText.text = RYLocalizationManager.SharedInstance().getLocalizedString("off");
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_percentageValueText.text = (((int)offerDetail.mOffPercent).ToString() + "%");
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_saleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("sale");

                    m_priceTextObject = ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.gameObject;
                    ralvevio_single_curency_cell.m_mainImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "gold");
                    ralvevio_single_curency_cell.m_mainImageSpine.PlayAnimation("level_31");


                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    // The count is written after pricing, then the layout is shown.
                    ralvevio_single_curency_cell.m_itemCreditCount.text = goldCounts.ToString();
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_single_curency_cell.m_ralvevioComonData.m_iapBgPanel;
                }
                break;
            // Star-only offer, the same as the gold one with the star skin and star count.
            case RYSpecialOfferManagerBundle.OfferType.eStarPack: {
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_stars_desc";
                    m_loadingImage = ralvevio_single_curency_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_single_curency_cell.m_ralvevioComonData.m_offerValidTimerText;
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_offText.text = RYLocalizationManager.SharedInstance().getLocalizedString("off");
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_percentageValueText.text = (((int)offerDetail.mOffPercent).ToString() + "%");
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_saleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("sale");

                    m_priceTextObject = ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.gameObject;

                    ralvevio_single_curency_cell.m_mainImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "star");
                    ralvevio_single_curency_cell.m_mainImageSpine.PlayAnimation("level_31");


                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_single_curency_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    ralvevio_single_curency_cell.m_itemCreditCount.text = starCounts.ToString();
                    ralvevio_single_curency_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_single_curency_cell.m_ralvevioComonData.m_iapBgPanel;
                }
                break;
            // Offer with both currencies: two spine images on the fixed level_32 animation and
            // both counts.
            case RYSpecialOfferManagerBundle.OfferType.eCombos: {
                    utilitie_data.m_ralvevioPurchaseSucessDesc = "purchase_success_combo_desc";
                    m_loadingImage = ralvevio_curency_combo_cell.m_ralvevioComonData.m_loadingImage;
                    m_offerTitleText = ralvevio_curency_combo_cell.m_ralvevioComonData.m_offerTitleText;
                    m_timevalidForText = ralvevio_curency_combo_cell.m_ralvevioComonData.m_offerValidForText;
                    m_timerText = ralvevio_curency_combo_cell.m_ralvevioComonData.m_offerValidTimerText;
                    ralvevio_curency_combo_cell.m_ralvevioComonData.m_offText.text = RYLocalizationManager.SharedInstance().getLocalizedString("off");
                    ralvevio_curency_combo_cell.m_ralvevioComonData.m_percentageValueText.text = (((int)offerDetail.mOffPercent).ToString() + "%");
                    ralvevio_curency_combo_cell.m_ralvevioComonData.m_saleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("sale");

                    m_priceTextObject = ralvevio_curency_combo_cell.m_ralvevioComonData.m_priceText.gameObject;
                    ralvevio_curency_combo_cell.m_GoldImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "gold");
                    ralvevio_curency_combo_cell.m_GoldImageSpine.PlayAnimation("level_32");
                    ralvevio_curency_combo_cell.m_StarImageSpine.AssignUISpineProperties(utilitie_data.m_itemDataAsset, "star");
                    ralvevio_curency_combo_cell.m_StarImageSpine.PlayAnimation("level_32");

                    abc = RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(true, m_storeSpecificID);
                    // if raw price is not null the do this
                    if (abc != null) {
                        m_price = (float)System.Convert.ToDecimal(RYInAppManager.SharedInstance().GetSpecialOfferCurrencyDataShopScreen(false, m_storeSpecificID));
                        String priceString_currencyType = abc.ToString();
                        char[] fetch_pricestring = priceString_currencyType.ToCharArray();
                        priceString_currencyType = fetch_pricestring[0].ToString();
                        ralvevio_curency_combo_cell.m_ralvevioComonData.m_priceText.text = abc.ToString();

                    } else { //if store returns null, use value from client side file
                        m_price = m_localfilePrice;
                        ralvevio_curency_combo_cell.m_ralvevioComonData.m_priceText.text = m_price.ToString("c2");
                    }

                    ralvevio_curency_combo_cell.m_starCreditCount.text = starCounts.ToString();
                    ralvevio_curency_combo_cell.m_goldCreditCount.text = goldCounts.ToString();
                    ralvevio_curency_combo_cell.m_ralvevioComonData.m_mainObject.SetActive(true);
                    m_iapBgPanel = ralvevio_curency_combo_cell.m_ralvevioComonData.m_iapBgPanel;
                }
                break;
        }

        // The chosen layout's spinner starts hidden.
        EnableLoading(false);
        // Title and validity label are written through the shared handles after the switch. For
        // chef offers this replaces the chef name set earlier with the offer name.
        m_offerTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString(offerDetail.mOfferName);
        m_timevalidForText.text = RYLocalizationManager.SharedInstance().getLocalizedString("offer_valid_till");
        RYLocalizationManager.SharedInstance().SetTextMat(m_offerTitleText, FontMatType.eTitleMat);


        // Enables the countdown in Update only now, after m_timerText and endDate are set.
        m_canUpdateTime = true;

        if (m_iapBgPanel != null) {
            m_iapBgPanel.sprite = RYCellDisplayManager.SharedInstance().GetIAPCellPanelSprite();
        }

        // Placeholder that the next Update replaces with the remaining time or the time-up text.
        m_timerText.text = "00:00:-1";

        

    }

    /// <summary>
    /// Picks the spine animation for a bundle from the reward kinds with a positive amount. Four or
    /// more kinds give level_07. Otherwise the first matching pair in a fixed order wins: kinds 2
    /// and 1 give 1, 2 and 3 give 2, 2 and 4 give 3, 1 and 3 give 4, 1 and 4 give 5, 3 and 4 give
    /// 6. Keys above 4 count as 4. With one kind, none, or no match, the result stays level_01.
    /// Example: {1:2, 3:5} gives level_04.
    /// </summary>
    String GetAnimationNameForCurrencyBundle(Dictionary<string, object> rewardDetails)
    {
        string active_level_anim_prefix = "level_{0}{1}";
        string animName;
        int animCount = 1;

        // Only rewards with a positive amount take part.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> rewardDetail in rewardDetails) {
            int curBoosterCount = Convert.ToInt32(rewardDetail.Value);
            if (curBoosterCount > 0) {
                dict.Add(rewardDetail.Key, rewardDetail.Value);
            }
        }

        if (dict != null && dict.Count > 0) {
            if (dict.Count >= 4) {
                animCount = 7;
            } else {
                bool[] animType = new bool[4];
                foreach (KeyValuePair<string, object> rewardDetail in dict) {//boosterDict
                    int curBoosterType = Convert.ToInt16(rewardDetail.Key);
                    if (curBoosterType > 4)
                        curBoosterType = 4;
                    // Flags are indexed by type minus one. With three kinds present the first
                    // matching pair still decides, e.g. types 1, 2 and 3 give level_01.
                    animType[curBoosterType - 1] = true;
                }
                if (animType[1] && animType[0]) {
                    animCount = 1;
                } else if (animType[1] && animType[2]) {
                    animCount = 2;
                } else if (animType[1] && animType[3]) {
                    animCount = 3;
                } else if (animType[0] && animType[2]) {
                    animCount = 4;
                } else if (animType[0] && animType[3]) {
                    animCount = 5;
                } else if (animType[2] && animType[3]) {
                    animCount = 6;
                }
            }
        }
        // The zero fills the first digit, so counts 1 to 7 give level_01 to level_07.
        animName = string.Format(active_level_anim_prefix, 0, animCount);

        return animName;
    }

    /// <summary>
    /// Lays out an offer's booster slots and records the amounts to credit. Positive rewards become
    /// slots, and a chef-with-boosters offer adds a gold and a star slot when those counts are
    /// positive. Slots are capped at four, shown or hidden by index, moved to fixed coordinates,
    /// then filled: gold, stars, then rewards in dictionary order. Example: a chef offer with 100
    /// gold, no stars and rewards {1:2, 4:3} uses three slots: gold first, then the two rewards,
    /// the type-4 one labelled 3H.
    /// </summary>
    void SetUpBoosterPositionForCount(Dictionary<string, object> mRewardDectn)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> rewardDetail in mRewardDectn) {
            int curBoosterCount = Convert.ToInt32(rewardDetail.Value);
            if (curBoosterCount > 0) {
                dict.Add(rewardDetail.Key, rewardDetail.Value);
            }
        }

        int boosterDetails = dict.Count;
        int j = 0;
        if(m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
            if (goldCounts > 0) {
                // Currency slots count only on chef offers; currency packs show their amount
                // elsewhere in the layout.
                ++boosterDetails;
            }
            if (starCounts > 0) {
                ++boosterDetails;
            }
        }

        // Only four slots exist, so gold, stars and three rewards still show four.
        if(boosterDetails > 4)
            boosterDetails = 4;

        j = 0;
        for (; j < 4; ++j) {
            // Slots below the count are shown and the rest hidden, e.g. a count of 2 shows slots 0
            // and 1.
            ralvevioBoosterDetails[j].m_mainObj.gameObject.SetActive(j < boosterDetails ? true : false);
        }

        // Chef offers use lower rows than other offers: y -120 and -200, or -165 for one row,
        // against -90 and -180, or -135. Both sets use columns at x -355 and -150, with a lone or
        // third slot at x -250.
        if(m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
            switch (boosterDetails) {
                case 1: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-250f, -165f);
                    }
                    break;
                case 2: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -165f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -165f);
                    }
                    break;
                case 3: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -120f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -120f);
                        ralvevioBoosterDetails[2].m_mainObj.localPosition = new Vector3(-250f, -200f);
                    }
                    break;
                case 4: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -120f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -120f);
                        ralvevioBoosterDetails[2].m_mainObj.localPosition = new Vector3(-355f, -200f);
                        ralvevioBoosterDetails[3].m_mainObj.localPosition = new Vector3(-150f, -200f);
                    }
                    break;
            }
        } else {
            switch (boosterDetails) { //coords for no chef (not for golds and stars cells)
                case 1: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-250f, -135f);
                    }
                    break;
                case 2: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -135f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -135f);
                    }
                    break;
                case 3: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -90f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -90f);
                        ralvevioBoosterDetails[2].m_mainObj.localPosition = new Vector3(-250f, -180f);
                    }
                    break;
                case 4: {
                        ralvevioBoosterDetails[0].m_mainObj.localPosition = new Vector3(-355f, -90f);
                        ralvevioBoosterDetails[1].m_mainObj.localPosition = new Vector3(-150f, -90f);
                        ralvevioBoosterDetails[2].m_mainObj.localPosition = new Vector3(-355f, -180f);
                        ralvevioBoosterDetails[3].m_mainObj.localPosition = new Vector3(-150f, -180f);
                    }
                    break;
            }
        }

        // putting content inside the boosters
        j = 0;
        // Gold and stars take the first slots on chef offers, so rewards start after them.
        if(m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
            if (goldCounts > 0) {
                ralvevioBoosterDetails[j].m_mainImage.sprite = utilitie_data.m_boosterPannelGoldImage;
                ralvevioBoosterDetails[j].m_boosterCount.text = goldCounts.ToString();
                ++j;
            }
            if (starCounts > 0) {
                ralvevioBoosterDetails[j].m_mainImage.sprite = utilitie_data.m_boosterPannelStarImage;
                ralvevioBoosterDetails[j].m_boosterCount.text = starCounts.ToString();
                ++j;
            }
        }
        //putting major content like colorbomb , withhold the references , add it to the inventory afterwords
        cbCount = 0;
        pickerCount = 0;
        swaperCount = 0;
        magicWandCount = 0;
        unlimitedDuration = 0;
        foreach (var r in dict) {
            // Only rewards that land in one of the four slots are shown and recorded. j still
            // advances past four, so later rewards are neither displayed nor credited.
            if (j < 4) {
                int boosterType = Convert.ToInt16(r.Key);
                int boosterAmount = Convert.ToInt16(r.Value);
                
                // Type 4 amounts are labelled as hours with an H suffix.
                if(boosterType == 4) {
                    ralvevioBoosterDetails[j].m_boosterCount.text = (boosterAmount.ToString() + "H");
                }else{
                    ralvevioBoosterDetails[j].m_boosterCount.text = boosterAmount.ToString();
                }
                // The sprite index is the type minus one, e.g. type 3 uses icon 2.
                ralvevioBoosterDetails[j].m_mainImage.sprite = utilitie_data.m_boosterImageSprite[boosterType - 1];
                switch ((Remy.ComboIAPItems)boosterType) {
                    case Remy.ComboIAPItems.eColorBomb: {
                            cbCount = boosterAmount;
                        }
                        break;
                    case Remy.ComboIAPItems.ePicker: {
                            pickerCount = boosterAmount;
                        }
                        break;
                    case Remy.ComboIAPItems.eSwapper: {
                            swaperCount = boosterAmount;
                        }
                        break;
                    case Remy.ComboIAPItems.eMagicBowl: {
                            magicWandCount = boosterAmount;
                        }
                        break;
                    case Remy.ComboIAPItems.eUnlimitedLives: {
                            // Stored already multiplied by 60, e.g. 3 becomes 180; both the reward
                            // map and AddUnlimitedLives receive this value.
                            unlimitedDuration = (boosterAmount * 60);// for unlimited lives
                        }
                        break;
                }
            }
            j++;
        }
    }
    //*end* - ralvevio IAP

    //**
    //Cell IAP payment section - normal and combo IAP
    //* onclick on Button
    //**
    public void OnClickIAP()
    {
        // Purchase handler for regular and combo packs. It returns at once while the in-app
        // manager is busy or a network check is pending. Otherwise it shows the spinner, hides the
        // price, checks connectivity, and buys the consumable with a reward map keyed by storeID.
        // The callback credits the balance, boosters and lives, updates spend counters and
        // analytics, and shows a result dialogue.
        try {
            if (RYInAppManager.SharedInstance().isIAPManagerBusy() || m_networkCheckInProgress)
                return;

            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0, 1, 1);

            // put loading and disable price text.. and also the button
            EnableLoading(true);
            EnableBobLoadingAnimation(true);
            m_priceTextObject.gameObject.SetActive(false);

            // Price from the local product data. This value, not the displayed store string, goes
            // to the purchase call, the spend totals and analytics.
            float localPrice = Convert.ToSingle(RYInAppDetailManager.SharedInstance().GetInAppData(m_itemID, inType, InAppParam.eProductPrice));

            // Records a play-through marker by currency before the network check; other currency
            // types record nothing.
            switch (inType) {
                case CurrencyType.eGoldBars: {
                        RYUserConfigManager.SharedInstance().AddGamePlayThrough("23");
                    }
                    break;
                case CurrencyType.eStars: {
                        RYUserConfigManager.SharedInstance().AddGamePlayThrough("22");
                    }
                    break;
            }

            // Set before the coroutine starts, so a second tap during the check returns at the
            // guard above.
            m_networkCheckInProgress = true;
            StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet((isInternetAvailable) => {
                m_networkCheckInProgress = false;
                if (isInternetAvailable == true) {

                    // Reward map keyed by storeID. Its value lists what the pack grants: booster
                    // codes pi, sw, cb, mw and ul from the combo, plus gold or stars.
                    Dictionary<string, object> iapDetails_iapIDName = new Dictionary<string, object>();

                    //boosters
                    Dictionary<string, object> boosterIAPItems = GetBoosterItemsToBeCredited(false);
                    //check if the IAP pack has combo item with it
                    if (inType == CurrencyType.eGoldBars) {
                        // Includes the bonus, e.g. 500 base and 50 extra record 550.
                        boosterIAPItems.Add("gold", (m_itemCreditCount + m_extraCreditCount));
                    }else if(inType == CurrencyType.eStars) {
                        boosterIAPItems.Add("stars", (m_itemCreditCount + m_extraCreditCount));
                    }
                    if (m_unlimitedHeartDuration > 0) {
                        // The indexer is used instead of Add so that a ul entry already set from
                        // the combo is replaced rather than throwing a duplicate-key error. Hours
                        // are multiplied by 60, e.g. 24 gives 1440.
                        boosterIAPItems["ul"] = (m_unlimitedHeartDuration * 60);
                    }
                    
                    iapDetails_iapIDName.Add(storeID, boosterIAPItems);

                    RYInAppManager.SharedInstance().BuyConsumable(
                        m_itemID, 
                        localPrice,
                        inType,
                        iapDetails_iapIDName,
                        (bool isPurchaseDone, string msg) => {

                            RYUtilities.LogText("RemyReciept : " + msg);
                            // Reward data is saved to file first thing in the callback, whether
                            // the purchase succeeded or not.
                            RYConfigManager.SharedInstance().InappCreditItemsSaveToFile();

                            // put loading and disable price text.. and also the button
                            EnableLoading(false);
                            EnableBobLoadingAnimation(false);
                            // The price label comes back whatever the outcome.
                            m_priceTextObject.gameObject.SetActive(true);

                            if (isPurchaseDone == true) {
                                // credit should ne done here
                                RYUserConfigManager.SharedInstance().SetUserBalance(inType, (RYUserConfigManager.SharedInstance().GetUserBalance(inType)) + m_itemCreditCount + m_extraCreditCount, true);
                                // Saving the id makes the next initialization choose the plain
                                // layout, since the bonus is offered once per store id.
                                RYUserConfigManager.SharedInstance().SavePurchasedId(storeID);
                                if (m_cellType == Remy.IAPCellType.eNormal) {
                                    // A bonus cell shrinks to the plain height and hides its
                                    // first-purchase tag at once.
                                    if (m_extraCreditCount > 0) {
                                        m_layoutSize.preferredHeight = 187;
                                        m_normal_fpc_cell.m_firstPurchaseBonusTag.SetActive(false);
                                    }
                                }
                                // The easy-level check runs on every successful purchase in both
                                // click flows.
                                RYRalveVioEventManager.SharedInstance().CheckForEasyLevelOnIAP();
                                if (enableUnlimitedLives) {
                                    // Pack-level unlimited lives, multiplied by 60 like the reward
                                    // map, e.g. 24 gives 1440.
                                    RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives((m_unlimitedHeartDuration * 60));
                                }
                                float moneyInvested = (localPrice);

                                // The running money total and purchase count in PlayerPrefs, and
                                // the user's total spend through updateSpend, all use the local
                                // price.
                                moneyInvested += PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);
                                PlayerPrefs.SetFloat("Apsalar_IAP_Total_Cost", moneyInvested);
                                updateSpend(localPrice);

                                int iap = PlayerPrefs.GetInt("Apsalar_IAP_Count",0);
                                iap++;
                                PlayerPrefs.SetInt("Apsalar_IAP_Count", iap);

                                // Combo boosters go into inventory after balance and lives; plain
                                // packs have an empty m_comboBoosters and credit nothing here.
                                CreditComboBoosters();
                                RYRalveVioEventManager.SharedInstance().SendInAppEvent(m_packName, RYInAppManager.SharedInstance().GetStoreSpecificIds(m_itemID, inType), localPrice);
                                RYAnalyticsEventManager.SharedInstance().IAPPurchaseDoneEvents(m_packName, inType, RYInAppManager.SharedInstance().GetStoreSpecificIds(m_itemID, inType), localPrice, m_itemCreditCount, GetLocationForAnalytics());

                                //bonus currency analytics
                                if (m_extraCreditCount > 0) {
                                    if (inType == Remy.CurrencyType.eGoldBars) {
                                        RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(m_extraCreditCount, "iap extra gold");
                                    } else if (inType == Remy.CurrencyType.eStars) {
                                        string levelString = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
                                        RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(m_extraCreditCount, "iap extra stars", levelString);
                                    }
                                }

                                // Combo packs report the same source events with
                                // m_extraCreditCount, which for a combo keeps the value read
                                // during initialization.
                                if (m_cellType == Remy.IAPCellType.eCombo) {
                                    if (inType == Remy.CurrencyType.eGoldBars) {
                                        RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(m_extraCreditCount, "iap extra gold");
                                    } else if (inType == Remy.CurrencyType.eStars) {
                                        string levelString = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
                                        RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(m_extraCreditCount, "iap extra stars", levelString);
                                    }
                                }

                                //come from normal and combo purchase flow
                                RYUserConfigManager.SharedInstance().IN_APP_PURCHASE = true;

                                // The dialogue reads m_extraCreditCount, so it is shown before the
                                // count is cleared; reversing the two would show no bonus.
                                displayPurchaseSuccessDialogue();
                                m_extraCreditCount = 0;
                                RYAnalyticsEventManager.SharedInstance().PurchaseEvent(true, m_packName, RYInAppManager.SharedInstance().GetStoreSpecificIds(m_itemID, inType), msg);
                            }
                            else {
                                // Failures are reported with the store message before the failed
                                // dialogue is shown.
                                RYAnalyticsEventManager.SharedInstance().PurchaseEvent(false, m_packName, RYInAppManager.SharedInstance().GetStoreSpecificIds(m_itemID, inType), msg);
                                displayPurchaseFailedDialogue();
                            }
                        });
                }
                else {
                    // internet not available message.
                    displayNoNetworkDialogue();
                }
            }));

        }
        catch (Exception E) {
        }
    }

    /// <summary>
    /// Adds each combo booster to the player's inventory and reports the inventory ones as booster
    /// sources. Picker credits the eSmasher item and magic bowl the eMagicWand item. Unlimited
    /// lives are added as hours times 60 and left out of the analytics map. Type 0 is skipped.
    /// </summary>
    void CreditComboBoosters()
    {
        if (m_comboBoosters != null && m_comboBoosters.Count != 0) {
            Dictionary<VirtualPurchaseItems, int> boosterSourceCount = new Dictionary<VirtualPurchaseItems,int>();

            foreach (var boostrerKeys in m_comboBoosters) {

                int boosterType = System.Convert.ToInt32(boostrerKeys.Key);
                int boosterCount = System.Convert.ToInt32(m_comboBoosters[boostrerKeys.Key]);

                if (boosterType != 0) {
                    switch ((ComboIAPItems)boosterType) {
                        case Remy.ComboIAPItems.ePicker: {
                                int inGame = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher);
                                // Each booster is credited as the stored count plus the combo
                                // amount and written back with the save flag.
                                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, inGame + boosterCount, true);
                                boosterSourceCount.Add(VirtualPurchaseItems.eSmasher, boosterCount);
                            }
                            break;
                        case Remy.ComboIAPItems.eSwapper: {
                                int inGame = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper);
                                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, inGame + boosterCount, true);
                                boosterSourceCount.Add(VirtualPurchaseItems.eSwapper, boosterCount);
                            }
                            break;
                        case Remy.ComboIAPItems.eColorBomb: {
                                int inGame = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb);
                                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, inGame + boosterCount, true);
                                boosterSourceCount.Add(VirtualPurchaseItems.eColorBomb, boosterCount);
                            }
                            break;
                        case Remy.ComboIAPItems.eMagicBowl: {
                                int inGame = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);
                                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, inGame + boosterCount, true);
                                boosterSourceCount.Add(VirtualPurchaseItems.eMagicWand, boosterCount);
                            }
                            break;
                        case Remy.ComboIAPItems.eUnlimitedLives: {
                                // 60 min... unlimited lives addition
                                RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives((boosterCount * 60));
                            }
                            break;
                    }
                }
            }

            // Analytics are sent only when at least one inventory booster was credited, under the
            // label chosen at initialization.
            if (boosterSourceCount.Count > 0) {
                RYAnalyticsEventManager.SharedInstance().BoosterSources(m_analyticsNameForBoosterSource, boosterSourceCount);
            }
        }
    }

    /// <summary>
    /// Builds the booster part of the reward map with the short codes sw, pi, cb, mw and ul. For
    /// offers it uses the amounts recorded by SetUpBoosterPositionForCount and skips zeros.
    /// Otherwise it reads m_comboBoosters and multiplies ul by 60 here, because offer durations
    /// were already multiplied when recorded. Both paths return a new dictionary, which is empty
    /// when nothing applies.
    /// </summary>
    Dictionary<string, object> GetBoosterItemsToBeCredited(bool forOfferPack)
    {
        Dictionary<string, object> Data = new Dictionary<string, object>();
        if (forOfferPack) {
            if(swaperCount > 0) {
                Data.Add("sw", swaperCount);
            }
            if (pickerCount > 0) {
                Data.Add("pi", pickerCount);
            }
            if (cbCount > 0) {
                Data.Add("cb", cbCount);
            }
            if (magicWandCount > 0) {
                Data.Add("mw", magicWandCount);
            }
            if (unlimitedDuration > 0) {
                Data.Add("ul", unlimitedDuration);
            }           
        }else {
            if (m_comboBoosters != null && m_comboBoosters.Count != 0) {
                foreach (var boostrerKeys in m_comboBoosters) {

                    int boosterType = System.Convert.ToInt32(boostrerKeys.Key);
                    int boosterCount = System.Convert.ToInt32(m_comboBoosters[boostrerKeys.Key]);

                    if (boosterType != 0) {
                        switch ((Remy.ComboIAPItems)boosterType) {
                            case Remy.ComboIAPItems.ePicker: {
                                    Data.Add("pi", boosterCount);
                                }
                                break;
                            case Remy.ComboIAPItems.eSwapper: {
                                    Data.Add("sw", boosterCount);
                                }
                                break;
                            case Remy.ComboIAPItems.eColorBomb: {
                                    Data.Add("cb", boosterCount);
                                }
                                break;
                            case Remy.ComboIAPItems.eMagicBowl: {
                                    Data.Add("mw", boosterCount);
                                }
                                break;
                            case Remy.ComboIAPItems.eUnlimitedLives: {
                                    Data.Add("ul", (boosterCount*60));
                                }
                                break;
                        }
                    }
                }
            }
        }
        return Data;
    }

    /// <summary>
    /// Adds one purchase's local price to the user's stored total spend, e.g. 10.5 plus 4.99 gives
    /// 15.49.
    /// </summary>
    void updateSpend(float val)
    {
        float totalSpendByUser = RYUserConfigManager.SharedInstance().getTotalSpendByUser();
        totalSpendByUser += val;
        RYUserConfigManager.SharedInstance().setTotalSpendByUser(totalSpendByUser);
    }

    /// <summary>
    /// Shows or hides the live layout's spinner. DOKill first stops any running tween so rotations
    /// do not stack. When enabled, it spins -360 degrees relative each second in endless loops. It
    /// does nothing while no layout has been initialized.
    /// </summary>
    void EnableLoading(bool enable)
    {
        if (m_loadingImage != null) {
            m_loadingImage.SetActive(enable);

            m_loadingImage.transform.DOKill();
            if (enable) {
                m_loadingImage.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.Fast).SetRelative().SetLoops(-1);
            }
        }
    }

    /// <summary>
    /// Shows the purchase-failed slide-in panel. If the shop screen for this cell's currency is the
    /// current UI, its back action runs first. Lookup exceptions are caught, so the dialogue still
    /// appears.
    /// </summary>
    void displayPurchaseFailedDialogue()
    {
        try {
            if (inType == CurrencyType.eGoldBars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen) {
                    RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen).OnBackButtonClick();
                }
            }
            else if (inType == CurrencyType.eStars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen) {
                    RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen).OnBackButtonClick();
                }
            }
        }
        catch {
        }

        // Dialogue fields are localization keys plus the alert type and the sad animation name.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["alert_type"] = Remy.SimpleAlertTypes.eCommonSlideInPanel;
        dictionary["title"] = "purchase_failed";
        dictionary["desc"] = "purchase_failed_desc";
        dictionary["bob_animation_name"] = "sad";
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictionary);
    }

    /// <summary>
    /// Same screen handling as the failed dialogue, followed by the no-network alert.
    /// </summary>
    void displayNoNetworkDialogue()
    {
        try {
            if (inType == CurrencyType.eGoldBars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen) {
                    RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen).OnBackButtonClick();
                }
            }
            else if (inType == CurrencyType.eStars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen) {
                    RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen).OnBackButtonClick();
                }
            }
        }
        catch {
        }

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["alert_type"] = Remy.SimpleAlertTypes.eNoNetwork;
        dictionary["title"] = "no_network_title";
        dictionary["desc"] = "no_network_desc";
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictionary);
    }

    /// <summary>
    /// Builds the success dialogue for a regular or combo pack. It holds the description by
    /// currency, the combo boosters, the item count and icon under the gold or star keys, the bonus
    /// amount and the unlimited-lives hours. Currencies other than gold get the stars description.
    /// </summary>
    void displayPurchaseSuccessDialogue()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["alert_type"] = Remy.SimpleAlertTypes.eCommonIAPSuccessDialogue;
        dictionary["title"] = "purchase_success";
        if (inType == CurrencyType.eGoldBars) {
            dictionary["desc"] = "purchase_success_gold_desc";
        }
        else {
            dictionary["desc"] = "purchase_success_stars_desc";
        }
        dictionary["bob_animation_name"] = "encouraging";
        // m_comboBoosters is passed as is, so the dialogue lists the same entries that were
        // credited.
        dictionary["combo_items_decn"] = m_comboBoosters;
        if (inType == CurrencyType.eGoldBars) {
            dictionary["iapItemCount_gold"] = m_itemCreditCount;
            dictionary["purchased_item_gold"] = m_iapIconSprite;
        }
        else if (inType == CurrencyType.eStars) {
            dictionary["iapItemCount_star"] = m_itemCreditCount;
            dictionary["purchased_item_star"] = m_iapIconSprite;
        }
        dictionary["extra_credit_count"] = m_extraCreditCount;
        if (m_cellType == Remy.IAPCellType.eNormal) {
            // Only normal cells set this flag; combo cells leave the key absent.
            dictionary["single_item_purchase"] = true;
        }
        dictionary["unlimited_heart_duration"] = m_unlimitedHeartDuration;        
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictionary);
    }

    void EnableBobLoadingAnimation(bool val)
    {
    }
    /// <summary>
    /// Asks the current shop screen of this cell's currency for its analytics location. It returns
    /// ErrorInTry when that screen is not current or the lookup throws.
    /// </summary>
    string GetLocationForAnalytics()
    {
        string locationName = "ErrorInTry";
        try {
            if (inType == CurrencyType.eGoldBars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen) {
                    locationName = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopGoldbarUIScreen).GetComponent<RYUIScreenShopGoldBars>().GetLocationForAnalytics();
                }
            }
            else if (inType == CurrencyType.eStars) {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen) {
                    locationName = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.ShopStarUIScreen).GetComponent<RYUIScreenShopStars>().GetLocationForAnalytics();
                }
            }
        }
        catch {
        }
        return locationName;
    }

    //**
    //Offer IAP payment section
    //* onclick on Button
    //
    // ralvevio iap without specific ids
    //**

    public void OnClickRalvevioIAPIAP()
    {
        // Purchase handler for special offers. Besides the shared busy and network guards,
        // m_purchased blocks a second purchase from this cell once one has succeeded.
        if (RYInAppManager.SharedInstance().isIAPManagerBusy() || m_purchased || m_networkCheckInProgress)
            return;

        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0, 1, 1);

        // put loading and disable price text.. and also the button
        EnableLoading(true);
        EnableBobLoadingAnimation(true);
        m_priceTextObject.SetActive(false);

        // Set before the check so taps during it return early; cleared first in the callback.
        m_networkCheckInProgress = true;
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet((isInternetAvailable) => {
        m_networkCheckInProgress = false;
            if (isInternetAvailable == true) {

                // Offer reward map keyed by the store-specific id. It holds the recorded booster
                // amounts, positive gold and star counts, and the chef id for chef-with-boosters
                // offers.
                Dictionary<string, object> iapDetails_iapIDName = new Dictionary<string, object>();

                //boosters
                Dictionary<string, object> boosterIAPItems = GetBoosterItemsToBeCredited(true);
                //check if the IAP pack has combo item with it
                if(goldCounts > 0) {
                    boosterIAPItems.Add("gold", goldCounts);
                }
                if (starCounts > 0) {
                    boosterIAPItems.Add("stars", starCounts);
                }

                if(m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
                    boosterIAPItems.Add("chef", m_currentOfferDetail.mChef_id);
                }

                iapDetails_iapIDName.Add(m_storeSpecificID, boosterIAPItems);

                // BuyOfferPack receives the local file price, not the store price in m_price,
                // together with the campaign id and offer type.
                RYInAppManager.SharedInstance().BuyOfferPack(
                    m_storeSpecificID,
                    m_currentOfferDetail.mAnalyticsName,
                    m_localfilePrice,
                    iapDetails_iapIDName,
                    (bool isPurchaseDone, string msg) => {

                        // Reward data is saved to file before the outcome is checked.
                        RYConfigManager.SharedInstance().InappCreditItemsSaveToFile();

                        // put loading and disable price text.. and also the button
                        EnableLoading(false);
                        EnableBobLoadingAnimation(false);
                        m_priceTextObject.SetActive(true);

                        if (isPurchaseDone == true) {

                            RYRalveVioEventManager.SharedInstance().CheckForEasyLevelOnIAP();

                            RYUtilities.LogText("RemyReciept : " + msg);

                            try{
                                // Hides the special-offer icon on the level map. A missing screen
                                // or component is caught, so crediting still runs.
                                RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>().HideSpecialOfferIcon();
                            } catch {
                            }

                            // Both balances are updated; a zero count adds nothing.
                            RYUserConfigManager.SharedInstance().SetUserBalance(Remy.CurrencyType.eGoldBars, (RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eGoldBars) + goldCounts), true);
                            RYUserConfigManager.SharedInstance().SetUserBalance(Remy.CurrencyType.eStars, (RYUserConfigManager.SharedInstance().GetUserBalance(Remy.CurrencyType.eStars) + starCounts), true);
                            if (m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
                                // The chef purchase is saved with LevelProgress.Count + 1, e.g. 41
                                // entries give 42. The bundle manager records which chef bundle
                                // was bought last.
                                RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel(m_currentOfferDetail.mChef_id, RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, "ralvevio_iap_ui", SpecialChefPurchaseLocation.eRalvevioOffer);
                                RYSpecialOfferManagerBundle.SharedInstance().CHEF_ID_BUNDLE_PURCHASED_LAST = m_currentOfferDetail.mChef_id;
                                RYSpecialOfferManagerBundle.SharedInstance().IS_CHEF_BUNDLE_PURCHASED_LAST = true;
                            }
                            // All four inventory boosters are topped up with the amounts recorded
                            // during layout; kinds not in the offer add zero.
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper) + swaperCount), true);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher) + pickerCount), true);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb) + cbCount), true);
                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, (RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand) + magicWandCount), true);

                            if(unlimitedDuration > 0) {
                                // The duration is already multiplied by 60, so it is passed on
                                // unchanged.
                                RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(unlimitedDuration);
                            }
                            // Set before the dialogue so the guard blocks repeat purchases from
                            // this cell.
                            m_purchased = true;
                            DisplayPurchaseSuccessDialogueRalvevio();

                            // Logging purchase in-app

                            int iap = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);
                            iap++;
                            PlayerPrefs.SetInt("Apsalar_IAP_Count", iap);
                      

                            // Spend totals use the local file price, as the purchase call does.
                            float moneyInvested = m_localfilePrice;

                            moneyInvested += PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);
                            PlayerPrefs.SetFloat("Apsalar_IAP_Total_Cost", moneyInvested);
                            updateSpend(m_localfilePrice);


                            string isFirstEverIap = (iap == 1) ? "Yes" : "No";

                            RYRalveVioEventManager.SharedInstance().SendInAppEvent(m_currentOfferDetail.mAnalyticsName, m_storeSpecificID, m_localfilePrice);

                            // The campaign is marked purchased in both the event manager and the
                            // offer bundle manager.
                            RYRalveVioEventManager.SharedInstance().OfferPurchased(m_currentOfferDetail.mCompaignID);
                            RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents(m_currentOfferDetail.mAnalyticsName, m_storeSpecificID, m_localfilePrice, goldCounts, starCounts);
                            RYSpecialOfferManagerBundle.SharedInstance().OfferPurchased(m_currentOfferDetail.mCompaignID);

                            //come from offer purchase flow
                            RYUserConfigManager.SharedInstance().IN_APP_PURCHASE = true;
                            // Hides this cell after a successful offer purchase; Update no longer
                            // runs while it is inactive.
                            gameObject.SetActive(false);
                            RYAnalyticsEventManager.SharedInstance().PurchaseEvent(true, m_currentOfferDetail.mAnalyticsName, m_storeSpecificID, msg);
                        }
                        else {
                            RYAnalyticsEventManager.SharedInstance().PurchaseEvent(false, m_currentOfferDetail.mAnalyticsName, m_storeSpecificID, msg);
                            displayPurchaseFailedDialogue();
                        }
                    }, m_currentOfferDetail.mCompaignID, m_currentOfferDetail.mOfferType);
            }
            else {
                // Without internet the offer flow shows the purchase-failed dialogue.
                displayPurchaseFailedDialogue();
            }
        }
        ));
    }

    /// <summary>
    /// Success dialogue for an offer. It uses the description key chosen at initialization, the
    /// reward list for chef-with-boosters and booster-pack offers, and the chef id for
    /// chef-with-boosters offers. It always adds both currency sprites and counts, even when one is
    /// zero.
    /// </summary>
    void DisplayPurchaseSuccessDialogueRalvevio()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["alert_type"] = Remy.SimpleAlertTypes.eCommonIAPSuccessDialogue;
        dictionary["title"] = "purchase_success";
        dictionary["desc"] = utilitie_data.m_ralvevioPurchaseSucessDesc;
        dictionary["bob_animation_name"] = "encouraging";

        switch (m_currentOfferDetail.mOfferType) {
            case RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters: {
                    dictionary["combo_items_decn"] = m_currentOfferDetail.mRewards;
                    dictionary["chefIdOfPurchase"] = m_currentOfferDetail.mChef_id;
                }
                break;
            case RYSpecialOfferManagerBundle.OfferType.eGoldPackWithBoosters:
            case RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters: {
                    dictionary["combo_items_decn"] = m_currentOfferDetail.mRewards;
                }
                break;
        }
        dictionary["purchased_item_star"] = utilitie_data.m_boosterPannelStarImage;
        dictionary["purchased_item_gold"] = utilitie_data.m_boosterPannelGoldImage;
        dictionary["iapItemCount_star"] = starCounts;
        dictionary["iapItemCount_gold"] = goldCounts;
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictionary);
    }

    //**
    //Section to handle IAP timer display
    //**
    bool m_canUpdateTime;
    /// <summary>
    /// Offer end time copied during initialization and compared with local time each frame.
    /// </summary>
    DateTime endDate;
    TimeSpan remainingDays;
    /// <summary>
    /// Background image of the live layout; it receives the shared panel sprite after either
    /// initialization.
    /// </summary>
    Image m_iapBgPanel;
    /// <summary>
    /// Set after a successful offer purchase and checked by the offer click guard.
    /// </summary>
    bool m_purchased;
    /// <summary>
    /// Title, validity and timer labels of the live offer layout, assigned by
    /// InitializeRalvevioCells.
    /// </summary>
    TextMeshProUGUI m_offerTitleText;
    TextMeshProUGUI m_timevalidForText;
    TextMeshProUGUI m_timerText;
    /// <summary>
    /// Ticks the offer countdown each frame while m_canUpdateTime is set. More than two days left
    /// uses the days-hours-minutes-seconds format, e.g. 3 days 4 hours; two days or less uses the
    /// shorter format, e.g. 36 hours. At zero or below, the text becomes the localized time-up
    /// string and updating stops until InitializeRalvevioCells runs again.
    /// </summary>
    void Update()
    {
        if (m_canUpdateTime) {
            // The span is negative once the end time has passed.
            remainingDays = endDate.Subtract(System.DateTime.Now);
            if (remainingDays.TotalSeconds > 0) {
                if (remainingDays.TotalDays > 2) {
                    m_timerText.text = RYUtilities.timeDisplayWithDHMS(remainingDays);
                } else {
                    m_timerText.text = RYUtilities.timeDisplay(remainingDays);
                }
            }
            else {
                m_timerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("time_is_up");
                m_canUpdateTime = false;
            }
        }
    }
}
    //*end* - ralvevio IAP
