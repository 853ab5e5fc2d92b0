/*
 * Runs the level-complete celebration and the level cut scenes. initializeAlertPanel caches the
 * start positions of the chef and companion controllers, hides the effects and reads the
 * tap-to-skip level threshold. startTextAnimation fades the backgrounds in, spins the ray effect
 * and plays the Spine animation; the animation's Complete event starts the grid manager's
 * level-complete rewards, unless TapToSkipAnimation has already removed that handler.
 * StartCutSceneAnimation moves the characters under the current kitchen set and runs PlayCutScene,
 * which times sounds and scales against a wait budget. PlayCutScene raises the cut-scene-complete
 * event unless StopPlayCutScene has set isStopCalled. ResetBob puts the characters back under this
 * transform at their cached positions.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Spine;
using Spine.Unity;
using TextFx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class RYLevelCompleteAlertScreen : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI m_levelCompletedText;
	[SerializeField] private RYHintBobController m_ryChefAnimationHint;

	[SerializeField] private RYHintBobController m_GingiManAnimation;
	[SerializeField] private RYHintBobController m_HumpyAnimation;
	[SerializeField] private RYHintBobController m_GummyBearAnimation;
	[SerializeField] private RYHintBobController m_BunnyAnimation;
	[SerializeField] public SkeletonGraphic mLevelCompleteFantasticChef;
	[SerializeField] public SpriteRenderer mWhiteBg;
	[SerializeField] public SpriteRenderer mPurpleBg;
	[SerializeField] public ParticleSystem mRayParticleEffect;
	[SerializeField] TextFxTextMeshProUGUI mFantasticText;

	// skip button
	[SerializeField] private Button m_SkipButton;
	/// <summary>
	/// Local position the skip text is snapped back to after its looping tweens are killed in
	/// TapToSkipAnimation.
	/// </summary>
	private Vector3 m_SkipTextPos = new Vector3(-58, -1010, 0);
	[SerializeField] private TextMeshProUGUI m_skipText;
	[SerializeField] private GameObject m_blackPanel;
	/// <summary>
	/// Overwritten from config in initializeAlertPanel. The skip UI is shown only when the current
	/// level is strictly greater than this value.
	/// </summary>
	[SerializeField] private int m_skipTextAllowedLevel;
	/// <summary>
	/// Set true by initializeAlertPanel and cleared by the first accepted tap, so
	/// TapToSkipAnimation acts at most once per initialization. At or below the allowed level it is
	/// cleared before the check, so taps there do nothing.
	/// </summary>
	private bool m_isSkipButtonTapTaken;

	/// <summary>
	/// Run this before the reset methods. The positions they restore are captured here, so calling
	/// them earlier would move the characters to Vector3.zero. Companions stay active but at zero
	/// scale, so they are invisible until PlayCutScene scales them up. The bunny reference is
	/// optional, and every use of it checks for null.
	/// </summary>
	public void initializeAlertPanel() 
	{
		mRayParticleEffect.gameObject.SetActive (false);
		m_SkipButton.gameObject.SetActive (false);
		// Both backgrounds start at zero alpha, so the DOFade calls in startTextAnimation fade
		// them in from fully transparent.
		mPurpleBg.color = new Color(0.4117647f, 0.20784314f, 0.5647059f, 0.0f); //ffffff 69 35 90 00
		mWhiteBg.color = new Color (1f, 1f, 1f, 0.0f);
		mLevelCompleteFantasticChef.gameObject.SetActive (false);
		m_isSkipButtonTapTaken = true;

		m_ryChefAnimationHint.gameObject.SetActive (false);
		bobPos = m_ryChefAnimationHint.transform.position;
		m_GingiManAnimation.gameObject.SetActive (true);
		m_GingiManAnimation.transform.localScale = Vector3.zero;
		GingiInitialPos = m_GingiManAnimation.transform.position;
		m_HumpyAnimation.gameObject.SetActive (true);
		m_HumpyAnimation.transform.localScale = Vector3.zero;
		HumpyInitialPos = m_HumpyAnimation.transform.position;
		m_GummyBearAnimation.gameObject.SetActive (true);
		m_GummyBearAnimation.transform.localScale = Vector3.zero; 
		GummyInitialPos = m_GummyBearAnimation.transform.position;
		if(m_BunnyAnimation != null )
		{
		m_BunnyAnimation.gameObject.SetActive (true);
		m_BunnyAnimation.transform.localScale = Vector3.zero; 
		BunnyInitialPos = m_BunnyAnimation.transform.position;
		}
		// The prompt is sized to zero here and only gets scale one in startTextAnimation when
		// skipping is allowed.
		m_skipText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_skip");
		m_skipText.transform.localScale = Vector3.zero;
		m_blackPanel.SetActive(false);
		m_skipTextAllowedLevel = RYConfigManager.SharedInstance().GetTapToSkipLevelNumber();
	}

	public void ShowLevelCompleteAlert() {
		GameSceneManager.SharedInstance ().mGridManager.hideBonusStar ();
		slideInAlertPanel();
	}

	void slideInAlertPanel() {
	}

	/// <summary>
	/// Shared between PlayCutScene, which clears it when it starts, and StopPlayCutScene, which
	/// sets it. The completion event is raised only while it is still false.
	/// </summary>
	private bool isStopCalled = false;

	private void slideInAnimationComplete() {
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_welldone_panel_01,false,0.0f,1.0f,1.0f);
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_nomovesdrop_01,false,0.0f,1.0f,1.0f);

		StartCoroutine (slideOutGoalPanel());
	}

	/// <summary>
	/// Timeline: after 1.5 s a rotating burst particle plays under this transform at offset
	/// (0,-60,0), and 1.0 s later the sliding sound plays, 2.5 s in all.
	/// </summary>
	IEnumerator slideOutGoalPanel() {
		AnimateBob ();
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds (1.0f);
		RYUserInterfaceManager.SharedInstance().PlayParticle(RYCellDisplayManager.SharedInstance ().GetParticles (RYCellDisplayManager.Particles.eRotatingBurst), this.transform, new Vector3(0,-60,0), 5.0f);

		yield return new WaitForSeconds (1.0f);
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01,false,0.0f,1.0f,1.0f);
	}

	private void slideOutAnimationComplete() {
		// The rewards coroutine runs on this behaviour, so deactivating this object also stops it.
		StartCoroutine (GameSceneManager.SharedInstance ().mGridManager.levelCompleteRewards ());
	}

	private void AnimateBob() {
	}

	private RectTransform teamRect;
	private float rectWidth;

	Vector3 bobPos;

	Vector3 GingiInitialPos;
	Vector3 HumpyInitialPos;
	Vector3 GummyInitialPos;
	Vector3 BunnyInitialPos;

	/// <summary>
	/// Hides the chef, restores the world position cached at initialization and re-parents it under
	/// this transform, then resets the companions and the bunny.
	/// </summary>
	public void ResetBob()
	{
		m_ryChefAnimationHint.gameObject.SetActive(false);
		m_ryChefAnimationHint.transform.position = bobPos;
		// SetParent keeps world position by default, so the position restored on the previous line
		// survives the re-parenting.
		m_ryChefAnimationHint.transform.SetParent (this.transform);
		ResetGingiMan ();
		ResetBunny ();
	}

    /// <summary>
    /// Only restores position and parent. The companions are hidden at the end of PlayCutScene or
    /// by ActiveYemmies, not here.
    /// </summary>
    public void ResetGingiMan()
    {
		m_GingiManAnimation.transform.position = GingiInitialPos;
		m_GingiManAnimation.transform.SetParent (this.transform);
		m_HumpyAnimation.transform.position = HumpyInitialPos;
		m_HumpyAnimation.transform.SetParent (this.transform);
		m_GummyBearAnimation.transform.position = GummyInitialPos;
		m_GummyBearAnimation.transform.SetParent (this.transform);
    }

    /// <summary>
    /// Undoes the appliance and recipe changes made when a bunny scene starts. With no bunny
    /// assigned, those calls are skipped too.
    /// </summary>
    public void ResetBunny()
    {
		if (m_BunnyAnimation != null) {
			m_BunnyAnimation.gameObject.SetActive (false);
			GameSceneManager.SharedInstance ().EnableRecipeAfterCutScenePlay ();
			GameSceneManager.SharedInstance ().mEnvtSystem.resetApplFalseForCutscenePlay();
			m_BunnyAnimation.transform.SetParent (this.transform);
		}
    }

	/// <summary>
	/// The chef is always moved under the current kitchen set and started on its clip. Per type it
	/// is then hidden at zero scale for GingiMan, until PlayCutScene tweens it up; deactivated for
	/// the bunny scene, when a bunny is assigned; or shown at 0.38 scale otherwise.
	/// </summary>
	public void StartCutSceneAnimation(CutSceneType sceneType)
	{
		// Empty for any type the lookup does not map.
		string animName = GetCutSceneBobAnimationName (sceneType);
		m_ryChefAnimationHint.transform.SetParent (GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform);
		m_ryChefAnimationHint.AssignCutSceneItemProperties (RYHintBobController.ItemAnimType.eBob);
		m_ryChefAnimationHint.gameObject.SetActive(true);
		m_ryChefAnimationHint.PlayCutSceneItemAnimation(animName,false,0.0f,null);

		if (sceneType == CutSceneType.eCutScene_GingiMan) 
		{
			m_ryChefAnimationHint.transform.localScale = Vector3.zero;
			m_GingiManAnimation.transform.SetParent (GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform);
			m_GingiManAnimation.AssignCutSceneItemProperties (RYHintBobController.ItemAnimType.eGingiMan);
			m_HumpyAnimation.transform.SetParent (GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform);
			m_HumpyAnimation.AssignCutSceneItemProperties (RYHintBobController.ItemAnimType.eHumpy);
			m_GummyBearAnimation.transform.SetParent (GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform);
			m_GummyBearAnimation.AssignCutSceneItemProperties(RYHintBobController.ItemAnimType.eGummyBear);
		}

		else if(sceneType == CutSceneType.eCutsceneBunny)
		{
			if(m_BunnyAnimation!=null)
			{
				m_ryChefAnimationHint.transform.localScale = Vector3.zero;
				m_ryChefAnimationHint.gameObject.SetActive(false);
				m_BunnyAnimation.transform.SetParent (GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform);
				GameSceneManager.SharedInstance().mEnvtSystem.setApplFalseForCutscenePlay();
				GameSceneManager.SharedInstance ().DisableRecipeForCutSceneType ();
				m_BunnyAnimation.AssignCutSceneItemProperties (RYHintBobController.ItemAnimType.eBunny);
			}

		}
		else
		{
			m_ryChefAnimationHint.transform.localScale = new Vector3 (0.38f, 0.38f, 0.38f);
		}

		StartCoroutine(PlayCutScene(animName, sceneType));
	}

	/// <summary>
	/// Places the characters relative to the kitchen set, then spends a wait budget so each scene
	/// lasts a fixed time. For example, eCutSceneLvl_2 waits 0.76 + 1.0 + 0.4 = 2.16 s, leaving 8.0
	/// - 2.16 = 5.84 s for the final wait, 8.0 s in all.
	/// </summary>
	IEnumerator PlayCutScene (string animName, CutSceneType sceneType) {
		isStopCalled = false;
		Vector3 applincePos = GameSceneManager.SharedInstance().mEnvtSystem.getCurrentKitchenSet().transform.position;
		int applinceOrder = GameSceneManager.SharedInstance().mEnvtSystem.GetApplinceOrderLayer();
		// The chef sorts two below the appliance layer, while the companions (+2, +3) and the
		// bunny (+5) sort above it.
		m_ryChefAnimationHint.ChangeSortingOrder(applinceOrder - 2);
		// With the kitchen set at (0,0,0), the chef lands at (-1.28,-1.1,0); GingiMan scenes lower
		// it to y = -1.4.
		m_ryChefAnimationHint.transform.position = new Vector3(applincePos.x - 1.28f, applincePos.y - 1.1f, applincePos.z);

		if (sceneType == CutSceneType.eCutScene_GingiMan) {
			m_ryChefAnimationHint.transform.position = new Vector3(applincePos.x - 1.28f, applincePos.y - 1.4f, applincePos.z);
			m_GingiManAnimation.ChangeSortingOrder(applinceOrder + 2);	
			m_GingiManAnimation.transform.position = new Vector3(applincePos.x + 0.50f, applincePos.y - 0.12f, applincePos.z);
			// Each companion is placed and its clip started while still at zero scale. It becomes
			// visible when its scale is set 1.4 s into the timing block.
			m_GingiManAnimation.transform.localScale = new Vector3(0,0,0);
			m_GingiManAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eGingiMan),false,0.0f,null);
			m_HumpyAnimation.ChangeSortingOrder(applinceOrder + 2);	
			m_HumpyAnimation.transform.position = new Vector3(applincePos.x - 1.8f, applincePos.y - 0.15f, applincePos.z);
			m_HumpyAnimation.transform.localScale = new Vector3(0,0,0);
			m_HumpyAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eHumpy),false,0.0f,null);
			m_GummyBearAnimation.ChangeSortingOrder(applinceOrder + 3);	
			m_GummyBearAnimation.transform.position = new Vector3(applincePos.x + 1f, applincePos.y - 0.38f, applincePos.z);
			m_GummyBearAnimation.transform.localScale = new Vector3(0,0,0);
			m_GummyBearAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eGummyBear),false,0.0f,null);
		}
		else if(sceneType == CutSceneType.eCutsceneBunny)
		{
			if(m_BunnyAnimation!=null)
			{
				m_GingiManAnimation.gameObject.SetActive(false);
				m_HumpyAnimation.gameObject.SetActive(false);
				m_GummyBearAnimation.gameObject.SetActive(false);
				m_ryChefAnimationHint.gameObject.SetActive(false);
				m_BunnyAnimation.ChangeSortingOrder(applinceOrder + 5);	
				// On iPhone X the kitchen-set coordinates, shifted 0.40 left in x, are written as
				// a local position; other devices use the world position unchanged.
				if(RYUtilities.IsDeviceIPhoneX())
				{
					m_BunnyAnimation.transform.localPosition	= new Vector3(applincePos.x - 0.40f, applincePos.y, applincePos.z);
				}
				else
				{
					m_BunnyAnimation.transform.position	= new Vector3(applincePos.x, applincePos.y, applincePos.z);
				}
				m_BunnyAnimation.transform.localScale = new Vector3(0.22f,0.22f,0.22f);
				m_BunnyAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eBunny),false,0.0f,null);
			}
		}

		// Default total for the final wait. Branches below subtract the time they already waited,
		// so most scenes total about 8 s.
		float finalWaitTime = 8.0f;
		if (sceneType == CutSceneType.eCutScene_GingiMan) 
		{
			yield return new WaitForSeconds(1.0f);
			m_ryChefAnimationHint.transform.DOScale(new Vector3(0.38f, 0.38f, 0.38f),0.4f);
			m_ryChefAnimationHint.PlayCutSceneItemAnimation(animName,false,1.0f,null);
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_vo_cutscene4_humming, false, 0.0f, 1.0f, 1.0f);
			yield return new WaitForSeconds (0.4f);
			m_HumpyAnimation.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			m_GummyBearAnimation.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			m_GingiManAnimation.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			m_GingiManAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eGingiMan),false,1.0f,null);
			m_HumpyAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eHumpy),false,1.0f,null);
			m_GummyBearAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eGummyBear),false,1.0f,null);
			finalWaitTime = 6.5f;
			// Each sound re-checks that the chef is still active, so a ResetBob during the waits
			// silences the rest. Example: with the chef active, the wait is 1.0 + 0.4 + 2.8 + 0.6
			// + (6.5 - 3.4) = 7.9 s.
			if (m_ryChefAnimationHint.gameObject.activeSelf) {
				finalWaitTime -= 3.4f;
				yield return new WaitForSeconds (2.8f);
				if (m_ryChefAnimationHint.gameObject.activeSelf) {
					RYSoundManager.SharedInstance ().PlaySFX (AudioClips.sx_vo_cutscene4_curiousity, false, 0.0f, 1.0f, 1.0f);
				}
				yield return new WaitForSeconds (0.6f);
				if (m_ryChefAnimationHint.gameObject.activeSelf) {
					RYSoundManager.SharedInstance ().PlaySFX (AudioClips.sx_cutscene4_chasing, false, 0.0f, 1.0f, 1.0f);
				}
			}
		}
		else if (sceneType == CutSceneType.eCutsceneBunny)
		{
			// The budget is not reduced here, so with a bunny the scene lasts 6.5 + 8.0 = 14.5 s.
			if(m_BunnyAnimation!=null)
			{
				m_BunnyAnimation.PlayCutSceneItemAnimation(GetItemAnimName(RYHintBobController.ItemAnimType.eBunny),false,1.0f,null);
				yield return new WaitForSeconds (6.5f);
			}
		}
		else 
		{
			m_HumpyAnimation.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			m_GummyBearAnimation.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			m_GingiManAnimation.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			m_ryChefAnimationHint.PlayCutSceneItemAnimation(animName,false,1.0f,null);
		}
		// The smoke change event is raised 0.76 s and 1.76 s into this block, and the dropping
		// sound plays 0.4 s later, 2.16 s in all.
		if (sceneType == CutSceneType.eCutSceneLvl_2) {
			yield return new WaitForSeconds (0.76f);
			finalWaitTime -= 0.76f;
			GameEventManager.Instance.onEventSmokeChange (255);
			yield return new WaitForSeconds (1.0f);
			finalWaitTime -= 1.0f;
			GameEventManager.Instance.onEventSmokeChange (100);
			finalWaitTime -= 0.4f;
			yield return new WaitForSeconds (0.4f);
			if (m_ryChefAnimationHint.gameObject.activeSelf) {
				RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_dropping_vegetables, false, 0.0f, 1.0f, 1.0f);
			}
		}

		switch (sceneType) {
		case CutSceneType.eCutSceneLvl_1:
			if (m_ryChefAnimationHint.gameObject.activeSelf) {
				// The whole 3.4 s is taken up front (0.6 + 2.8), leaving a 4.6 s final wait. If
				// the chef is inactive, nothing is subtracted and the full 8.0 s is waited.
				finalWaitTime -=	3.4f;
				yield return new WaitForSeconds (0.6f);
				if (m_ryChefAnimationHint.gameObject.activeSelf) {
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_vo_cutscene1_smelling, false, 0.0f, 1.0f, 1.0f);
				}
				yield return new WaitForSeconds (2.8f);
				if (m_ryChefAnimationHint.gameObject.activeSelf) {
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_vo_cutscene1_smiling, false, 0.0f, 1.0f, 1.0f);
				}
			}
			break;
		case CutSceneType.eCutSceneLvl_2:
			break;
		case CutSceneType.eCutSceneLvl_3:
			finalWaitTime -= 2.8f;
			yield return new WaitForSeconds (2.8f);
			if (m_ryChefAnimationHint.gameObject.activeSelf) {
				RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_vo_cutscene3_praising, false, 0.0f, 1.0f, 1.0f);
			}
			break;
		default:
			break;
		}

		// After the budget the companions are hidden whatever the scene type. The completion event
		// is skipped if StopPlayCutScene ran meanwhile.
		yield return new WaitForSeconds (finalWaitTime);
		m_GummyBearAnimation.gameObject.SetActive (false);
		m_HumpyAnimation.gameObject.SetActive (false);
		m_GingiManAnimation.gameObject.SetActive (false);
		if (!isStopCalled) {
			GameEventManager.Instance.onEventCutSceneCompleate (false);
		}
		yield return null;
	}

	/// <summary>
	/// Setting the flag keeps a running PlayCutScene from raising the completion event. The
	/// companions are hidden 0.7 s later by ActiveYemmies.
	/// </summary>
	public void StopPlayCutScene () {
		isStopCalled = true;
		StopCoroutine (PlayCutScene ("", CutSceneType.eCutSceneLvl_1));
		StartCoroutine(ActiveYemmies());
	}

	IEnumerator ActiveYemmies () {
		yield return new WaitForSeconds (0.7f);
		m_GummyBearAnimation.gameObject.SetActive (false);
		m_HumpyAnimation.gameObject.SetActive (false);
		m_GingiManAnimation.gameObject.SetActive (false);
	}

	/// <summary>
	/// Chef clip name per scene type. Unmapped types give an empty string, which
	/// StartCutSceneAnimation still passes to the chef.
	/// </summary>
	public string GetCutSceneBobAnimationName(CutSceneType type)
	{
		string bobAnimName = string.Empty;

		switch (type) 
		{
		case Remy.CutSceneType.eCutSceneLvl_1:
			bobAnimName = "cut_lvl_1";
			break;
		case Remy.CutSceneType.eCutSceneLvl_2:
			bobAnimName = "cut_lvl_2";
			break;
		case Remy.CutSceneType.eCutSceneLvl_3:
			bobAnimName = "cut_lvl_3";
			break;
		case Remy.CutSceneType.eCutScene_GingiMan:
			bobAnimName = "cut_lvl_4_droid";
			break;
		case CutSceneType.eCutsceneBunny:
			bobAnimName = "bunny4";
			break;
		default:
			break;
		}
		return bobAnimName;
	}

	/// <summary>
	/// String key per scene type, parallel to GetCutSceneBobAnimationName; unmapped types give an
	/// empty string.
	/// </summary>
	public string GetCutSceneStringKey(CutSceneType type)
	{
		string bobAnimName = string.Empty;

		switch (type) 
		{
		case Remy.CutSceneType.eCutSceneLvl_1:
			bobAnimName = "CutScene_1";
			break;
		case Remy.CutSceneType.eCutSceneLvl_2:
			bobAnimName = "CutScene_2";
			break;
		case Remy.CutSceneType.eCutSceneLvl_3:
			bobAnimName = "CutScene_3";
			break;
		case Remy.CutSceneType.eCutScene_GingiMan:
			bobAnimName = "CutScene_AndroidMan";
			break;
		case CutSceneType.eCutsceneBunny:
			bobAnimName = "bunny_cutscene";
			break;
		default:
			break;
		}
		return bobAnimName;
	}

	/// <summary>
	/// All three companions share one clip name, and the bunny uses the same clip name as the
	/// chef's bunny scene.
	/// </summary>
	public string GetItemAnimName(RYHintBobController.ItemAnimType itemType)
	{
		string createPackagePrefabPath = string.Empty;

		switch (itemType) {
		case RYHintBobController.ItemAnimType.eGingiMan:
			createPackagePrefabPath = "cut_sc_4";
			break;
		case RYHintBobController.ItemAnimType.eGummyBear:
			createPackagePrefabPath = "cut_sc_4";
			break;
		case RYHintBobController.ItemAnimType.eHumpy:
			createPackagePrefabPath = "cut_sc_4";
			break;
		case RYHintBobController.ItemAnimType.eBunny:
			createPackagePrefabPath = "bunny4";
			break;
		default:
			break;
		}
		return createPackagePrefabPath;
	}

	/// <summary>
	/// The ray effect rotates -360 degrees every 2 s, relative and looping forever. The backgrounds
	/// fade in over 0.3 s, and the rays appear once the white fade ends.
	/// </summary>
	public void startTextAnimation()
	{
		mRayParticleEffect.transform.DORotate(new Vector3(0.0f,0.0f,-360f),2.0f, RotateMode.Fast).SetRelative().SetLoops(-1);
		mPurpleBg.DOFade(0.803921568627451f,0.3f);
		mWhiteBg.DOFade(0.8705882352941177f,0.3f).OnComplete(() =>
			{
				mRayParticleEffect.gameObject.SetActive(true);
				mRayParticleEffect.Play();
			});
		// Tweening z to its current value changes nothing; it acts as a 2 s timer, after which the
		// backgrounds fade out and the rays are hidden after the 0.1 s white fade.
		transform.DOMoveZ(transform.position.z, 2.0f).OnComplete (() => 
			{
				mPurpleBg.DOFade(0f, 0.3f);
				mWhiteBg.DOFade(0f, 0.1f).OnComplete(() => {mRayParticleEffect.gameObject.SetActive(false);});
			});
		GameSceneManager.SharedInstance ().mGridManager.stopBlackOverlay();
		RYSoundManager.SharedInstance ().PlaySFX (AudioClips.sx_level_complete_logo_animation, false, 0.0f, 1.0f, 1.0f);
		if (RYGamePlayer.SharedInstance ().CURRENT_LEVEL > m_skipTextAllowedLevel) {
			m_blackPanel.SetActive (true);
			m_SkipButton.gameObject.SetActive (true);
			m_skipText.gameObject.SetActive (true);
			m_skipText.transform.localScale = Vector3.one;
			// From() slides the text in from y = -2000 to its current position over 0.3 s, then
			// pulses it to 1.1 scale in an endless yoyo until TapToSkipAnimation kills the tweens.
			m_skipText.transform.DOLocalMoveY (-2000.0f, 0.3f).SetEase (Ease.Linear).From ().OnComplete (() => {
				m_skipText.transform.DOScale (new Vector3 (1.1f, 1.1f, 0f), 0.8f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
			});
		} else {
			DisableSkipText ();
		}
		mLevelCompleteFantasticChef.gameObject.SetActive(true);
		// Removing before adding keeps a single subscription even if this method runs more than
		// once.
		mLevelCompleteFantasticChef.AnimationState.Complete -= OnTextAnimComplete;
		mLevelCompleteFantasticChef.AnimationState.Complete += OnTextAnimComplete;
		mLevelCompleteFantasticChef.AnimationState.SetAnimation(0,"animation",false);
	}

	/// <summary>
	/// Removes itself, so each animation play starts the rewards once, then hides the chef
	/// animation.
	/// </summary>
	void OnTextAnimComplete( TrackEntry inEntry )
	{
		StartCoroutine (GameSceneManager.SharedInstance ().mGridManager.levelCompleteRewards ());
		mLevelCompleteFantasticChef.AnimationState.Complete -= OnTextAnimComplete;
		mLevelCompleteFantasticChef.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the rewards after a fixed 4.4 s instead of waiting for the animation's Complete
	/// event.
	/// </summary>
	IEnumerator TextAnimationCompleate()
	{
		yield return new WaitForSeconds(4.4f);
		StartCoroutine (GameSceneManager.SharedInstance ().mGridManager.levelCompleteRewards ());
	}

	#region Tap to skip

	/// <summary>
	/// Skip path: flags the recipe effect as running and skipped and raises the completed action.
	/// It then detaches OnTextAnimComplete so the rewards coroutine is not started here, and stops
	/// the blast booster coroutine when a grid manager exists.
	/// </summary>
	public void TapToSkipAnimation()
	{
		if (RYGamePlayer.SharedInstance ().CURRENT_LEVEL <= m_skipTextAllowedLevel) {
			m_isSkipButtonTapTaken = false;
		}
		if (m_isSkipButtonTapTaken) {
			GameSceneManager.SharedInstance ().IS_NEW_RECIEPE_EFFECT_RUNNING = true;
			GameSceneManager.SharedInstance().mNewRecipeEffect.IS_SKIP_BUTTON_PRESSED = true;
			GameEventManager.Instance.OnGameEventCompletedAction ();
			m_isSkipButtonTapTaken = false;
			mLevelCompleteFantasticChef.AnimationState.Complete -= OnTextAnimComplete;
			mLevelCompleteFantasticChef.gameObject.SetActive (false);
			// Killing the tweens stops the endless scale pulse before the text is snapped back to
			// its fixed position.
			m_skipText.gameObject.transform.DOKill(false);
			m_skipText.transform.localPosition = m_SkipTextPos;
			var gridManager = GameSceneManager.SharedInstance ().mGridManager;
			if(gridManager!=null)
			{
				gridManager.StopCoroutineForBlastBooster ();
			}
		}
	}

	/// <summary>
	/// Hides only the prompt and the black panel; the skip button's own state is left unchanged.
	/// </summary>
	public void DisableSkipText()
	{
		m_skipText.gameObject.SetActive (false);
		m_blackPanel.SetActive (false);
	}
	#endregion
}
