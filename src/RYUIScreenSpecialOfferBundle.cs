/*
 * Drives a special-offer screen that shows one offer from RYSpecialOfferManagerBundle at a time,
 * lets the player switch offers with bottom buttons, and buys the selected one through
 * RYInAppManager. UpdateDetails records the requested offer index and auto-launch flag.
 * OnDialogueEntryAnimationStarted then calls InitializeScreen, which fills the shared panel,
 * enables one sub-panel per OfferType, sets the prices and caches gold, star and booster counts in
 * fields. Update ticks the main and per-button countdowns. OnClickBuyNowButton checks
 * connectivity, buys the pack and, on success, credits the counts cached by the most recent
 * InitializeScreen before closing the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

public class RYUIScreenSpecialOfferBundle : RYUserInterface
{
	/// <summary>
	/// Booster icons indexed by reward key minus one: SetUpBoosterPositionForCount reads entry
	/// itemNumber - 1, so reward keys "1" to "5" map to slots 0 to 4.
	/// </summary>
	[SerializeField]
	Sprite[] m_boosterImageSprite = new Sprite[5];


	/// <summary>
	/// Scene references that every offer type reuses: title, timer, prices, the four booster slots,
	/// the bottom offer buttons and their thumbnails, the loading overlay, and the normal/seasonal
	/// sprite pairs that ResetUpSeasonalOfferDisplay and SetUpSeasonalOfferDisplay swap between.
	/// </summary>
	[Serializable]
	class RalveVioCommonAssets
	{
		[SerializeField]
		public GameObject m_mainObject;
		[SerializeField]
		public TextMeshProUGUI m_titleText;
		[SerializeField]
		public TextMeshProUGUI m_offerValidForText;
		[SerializeField]
		public TextMeshProUGUI m_timerText;
		[SerializeField]
		public TextMeshProUGUI m_buyText;

		[SerializeField]
		public GameObject m_boosterMainPanel;
		[SerializeField]
		public Transform m_boosterParentTrans;
		/// <summary>
		/// Booster display slots filled left to right by SetUpBoosterPositionForCount; that method
		/// indexes slots 0 to 3, so the array needs at least four entries.
		/// </summary>
		[SerializeField]
		public RalveVioBoosterDetails[] m_BoosterDeatils;
		[SerializeField]
		public GameObject m_off_parent;
		[SerializeField]
		public Text m_oldPrice;
		[SerializeField]
		public Text m_newPrice;
		[SerializeField]
		public TextMeshProUGUI m_percentageText;
		/// <summary>
		/// Bottom offer buttons, one per offer index; SetUpOfferButtons shows only as many as there
		/// are offers and tints the selected one.
		/// </summary>
		[SerializeField]
		public Image[] m_offerButtons;
		/// <summary>
		/// Timer backgrounds paired index for index with m_offerButtons, so both arrays need the
		/// same length.
		/// </summary>
		[SerializeField]
		public Image[] m_offerButtonsTimerImage;
		/// <summary>
		/// Per-offer countdown labels updated in Update for indices 0 to m_activeOfferCounts - 1.
		/// </summary>
		[SerializeField]
		public TextMeshProUGUI[] m_offerTimerTextBottom;
		/// <summary>
		/// The four bottom-thumbnail arrays are indexed by offer index in SetUpOfferSpineBottem,
		/// and only one of them is active per slot, chosen by that offer's OfferType.
		/// </summary>
		[SerializeField]
		public RYSpineUISpecialOfferBOB[] m_specialOfferBOBSpineBottem;
		[SerializeField]
		public RYSpineUISpecialOfferMelon[] m_specialOfferMelonSpineBottem;

		[SerializeField]
		public RYGenericUISpineAnimation[]m_specialOfferSeasonalChefSpineBottem;

		[SerializeField]
		public Image[] m_chefImageBottem;
		[SerializeField]
		public GameObject m_loadingImage;
		[SerializeField]
		public GameObject m_LoadingTintObj;
		/// <summary>
		/// Spine shown over the tint while a purchase is pending; it plays the
		/// m_animationName/m_spineName pair chosen by InitializeScreen.
		/// </summary>
		[SerializeField]
		public RYSpineUISpecialOfferBOB m_specialOfferBOBSpine;

		/// <summary>
		/// Skeleton data that the gold and star currency spines are assigned from, with the skin
		/// name "gold" or "star".
		/// </summary>
		[SerializeField]
		public SkeletonDataAsset m_itemDataAsset;

		/// <summary>
		/// Countdown container; InitializeScreen resets its position and tilt for every offer, and
		/// the chef cases then move it.
		/// </summary>
		[SerializeField]
		public Transform m_timerParentTrans;


		[Header("Seasonal Offer")]
		[SerializeField]
		public Image m_titleBgLeft;
		[SerializeField]
		public Image m_titleBgRight;
		[SerializeField]
		public Sprite m_normalTitleSprite; 
		[SerializeField]
		public Sprite m_seasonalTitleSprite; 

		[SerializeField]
		public Image m_offTagBg;
		[SerializeField]
		public Sprite m_normalOffTagSprite; 
		[SerializeField]
		public Sprite m_seasonalOffTagSprite; 

		[SerializeField]
		public Image m_offRateTagBg;
		[SerializeField]
		public Sprite m_normaloffRateTagSprite; 
		[SerializeField]
		public Sprite m_seasonaloffRateTagSprite; 


		[SerializeField]
		public GameObject m_seasonalChristmasTree;

		[SerializeField]
		public GameObject m_seasonalGiftImage;




	}

	/// <summary>
	/// Sub-panel for eChefWithBoosters offers: chef spine, its booster preview grid, stats text and
	/// a price label that replaces the shared buy text.
	/// </summary>
	[Serializable]
	class RalveVioChefOfferBundle
	{
		[SerializeField]
		public GameObject m_mainObject;

		[SerializeField]
		public TextMeshProUGUI m_chefName;
		[SerializeField]
		public TextMeshProUGUI m_infoCookingText;
		[SerializeField]
		public TextMeshProUGUI m_infoCookingValue;
		[SerializeField]
		public TextMeshProUGUI m_powerText;
		[SerializeField]
		public TextMeshProUGUI m_bonusRewardText;
		[SerializeField]
		public TextMeshProUGUI m_boosterNameText;
		[SerializeField]
		public RYSpineGridDemoAnimation m_GridAnim;
		[SerializeField]
		public RYChefUI m_ChefSpine;
		[SerializeField]
		public Text m_newPrice;
		[SerializeField]
		public Image m_chefPlatform;

		[SerializeField]
		public ParticleSystem m_confetti;

	}


	/// <summary>
	/// Sub-panel for eSeasonalChef offers; it shows a static chef sprite instead of the chef spine,
	/// while the spine component is still used to read booster data.
	/// </summary>
	[Serializable]
	class RalveVioSeasonalChefOfferBundle
	{
		[SerializeField]
		public GameObject m_mainObject;

		[SerializeField]
		public TextMeshProUGUI m_chefName;

		[SerializeField]
		public TextMeshProUGUI m_chefDescriptionText;
		[SerializeField]
		public TextMeshProUGUI m_powerText;
		[SerializeField]
		public TextMeshProUGUI m_boosterNameText;
		[SerializeField]
		public RYSpineGridDemoAnimation m_GridAnim;
		[SerializeField]
		public RYChefUI m_ChefSpine;
		[SerializeField]
		public Text m_newPrice;

		[SerializeField]
		public ParticleSystem m_confetti;

		[SerializeField]
		public Image m_chefImage;

		[SerializeField]
		public TextMeshProUGUI m_chefBoosterDesc;

	}


	/// <summary>
	/// Sub-panel for gold or star packs with boosters; the main spine's animation name depends on
	/// which boosters are in the rewards.
	/// </summary>
	[Serializable]
	class RalveVioCurrencyOfferBundle
	{
		[SerializeField]
		public GameObject m_mainObject;
		[SerializeField]
		public Image m_itemImage;
		[SerializeField]
		public TextMeshProUGUI m_itemCreditCount;
		[SerializeField]
		public RYGenericUISpineAnimation m_mainImageSpine;
	}


	/// <summary>
	/// Sub-panel for eCombos offers, which show gold and stars side by side.
	/// </summary>
	[Serializable]
	class RalveVioComboOffer
	{
		[SerializeField]
		public GameObject m_mainObject;
		[SerializeField]
		public RYGenericUISpineAnimation m_goldImageSpine;
		[SerializeField]
		public TextMeshProUGUI m_GoldCreditCount;
		[SerializeField]
		public RYGenericUISpineAnimation m_starImageSpine;
		[SerializeField]
		public TextMeshProUGUI m_StarCreditCount;
	}


	/// <summary>
	/// Sub-panel for eGoldBars and eStarPack offers, which show a single currency.
	/// </summary>
	[Serializable]
	class RalveVioCurrencyOffer
	{
		[SerializeField]
		public GameObject m_mainObject;
		[SerializeField]
		public RYGenericUISpineAnimation m_ImageSpine;
		[SerializeField]
		public TextMeshProUGUI m_itemCreditCount;
	}


	/// <summary>
	/// One booster display slot: its transform is moved for centring, and its image and count label
	/// are filled from the rewards.
	/// </summary>
	[Serializable]
	class RalveVioBoosterDetails {	
		public ComboIAPItems m_boosterType;
		[SerializeField]
		public Transform m_mainObj;
		[SerializeField]
		public Image m_mainImage;
		[SerializeField]
		public TextMeshProUGUI m_boosterCount;
	}

	[SerializeField]
	RalveVioCommonAssets m_commonAssets;
	[SerializeField]
	RalveVioChefOfferBundle m_chefOfferBundle;
	[SerializeField]
	RalveVioSeasonalChefOfferBundle m_seasonalChefOfferBundle;
	[SerializeField]
	RalveVioCurrencyOfferBundle m_currencyOfferBundle;
	[SerializeField]
	RalveVioComboOffer m_comboOffer;
	[SerializeField]
	RalveVioCurrencyOffer m_singlrCurrencyOffer;
	[SerializeField]
	Sprite m_boosterPannelStarImage;
	[SerializeField]
	Sprite m_boosterPannelGoldImage;

	[SerializeField]
	Sprite[] m_seasonalChefsSprites;

	[SerializeField]
	SkeletonDataAsset m_ElfChefOfferSkelitonDataAssets;


	/// <summary>
	/// DateTime endDate; is the current offer's end time, copied from m_OfferEndTime in
	/// InitializeScreen and counted down in Update.
	/// </summary>
	List<System.Object> m_offerDetailsList;
	public bool updateOfferPackTimer = false;

	DateTime endDate;
	/// <summary>
	/// Animation and skin for the loading spine; only the currency offer types set them, so chef
	/// offers keep whichever values the last currency offer set, or these defaults.
	/// </summary>
	String m_animationName = "offer_01";
	String m_spineName = "star";


	TimeSpan remainingDays;
	int goldCounts;
	int starCounts;

	/// <summary>
	/// Booster quantities tallied by SetUpBoosterPositionForCount and credited on purchase;
	/// InitializeScreen zeroes them first, so offers without boosters credit none.
	/// </summary>
	int cbCount;
	int pickerCount;
	int swaperCount;
	int MagicCount;
	/// <summary>
	/// Unlimited-lives amount stored as the reward value times 60.
	/// </summary>
	int unlimitedDuration;
	/// <summary>
	/// m_price is the store price used only for display and the crossed-out price; m_localfilePrice
	/// from the offer data is what purchase, spend and analytics calls receive.
	/// </summary>
	float m_price;
	float m_localfilePrice;
	/// <summary>
	/// Gates the main countdown in Update; cleared when time runs out or after a purchase.
	/// </summary>
	bool m_updateTimer = false;
	bool m_shouldStartOfferTimerBottem;

	/// <summary>
	/// Number of offers in the manager's list, refreshed on every SetUpOfferButtons call and used
	/// to bound the bottom timer loop.
	/// </summary>
	int m_activeOfferCounts;
	/// <summary>
	/// m_purchased and m_networkCheckInProgress together block repeated Buy taps, one after success
	/// and one during the connectivity check.
	/// </summary>
	bool m_purchased;
	bool m_networkCheckInProgress;
	String m_storeSpecificID;
	float percentage;
	float oldPrice;
	/// <summary>
	/// Object hidden during loading and shown again afterwards: the shared buy text for most
	/// offers, the chef panel's price label for chef offers.
	/// </summary>
	GameObject m_buyButtonContent;


	String m_offerAnalyticsName = string.Empty;
	int m_campaignID = 0;
	String m_analyticsNameForBoosterSource = string.Empty;
	String m_purchaseSucessDesc = string.Empty;
	//asked in demo for which offer we should open the offer screen on back button of robin hood offers.
	int m_offerIndexToOpen = 0;
	/// <summary>
	/// Set from "auto_launch" in UpdateDetails; when true, closing the screen calls
	/// PrePointerChecks on the level map.
	/// </summary>
	bool m_shoulCallPrepointerCheck = false;

	/// <summary>
	/// Offer currently displayed; GetAnimationNameForCurrencyBundle, SetUpBoosterPositionForCount,
	/// the purchase flow and the success dialogue all read it, so it must be assigned before any of
	/// them run.
	/// </summary>
	RYSpecialOfferManagerBundle.OFFER_DETAILS m_currentOfferDetail;

	/// <summary>
	/// One flag per bottom slot recording that its BOB or melon spine has already been given an
	/// animation; later calls only toggle freeze for that slot.
	/// </summary>
	bool[] m_isBottemSPineAssigned = new bool[4];

	/// <summary>
	/// Refreshes all offer end times, then, when opened from the level map with a dictionary
	/// payload, takes the auto-launch flag and the offer index to show. If no "offer_index" is
	/// sent, the index from the previous opening stays in effect.
	/// </summary>
	public override void UpdateDetails(object data)
	{
		RYSpecialOfferManagerBundle.SharedInstance().SetEndTimeForAllOffer();
		if (data != null) {
			// The as cast yields null for any other payload type, so callers are expected to pass
			// UserInterfaceCommunicationData.
			UserInterfaceCommunicationData userIntData = data as UserInterfaceCommunicationData;
			switch (userIntData.mSourceState) {
			case UserInterfaceStates.LevelMap:
				if (userIntData.mOtherData != null) {
					Dictionary<string, object> resultDictn = userIntData.mOtherData as Dictionary<string, object>;
					if (resultDictn.ContainsKey ("auto_launch")) {
						m_shoulCallPrepointerCheck = Convert.ToBoolean (resultDictn ["auto_launch"]);
					}

					if (resultDictn.ContainsKey ("offer_index")) {
						m_offerIndexToOpen = Convert.ToInt32 (resultDictn ["offer_index"]);
					}
				}
				break;
			}
	}
		base.UpdateDetails (data);
	}

	/// <summary>
	/// Builds the screen for m_offerIndexToOpen as the entry animation starts. With an empty list
	/// or an index past the end, the main object is still shown but InitializeScreen is skipped, so
	/// the panels keep whatever state they had.
	/// </summary>
	public override void OnDialogueEntryAnimationStarted ()
	{
		m_commonAssets.m_mainObject.SetActive (true);
		List<RYSpecialOfferManagerBundle.OFFER_DETAILS> allOffer = RYSpecialOfferManagerBundle.SharedInstance ().GetOfferDetailsBundleList ();
		if (allOffer != null && allOffer.Count > 0) {
			if (m_offerIndexToOpen < allOffer.Count) {
				InitializeScreen (allOffer [m_offerIndexToOpen]);
			}
		}
		base.OnDialogueEntryAnimationStarted ();
	}


	/// <summary>
	/// Closing is refused while the in-app manager is busy, so a purchase in flight keeps the
	/// screen open.
	/// </summary>
	public override void OnBackButtonClick(){
		if (RYInAppManager.SharedInstance ().isIAPManagerBusy ()) {
			return;
		}

		if (m_shoulCallPrepointerCheck) {
			RYLevelMapScreen map = null;
			// A missing level map throws inside the lookup chain; the catch leaves map null so the
			// pre-pointer check is simply skipped.
			try{
				map = RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy (UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen> ();
			}catch{
				
			}
			if (map != null) {

				map.PrePointerChecks ();
			}

 		}

		base.OnBackButtonClick();
	}

	/// <summary>
	/// Resets the whole screen and fills it for one offer. The common steps run first, then the
	/// switch on mOfferType enables exactly one sub-panel, sets the prices and caches the counts,
	/// and the seasonal skin is applied last. It is called again for each offer button tap, so
	/// every piece of state it sets must be reset here and not only at first open.
	/// </summary>
	void InitializeScreen(RYSpecialOfferManagerBundle.OFFER_DETAILS m_offerDetail )
	{
		// Runs first, so the bottom buttons and thumbnails reflect m_offerIndexToOpen, which
		// OnClickOfferButton updates before calling here.
		SetUpOfferButtons ();
		// Defaults to the shared buy text; the chef cases replace it with their own price label.
		m_buyButtonContent = m_commonAssets.m_buyText.gameObject;

		m_currentOfferDetail = m_offerDetail;
		m_offerAnalyticsName = m_offerDetail.mAnalyticsName;
		System.Object price = null;
		// Clears the purchase guards so the new offer can be bought even after a failed attempt on
		// another offer.
		m_networkCheckInProgress = false;
		m_purchased = false;
		m_buyButtonContent.SetActive(false);
		EnableLoading(false);
		EnableBobLoadingAnimation (false);
		m_commonAssets.m_off_parent.SetActive(true);
		m_commonAssets.m_boosterMainPanel.SetActive(false);

		// All five sub-panels are hidden so only the one chosen by the switch ends up visible.
		m_chefOfferBundle.m_mainObject.SetActive(false);
		m_seasonalChefOfferBundle.m_mainObject.SetActive(false);
		m_currencyOfferBundle.m_mainObject.SetActive(false);
		m_comboOffer.m_mainObject.SetActive(false);
		m_singlrCurrencyOffer.m_mainObject.SetActive(false);

		RYUserConfigManager.SharedInstance().AddGamePlayThrough("26");
		m_commonAssets.m_buyText.text = RYLocalizationManager.SharedInstance().getLocalizedString("buy_now");
		m_commonAssets.m_offerValidForText.text = RYLocalizationManager.SharedInstance().getLocalizedString("offer_valid_till");

		m_campaignID = m_offerDetail.mCompaignID;
		m_storeSpecificID = m_offerDetail.mStoreSpecificID;
		endDate = m_offerDetail.m_OfferEndTime;
		percentage = m_offerDetail.mOffPercent;

		m_commonAssets.m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString(m_offerDetail.mOfferName);
		// The percentage is truncated, not rounded, for the label: 33.9 shows as "33% off" in the
		// localized form.
		m_commonAssets.m_percentageText.text = string.Format("{0}% {1}",((int)percentage).ToString(),RYLocalizationManager.SharedInstance().getLocalizedString("off"));



		// Default timer position and 4-degree tilt; the chef cases override both further down.
		m_commonAssets.m_timerParentTrans.localPosition = new Vector3 (-313f, 275f, 0f);
		m_commonAssets.m_timerParentTrans.rotation = Quaternion.Euler(new Vector3 (0f, 0f, 4f));

		goldCounts = m_offerDetail.mGoldCount;
		starCounts = m_offerDetail.mStarCount;

		m_localfilePrice = m_offerDetail.mPrice;

		// Zeroes the booster tallies so an offer type that never calls
		// SetUpBoosterPositionForCount credits no boosters left over from a previously shown
		// offer.
		cbCount = 0;
		pickerCount = 0;
		swaperCount = 0;
		MagicCount = 0;
		unlimitedDuration = 0;

		switch (m_offerDetail.mOfferType) {


		// eGoldBars and eStarPack share this pattern: the store's localized price string, when
		// available, is shown as is, while its numeric value drives the crossed-out price.
		case RYSpecialOfferManagerBundle.OfferType.eGoldBars:
			
			m_purchaseSucessDesc = "purchase_success_gold_desc";

			m_singlrCurrencyOffer.m_ImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "gold");
			m_singlrCurrencyOffer.m_ImageSpine.PlayAnimation ("level_31", null);
			// With true the call returns the displayable store price and with false its numeric
			// value; a null displayable price means the store data is unavailable and the local
			// price is used instead.
			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {
				
				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (false, m_storeSpecificID, m_offerIndexToOpen));

				// Worked example: 20% off at 4.99 gives 4.99 * 100 / 80 = 6.2375, shown as 6.24.
				oldPrice = GetPercentOfPrice (percentage, m_price);

				// Takes the first character of the store's price string as the currency symbol, so
				// "$4.99" yields "$" and the old price reads "$ 6.24"; a symbol placed after the
				// amount would not be picked up.
				string a = price.ToString ();
				char[] chars = a.ToCharArray ();
				a = chars [0].ToString ();

				m_commonAssets.m_newPrice.text = price.ToString();
				m_commonAssets.m_oldPrice.text = string.Format("{0} {1}", a, oldPrice.ToString("f2"));
			} else {
				
				m_price = m_localfilePrice;

				oldPrice = GetPercentOfPrice (percentage, m_price);
				// The fallback formats with the current culture's currency format, two decimals,
				// so the symbol comes from the device locale, not the store.
				m_commonAssets.m_newPrice.text = m_price.ToString("c2");
				m_commonAssets.m_oldPrice.text = oldPrice.ToString("c2");
			}

			m_singlrCurrencyOffer.m_itemCreditCount.text = goldCounts.ToString();
			m_spineName = "gold";
			m_animationName = "offer_01";

			m_singlrCurrencyOffer.m_mainObject.SetActive(true);
			break;


		case RYSpecialOfferManagerBundle.OfferType.eStarPack:
			
			m_purchaseSucessDesc="purchase_success_stars_desc";

			m_singlrCurrencyOffer.m_ImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "star");
			m_singlrCurrencyOffer.m_ImageSpine.PlayAnimation ("level_31", null);

			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {

				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (false, m_storeSpecificID, m_offerIndexToOpen));
				oldPrice = GetPercentOfPrice (percentage, m_price);

				string a = price.ToString ();
				char[] chars = a.ToCharArray ();
				a = chars [0].ToString ();

				m_commonAssets.m_newPrice.text = price.ToString();
				m_commonAssets.m_oldPrice.text = string.Format("{0} {1}", a, oldPrice.ToString("f2"));
			} else {

				m_price = m_localfilePrice;
				oldPrice = GetPercentOfPrice (percentage, m_price);
				m_commonAssets.m_newPrice.text = m_price.ToString("c2");
				m_commonAssets.m_oldPrice.text = oldPrice.ToString("c2");
			}

			m_singlrCurrencyOffer.m_itemCreditCount.text = starCounts.ToString();
			m_spineName = "star";
			m_animationName = "offer_01";
			m_singlrCurrencyOffer.m_mainObject.SetActive(true);
			break;

		case RYSpecialOfferManagerBundle.OfferType.eCombos:
			
			m_purchaseSucessDesc = "purchase_success_combo_desc";
			m_comboOffer.m_goldImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "gold");
			m_comboOffer.m_goldImageSpine.PlayAnimation ("level_31", null);

			m_comboOffer.m_starImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "star");
			m_comboOffer.m_starImageSpine.PlayAnimation ("level_31", null);

			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {
				
				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (false, m_storeSpecificID, m_offerIndexToOpen));
				oldPrice = GetPercentOfPrice (percentage, m_price);

				string a = price.ToString ();
				char[] chars = a.ToCharArray ();
				a = chars [0].ToString ();

				m_commonAssets.m_newPrice.text = price.ToString();
				m_commonAssets.m_oldPrice.text = string.Format("{0} {1}",a, oldPrice.ToString("f2"));
			} else {
				
				m_price = m_localfilePrice;
				oldPrice = GetPercentOfPrice (percentage, m_price);
				m_commonAssets.m_newPrice.text = m_price.ToString("c2");
				m_commonAssets.m_oldPrice.text = oldPrice.ToString("c2");
			}

			m_comboOffer.m_StarCreditCount.text = starCounts.ToString();
			m_comboOffer.m_GoldCreditCount.text = goldCounts.ToString();
			m_spineName = "gold";
			// Combo offers use the third loading animation with the gold skin.
			m_animationName = "offer_03";

			m_comboOffer.m_mainObject.SetActive(true);

			break;
		

		// Currency-with-boosters offers play an animation whose name encodes the offer size and
		// the booster pairing; see GetAnimationNameForCurrencyBundle, which needs
		// m_currentOfferDetail to be set, as it is above.
		case RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters:

			m_currencyOfferBundle.m_mainImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "star");
			m_currencyOfferBundle.m_mainImageSpine.PlayAnimation (GetAnimationNameForCurrencyBundle(starCounts), null);
			m_currencyOfferBundle.m_itemImage.sprite = m_boosterPannelStarImage;
			m_currencyOfferBundle.m_itemCreditCount.text = starCounts.ToString();

			m_purchaseSucessDesc = "purchase_success_stars_desc";
			m_analyticsNameForBoosterSource = "ralvevio_stars";

			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {

				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (false, m_storeSpecificID, m_offerIndexToOpen));
				oldPrice = GetPercentOfPrice (percentage, m_price);

				string a = price.ToString ();
				char[] chars = a.ToCharArray ();
				a = chars [0].ToString ();

				m_commonAssets.m_newPrice.text = price.ToString();
				m_commonAssets.m_oldPrice.text = string.Format("{0} {1}",a, oldPrice.ToString("f2"));
			} else {
				
				m_price = m_localfilePrice;
				oldPrice = GetPercentOfPrice (percentage, m_price);
				m_commonAssets.m_newPrice.text = m_price.ToString("c2");
				m_commonAssets.m_oldPrice.text = oldPrice.ToString("c2");
			}



			// Fills the booster slots and the booster tallies that the purchase credits; when
			// mRewards is null the tallies stay at zero.
			if (m_offerDetail.mRewards != null) {
				SetUpBoosterPositionForCount (m_offerDetail.mRewards);
			}

			m_commonAssets.m_boosterMainPanel.SetActive(true);
			m_currencyOfferBundle.m_mainObject.SetActive(true);

			break;

		case RYSpecialOfferManagerBundle.OfferType.eGoldPackWithBoosters:
			
			m_purchaseSucessDesc = "purchase_success_gold_desc";
			m_analyticsNameForBoosterSource = "ralvevio_golds";
			m_currencyOfferBundle.m_mainImageSpine.AssignUISpineProperties (m_commonAssets.m_itemDataAsset, "gold");
			m_currencyOfferBundle.m_mainImageSpine.PlayAnimation (GetAnimationNameForCurrencyBundle(goldCounts), null);
			m_currencyOfferBundle.m_itemImage.sprite = m_boosterPannelGoldImage;
			m_currencyOfferBundle.m_itemCreditCount.text = goldCounts.ToString();


			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {
				
				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (false, m_storeSpecificID, m_offerIndexToOpen));
				oldPrice = GetPercentOfPrice (percentage, m_price);

				string a = price.ToString ();
				char[] chars = a.ToCharArray ();
				a = chars [0].ToString ();

				m_commonAssets.m_newPrice.text = price.ToString();
				m_commonAssets.m_oldPrice.text = string.Format("{0} {1}",a, oldPrice.ToString("f2"));
			} else {
				
				m_price = m_localfilePrice;
				oldPrice = GetPercentOfPrice (percentage, m_price);
				m_commonAssets.m_newPrice.text = m_price.ToString("c2");
				m_commonAssets.m_oldPrice.text = oldPrice.ToString("c2");
			}



			if (m_offerDetail.mRewards != null) {
				SetUpBoosterPositionForCount (m_offerDetail.mRewards);
			}

			m_commonAssets.m_boosterMainPanel.SetActive(true);
			m_currencyOfferBundle.m_mainObject.SetActive(true);
			break;

		// Chef offers hide the discount tag, show the chef panel, and move the hide/show target to
		// the chef price label.
		case RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters:
			m_commonAssets.m_off_parent.SetActive(false);
			m_chefOfferBundle.m_mainObject.SetActive(true);

			m_purchaseSucessDesc = "purchase_success_specialChef_offer_desc";
			m_buyButtonContent = m_chefOfferBundle.m_newPrice.gameObject;

			m_analyticsNameForBoosterSource = "ralvevio_chef";

			m_chefOfferBundle.m_infoCookingText.text = RYLocalizationManager.SharedInstance().getLocalizedString("cooking_speed");
			m_chefOfferBundle.m_powerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("power");
			m_chefOfferBundle.m_chefName.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(m_offerDetail.mChef_id,ChefParam.eChefName).ToString());
			
			m_chefOfferBundle.m_bonusRewardText.text = RYLocalizationManager.SharedInstance().getLocalizedString("bonus_rewards");
			// The chef's ingredient type is stored as a number and converted into IngredientsType;
			// it selects both the booster preview animation and the platform sprite.
			IngredientsType ingredStype = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(m_offerDetail.mChef_id,ChefParam.eIngredientType));

			m_chefOfferBundle.m_ChefSpine.AssignChefProperties(m_offerDetail.mChef_id);
			// Plays the cooking animation once, then loops idle from the completion callback.
			m_chefOfferBundle.m_ChefSpine.PlayChefAnimation(ChefAnimationStatus.eCookingAnim, false, 1f, (bool resp) => {
				m_chefOfferBundle.m_ChefSpine.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true, 1f,null, true);
			}, true);

			m_chefOfferBundle.m_GridAnim.PlayBoosterAnimation(m_chefOfferBundle.m_ChefSpine.CHEF_BOOSTER,ingredStype);
			string chefAnimName = RYCellDisplayManager.SharedInstance().getIngredientBoosterAnimationNames(m_offerDetail.mChef_id,ingredStype ,m_chefOfferBundle.m_ChefSpine.CHEF_BOOSTER);
			m_chefOfferBundle.m_chefPlatform.sprite = RYCellDisplayManager.SharedInstance().GetBaseForIngredient(ingredStype);
			// Booster range is turned into a zero-based index clamped at 0: a range of 3 reads
			// entry 2, and a range of 0 reads entry 0 rather than -1.
			int boosterRange = m_chefOfferBundle.m_ChefSpine.BOOSTER_RANGE;
			boosterRange -= 1;
			boosterRange =( boosterRange > -1 ) ? boosterRange : 0;
			m_chefOfferBundle.m_boosterNameText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_chefOfferBundle.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eName, boosterRange);

			// Hit points shown are those for the player's current upgrade and evolve level of this
			// chef.
			int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)m_offerDetail.mChef_id);
			int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)m_offerDetail.mChef_id);
			int chefHitPoints = Convert.ToInt16( RYChefDetailManager.SharedInstance().GetChefUpgradeData(m_offerDetail.mChef_id, ChefParam.eChefHitPoint, upgradeLevel, evolveLevel));

			m_chefOfferBundle.m_infoCookingValue.text = chefHitPoints.ToString();

			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {

				// Chef offers show only the new price; no crossed-out price is computed.
				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData(false, m_storeSpecificID,m_offerIndexToOpen));
				m_chefOfferBundle.m_newPrice.text = price.ToString();
			} else {
				
				m_price = m_localfilePrice;
				m_chefOfferBundle.m_newPrice.text = m_price.ToString("c2");
			}



			// Chef rewards are laid out after the gold and star slots, which
			// SetUpBoosterPositionForCount adds for this offer type.
			if (m_offerDetail.mRewards != null) {
				SetUpBoosterPositionForCount (m_offerDetail.mRewards);
			}

			m_chefOfferBundle.m_confetti.Play();


			m_commonAssets.m_boosterMainPanel.SetActive(true);
			// Chef offers raise the timer and remove its tilt.
			m_commonAssets.m_timerParentTrans.localPosition = new Vector3 (-313f, 372f, 0f);
			m_commonAssets.m_timerParentTrans.rotation = Quaternion.Euler(new Vector3 (0f, 0f, 0f));
			break;

		// Seasonal chef offers reuse the chef spine component only to read booster data; the spine
		// itself is hidden and a static sprite is shown instead.
		case RYSpecialOfferManagerBundle.OfferType.eSeasonalChef:
			m_commonAssets.m_off_parent.SetActive(false);
			m_seasonalChefOfferBundle.m_mainObject.SetActive(true);

			m_purchaseSucessDesc = "purchase_success_specialChef_offer_desc";
			m_buyButtonContent = m_seasonalChefOfferBundle.m_newPrice.gameObject;

			m_analyticsNameForBoosterSource = "ralvevio_chef";
		
			m_seasonalChefOfferBundle.m_powerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("power");
			m_seasonalChefOfferBundle.m_chefName.text = RYLocalizationManager.SharedInstance().getLocalizedString(m_offerDetail.mSeasonalChefName);
			m_seasonalChefOfferBundle.m_chefDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString(m_offerDetail.mSeasonalChefDesc);


		

			ingredStype = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(m_offerDetail.mChef_id,ChefParam.eIngredientType));

			m_seasonalChefOfferBundle.m_ChefSpine.AssignChefProperties(m_offerDetail.mChef_id);

			int boosterRangeSeasonalChef = m_seasonalChefOfferBundle.m_ChefSpine.BOOSTER_RANGE;
			boosterRangeSeasonalChef -= 1;
			boosterRangeSeasonalChef =( boosterRangeSeasonalChef > -1 ) ? boosterRangeSeasonalChef : 0;
			// Booster description uses the same clamped index rule as the name below: range minus
			// one, never below zero.
			m_seasonalChefOfferBundle.m_chefBoosterDesc.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_seasonalChefOfferBundle.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eDescription, boosterRangeSeasonalChef);



			m_seasonalChefOfferBundle.m_ChefSpine.gameObject.SetActive(false);
			m_seasonalChefOfferBundle.m_chefImage.gameObject.SetActive(true);
			// GetSeasonalChefSprite returns null for any chef other than eElf, which leaves the
			// image without a sprite.
			m_seasonalChefOfferBundle.m_chefImage.sprite = GetSeasonalChefSprite((ChefType)m_offerDetail.mChef_id);
		
			m_seasonalChefOfferBundle.m_GridAnim.PlayBoosterAnimation(m_seasonalChefOfferBundle.m_ChefSpine.CHEF_BOOSTER,ingredStype);
			chefAnimName = RYCellDisplayManager.SharedInstance().getIngredientBoosterAnimationNames(m_offerDetail.mChef_id,ingredStype ,m_seasonalChefOfferBundle.m_ChefSpine.CHEF_BOOSTER);
			boosterRangeSeasonalChef = m_seasonalChefOfferBundle.m_ChefSpine.BOOSTER_RANGE;
			boosterRangeSeasonalChef -= 1;
			boosterRangeSeasonalChef =( boosterRangeSeasonalChef > -1 ) ? boosterRangeSeasonalChef : 0;
			m_seasonalChefOfferBundle.m_boosterNameText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_seasonalChefOfferBundle.m_ChefSpine.CHEF_BOOSTER, BoosterParam.eName, boosterRangeSeasonalChef);

			evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)m_offerDetail.mChef_id);
			upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)m_offerDetail.mChef_id);
			chefHitPoints = Convert.ToInt16( RYChefDetailManager.SharedInstance().GetChefUpgradeData(m_offerDetail.mChef_id, ChefParam.eChefHitPoint, upgradeLevel, evolveLevel));



			price = RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData (true, m_storeSpecificID, m_offerIndexToOpen);
			if (price != null) {

				m_price = (float)Convert.ToDecimal (RYInAppManager.SharedInstance ().GetSpecialOfferCurrencyData(false, m_storeSpecificID,m_offerIndexToOpen));
				m_seasonalChefOfferBundle.m_newPrice.text = price.ToString();
			} else {

				m_price = m_localfilePrice;
				m_seasonalChefOfferBundle.m_newPrice.text = m_price.ToString("c2");
			}



			// Gold and stars are not added as slots here, because SetUpBoosterPositionForCount
			// adds them only for eChefWithBoosters.
			if (m_offerDetail.mRewards != null) {
				SetUpBoosterPositionForCount (m_offerDetail.mRewards);
			}

			m_seasonalChefOfferBundle.m_confetti.Play();


			// Seasonal chef offers place the timer low and untilted.
			m_commonAssets.m_timerParentTrans.localPosition = new Vector3 (-213f, 70f, 0f);
			m_commonAssets.m_timerParentTrans.rotation = Quaternion.Euler(new Vector3 (0f, 0f, 0f));

			break;
		}

		// Shows the price or buy text again and starts the main countdown now that endDate is set.
		m_buyButtonContent.SetActive(true);
		m_updateTimer = true;


		// The normal skin is always applied first, so a seasonal skin from a previous offer never
		// carries over. Seasonal chef offers change only the title, while other seasonal offers
		// change all tags and move the prices.
		ResetUpSeasonalOfferDisplay();
		if (m_offerDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eSeasonalChef) {
			SetUpSeasonalOfferDisplayTitle ();
		} else if (m_offerDetail.mIsSeasonalOffer) {
			SetUpSeasonalOfferDisplay ();
		} 
	}


	/// <summary>
	/// Seasonal skin: swaps the title and tag sprites, keeps both decorative objects hidden, and
	/// raises both price labels by the same amount as the normal layout.
	/// </summary>
	void SetUpSeasonalOfferDisplay(){
		m_commonAssets.m_titleBgLeft.sprite = m_commonAssets.m_seasonalTitleSprite;
		m_commonAssets.m_titleBgRight.sprite = m_commonAssets.m_seasonalTitleSprite;
		m_commonAssets.m_offTagBg.sprite = m_commonAssets.m_seasonalOffTagSprite;
		m_commonAssets.m_offRateTagBg.sprite = m_commonAssets.m_seasonaloffRateTagSprite;

		m_commonAssets.m_seasonalChristmasTree.SetActive (false);
		m_commonAssets.m_seasonalGiftImage.SetActive (false);
		m_commonAssets.m_oldPrice.transform.localPosition = new Vector3 (0.0f, 86.6f, 0.0f);
		m_commonAssets.m_newPrice.transform.localPosition = new Vector3 (0.0f, 22.6f, 0.0f);
	}

	/// <summary>
	/// Normal skin: restores every sprite that SetUpSeasonalOfferDisplay or
	/// SetUpSeasonalOfferDisplayTitle may have changed, along with the price positions.
	/// </summary>
	void ResetUpSeasonalOfferDisplay(){
		m_commonAssets.m_titleBgLeft.sprite = m_commonAssets.m_normalTitleSprite;
		m_commonAssets.m_titleBgRight.sprite = m_commonAssets.m_normalTitleSprite;
		m_commonAssets.m_offTagBg.sprite = m_commonAssets.m_normalOffTagSprite;
		m_commonAssets.m_offRateTagBg.sprite = m_commonAssets.m_normaloffRateTagSprite;

		m_commonAssets.m_seasonalChristmasTree.SetActive (false);
		m_commonAssets.m_seasonalGiftImage.SetActive (false);
		m_commonAssets.m_oldPrice.transform.localPosition = new Vector3 (0.0f, 47.9f, 0.0f);
		m_commonAssets.m_newPrice.transform.localPosition = new Vector3 (0.0f, -16.1f, 0.0f);
	}

	/// <summary>
	/// Changes the title sprites only, leaving the tags and price positions in their normal state.
	/// </summary>
	void SetUpSeasonalOfferDisplayTitle(){
		m_commonAssets.m_titleBgLeft.sprite = m_commonAssets.m_seasonalTitleSprite;
		m_commonAssets.m_titleBgRight.sprite = m_commonAssets.m_seasonalTitleSprite;
	}


	/// <summary>
	/// Maps a seasonal chef to its sprite; only eElf is mapped, to entry 0, and an empty array or
	/// any other chef yields null.
	/// </summary>
	Sprite GetSeasonalChefSprite(ChefType seasonalChefid){
		Sprite retSprite = null;
		if (m_seasonalChefsSprites != null && m_seasonalChefsSprites.Length >0) {
			switch (seasonalChefid) {
			case ChefType.eElf:
				retSprite = m_seasonalChefsSprites [0];
				break;
			}
		}
		return retSprite;
	}


	/// <summary>
	/// Builds the currency spine's animation name as "level_" + the numeric AdvancedOfferType + a
	/// path digit chosen from the non-zero reward keys. Worked example: rewards {"1":2,"2":0,"3":1}
	/// keep keys 1 and 3, set flags 0 and 2, and give path 4; with an AdvancedOfferType value of 1
	/// the result is "level_14". The argument is not read.
	/// </summary>
	string GetAnimationNameForCurrencyBundle(int itemCreditCount){

		string animationNameConvention = "level_{0}{1}";
		string animationName;
		int path = 1;
		// mRewards is iterated without a null check, so this must only be called for offers that
		// have a rewards dictionary.
		Dictionary<string, object> booster = m_currentOfferDetail.mRewards;

		//remove 0 value items
		Dictionary<string,object> newBooster = new Dictionary<string,object>();
		foreach (var item in booster) {
			if (Convert.ToInt32 (item.Value) > 0) {
				newBooster.Add (item.Key,item.Value);
			}
		}

		//choose path which animation to e played
		if (newBooster != null && newBooster.Count > 0) {
			// Four or more non-zero boosters always use path 7; a single booster or an unlisted
			// pair falls through with path staying 1.
			if (newBooster.Count >= 4) {
				path = 7;
			} else {
				bool[] m_isActiveBooster = new bool[5];

				foreach (var item in newBooster) {
					int itemNumber = Convert.ToInt16(item.Key);
					// Reward keys are expected to be "1" to "5"; key n sets flag n - 1.
					m_isActiveBooster [itemNumber - 1] = true;
				}
				// Pairs are tested in this fixed order and the first match wins, so with three
				// boosters such as keys 1, 2 and 3 the result is path 1.
				if (m_isActiveBooster [1] && m_isActiveBooster [0]) {
					path = 1;
				} else if (m_isActiveBooster [1] && m_isActiveBooster [2]) {
					path = 2;
				} else if (m_isActiveBooster [1] && m_isActiveBooster [3]) {
					path = 3;
				} else if (m_isActiveBooster [0] && m_isActiveBooster [2]) {
					path = 4;
				} else if (m_isActiveBooster [0] && m_isActiveBooster [3]) {
					path = 5;
				} else if (m_isActiveBooster [2] && m_isActiveBooster [3]) {
					path = 6;
				}
			}
		}

		animationName = string.Format (animationNameConvention, (int)m_currentOfferDetail.mAdvancedOfferType, path);

		return animationName;
	}

	/// <summary>
	/// Lays out up to four booster slots and tallies booster quantities for the purchase. Slots are
	/// filled in order: gold, then stars (chef offers only), then each non-zero reward in
	/// dictionary enumeration order. The tallies are reset here, so the last call decides what a
	/// purchase credits.
	/// </summary>
	void SetUpBoosterPositionForCount(Dictionary<string, object> mRewardDectn)
	{
        Dictionary<string, object> m_rewardDectSinglItems = new Dictionary<string, object>();
        //remove booster items which has value 0
        foreach (var item in mRewardDectn)
        {
            if (Convert.ToInt32(item.Value) > 0)
            {
                m_rewardDectSinglItems.Add(item.Key,item.Value);
            }
        }
        //booster to be disabled
		int count = m_rewardDectSinglItems.Count;
		int counter = 0;

		if (m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
			if(goldCounts >0){
				count++;
			}
			if(starCounts >0){
				count++;
			}
		}
		if (count > 4) {
			count = 4;
		}
		counter = 0;
		for (; counter < 4; counter++) { 
			
			// Slots beyond count are hidden; all four are touched on each call, so slots enabled
			// by a previous offer are turned off.
			m_commonAssets.m_BoosterDeatils [counter].m_mainObj.gameObject.SetActive (counter < count ? true : false);
		}
		//booster position
		switch (count) {
		// Fixed x positions centre 1 to 4 slots; a count of 0 leaves the positions unchanged, with
		// every slot hidden.
		case 1:
			m_commonAssets.m_BoosterDeatils [0].m_mainObj.localPosition = new Vector3 (50, 10, 0);
			break;
		case 2:
			m_commonAssets.m_BoosterDeatils [0].m_mainObj.localPosition = new Vector3 (-100, 10, 0);
			m_commonAssets.m_BoosterDeatils [1].m_mainObj.localPosition = new Vector3 (200, 10, 0);
			break;

		case 3:
			m_commonAssets.m_BoosterDeatils [0].m_mainObj.localPosition = new Vector3 (-155, 10, 0);
			m_commonAssets.m_BoosterDeatils [1].m_mainObj.localPosition = new Vector3 (50, 10, 0);
			m_commonAssets.m_BoosterDeatils [2].m_mainObj.localPosition = new Vector3 (262, 10, 0);
			break;

		case 4:
			m_commonAssets.m_BoosterDeatils [0].m_mainObj.localPosition = new Vector3 (-252, 10, 0);
			m_commonAssets.m_BoosterDeatils [1].m_mainObj.localPosition = new Vector3 (-45, 10, 0);
			m_commonAssets.m_BoosterDeatils [2].m_mainObj.localPosition = new Vector3 (167, 10, 0);
			m_commonAssets.m_BoosterDeatils [3].m_mainObj.localPosition = new Vector3 (371, 10, 0);
			break;

		default:
			break;
		}

		counter = 0;
		//booster images and count
		if (m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters){
			if(goldCounts >0){
				m_commonAssets.m_BoosterDeatils [counter].m_mainImage.sprite = m_boosterPannelGoldImage;
				m_commonAssets.m_BoosterDeatils [counter].m_boosterCount.text = goldCounts.ToString();
				counter++;
			}
			if(starCounts >0){
				m_commonAssets.m_BoosterDeatils [counter].m_mainImage.sprite = m_boosterPannelStarImage;
				m_commonAssets.m_BoosterDeatils [counter].m_boosterCount.text = starCounts.ToString();
				counter++;
			}
		}

		// Tallies are zeroed again so they reflect only the rewards placed below.
		cbCount = 0;
		pickerCount = 0;
		swaperCount = 0;
		MagicCount = 0;
		unlimitedDuration = 0;

		// counter keeps rising past 3, so once the slots are full any further rewards are neither
		// displayed nor added to the tallies and are therefore not credited.
		foreach (var item in m_rewardDectSinglItems) {
			if (counter < 4) {
				int itemNumber = Convert.ToInt16 (item.Key);
				int itemCounter = Convert.ToInt16 (item.Value);
				// Reward key 4 gets an "H" suffix on its count label.
				if (itemNumber == 4) {
					m_commonAssets.m_BoosterDeatils [counter].m_boosterCount.text = itemCounter.ToString () + "H";
				} else {
					m_commonAssets.m_BoosterDeatils [counter].m_boosterCount.text = itemCounter.ToString ();
				}
				// The icon comes from m_boosterImageSprite by key minus one, the same mapping
				// GetAnimationNameForCurrencyBundle uses.
				m_commonAssets.m_BoosterDeatils [counter].m_mainImage.sprite = m_boosterImageSprite [itemNumber - 1];
				// The key is cast into ComboIAPItems to choose which tally it fills; a key
				// matching none of these cases is shown but not tallied.
				switch ((ComboIAPItems)itemNumber) {
				case ComboIAPItems.eColorBomb:

					cbCount = itemCounter;
					break;
				case ComboIAPItems.ePicker:

					pickerCount = itemCounter;
					break;
				case ComboIAPItems.eSwapper:

					swaperCount = itemCounter;
					break;
				case ComboIAPItems.eMagicBowl:

					MagicCount = itemCounter;
					break;
				case ComboIAPItems.eUnlimitedLives:

					// Unlimited lives are stored as the reward value times 60 and later passed to
					// AddUnlimitedLives unchanged.
					unlimitedDuration = itemCounter * 60;
					break;
				}
			} 
			counter++;

		}

	}

	// Update is called once per frame
	public void Update() {
		// Main countdown: more than two days left shows days, hours, minutes and seconds through
		// the DHMS helper, otherwise the shorter format; at zero it shows the localized time-up
		// text and stops updating.
		if (m_updateTimer) {

			// Uses local time, so endDate must be in the same local-time basis for the countdown
			// to be correct.
			remainingDays = endDate.Subtract(DateTime.Now);
			if (remainingDays.TotalSeconds > 0) {
				
				if (remainingDays.TotalDays > 2) {
					m_commonAssets.m_timerText.text = RYUtilities.timeDisplayWithDHMS(remainingDays,true);
				}else {
					m_commonAssets.m_timerText.text = RYUtilities.timeDisplay(remainingDays); 
				}


			} else {
				
				m_commonAssets.m_timerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("time_is_up");
				m_updateTimer = false;
			}

		}

		// Bottom countdowns read each offer's end time from the manager rather than endDate, so
		// every button ticks independently; an expired offer shows "00:00:00" but keeps being
		// polled.
		if (m_shouldStartOfferTimerBottem) {
			// The label array must hold at least m_activeOfferCounts entries, since the loop runs
			// up to that count.
			for (int i = 0; i < m_activeOfferCounts; i++) {
				remainingDays = RYSpecialOfferManagerBundle.SharedInstance ().GetOfferEndTimeForIndex (i).Subtract (DateTime.Now);
				if (remainingDays.TotalSeconds > 0) {

					if (remainingDays.TotalDays > 2) {
						m_commonAssets.m_offerTimerTextBottom [i].text = RYUtilities.timeDisplayWithDHMS (remainingDays, true);
					} else {
						m_commonAssets.m_offerTimerTextBottom [i].text = RYUtilities.timeDisplay (remainingDays); 
					}

				} else {

					m_commonAssets.m_offerTimerTextBottom[i].text = "00:00:00";
				}

			}
		}
	}


	/// <summary>
	/// Switches to another offer: tapping the current one does nothing, and an index past the end
	/// of the list is ignored. Any exception during re-initialization is swallowed, which can leave
	/// the screen partly filled.
	/// </summary>
	public void OnClickOfferButton(int offerIndex){
		try{
			if (offerIndex != m_offerIndexToOpen) {
				if (offerIndex <= RYSpecialOfferManagerBundle.SharedInstance ().GetOfferDetailsBundleList ().Count - 1) {
					m_offerIndexToOpen = offerIndex;
					InitializeScreen (RYSpecialOfferManagerBundle.SharedInstance ().GetOfferDetailForIndex (offerIndex));
				}
			}
		}catch{


		}
	}

	/// <summary>
	/// Shows one button per offer, highlights the one at m_offerIndexToOpen with a brighter fill
	/// and timer tint, and dims the others. Positions are set for 1 to 4 offers; with more than
	/// four, the extra buttons keep their scene positions. It also refreshes the thumbnails and
	/// enables the bottom timers.
	/// </summary>
	void SetUpOfferButtons(){
		m_activeOfferCounts = RYSpecialOfferManagerBundle.SharedInstance ().GetOfferDetailsBundleList().Count;

		for (int i = 0; i < m_commonAssets.m_offerButtons.Length; i++) {
			m_commonAssets.m_offerButtons [i].gameObject.SetActive (m_activeOfferCounts > i ? true : false);
			if (i == m_offerIndexToOpen) {
				m_commonAssets.m_offerButtons [i].color = new Color (1f, 1f, 1f, 1f);
				m_commonAssets.m_offerButtonsTimerImage [i].color = new Color (0.972549f, 0.7921569f, 0.40784314f, 1f);
			} else {
				m_commonAssets.m_offerButtons [i].color = new Color (0.58431375f, 0.3764706f, 0.6745098f, 1f);
				m_commonAssets.m_offerButtonsTimerImage [i].color = new Color (0.6313726f, 0.44313726f, 0.03529412f, 1f);
			}
		}

		switch (m_activeOfferCounts) {
		case 1:
			m_commonAssets.m_offerButtons [0].transform.localPosition = new Vector3 (0, -836, 0);
			break;
		case 2:
			m_commonAssets.m_offerButtons [0].transform.localPosition = new Vector3 (-125, -836, 0);
			m_commonAssets.m_offerButtons [1].transform.localPosition = new Vector3 (125, -836, 0);

			break;
		case 3:
			m_commonAssets.m_offerButtons [0].transform.localPosition = new Vector3 (-300, -836, 0);
			m_commonAssets.m_offerButtons [1].transform.localPosition = new Vector3 (0, -836, 0);
			m_commonAssets.m_offerButtons [2].transform.localPosition = new Vector3 (300, -836, 0);
			break;
		case 4:
			m_commonAssets.m_offerButtons [0].transform.localPosition = new Vector3 (-365, -836, 0);
			m_commonAssets.m_offerButtons [1].transform.localPosition = new Vector3 (-125, -836, 0);
			m_commonAssets.m_offerButtons [2].transform.localPosition = new Vector3 (125, -836, 0);
			m_commonAssets.m_offerButtons [3].transform.localPosition = new Vector3 (365, -836, 0);
			break;

		}

		SetUpOfferSpineBottem ();
		m_shouldStartOfferTimerBottem = true;
	}

	/// <summary>
	/// Picks a thumbnail per offer slot: a melon spine for combos, a chef sprite for chef offers,
	/// the seasonal chef spine for seasonal offers, and a BOB spine for the rest. BOB and melon
	/// spines get their animation only the first time a slot is seen and are afterwards only frozen
	/// or unfrozen, so only the selected offer animates.
	/// </summary>
	void SetUpOfferSpineBottem(){
		RYSpecialOfferManagerBundle.OFFER_DETAILS mDetails;
		for(int i = 0; i < m_activeOfferCounts; i++)
		{
			//default
			mDetails = RYSpecialOfferManagerBundle.SharedInstance().GetOfferDetailForIndex(i);
			if (mDetails.mOfferType == RYSpecialOfferManagerBundle.OfferType.eCombos) {
				m_commonAssets.m_specialOfferBOBSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferMelonSpineBottem [i].gameObject.SetActive (true);	
				m_commonAssets.m_chefImageBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].gameObject.SetActive(false);


				// The assigned flag is kept per slot index, so a slot keeps its first animation
				// and skin even if the offer at that index changes later.
				if (m_isBottemSPineAssigned [i] == false) {
					string animationHash = "offer_pack_01";
					string spineName = "watermelon";

				   // Small combo offers use the watermelon skin; every other size uses pineapple
				   // with the second pack animation.
				   switch(mDetails.mAdvancedOfferType){
					case RYSpecialOfferManagerBundle.AdvancedOfferType.eSmallOffer:
						spineName = "watermelon";
						animationHash = "offer_pack_01";
						break;
					default:
						spineName = "pineapple";
						animationHash = "offer_pack_02";
						break;
					}

					m_commonAssets.m_specialOfferMelonSpineBottem[i].AssignSpecialOfferUIProperties ();
					m_commonAssets.m_specialOfferMelonSpineBottem[i].PlayAnimation (animationHash, spineName, null);
					if(m_offerIndexToOpen != i){
						// Non-selected thumbnails are frozen through WaitForFreez, half a second
						// after the animation starts, so they stop on a pose from that point
						// instead of the first frame.
						StartCoroutine (WaitForFreez (m_commonAssets.m_specialOfferMelonSpineBottem [i].GetComponent<SkeletonGraphic>(),true));
					}else{
						StartCoroutine (WaitForFreez (m_commonAssets.m_specialOfferMelonSpineBottem [i].GetComponent<SkeletonGraphic>(),false));
					}

					m_isBottemSPineAssigned [i] = true;
				} else {
					if (m_offerIndexToOpen != i) {
						m_commonAssets.m_specialOfferMelonSpineBottem [i].GetComponent<SkeletonGraphic> ().freeze = true;
					} else {
						m_commonAssets.m_specialOfferMelonSpineBottem [i].GetComponent<SkeletonGraphic> ().freeze = false;
					}
				}
			}else if (mDetails.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters) {
				m_commonAssets.m_specialOfferBOBSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferMelonSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_chefImageBottem [i].gameObject.SetActive (true);	
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].gameObject.SetActive(false);

				m_commonAssets.m_chefImageBottem [i].sprite = RYCellDisplayManager.SharedInstance().getCharacterSprite(mDetails.mChef_id,1);

			}else if (mDetails.mOfferType == RYSpecialOfferManagerBundle.OfferType.eSeasonalChef) {
				m_commonAssets.m_specialOfferBOBSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferMelonSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_chefImageBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].gameObject.SetActive(true);

				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].GetComponent<SkeletonGraphic> ().freeze = false;
				// Seasonal chef thumbnails are reassigned and replayed on every call, and they are
				// never frozen.
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].AssignUISpineProperties(m_ElfChefOfferSkelitonDataAssets,string.Empty);
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].PlayAnimation("elf_chef_offer",null);

			}else {

				m_commonAssets.m_specialOfferBOBSpineBottem [i].gameObject.SetActive (true);	
				m_commonAssets.m_specialOfferMelonSpineBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_chefImageBottem [i].gameObject.SetActive (false);	
				m_commonAssets.m_specialOfferSeasonalChefSpineBottem[i].gameObject.SetActive(false);



				if (m_isBottemSPineAssigned [i] == false) {
					string animationHash = "offer_01";
					// An AdvancedOfferType outside small, medium and large keeps "offer_01".
					switch (mDetails.mAdvancedOfferType) {
					case RYSpecialOfferManagerBundle.AdvancedOfferType.eSmallOffer:
						animationHash = "offer_01";
						break;
					case RYSpecialOfferManagerBundle.AdvancedOfferType.eMediumOffer:
						animationHash = "offer_02";
						break;
					case RYSpecialOfferManagerBundle.AdvancedOfferType.eLargeOffer:
						animationHash = "offer_03";
						break;
					}



					string effectName = "star";
					// The skin follows the currency type; any other type reaching this branch
					// keeps "star".
					switch (mDetails.mOfferType) {
					case RYSpecialOfferManagerBundle.OfferType.eStarPack:
					case RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters:
						effectName = "star";
						break;
					case RYSpecialOfferManagerBundle.OfferType.eGoldBars:
					case RYSpecialOfferManagerBundle.OfferType.eGoldPackWithBoosters:
						effectName = "gold";
						break;
					}
					m_commonAssets.m_specialOfferBOBSpineBottem[i].AssignSpecialOfferUIProperties ();
					m_commonAssets.m_specialOfferBOBSpineBottem[i].PlayAnimation (animationHash, effectName, null);
					if(m_offerIndexToOpen != i){
						StartCoroutine (WaitForFreez (m_commonAssets.m_specialOfferBOBSpineBottem [i].GetComponent<SkeletonGraphic>(),true));
					}else{
						StartCoroutine (WaitForFreez (m_commonAssets.m_specialOfferBOBSpineBottem [i].GetComponent<SkeletonGraphic>(),false));
					}

					m_isBottemSPineAssigned [i] = true;
				} else {
					if (m_offerIndexToOpen != i) {
						m_commonAssets.m_specialOfferBOBSpineBottem [i].GetComponent<SkeletonGraphic> ().freeze = true;
					} else {
						m_commonAssets.m_specialOfferBOBSpineBottem [i].GetComponent<SkeletonGraphic> ().freeze = false;
					}
				}
			}
		}

	}


	/// <summary>
	/// Sets the freeze flag after a half-second wait; if the same thumbnail is toggled directly
	/// before the wait ends, this coroutine still overwrites that value when it fires.
	/// </summary>
	IEnumerator WaitForFreez(SkeletonGraphic graphicsSkeliton, bool freezStatues){
		yield return new WaitForSeconds (0.5f);
		graphicsSkeliton.freeze = freezStatues;

	}


	/// <summary>
	/// Starts a purchase of the current offer. Taps are ignored while the in-app manager is busy,
	/// after a success, or during the connectivity check. Online, it builds the credit dictionary
	/// and calls BuyOfferPack; offline, it closes the screen and shows the no-network dialogue.
	/// </summary>
	public void OnClickBuyNowButton()
	{
		try{
		RYUtilities.LogText("Special offer BuyNow : ");
		if (RYInAppManager.SharedInstance().isIAPManagerBusy() || m_purchased || m_networkCheckInProgress )
		{
				return;
		}
		RYSoundManager.SharedInstance ().PlaySFX (AudioClips.sx_ui_default_tap_01, false, 0, 1, 1);
		EnableLoading(true);
		EnableBobLoadingAnimation(true);
		m_buyButtonContent.SetActive(false);
		// Set before the coroutine starts so a second tap during the connectivity check is
		// rejected.
		m_networkCheckInProgress = true;
		StartCoroutine (RYServerInterface.SharedInstance ().CheckForInternet (delegate(bool isInternetAvailable) {
			m_networkCheckInProgress = false;
			if (isInternetAvailable) {
				// The payload passed to BuyOfferPack maps the store ID to the item dictionary:
				// booster codes first, then "gold", "stars" and, for chef offers, "chef" with the
				// chef ID.
				Dictionary<string ,object> completeItemDecn = new Dictionary<string, object>();
				Dictionary<string, object> itemsDecn = GetBoosterItemsToBeCredited();
				if(goldCounts > 0 ){
					itemsDecn.Add("gold",goldCounts);
				}
				if(starCounts > 0 ){
					itemsDecn.Add("stars",starCounts);
				}
				if (m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters || m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eSeasonalChef) {
					itemsDecn.Add("chef",m_currentOfferDetail.mChef_id);
				}
				completeItemDecn.Add (m_storeSpecificID,itemsDecn);

				// The price passed is the local file price, not the store price shown on screen.
				RYInAppManager.SharedInstance ().BuyOfferPack (m_storeSpecificID, m_offerAnalyticsName, m_localfilePrice, completeItemDecn, delegate(bool isPurchaseDone, string msg) {
					// Loading and the buy content are cleared on both success and failure, so a
					// failed purchase can be retried.
					RYConfigManager.SharedInstance ().InappCreditItemsSaveToFile ();
					EnableLoading (false);
					EnableBobLoadingAnimation (false);
					m_buyButtonContent.SetActive (true);
					if (isPurchaseDone) {
						// Add purchase event function when this screen open from easy level
						RYRalveVioEventManager.SharedInstance ().CheckForEasyLevelOnIAP ();
						RYUtilities.LogText ("RemyReciept : " + msg);
						try{
							RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy (UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen> ().HideSpecialOfferIcon ();
						}catch{

							//map is null
						}
						// Balances are raised by the counts cached from the last InitializeScreen;
						// the final true argument is passed to every balance and booster setter
						// here.
						RYUserConfigManager.SharedInstance().SetUserBalance (CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance (CurrencyType.eGoldBars) + goldCounts,true);
						RYUserConfigManager.SharedInstance().SetUserBalance (CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance (CurrencyType.eStars) + starCounts,true);
						if (m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters || m_currentOfferDetail.mOfferType == RYSpecialOfferManagerBundle.OfferType.eSeasonalChef) {
							// The chef is recorded as bought at the level after the last one in
							// LevelProgress, for example level 13 after 12 completed levels.
							RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel(m_currentOfferDetail.mChef_id, RYUserConfigManager.SharedInstance().LevelProgress.Count + 1,"ralvevio_special_offer_ui",SpecialChefPurchaseLocation.eRalvevioOffer);
							RYSpecialOfferManagerBundle.SharedInstance().CHEF_ID_BUNDLE_PURCHASED_LAST = m_currentOfferDetail.mChef_id;
							RYSpecialOfferManagerBundle.SharedInstance().IS_CHEF_BUNDLE_PURCHASED_LAST = true;


						}
						RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount (VirtualPurchaseItems.eSwapper, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount (VirtualPurchaseItems.eSwapper) + swaperCount,true);
						// The picker tally is credited as eSmasher and the magic-bowl tally as
						// eMagicWand.
						RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount (VirtualPurchaseItems.eSmasher, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount (VirtualPurchaseItems.eSmasher)+ pickerCount,true);
						RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount (VirtualPurchaseItems.eColorBomb, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount (VirtualPurchaseItems.eColorBomb) + cbCount,true);
						RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount (VirtualPurchaseItems.eMagicWand, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount (VirtualPurchaseItems.eMagicWand) + MagicCount,true);
						if (unlimitedDuration > 0) {
							RYUnlimitedLivesManager.SharedInstance ().AddUnlimitedLives (unlimitedDuration, false);
						}
						// Set before OnBackButtonClick so any further Buy tap is rejected even if
						// closing is delayed.
						m_purchased = true;

						DisplayPurchaseSuccessDialogue ();
						m_updateTimer = false;
						m_shouldStartOfferTimerBottem = false;
						// Closes the screen; this is skipped if the in-app manager still reports
						// busy, since OnBackButtonClick returns early in that case.
						OnBackButtonClick ();

						// A running purchase count and a running total of local prices are kept in
						// PlayerPrefs alongside the user-config total spend.
						int Apsalar_IAP_Count = PlayerPrefs.GetInt ("Apsalar_IAP_Count", 0);
						Apsalar_IAP_Count++;
						PlayerPrefs.SetInt ("Apsalar_IAP_Count", Apsalar_IAP_Count);
						float Apsalar_IAP_Cost = m_localfilePrice;
						Apsalar_IAP_Cost += PlayerPrefs.GetFloat ("Apsalar_IAP_Total_Cost", 0.0f);
						PlayerPrefs.SetFloat ("Apsalar_IAP_Total_Cost", Apsalar_IAP_Cost);
						updateSpend (m_localfilePrice);

						RYRalveVioEventManager.SharedInstance ().SendInAppEvent (m_offerAnalyticsName, m_storeSpecificID, m_localfilePrice);
						RYRalveVioEventManager.SharedInstance ().OfferPurchased (m_campaignID);

						RYAnalyticsEventManager.SharedInstance ().OfferPackPurchaseDoneEvents (m_offerAnalyticsName, m_storeSpecificID,m_localfilePrice,goldCounts,starCounts);

						RYSpecialOfferManagerBundle.SharedInstance ().OfferPurchased (m_campaignID);
						RYUserConfigManager.SharedInstance ().IN_APP_PURCHASE = true;
						RYAnalyticsEventManager.SharedInstance ().PurchaseEvent (true, m_offerAnalyticsName, m_storeSpecificID, msg);
						AnalyticsBoosterSourceEvent ();
					} else {
						RYAnalyticsEventManager.SharedInstance ().PurchaseEvent (false, m_offerAnalyticsName, m_storeSpecificID, msg);
						DisplayPurchaseFailedDialogue ();
					}
				},m_currentOfferDetail.mCompaignID,m_currentOfferDetail.mOfferType);

			} else {
				// Closes the screen before showing the no-network dialogue.
				OnBackButtonClick();
				DisplayNoNetworkDialogue ();
			}
		}));
		}catch{
			

		}
	}

	/// <summary>
	/// Builds the booster part of the purchase payload with short codes, adding only tallies above
	/// zero; unlimited lives are sent as the value already multiplied by 60.
	/// </summary>
	Dictionary<string,object> GetBoosterItemsToBeCredited(){
		Dictionary<string, object> itemsDecn = new Dictionary<string, object> ();
		if (swaperCount > 0) {
			itemsDecn.Add ("sw", swaperCount);
		}
		if (pickerCount > 0) {
			itemsDecn.Add ("pi", pickerCount);
		}
		if (cbCount > 0) {
			itemsDecn.Add ("cb", cbCount);
		}
		if (MagicCount > 0) {
			itemsDecn.Add ("mw", MagicCount);
		}
		if (unlimitedDuration > 0) {
			itemsDecn.Add ("ul", unlimitedDuration);
		}
		return itemsDecn;
	}

	/// <summary>
	/// Reports booster sources under the name chosen by the offer type; unlimited lives are not
	/// included, and nothing is sent when no booster tally is positive.
	/// </summary>
	void AnalyticsBoosterSourceEvent(){
		Dictionary<VirtualPurchaseItems,int>itemDictUI = new Dictionary<VirtualPurchaseItems, int> ();
		if (swaperCount > 0) {
			itemDictUI.Add (VirtualPurchaseItems.eSwapper,swaperCount);
		};
		if (cbCount> 0) {
			itemDictUI.Add (VirtualPurchaseItems.eColorBomb,cbCount);
		};if (pickerCount> 0) {
			itemDictUI.Add (VirtualPurchaseItems.eSmasher,pickerCount);
		};if (MagicCount> 0) {
			itemDictUI.Add (VirtualPurchaseItems.eMagicWand,MagicCount);
		};
		if (itemDictUI.Count > 0) {
			RYAnalyticsEventManager.SharedInstance ().BoosterSources (m_analyticsNameForBoosterSource, itemDictUI);
		}
	}

	/// <summary>
	/// Shows the shared simple dialogue with the no-network alert type and localization keys.
	/// </summary>
	void DisplayNoNetworkDialogue()
	{
		var userInterfaceData = new Dictionary<String, System.Object>();
		userInterfaceData["alert_type"] = SimpleAlertTypes.eNoNetwork;
		userInterfaceData["title"] = "no_network_title";
		userInterfaceData["desc"] = "no_network_desc";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userInterfaceData);
	}

	void DisplayPurchaseFailedDialogue()
	{
		var userInterfaceData = new Dictionary<String, System.Object>();
		userInterfaceData["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
		userInterfaceData["title"] = "purchase_failed";
		userInterfaceData["desc"] = "purchase_failed_desc";
		userInterfaceData["bob_animation_name"] = "sad";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userInterfaceData);
	}

	/// <summary>
	/// Success dialogue: the description key was chosen per offer type in InitializeScreen. Reward
	/// dictionaries are added for chef and currency-with-boosters offers, and chef offers also pass
	/// the chef ID, while gold and star images and counts are always included.
	/// </summary>
	void DisplayPurchaseSuccessDialogue()
	{
		var userInterfaceData = new Dictionary<String, System.Object>();
		userInterfaceData["alert_type"] = SimpleAlertTypes.eCommonIAPSuccessDialogue;
		userInterfaceData["title"] = "purchase_success";
		userInterfaceData["desc"] =  m_purchaseSucessDesc;
		userInterfaceData["bob_animation_name"] = "encouraging";
		switch(m_currentOfferDetail.mOfferType){
		case RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters:
			userInterfaceData["combo_items_decn"] = m_currentOfferDetail.mRewards;
			userInterfaceData["chefIdOfPurchase"] = m_currentOfferDetail.mChef_id;
			break;
		case RYSpecialOfferManagerBundle.OfferType.eSeasonalChef:
			userInterfaceData["chefIdOfPurchase"] = m_currentOfferDetail.mChef_id;
			break;
		case RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters:
		case RYSpecialOfferManagerBundle.OfferType.eGoldPackWithBoosters:
			userInterfaceData["combo_items_decn"] = m_currentOfferDetail.mRewards;
			break;

		}
		userInterfaceData["purchased_item_star"] = m_boosterPannelStarImage;
		userInterfaceData["purchased_item_gold"] = m_boosterPannelGoldImage;
		userInterfaceData["iapItemCount_star"] = starCounts;
		userInterfaceData["iapItemCount_gold"] = goldCounts;
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userInterfaceData);
	}



	/// <summary>
	/// Adds the given amount to the user's stored total spend.
	/// </summary>
	void updateSpend(float val){
		float totalSpend = RYUserConfigManager.SharedInstance ().getTotalSpendByUser ();
		totalSpend += val;
		RYUserConfigManager.SharedInstance ().setTotalSpendByUser (totalSpend);
	}

	/// <summary>
	/// Shows or hides the spinner. Existing tweens are killed first so repeated enables do not
	/// stack rotations; when enabled, it spins a relative -360 degrees per second and loops forever
	/// until the next call kills it.
	/// </summary>
	void EnableLoading(bool enable)
	{
		m_commonAssets.m_loadingImage.SetActive(enable);
		m_commonAssets.m_loadingImage.transform.DOKill(false);
		if (enable) {
			m_commonAssets.m_loadingImage.transform.DORotate(new Vector3(0f, 0f, -360), 1f).SetRelative(true).SetLoops(-1);
		}
	}

	/// <summary>
	/// Shows the tint and the loading spine together; the spine's animation is reassigned each time
	/// it is shown, using the values InitializeScreen last set.
	/// </summary>
	public void EnableBobLoadingAnimation(bool val) {
		m_commonAssets.m_LoadingTintObj.SetActive (val);
		m_commonAssets.m_specialOfferBOBSpine.gameObject.SetActive(val);
		if(val){
			SetUpSpecialOfferSpine ();
		}
	}
	void SetUpSpecialOfferSpine(){
		m_commonAssets.m_specialOfferBOBSpine.AssignSpecialOfferUIProperties ();
		m_commonAssets.m_specialOfferBOBSpine.PlayAnimation (m_animationName, m_spineName, null);
	}

	/// <summary>
	/// Recovers the pre-discount price from a discounted one: price / (1 - percentage / 100).
	/// Worked example: 25% off at 3.00 gives 3 * 100 / 75 = 4.00.
	/// </summary>
	float GetPercentOfPrice(float percentage,float price){
		return price * 100 / (100-percentage);
	}

	/// <summary>
	/// Formats a span using only its two largest non-zero units, for example 1 day 5 hours as
	/// "1D:05H" and 12 days 3 hours as "12D:03H". The leading unit gets two digits once it reaches
	/// 10, and a span under one second yields an empty string.
	/// </summary>
	string timeDisplay(TimeSpan span)
	{
		string time;
		if (span.TotalDays >= 1)
		{
			if (span.TotalDays >= 10) {
				time = "{0:00}D:{1:00}H";
			} else {
				time = "{0:0}D:{1:00}H";
			}
			time = string.Format(time, span.Days, span.Hours);
		}
		else if (span.TotalHours >= 1)
		{
			if (span.TotalHours >= 10) {
				time = "{0:00}H:{1:00}M";
			} else {
				time = "{0:0}H:{1:00}M";
			}
			time = string.Format(time, span.Hours, span.Minutes);
		}
		else if (span.TotalMinutes >= 1)
		{
			if (span.TotalMinutes >= 10) {
				time = "{0:00}M:{1:00}S";
			} else {
				time = "{0:0}M:{1:00}S";
			}
			time = string.Format(time, span.Minutes, span.Seconds);
		}
		else if (span.TotalSeconds >= 1)
		{
			if (span.TotalSeconds >= 10) {
				time = "{0:00}S";
			} else {
				time = "{0:0}S";
			}
			time = string.Format(time, span.Seconds);
		}
		else
		{
			time = "";
		}
		return time;
	}
}
