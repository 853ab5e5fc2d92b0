/*
 * Keeps the player's crew intra-clan tournament and its member scores up to date through a chain
 * of clan-server callbacks. UpdateCurrentTournamentInfo asks for the crew's tournament ids and
 * picks the intra one whose template is in the tournaments config. It then either fetches that
 * tournament or creates one from an active template. FetchTournament loads the details and then
 * the leaderboard, and hands both to SetInfo, the one place that stores the info, ends the update
 * and resets the countdown. Update sends that countdown to GameEventManager once a second. Score
 * updates and reward claims start a new fetch after the server accepts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZaldaLia.ClanSystem;
using Remy;

/// <summary>
/// The intra-crew tournament: the crew members together collect badges towards a target before the time runs out.
/// Finds (or creates) the crew's tournament on the clan server, keeps its details and members' scores,
/// sends the player's badges and counts the time down for the level map.
/// </summary>
public class RYTournamentManagerIntra : MonoBehaviour
{
	#region FIELDS

	/// <summary>
	/// Handed to ClanManager.CreateTournament as its retry count and retry interval.
	/// </summary>
	private const int kCreateRetryCount = 1;
	private const int kCreateRetryInterval = 30000;

	/// <summary>
	/// The single instance, made on the first call to SharedInstance.
	/// </summary>
	private static RYTournamentManagerIntra mGlobalRef;

	private IntraTournamentInfo mCurrentInfo;
	/// <summary>
	/// Set by SetInfo even when it stores null, so this tells whether an answer came back at all,
	/// not whether a tournament exists.
	/// </summary>
	private bool mIsInfoDownloaded = false;
	/// <summary>
	/// Stops overlapping update chains. It is cleared by SetInfo, or when the id request fails.
	/// </summary>
	private bool mIsUpdating = false;
	/// <summary>
	/// Seconds gathered since the last countdown event. It goes back to 0 at each whole second.
	/// </summary>
	private float mTimerElapsed = 0f;
	/// <summary>
	/// Makes sure the empty "timer finished" event goes out only once for each stored info. SetInfo
	/// resets it.
	/// </summary>
	private bool mTimerFinishedSent = false;

	#endregion

	#region INSTANCE

	/// <summary>
	/// Creates a new GameObject under the utility controller the first time it is called. Later
	/// calls return the same component.
	/// </summary>
	public static RYTournamentManagerIntra SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject controller = RYUtilityManagerController.GetController();
			GameObject manager = new GameObject("RYTournamentManagerIntra");
			manager.transform.SetParent(controller.transform);
			mGlobalRef = manager.AddComponent<RYTournamentManagerIntra>();
		}
		return mGlobalRef;
	}

	#endregion

	#region PROPERTIES

	public IntraTournamentInfo CURRENT_INTRA_TOURNAMENT_INFO
	{
		// Hides the stored info while the player has no clan, without clearing it.
		get { return ClanManager.Instance.IsMemberOfClan ? mCurrentInfo : null; }
	}

	public bool IS_TOURNAMENT_INFO_DOWNLOADED
	{
		get { return mIsInfoDownloaded; }
	}

	public bool IS_TOURNAMENT_FINISHED
	{
		get
		{
			IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
			// Counts as finished when there is no info, when the server marks it expired, or when
			// its end time has passed.
			return info == null || info.SERVER_TOURNAMENT_DETAILS.Expired || GetRemainingSeconds() <= 0;
		}
	}

	/// <summary>
	/// The badges the player has brought to the crew's tournament.
	/// </summary>
	public int SELF_TOTAL_BADGES
	{
		get
		{
			GeneralLeaderboard entry = GetOwnEntry();
			// The leaderboard score is cast to int. A player missing from the list counts as 0.
			return entry != null ? (int)entry.Score : 0;
		}
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// Fetches the crew's intra tournament again, creating it from the running template when the crew has none.
	/// </summary>
	public void UpdateCurrentTournamentInfo()
	{
		// Leaving the clan or turning tournaments off clears the info through SetInfo, which also
		// updates the tournament button.
		if (!ClanManager.Instance.IsMemberOfClan || !RYConfigManager.SharedInstance().IsTournamentEnabled())
		{
			SetInfo(null);
			return;
		}
		// A call made while a chain is still running is dropped, not queued.
		if (mIsUpdating)
		{
			return;
		}
		mIsUpdating = true;
		ClanManager.Instance.GetTournamentIDs((status, ids) =>
		{
			if (status != RequestStatus.eSuccess || ids == null || ids.Status != ServerStatusCode.eOk)
			{
				mIsUpdating = false;
				// A failed id request keeps any earlier info. It counts as downloaded only if
				// something is already known.
				mIsInfoDownloaded = mCurrentInfo != null;
				return;
			}
			string tournamentId = FindIntraTournamentId(ids.TournamentsBasicDetails);
			if (!string.IsNullOrEmpty(tournamentId))
			{
				// Fetching and creating both end in SetInfo, which clears mIsUpdating.
				FetchTournament(tournamentId);
			}
			else
			{
				CreateTournament();
			}
		});
	}

	/// <summary>
	/// Sends the badges the player just won to the crew's tournament.
	/// </summary>
	public void UpdateScore(int inBadges)
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		// Zero or negative badges, a missing tournament or a finished one send nothing.
		if (info == null || inBadges <= 0 || IS_TOURNAMENT_FINISHED)
		{
			return;
		}
		ClanManager.Instance.UpdateClanTournamentScore(null, TournamentType.eIntraClan, (status, response) =>
		{
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk)
			{
				// The flag is set only after the server accepts the badges. The refetch then
				// brings in the new totals.
				RYRemyExtraDataHolderManager.SharedInstance().TOURNAMENT_INTRA_BADGE_COLLECTED = true;
				UpdateCurrentTournamentInfo();
			}
		}, inBadges, info.SERVER_TOURNAMENT_DETAILS.TournamentID, RYUserConfigManager.SharedInstance().GetUsernameInCrew());
	}

	/// <summary>
	/// Claims the player's reward of the crew's finished tournament; the tournament is fetched again when the claim went through.
	/// </summary>
	public void ClaimReward(Action<RequestStatus, ServerBasicData> inCallback)
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		if (info == null)
		{
			inCallback(RequestStatus.eFailed, null);
			return;
		}
		ClanManager.Instance.ClaimTournamentReward(null, TournamentType.eIntraClan, (status, response) =>
		{
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk)
			{
				UpdateCurrentTournamentInfo();
			}
			// The caller is always answered. On success this comes right after the refetch starts,
			// before it finishes.
			inCallback(status, response);
		}, info.SERVER_TOURNAMENT_DETAILS.TournamentID);
	}

	/// <summary>
	/// True when the crew's tournament of that template is over, reached its target, and the player was in the crew before its end.
	/// </summary>
	public bool CanClaimReward(int inTemplateId)
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		if (info == null || info.SERVER_TOURNAMENT_DETAILS.TournamentTemplateID != inTemplateId || !IS_TOURNAMENT_FINISHED)
		{
			return false;
		}
		// A crew below its target earns nothing. For example, Score 80 against Target 100 returns
		// false.
		if (info.SERVER_TOURNAMENT_DETAILS.Score < info.SERVER_TOURNAMENT_DETAILS.Target)
		{
			return false;
		}
		MemberInfo member = ClanManager.Instance.CurrentPlayerInfo;
		// The player must have joined strictly before the tournament's end time stamp.
		return member != null && member.JoinedOn < GetEndTimeStamp(info);
	}

	/// <summary>
	/// A copy of the entries, best score first, then highest level.
	/// </summary>
	public List<GeneralLeaderboard> GetSortedIntraCrewLeaderboard(List<GeneralLeaderboard> inPlayers)
	{
		// Null entries are dropped, and the caller's list is never sorted in place.
		List<GeneralLeaderboard> retVal = inPlayers != null ? inPlayers.Where(p => p != null).ToList() : new List<GeneralLeaderboard>();
		retVal.Sort((g1, g2) =>
		{
			// Higher score comes first. On equal scores the higher level comes first.
			int result = g2.Score.CompareTo(g1.Score);
			return result != 0 ? result : g2.Level.CompareTo(g1.Level);
		});
		return retVal;
	}

	/// <summary>
	/// Rank (from 1) of an id in a sorted list; equal scores share a rank. An id not in the list ranks below everyone.
	/// </summary>
	public int GetRankById(string inId, List<GeneralLeaderboard> inSortedList)
	{
		int rank = 0;
		if (inSortedList != null)
		{
			for (int i = 0; i < inSortedList.Count; i++)
			{
				// Dense ranking. Scores 50, 50, 30 give ranks 1, 1, 2. An id that is missing gets
				// 3, one past the last rank. An empty or null list gives 1.
				if (i == 0 || inSortedList[i].Score != inSortedList[i - 1].Score)
				{
					rank++;
				}
				if (inSortedList[i].ID == inId)
				{
					return rank;
				}
			}
		}
		return rank + 1;
	}

	#endregion

	#region PRIVATE METHODS

	private void Update()
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		if (info == null)
		{
			return;
		}
		// Throttles the countdown to about one event per second of frame time.
		mTimerElapsed += Time.deltaTime;
		if (mTimerElapsed < 1f)
		{
			return;
		}
		mTimerElapsed = 0f;
		long remaining = GetRemainingSeconds();
		if (remaining > 0 && !info.SERVER_TOURNAMENT_DETAILS.Expired)
		{
			GameEventManager.Instance.OnIntraTournamentTimerUpdate(RYUtilities.timeDisplayWithDHMS(TimeSpan.FromSeconds(remaining), true));
		}
		else if (!mTimerFinishedSent)
		{
			mTimerFinishedSent = true;
			// An empty string tells listeners the countdown has ended.
			GameEventManager.Instance.OnIntraTournamentTimerUpdate(string.Empty);
		}
	}

	private long GetEndTimeStamp(IntraTournamentInfo inInfo)
	{
		// Duration is in minutes. It is widened to long before the multiply, so the product cannot
		// overflow int.
		return inInfo.SERVER_TOURNAMENT_DETAILS.UnlockTime + (long)inInfo.SERVER_TOURNAMENT_DETAILS.Duration * RYConstants.kSecondsInMinute;
	}

	private long GetRemainingSeconds()
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		// Becomes negative once the end time has passed. Callers test for values of 0 or less.
		return info == null ? 0 : GetEndTimeStamp(info) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private GeneralLeaderboard GetOwnEntry()
	{
		IntraTournamentInfo info = CURRENT_INTRA_TOURNAMENT_INFO;
		string playerId = ClanManager.Instance.PlayerID;
		return info != null ? info.PLAYER_INFO.Find(p => p != null && p.ID == playerId) : null;
	}

	private string FindIntraTournamentId(List<TournamentBasicDetails> inTournaments)
	{
		RYTournamentConfig config = RYConfigManager.SharedInstance().TournamentsConfig;
		if (inTournaments == null || config == null)
		{
			return null;
		}
		TournamentBasicDetails found = null;
		foreach (TournamentBasicDetails details in inTournaments)
		{
			RYTournament template = details != null ? config.GetTournamentBy(details.TemplateID) : null;
			// Ids whose template is missing from the config, or is not intra-clan, are skipped. If
			// several qualify, the one with the highest template id wins: template ids 3 and 7
			// give 7's tournament.
			if (template != null && template.TournamentType == TournamentType.eIntraClan && (found == null || details.TemplateID > found.TemplateID))
			{
				found = details;
			}
		}
		return found != null ? found.TournamentID : null;
	}

	private void CreateTournament()
	{
		RYTournamentConfig config = RYConfigManager.SharedInstance().TournamentsConfig;
		RYTournament template = null;
		if (config != null)
		{
			// Takes the first running intra-clan template, in config order.
			template = config.GetActiveTournamentTemplateIds().Select(id => config.GetTournamentBy(id)).FirstOrDefault(t => t != null && t.TournamentType == TournamentType.eIntraClan);
		}
		if (template == null || ClanManager.Instance.CurrentClan == null)
		{
			SetInfo(null);
			return;
		}
		// A leaderboard-based template is given long.MaxValue as its target, so its target never
		// counts as reached.
		ClanManager.Instance.CreateTournament(null, null, template.TemplateId, TournamentType.eIntraClan, ClanManager.Instance.CurrentClan.Score,
			template.LeaderBoardBased ? long.MaxValue : template.Target, template.Duration, template.StartTimeStamp, null,
			kCreateRetryCount, kCreateRetryInterval, template.ParticipantsCount, (status, response) =>
		{
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk && !string.IsNullOrEmpty(response.TournamentID))
			{
				FetchTournament(response.TournamentID);
			}
			else
			{
				SetInfo(null);
			}
		});
	}

	private void FetchTournament(string inTournamentId)
	{
		ClanManager.Instance.GetTournamentDetails(inTournamentId, (status, details) =>
		{
			if (status != RequestStatus.eSuccess || details == null || details.Status != ServerStatusCode.eOk || details.TournamentDetail == null)
			{
				SetInfo(null);
				return;
			}
			ClanManager.Instance.GetTournamentLeaderboard(ClanManager.Instance.ClanID, inTournamentId, TournamentType.eIntraClan, LeaderBoardType.eIntraClanLeaderBoard, (lbStatus, leaderboard) =>
			{
				List<GeneralLeaderboard> players = null;
				if (lbStatus == RequestStatus.eSuccess && leaderboard != null && leaderboard.Status == ServerStatusCode.eOk && leaderboard.Leaderboard != null)
				{
					// The leaderboard's entries are copied into a fresh list.
					players = leaderboard.Leaderboard.ToList();
				}
				else if (mCurrentInfo != null && mCurrentInfo.SERVER_TOURNAMENT_DETAILS.TournamentID == inTournamentId)
				{
					// If the leaderboard request fails, the earlier players are kept only when
					// they belong to this same tournament.
					players = mCurrentInfo.PLAYER_INFO;
				}
				SetInfo(new IntraTournamentInfo(details.TournamentDetail, players));
			});
		});
	}

	private void SetInfo(IntraTournamentInfo inInfo)
	{
		mCurrentInfo = inInfo;
		mIsUpdating = false;
		mIsInfoDownloaded = true;
		mTimerFinishedSent = false;
		// Starting at 1 makes the next Update send the countdown at once instead of a second
		// later.
		mTimerElapsed = 1f;
		// Shows or hides the tournament button depending on clan membership.
		GameEventManager.Instance.OnEventTournamentButtonShow(ClanManager.Instance.IsMemberOfClan);
	}

	#endregion
}
