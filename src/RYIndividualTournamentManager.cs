/*
 * Keeps the player's one individual tournament in step with the clan server through ClanManager
 * callbacks. FetchUpdatedTournamentDetails reuses the saved tournament id, or creates a tournament
 * from the first active individual template, and then fetches its details and leaderboard and
 * stores them through Finish. mProcessing stops fetches from overlapping, and mIsReady turns true
 * when a fetch ends, so callers poll Ready, as ClaimRewardAPI does. Score updates and reward
 * claims go to the server and then start a refetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using ZaldaLia.ClanSystem;
using Remy;

/// <summary>
/// The individual tournament: every player past the required level plays alone against a group of players
/// on the clan server, under the unique id kept in the volatile user data. The player's tournament is created
/// from the running individual template, then its details and leaderboard are fetched again on request.
/// </summary>
public class RYIndividualTournamentManager : MonoBehaviour
{
	#region NESTED TYPES

	/// <summary>
	/// The individual tournament the player was put in (saved in the volatile user data).
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class LocalIndividualTournamentDetail
	{
		/// <summary>
		/// These attributes fix the JSON field names, and because of OptIn only these two members
		/// are saved.
		/// </summary>
		[JsonProperty("tournament_id")]
		public string TournamentId;
		[JsonProperty("template_id")]
		public int TemplateId;

		public LocalIndividualTournamentDetail()
		{
		}

		public LocalIndividualTournamentDetail(string inTournamentId, int inTemplateId)
		{
			TournamentId = inTournamentId;
			TemplateId = inTemplateId;
		}
	}

	/// <summary>
	/// Sorts by score, highest first, and breaks ties by level, highest first: two entries with
	/// score 500 and levels 12 and 30 put the level-30 entry first.
	/// </summary>
	private class LeaderboardSorter : IComparer<GeneralLeaderboard>
	{
		public int Compare(GeneralLeaderboard g1, GeneralLeaderboard g2)
		{
			int result = g2.Score.CompareTo(g1.Score);
			return result != 0 ? result : g2.Level.CompareTo(g1.Level);
		}
	}

	#endregion

	#region FIELDS

	private const int kCreateRetryCount = 1;
	private const int kCreateRetryInterval = 30000;

	private static RYIndividualTournamentManager mManager;

	private ServerResponseTournamentDetails mTournamentDetails;
	private List<GeneralLeaderboard> mLeaderboard;
	private bool mIsReady = false;
	private bool mProcessing = false;

	#endregion

	#region PROPERTIES

	/// <summary>
	/// Adds the component to a new child object of the utility controller, so this class's
	/// coroutines run on that object.
	/// </summary>
	public static RYIndividualTournamentManager Instance
	{
		get
		{
			if (mManager == null)
			{
				GameObject controller = RYUtilityManagerController.GetController();
				GameObject tournament = new GameObject("RYIndividualTournamentManager");
				tournament.transform.SetParent(controller.transform);
				mManager = tournament.AddComponent<RYIndividualTournamentManager>();
			}
			return mManager;
		}
	}

	public bool Processing { get { return mProcessing; } }

	public bool Ready { get { return mIsReady; } }

	/// <summary>
	/// The player's individual tournament, or null; remembers in "indi_trn" whether there is one.
	/// </summary>
	public ServerResponseTournamentDetails CurrentIndividualCrewTournament
	{
		get
		{
			// Details without a TournamentDetail count as no tournament, and every read writes the
			// flag to PlayerPrefs.
			ServerResponseTournamentDetails result = (mTournamentDetails != null && mTournamentDetails.TournamentDetail != null) ? mTournamentDetails : null;
			PlayerPrefs.SetInt("indi_trn", result == null ? 0 : 1);
			return result;
		}
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// The player's unique id for individual tournaments, made once and kept in the volatile user data.
	/// </summary>
	public string GetUID()
	{
		RYVolatileUserData data = RYGamePlayer.SharedInstance().VolatileUserData;
		// If the volatile data has no id, the id comes from PlayerPrefs or, failing that, from a
		// new 32-digit GUID without hyphens, and it is then written back into the volatile data.
		if (data == null || string.IsNullOrEmpty(data.UID))
		{
			string uid = PlayerPrefs.GetString("individual_tournament_uid", string.Empty);
			if (string.IsNullOrEmpty(uid))
			{
				uid = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString("individual_tournament_uid", uid);
			}
			RYGamePlayer.SharedInstance().UpdateVolatileDataUID(uid);
			return uid;
		}
		return data.UID;
	}

	/// <summary>
	/// Starts fetching the tournament again; false when a fetch is already running. Ready turns true at the end.
	/// </summary>
	public bool FetchUpdatedTournamentDetails()
	{
		if (mProcessing)
		{
			return false;
		}
		// Ready turns false at once so pollers wait for this fetch; a player who cannot play gets
		// cleared state, marked ready, with no server call.
		mIsReady = false;
		if (!CanPlay())
		{
			mTournamentDetails = null;
			mLeaderboard = null;
			mIsReady = true;
			return true;
		}
		mProcessing = true;
		LocalIndividualTournamentDetail local = GetLocalDetail();
		RYTournament running = GetRunningTemplate();
		// A saved tournament is fetched first, and clearing on failure means a tournament that
		// cannot be fetched leaves no details.
		if (local != null && !string.IsNullOrEmpty(local.TournamentId))
		{
			FetchTournament(local.TournamentId, true, () =>
			{
				// After that fetch, a new tournament is made from the running template only if the
				// saved one belongs to another template, its time has run out and nothing is left
				// to claim; the flags are set again because Finish has just reset them.
				if (running != null && running.TemplateId != local.TemplateId && GetRemainingTime(local.TemplateId).TotalSeconds <= 0 && IsRewardClaimed(local.TemplateId))
				{
					mProcessing = true;
					mIsReady = false;
					CreateTournament(running);
				}
			});
		}
		else if (running != null)
		{
			CreateTournament(running);
		}
		else
		{
			Finish(null, null);
		}
		return true;
	}

	public List<GeneralLeaderboard> GetCurrentCrewLeaderBoard(string inTournamentId)
	{
		if (mLeaderboard == null || CurrentTournamentId() != inTournamentId)
		{
			return null;
		}
		// Null entries are dropped and a copy is sorted, so the stored list keeps the server's
		// order.
		List<GeneralLeaderboard> retVal = mLeaderboard.Where(l => l != null).ToList();
		retVal.Sort(new LeaderboardSorter());
		return retVal;
	}

	public GeneralLeaderboard CurrentPlayerEntryInLeaderboard(string inTournamentId)
	{
		string uid = GetUID();
		List<GeneralLeaderboard> leaderboard = GetCurrentCrewLeaderBoard(inTournamentId);
		return leaderboard != null ? leaderboard.Find(l => l.ID == uid) : null;
	}

	public long GetTournamentScore(string inTournamentId)
	{
		GeneralLeaderboard entry = CurrentPlayerEntryInLeaderboard(inTournamentId);
		return entry != null ? entry.Score : 0;
	}

	public TimeSpan GetRemainingTime(int inTemplateId)
	{
		// With no config for the template, the result is one second, which the checks here read as
		// time still left.
		TimeSpan remainingTime = new TimeSpan(0, 0, 1);
		RYTournament tournament = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(inTemplateId);
		if (tournament != null)
		{
			// The current time comes from the ticks saved under current_time_new if present, else
			// from the device clock, and the end is start plus Duration minutes: a 60-minute
			// tournament that started 45 minutes ago has 15 minutes left.
			DateTime currentTime = PlayerPrefs.HasKey("current_time_new") ? new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new"))) : DateTime.Now;
			remainingTime = tournament.StartTime.AddSeconds(tournament.Duration * RYConstants.kSecondsInMinute) - currentTime;
		}
		return remainingTime;
	}

	/// <summary>
	/// True when there is nothing left to claim for the player in that tournament.
	/// </summary>
	public bool IsRewardClaimed(int inTemplateId)
	{
		ServerResponseTournamentDetails current = CurrentIndividualCrewTournament;
		// No tournament, or one of another template, counts as claimed; so does a missing entry or
		// a score that is not positive.
		if (current == null || current.TournamentDetail.TournamentTemplateID != inTemplateId)
		{
			return true;
		}
		GeneralLeaderboard entry = CurrentPlayerEntryInLeaderboard(current.TournamentDetail.TournamentID);
		return entry == null || entry.Score <= 0 || entry.RewardClaimed;
	}

	public void ClaimReward(Action<RequestStatus, ServerBasicData> inCallback, string inTournamentID)
	{
		StartCoroutine(ClaimRewardAPI(inCallback, inTournamentID));
	}

	/// <summary>
	/// Adds to the player's score in the running individual tournament whose goal is inGoalType.
	/// </summary>
	public void UpdateScore(long inScore, TournamentGoalType inGoalType)
	{
		ServerResponseTournamentDetails current = CurrentIndividualCrewTournament;
		// Scores of zero or less, expired tournaments, other goal types and tournaments whose time
		// has run out are ignored.
		if (current == null || current.TournamentDetail.Expired || inScore <= 0)
		{
			return;
		}
		RYTournament tournament = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(current.TournamentDetail.TournamentTemplateID);
		if (tournament == null || tournament.GoalType != inGoalType || GetRemainingTime(tournament.TemplateId).TotalSeconds <= 0)
		{
			return;
		}
		string tournamentId = current.TournamentDetail.TournamentID;
		ClanManager.Instance.UpdateClanTournamentScore(GetUID(), TournamentType.eIndividual, (status, response) =>
		{
			// After an accepted update the tournament is fetched again, keeping the old data if
			// that fails, unless a fetch is already running.
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk && !mProcessing)
			{
				mProcessing = true;
				mIsReady = false;
				FetchTournament(tournamentId, false);
			}
		}, inScore, tournamentId, GetPlayerName());
	}

	#endregion

	#region PRIVATE METHODS

	private bool CanPlay()
	{
		// Completed levels plus one is the current level, so 9 entries in LevelProgress mean level
		// 10.
		int level = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		return RYConfigManager.SharedInstance().IsTournamentEnabled() && level >= RYConfigManager.SharedInstance().GetIndividualTournamentRequiredLevel();
	}

	private string CurrentTournamentId()
	{
		return (mTournamentDetails != null && mTournamentDetails.TournamentDetail != null) ? mTournamentDetails.TournamentDetail.TournamentID : null;
	}

	private LocalIndividualTournamentDetail GetLocalDetail()
	{
		// Tries the player's individual tournament details, then TournamentIdIndiv, then the JSON
		// in PlayerPrefs, and takes the first that is not null.
		LocalIndividualTournamentDetail local = RYGamePlayer.SharedInstance().GetIndividualTournamentDetails();
		if (local == null)
		{
			local = RYGamePlayer.SharedInstance().TournamentIdIndiv;
		}
		if (local == null && PlayerPrefs.HasKey("individual_tournament"))
		{
			local = JsonConvert.DeserializeObject<LocalIndividualTournamentDetail>(PlayerPrefs.GetString("individual_tournament"));
		}
		return local;
	}

	private void SaveLocalDetail(LocalIndividualTournamentDetail inDetail)
	{
		// Writes to all three places GetLocalDetail reads from; GetUID runs here so the volatile
		// data carries the id as well.
		RYGamePlayer.SharedInstance().TournamentIdIndiv = inDetail;
		if (RYGamePlayer.SharedInstance().VolatileUserData == null)
		{
			RYGamePlayer.SharedInstance().VolatileUserData = new RYVolatileUserData();
		}
		GetUID();
		RYGamePlayer.SharedInstance().VolatileUserData.IndividualTournament = inDetail;
		PlayerPrefs.SetString("individual_tournament", JsonConvert.SerializeObject(inDetail));
	}

	private RYTournament GetRunningTemplate()
	{
		RYTournamentConfig config = RYConfigManager.SharedInstance().TournamentsConfig;
		if (config == null)
		{
			return null;
		}
		foreach (int templateId in config.GetActiveTournamentTemplateIds())
		{
			RYTournament tournament = config.GetTournamentBy(templateId);
			if (tournament != null && tournament.TournamentType == TournamentType.eIndividual)
			{
				return tournament;
			}
		}
		return null;
	}

	private void CreateTournament(RYTournament inTemplate)
	{
		// A leaderboard-based template gets long.MaxValue as its target, which no real score
		// reaches.
		ClanManager.Instance.CreateTournament(GetUID(), GetPlayerName(), inTemplate.TemplateId, TournamentType.eIndividual, 0,
			inTemplate.LeaderBoardBased ? long.MaxValue : inTemplate.Target, inTemplate.Duration, inTemplate.StartTimeStamp, null,
			kCreateRetryCount, kCreateRetryInterval, inTemplate.ParticipantsCount, (status, response) =>
		{
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk && !string.IsNullOrEmpty(response.TournamentID))
			{
				SaveLocalDetail(new LocalIndividualTournamentDetail(response.TournamentID, inTemplate.TemplateId));
				FetchTournament(response.TournamentID, true);
			}
			else
			{
				Finish(null, null);
			}
		});
	}

	private void FetchTournament(string inTournamentId, bool inClearOnFailure, Action inThen = null)
	{
		ClanManager.Instance.GetTournamentDetails(inTournamentId, (status, details) =>
		{
			// On failure, a first fetch clears the state while a refresh keeps the previous
			// details and leaderboard; either way Finish marks it ready before inThen runs.
			if (status != RequestStatus.eSuccess || details == null || details.Status != ServerStatusCode.eOk || details.TournamentDetail == null)
			{
				if (inClearOnFailure)
				{
					Finish(null, null);
				}
				else
				{
					Finish(mTournamentDetails, mLeaderboard);
				}
				if (inThen != null)
				{
					inThen();
				}
				return;
			}
			ClanManager.Instance.GetTournamentLeaderboard(null, inTournamentId, TournamentType.eIndividual, LeaderBoardType.eNone, (lbStatus, leaderboard) =>
			{
				List<GeneralLeaderboard> entries = null;
				if (lbStatus == RequestStatus.eSuccess && leaderboard != null && leaderboard.Status == ServerStatusCode.eOk && leaderboard.Leaderboard != null)
				{
					entries = leaderboard.Leaderboard.ToList();
				}
				else if (CurrentTournamentId() == inTournamentId)
				{
					entries = mLeaderboard;
				}
				// A successful fetch always stores a list, empty if need be, so
				// GetCurrentCrewLeaderBoard can tell a fetched tournament from none.
				Finish(details, entries ?? new List<GeneralLeaderboard>());
				if (inThen != null)
				{
					inThen();
				}
			});
		});
	}

	private void Finish(ServerResponseTournamentDetails inDetails, List<GeneralLeaderboard> inLeaderboard)
	{
		mTournamentDetails = inDetails;
		mLeaderboard = inLeaderboard;
		mProcessing = false;
		mIsReady = true;
	}

	private IEnumerator ClaimRewardAPI(Action<RequestStatus, ServerBasicData> inCallback, string inTournamentID)
	{
		// Waits for any running fetch, starts a new one and waits for it to end, so the claim is
		// sent against fresh details; after a successful claim the details are fetched again.
		while (mProcessing)
		{
			yield return RYConstants.kPointOneSeconds;
		}
		FetchUpdatedTournamentDetails();
		while (!mIsReady)
		{
			yield return RYConstants.kPointOneSeconds;
		}
		ClanManager.Instance.ClaimTournamentReward(GetUID(), TournamentType.eIndividual, (status, data) =>
		{
			if (status == RequestStatus.eSuccess && data != null && data.Status == ServerStatusCode.eOk)
			{
				FetchUpdatedTournamentDetails();
			}
			if (inCallback != null)
			{
				inCallback(status, data);
			}
		}, inTournamentID);
	}

	private string GetPlayerName()
	{
		// The crew username comes first, then the Facebook first name, then the fixed name Chef;
		// the chosen name is also saved in the volatile user data.
		string name = RYUserConfigManager.SharedInstance().GetUsernameInCrew();
		if (string.IsNullOrEmpty(name) && RYFacebookManager.SharedInstance().CurrentUser != null)
		{
			name = RYFacebookManager.SharedInstance().CurrentUser.mFirstName;
		}
		if (string.IsNullOrEmpty(name))
		{
			name = "Chef";
		}
		RYGamePlayer.SharedInstance().UpdateVolatileUserName(name);
		return name;
	}

	#endregion
}
