/*
 * Shows an in-game tutorial in which a chef model scales in, then a callout with a localized hint
 * pops up, and back closes it only after the callout finishes. UpdateDetails stores the chef, the
 * hint key and the tutorial type taken from game-scene data. SetUpUI and AnimateChef read those
 * values when the entry animation starts. In the magic wand variant, a highlight object is placed
 * over the magic wand entry of the booster scroll list after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using Remy;
using Remy.UserInterface;

public class RYUIScreenChefHintInGame : RYUserInterface {

	[SerializeField] private TextMeshProUGUI m_calloutString;
	[SerializeField] public Transform m_callout;
	[SerializeField] public RYChefUI mChefModel;
	[SerializeField] private GameObject m_booster_MW_Object;

	private ChefType m_chefId;
	/// <summary>
	/// Stays false until the callout finishes scaling, so back cannot close the dialog
	/// mid-animation.
	/// </summary>
	private bool m_canTakeBackBtnTap = false;
	private string m_hintString = string.Empty;

	enum TutType{
		MAGIC_WAND,
		CHEF_HINT
	};

    /// <summary>
    /// UpdateDetails does not reset this, so when no dictionary arrives the previous opening's type
    /// is kept.
    /// </summary>
    TutType m_tutType = TutType.CHEF_HINT;
	/// <summary>
	/// Starts from defaults (Amy, "greetings"). At or above the magic wand unlock level, it
	/// quick-scrolls the booster list.
	/// </summary>
	public override void UpdateDetails (object data)
	{
        if ((RYGamePlayer.SharedInstance().CURRENT_LEVEL) >= System.Convert.ToInt32(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(VirtualPurchaseItems.eMagicWand, VirtualItemsParam.eUnlockLevel)))
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.m_scrollController.QuickScroll(3);

        StartCoroutine(DisableScrollForBooster());
        m_booster_MW_Object.SetActive(false);
		m_chefId = ChefType.eAmy;
		m_hintString = "greetings";
		m_canTakeBackBtnTap = false;
		if (data != null) {
			RYUserInterface.UserInterfaceCommunicationData interfaceData = data as RYUserInterface.UserInterfaceCommunicationData;

			// Only GameScene data is read; any other source keeps the defaults.
			switch (interfaceData.mSourceState) {
			case UserInterfaceStates.GameScene:
				if (interfaceData.mOtherData != null) {
					Dictionary<string, object> receivedData = interfaceData.mOtherData as Dictionary<string, object>;
                    // Both branches read chef_id and hint_string, so either key missing throws.
                    // The flag only picks the tutorial type.
                    if (receivedData.ContainsKey("isMagicWandTut") && System.Convert.ToBoolean(receivedData["isMagicWandTut"]))
                    {
                        m_chefId = (ChefType)System.Convert.ToInt32(receivedData["chef_id"]);
                        m_hintString = receivedData["hint_string"].ToString();
                        m_tutType = TutType.MAGIC_WAND;
                    }
                    else
                    {
                        m_chefId = (ChefType)System.Convert.ToInt32(receivedData["chef_id"]);
                        m_hintString = receivedData["hint_string"].ToString();
                        m_tutType = TutType.CHEF_HINT;
                    }
				}
				break;
			}
		}

		// On iPhone X the chef is moved to y -120 and the callout to y 200, keeping their x and z.
		if (RYUtilities.IsDeviceIPhoneX ()) {
			Vector3 tempPosition=mChefModel.gameObject.transform.localPosition;
			mChefModel.gameObject.transform.localPosition=new Vector3(tempPosition.x,-120,tempPosition.z);
			Vector3 tutTextPosition=m_callout.gameObject.gameObject.transform.localPosition;
			m_callout.gameObject.transform.localPosition=new Vector3(tutTextPosition.x,200,tutTextPosition.z);
		}

		base.UpdateDetails (data);
	}

    IEnumerator DisableScrollForBooster()
    {
        yield return RYConstants.kPointFourSeconds;

        GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.DisableInGameAnimation();
    }

    /// <summary>
    /// After the delay, it puts the highlight over each magic wand entry, so the last one found
    /// wins. With none, the highlight stays hidden from UpdateDetails.
    /// </summary>
    IEnumerator UpdatePosition()
    {
		yield return RYConstants.kPointFourSeconds;
		List<RYInGameUI> currentInGameBoosterUI= GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.m_scrollView.getList();
		if (currentInGameBoosterUI != null) {
				for (int i = 0; i < currentInGameBoosterUI.Count; i++) {
					if(currentInGameBoosterUI[i].m_currentInGameType==InGameUIDisplay.eMagicWand)
					{
						m_booster_MW_Object.transform.position = currentInGameBoosterUI[i].transform.position;
						m_booster_MW_Object.SetActive (true);
					}
				}
		}
    }

	public override void OnDialogueEntryAnimationStarted ()
	{
		base.OnDialogueEntryAnimationStarted ();
		SetUpUI ();
		AnimateChef ();
	}

	void SetUpUI()
	{
        switch (m_tutType)
        {
            case TutType.MAGIC_WAND:
                StartCoroutine(UpdatePosition());
                break;

            case TutType.CHEF_HINT:
                m_booster_MW_Object.SetActive(false);
                break;
        }
	}

	/// <summary>
	/// Both start at zero scale. The chef grows to 0.6 over one second, and the callout follows in
	/// OnAnimationComplete.
	/// </summary>
	void AnimateChef()
	{
		m_callout.localScale = Vector3.zero;
		mChefModel.transform.localScale = Vector3.zero;
		mChefModel.AssignChefProperties ((int)m_chefId);
		mChefModel.transform.DOScale (new Vector3 (0.6f, 0.6f, 0.6f), 1).OnComplete (OnAnimationComplete).SetEase(Ease.OutExpo);
	}


	/// <summary>
	/// The callout grows to 0.2 in 0.3 seconds; only then is back accepted.
	/// </summary>
	private void OnAnimationComplete()
	{
		mChefModel.PlayChefAnimation(ChefAnimationStatus.eIdleAnim);
		m_callout.DOScale (new Vector3 (0.2f, 0.2f, 0.2f), 0.3f).OnComplete (() => {
			m_canTakeBackBtnTap = true;
		});
		m_calloutString.text = RYLocalizationManager.SharedInstance ().getLocalizedString (m_hintString);
	}

	public override void OnBackButtonClick ()
	{
		// Closing restores all chefs' visibility and the upgrade chef button before the base back
		// handling.
		if (m_canTakeBackBtnTap) {
			if (GameSceneManager.SharedInstance () != null) {
				GameSceneManager.SharedInstance ().mChefController.setAllChefsVisiblity (true);

                GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.EnableUpgradeChefButton(true, false);
            }
			base.OnBackButtonClick ();
		}
	}
}
