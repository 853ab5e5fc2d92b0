/*
 * A Unity component that keeps a local cache of clan tournaments, each with its details and an
 * intra-clan and an inter-clan leaderboard, and answers score, reward and remaining-time queries
 * from that cache. FetchUpdatedTournamentDetails starts a refresh: UpdateTournmentDetailsInternal
 * asks ClanManager for tournament IDs, queues the ones to load, asks for creation of active
 * templates the server did not return, and drops cached entries whose templates were not returned.
 * Update then works through that queue one request at a time, fetching details and then both
 * leaderboards for each id. When the queue is empty it filters out finished entries, sets Ready
 * and clears Processing. Callers poll Processing and Ready, as ClaimRewardAPI does, because no
 * other completion signal exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using ZaldaLia.ClanSystem;
using Remy;

/// <summary>
/// Centralize all Tournament related stuffs. 
/// This will do API call each time.
/// so it is the responsibility of the caller
/// to keep the track of info updated when required.
/// </summary>
public class RYTournmentManager : MonoBehaviour
{
	/// <summary>
	/// Instances are made through AddComponent in Instance; the constructor does nothing.
	/// </summary>
	public RYTournmentManager() { }

	private void Awake()
	{
	}

	/// <summary>
	/// Passed unchanged to ClanManager.CreateTournament as its retry count; the interval below is
	/// passed as its retry interval, in whatever unit that call expects.
	/// </summary>
	private  const int m_CreateTournmentRetryCount = 1;
	private  const int m_CreateTournmentRetryInterval = 30000;

	/// <summary>
	/// This will process tournment pending request
	/// </summary>
	private bool mProcessPendingRequest = false;

	/// <summary>
	/// Whether a pending tournment request is being processed
	/// </summary>
	private bool mIsProcessingPendingRequest = false;

	/// <summary>
	/// This will declare whether tournment details being updated
	/// </summary>
	private bool mUpdatingTournmentDetails = false;

    /// <summary>
    /// Created on first use in CurrentInterCrewTournament and reused for every later sort of the
    /// cache.
    /// </summary>
    private TournamentLocalInfoSorter mSorter = null;
    /// <summary>
    /// Backing field of the Instance singleton.
    /// </summary>
    private static RYTournmentManager mManger;

    /// <summary>
    /// Created on first use in GetCurrentCrewLeaderBoard and reused for every leaderboard sort.
    /// </summary>
    private GeneralLeaderboardSorter mLeaderboardSorter = null;

    private float mRemainingTime;

    /// <summary>
    /// list of current tournments
    /// </summary>
    private List<TournamentLocalInfo> mCurrentTournments = new List<TournamentLocalInfo>();

    /// <summary>
    /// Only inter clan tournaments will be created if this flag set
    /// </summary>
    private bool mIsOnlyForInterTournaments = true;

    /// <summary>
    /// Builds the manager on first access as a new GameObject under the controller returned by
    /// RYUtilityManagerController.GetController. Because UnityEngine.Object overloads ==, a
    /// destroyed manager also compares equal to null and is replaced by a fresh one with an empty
    /// cache.
    /// </summary>
    public static RYTournmentManager Instance
	{
		get
		{
			if (mManger == null)
			{
				GameObject manager = RYUtilityManagerController.GetController();

				GameObject tournament = new GameObject("RYTournmentManager");
				tournament.transform.SetParent(manager.transform);
				mManger = tournament.AddComponent<RYTournmentManager>();
			}

			return mManger;
		}
	}

	/// <summary>
	/// Get all members leaderboard
	/// </summary>
	/// <param name="inTournamentId"></param>
	/// <param name="inLeaderboardType"></param>
	/// <returns></returns>
	public List<GeneralLeaderboard> GetCurrentCrewLeaderBoard(string inTournamentId, LeaderBoardType inLeaderboardType)
	{
		// Stays null unless the tournament is cached and the requested board has been fetched, so
		// callers get null rather than an empty list in those cases.
		ReadOnlyCollection<GeneralLeaderboard> leaderboard = null;

		// Matches by tournament id, not template id; the first matching cached entry wins.
		TournamentLocalInfo tournament = mCurrentTournments.Find(tur => tur.mTournamentDetails.TournamentDetail.TournamentID == inTournamentId);

		if (tournament != null)
		{
			// Only the intra-clan and inter-clan board types are handled; any other
			// LeaderBoardType leaves the result null.
			if (((inLeaderboardType == LeaderBoardType.eIntraClanLeaderBoard && tournament.mIntraTournamentLeaderBoard != null)
				|| (inLeaderboardType == LeaderBoardType.eInterClanLeaderBoard && tournament.mInterTournamentLeaderBoard != null)))
				{
					leaderboard = (inLeaderboardType == LeaderBoardType.eIntraClanLeaderBoard ? tournament.mIntraTournamentLeaderBoard.Leaderboard : tournament.mInterTournamentLeaderBoard.Leaderboard);
				}
		}

        if (mLeaderboardSorter == null)
        {
            mLeaderboardSorter = new GeneralLeaderboardSorter();
        }

        if (leaderboard != null)
        {
            // Sorts a copy so the cached collection keeps the server order. With scores 80, 50, 80
            // at levels 2, 3, 5, the result is 80/5, 80/2, 50/3.
            List<GeneralLeaderboard> tempList = leaderboard.ToList();
            tempList.Sort(mLeaderboardSorter);

            leaderboard = tempList.AsReadOnly();
        }
        // Returns a fresh list each call, so callers can modify it without touching the cache.
        return leaderboard?.ToList();
	}

    /// <summary>
    /// Returns the clan's own score in the given tournament by matching inter-clan leaderboard rows
    /// against ClanManager.Instance.ClanID. It returns 0 when the tournament, the board or the
    /// clan's row is not cached.
    /// </summary>
    public long GetTournamentScore(string inTournamentId)
    {
        long score = 0;
        List<GeneralLeaderboard> leaderboard = GetCurrentCrewLeaderBoard(inTournamentId, LeaderBoardType.eInterClanLeaderBoard);
        if (leaderboard != null)
        {
            GeneralLeaderboard leaderboardEntry = leaderboard.Find(u => u.ID == ClanManager.Instance.ClanID); ;
            if (leaderboardEntry != null)
            {
                score = leaderboardEntry.Score;
            }
        }

        return score;
    }

    /// <summary>
    /// Get leaderboard entry in the crew tournament for current user
    /// </summary>
    /// <returns></returns>
    public GeneralLeaderboard CurrentPlayerEntryInLeaderboard(string inTournamentId)
	{
		// Finds the current player's row in the intra-clan board by PlayerID and skips null rows.
		// The result is null when there is no board or no row.
		string currentPlayerId = ClanManager.Instance.PlayerID;

		GeneralLeaderboard leaderBoardEntry = null;

        List<GeneralLeaderboard> leaderboard = GetCurrentCrewLeaderBoard(inTournamentId, LeaderBoardType.eIntraClanLeaderBoard);
		if( leaderboard != null)
		{
			leaderBoardEntry = leaderboard.Find(l => l != null && l.ID == currentPlayerId);
		}
		return leaderBoardEntry;
	}

	/// <summary>
	/// Reading CurrentInterCrewTournament filters and re-sorts the cache and writes PlayerPrefs, so
	/// this is more than a field read. The result is the player's intra-clan score in that
	/// tournament, or 0.
	/// </summary>
	public long GetCurrentScore()
	{
		long score = 0;
		ServerResponseTournamentDetails currentTournament = CurrentInterCrewTournament;
		if (currentTournament == null)
		{
			return score;
		}
		GeneralLeaderboard leaderBoardEntry = CurrentPlayerEntryInLeaderboard(currentTournament.TournamentDetail.TournamentID);
		if(leaderBoardEntry != null)
		{
			score = leaderBoardEntry.Score;
		}
		return score;
	}

	/// <summary>
	/// This will start the process of fetching all the tournment details
	/// </summary>
	/// <returns></returns>
	public bool FetchUpdatedTournamentDetails()
	{
		// Returns false only when a refresh is already running. When the player is in no clan or
		// tournaments are disabled, nothing starts and Ready keeps its previous value, yet true is
		// still returned.
		bool processingStatus = true;

		if (ClanManager.Instance.IsMemberOfClan && RYConfigManager.SharedInstance().IsTournamentEnabled())
		{
			if (!mProcessing)
			{
				// Processing is set and Ready cleared before the request starts. The
				// GetTournamentIDs callback or Update restores both when the refresh ends.
				mProcessing = true;
				mIsReady = false;
				UpdateTournmentDetailsInternal();
			}
			else
			{
				processingStatus = false;
			}
		}

		return processingStatus;
	}

    /// <summary>
    /// Claim tourmanet reward api call
    /// </summary>
    /// <param name="inCallback"></param>
    /// <returns></returns>
    IEnumerator ClaimRewardAPI(Action<RequestStatus, ServerBasicData> inCallback, string inTournamentID)
	{
		//if there is already process going on, wait for tournment details to updated 
		if(Instance.Processing)
		{
			// Waits out a refresh started elsewhere. Ready is re-checked each time the coroutine
			// resumes after yielding RYConstants.kPointOneSeconds.
			while(!Instance.Ready)
			{
				yield return RYConstants.kPointOneSeconds;
			}
		}

		// Starts its own refresh after any running one ends, so the claim follows freshly fetched
		// tournament data.
		Instance.FetchUpdatedTournamentDetails();

		while(!Instance.Ready)
		{
			yield return RYConstants.kPointOneSeconds;
		
		}

		// The claim is sent as an inter-clan claim for the given id. On a successful request with
		// status eOk, mRemainingTime is reset. The caller's callback gets the raw result either
		// way.
		ClanManager.Instance.ClaimTournamentReward(null,TournamentType.eInterClan, (status, data) =>
		{
			if(status == RequestStatus.eSuccess && data.Status == ServerStatusCode.eOk)
			{
				mRemainingTime = 0;
			}

			if(inCallback != null)
			{
				inCallback(status, data);
			}
		},inTournamentID);
	}

	/// <summary>
	/// Player of clan calls this method to claim reward
	/// </summary>
	/// <param name="inCallback"></param>
	public void ClaimReward(Action<RequestStatus, ServerBasicData> inCallback, string inTournamentID)
	{
		// When tournaments are disabled, no request is made and the callback gets eSuccess with
		// null data, so callers must handle null data.
		if(RYConfigManager.SharedInstance().IsTournamentEnabled())
		{
			StartCoroutine(ClaimRewardAPI(inCallback, inTournamentID));
		}
		else
		{
			if(inCallback != null)
			{
				inCallback(RequestStatus.eSuccess, null);
			}
		}
	}

	/// <summary>
	/// This to be called uniquely once during any forfeit in the gameplay
	/// </summary>
	/// <param name="inScore"></param>
	/// <param name="inGoalType"></param>
	public void UpdateScore(long inScore, TournamentGoalType inGoalType)
	{
		// Sends inScore to every cached tournament whose configured template has the given goal
		// type. With two cached tournaments of goal types A and B, UpdateScore(x, A) posts one
		// update. Entries without details, or whose template is missing from the config, are
		// skipped.
		if (ClanManager.Instance.IsMemberOfClan && RYConfigManager.SharedInstance().IsTournamentEnabled())
        {
            if (mCurrentTournments != null)
            {
                for (int i = 0; i < mCurrentTournments.Count; i++)
                {
                    if (mCurrentTournments[i].mTournamentDetails != null)
                    {
                        RYTournament tournmentConfig = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments,
                                                        t => t.TemplateId == mCurrentTournments[i].mTournamentDetails.TournamentDetail.TournamentTemplateID);
                        if (tournmentConfig != null && tournmentConfig.GoalType == inGoalType)
                        {
                            ClanManager.Instance.UpdateClanTournamentScore(null, TournamentType.eInterClan, null, inScore, mCurrentTournments[i].mTournamentDetails.TournamentDetail.TournamentID, null);
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Check whether reward has been already claimed for the user
	/// </summary>
	public bool IsRewardClaimed(int inTemplateId)
	{
		// Defaults to true, meaning nothing left to claim, whenever the template config, the
		// player's member info or a cached tournament for the template is missing.
		bool isRewardClaimed = false;
		RYTournament mTournament = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(inTemplateId);
		MemberInfo memberInfo = ClanManager.Instance.GetMemberInfoById(ClanManager.Instance.PlayerID);
		if(mCurrentTournments != null && mTournament != null && memberInfo != null)
		{
			// object.Equals compares the boxed ints by value; when several cached entries share a
			// template id, only the first is checked.
			TournamentLocalInfo tourInfo = mCurrentTournments.Find(unit => (unit != null && object.Equals(unit.mTournamentDetails.TournamentDetail.TournamentTemplateID, inTemplateId)));
			if(tourInfo != null)
			{
				if(tourInfo.mIntraTournamentLeaderBoard != null && tourInfo.mIntraTournamentLeaderBoard.Leaderboard != null)
				{
					List<GeneralLeaderboard> lb = tourInfo.mIntraTournamentLeaderBoard.Leaderboard.ToList();
					// A row for the player in the intra-clan board decides the answer directly
					// through its RewardClaimed flag.
					GeneralLeaderboard glb = lb.Find(lb1 => lb1.ID == ClanManager.Instance.PlayerID);
					if(glb != null)
					{
						isRewardClaimed = glb.RewardClaimed;
					}
					else
					{
						// With no row, the join time decides. The tournament ends at
						// StartTimeStamp + Duration * kSecondsInMinute, so a template starting at
						// 1000 with Duration 30 ends at 1000 + 30 * kSecondsInMinute. A member who
						// joined before that counts as not yet claimed; a later joiner counts as
						// claimed.
						long joinTimeStamp = Convert.ToInt64(memberInfo.JoinedOn);
						
						if(joinTimeStamp < (mTournament.StartTimeStamp + (mTournament.Duration * RYConstants.kSecondsInMinute)))
						{
							isRewardClaimed = false;
						}
						else
						{
							isRewardClaimed = true;
						}
					}
				}
				else
				{
					// Same join-time rule as above, used when the intra-clan board has not been
					// fetched.
					long joinTimeStamp = Convert.ToInt64(memberInfo.JoinedOn);
					
					if(joinTimeStamp < (mTournament.StartTimeStamp + (mTournament.Duration * RYConstants.kSecondsInMinute)))
					{
						isRewardClaimed = false;
					}
					else
					{
						isRewardClaimed = true;
					}
				}
			}
			else
			{
				isRewardClaimed = true;
			}
		}
		else
		{
			isRewardClaimed = true;
		}

		return isRewardClaimed;
	}

	/// <summary>
	/// Do note this will lazy loads and is expensive
	/// Get the first available crew tournament.
	/// </summary>
	/// <value>The current.</value>
	public ServerResponseTournamentDetails CurrentInterCrewTournament
	{
		get
		{
			// Null is returned, and 0 is stored in PlayerPrefs, when the player is in no clan or
			// the cache is empty.
			ServerResponseTournamentDetails result = null;

			if (ClanManager.Instance.IsMemberOfClan && mCurrentTournments != null && mCurrentTournments.Count > 0)
			{
                // Filtering and sorting both change mCurrentTournments in place, so the cache
                // order is different after every read of this property. Each comparison calls
                // IsRewardClaimed, which makes the sort costly.
                FilterTournaments();
                //Get the first crew tournament
                if(mSorter == null)
				{
					mSorter = new TournamentLocalInfoSorter();
				}
				mCurrentTournments.Sort(mSorter);
				// After the sort, this picks the first inter-clan entry. That means unclaimed
				// before claimed, expired before running among unclaimed, then the lowest template
				// id.
				TournamentLocalInfo turInfo = mCurrentTournments.Find(t => t.mTournamentDetails.TournamentDetail.TournamentType == TournamentType.eInterClan);
				if (turInfo != null)
				{
					result = turInfo.mTournamentDetails;
				}
			}

			 // Writes the flag on every read, including the null result.
			 PlayerPrefs.SetInt("inter_trn", result==null?0:1);
			return result;
		}
	}

	/// <summary>
	/// Reports whether a cached entry with this template id holds non-null details.
	/// </summary>
	private bool IsInfoAlreadyCached(int inTemplateId)
	{
		bool cachedDetails = false;

		if(mCurrentTournments != null)
		{
			TournamentLocalInfo turInfo = mCurrentTournments.Find (unit => (unit != null && object.Equals(unit.mTournamentDetails.TournamentDetail.TournamentTemplateID, inTemplateId)));
			ServerResponseTournamentDetails details = (turInfo != null ? turInfo.mTournamentDetails : null);
			cachedDetails = !(details == null);
		}

		return cachedDetails;
	}

	/// <summary>
	/// Starts false and becomes true only when a refresh ends, either on ID failure, with nothing
	/// queued, or when Update drains the queue. mProcessing is cleared at those same points.
	/// </summary>
	private bool mIsReady = false;
	private bool mProcessing = false;

	/// <summary>
	/// Processing state of this instance.
	/// </summary>
	public bool Processing
	{
		get
		{
			return mProcessing;
		}
	}

	/// <summary>
	/// Ready this instance.
	/// </summary>
	public bool Ready
	{
		get
		{
			return mIsReady;
		}
	}

	/// <summary>
	/// Runs every frame but starts at most one detail request at a time.
	/// mIsProcessingPendingRequest stays set until that request's callbacks finish, which may take
	/// several frames, and every callback path clears it.
	/// </summary>
	private void Update()
	{
		//process leaderboard for each tournment one by one
		if(ClanManager.Instance.IsMemberOfClan && (this.mProcessPendingRequest && ! this.mIsProcessingPendingRequest))
		{
			mIsProcessingPendingRequest = true;

			if(mTournmentIdToProcess != null && mTournmentIdToProcess.Count > 0)
			{
				//Get the first element to process and operation performed on the first element has be moved to methods, other wise
				//element will be removed from callback, because API may call success and call back, this will create a concurrent list modifification error
				string idToProcess = mTournmentIdToProcess[0];

				// The head id stays in the queue until the callback removes it.
				ClanManager.Instance.GetTournamentDetails(idToProcess, (instatus,turInfo) =>
				{
					TournamentLocalInfo mutateInfo = null;

					bool isMutatedState = false;

					//most important for each successful tournament 
					if(instatus == RequestStatus.eSuccess)
					{
						if(turInfo != null && turInfo.TournamentDetail != null)
						{
							// Only tournaments whose template exists in the local config are kept.
							RYTournament tournament = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments, tc => tc.TemplateId == turInfo.TournamentDetail.TournamentTemplateID);
							if(tournament != null)
							{
								// Dequeues by the id the server returned in the details.
								mTournmentIdToProcess.Remove(turInfo.TournamentDetail.TournamentID);

							TournamentLocalInfo tourInfo = mCurrentTournments.Find (tur => tur.mTournamentDetails.TournamentDetail.TournamentID == turInfo.TournamentDetail.TournamentID);

							ServerResponseTournamentDetails details = (tourInfo != null ? tourInfo.mTournamentDetails : null);

								//update details only if new data is updated.
								if(details != null)
								{
									tourInfo.UpdateDetails(turInfo);
									mutateInfo = tourInfo;
									isMutatedState = true;
								}
								else
								{
									// A new entry is appended and then read back as the last
									// element of the list.
									mCurrentTournments.Add(new TournamentLocalInfo(turInfo));
									mutateInfo = mCurrentTournments[mCurrentTournments.Count -1];
									isMutatedState = true;
								}
							}
							else
							{
								// When the template is unknown locally, the id is dequeued and any
								// cached entry for it is dropped. Remove on a missing entry
								// returns false and changes nothing.
								mTournmentIdToProcess.Remove(idToProcess);
								var targetTournment = mCurrentTournments.Find(tur => tur.mTournamentDetails.TournamentDetail.TournamentID == turInfo.TournamentDetail.TournamentID);
								mCurrentTournments.Remove(targetTournment);
							}
						}
						else
						{
							// A success without details only dequeues the id.
							mTournmentIdToProcess.Remove(idToProcess);
							mIsProcessingPendingRequest = false;
						}
						
					}
					else
					{
						// A failed request dequeues the id without retrying it, so that tournament
						// is missing from this refresh.
						mTournmentIdToProcess.Remove(idToProcess);
						mIsProcessingPendingRequest = false;
					}
				

					//this must be invoked even for failure
					if(isMutatedState && mutateInfo != null)
					{
						// Leaderboards load after the details, and the in-flight flag is cleared
						// only after both leaderboard callbacks. This keeps the next queued id
						// waiting until then.
						mutateInfo.FetchLeaderBoardDetails((inLeaderboardStatus)=>
						{
							mIsProcessingPendingRequest = false;
						});
					}
					else
					{
						mIsProcessingPendingRequest = false;
					}

				});
			}
			else
			{
				// With an empty queue, the refresh ends: pending work is cleared, invalid entries
				// are filtered out, and then Ready is set and Processing cleared.
				mIsProcessingPendingRequest = false;
				mProcessPendingRequest = false;
                FilterTournaments();
                mIsReady = true;
				mProcessing = false;
			}
		}
	}

    /// <summary>
    /// Filter out all invalid tournaments
    /// </summary>
    private void FilterTournaments()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited. With [A, B, C] and B
        // invalid, C is kept at i=2, B is removed at i=1, and A is checked at i=0.
        if (mCurrentTournments != null)
        {
            for (int i = mCurrentTournments.Count - 1; i >= 0; i--)
            {
                if(mCurrentTournments[i] != null && mCurrentTournments[i].IsInvalid())
                {
                    mCurrentTournments.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// The stored "current_time_new" string is parsed as DateTime ticks. The end is the template's
    /// StartTime plus Duration * kSecondsInMinute seconds, and a past end gives a negative span.
    /// </summary>
    public TimeSpan GetRemainingTime(int inTemplateId)
	{
        // One second is the result when the key or the template is missing, so IsInvalid, which
        // needs a span of zero or less, never treats such a tournament as over.
        TimeSpan remainingTime = new TimeSpan(0,0,1);
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            RYTournament mTournament = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(inTemplateId);
            if (mTournament != null)
            {
                DateTime currentTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                DateTime endTime = mTournament.StartTime;
                endTime = endTime.AddSeconds(mTournament.Duration * RYConstants.kSecondsInMinute);
                remainingTime = endTime - currentTime;
            }
        }
        
        return remainingTime;
	}

    /// <summary>
    /// Create a tournament from the given template
    /// </summary>
    private void CreateTournament(int intemplateId)
    {
        // A template missing from the config creates nothing.
        RYTournament turModel = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(intemplateId);
        // The request carries the current clan score, the template's duration, start timestamp and
        // participant count. For leaderboard-based templates, long.MaxValue is sent in place of
        // the template's Target.
        if (turModel != null)
        {
            // With the inter-only flag set, intra-clan and individual templates are skipped
            // without any request.
            if(mIsOnlyForInterTournaments)
            {
                //cannot create inttra and individual tournment
                if (turModel.TournamentType == TournamentType.eIntraClan ||
                    turModel.TournamentType == TournamentType.eIndividual)
                {
                    return;
                }
            }
            
            //create tournament
            ClanManager.Instance.CreateTournament(null, null, intemplateId,
                                                turModel.TournamentType,
                                                ClanManager.Instance.CurrentClan.Score,
                                                turModel.LeaderBoardBased ? long.MaxValue : turModel.Target,
                                                turModel.Duration,
                                                turModel.StartTimeStamp,
                                                null, m_CreateTournmentRetryCount, m_CreateTournmentRetryInterval,
                                                turModel.ParticipantsCount,
                                                (status1, response1) =>
                                                {
                                                    // The result is only logged. The new tournament
                                                    // reaches the cache through a later refresh, when
                                                    // GetTournamentIDs returns it.
                                                    if (status1 == RequestStatus.eSuccess && 
                                                    response1 != null && 
                                                    response1.Status == ServerStatusCode.eOk)
                                                    {
                                                        Debug.Log("-------------------CREATED TOURNAMENT----------------");
                                                    }
                                                });
        }
       
    }

    /// <summary>
    /// Remove all other details which are not valid
    /// </summary>
    /// <param name="availableTemplateIds"></param>
    private void RemoveUnAvailableTournamentDetails(List<int> availableTemplateIds)
    {
        // Removes cached entries whose template id is not in the given list; entries with null
        // details are left alone. FindAll returns a separate list, so removing from the cache does
        // not disturb the loop. With received templates {4, 7}, a cached entry of template 9 is
        // dropped.
        if (mCurrentTournments != null)
        {
            List<TournamentLocalInfo> tourList = mCurrentTournments.FindAll(unit => (unit != null && unit.mTournamentDetails != null && unit.mTournamentDetails.TournamentDetail != null && !availableTemplateIds.Contains(unit.mTournamentDetails.TournamentDetail.TournamentTemplateID)));
            if (tourList != null)
            {
                for (int i = 0; i < tourList.Count; i++)
                {
                    mCurrentTournments.Remove(tourList[i]);
                }
            }
        }
    }

    /// <summary>
    /// List holding ids of crew tournaments pending to be processed
    /// </summary>
    private List<string> mTournmentIdToProcess = new List<string>();

	private float mUpdateInterval = 2f;

    /// <summary>
    /// Fetch all the tournment info that match template id as well as start timestamp
    /// While creating a tournament, start timestamp must matched the item's timestamp,
    /// If it is inter-clan tournament, creation time is different for other clan. But time stamp must the match for all items in the list.
    /// </summary>
    private void UpdateTournmentDetailsInternal()
	{
		{

			// A new ID request starts only when no queued run is pending or in flight.
			if(! mUpdatingTournmentDetails && !mProcessPendingRequest && !mIsProcessingPendingRequest)
			{
				ClanManager.Instance.GetTournamentIDs((status,idInfo)=>
				{
					//get all available template ids and remove all template ids which are currently update and retreived from server 
					//later on create remaining template ids 
					if(status == RequestStatus.eSuccess)
					{
						// Starts from the templates the config marks active; each template the
						// server returns is removed from this list, and whatever remains is
						// created below.
						List<int> availableTemplateIds = new List<int>();
						RYTournamentConfig mTournamentConfig = RYConfigManager.SharedInstance().TournamentsConfig;
						if(mTournamentConfig != null)
						{
							availableTemplateIds = mTournamentConfig.GetActiveTournamentTemplateIds();
						}
						
						List<int> receivedConfigs = new List<int>();

						if(idInfo != null)
						{
							List<TournamentBasicDetails> turBasicDetails = idInfo.TournamentsBasicDetails;
							if(turBasicDetails != null)
							{
								for (int i = 0; i < turBasicDetails.Count; i++) 
								{
									TournamentBasicDetails curTournment = turBasicDetails[i];
									if(curTournment != null)
									{
										//remove active templates which has current torunamet template id
										availableTemplateIds.Remove(curTournment.TemplateID);
										// Every returned template is recorded, queued or not, so
										// RemoveUnAvailableTournamentDetails keeps the cached
										// entries of tournaments that exist on the server.
										receivedConfigs.Add(curTournment.TemplateID);

										RYTournament models = null;
										if(mTournamentConfig != null && mTournamentConfig.Tournaments != null)
										{
											models = Array.Find(mTournamentConfig.Tournaments, tc => tc != null && tc.TemplateId == curTournment.TemplateID);
										}

										if(models != null)
										{
											// A tournament is queued only when it is inter-clan
											// (while the flag is set) and its end, StartTimeStamp
											// + Duration * kSecondsInMinute, is after the player's
											// JoinedOn. A tournament that ended before the player
											// joined is never loaded.
											if(!this.mIsOnlyForInterTournaments || models.TournamentType == TournamentType.eInterClan)
                                            {
                                                if(ClanManager.Instance.CurrentPlayerInfo != null && 
                                                    ((models.StartTimeStamp + (models.Duration * RYConstants.kSecondsInMinute)) >
                                                    ClanManager.Instance.CurrentPlayerInfo.JoinedOn))
                                                {
                                                    mTournmentIdToProcess.Add(curTournment.TournamentID);
                                                    mProcessPendingRequest = true;
                                                }
                                            }
										}
									}
								}
							}
						}


						//create remaining tournaments
						//server may refuse to create, because it may have already created
						//so at the time, updating to the server is redundant
						//inside the server side should only have a mutex to lock on creating a tournment
						if(availableTemplateIds.Count > 0 && ClanManager.Instance.IsMemberOfClan)
						{
							// Requests creation for each active template the server did not
							// return, without waiting for the results.
							for (int i = 0; i < availableTemplateIds.Count; i++) 
							{
								CreateTournament(availableTemplateIds[i]);
							}
								
						}
						
						//remove details if it is not part of the received list
						RemoveUnAvailableTournamentDetails(receivedConfigs);

                        //if mProcessPending not started, this implies nothing is happened and active event is already loaded!!
                        if (!mProcessPendingRequest)
                        {
                            // With nothing queued, the refresh ends here; otherwise Update ends it
                            // after draining the queue.
                            FilterTournaments();
                            mIsReady = true;
                            mProcessing = false;
                        }
					}
					else
					{
						// On failure, the cache is left as it was but Ready is still set, so
						// waiting callers proceed.
						mIsReady = true;
						mProcessing = false;
					}
				});

				// Runs right after the request is issued, before its callback can run.
				mUpdatingTournmentDetails = false;
			}
		}


	}

	//current playing tournament info
	private class TournamentLocalInfo
	{
		public TournamentLocalInfo(ServerResponseTournamentDetails inDetails)
		{
			this.mTournamentDetails = inDetails;
		}

		/// <summary>
		/// The leaderboards stay null until a fetch succeeds, and a failed fetch keeps the previous
		/// board.
		/// </summary>
		public ServerResponseTournamentDetails mTournamentDetails; 
		public ServerResponseLeaderboard mIntraTournamentLeaderBoard;
		public ServerResponseLeaderboard mInterTournamentLeaderBoard;

        public void UpdateInterLeaderboardDetails(ServerResponseLeaderboard inLeaderboard)
		{
			mInterTournamentLeaderBoard = inLeaderboard;
		}

		public void UpdateIntraLeaderboardDetails(ServerResponseLeaderboard inLeaderboard)
		{
			mIntraTournamentLeaderBoard = inLeaderboard;
		}

        /// <summary>
        /// An entry is invalid only when its remaining time is zero or less and it counts as
        /// claimed. The claimed test follows IsRewardClaimed but uses this entry's own board. An
        /// unclaimed but ended entry still counts as claimed when the clan score is 0 or less. So
        /// an ended tournament with an unclaimed row is removed at score 0 but kept at score 120.
        /// </summary>
        public bool IsInvalid()
        {
            bool isRewardClaimed = false;
            //if template ID is not found, can't check for reward just check whether timestamp is valid
            if (mTournamentDetails != null && mTournamentDetails.TournamentDetail != null)
            {
                RYTournament mTournament = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(mTournamentDetails.TournamentDetail.TournamentTemplateID);
				MemberInfo memberInfo = ClanManager.Instance.GetMemberInfoById(ClanManager.Instance.PlayerID);
				if (mTournament != null && memberInfo != null)
				{
                    if (mIntraTournamentLeaderBoard != null && mIntraTournamentLeaderBoard.Leaderboard != null)
                    {
                        List<GeneralLeaderboard> lb = mIntraTournamentLeaderBoard.Leaderboard.ToList();
                        GeneralLeaderboard glb = lb.Find(lb1 => lb1.ID == ClanManager.Instance.PlayerID);
                        if(glb != null)
                        {
                            isRewardClaimed = glb.RewardClaimed;
                        }
                        else
                        {
							long joinTimeStamp = Convert.ToInt64(memberInfo.JoinedOn);
							
                            if(joinTimeStamp < (mTournament.StartTimeStamp + (mTournament.Duration * RYConstants.kSecondsInMinute)))
                            {
                                isRewardClaimed = false;
                            }
                            else
                            {
                                isRewardClaimed = true;
                            }
                        }
                    }
                    else
                    {
						long joinTimeStamp = Convert.ToInt64(memberInfo.JoinedOn);
						
                        if(joinTimeStamp < (mTournament.StartTimeStamp + (mTournament.Duration * RYConstants.kSecondsInMinute)))
                        {
                            isRewardClaimed = false;
                        }
                        else
                        {
                            isRewardClaimed = true;
                        }
                    }
                }
                else
                {
                    isRewardClaimed = true;
                }

                if(! isRewardClaimed )
                {
                    //check score is greater than 0
                    long score = RYTournmentManager.Instance.GetTournamentScore(this.mTournamentDetails.TournamentDetail.TournamentID);
                    isRewardClaimed = (RYTournmentManager.Instance.GetRemainingTime(mTournamentDetails.TournamentDetail.TournamentTemplateID).TotalSeconds <= 0
                        && score <= 0);
                }
            }

            return (RYTournmentManager.Instance.GetRemainingTime(mTournamentDetails.TournamentDetail.TournamentTemplateID).TotalSeconds <= 0 && isRewardClaimed);
        }

		/// <summary>
		/// Only the details are replaced; both leaderboards are kept.
		/// </summary>
		public void UpdateDetails(ServerResponseTournamentDetails indetails)
		{
			mTournamentDetails = indetails;
		}

		/// <summary>
		/// Fetches the leader board details.
		/// </summary>
		/// <param name="inCallbackStatus">In callback status.</param>
		public void FetchLeaderBoardDetails(Action<RequestStatus> inCallbackStatus)
		{
            //intra clan requests
            ClanManager.Instance.GetTournamentLeaderboard(ClanManager.Instance.ClanID,
                                                            mTournamentDetails.TournamentDetail.TournamentID,
                                                            TournamentType.eInterClan,
                                                            LeaderBoardType.eIntraClanLeaderBoard, (arg1, arg2) =>
                                                            {

                                                                // The inter-clan request starts only inside this
                                                                // callback, so the two fetches run one after the
                                                                // other. The caller hears only the inter-clan
                                                                // status, so an intra-clan failure is not reported.
                                                                if (arg1 == RequestStatus.eSuccess
                                                                    && arg2.Status == ServerStatusCode.eOk)
                                                                {
                                                                    UpdateIntraLeaderboardDetails(arg2);
                                                                }

                                                                //inter clan requests
                                                                ClanManager.Instance.GetTournamentLeaderboard(ClanManager.Instance.ClanID,
                                                                                mTournamentDetails.TournamentDetail.TournamentID,
                                                                                TournamentType.eInterClan,
                                                                                LeaderBoardType.eInterClanLeaderBoard,
                                                                                (argSub1, argSub2) =>
                                                                                {
                                                                                    // A failed inter-clan fetch leaves the previous
                                                                                    // board in place.
                                                                                    if (argSub1 == RequestStatus.eSuccess
                                                                                        && argSub2.Status == ServerStatusCode.eOk)
                                                                                    {
                                                                                        UpdateInterLeaderboardDetails(argSub2);
                                                                                    }

                                                                                    if (inCallbackStatus != null)
                                                                                    {
                                                                                        inCallbackStatus(argSub1);
                                                                                    }
                                                                                });
                                                            });
		}
	}

	/// <summary>
	/// Sorts leaderboard entries by score, then by level, both descending
	/// </summary>
	private class GeneralLeaderboardSorter : IComparer<GeneralLeaderboard>
	{
		/// <summary>
		/// Orders rows by higher score first, then higher level; rows equal in both compare as 0.
		/// List.Sort is not stable, so such ties have no guaranteed order.
		/// </summary>
		public int Compare(GeneralLeaderboard g1, GeneralLeaderboard g2)
		{
			if (g1.Score < g2.Score)
			{
				return 1;
			}
			if (g1.Score > g2.Score)
			{
				return -1;
			}
			if (g1.Level < g2.Level)
			{
				return 1;
			}
			if (g1.Level > g2.Level)
			{
				return -1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Sorts unclaimed tournaments first, expired ones ahead among them, then by template id
	/// </summary>
	private class TournamentLocalInfoSorter : IComparer<TournamentLocalInfo>
	{
		/// <summary>
		/// Orders unclaimed entries before claimed ones, expired before running among the
		/// unclaimed, then ascending template id. For unclaimed running template 5, unclaimed
		/// expired template 3 and claimed template 1, the order is 3, 5, 1. Claimed pairs skip the
		/// expiry test, and each call runs IsRewardClaimed twice.
		/// </summary>
		public int Compare(TournamentLocalInfo t1, TournamentLocalInfo t2)
		{
			int templateId1 = t1.mTournamentDetails.TournamentDetail.TournamentTemplateID;
			int templateId2 = t2.mTournamentDetails.TournamentDetail.TournamentTemplateID;
			bool claimed1 = RYTournmentManager.Instance.IsRewardClaimed(templateId1);
			bool claimed2 = RYTournmentManager.Instance.IsRewardClaimed(templateId2);
			bool expired1 = t1.mTournamentDetails.TournamentDetail.Expired;
			bool expired2 = t2.mTournamentDetails.TournamentDetail.Expired;

			if (claimed1 != claimed2)
			{
				return claimed1 ? 1 : -1;
			}

			if (!claimed1 && expired1 != expired2)
			{
				return expired1 ? -1 : 1;
			}

			if (templateId1 > templateId2)
			{
				return 1;
			}
			if (templateId1 < templateId2)
			{
				return -1;
			}
			return 0;
		}
	}
}
