/*
 * Runs every crew action through ClanManager's callback requests, and each reply goes through
 * Succeeded, which writes the status line whenever a request fails. Refresh is the hub. It picks
 * the panel by membership, then either runs a search or fetches the crew's details, which in turn
 * load the chat. Search results, members and leaderboards share one list of cells, so each filler
 * clears it before adding rows. Chat rows are rebuilt whole on each load, and the liked and helped
 * message ids in user config are trimmed to the page just fetched. On exit, a screen reached from
 * the map's crew invites lets the map's pop-up chain go on.
 */
using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZaldaLia.ClanSystem;

/// <summary>
/// The chef crew screen (UIChefCrewScreen). Without a crew: create one under a name, or search the crews and join one.
/// In a crew: its name and members, its chat (send a message, like a mate's message, help a mate's request for lives,
/// ask the crew for lives once a day), the crew and player leaderboards, and leaving the crew.
/// </summary>
public class RYUIScreenChefCrew : RYUserInterface
{
	#region VARIABLES

	/// <summary>
	/// Page size passed to GetMessages (always page 1), so the chat shows at most this many
	/// messages and the stored liked and helped ids follow the same window.
	/// </summary>
	private const int kMessageCount = 20;
	/// <summary>
	/// Passed unchanged to SendRequestMessage, together with kLivesRequestLimit, as its two numeric
	/// arguments.
	/// </summary>
	private const int kLivesResourceType = 1;
	private const int kLivesRequestLimit = 5;

	[SerializeField] private GameObject			mNoCrewPanel;
	[SerializeField] private InputField			mCrewNameInput;
	[SerializeField] private InputField			mSearchInput;
	[SerializeField] private GameObject			mCrewPanel;
	[SerializeField] private TextMeshProUGUI	mCrewNameText;
	[SerializeField] private InputField			mChatInput;
	[SerializeField] private TextMeshProUGUI	mStatusText;
	[SerializeField] private RectTransform		mListParent;
	[SerializeField] private RectTransform		mMessagesParent;
	[SerializeField] private RYChefCrewCell		mCellPrefab;

	/// <summary>
	/// Holds whichever of search results, members or leaderboard rows was filled last; every filler
	/// clears it first.
	/// </summary>
	private readonly List<RYChefCrewCell> mListCells = new List<RYChefCrewCell>();
	/// <summary>
	/// Chat rows under mMessagesParent; only LoadMessages and leaving the crew clear them.
	/// </summary>
	private readonly List<RYChefCrewCell> mMessageCells = new List<RYChefCrewCell>();
	/// <summary>
	/// Kept so the exit can tell whether the map's chain is waiting. The as-cast leaves it null for
	/// any other data, and IsFromMapChain then returns false.
	/// </summary>
	private UserInterfaceCommunicationData mOpenerData;

	#endregion

	#region LIFECYCLE

	public override void UpdateDetails(object data)
	{
		mOpenerData = data as UserInterfaceCommunicationData;
		base.UpdateDetails(data);
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		base.OnDialogueEntryAnimationStarted();
		// Clears any status left from an earlier opening before Refresh can set a new one.
		ShowStatus(string.Empty);
		Refresh();
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		if (RYUIScreenCrewInvite.IsFromMapChain(mOpenerData))
		{
			RYUIScreenCrewInvite.GoOnWithMapChain();
		}
	}

	#endregion

	#region BUTTONS

	public void OnClickCreate()
	{
		// Trimmed, so a name of only spaces counts as empty and never reaches the server.
		string crewName = mCrewNameInput.text.Trim();
		if (string.IsNullOrEmpty(crewName))
		{
			ShowStatus(Localized("crew_name_empty"));
			return;
		}
		// The crew is created open, with its capacity taken from config and the player's star
		// balance as its score; OnCrewDetails shows the outcome and refreshes.
		ClanManager.Instance.CreateClan(OnCrewDetails, UserName, crewName, ClanType.eOpen, 0, string.Empty, string.Empty,
			RYConfigManager.SharedInstance().ChefCrewConfig.MaxCrewCapacity, 0, UserScore);
	}

	public void OnClickSearch()
	{
		string searchText = mSearchInput.text.Trim();
		// Asks for page 1, and passes null rather than an empty string when the search box is
		// blank.
		ClanManager.Instance.SearchClans((RequestStatus inStatus, ServerResponseClanSearch inData) =>
		{
			if (!Succeeded(inStatus, inData))
			{
				return;
			}
			ClearCells(mListCells);
			foreach (ClanInfo crew in inData.Clans)
			{
				// Each join button's lambda holds its own crew's id.
				string crewId = crew.Id;
				AddCell(mListCells, mListParent, crew.Name, crew.Score.ToString(), Localized("crew_join"), () =>
					ClanManager.Instance.JoinClan(OnCrewDetails, UserName, crewId, UserScore));
			}
			ShowStatus(inData.Clans.Count > 0 ? string.Empty : Localized("crew_none_found"));
		}, 1, string.IsNullOrEmpty(searchText) ? null : searchText);
	}

	public void OnClickSendMessage()
	{
		string message = mChatInput.text.Trim();
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		// The box is emptied before the reply comes back, so the typed text is gone even if the
		// send fails.
		mChatInput.text = string.Empty;
		ClanManager.Instance.SendTextMessage((RequestStatus inStatus, ServerBasicData inData) =>
		{
			if (Succeeded(inStatus, inData))
			{
				LoadMessages();
			}
		}, message);
	}

	public void OnClickAskForLives()
	{
		// Local date as text; the check compares this exact string, so the once-a-day limit resets
		// at local midnight.
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (RYUserConfigManager.SharedInstance().GetLastResourceRequestDateInCrew() == today)
		{
			ShowStatus(Localized("crew_lives_asked_today"));
			return;
		}
		ClanManager.Instance.SendRequestMessage((RequestStatus inStatus, ServerBasicData inData) =>
		{
			if (Succeeded(inStatus, inData))
			{
				// The date is stored only after the server accepts, so a failed request can be
				// tried again the same day.
				RYUserConfigManager.SharedInstance().SetLastResourceRequestDateInCrew(today);
				RYUserConfigManager.SharedInstance().SaveUpdatedUserData();
				LoadMessages();
			}
		}, kLivesResourceType, kLivesRequestLimit);
	}

	public void OnClickRefresh()
	{
		Refresh();
	}

	public void OnClickCrewLeaderboard()
	{
		ClanManager.Instance.GetClanGeneralLeaderboard(OnLeaderboard, 1);
	}

	public void OnClickPlayerLeaderboard()
	{
		ClanManager.Instance.GetPlayerGeneralLeaderboard(OnLeaderboard, 1);
	}

	public void OnClickLeave()
	{
		ClanManager.Instance.LeaveClan((RequestStatus inStatus, ServerBasicData inData) =>
		{
			if (Succeeded(inStatus, inData))
			{
				// Needed because Refresh, for a player who is no longer a member, only clears the
				// list cells and starts a search; it leaves the old chat rows in place.
				ClearCells(mMessageCells);
				Refresh();
			}
		});
	}

	#endregion

	#region PRIVATE METHODS

	private static string UserName
	{
		get { return RYUserConfigManager.SharedInstance().GetUsernameInCrew(); }
	}

	private static long UserScore
	{
		get { return RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars); }
	}

	private static string Localized(string inKey)
	{
		return RYLocalizationManager.SharedInstance().getLocalizedString(inKey);
	}

	private void Refresh()
	{
		bool isMember = ClanManager.Instance.IsMemberOfClan;
		mNoCrewPanel.SetActive(!isMember);
		mCrewPanel.SetActive(isMember);
		// Cleared before the request so stale rows don't linger while it is pending.
		ClearCells(mListCells);
		if (!isMember)
		{
			OnClickSearch();
			return;
		}
		ClanManager.Instance.GetCurrentClanDetails((RequestStatus inStatus, ClanInfoAdvanced inCrew) =>
		{
			// A failed fetch leaves the name and list as they were and shows only the network
			// message.
			if (inStatus != RequestStatus.eSuccess || inCrew == null)
			{
				ShowStatus(Localized("no_network_desc"));
				return;
			}
			RYUserConfigManager.SharedInstance().UpdateCustomDataFields(inCrew.Id, ClanManager.Instance.PlayerID);
			mCrewNameText.text = inCrew.Name;
			// Cleared again, since a search or leaderboard reply may have filled the list while
			// this request was pending.
			ClearCells(mListCells);
			foreach (MemberInfo member in inCrew.MemberList)
			{
				AddCell(mListCells, mListParent, member.Name, member.Score.ToString());
			}
			LoadMessages();
		});
	}

	private void OnCrewDetails(RequestStatus inStatus, ServerResponseClanDetails inData)
	{
		// Checked before Succeeded because this status is not eOk, and Succeeded would otherwise
		// show the generic refusal.
		if (inStatus == RequestStatus.eSuccess && inData != null && inData.Status == ServerStatusCode.eAlreadyRequestedToJoin)
		{
			ShowStatus(Localized("crew_already_requested"));
		}
		else if (Succeeded(inStatus, inData))
		{
			// A successful join that still leaves the player outside the crew shows that the
			// request is waiting.
			ShowStatus(ClanManager.Instance.IsMemberOfClan ? string.Empty : Localized("crew_join_requested"));
			Refresh();
		}
	}

	private void LoadMessages()
	{
		ClanManager.Instance.GetMessages((RequestStatus inStatus, ServerResponseGetMessages inData) =>
		{
			// Succeeded returns false for a null reply, so Messages is read only when inData
			// exists.
			if (!Succeeded(inStatus, inData) || inData.Messages == null)
			{
				return;
			}
			RYUserConfigManager userConfig = RYUserConfigManager.SharedInstance();
			List<string> messageIds = new List<string>();
			ClearCells(mMessageCells);
			foreach (MessageInfo message in inData.Messages)
			{
				string messageId = message.MessageID;
				messageIds.Add(messageId);
				bool isOwn = message.SenderID == ClanManager.Instance.PlayerID;
				// A message gets an action button only if it comes from someone else and has not
				// been handled yet. Own messages, handled ones and any other type fall through to
				// a plain row.
				if (message.MessageType == ChatMessageType.eResourceRequest && !isOwn && !userConfig.isCrewRequestAlreadyHelped(messageId))
				{
					AddCell(mMessageCells, mMessagesParent, message.SenderName, Localized("crew_lives_request"), Localized("crew_help"), () =>
						ClanManager.Instance.SendHelp((RequestStatus inHelpStatus, ServerBasicData inHelpData) =>
						{
							if (Succeeded(inHelpStatus, inHelpData))
							{
								// Recorded only when the server accepts. The row keeps its button
								// until the next LoadMessages leaves it out.
								userConfig.AddToHelpedCrewRequests(messageId);
								userConfig.SaveUpdatedUserData();
							}
						}, messageId));
				}
				else if (message.MessageType == ChatMessageType.eTextMessage && !isOwn && !userConfig.IsMessageAlreadyLikedInCrew(messageId))
				{
					AddCell(mMessageCells, mMessagesParent, message.SenderName, message.Message, Localized("crew_like"), () =>
						ClanManager.Instance.LikeMessage((RequestStatus inLikeStatus, ServerBasicData inLikeData) =>
						{
							if (Succeeded(inLikeStatus, inLikeData))
							{
								userConfig.AddToLikedMessagesInCrew(messageId);
								userConfig.SaveUpdatedUserData();
							}
						}, messageId));
				}
				else
				{
					// Plain row; a lives request shows the localized label instead of its message
					// text.
					AddCell(mMessageCells, mMessagesParent, message.SenderName, message.MessageType == ChatMessageType.eResourceRequest ? Localized("crew_lives_request") : message.Message);
				}
			}
			// Given the ids on this page, so stored helped and liked ids for messages no longer
			// fetched can be dropped.
			userConfig.RemoveOtherHelpedCrewRequests(messageIds);
			userConfig.RemoveOtherLikedMessagesInCrew(messageIds);
		}, kMessageCount, 1);
	}

	private void OnLeaderboard(RequestStatus inStatus, ServerResponseLeaderboard inData)
	{
		if (!Succeeded(inStatus, inData))
		{
			return;
		}
		ClearCells(mListCells);
		// Ranks follow reply order: the first entry reads "1. Name", the second "2. Name".
		int rank = 1;
		foreach (GeneralLeaderboard entry in inData.Leaderboard)
		{
			AddCell(mListCells, mListParent, rank++ + ". " + entry.Name, entry.Score.ToString());
		}
	}

	private bool Succeeded(RequestStatus inStatus, ServerBasicData inData)
	{
		// For example, eSuccess with a server status other than eOk shows "crew_request_refused",
		// while any other RequestStatus shows "no_network_desc".
		bool retVal = inStatus == RequestStatus.eSuccess && inData != null && inData.Status == ServerStatusCode.eOk;
		if (!retVal)
		{
			ShowStatus(Localized(inStatus == RequestStatus.eSuccess ? "crew_request_refused" : "no_network_desc"));
		}
		return retVal;
	}

	private void ShowStatus(string inText)
	{
		mStatusText.text = inText;
	}

	private void AddCell(List<RYChefCrewCell> inCells, RectTransform inParent, string inTitle, string inDetail, string inButtonText = null, Action inOnClick = null)
	{
		RYChefCrewCell cell = Instantiate(mCellPrefab);
		// worldPositionStays false keeps the prefab's local layout under the new parent.
		cell.transform.SetParent(inParent, false);
		cell.Initialize(inTitle, inDetail, inButtonText, inOnClick);
		inCells.Add(cell);
	}

	private static void ClearCells(List<RYChefCrewCell> inCells)
	{
		foreach (RYChefCrewCell cell in inCells)
		{
			// Destroy takes effect at the end of the frame, but the list is cleared at once, so
			// new cells can be added right away.
			Destroy(cell.gameObject);
		}
		inCells.Clear();
	}

	#endregion
}
