/*
 * Shows a popup for a newly unlocked in-game booster and credits the booster to the player.
 * UpdateDetails stores the booster id first, because the entry animation hook reads it. That hook
 * fills the texts and sprite, picks the matching effect object and glow colour, then grows the
 * button. It also closes tutorials and adds the first booster pack's count, minus one when above
 * one, to the saved booster count. Closing, by tapping the button or going back, runs the base
 * close and then asks the level map, if it can be found, to run its pointer checks.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Remy;
using Remy.UserInterface;
using TMPro;
using DG;
using DG.Tweening;

public class RYUIScreenNewBooster : RYUserInterface 
{
	[SerializeField] Image m_newBoosterSprite;
	[SerializeField] RectTransform m_awesomeButton;
	[SerializeField] Image m_bgGlow;
	[SerializeField] GameObject m_bgGlowSmall;
	[SerializeField] Animator m_colorBlasterAnimator;
	[SerializeField] Animator m_swaperAnimator;
    [SerializeField] RYSpineUISpatula m_spatulaSpine;
    [SerializeField] RYSpineUISpatula m_MagicWandAnimator;
    [SerializeField] RYSpineParticleSystem m_particleSystemSpine;

    #region LOCALIZATION

    [Header ("Localization_Text")]
	[SerializeField] TextMeshProUGUI m_titleText;
	[SerializeField] TextMeshProUGUI m_titleText1;
	[SerializeField] TextMeshProUGUI m_boosterNameText;
	[SerializeField] TextMeshProUGUI m_congratsText;
	[SerializeField] TextMeshProUGUI m_awesomeText;

    #endregion

    /// <summary>
    /// Set only by UpdateDetails, which must run before OnDialogueEntryAnimationStarted: the texts,
    /// sprite, effect choice and count increment all read it.
    /// </summary>
    VirtualPurchaseItems m_itemId;

	void InitializeScreen()
	{
		RYLocalizationManager.SharedInstance().SetTextMat(m_titleText, FontMatType.eTitleMat,null);
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("new_booster");
		m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("new_booster");
		// The booster's name parameter is looked up first and its string form is then used as the
		// localization key.
		m_boosterNameText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(m_itemId, VirtualItemsParam.eName).ToString());
		m_congratsText.text = RYLocalizationManager.SharedInstance().getLocalizedString("booster_congrats");
		m_awesomeText.text = RYLocalizationManager.SharedInstance().getLocalizedString("awesome");

		m_newBoosterSprite.sprite = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(m_itemId);
        // The button is shrunk to zero before AnimatePopUp so that the DOScale tween grows it from
        // nothing; reversing the two calls would leave it at zero.
        ScaleItemsToZero();
		AnimatePopUp();
	}

	void ScaleItemsToZero()
	{
		m_awesomeButton.localScale = Vector3.zero;
	}

	public override void UpdateDetails (object data)
	{
		// Unboxing cast: null data throws NullReferenceException and any other type throws
		// InvalidCastException.
		m_itemId = (VirtualPurchaseItems)data;
		base.UpdateDetails (data);
	}

	void AnimatePopUp()
	{
		// Default particle animation; only the colour bomb case replaces it with "star_01".
		string animType = "star_02";
		m_bgGlow.gameObject.SetActive(true);
		m_bgGlowSmall.gameObject.SetActive(false);
		// Only these four ids are handled; any other id leaves the effect objects in their
		// previous active states and keeps the glow's previous colour.
		switch(m_itemId)
		{
		case VirtualPurchaseItems.eColorBomb:
			m_bgGlow.color = new Color(0.89f,0.41f,0.92f,1);

			// The animator is disabled and re-enabled by EnableAnimator one second later, so its
			// animation starts after the popup rather than with it.
			m_colorBlasterAnimator.enabled = false;
			StartCoroutine(EnableAnimator(m_colorBlasterAnimator));
			m_colorBlasterAnimator.gameObject.SetActive(true);
			m_swaperAnimator.gameObject.SetActive(false);
            m_spatulaSpine.gameObject.SetActive(false);
            m_MagicWandAnimator.gameObject.SetActive(false);
            animType = "star_01";
			break;
		case VirtualPurchaseItems.eSwapper:
			m_bgGlow.color = new Color(0.84f,0.47f,0.94f,1);
			m_bgGlowSmall.gameObject.SetActive(true);

			m_swaperAnimator.enabled = false;
			StartCoroutine(EnableAnimator(m_swaperAnimator));
			m_colorBlasterAnimator.gameObject.SetActive(false);
			m_swaperAnimator.gameObject.SetActive(true);
            m_spatulaSpine.gameObject.SetActive(false);
            m_MagicWandAnimator.gameObject.SetActive(false);
            break;
		case VirtualPurchaseItems.eSmasher:
			m_bgGlow.color = new Color(0.84f,0.47f,0.94f,1);
			m_bgGlowSmall.gameObject.SetActive(true);

			m_colorBlasterAnimator.gameObject.SetActive(false);
			m_swaperAnimator.gameObject.SetActive(false);
            m_MagicWandAnimator.gameObject.SetActive(false);
            m_spatulaSpine.gameObject.SetActive(true);
            m_spatulaSpine.AssignSpatualProperties();
            m_spatulaSpine.PlaySpineAnimation(null);

                break;
		case VirtualPurchaseItems.eMagicWand:
			m_bgGlow.color = new Color(0.84f,0.47f,0.94f,1);
			m_bgGlowSmall.gameObject.SetActive(true);

			m_colorBlasterAnimator.gameObject.SetActive(false);
			m_swaperAnimator.gameObject.SetActive(false);
            m_spatulaSpine.gameObject.SetActive(false);
            m_MagicWandAnimator.gameObject.SetActive(true);
            m_MagicWandAnimator.AssignSpatualProperties();
            m_MagicWandAnimator.PlaySpineAnimation(null);
            break;
		}
        // Turning the object off and on runs its OnDisable and OnEnable, restarting the effect
        // before its properties are reassigned.
        m_particleSystemSpine.gameObject.SetActive(false);
        m_particleSystemSpine.gameObject.SetActive(true);
        m_particleSystemSpine.AssignParticleSystemProperties();
        m_particleSystemSpine.PlaySpineAnimation(animType,true);

		// Grows the button to full size over 0.2 s after a 0.2 s delay, with OutBack easing that
		// briefly overshoots.
		m_awesomeButton.DOScale(Vector3.one,0.2f).SetDelay(0.2f).SetEase(Ease.OutBack);
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_new_ingame_booster_unlock,false);
	}

	public IEnumerator EnableAnimator(Animator anim)
	{
		yield return new WaitForSeconds(1f);
		anim.enabled = true;
	}

	public override void OnDialogueEntryAnimationStarted ()
	{
		InitializeScreen();
		RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
		// Only the first pack is read, and its element 1 holds the count; an empty list throws
		// before anything is credited.
		List<object> boosterPacks = RYVirtualItemDetailManager.SharedInstance().GetInGameBoosterPacksDetails(m_itemId) as List<object>;
		if(boosterPacks != null)
		{
			List<object> count = boosterPacks[0] as List<object>;
			int incrementValue = Convert.ToInt32(count[1]);
			// Subtracts one only when the result stays positive: 3 becomes 2, 2 becomes 1, 1 stays
			// 1, and 0 stays 0.
			incrementValue = ((incrementValue-1) > 0) ? (incrementValue-1) : incrementValue;
			int oldValue = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_itemId);
			RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(m_itemId,oldValue+incrementValue,true);
		}

		base.OnDialogueEntryAnimationStarted ();
	}

	public void OnClickAwesome()
	{
		// Plays the tap sound, then takes the same close path as the back button.
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01,false);
		OnBackButtonClick();
	}

	public override void OnBackButtonClick ()
	{
		// The base close runs before the level map lookup here.
		base.OnBackButtonClick ();
		RYLevelMapScreen levelMapScreen = null;
		try
		{
			// If the lookup returns null, dereferencing it throws; the empty catch swallows this
			// and leaves levelMapScreen null, so the checks are skipped.
			levelMapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
		}
		catch
		{
		}

		if(levelMapScreen != null )
		{
			levelMapScreen.PrePointerChecks();
		}
	}
}
