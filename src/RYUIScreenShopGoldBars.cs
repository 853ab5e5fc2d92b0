/*
 * Builds the gold-bar shop screen. On Start it asks the in-app detail manager for plain and combo
 * gold-bar products and the special-offer manager for shop offers, then clones one cell prefab per
 * entry under the scrollable panel, in an order set by two config flags. The balance label is
 * refreshed when the entry animation starts, and the balance is cached as an int. That cached
 * value is where the count-up tween starts when a purchase-success dialogue closes. UpdateDetails
 * records where the screen was opened from, for GetLocationForAnalytics, and the back button is
 * ignored while the purchase manager is busy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Remy;
using Remy.UserInterface;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;

public class RYUIScreenShopGoldBars : RYUserInterface
{
	/// <summary>
	/// Prefab cloned for every cell on this screen: plain products, combo packs and special offers
	/// all use it.
	/// </summary>
	[SerializeField]
	private RYUIScreenIAPCells m_goldBarIAPPrefab;
	[SerializeField]
	private ScrollRect m_iapScrollRect;
	[SerializeField]
	private RectTransform m_scrolablePanel;
	[SerializeField]
	private TextMeshProUGUI m_goldBarCount;
	[SerializeField]
	private GameObject m_currencyIcon;
	[SerializeField]
	private ParticleSystem m_purchaseEffect;

	//Spine Loading UI
	[SerializeField]
	private RYSpineUISpecialOfferBOB m_specialOfferBOBSpine;
	[SerializeField]
	private GameObject m_LoadingTintObj;
	//UI Panel
	[SerializeField]
	private Image m_titlePanelImage;
	[SerializeField]
	private Image m_BGPanelImage;
	[SerializeField]
	private Image m_topGoldPanelImage;
	[Header("InApp Gold Sprites")]
	public Sprite[] m_iapGoldSprites;
	/// <summary>
	/// Only index 0 is ever read, so every combo cell gets the first sprite.
	/// </summary>
	public Sprite[] m_iapComboGoldSprites;

	// Localization_Text
	[Header("Localization_Text")]
	[SerializeField]
	private TextMeshProUGUI m_titleText;
	[SerializeField]
	private TextMeshProUGUI m_titleText1;

	private List<int> mInAppDetails;
	private List<int> mInAppComboDetails;
	private List<object> m_offerDetailsList;
	/// <summary>
	/// Overwritten for each combo cell in Start, so afterwards it holds the boosters of the last
	/// combo pack created.
	/// </summary>
	private Dictionary<string, object> mComboPackBoosters = new Dictionary<string, object>();
	/// <summary>
	/// Plain plus combo product count, used only to decide whether scrolling is enabled.
	/// </summary>
	private int m_totalGoldBarIAP;
	/// <summary>
	/// Last balance written by UpdateGoldCurrency. The purchase tween counts up from this value, so
	/// it must be set before a purchase dialogue closes.
	/// </summary>
	private int m_totalGoldBarCount;
	/// <summary>
	/// Filled in step with m_iapRalvevioCellList, so the offer at index n belongs to the cell at
	/// index n.
	/// </summary>
	private List<RYSpecialOfferManagerBundle.OFFER_DETAILS> ralvevioSelectedOffers = new List<RYSpecialOfferManagerBundle.OFFER_DETAILS>();
	private List<RYUIScreenIAPCells> m_iapCellList = new List<RYUIScreenIAPCells>();
	private List<RYUIScreenIAPCells> m_iapComboCellList = new List<RYUIScreenIAPCells>();
	private List<RYUIScreenIAPCells> m_iapRalvevioCellList = new List<RYUIScreenIAPCells>();
	private string m_analyticsLocation;
	/// <summary>
	/// True when a GameScene interface in the hierarchy carries RYGamePlayScreen;
	/// chef-with-boosters offers are then left out of the list.
	/// </summary>
	private bool m_hideChefOfferScreen;
	// Initialization
	void Start()
	{
		int tempIAPCount = 0;
		m_hideChefOfferScreen = false;

		mInAppDetails = RYInAppDetailManager.SharedInstance().GetAllProductsOfCurrencyType(CurrencyType.eGoldBars);
		mInAppComboDetails = RYInAppDetailManager.SharedInstance().GetAllComboProductsOfCurrencyType(CurrencyType.eGoldBars);
		m_totalGoldBarIAP = mInAppDetails.Count + mInAppComboDetails.Count;

		// Read with a default of 0. Any positive value, when IsSameIAPOrder is false, reverses
		// which sprite each plain product gets.
		int iAPCount = PlayerPrefs.GetInt("Apsalar_IAP_Count",0);

		// Starting elasticity; OnClickScrolRect lowers it to 0.1.
		m_iapScrollRect.elasticity = 0.5f;
		List<RYSpecialOfferManagerBundle.OFFER_DETAILS> tempSpecialOfferList = RYSpecialOfferManagerBundle.SharedInstance().GetAllAvailableOffersForShopScreen();

		RYUserInterface levelSelectionScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene);
		if (levelSelectionScreen != null)
		{
			RYGamePlayScreen levelSelectionScript = levelSelectionScreen.GetComponent<RYGamePlayScreen>();
			if (levelSelectionScript != null)
			{
				m_hideChefOfferScreen = true;
			}
		}

		// Scrolling is on when there is any combo pack, more than five products, or any offer. The
		// offer count is taken before filtering, so offers that are skipped later still enable it.
		// Example: 4 plain, 0 combo and 0 offers gives 4, not above 5, so the list stays fixed.
		if (mInAppComboDetails.Count>0 || m_totalGoldBarIAP > 5 || tempSpecialOfferList.Count>0)
		{
			m_iapScrollRect.enabled = true;
		}
		else
		{
			m_iapScrollRect.enabled = false;
		}

		// SetParent appends each clone as the panel's last child, so creation order is display
		// order. Offers come first if this flag is set, then combo packs if their flag is set,
		// then plain products, then whichever of the two was not placed first.
		if (RYConfigManager.SharedInstance().IsRalvevioOfferAppendFirstIAPScreen() == true)
		{
			tempIAPCount = tempSpecialOfferList.Count;
			for(int i=0;i<tempIAPCount;i++)
			{
				// Not Show Star Pack and Start with Boosters offer to NonStars user for now
				if(tempSpecialOfferList[i].mOfferType != RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters 
					&& tempSpecialOfferList[i].mOfferType != RYSpecialOfferManagerBundle.OfferType.eGoldBars
				)
				{
					if(m_hideChefOfferScreen == true)
					{
						if (tempSpecialOfferList[i].mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters)
						{
							continue;
						}
					}

					// SetParent keeps the world transform by default, so the local scale is set
					// back to one afterwards to undo the adjustment made for the panel's scale.
					RYUIScreenIAPCells tempIAP = (RYUIScreenIAPCells)UnityEngine.Object.Instantiate(m_goldBarIAPPrefab);
					tempIAP.transform.position = m_scrolablePanel.position;
					tempIAP.transform.SetParent(m_scrolablePanel);
					tempIAP.transform.localScale = Vector3.one;
					m_iapRalvevioCellList.Add(tempIAP);
					ralvevioSelectedOffers.Add(tempSpecialOfferList[i]);
					tempIAP.InitializeRalvevioCells(tempSpecialOfferList[i]);
				}
			}
		}
		if(RYConfigManager.SharedInstance().ISBundleOfferAppendFirstIAPScreen() == true)
		{
			tempIAPCount = mInAppComboDetails.Count;
			for(int i=0;i<tempIAPCount;i++)
			{
				RYUIScreenIAPCells tempIAP = (RYUIScreenIAPCells)UnityEngine.Object.Instantiate(m_goldBarIAPPrefab);
				tempIAP.transform.position = m_scrolablePanel.position;
				tempIAP.transform.SetParent(m_scrolablePanel);
				tempIAP.transform.localScale = Vector3.one;
				m_iapComboCellList.Add(tempIAP);
				mComboPackBoosters = RYInAppDetailManager.SharedInstance().GetBoostersFromComboPack(CurrencyType.eGoldBars, mInAppComboDetails[i]);
				// Mathf.Clamp(i,0,0) is always 0. The boosters fetched just above are passed along
				// with the eCombo cell type.
				tempIAP.InitializeIAPCells(i,mInAppComboDetails[i],CurrencyType.eGoldBars, m_iapComboGoldSprites[Mathf.Clamp(i,0,0)],IAPCellType.eCombo,mComboPackBoosters);
			}

		}


		tempIAPCount = mInAppDetails.Count;

		// Instantiate the IAP cells for each in app prodcut
		for(int i=0;i<tempIAPCount;i++)
		{
			RYUIScreenIAPCells tempIAP = (RYUIScreenIAPCells)UnityEngine.Object.Instantiate(m_goldBarIAPPrefab);
			tempIAP.transform.position = m_scrolablePanel.position;
			tempIAP.transform.SetParent(m_scrolablePanel);
			tempIAP.transform.localScale = Vector3.one;
			m_iapCellList.Add(tempIAP);
			// Example with a positive count and IsSameIAPOrder false: product 0 gets sprite 5,
			// product 2 gets sprite 3, and products 5 and beyond all get sprite 0.
			if(iAPCount>0 && !RYConfigManager.SharedInstance().IsSameIAPOrder())
			{
				tempIAP.InitializeIAPCells(i,mInAppDetails[i],CurrencyType.eGoldBars,m_iapGoldSprites[5-Mathf.Clamp(i,0,5)],IAPCellType.eNormal,null);
			}
			else
			{
				// Default order: product i gets sprite i, and products past index 5 all reuse
				// sprite 5.
				tempIAP.InitializeIAPCells(i,mInAppDetails[i],CurrencyType.eGoldBars,m_iapGoldSprites[Mathf.Clamp(i,0,5)],IAPCellType.eNormal,null);	
			}
		}

		// Offers are placed here, after the plain products, only when they were not placed first;
		// the type filter is the same as above.
		if(RYConfigManager.SharedInstance().IsRalvevioOfferAppendFirstIAPScreen() == false)
		{
			tempIAPCount = tempSpecialOfferList.Count;
			for(int i=0;i<tempIAPCount;i++)
			{
				// Not Show Star Pack and Start with Boosters offer to NonStars user for now
				if(tempSpecialOfferList[i].mOfferType != RYSpecialOfferManagerBundle.OfferType.eStarPackWithBoosters 
					&& tempSpecialOfferList[i].mOfferType != RYSpecialOfferManagerBundle.OfferType.eGoldBars
				)
				{
					if(m_hideChefOfferScreen == true)
					{
						if (tempSpecialOfferList[i].mOfferType == RYSpecialOfferManagerBundle.OfferType.eChefWithBoosters)
						{
							continue;
						}
					}
					RYUIScreenIAPCells tempIAP = (RYUIScreenIAPCells)UnityEngine.Object.Instantiate(m_goldBarIAPPrefab);
					tempIAP.transform.position = m_scrolablePanel.position;
					tempIAP.transform.SetParent(m_scrolablePanel);
					tempIAP.transform.localScale = Vector3.one;
					m_iapRalvevioCellList.Add(tempIAP);
					ralvevioSelectedOffers.Add(tempSpecialOfferList[i]);
					tempIAP.InitializeRalvevioCells(tempSpecialOfferList[i]);
				}

			}

		}

		// Combo packs go last when their flag did not place them first.
		if(RYConfigManager.SharedInstance().ISBundleOfferAppendFirstIAPScreen() == false)
		{
			tempIAPCount = mInAppComboDetails.Count;
			for(int i=0;i<tempIAPCount;i++)
			{
				RYUIScreenIAPCells tempIAP = (RYUIScreenIAPCells)UnityEngine.Object.Instantiate(m_goldBarIAPPrefab);
				tempIAP.transform.position = m_scrolablePanel.position;
				tempIAP.transform.SetParent(m_scrolablePanel);
				tempIAP.transform.localScale = Vector3.one;
				m_iapComboCellList.Add(tempIAP);
				mComboPackBoosters = RYInAppDetailManager.SharedInstance().GetBoostersFromComboPack(CurrencyType.eGoldBars, mInAppComboDetails[i]);
				tempIAP.InitializeIAPCells(i,mInAppComboDetails[i],CurrencyType.eGoldBars, m_iapComboGoldSprites[Mathf.Clamp(i,0,0)],IAPCellType.eCombo,mComboPackBoosters);
			}

		}

		// Sets the content's starting offset once all cells are added.
		m_scrolablePanel.localPosition = new Vector3(0f, -100f, 0f);
	}

	public void OnClickScrolRect()
	{
		m_iapScrollRect.elasticity = 0.1f;
	}
	// Enable the script
	void OnEnable()
	{
		// Removing before adding keeps a single subscription when the screen is enabled more than
		// once.
		GameEventManager.Instance.EventOnSimpleDialogueClose -= OnSimplerDIalogurClose;
		GameEventManager.Instance.EventOnSimpleDialogueClose += OnSimplerDIalogurClose;
	}
	// Disable the script
	void OnDisable()
	{
		// Unsubscribing means a disabled screen does not react to dialogue closes.
		GameEventManager.Instance.EventOnSimpleDialogueClose -= OnSimplerDIalogurClose;
	}

	// Update Gold Currency
	private void UpdateGoldCurrency()
	{
		long tempGoldCount = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
		if (m_goldBarCount != null)
		{
			// "n0" gives group separators and no decimals, using the current culture.
			m_goldBarCount.text = tempGoldCount.ToString("n0");
		}
		// Convert.ToInt32 throws OverflowException for a balance above int.MaxValue. This cached
		// value is where the next purchase tween starts.
		m_totalGoldBarCount = Convert.ToInt32(tempGoldCount);
	}

	// Initialize UI Screen and gold count
	private void InitializeScreen()
	{
		//Set Localization text for Title
		RYLocalizationManager.SharedInstance().SetTextMat(m_titleText, FontMatType.eTitleMat);
		m_titlePanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUITitlePanlelSprite();
		m_BGPanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUIBGPanelSprite();
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("shop");
		m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("shop");
		// Hides the loading tint and spine on every entry, then refreshes the balance and its
		// cache.
		EnableBobLoadingAnimation(false);
		UpdateGoldCurrency();
	}

	public override void OnDialogueEntryAnimationStarted ()
	{
		// Runs before the base entry handling, so the title, panels and balance are set when the
		// animation starts.
		InitializeScreen();
		base.OnDialogueEntryAnimationStarted ();
	}

	public override void OnBackButtonClick()
	{
		// While a purchase is in progress the back button does nothing, so the screen cannot close
		// mid-purchase.
		if(RYInAppManager.SharedInstance().isIAPManagerBusy())
		{
			return;
		}
		// Passes this screen's state with a neutral status as close data before the base class
		// closes the screen.
		UserInterfaceCommunicationData tempData = new UserInterfaceCommunicationData(UI_STATE,AlertStatus.eNuetral);
		SetPopUpCloseCallbackData(tempData);
		base.OnBackButtonClick();
	}

	// Simple Dialogue Close Callback 
	public void OnSimplerDIalogurClose(int alertType)
	{
		// Only the ePurchaseSuccessGoldOfferBar popup starts the effect; other alert types are
		// ignored.
		if(alertType == (int)PopupType.ePurchaseSuccessGoldOfferBar)
		{
			if(m_purchaseEffect != null)
			{
				m_purchaseEffect.Play();
			}
			if(m_currencyIcon != null)
			{
				// Punches the icon's scale by 0.3 on each axis for one second, with 10 vibrations
				// and full elasticity.
				m_currencyIcon.transform.DOPunchScale(new Vector3(0.3f,0.3f,0.3f),1.0f,10,1.0f);
			}
			// Counts the label from the cached balance to the current one over one second.
			// OnComplete then rewrites it with "n0" and refreshes the cache. Example: cached 120
			// and balance 170 shows 120 to 170 as plain numbers, then "170".
			DOVirtual.Float(m_totalGoldBarCount, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars), 1, TweenGoldText).OnComplete(UpdateGoldCurrency);
		}
	}

	// Tween Gold Text
	private void TweenGoldText(float val)
	{
		int goldBarCount = (int)val;
		// Plain integer text without separators while the tween runs; the formatted value is
		// written when it completes.
		m_goldBarCount.text = string.Format("{0}", goldBarCount);
	}

	// Enable bob loading animation
	public void EnableBobLoadingAnimation(bool val)
	{
		m_LoadingTintObj.SetActive(val);
		m_specialOfferBOBSpine.gameObject.SetActive(val);
		// The spine is configured only when shown; hiding just deactivates both objects.
		if (val)
		{
			SetUpSpecialOfferSpine();
		}
	}
	
	// Set Up Bob Loading Spine Animation
	private void SetUpSpecialOfferSpine()
	{
		m_specialOfferBOBSpine.AssignSpecialOfferUIProperties();
		m_specialOfferBOBSpine.PlayAnimation("offer_01","gold");	
	}

	public string GetLocationForAnalytics()
	{
		// Null until UpdateDetails runs, and at least "unknown_location" after that.
		return m_analyticsLocation;
	}

	public override void UpdateDetails (object data)
	{
		base.UpdateDetails(data);
		// This default stays when data is null or not UserInterfaceCommunicationData. The as-cast
		// yields null, reading mSourceState throws, and the empty catch leaves this value.
		m_analyticsLocation = "unknown_location";	
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if (data != null)
			{
				try
				{
					RYUserInterface.UserInterfaceCommunicationData tempData = data as RYUserInterface.UserInterfaceCommunicationData;
					// Example: a source state named X gives "special_event_X" during a special
					// event, and plain "X" otherwise.
					m_analyticsLocation = string.Format("special_event_{0}", tempData.mSourceState.ToString()) ;
				}
				catch
				{

				}
			}	
		}
		else
		{
			if (data != null)
			{
				try
				{
					RYUserInterface.UserInterfaceCommunicationData tempData = data as RYUserInterface.UserInterfaceCommunicationData;
					m_analyticsLocation = string.Format("{0}", tempData.mSourceState.ToString());
				
				}
				catch
				{
					
				}
			}
		}
	}
}
