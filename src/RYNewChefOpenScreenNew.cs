/*
 * Runs the screen shown when a chef is unlocked: an optional comic strip loaded from an asset
 * bundle, then a box-opening reveal of the chef, then an info layout with booster details, sharing
 * and a continue button. UpdateDetails stores the chef id and looks up its bundle and ingredient
 * type, and OnDialogueEntryAnimationStarted then calls InitializeScreen, which resets and fills
 * the UI and either loads the comic strip or goes straight to StartFirstAnimation. The reveal is a
 * chain of DOTween and iTween completion callbacks: StartFirstAnimation, OpenBoxTrigger,
 * ChefOpenCompleate, FinishFirstAnim and OnClickedInfo. Flags such as
 * m_comicStripDisplayAnimationSkip, m_canClickComicStripContinue and mCanAllowContinueOnScreenTap
 * gate taps on the strip, and isChefAnimating keeps chef taps and idle loops from overlapping.
 */
using Remy;
using Remy.UserInterface;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYNewChefOpenScreenNew : RYUserInterface
{
	[SerializeField] private RYSpineSpecialEventDustEffect	m_ConfettiSpineLeft;
	[SerializeField] private RYSpineSpecialEventDustEffect	m_ConfettiSpineRight;
	[SerializeField] private TextMeshProUGUI				m_homeButtonText;
	[SerializeField] private RectTransform					m_chefInitialPos;
	[SerializeField] private RectTransform					m_chefTargetPosition;
	[SerializeField] private BoosterPanel					mBoosterObjects;
	[SerializeField] private Image							mPlatform;
	[SerializeField] private Image							mGlowImage;
	[SerializeField] private Image							mMiddleBg;
	[SerializeField] private Image							m_upperBar;
	[SerializeField] private Image							m_seperatorBar;
	[SerializeField] private RestUIHolder					mPanelHolder;
	[SerializeField] private ColorBgs						mPanelBgs;
	[SerializeField] private TextMeshProUGUI				m_ChefNameValue;
	[SerializeField] private GameObject						m_shareButtonLoading;
	[SerializeField] private GameObject						m_shareButtonContents;
	[SerializeField] private RYSpineUISocialGift			m_spineUIShare;
	[SerializeField] private GameObject						m_shareButton;
	[SerializeField] private RYBoxSpineUI					m_BoxSpineUI;
	[SerializeField] private RYChefUI						m_ChangeChefRYChefUi;
	[SerializeField] private GameObject						m_ChefAnimScreen;
	[SerializeField] private GameObject						m_TopPanel;
	[SerializeField] private GameObject						m_MiddlePanel;
	[SerializeField] private Sprite[]						m_BackScreenImg;
	[SerializeField] private RectTransform					m_infoMainObj;	
	[SerializeField] private GameObject 					m_homeButton;
	[SerializeField] private GameObject 					m_ChefButton;
	[SerializeField] private TextMeshProUGUI				m_chefNameText;
	[SerializeField] private ParticleSystem					m_particleConfettiLeft;
	[SerializeField] private ParticleSystem					m_particleConfettiRight;
	[SerializeField] private CanvasGroup					m_chefUnlockPanel;
	[SerializeField] private Image[]                        m_comicStripImageHolder;
	[SerializeField] private Image[]                        m_comicStripCalloutHolder;
	[SerializeField] private TextMeshProUGUI[]              m_comicStripTextHolder;
	[SerializeField] private TextMeshProUGUI[]              m_comicStripBannerTextHolder;
	[SerializeField] private GameObject                     m_comicStripParent;
	[SerializeField] private GameObject						m_comicStripContinueHolder;
	[Header("Localization_Text")]
	[SerializeField] private TextMeshProUGUI				m_shareText;
	[SerializeField] private TextMeshProUGUI				m_powerText;
	[SerializeField] private TextMeshProUGUI				m_cookingSpeedText;
	[SerializeField] private TextMeshProUGUI				m_continueText;
	[SerializeField] private TextMeshProUGUI				m_YouOpenNewChefText;
	[SerializeField] private Image							m_RedGlowBoxImg;
	[SerializeField] private Image							m_YellowGlowBoxImg;
	[SerializeField] private Image							m_RedGlowChefImg;
	[SerializeField] private Image							m_YellowGlowChefImg; 
	[SerializeField] private ParticleSystem					m_particleRay;
	[SerializeField] private ParticleSystem					m_particleStars;
	[SerializeField] private Image							m_AlphaImg;
	[SerializeField] private ScrollRect						m_ScrollRectScript;

	[SerializeField] private GameObject						m_chefHat;
	[SerializeField] private GameObject						m_chefTitle;
	[SerializeField] private GameObject						m_goBackText;
	[SerializeField] private GameObject						m_goBackButton;
	[SerializeField] private RectTransform					m_infoScreen;

	/// <summary>
	/// Set true when LoadComicStrip starts building a strip and cleared when the strip is closed
	/// through OnClickComicStripContinue.
	/// </summary>
	private bool											isComicStripLoad = false;
	/// <summary>
	/// Guards the one-time 50 unit upward shift of the continue holder on notched devices; without
	/// it each re-open would add another 50.
	/// </summary>
	private bool											isNotchOffsetApplied = false;
	private RectTransform									rectTransAlphaLayer;
	/// <summary>
	/// Filled from the data passed to UpdateDetails; -1 only until that call, and every lookup on
	/// this screen keys off it.
	/// </summary>
	private int												mChefId = -1;
	private IngredientsType									mIngredientType;
	/// <summary>
	/// Duration in seconds of the alpha layer slide in startTextAlphaLayerMove; with the 680 unit
	/// travel this is 136 units per second.
	/// </summary>
	private float											layerMoveTime = 5.0f;
	private bool											m_isLoadingEnabled;
	private RYComicStripScriptableObject					m_comicStripObj;
	private RectTransform[]									m_comicStripImageHolderRectTrans;
	private CanvasGroup[]									m_comicStripImageHolderCanvasGroup;
	private RectTransform[]									m_comicStripCalloutHolderRectTrans;
	private RectTransform[]									m_comicStripTextRectTrans;
	private RectTransform[]									m_comicStripBanerRectRectTrans;
	/// <summary>
	/// True once every strip panel is shown and the continue holder is up; cleared when the strip
	/// is closed.
	/// </summary>
	private bool											m_canClickComicStripContinue = false;
	/// <summary>
	/// True while the strip or its continue button is still animating, so a tap cannot continue
	/// mid-animation.
	/// </summary>
	private bool											m_isComicBtnAnimating = false;
	/// <summary>
	/// Once true, every wait in StartComicStripAnimations is skipped and its closing
	/// continue-button block does not run, so whoever sets it must show the button itself.
	/// </summary>
	private bool											m_comicStripDisplayAnimationSkip = false;
	private string 											currentUrl = string.Empty;
	private RemyAssetBundleType								bundleType;
	/// <summary>
	/// Reset to false on each UpdateDetails and set true two seconds after the continue holder
	/// appears, so the tap that finishes a strip cannot also close it.
	/// </summary>
	private bool											mCanAllowContinueOnScreenTap = false;

	public override void UpdateDetails(object data)
	{
		// Removing before adding keeps exactly one subscription per handler even when
		// UpdateDetails runs more than once on the same instance.
		mCanAllowContinueOnScreenTap = false;
		GameEventManager.Instance.EventOnSimpleDialogueShow -= EventOnSimpleDialogueShow;
		GameEventManager.Instance.EventOnSimpleDialogueShow += EventOnSimpleDialogueShow;

		GameEventManager.Instance.EventOnSimpleDialogueClose -= EventOnSimpleDialogueClose;
		GameEventManager.Instance.EventOnSimpleDialogueClose += EventOnSimpleDialogueClose;

		// The chef id arrives boxed as an object and must convert to an int, otherwise Convert
		// throws here.
		mChefId = System.Convert.ToInt32(data);

		// bundleType and mIngredientType are read later by InitializeScreen, so this method has to
		// run before the entry animation starts.
		bundleType = RYAssetBundleManager.SharedInstance().GetAssetBundleForChefId(mChefId);

		mIngredientType = (IngredientsType)System.Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(System.Convert.ToInt32(mChefId), ChefParam.eIngredientType));

		RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map,false, 0f, 0.6f);
	}
	
	private void EventOnSimpleDialogueShow(int alertType)
	{
		// While a simple dialogue is open the ray and star particles stop and the chef canvas
		// drops its own sorting order, which lets the dialogue draw on top.
		m_particleRay.Stop();
		m_particleStars.Stop();
		m_ChangeChefRYChefUi.gameObject.GetComponent<Canvas>().overrideSorting = false;
	}

	private void EventOnSimpleDialogueClose(int alertType)
	{
		StartCoroutine(startAnimAfterDelay());
	}

	IEnumerator startAnimAfterDelay()
	{
		// Waits one second after the dialogue closes, then restores the particles and the chef
		// canvas sorting that EventOnSimpleDialogueShow turned off.
		yield return new WaitForSeconds(1.0f);
		m_particleRay.Play();
		m_particleStars.Play();
		m_ChangeChefRYChefUi.gameObject.GetComponent<Canvas>().overrideSorting = true;
		yield return null;
	}	

    #region Chef_New_Implementation
	private void AssetBundleLoadingProgress(float value)
	{
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		// Builds the whole screen first so the confetti setup, the continue label and the
		// achievement and journal checks act on a filled screen.
		InitializeScreen();
		m_ConfettiSpineLeft.AssignSpineProperties();
		m_ConfettiSpineRight.AssignSpineProperties();
		m_homeButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
		RYAchievementManager.SharedInstance().AchievementCheckForChefUnlockAndEarlyUnlockSpecialChef();

		//JOURNEY ENABLED
		if (RYConfigManager.SharedInstance().IsJournalEnabled())
		{
			RYJournalManager.SharedInstance().CheckNonLevelTask(JournalTaskType.eDiscoverChefs);
		}
		//JOURNEY ENABLED
		base.OnDialogueEntryAnimationStarted();
	}

	public void InitializeScreen()
	{
		// Order matters: elements are reset to hidden or zero scale before strings, colours,
		// values and the platform sprite are assigned, and all of these rely on mChefId and
		// mIngredientType from UpdateDetails.
		ResetScreenElements();
		AssignLocalisationStrings();
		UpdateOtherItems();
		UpdateColorS();
		UpdatePowerValues();
		UpdateChefBaseImg();
		gameObject.SetActive(true);
		m_comicStripParent.SetActive(false);
		// The continue holder starts at zero scale and is scaled to one once the strip has
		// finished showing.
		m_comicStripContinueHolder.transform.localScale = new Vector3(0f, 0f, 0f);
		if (RYUtilities.IsDeviceIPhoneX() && !isNotchOffsetApplied)
		{
			isNotchOffsetApplied = true;
			Vector3 pos = m_comicStripContinueHolder.transform.localPosition;
			pos.y += 50f;
			m_comicStripContinueHolder.transform.localPosition = pos;
		}
		// These positions are absolute, unlike the notch offset above, so re-applying them on
		// every open gives the same layout.
		if(RYUtilities.IsDeviceIPhoneX())
		{
			m_chefHat.transform.localPosition = new Vector2(-450f,-34f);
			m_chefTitle.transform.localPosition = new Vector2(-80f,-57f);
			m_goBackText.transform.localPosition = new Vector2(450f,-90f);
			m_goBackButton.transform.localPosition = new Vector2(450f,0f);
		}
		m_comicStripParent.SetActive(true);
		// An empty path means there is no bundle to fetch, so LoadComicStrip tries the asset
		// directly and falls back to the box animation if it is missing; a path containing "http"
		// takes the download variant with inStream false.
		currentUrl = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(bundleType);
		if (!string.IsNullOrEmpty(currentUrl))
		{
			if (currentUrl.Contains("http"))
			{
				LoadFromAssetBundle(false);
			}
			else
			{
				LoadFromAssetBundle();
			}
		}
		else
		{
			LoadComicStrip();
		}
	}
	/// <summary>
	/// Both branches follow the same steps: if the bundle is not cached at version 25 it is
	/// downloaded, and success loads it and builds the strip while failure hides the strip and
	/// starts the box animation; a cached bundle loads straight away.
	/// </summary>
	private void LoadFromAssetBundle(bool inStream = true)
	{
		currentUrl = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(bundleType);

		if (inStream)
		{
			if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(currentUrl, 25))
			{
                // The only difference from the other branch is the first bool passed to
                // downloadAssetBundles, which is true here and false there.
                RYAssetBundleManager.SharedInstance().downloadAssetBundles(bundleType, 25, currentUrl, null, (resp) => 
                {
					if(resp)
					{
						RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, bundleType, (obj) =>
						{
							LoadComicStrip();
						}, null);
					}
					else
					{
						m_comicStripParent.SetActive(false);
						StartFirstAnimation();
					}
                }, true, false, RemyAssetBundle.eNone);
			}
			else
			{
				RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, bundleType, (obj)=>
				{
					LoadComicStrip();		
				}, null);
			}
		}
		else
		{
			int version = 25;
			if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(currentUrl, version))
			{
				RYAssetBundleManager.SharedInstance().downloadAssetBundles(bundleType, version, currentUrl, null, (resp) =>
				{
					if(resp)
					{
						RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, bundleType, (obj) =>
						{
							LoadComicStrip();
						}, null);
					}
					else
					{
						m_comicStripParent.SetActive(false);
						StartFirstAnimation();
					}
				}, false, false, RemyAssetBundle.eNone);
			}
			else
			{
				RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, bundleType, (obj) =>
				{
					LoadComicStrip();
				}, null);
			}
		}
	}

	/// <summary>
	/// Sets the strip up from the scriptable object named after the chef id: every holder is hidden
	/// and its components cached, then as many holders as the asset describes are placed and filled
	/// before the timed animation coroutine starts.
	/// </summary>
	private void LoadComicStrip()
	{
		try
		{
			isComicStripLoad = true;
			m_continueText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
			m_comicStripDisplayAnimationSkip  = false;
			// The asset key is the chef id as a plain decimal string, for example chef 12 reads
			// the asset "12".
			string assetString = string.Format("{0}", mChefId);
			object tempObj = null;
			tempObj = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(bundleType, assetString);
			// A missing asset skips the strip and goes straight to the box reveal, the same
			// fallback as a failed download.
			if (tempObj == null)
			{
				m_comicStripParent.SetActive(false);
				StartFirstAnimation();
				return;
			}
			else
			{				
				m_comicStripParent.SetActive(true);
				RYAnalyticsEventManager.SharedInstance().ComicStripEvents(string.Format("{0}_{1}", mChefId, "comic_started"));
			}
			int overalCount = m_comicStripImageHolder.Length;
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripImageHolder[i].gameObject.SetActive(false);
			}
			overalCount = m_comicStripCalloutHolder.Length;
			// The text holders are indexed with the callout count, so m_comicStripTextHolder must
			// hold at least as many entries as m_comicStripCalloutHolder.
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripCalloutHolder[i].gameObject.SetActive(false);
				m_comicStripTextHolder[i].gameObject.SetActive(false);
			}

			overalCount = m_comicStripImageHolder.Length;
			m_comicStripImageHolderRectTrans = new RectTransform[overalCount];
			m_comicStripImageHolderCanvasGroup = new CanvasGroup[overalCount];
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripImageHolderRectTrans[i] = m_comicStripImageHolder[i].GetComponent<RectTransform>();
				m_comicStripImageHolderCanvasGroup[i] = m_comicStripImageHolder[i].GetComponent<CanvasGroup>();
				// Panels start fully transparent and are faded in one by one by
				// StartComicStripAnimations.
				m_comicStripImageHolderCanvasGroup[i].alpha = 0f;
			}

			overalCount = m_comicStripCalloutHolder.Length;
			m_comicStripCalloutHolderRectTrans = new RectTransform[overalCount];
			m_comicStripTextRectTrans = new RectTransform[overalCount];
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripCalloutHolderRectTrans[i] = m_comicStripCalloutHolder[i].GetComponent<RectTransform>();
				m_comicStripTextRectTrans[i] = m_comicStripTextHolder[i].GetComponent<RectTransform>();
			}

			overalCount = m_comicStripBannerTextHolder.Length;
			m_comicStripBanerRectRectTrans = new RectTransform[overalCount];
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripBannerTextHolder[i].gameObject.SetActive(false);
				m_comicStripBanerRectRectTrans[i] = m_comicStripBannerTextHolder[i].GetComponent<RectTransform>();
			}
			m_comicStripObj = (RYComicStripScriptableObject)tempObj;
			overalCount = m_comicStripObj.m_comicImagesSprites.Length;
			// The image count comes from the asset, so the asset may not describe more images than
			// there are holders, and its size and position arrays need at least as many entries.
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripImageHolder[i].gameObject.SetActive(true);
				m_comicStripImageHolder[i].sprite = m_comicStripObj.m_comicImagesSprites[i];
				m_comicStripImageHolderRectTrans[i].sizeDelta = m_comicStripObj.m_imageSizeDelta[i];
				m_comicStripImageHolderRectTrans[i].localPosition = m_comicStripObj.m_imageLocalPositions[i];
			}
			overalCount = m_comicStripObj.m_callOutSprites.Length;
			for (int i = 0; i < overalCount; i++)
			{
				m_comicStripCalloutHolderRectTrans[i].localPosition = m_comicStripObj.m_callOutLocalPositions[i];
				m_comicStripCalloutHolderRectTrans[i].sizeDelta = m_comicStripObj.m_callOutSizeDelta[i];
				m_comicStripCalloutHolderRectTrans[i].rotation = Quaternion.Euler(m_comicStripObj.m_callOutRotaion[i]);
				m_comicStripCalloutHolder[i].sprite = m_comicStripObj.m_callOutSprites[i];
				m_comicStripCalloutHolder[i].gameObject.SetActive(true);
				// Callouts are activated at zero scale so the coroutine can pop them in with an
				// OutBack scale tween.
				m_comicStripCalloutHolder[i].transform.localScale = Vector3.zero;
				m_comicStripTextRectTrans[i].localPosition = m_comicStripObj.m_callOutStringPositions[i];
				m_comicStripTextRectTrans[i].sizeDelta = m_comicStripObj.m_callOutStringSizeDelta[i];
			}

			// Banner strings are optional; when absent the banner holders stay hidden from the
			// earlier loop.
			if(m_comicStripObj.m_bannerStrings != null)
			{
				overalCount = m_comicStripObj.m_bannerStrings.Length;
				for (int i = 0; i < overalCount; i++)
				{
					m_comicStripBanerRectRectTrans[i].localPosition = m_comicStripObj.m_bannerStringPositions[i];
					m_comicStripBanerRectRectTrans[i].sizeDelta = m_comicStripObj.m_bannerStringSizeDelta[i];
					m_comicStripBanerRectRectTrans[i].rotation = Quaternion.Euler(m_comicStripObj.m_bannerStringsRotaion[i]);
				}
			}
			StartCoroutine(StartComicStripAnimations());
		}
		catch
		{
			RYUtilities.LogText("Remy : Unity Reporting : RYNewChefOpenScreenNew : LoadComicStrip : NullReferenceException");
		}
	}

    /// <summary>
    /// Shows the strip panel by panel: each panel fades in over one second after 0.5 s, then its
    /// callouts pop in with their text, and the next panel follows after the wait chosen for this
    /// one.
    /// </summary>
    private IEnumerator StartComicStripAnimations()
    {
		float delay = 0.5f;
		float delayValue = 0f;
		float waitSeconds = 0f;
		int callOutIndex = 0;
		float waitTime = 1f;
		int bannerIndex = 0;
		int bannerIndexColor = 0;
		int imgLen = m_comicStripObj.m_comicImagesSprites.Length;
		m_isComicBtnAnimating = true;
		if (!m_comicStripDisplayAnimationSkip)
		{
			yield return new WaitForSeconds(1f);
		}
		if (imgLen > 0)
		{
			
			for (int i = 0; i < imgLen; i++)
			{
				// Banners are consumed in order across panels, so counts of {1, 2} give panel 0
				// banner 0 and panel 1 banners 1 and 2; each banner is reparented onto its panel.
				if (m_comicStripObj.m_banerstringCountInEachStrip != null && m_comicStripObj.m_bannerStrings != null
					&& m_comicStripObj.m_banerstringCountInEachStrip.Length > 0 && m_comicStripObj.m_bannerStrings.Length > 0)
				{

					for(int j = 0; j < m_comicStripObj.m_banerstringCountInEachStrip[i]; j++)
					{
						m_comicStripBanerRectRectTrans[bannerIndex].SetParent(m_comicStripImageHolderRectTrans[i]);
						m_comicStripBannerTextHolder[bannerIndex].gameObject.SetActive(true);
						m_comicStripBannerTextHolder[bannerIndex].text = RYLocalizationManager.SharedInstance().getLocalizedString(m_comicStripObj.m_bannerStrings[bannerIndex]);
						bannerIndex = bannerIndex + 1;
					}
				}

				if (m_comicStripObj.m_banerstringCountInEachStrip != null && m_comicStripObj.m_bannerStringsColor != null
					&& m_comicStripObj.m_banerstringCountInEachStrip.Length > 0 && m_comicStripObj.m_bannerStringsColor.Length > 0)
				{
					for(int j = 0; j < m_comicStripObj.m_banerstringCountInEachStrip[i]; j++)
					{
						m_comicStripBannerTextHolder[bannerIndexColor].color = m_comicStripObj.m_bannerStringsColor[bannerIndexColor];
						bannerIndexColor = bannerIndexColor + 1;
					}
				}
				m_comicStripImageHolderCanvasGroup[i].DOFade(1f, 1f).SetDelay(0.5f);
				waitSeconds = 1f;
				// With no callouts a panel waits m_timeBetweenEachTrip[i], where a missing entry
				// or 0 becomes 1 second.
				if (m_comicStripObj.m_timeBetweenEachTrip != null && m_comicStripObj.m_timeBetweenEachTrip.Length >= (i + 1))
				{
					waitSeconds = m_comicStripObj.m_timeBetweenEachTrip[i];
					if (waitSeconds == 0f)
					{
						waitSeconds = 1f;
					}
				}
				if (m_comicStripObj.m_callOutCountInEachStrip != null)
				{
					// Each callout waits 0.5 s if it is first, otherwise mTimeBetweenEachCallout
					// (0 means 1 s), scales in, shows its text after 0.8 s, then waits 0.2 s or 2
					// s after the last one; for two callouts with a gap of 0 that is
					// 0.5+0.8+0.2+1+0.8+2 = 5.3 s.
					for (int j = 0; j < m_comicStripObj.m_callOutCountInEachStrip[i]; j++)
					{
						// Any panel with callouts zeroes the per-panel wait, so the 2 s after its
						// last callout replaces it.
						waitSeconds = 0f;
						delayValue = (m_comicStripObj.mTimeBetweenEachCallout == 0f) ? 1f : m_comicStripObj.mTimeBetweenEachCallout;
						delay = 0.5f;
						if(j == 0)
						{
							if (!m_comicStripDisplayAnimationSkip)
							{
								yield return new WaitForSeconds(0.5f);
							}
						}
						else
						{
							if (!m_comicStripDisplayAnimationSkip)
							{
								yield return new WaitForSeconds(delayValue);
							}
						}
						m_comicStripCalloutHolder[callOutIndex].transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetDelay(delay).SetEase(Ease.OutBack);
						m_comicStripTextHolder[callOutIndex].text = string.Empty;
						if (!m_comicStripDisplayAnimationSkip)
						{
							yield return new WaitForSeconds(0.8f);
						}
						m_comicStripTextHolder[callOutIndex].gameObject.SetActive(true);
						m_comicStripTextHolder[callOutIndex].text = RYLocalizationManager.SharedInstance().getLocalizedString(m_comicStripObj.m_calloutStrings[callOutIndex]);
						if (j + 1 == m_comicStripObj.m_callOutCountInEachStrip[i])
						{
							waitTime = 2f;
						}
						else
						{
							waitTime = 0.2f;
						}
						if (!m_comicStripDisplayAnimationSkip)
						{
							yield return new WaitForSeconds(waitTime);
						}
						callOutIndex = callOutIndex + 1;
					}
				}
				if (!m_comicStripDisplayAnimationSkip)
				{
                    yield return new WaitForSeconds(waitSeconds);
				}
			}
		}

		// Reached without skipping only when the whole strip played through; it arms the continue
		// button and starts the two-second tap lock.
		if (!m_comicStripDisplayAnimationSkip)
		{
			m_canClickComicStripContinue = true;
			m_comicStripDisplayAnimationSkip = true;
			StartCoroutine(EnableContinueOnScreenTap());
			m_comicStripContinueHolder.SetActive(true);
			m_comicStripContinueHolder.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				m_isComicBtnAnimating = false;
			});
		}
	}
	/// <summary>
	/// Puts every panel, banner and callout straight into its final state and shows the continue
	/// holder at full size, the instant version of StartComicStripAnimations, using the same
	/// running banner and callout indices.
	/// </summary>
	private void StartComicStripAnimationsWithoutDelay()
	{
		int callOutIndex = 0;
		int bannerIndex = 0;
		int bannerIndexColor = 0;
		int imgLen = m_comicStripObj.m_comicImagesSprites.Length;
		m_isComicBtnAnimating = true;
		for (int i = 0; i < imgLen; i++)
		{
			if (m_comicStripObj.m_banerstringCountInEachStrip != null && m_comicStripObj.m_bannerStrings != null
			&& m_comicStripObj.m_banerstringCountInEachStrip.Length > 0 && m_comicStripObj.m_bannerStrings.Length > 0)
			{
				for (int j = 0; j < m_comicStripObj.m_banerstringCountInEachStrip[i]; j++)
				{
					m_comicStripBanerRectRectTrans[bannerIndex].SetParent(m_comicStripImageHolderRectTrans[i]);
					m_comicStripBannerTextHolder[bannerIndex].gameObject.SetActive(true);
					m_comicStripBannerTextHolder[bannerIndex].text = RYLocalizationManager.SharedInstance().getLocalizedString(m_comicStripObj.m_bannerStrings[bannerIndex]);
					bannerIndex = bannerIndex + 1;
				}
			}
			if (m_comicStripObj.m_banerstringCountInEachStrip != null && m_comicStripObj.m_bannerStringsColor != null
			&& m_comicStripObj.m_banerstringCountInEachStrip.Length > 0 && m_comicStripObj.m_bannerStringsColor.Length > 0)
			{
				for (int j = 0; j < m_comicStripObj.m_banerstringCountInEachStrip[i]; j++)
				{
					m_comicStripBannerTextHolder[bannerIndexColor].color = m_comicStripObj.m_bannerStringsColor[bannerIndexColor];
					bannerIndexColor = bannerIndexColor + 1;
				}
			}
			m_comicStripImageHolderCanvasGroup[i].alpha = 1f;
			for (int j = 0; j < m_comicStripObj.m_callOutCountInEachStrip[i]; j++)
			{
				m_comicStripCalloutHolder[callOutIndex].transform.localScale = Vector3.one;
				m_comicStripTextHolder[callOutIndex].text = string.Empty;
				m_comicStripTextHolder[callOutIndex].gameObject.SetActive(true);
				m_comicStripTextHolder[callOutIndex].text = RYLocalizationManager.SharedInstance().getLocalizedString(m_comicStripObj.m_calloutStrings[callOutIndex]);
				callOutIndex = callOutIndex + 1;
			}
		}
		m_comicStripContinueHolder.SetActive(true);
		m_canClickComicStripContinue = true;
		m_comicStripDisplayAnimationSkip = true;
		StartCoroutine(EnableContinueOnScreenTap());
		// Unlike the animated path, the continue holder is set to full scale at once, so
		// m_isComicBtnAnimating can clear immediately.
		m_comicStripContinueHolder.transform.localScale = Vector3.one;
		m_isComicBtnAnimating = false;
	}

	/// <summary>
	/// The first tap while the strip is still playing completes it instantly; continuing also needs
	/// the two-second lock from EnableContinueOnScreenTap to have run out, so that same tap never
	/// closes the strip.
	/// </summary>
	public void OnClickComicStripBtnIndication()
	{
		if (!m_comicStripDisplayAnimationSkip)
		{
			StopCoroutine(StartComicStripAnimations());
			m_comicStripDisplayAnimationSkip = true;
			StartComicStripAnimationsWithoutDelay();
		}
		// Setting m_isComicBtnAnimating here blocks further taps from continuing twice.
		if (m_canClickComicStripContinue && m_isComicBtnAnimating == false && mCanAllowContinueOnScreenTap)
		{
			m_isComicBtnAnimating = true;
			OnClickComicStripContinue();
		}
	}

	private IEnumerator EnableContinueOnScreenTap()
	{
		yield return new WaitForSeconds(2f);
		mCanAllowContinueOnScreenTap = true;
	}

	/// <summary>
	/// When the shared CONTINUE_BUTTON_NOT_REQUIRED flag is set the strip leads straight back to
	/// the level map and the flag is cleared; otherwise the strip closes, a "comic_ended" event is
	/// sent and the box reveal begins.
	/// </summary>
	public void OnClickComicStripContinue()
	{
		if (RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED)
		{
			StartCoroutine(SwitchToLevelMap());
			RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED = false;
		}
		else if (m_canClickComicStripContinue)
		{
			isComicStripLoad = false;
			m_canClickComicStripContinue = false;
            m_comicStripParent.SetActive(false);
			m_comicStripContinueHolder.SetActive(false);
			RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED = false;
			RYAnalyticsEventManager.SharedInstance().ComicStripEvents(string.Format("{0}_{1}", mChefId, "comic_ended"));
			StartFirstAnimation();
		}
	}

	private void AssignLocalisationStrings()
	{
		// The share button reads as share when logged in and connect otherwise; OnPopUpClosed
		// switches it to share after a login popup reports closing.
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			m_shareText.text			= RYLocalizationManager.SharedInstance().getLocalizedString("share");
		}
		else
		{
			m_shareText.text			= RYLocalizationManager.SharedInstance().getLocalizedString("connect");
		}
		m_powerText.text			= RYLocalizationManager.SharedInstance().getLocalizedString("power");
		m_cookingSpeedText.text		= RYLocalizationManager.SharedInstance().getLocalizedString("cooking_speed_single");
		m_YouOpenNewChefText.text	= RYLocalizationManager.SharedInstance().getLocalizedString("chef_unlocked");

		m_chefNameText.text			= RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(mChefId, ChefParam.eChefName).ToString());

		m_chefNameText.color = RYColorDataManager.SharedInstance().GetNewChefOpenChefNameAtUnlock(mIngredientType);

		m_YouOpenNewChefText.color = RYColorDataManager.SharedInstance().GetNewChefOpenUnlockTextColor(mIngredientType);

		//initial alpha alpha
		m_chefUnlockPanel.alpha = 0f;
		m_YouOpenNewChefText.transform.localScale = new Vector3(0f, 0f, 0f);
		Color temp = m_chefNameText.color;
		temp.a = 0f;
		m_chefNameText.color = temp;
		float scaleValue = 30f;
		m_chefUnlockPanel.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
	}
	#endregion
	
    #region ScreenSection
	/// <summary>
	/// Sets the share reward spine, hides the share and home buttons until OnClickedInfo shows
	/// them, and puts the chef and box spines into idle loops.
	/// </summary>
	private void UpdateOtherItems()
	{
		EnableShareLoading(false);
		m_spineUIShare.gameObject.SetActive(false);
		if (RYUtilities.CanFBReward())
		{
			m_spineUIShare.gameObject.SetActive(true);
			m_spineUIShare.AssignSocialGiftUIProperties();
			m_spineUIShare.PlayJumpAnimation();
		}
		m_shareButton.SetActive(false);
		m_homeButton.SetActive(false);
		m_ChangeChefRYChefUi.AssignChefProperties(mChefId);
		m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);

		string chefname = RYChefDetailManager.SharedInstance().GetChefDataFromParam(mChefId, ChefParam.eChefName).ToString();
		m_ChefNameValue.text = RYLocalizationManager.SharedInstance().getLocalizedString(chefname);
		//Box Spine
		m_BoxSpineUI.AssignBoxProperties(ChefBoxes.eCommonChefBox);
		m_BoxSpineUI.PlayBoxAnimation(ChefBoxesAnimation.eBoxIdel, true);
	}

	//----------------------Open BoxAnim-------------------

	private void StartFirstAnimation()
	{
		// On these Android devices the info screen is raised by 20 here and set back to -20 in
		// OnClickedInfo.
		if(RYUtilities.IsHighDisplayAndroidDevice())
		{
			m_infoScreen.offsetMax = new Vector2(0f,20f);
		}
		float delay = 0.4f;
		m_RedGlowBoxImg.DOFade(1.0f, 0.4f).SetDelay(delay);
		m_YellowGlowBoxImg.DOFade(1.0f, 0.4f).SetDelay(delay);
		iTween.ScaleTo(m_BoxSpineUI.gameObject, iTween.Hash("scale", new Vector3(2.3f, 2.3f, 2.3f), "delay", delay, "time", 0.4f, "easetype", iTween.EaseType.easeInOutElastic, "oncomplete", "OpenBoxTrigger", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Timeline from here: box open at once, punch at 0.8 s, chef moves from the box to
	/// m_chefInitialPos and scales to one from 0.9 s to 1.9 s, name fades in from 1.4 s;
	/// ChefOpenCompleate is called by name when the scale ends.
	/// </summary>
	private void OpenBoxTrigger()
	{
		m_BoxSpineUI.PlayBoxAnimation(ChefBoxesAnimation.eBoxOpen, false);
		float delay = 0.8f;

		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chef_unlock_animation);

		iTween.PunchScale(m_BoxSpineUI.gameObject, iTween.Hash("amount", new Vector3(3.0f, 3.0f, 3.0f), "delay", delay, "time", 1.0f));
		delay += 0.1f;
		
		iTween.MoveTo (m_ChangeChefRYChefUi.gameObject, iTween.Hash("position", m_chefInitialPos.localPosition, "delay", delay, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, "islocal", true));

		iTween.ScaleTo(m_ChangeChefRYChefUi.gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "delay", delay, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic, "oncomplete", "ChefOpenCompleate", "oncompletetarget", gameObject));
		m_chefNameText.DOFade(1.0f, 0.5f).SetDelay(delay + 0.5f);

		m_RedGlowChefImg.DOFade(1.0f, 1.0f).SetDelay(delay);
		m_YellowGlowChefImg.DOFade(1.0f, 1.0f).SetDelay(delay);
	}

	/// <summary>
	/// Starts the celebration: particles and dance loop, the box and its glows go away, the unlock
	/// panel shrinks from 30 to 1 and fades in, and when the fade ends the confetti plays and the
	/// headline springs in.
	/// </summary>
	private void ChefOpenCompleate()
	{
		m_particleRay.Play();
		m_particleStars.Play();

		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing);

		float delay = 0.0f;
		m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eDanceAnim, true);

		m_RedGlowBoxImg.DOFade(0f, 0.4f).SetDelay(delay);
		m_YellowGlowBoxImg.DOFade(0f, 0.4f).SetDelay(delay);

		m_BoxSpineUI.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.4f);
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chef_unlock_text);
		m_chefUnlockPanel.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
		m_chefUnlockPanel.DOFade(1f, 0.5f).OnComplete(()=>{
			
			m_particleConfettiLeft.Play();
			m_particleConfettiRight.Play(true);

			m_YouOpenNewChefText.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutElastic);
		});
		delay = delay + 2.0f;

		// The background scale runs after a 2 s delay for one second and its completion is what
		// moves the screen on to FinishFirstAnim, about 3 s after this call.
		mMiddleBg.transform.DOScale(Vector3.one, 1.0f).SetDelay(delay).OnComplete(FinishFirstAnim);
	}

	private void FinishFirstAnim()
	{
		OnClickedInfo();
	}

	/// <summary>
	/// Puts every animated element back to its starting state, so a reopened screen replays the
	/// reveal from scratch.
	/// </summary>
	private void ResetScreenElements()
	{
		m_ChangeChefRYChefUi.gameObject.SetActive(true);
		m_particleRay.gameObject.SetActive(true);

		// The chef starts at the box position at zero scale and back under the animation screen,
		// since OnClickedInfo reparents it to the info object.
		m_ChangeChefRYChefUi.transform.position = m_BoxSpineUI.transform.position;
		m_ChangeChefRYChefUi.transform.localScale = Vector3.zero;
		m_ChangeChefRYChefUi.transform.SetParent(m_ChefAnimScreen.transform);

		m_BoxSpineUI.transform.localScale = Vector3.zero;

		m_ChefAnimScreen.SetActive(true);

		// DOKill ends any tweens left on the buttons, including the endless yoyo on the home
		// button from an earlier showing.
		m_shareButton.transform.DOKill();
		m_shareButton.transform.localScale = Vector3.zero;
		m_shareButton.SetActive(false);

		m_homeButton.transform.DOKill();
		m_homeButton.transform.localScale = Vector3.zero;
		m_homeButton.SetActive(false);

		//Chef UI
		mPanelHolder.mPowerPanel.alpha = 0.0f;
		mPanelHolder.mCardBasePanel.alpha = 0.0f;
		mPanelHolder.mUpgradeMeterPanel.alpha = 0.0f;
		mPlatform.color = new Color(1.0f,1.0f,1.0f,0.0f);

		mGlowImage.transform.localScale = Vector3.zero;

		
		//Middle Screen
		m_AlphaImg.gameObject.SetActive(false);
		// The alpha layer offsets are zeroed so startTextAlphaLayerMove slides it from its full
		// area again.
		rectTransAlphaLayer = m_AlphaImg.rectTransform;
		rectTransAlphaLayer.offsetMin = new Vector2(0.0f, 0f);
		rectTransAlphaLayer.offsetMax = new Vector2(0.0f, 0f);
	}

	private void UpdateChefBaseImg()
	{
		mPlatform.sprite = RYCellDisplayManager.SharedInstance().GetBaseForIngredient(mIngredientType);
	}

	#endregion

	#region ChefInfo_Setting
	
	/// <summary>
	/// Fades the power, card and upgrade panels, the platform and the glow in together over 0.5 s,
	/// then starts the idle loop timer and the description reveal.
	/// </summary>
	private void AnimateRestUI()
	{
		DOTween.To((val) =>
		{
			UpdateAlpha(val);
		}, 0f, 1f, 0.5f).OnComplete(() => 
		{
			CheckForLoopAnimation(2f);
			startTextAlphaLayerMove();
		});
	}

	private void startTextAlphaLayerMove()
	{
		m_AlphaImg.gameObject.SetActive(true);
		mBoosterObjects.mChefDesc.gameObject.SetActive(true);

		// Lowers the alpha layer's top edge from 0 to -680 over layerMoveTime, uncovering the chef
		// description, and only then enables scrolling.
		DOTween.To((val) =>
		{
			updateLayerMove(val);
		}, 0f, 680, layerMoveTime).OnComplete(FinishLayerMove);
	}

	private void updateLayerMove(float value)
	{
		rectTransAlphaLayer.offsetMax = new Vector2(0.0f, -value);
	}

	private void FinishLayerMove()
	{
		m_ScrollRectScript.enabled = true;
	}

	private void UpdateAlpha(float val)
	{
		mPanelHolder.mPowerPanel.alpha = val;
		mPanelHolder.mCardBasePanel.alpha = val;
		mPanelHolder.mUpgradeMeterPanel.alpha = val;
		mPlatform.color = new Color(1.0f,1.0f,1.0f,val);
		// The glow scale follows the same 0 to 1 value as the panel alpha, so it grows while the
		// panels fade in.
		mGlowImage.transform.localScale = new Vector3(val, val, val);
	}

	private void UpdatePowerValues()
	{
		int evolveLevel 	= RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)mChefId);
		int upgradeLevel 	= RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)mChefId);

		// Hit points use the chef's stored evolve and upgrade levels and are shown as an integer.
		int hitPoints 		= System.Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(mChefId, ChefParam.eChefHitPoint, upgradeLevel, evolveLevel));
		mBoosterObjects.mCookingSpeedText.text = hitPoints.ToString();

		//Booster Animation
		mBoosterObjects.mBoosterSpine.AssignIngredientProperties(mIngredientType, (ChefType)mChefId);
		string boosterAnimationName = RYCellDisplayManager.SharedInstance().getIngredientBoosterAnimationNames(mChefId,
		mIngredientType, m_ChangeChefRYChefUi.CHEF_BOOSTER, -1);
		mBoosterObjects.mBoosterSpine.PlayIngredientAnimation(boosterAnimationName, true);
		mBoosterObjects.mBoosterSpine.gameObject.SetActive(false);
		mBoosterObjects.mBoosterSpine.gameObject.SetActive(true);
		
		//Booster Info
		int boosterCount = m_ChangeChefRYChefUi.BOOSTER_RANGE;
		boosterCount--;
		boosterCount = boosterCount > -1 ? boosterCount : 0;

		mBoosterObjects.mBoosterRange.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_ChangeChefRYChefUi.CHEF_BOOSTER, BoosterParam.eStrengthDisplay, boosterCount);
		mBoosterObjects.mBoosterNameText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_ChangeChefRYChefUi.CHEF_BOOSTER, BoosterParam.eName, boosterCount);
		mBoosterObjects.mBoosterDesc.text = RYChefDetailManager.SharedInstance().GetBoosterDetails(m_ChangeChefRYChefUi.CHEF_BOOSTER, BoosterParam.eDescription, boosterCount);

		string chefDescription = RYChefDetailManager.SharedInstance().GetChefDataFromParam(System.Convert.ToInt32((ChefType)mChefId), ChefParam.eChefDesc).ToString();
		mBoosterObjects.mChefDesc.text = RYLocalizationManager.SharedInstance().getLocalizedString(chefDescription);
		// The description and scrolling stay off until the alpha layer slide starts and ends.
		mBoosterObjects.mChefDesc.gameObject.SetActive(false);
		m_ScrollRectScript.enabled = false;
		mBoosterObjects.mBoosterSpine.gameObject.SetActive(true);
		//Booster Grid Animation
		mBoosterObjects.mGridAnim.PlayBoosterAnimation(m_ChangeChefRYChefUi.CHEF_BOOSTER, mIngredientType);
	}

	public override void OnPopUpClosed (UserInterfaceCommunicationData inData)
	{
		base.OnPopUpClosed (inData);
		// Only the "fbLoginClose" entry with value 1 changes anything: the share label switches to
		// the logged-in text.
		if (inData != null && inData.mOtherData != null)
		{
			Dictionary<string, object> popupData = inData.mOtherData as Dictionary<string, object>;
			if (popupData.ContainsKey("fbLoginClose"))
			{
				int isClose = System.Convert.ToInt32(popupData["fbLoginClose"]);
				if(isClose == 1)
				{
					m_shareText.text			= RYLocalizationManager.SharedInstance().getLocalizedString("share");
				}
			}
		}
	}

	private void HideAllExceptCenterChef()
	{
		mBoosterObjects.mBoosterSpine.gameObject.SetActive(false);
	}

	/// <summary>
	/// Both offsets get the same y, so the panel moves vertically without resizing; OnClickedInfo
	/// drives it from 200 to -20.
	/// </summary>
	void SetTopPanelPos(float value)
	{
		RectTransform rect = m_TopPanel.GetComponent<RectTransform>();
		rect.offsetMin = new Vector2(0, value);
		rect.offsetMax = new Vector2(0, value);
	}

	void SetmUpgradeUIGradientBgPanelPos(float value)
	{
		RectTransform rect = mPanelBgs.mUpgradeUIGradientBg.GetComponent<RectTransform>();
		// The value runs from -188 to 0, so the gradient's top offset moves from 188 down to 0.
		rect.offsetMax = new Vector2(0, -value);
	}

	/// <summary>
	/// Turns the reveal into the info layout over 1.5 s: banner, name and glows fade out, top panel
	/// and gradient slide in, and the chef shrinks to 0.8 and moves to m_chefTargetPosition under
	/// m_infoMainObj; when the move ends the buttons and the remaining UI appear.
	/// </summary>
	public void OnClickedInfo()
	{
		HideAllExceptCenterChef();
		m_ChangeChefRYChefUi.transform.SetParent(m_infoMainObj);

		m_YouOpenNewChefText.DOFade(0f, 1.5f);
		m_chefNameText.DOFade(0f, 1.5f);
		m_chefUnlockPanel.DOFade(0f, 1.5f);

		DOTween.To((val) =>
        {
            SetTopPanelPos(val);
        }, 200f, -20f, 1.5f).SetEase(Ease.InExpo);

		DOTween.To((val) =>
        {
            SetmUpgradeUIGradientBgPanelPos(val);
        }, -188f, 0f, 1.5f).SetEase(Ease.InExpo);

		m_RedGlowChefImg.DOFade(0f, 1.5f).SetEase(Ease.InExpo);
		m_YellowGlowChefImg.DOFade(0f, 1.5f).SetEase(Ease.InExpo);

		m_particleRay.Stop();
		m_particleStars.Stop();

		m_ChangeChefRYChefUi.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1.5f).SetEase(Ease.InExpo);
		m_ChangeChefRYChefUi.transform.DOMove(m_chefTargetPosition.position, 1.5f).SetEase(Ease.InExpo).OnComplete(() =>
		{
			// The share button appears only when sharing is enabled and the player's level
			// progress count exceeds the configured share start level.
			if (RYConfigManager.SharedInstance().GetFbShareStartLevel() < RYUserConfigManager.SharedInstance().LevelProgress.Count && RYConfigManager.SharedInstance().IsSharingEnabled())
			{
				m_shareButton.SetActive(true);
				m_shareButton.transform.DOScale(Vector3.one, 0.3f);
			}
			else
			{
				m_shareButton.SetActive(false);
			}
			m_homeButton.SetActive(true);

			m_homeButton.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
			{
				// After popping in, the home button pulses forever between its scale and 0.2
				// larger on x and y, for example 1 to 1.2 and back, with z unchanged.
				m_homeButton.transform.DOScale(new Vector3(m_homeButton.transform.localScale.x + 0.2f, m_homeButton.transform.localScale.y + 0.2f, m_homeButton.transform.localScale.z), 0.5f).SetLoops(-1, LoopType.Yoyo);
			});
			
			AnimateRestUI();
			ResetParticalToChefPos();
		});
		// The chef plays one cooking animation during the move and then returns to its idle loop.
		m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eCookingAnim, false, 1f, (resp) =>
        {
			m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);
        });

		mBoosterObjects.mBoosterSpine.gameObject.SetActive(true);

		if(RYUtilities.IsHighDisplayAndroidDevice())
		{
			m_infoScreen.offsetMax = new Vector2(0f,-20f);
		}

	}


	void PlayConfettiSpine()
	{
		m_ConfettiSpineLeft.PlayConfettiAnimation();
		m_ConfettiSpineRight.PlayConfettiAnimation();
	}

	/// <summary>
	/// Re-centres the ray particles on the chef's new spot (0.1 to the right and 1.8 above in world
	/// units), narrows them and shrinks particle sizes to suit the smaller info-layout chef.
	/// </summary>
	void ResetParticalToChefPos()
	{
		m_particleRay.transform.position = new Vector3(m_chefTargetPosition.position.x + 0.1f, m_chefTargetPosition.position.y + 1.8f, m_chefTargetPosition.position.z);
		m_particleRay.transform.localScale = new Vector3(0.6f, 1f, 1f);
		m_RedGlowChefImg.DOFade(1.0f, 1.5f).SetEase(Ease.InExpo);
		m_YellowGlowChefImg.DOFade(1.0f, 1.5f).SetEase(Ease.InExpo);
		m_particleRay.Play();
		m_particleStars.Play();
		var mainModule = m_particleRay.main;
		mainModule.startSize = 0.7f;

		mainModule = m_particleStars.main;
		mainModule.startSize = 0.1f;
		mainModule.startLifetime = 2.5f;
		m_particleStars.GetComponent<ParticleSystemRenderer>().maxParticleSize = 0.02f;

		//Booster Grid Animation
		mBoosterObjects.mGridAnim.PlayBoosterAnimation(m_ChangeChefRYChefUi.CHEF_BOOSTER, mIngredientType);
	}

	/// <summary>
	/// Every colour on the screen comes from the ingredient type; the card panel colour is reused
	/// for the upper bar and the separator.
	/// </summary>
	private void UpdateColorS()
	{
		mPanelBgs.mCardBasePanel.color				= RYColorDataManager.SharedInstance().GetChefScreenCardPanelColor(mIngredientType);
		mPanelBgs.mUpgradeUIGradientBg.color		= RYColorDataManager.SharedInstance().GetChefScreenGradientColor(mIngredientType);
		mBoosterObjects.mBoosterNameText.color		= RYColorDataManager.SharedInstance().GetChefBoosterNameColor(mIngredientType);
		mBoosterObjects.mBoosterDesc.color			= RYColorDataManager.SharedInstance().GetChefBoosterDescriptionColor(mIngredientType);
		mBoosterObjects.mChefDesc.color				= RYColorDataManager.SharedInstance().GetChefDescriptionColor(mIngredientType);
		mGlowImage.color							= RYColorDataManager.SharedInstance().GetChefBgInfoGradient(mIngredientType);
		mMiddleBg.color								= RYColorDataManager.SharedInstance().GetChefScreenDotPatternColor(mIngredientType);
		m_upperBar.color							= RYColorDataManager.SharedInstance().GetChefScreenCardPanelColor(mIngredientType);
		m_seperatorBar.color						= RYColorDataManager.SharedInstance().GetChefScreenCardPanelColor(mIngredientType);
		m_ChefNameValue.color						= RYColorDataManager.SharedInstance().GetChefScreenTextColor(mIngredientType); ;
		m_RedGlowBoxImg.color						= RYColorDataManager.SharedInstance().GetNewChefOpenGlowOuter(mIngredientType);
		m_RedGlowChefImg.color						= RYColorDataManager.SharedInstance().GetNewChefOpenGlowOuter(mIngredientType);
		m_YellowGlowBoxImg.color					= RYColorDataManager.SharedInstance().GetNewChefOpenGlowInner(mIngredientType);
		m_YellowGlowChefImg.color					= RYColorDataManager.SharedInstance().GetNewChefOpenGlowInner(mIngredientType);
		m_AlphaImg.color							= RYColorDataManager.SharedInstance().GetChefInfoAlphaLayerColor(mIngredientType); 
	}


	/// <summary>
	/// Swaps the share button contents for a spinner turning one full turn per second; the flag it
	/// sets blocks OnClickShare while a share is pending. When either object is missing nothing
	/// changes.
	/// </summary>
	void EnableShareLoading(bool enable)
	{
		try
		{
			if (m_shareButtonContents != null && m_shareButtonLoading != null)
			{
				m_isLoadingEnabled = enable;
				m_shareButtonLoading.SetActive(enable);
				m_shareButtonContents.SetActive(!enable);
				// Killing first stops the spin from an earlier call, so disabling leaves the
				// spinner still and enabling never stacks rotations.
				m_shareButtonLoading.transform.DOKill();
				if (enable)
				{
					m_shareButtonLoading.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.Fast).SetRelative().SetLoops(-1);
				}
			}
		}
		catch
		{
			RYUtilities.LogText("Remy : Unity Reporting : RYNEWChefOpenScreenNew : EnableShareLoading : NullReferenceException");
		}
	}
	#endregion


	
	public override void OnBackButtonClick()
	{
		// The home button is active only once the info layout is reached; before that the back key
		// works as a tap on the comic strip while its continue button is clickable.
		if(m_homeButton.activeSelf)
		{
			// Handlers are removed here as well as in OnDisable before the screen is left.
			GameEventManager.Instance.EventOnSimpleDialogueShow -= EventOnSimpleDialogueShow;
			GameEventManager.Instance.EventOnSimpleDialogueClose -= EventOnSimpleDialogueClose;
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
			RYEnvtCamController.SharedInstance().setCameraActiveState(true);
			m_ChangeChefRYChefUi.gameObject.SetActive(false);
			m_particleRay.gameObject.SetActive(false);
			RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
			StartCoroutine(SwitchToLevelMap());
		}
		else
		{
			if(m_canClickComicStripContinue)
			{
				OnClickComicStripBtnIndication();
			}
		}
		
	}

	/// <summary>
	/// Waits one frame before asking for the level map and running the base back handling.
	/// </summary>
	IEnumerator SwitchToLevelMap()
	{
		yield return null;
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, null);
        base.OnBackButtonClick();
        yield return null;
	}

	private void OnDisable()
	{
		GameEventManager.Instance.EventOnSimpleDialogueShow -= EventOnSimpleDialogueShow;
		GameEventManager.Instance.EventOnSimpleDialogueClose -= EventOnSimpleDialogueClose;
	}

	/// <summary>
	/// Shares the chef image by the first route the utilities allow: feed share, then an open graph
	/// story, then a link with an image. Each callback hides the spinner and shows a success or
	/// failure dialogue; a successful share also hides the share button. A player who is not logged
	/// in gets the login screen instead.
	/// </summary>
	public void OnClickShare()
	{
		if (!m_isLoadingEnabled)
		{
			EnableShareLoading(true);
			string imgUrl = string.Format("https://cdn.chefgame.example/images/fbimages/chefs/{0}.png", mChefId);
			if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
			{
				m_shareText.text = RYLocalizationManager.SharedInstance().getLocalizedString("share");
				string title = RYLocalizationManager.SharedInstance().getLocalizedString("fb_image_share_title");
				string desc = RYLocalizationManager.SharedInstance().getLocalizedString("fb_image_share_desc");
				if (RYUtilities.CanUseFBFeedShare())
				{
					RYFacebookManager.SharedInstance().FeedShare("https://play.google.com/store/apps/details?id=com.example.chefgame", title , string.Empty, desc, imgUrl, (responce) =>
					{
						EnableShareLoading(false);
						if (responce)
						{
							m_shareButton.SetActive(false);
							displayShareSucessDialogue();
							RYAnalyticsEventManager.SharedInstance().FacebookShare("Chef Share");
						}
						else
						{
							displayShareFailureDialogue();
						}
					});
				}
				else if (RYUtilities.CanUseFBOpenGraphStory())
				{
					RYFacebookManager.SharedInstance().FacebookShareOpenGraphStory(imgUrl, (responce) =>
					{
						EnableShareLoading(false);
						if (responce)
						{
							m_shareButton.SetActive(false);
							displayShareSucessDialogue();
							RYAnalyticsEventManager.SharedInstance().FacebookShare("Chef Share");
						}
						else
						{
							displayShareFailureDialogue();
						}
					}, title, desc, FbShareOpenGraphType.eAchievement);
				}
				else
				{
					RYFacebookManager.SharedInstance().ShareLinkWithImage(imgUrl, (responce) =>
					{
						EnableShareLoading(false);
						if (responce)
						{
							m_shareButton.SetActive(false);
							displayShareSucessDialogue();
							RYAnalyticsEventManager.SharedInstance().FacebookShare("Chef Share");
						}
						else
						{
							displayShareFailureDialogue();
						}
					}, title, desc);				
				}
			}
			else
			{
				EnableShareLoading(false);
				RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.FBLoginLevelMap, 1);
			}
		}
	}
	
	private void displayShareFailureDialogue()
	{
		Dictionary<string, object> tempOtherData = new Dictionary<string, object>();
		tempOtherData["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
		tempOtherData["title"] = "failed";
		tempOtherData["desc"] = "share_failed_desc";
		tempOtherData["bob_animation_name"] = "sad";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(tempOtherData);
	}

	private void displayShareSucessDialogue()
	{
		// Reward fields are added only when the configured reward is above zero and rewards are
		// allowed; the reward reason is always set.
		Dictionary<string, object> tempOtherData = new Dictionary<string, object>();
		int coinsReward = RYConfigManager.SharedInstance().GetFbShareReward();
		tempOtherData["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
		tempOtherData["title"] = "success";
		tempOtherData["desc"] = "chef_share_success_desc";
		tempOtherData["bob_animation_name"] = "encouraging";
		if (coinsReward > 0 && RYUtilities.CanFBReward())
		{
			tempOtherData["should_reward"] = 1;
			tempOtherData["reward_type"] = RewardTypes.eGoldBars;
			tempOtherData["reward_count"] = coinsReward;
		}
		tempOtherData["reward_reason"] = "Chef Share";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(tempOtherData);
	}

	#region ChefFunctions
	private bool isChefAnimating = false;
	/// <summary>
	/// Picks a random reaction to a tap on the chef: Random.Range(0, 3) yields 0, 1 or 2, giving
	/// cooking, booster or a dance that loops for 3.5 s, timed by an empty tween; isChefAnimating
	/// ignores taps until it ends.
	/// </summary>
	public void OnPressedChef()
	{
		if (!isChefAnimating)
		{
			isChefAnimating = true;
			ChefAnimationStatus chefAnimation = ChefAnimationStatus.eCookingAnim;

			//get the actual animation
			int value = UnityEngine.Random.Range(0, 3);
			bool isLoop = false;

			if (value == 1)
			{
				//Animation 1
				chefAnimation = ChefAnimationStatus.eBoosterAnim;
			}
			else if (value == 2)
			{
				//Animation 2
				chefAnimation = ChefAnimationStatus.eDanceAnim;
				isLoop = true;
			}
			//Play the animations
			if(isLoop)
			{
				m_ChangeChefRYChefUi.PlayChefAnimation(chefAnimation, true);
				DOTween.To((res) =>
				{
				}, 0.0f, 1.0f, 3.5f).OnComplete(()=>
				{
					FinishDanceAnim();
				});
			}
			else
			{
				m_ChangeChefRYChefUi.PlayChefAnimation(chefAnimation, isLoop, 1f, (resp) =>
				{
					m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);
					isChefAnimating = false;
					// After a tap reaction the idle loop timer restarts at 5 s.
					CheckForLoopAnimation(5f);
				});
			}
		}
	}

	private void FinishDanceAnim()
	{
		m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);
		isChefAnimating = false;
		CheckForLoopAnimation(5f);
	}

	/// <summary>
	/// Uses a scale tween on the chef button as a timer, calling startLoopAnimation after waitTime;
	/// DOKill drops any earlier pending timer, so only the most recent call fires.
	/// </summary>
	private void CheckForLoopAnimation(float waitTime)
	{
		m_ChefButton.transform.DOKill();
		m_ChefButton.transform.DOScale(Vector3.one, waitTime).OnComplete(startLoopAnimation);
	}

	private void startLoopAnimation()
	{
		// Plays a cooking animation only if nothing else is playing and the chef button is active;
		// FinishDanceAnim then restarts the 5 s timer, so an idle chef cooks roughly every 5 s
		// plus the animation length.
		if(isChefAnimating == false && m_ChefButton.gameObject.activeSelf == true)
		{
			isChefAnimating = true;
			m_ChangeChefRYChefUi.PlayChefAnimation(ChefAnimationStatus.eCookingAnim, false, 1f, (res) =>
			{
				FinishDanceAnim();
			});
		}
	}
	#endregion
}
