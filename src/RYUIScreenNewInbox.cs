/*
 * Inbox screen that lists crew help messages and stored inbox items as cloned cells. On entry it
 * resets the level map animation, hides both crew panels and the cell template, and shows a
 * spinning loader. It then requests messages from ClanManager. Every callback branch ends in
 * DisplayCells, either directly or after the messages are pooled. DisplayCells builds cells from
 * the cached crew messages and then from the stored items. If there are none, it shows either a
 * go-to-crew panel or a level requirement. CAN_CLAIM stays false from the request until the cells
 * are displayed. Claims refresh the cells, and once all are hidden the list is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using Remy;
using Remy.UserInterface;
using AlmeviaTextConstants;
using UnityEngine.EventSystems;
using TMPro;
using DG;
using DG.Tweening;
using ZaldaLia.ClanSystem;


public class RYUIScreenNewInbox : RYUserInterface 
{
	/// <summary>
	/// Template kept in the scene and deactivated on entry; only its clones are activated.
	/// </summary>
	[SerializeField] RYUIScreenNewInboxCellDetails m_inboxCellPrefab;
	[SerializeField] Transform m_inboxCellPrefabParent;
	[SerializeField] GameObject m_loadingObj;
	[SerializeField] Sprite[] m_sourceIconSprites;
	[SerializeField] Sprite[] m_itemSprites;
	[SerializeField] Material m_grayScaleMaterial;
	[SerializeField] GameObject mGotoClanPanel;

	#region LOCALIZATION

	[Header ("Localization_Text")]
	[SerializeField] TextMeshProUGUI m_titleText;
	[SerializeField] TextMeshProUGUI m_titleText1;
	[SerializeField] TextMeshProUGUI mGotoClanDescText;
	[SerializeField] TextMeshProUGUI mGotoClanButtonText;
	[SerializeField] GameObject mReachToAccesClanPanel;
	[SerializeField] TextMeshProUGUI mReachToAccesClanDesc;
	[SerializeField] TextMeshProUGUI m_flyerText;
	#endregion

	bool m_tweenPlaying;
	/// <summary>
	/// Filled by CreateCellUI; clearing it in OnItemClaim drops the references but leaves the cell
	/// objects under the parent.
	/// </summary>
	List<RYUIScreenNewInboxCellDetails> m_inboxCellList = new List<RYUIScreenNewInboxCellDetails>();
	bool mIsGotoClanClicked;
	[SerializeField] Image mflyerObjPrefab;

	public Material GRAY_MATERIAL { get{ return m_grayScaleMaterial; } }
	public bool CAN_CLAIM { get; set; }
	public Image FlyerObject
	{
		get
		{
			return mflyerObjPrefab;
		}
	}

	public override void OnDialogueEntryAnimationStarted ()
	{
		RYLevelMapScreen levelMapScreen = null;
		try
		{
			levelMapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).GetComponent<RYLevelMapScreen>();
		}
		catch
		{
		}

		if(levelMapScreen != null )
		{
			levelMapScreen.ResetAnimation();
		}
		mIsGotoClanClicked = false;
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("inbox");
		m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("inbox");
		mGotoClanPanel.SetActive (false);
		mReachToAccesClanPanel.SetActive (false);
		m_inboxCellPrefab.gameObject.SetActive(false);
		InitialiseScreen();

		base.OnDialogueEntryAnimationStarted ();
	}

	void EnableLoading(bool enable)
	{
		m_inboxCellPrefabParent.gameObject.SetActive(!enable);
		m_loadingObj.SetActive(enable);
		// Stops any running rotation without completing it, so repeated calls never stack tweens.
		m_loadingObj.transform.DOKill(false);
		if(enable)
		{
			// Relative -360 degrees per second with loop count -1, meaning it repeats until
			// killed.
			m_loadingObj.transform.DORotate(new Vector3(0,0,-360),1f).SetRelative(true).SetLoops(-1);
		}
	}

	/// <summary>
	/// Waits two seconds, then reports success with a null list to the handler.
	/// </summary>
	IEnumerator EditorPurchase(System.Action<bool,List<object>> OnCompletionHnadler)
	{
		yield return new WaitForSeconds(2f);
		OnCompletionHnadler.Invoke(true,null);
	}

	void DisplayCells()
	{
		EnableLoading(false);
		RYCrewHelpMessagePooling.CachedMessageInfo mcahcedMsgData = RYUserConfigManager.SharedInstance().GetCachedCrewMessages();
		if(mcahcedMsgData!= null && mcahcedMsgData.mCachedRequests != null && mcahcedMsgData.mCachedRequests.Count >0)
		{
			for(int i = 0; i < mcahcedMsgData.mCachedRequests.Count; i++)
			{
				NewInboxData dataToCreate = new NewInboxData(mcahcedMsgData.mCachedRequests[i]);
				CreateCellUI(dataToCreate);
			}
		}
		List<NewInboxData> nonCreditedResourceList = RYUserConfigManager.SharedInstance().GetInboxItem();
		for(int i = 0; i < nonCreditedResourceList.Count; i++)
		{
			CreateCellUI(nonCreditedResourceList[i]);
		}

		if(m_inboxCellList.Count == 0)
		{
			// Completed level count plus one is the current level: with 9 completed and a minimum
			// of 10, 9 + 1 >= 10 shows the crew panel. A special event screen shows it at any
			// level.
			if ((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) >= RYConfigManager.SharedInstance().ChefCrewConfig.MinLevelToCreateCrew || RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN) 
			{
				mGotoClanPanel.SetActive (true);
				mGotoClanDescText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("ask_in_crew_desc");
				mGotoClanButtonText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("ask_in_crew_button");
			} 
			else
			{
				mReachToAccesClanPanel.SetActive(true);
				// The minimum level fills the localized string's format placeholder.
				mReachToAccesClanDesc.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("reach_lvl_to_access_crew"),RYConfigManager.SharedInstance().ChefCrewConfig.MinLevelToCreateCrew);
			}
		}
		CAN_CLAIM = true;
	}

	IEnumerator CreateCells(List<MessageInfo> inMessages)
	{
		// Stops any earlier pooling run before pooling the new messages. The loop then yields
		// kPointOneTwoSeconds between checks until processing ends.
		RYCrewHelpMessagePooling.Instance.StopProcessing();
		RYCrewHelpMessagePooling.Instance.PoolAllCrewClaimMessages(inMessages);
		while(RYCrewHelpMessagePooling.Instance.IsProcessingMessage)
			yield return RYConstants.kPointOneTwoSeconds;
		DisplayCells();
	}

	void InitialiseScreen()
	{
		CAN_CLAIM = false;
		EnableLoading (true);
		// Asks for credited-resource messages with the arguments 1000 and 1. A failed request, a
		// non-OK status or a null message array still shows the locally stored items.
		ClanManager.Instance.GetMessages(
			(RequestStatus status,ServerResponseGetMessages response)=>
		{
			if(status == RequestStatus.eSuccess)
			{ 
				if(response.Status == ServerStatusCode.eOk)
				{
					if(response.Messages != null)
					{
						StartCoroutine(CreateCells(response.Messages == null ? null : response.Messages.ToList<MessageInfo>()));
					}
					else
					{
						DisplayCells();
					}
				}
				else
				{
					DisplayCells();
				}
			}
			else
			{
				DisplayCells();					
			}
		}
		,1000,1,ChatMessageType.eCreditedResource);
	}

	void OnUpdateMessageUnit()
	{

	}

	void CreateCellUI(NewInboxData dataTopass)
	{
		// SetParent with false keeps the clone's local layout values, and the scale is then forced
		// back to one.
		RYUIScreenNewInboxCellDetails instance = Instantiate(m_inboxCellPrefab);
		instance.gameObject.SetActive(true);
		instance.transform.SetParent(m_inboxCellPrefabParent,false);
		instance.transform.localScale = Vector3.one;
		m_inboxCellList.Add(instance);
		instance.Initialise(dataTopass,OnUpdateMessageUnit);
	}

	public void OnItemClaim(NewInboxItemType itemType)
	{
		// All cells are refreshed first so that the inactive count below reflects the claim.
		int count = m_inboxCellList.Count;
		for(int i=0;i<count;i++)
		{
			m_inboxCellList[i].RefreshCell();
		}
		int inactiveCellCount = 0;
		for(int i = 0;i<count;i++)
		{
			if(!m_inboxCellList[i].gameObject.activeSelf)
				inactiveCellCount++;
		}
		// With no cells at all, 0 == 0 also holds, so DisplayCells rebuilds the list and can show
		// the empty-state panel.
		if(inactiveCellCount == m_inboxCellList.Count)
		{
			m_inboxCellList.Clear();
			DisplayCells();
		}
	}

	public Sprite GetProfilSpriteForType(NewInboxItemSourceEnum itemType)
	{
		Sprite tempSprite = null;
		// Indexed by the enum's numeric value, so the sprite array order must match the enum; an
		// out-of-range value throws.
		tempSprite = m_sourceIconSprites[(int)itemType];
		return tempSprite; 
	}

	public Sprite GetItemSpriteForType(NewInboxItemType itemType)
	{
		Sprite tempSprite = null;
		// Only hearts map to a sprite; any other type returns null.
		switch(itemType)
		{
		case NewInboxItemType.eHearts:
			tempSprite = m_itemSprites[0];
			break;
		}
		return tempSprite; 
	}

	public void OnClickGotoClan()
	{
		// The flag is read after the exit animation completes, so the crew screens open only once
		// this one has closed.
		mIsGotoClanClicked = true;
		OnBackButtonClick ();
	}

	public override void OnDialogueExitAnimationCompleted ()
	{
		base.OnDialogueExitAnimationCompleted ();
		if(mIsGotoClanClicked)
		{
			// A player with no crew username goes to name entry; otherwise the crew screen opens
			// and receives this screen's UI_STATE.
			if (string.IsNullOrEmpty (RYUserConfigManager.SharedInstance ().GetUsernameInCrew ())) 
			{
				RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.UICrewEnterName);
			} 
			else 
			{
				UserInterfaceCommunicationData communicationData = new UserInterfaceCommunicationData(UI_STATE,AlertStatus.eNuetral);
				RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.UIChefCrewScreen, communicationData);
			}
		}
	}

	public void AnimateFlyerText(string textValue)
	{
		// Calls made while a flyer is running are ignored; the flag is cleared only when the fade
		// completes.
		if(!m_tweenPlaying)
		{
			m_flyerText.gameObject.SetActive(true);
			m_flyerText.text = textValue;
			m_tweenPlaying = true;
			// Starts at y -750 and rises 200 units to -550 over 2 s. It fades over 3 s with
			// InExpo, so it stays mostly opaque until near the end.
			m_flyerText.transform.localPosition = new Vector3 (0, -750, 0);
			// Alpha is reset to 1 so that each flyer fades from fully visible.
			ColorTweenUpdate(1);
			m_flyerText.transform.DOLocalMoveY (-550, 2);
			m_flyerText.DOFade (0, 3).SetEase (Ease.InExpo).OnComplete (ColorTweenComplete);
		}
	}

	void ColorTweenUpdate(float val)
	{
		m_flyerText.color = new Color(1,1,1,val);
	}

	void ColorTweenComplete()
	{
		m_tweenPlaying = false;
	}

}
