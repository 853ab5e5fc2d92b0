/*
 * Handles the game's social features over a server interface and the Facebook login state: asking
 * friends for gifts, fetching and updating received gifts, reading friend levels, posting and
 * reading leaderboards, and a daily reset of ask-friend tracking. Four small read-only record
 * classes hold parsed data, and RYSocialItemManager is a lazily created MonoBehaviour singleton
 * that does the work. Most public methods first check IS_FB_LOGGEDIN, and several then check for
 * the OSXEditor platform, where they answer locally without calling the server. Server replies
 * arrive as RYServerResponse in callbacks. The code checks m_status, casts m_data to
 * Dictionary<string, object>, reads a named key, converts each entry into one of the record
 * classes, and then invokes the caller's completion. Results reach callers through those
 * callbacks, except for the two converters, GetValidFriendList and ValidateDateForGifts, which
 * return or act directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Remy;
using UnityEngine.UI;

/// <summary>
/// Read-only record of one outgoing gift request to a friend. RequestGifts builds one per friend,
/// and ConvertFriendItemInfoToObject flattens it into the server payload. All fields are set once
/// in the constructor and are only exposed through getters.
/// </summary>
public class RYFriendGiftInfo
{
	string mFriendId;
	string mFriendName;
	SocialItem mItemType;
	int mItemCount;
	SocialItemStatus mItemStatus;

	/// <summary>
	/// The parameter order is item, state, count, which differs from the field order, so callers
	/// must pass status before count.
	/// </summary>
	public RYFriendGiftInfo (string inFriendId, string inFriendName, SocialItem inItem, SocialItemStatus inState, int inCount)
	{
		mFriendId = inFriendId;
		mFriendName = inFriendName;
		mItemType = inItem;
		mItemCount = inCount;
		mItemStatus = inState;
	}

	public string GetFriendId
	{
		get{
			return mFriendId;
		}
	}

	public string GetFriendName
	{
		get{
			return mFriendName;
		}
	}

	public SocialItem GetItemType
	{
		get{
			return mItemType;
		}
	}

	public SocialItemStatus GetItemStatus
	{
		get{
			return mItemStatus;
		}
	}

	public int GetItemCount
	{
		get{
			return mItemCount;
		}
	}
}

/// <summary>
/// Friend id and level pair. GetFriendsLevels builds one from each single-entry dictionary in the
/// server's friends_level list.
/// </summary>
public class RYFriendLevelInfo
{
	string mFriendId;
	int mLevel;

	public RYFriendLevelInfo(string inFriendId, int inLevel)
	{
		mFriendId = inFriendId;
		mLevel = inLevel;
	}

	public string GetFriendId
	{
		get{
			return mFriendId;
		}
	}

	public int GetLevel
	{
		get{
			return mLevel;
		}
	}
}

/// <summary>
/// Record of a received gift, built by OnGiftsReceived from one gift_data entry. mObjId holds the
/// server's obj_id value, kept apart from the friend's id.
/// </summary>
public class RYGiftInfo
{
	string mObjId;
	string mFriendId;
	string mFriendName;
	SocialItem mItemType;
	int mItemCount;
	FbGenderType mGender;
	SocialItemStatus mItemStatus;
	/// <summary>
	/// The last parameter is named mGender, the same as the field, so the assignment below needs
	/// this.mGender to reach the field.
	/// </summary>
	public RYGiftInfo (string inObjId, string inFriendId, string inFriendName, SocialItem inItem, SocialItemStatus inState, int inCount, FbGenderType mGender)
	{
		mObjId = inObjId;
		mFriendId = inFriendId;
		mFriendName = inFriendName;
		mItemType = inItem;
		mItemCount = inCount;
		mItemStatus = inState;
		this.mGender = mGender;
	}

	public string GetObjId
	{
		get{
			return mObjId;
		}
	}

	public string GetFriendId
	{
		get{
			return mFriendId;
		}
	}

	public string GetFriendName
	{
		get{
			return mFriendName;
		}
	}

	public SocialItem GetItemType
	{
		get{
			return mItemType;
		}
	}

	public SocialItemStatus GetItemStatus
	{
		get{
			return mItemStatus;
		}
	}

	public int GetItemCount
	{
		get{
			return mItemCount;
		}
	}
	public FbGenderType GetGender
	{
		get{
			return mGender;
		}
	}
}

/// <summary>
/// One leaderboard row (fbid, name, score), filled by both GetSpecialEventLeaderBoard and
/// GetUserLeaderboard. Score is a long to match the Convert.ToInt64 parsing there.
/// </summary>
public class RYLeaderboardFriendInfo
{
	string mFbId;
	string mFbName;
	long mScore;
	public RYLeaderboardFriendInfo (string inFbId, string inFbName, long inScore)
	{
		mFbId = inFbId;
		mFbName = inFbName;
		mScore = inScore;
	}

	public string GetFbId
	{
		get{
			return mFbId;
		}
	}

	public string GetName
	{
		get{
			return mFbName;
		}
	}

	public long GetScore
	{
		get{
			return mScore;
		}
	}
}
public class RYSocialItemManager: MonoBehaviour
{
	/// <summary>
	/// Instances are made through AddComponent in SharedInstance rather than through this
	/// constructor.
	/// </summary>
	public RYSocialItemManager ()
	{
	}

	/// <summary>
	/// Cached singleton, null until the first SharedInstance call. Unity's overloaded == treats a
	/// destroyed component as null, so a destroyed instance is recreated on the next call.
	/// </summary>
	static RYSocialItemManager mGlobalRef = null;

	/// <summary>
	/// Lazily creates a GameObject named RYSocialItemManager, parents it under the object from
	/// RYUtilityManagerController.GetController(), and adds this component. Later calls return the
	/// cached reference. The parent's transform is used directly, so GetController must return an
	/// object the first time.
	/// </summary>
	public static RYSocialItemManager SharedInstance()
	{
		if(mGlobalRef == null)
		{			
			GameObject parent = RYUtilityManagerController.GetController();
			GameObject obj = new GameObject("RYSocialItemManager");
			obj.transform.SetParent(parent.transform);
			mGlobalRef = obj.AddComponent<RYSocialItemManager>();
		}

		return mGlobalRef;
	}

	/// <summary>
	/// Flattens a gift record into five keys. The two enums are cast to int, so the payload carries
	/// their numeric values. Null input gives an empty dictionary, not null.
	/// </summary>
	public Dictionary<string, object> ConvertFriendItemInfoToObject(RYFriendGiftInfo inFriendInfo)
	{		
		Dictionary<string, object> retObj = new Dictionary<string, object>();
		if (inFriendInfo != null)
		{
			retObj.Add("friend_id", inFriendInfo.GetFriendId);
			retObj.Add("friend_name", inFriendInfo.GetFriendName);
			retObj.Add("item_count", inFriendInfo.GetItemCount);
			retObj.Add("item_state", (int)inFriendInfo.GetItemStatus);
			retObj.Add("item_type", (int)inFriendInfo.GetItemType);
		}
		return retObj;
	}

	/// <summary>
	/// Reverse of ConvertFriendItemInfoToObject. It only accepts a dictionary with exactly five
	/// entries and returns null otherwise. Within a five-entry dictionary, missing keys fall back
	/// to null strings, count 0 and enum value -1. For example, a dictionary with an extra key "x"
	/// in place of item_type still passes the count check and yields (SocialItem)-1.
	/// </summary>
	public RYFriendGiftInfo ConvertObjectToItemInfo(Dictionary<string, object> inObject)
	{
		RYFriendGiftInfo retVal = null;
		if (inObject != null && inObject.Count == 5)
		{
			string friendID = inObject.ContainsKey("friend_id") ? inObject["friend_id"].ToString() : null;
			string friendName = inObject.ContainsKey("friend_name") ? inObject["friend_name"].ToString() : null;
			int itemCount = inObject.ContainsKey("item_count") ? Convert.ToInt32(inObject["item_count"]) : 0;
			SocialItem itemType = (SocialItem)(inObject.ContainsKey("item_type") ? Convert.ToInt32(inObject["item_type"]) : -1);
			SocialItemStatus itemState = (SocialItemStatus)(inObject.ContainsKey("item_state") ? Convert.ToInt32(inObject["item_state"]) : -1);
			retVal = new  RYFriendGiftInfo(friendID, friendName, itemType, itemState, itemCount);
		} 
		return retVal;
	}

	/// <summary>
	/// Sends one eRequested gift entry per friend. When the player is logged out, nothing happens
	/// and inCompletion is not called. In the OSXEditor, it reports true without contacting the
	/// server.
	/// </summary>
	public void RequestGifts(Dictionary<string, string> inFriendList, SocialItem inItem, int inItemCount, System.Action<bool> inCompletion)
	{
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();

				if(inFriendList != null)
				{
					// Dictionary's Keys and Values enumerate in matching order, so index i in
					// these two lists pairs a friend id with that friend's name.
					List<string> keys = new List<string>(inFriendList.Keys);
					List<string> values = new List<string>(inFriendList.Values);

					for(int Index = 0; Index < inFriendList.Count; Index++)
					{
						string friendID = keys[Index];
						string friendName = values[Index];

						// Each friend gets the same item and count; the dictionary key becomes
						// friend_id and the value becomes friend_name.
						Dictionary<string, object> friendItem = ConvertFriendItemInfoToObject(new RYFriendGiftInfo(friendID, friendName, inItem, SocialItemStatus.eRequested, inItemCount));
						items.Add(friendItem);
					}
				}
				// With a null or empty friend list, no request is sent and inCompletion is not
				// called.
				if(items.Count > 0)
				{
					// Only eResponseStatus.Success yields true; the response body is not read.
					RYServerInterface.SharedInstance().RequestUserSocialGift(items, (RYServerResponse resp)=>{
						if(resp.m_status == eResponseStatus.Success)
						{
							if(inCompletion != null)
							{
								inCompletion(true);
							}
						}
						else if(inCompletion != null)
						{
							inCompletion(false);
						}
					});
				}
			}
			else if(inCompletion != null)
			{
				inCompletion(true);
			}
		}
	}

	/// <summary>
	/// A two-stage async call: it fetches the Facebook friend list, collects each mFbID, then asks
	/// the server for those friends' levels. retVal is created here and filled inside the inner
	/// callback. Every failure path delivers (false, null).
	/// </summary>
	public void GetFriendsLevels(System.Action<bool, List<RYFriendLevelInfo>> inCompletionCallback)
	{
		List<RYFriendLevelInfo> retVal = new List<RYFriendLevelInfo>();
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			List<string> friendList = new List<string>();
			if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
			{
				RYFacebookManager.SharedInstance().GetUserFriends((bool status, List<FBFriendInfoDetails> resp)=>{
					if(status)
					{
						if(resp != null)
						{
							if(resp.Count > 0)
							{
								for(int i = 0; i < resp.Count; i++)
								{
									// Only the Facebook id is kept; names and other details are
									// dropped.
									friendList.Add(resp[i].mFbID);
								}
							}
						}

						// With no friends collected, the server is not called and the result is
						// (false, null).
						if(friendList != null && friendList.Count > 0)
						{
							RYServerInterface.SharedInstance().GetFriendsLevels(friendList,(RYServerResponse callback)=>{
								if(callback.m_status == eResponseStatus.Success)
								{
									if(callback.m_data != null)
									{
										Dictionary<string, object> dict = callback.m_data as Dictionary<string, object>;
										if(dict != null)
										{
											if(dict.ContainsKey("friends_level"))
											{
												// Expected shape: friends_level is a list in which
												// each element is a dictionary holding one entry
												// that maps a friend id to a level.
												List<object>data = dict["friends_level"] as List<object>;

												if(data != null)
												{
													for(int Index = 0; Index < data.Count; Index++)
													{
														// The direct cast requires every list element to be
														// a Dictionary<string, object>.
														Dictionary<string, object> friendObject = (Dictionary<string, object>)data[Index];
														List<string> key = new List<string>(friendObject.Keys);
														// The first key of each entry is the friend id and
														// its value is the level. For example, {"123": 7}
														// becomes RYFriendLevelInfo("123", 7); any further
														// keys in that entry are ignored.
														retVal.Add(new RYFriendLevelInfo(key[0], Convert.ToInt32(friendObject[key[0]])));
													}

													if(inCompletionCallback != null)
													{
														// Success means at least one entry was parsed, so an
														// empty list yields (false, empty list) rather than
														// (false, null).
														inCompletionCallback(retVal.Count > 0, retVal);
													}
												}
												else if(inCompletionCallback != null)
												{
													inCompletionCallback(false, null);
												}
											}
											else if(inCompletionCallback != null)
											{
												inCompletionCallback(false, null);
											}
										}
										else if(inCompletionCallback != null)
										{
											inCompletionCallback(false, null);
										}
									}
									else if(inCompletionCallback != null)
									{
										inCompletionCallback(false, null);
									}
								}
								else if(inCompletionCallback != null)
								{
									inCompletionCallback(false, null);
								}
							});
						}
						else if(inCompletionCallback != null)
						{
							inCompletionCallback(false, null);
						}
					}
					else if(inCompletionCallback != null)
					{
						inCompletionCallback(false, null);
					}
				});
			}
			else if(inCompletionCallback != null)
			{
				inCompletionCallback(false, null);
			}
		}
		else if(inCompletionCallback != null)
		{
			inCompletionCallback(false, null);
		}
	}

	/// <summary>
	/// Fetches the player's received gifts. When the player is logged out, the callback is not
	/// invoked. On the server path, the gift_data list goes to OnGiftsReceived, which parses and
	/// sorts it. Any missing status, data, dictionary or key gives (false, null).
	/// </summary>
	public void GetSocialGifts(System.Action<bool, List<RYGiftInfo>> inCompletionCallback)
	{
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{		
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				RYServerInterface.SharedInstance().GetUserSocialGifts((RYServerResponse resp)=>{
					if(resp.m_status == eResponseStatus.Success)
					{
						if(resp.m_data != null)
						{
							Dictionary<string, object> dict = resp.m_data as Dictionary<string, object>;
							if(dict != null)
							{
								if(dict.ContainsKey("gift_data"))
								{
									// The as-cast makes a non-list gift_data value null, which is
									// then reported as failure.
									List<object>data = dict["gift_data"] as List<object>;

									if(data != null)
									{
										OnGiftsReceived(data, inCompletionCallback);
									}
									else if(inCompletionCallback != null)
									{
										inCompletionCallback(false, null);
									}
								}
								else if(inCompletionCallback != null)
								{
									inCompletionCallback(false, null);
								}
							}
							else if(inCompletionCallback != null)
							{
								inCompletionCallback(false, null);
							}
						}
						else if(inCompletionCallback != null)
						{
							inCompletionCallback(false, null);
						}
					}
					else if(inCompletionCallback != null)
					{
						inCompletionCallback(false, null);
					}
				});
			}
			else
			{
				// In the OSXEditor, builds a fixed local list of eight records that mix eRequested
				// and eApproved states, and returns it without contacting the server.
				List<RYGiftInfo> fakeData = new List<RYGiftInfo>();
				fakeData.Add(new RYGiftInfo("11111111","100000000000001","Alex", SocialItem.eLifes, SocialItemStatus.eRequested, 1, FbGenderType.eFemale));
				fakeData.Add(new RYGiftInfo("23211111","100000000000001", "Alex", SocialItem.eLifes, SocialItemStatus.eApproved, 1, FbGenderType.eFemale));
				fakeData.Add(new RYGiftInfo("23211451","100000000000002","Sam", SocialItem.eLifes, SocialItemStatus.eRequested, 1, FbGenderType.eMale));
				fakeData.Add(new RYGiftInfo("23211451","100000000000002", "Sam", SocialItem.eLifes, SocialItemStatus.eApproved, 1, FbGenderType.eMale));
				fakeData.Add(new RYGiftInfo("87568758", "100000000000003", "Jordan", SocialItem.eLifes, SocialItemStatus.eRequested, 1, FbGenderType.eMale));
				fakeData.Add(new RYGiftInfo("87568758", "100000000000003", "Jordan", SocialItem.eLifes, SocialItemStatus.eApproved, 1, FbGenderType.eMale));
				fakeData.Add(new RYGiftInfo("87568758", "100000000000003", "Jordan", SocialItem.eLifes, SocialItemStatus.eApproved, 1, FbGenderType.eMale));
				fakeData.Add(new RYGiftInfo("87568758","100000000000003", "Jordan", SocialItem.eLifes, SocialItemStatus.eApproved, 1, FbGenderType.eMale));
				// Sorts by status in the same way as OnGiftsReceived, so both paths hand back
				// records grouped by state. List.Sort is not stable, so records with equal status
				// may change relative order.
				fakeData.Sort((RYGiftInfo item1, RYGiftInfo item2)=>{
					return item1.GetItemStatus.CompareTo(item2.GetItemStatus);
				});

				if(inCompletionCallback != null)
				{
					inCompletionCallback(true, fakeData);
				}
			}
		}
	}

	/// <summary>
	/// Reports true only when the server returns a non-zero count; a count of 0 arrives as (false,
	/// 0). Unlike GetSocialGifts, a logged-out player still gets a callback, (false, 0). The
	/// OSXEditor path answers (true, 6) locally.
	/// </summary>
	public void GetSocialGiftsCount(System.Action<bool, int> inCompletionCallback)
	{
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{		
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				RYServerInterface.SharedInstance().GetUserSocialGiftsCount((RYServerResponse resp)=>{					
					if(resp.m_status == eResponseStatus.Success)
					{
						if(resp.m_data != null)
						{
							Dictionary<string, object> dict = resp.m_data as Dictionary<string, object>;
							if(dict != null)
							{
								if(dict.ContainsKey("count"))
								{							
									// Convert.ToInt32 accepts boxed numbers or numeric strings. A
									// value outside the int range throws OverflowException.
									int count = Convert.ToInt32(dict["count"]);
									if(count != 0)
									{
										inCompletionCallback(true, count);
									}
									else if(inCompletionCallback != null)
									{
										inCompletionCallback(false, 0);
									}
								}
								else if(inCompletionCallback != null)
								{
									inCompletionCallback(false, 0);
								}
							}
							else if(inCompletionCallback != null)
							{
								inCompletionCallback(false, 0);
							}
						}
						else if(inCompletionCallback != null)
						{
							inCompletionCallback(false, 0);
						}
					}
					else if(inCompletionCallback != null)
					{
						inCompletionCallback(false, 0);
					}
				});
			}
			else
			{
				inCompletionCallback(true, 6);
			}
		}
		else
		{			
			inCompletionCallback(false, 0);
		}
	}

	/// <summary>
	/// Turns each gift_data element into an RYGiftInfo. Elements that are not dictionaries are
	/// skipped. Missing keys default to null strings, count 0, status and type -1, and gender 1.
	/// Parsing runs even when inCallback is null, but the result is only delivered when it is not.
	/// </summary>
	void OnGiftsReceived(List<object> inData, System.Action<bool, List<RYGiftInfo>> inCallback)
	{
		List<RYGiftInfo> data = new List<RYGiftInfo>();		
		for(int Index = 0; Index < inData.Count; Index++)
		{
			Dictionary<string, object> gift = inData[Index] as Dictionary<string, object>;
            if (gift == null)
            {
                continue;
            }
			string objID = gift.ContainsKey("obj_id") ? gift["obj_id"].ToString() : null;
			string friendID = gift.ContainsKey("friend_id") ? gift["friend_id"].ToString() : null;
			string friendName = gift.ContainsKey("friend_name") ? gift["friend_name"].ToString() : null;
			SocialItemStatus itemState = (SocialItemStatus)(gift.ContainsKey("item_state") ? Convert.ToInt32(gift["item_state"]) : -1);
			SocialItem itemType = (SocialItem)(gift.ContainsKey("item_type") ? Convert.ToInt32(gift["item_type"]) : -1);
			int count = gift.ContainsKey("item_count") ? Convert.ToInt32(gift["item_count"]) : 0;
			// When the gender key is absent, gender falls back to the FbGenderType member whose
			// underlying value is 1.
			FbGenderType genderType = (FbGenderType)(gift.ContainsKey("gender") ? Convert.ToInt32(gift["gender"]) : 1);
			data.Add(new RYGiftInfo(objID, friendID, friendName, itemType, itemState, count, genderType));
		}
		if(inCallback != null)
		{
			if(data.Count > 0)
			{
				// Enum CompareTo compares underlying integers, so the list is ordered by ascending
				// status value. A record with missing state (-1) sorts ahead of every state with a
				// larger value.
				data.Sort((RYGiftInfo item1, RYGiftInfo item2)=>{
					return item1.GetItemStatus.CompareTo(item2.GetItemStatus);
				});
				inCallback(true, data);
			}
			else{
				// An empty result, including input where every element was skipped, is reported as
				// (false, null).
				inCallback(false, null);
			}
		}
	}

	/// <summary>
	/// Sends the given object ids to the server in one call, and the list is passed on unchanged.
	/// It follows the same pattern as RequestGifts: no callback when logged out, and true in the
	/// OSXEditor.
	/// </summary>
	public void UpdateSocialItems(List<string> inObjectIds, System.Action<bool> inCompletion)
	{		
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				RYServerInterface.SharedInstance().UpdateUserSocialGift(inObjectIds, (RYServerResponse resp)=>{
					if(resp.m_status == eResponseStatus.Success)
					{
						if(inCompletion != null)
						{
							inCompletion(true);
						}
					}
					else if(inCompletion != null)
					{
						inCompletion(false);
					}
				});
			}
			else if(inCompletion != null)
			{
				inCompletion(true);
			}
		}
	}

    /// <summary>
    /// Runs only while the special event screen is shown and the player is logged in. It adds up
    /// every score in SpecialEventLevelProgress into one total and posts it under the current event
    /// id. The server result is only logged.
    /// </summary>
    public void SetSpeccialEventLeaderboard()
    {
        if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
            {
                Dictionary<string, object> eventleaderboardInfo = RYUserConfigManager.SharedInstance().SpecialEventLevelProgress;
                long score = 0;
                // The event id is read through GetDataFromParam and converted with ToString before
                // the progress data is checked.
                string eventID = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventID).ToString();
                if (eventleaderboardInfo != null)
                {
                    // Each value must be a dictionary holding a score, or it is skipped. For
                    // example, {"1":{"score":100},"2":{"score":250},"3":{}} sums to 350.
                    foreach (KeyValuePair<string, object> leaderboard in eventleaderboardInfo)
                    {
                        Dictionary<string, object> keyValuePair = leaderboard.Value as Dictionary<string, object>;
                        if ((keyValuePair != null) && keyValuePair.ContainsKey("score"))
                        {
                            score += Convert.ToInt64(keyValuePair["score"]);
                        }
                    }

                    // The post goes out whenever the progress dictionary is non-null, even when it
                    // is empty and the total is 0.
                    RYServerInterface.SharedInstance().SetSpecialEventUserLeaderboard(score, eventID, (RYServerResponse resp) => {
                        if (resp.m_status == eResponseStatus.Success)
                        {
                            RYUtilities.LogText("RYSocialItemManager: Special event LeaderBoard Sent");
                        }
                        else
                        {
                            RYUtilities.LogText("RYSocialItemManager: Special event Set LeaderBoard failed");
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Fetches the special event leaderboard for the current event id. Each outcome calls
    /// inCompletion once with retVal, which is never null, so callers get an empty list on failure.
    /// The callback is invoked without a null check, so it must be supplied.
    /// </summary>
    public void GetSpecialEventLeaderBoard(System.Action<bool, List<RYLeaderboardFriendInfo>> inCompletion)
    {
        List<RYLeaderboardFriendInfo> retVal = new List<RYLeaderboardFriendInfo>();
        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
            {
                string eventID = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventID).ToString();
                RYServerInterface.SharedInstance().GetSpecialEventUserLeaderboard(eventID, (RYServerResponse callback) =>
                {
                    if (callback.m_status == eResponseStatus.Success)
                    {
                        if (callback.m_data != null)
                        {
                            Dictionary<string, object> dict = callback.m_data as Dictionary<string, object>;
                            if (dict != null)
                            {
                                // The reply's event_id is compared as a string with the id that
                                // was requested, and a mismatch is reported as failure.
                                if (dict.ContainsKey("event_id") && (dict["event_id"].ToString() == eventID))
                                {
                                    if(dict.ContainsKey("leaderboard_data"))
                                    {
                                        List<object> data = dict["leaderboard_data"] as List<object>;
                                        if (data != null && data.Count > 0)
                                        {
                                            for (int Index = 0; Index < data.Count; Index++)
                                            {
                                                Dictionary<string, object> friendObject = data[Index] as Dictionary<string, object>;

                                                // Missing keys give a null name, a null fbid and a
                                                // score of 0.
                                                string name = friendObject.ContainsKey("name") ? friendObject["name"].ToString() : null;
                                                long score = friendObject.ContainsKey("score") ? Convert.ToInt64(friendObject["score"]) : 0;
                                                string fbID = friendObject.ContainsKey("fbid") ? friendObject["fbid"].ToString() : null;

                                                retVal.Add(new RYLeaderboardFriendInfo(fbID, name, score));
                                            }

                                            if (retVal.Count > 0)
                                            {
                                                inCompletion(true, retVal);
                                            }
                                            else
                                            {
                                                inCompletion(false, retVal);
                                            }
                                        }
                                        else
                                        {
                                            inCompletion(false, retVal);
                                        }
                                    }
                                    else
                                    {
                                        inCompletion(false, retVal);
                                    }                                    
                                }
                                else
                                {
                                    inCompletion(false, retVal);
                                }
                            }
                            else
                            {
                                inCompletion(false, retVal);
                            }
                        }
                        else
                        {
                            inCompletion(false, retVal);
                        }
                    }
                    else
                    {
                        inCompletion(false, retVal);
                    }
                });
            }
            else
            {
                inCompletion(false, retVal);
            }
        }
        else
        {
            inCompletion(false, retVal);
        }
    }

    /// <summary>
    /// Posts per-entry scores, not a sum. Each LevelProgress key whose value holds a score is
    /// copied into params1 under the same key. For example, {"5":{"score":1200}} becomes
    /// {"5":1200}. Nothing is sent when no entry has a score.
    /// </summary>
    public void SetUserLeaderboard()
	{
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{		
			if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
			{
                Dictionary<string, object> params1 = new Dictionary<string, object>();
                Dictionary<string, object> leaderboardInfo = RYUserConfigManager.SharedInstance().LevelProgress;
                if (leaderboardInfo != null && leaderboardInfo.Count > 0)
                {
                    foreach (KeyValuePair<string, object> leaderboard in leaderboardInfo)
                    {
                        Dictionary<string, object> keyValuePair = leaderboard.Value as Dictionary<string, object>;
                        if ((keyValuePair != null) && keyValuePair.ContainsKey("score"))
                        {
                            // Keys come from a dictionary, so Add cannot meet a duplicate here.
                            // The score object is forwarded as stored, without conversion.
                            params1.Add(leaderboard.Key, keyValuePair["score"]);
                        }
                    }
                }

				if(params1 != null && params1.Count > 0)
				{
					RYServerInterface.SharedInstance().SetUserLeaderboard(params1, (RYServerResponse resp)=>{
						if(resp.m_status == eResponseStatus.Success)
						{
							RYUtilities.LogText("RYSocialItemManager: LeaderBoard Sent");
						}
						else
						{
							RYUtilities.LogText("RYSocialItemManager: Set LeaderBoard failed");
						}
					});
				}
			}
		}
	}

	/// <summary>
	/// Works like GetFriendsLevels: it gathers friend ids, then requests the leaderboard for those
	/// friends at the player's current level and parses each row into an RYLeaderboardFriendInfo.
	/// When the player is logged out, no callback is made.
	/// </summary>
	public void GetUserLeaderboard(System.Action<bool, List<RYLeaderboardFriendInfo>> inCompletion)
	{
		List<RYLeaderboardFriendInfo> retVal = new List<RYLeaderboardFriendInfo>();
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			List<string> friendList = new List<string>();
			if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
			{
				RYFacebookManager.SharedInstance().GetUserFriends((bool status, List<FBFriendInfoDetails> resp)=>{
					if(status)
					{
						if(resp != null)
						{
							if(resp.Count > 0)
							{
								for(int i = 0; i < resp.Count; i++)
								{
									friendList.Add(resp[i].mFbID);
								}
							}
						}

						// The level is read when the friend list arrives, not when
						// GetUserLeaderboard is called.
						int currentLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL;

						if(friendList != null && friendList.Count > 0)
						{
							RYServerInterface.SharedInstance().GetUserLeaderboard(currentLevel, friendList, (RYServerResponse callback)=>{
								if(callback.m_status == eResponseStatus.Success)
								{
									if(callback.m_data != null)
									{
										Dictionary<string, object> dict = callback.m_data as Dictionary<string, object>;
										if(dict != null)
										{
											if(dict.ContainsKey("leaderboard_data"))
											{
												List<object>data = dict["leaderboard_data"] as List<object>;
												if(data != null && data.Count > 0)
												{
													for(int Index = 0; Index < data.Count; Index++)
													{
														Dictionary<string, object> friendObject = data[Index] as Dictionary<string, object>;

														// Missing keys give a null name, a null fbid and a
														// score of 0.
														string name = friendObject.ContainsKey("name") ? friendObject["name"].ToString() : null;
														long score = friendObject.ContainsKey("score") ? Convert.ToInt64(friendObject["score"]) : 0;
														string fbID = friendObject.ContainsKey("fbid") ? friendObject["fbid"].ToString() : null;

														retVal.Add(new RYLeaderboardFriendInfo(fbID, name, score));
													}
												}
												// A missing or empty leaderboard_data list arrives
												// as (false, empty list), while a missing key gives
												// (false, null), so callers see both shapes on
												// failure.
												if(inCompletion != null && retVal.Count > 0)
												{
													inCompletion(true, retVal);
												}
												else
												{
													inCompletion(false, retVal);
												}
											}
											else if(inCompletion != null)
											{
												inCompletion(false, null);
											}
										}
									}
								}
								else if(inCompletion != null)
								{
									inCompletion(false, null);
								}
							});
						}
						else if(inCompletion != null)
						{
							inCompletion(false, null);
						}
					}
					else if(inCompletion != null)
					{
						inCompletion(false, null);
					}
				});
			}
		}
	}

	/// <summary>
	/// Daily reset of ask-friend tracking. "current_time_new" is read as a tick count, and
	/// "current_date" holds a DateTime.ToBinary value. When they fall on different calendar days,
	/// the code stores a new date, zeroes today_askfriend_count and calls SaveRequestedUserId(null,
	/// true). If "current_time_new" is absent, nothing happens.
	/// </summary>
	public void ValidateDateForGifts()
	{
		if(PlayerPrefs.HasKey("current_time_new"))
		{
            DateTime currentDateTime;
            currentDateTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            // With no stored date, the default is current time plus one day, so the difference
            // below is one day negative, Days is -1, and the reset branch runs.
            long storedDateBinary = Convert.ToInt64(PlayerPrefs.GetString("current_date", currentDateTime.AddDays(1).ToBinary().ToString()));
            DateTime storedTime = DateTime.FromBinary(storedDateBinary);
            // TimeSpan.Days truncates toward zero, so gaps shorter than 24 hours in either
            // direction give 0. For example, stored 23:00 on day 1 and current 01:00 on day 2
            // gives Days 0, and the date-only comparison then finds a one-day difference and
            // resets.
            if (currentDateTime.Subtract(storedTime).Days == 0)
            {
                // Dropping the time of day leaves only calendar dates to compare, and this
                // midnight value is what gets stored on reset.
                currentDateTime = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day);
                storedTime = new DateTime(storedTime.Year, storedTime.Month, storedTime.Day);
                if ((currentDateTime - storedTime).Days != 0)
                {
                    PlayerPrefs.SetString("current_date", currentDateTime.ToBinary().ToString());
                    PlayerPrefs.SetInt("today_askfriend_count", 0);
                    RYUserConfigManager.SharedInstance().SaveRequestedUserId(null, true);
                }
            }
            else
            {
                // A gap of a whole day or more, forward or backward, resets here and stores the
                // full current time including its time of day.
                PlayerPrefs.SetString("current_date", currentDateTime.ToBinary().ToString());
                PlayerPrefs.SetInt("today_askfriend_count", 0);
                RYUserConfigManager.SharedInstance().SaveRequestedUserId(null, true);
            }
		}
	}

    /// <summary>
    /// Keeps, in input order, each friend for whom HasRequestedForToday returns false for their
    /// mFbID. Null or empty input gives an empty list, not null.
    /// </summary>
    public List<FBFriendInfoDetails> GetValidFriendList(List<FBFriendInfoDetails> inList)
    {
        List<FBFriendInfoDetails> retList = new List<FBFriendInfoDetails>();
        if (inList != null && inList.Count > 0)
        {
            for (int Index = 0; Index < inList.Count; Index++)
            {
                if (!RYUserConfigManager.SharedInstance().HasRequestedForToday(inList[Index].mFbID))
                {
                    retList.Add(inList[Index]);
                }
            }
        }
        return retList;
    }
}
