/*
 * Sends gameplay, store, social and ad analytics events to SingularSDK. Each public method builds
 * a small parameter dictionary, usually keyed or valued by a level label such as "Level_007", and
 * fires one or more named events. SharedInstance creates a single instance lazily under the
 * utility root object and runs Initialize once, which reports the previous session and bumps the
 * session counter. State shared across calls lives in PlayerPrefs: session count, launch dates,
 * purchase count, total cost, and the spender tier that the purchase methods advance one step at a
 * time. Level and balance data are read from RYUserConfigManager and RYGamePlayer at call time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RYApsalarEventsManager : MonoBehaviour
{
	/// <summary>
	/// Holds the lazily created instance. It stays null until SharedInstance first runs. Unity's
	/// overloaded null check also treats it as null once its GameObject is destroyed, so a fresh
	/// one gets built.
	/// </summary>
	private static RYApsalarEventsManager mGlobalRef;
	
	/// <summary>
	/// Returns the single manager, creating it on first use. A new GameObject is parented under the
	/// object returned by RYUtilityManagerController.GetController, the component is added, and
	/// Initialize runs, so session bookkeeping happens once per created instance.
	/// </summary>
	public static RYApsalarEventsManager SharedInstance()
	{
		if(mGlobalRef == null)
		{
			GameObject aUtilityRoot = RYUtilityManagerController.GetController();
			GameObject aCloudManager = new GameObject("RYApsalarManager");
			aCloudManager.transform.SetParent(aUtilityRoot.transform);
			mGlobalRef = aCloudManager.AddComponent<RYApsalarEventsManager>() as RYApsalarEventsManager;
            mGlobalRef.Initialize();
		}
		
		return mGlobalRef;
	}

    /// <summary>
    /// Splits on the Apsalar_FirstLaunch flag. The first run only seeds the tier, playthrough and
    /// duration prefs. Later runs report how many days after first launch the previous session
    /// began. Both paths then increment the session count and stamp the new launch time, so those
    /// two writes must stay after the reporting branch.
    /// </summary>
    void Initialize()
    {
        // GetInt falls back to 0 when the key is absent, which is what marks the first launch.
        if (PlayerPrefs.GetInt("Apsalar_FirstLaunch", 0) == 0)
        {
            // Tier 0 is the bottom of the spender ladder that the purchase methods advance.
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 0);
            PlayerPrefs.SetInt("Apsalar_FirstLaunch", 1);
            PlayerPrefs.SetString("Apsalar_GamePlayThrough", string.Empty);
            PlayerPrefs.SetFloat("Apsalar_SessionDuration", 0);
        }
        else
        {
            Dictionary<string, object> aEventDictionary2 = new Dictionary<string, object>();
            string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
            // The count has not been incremented yet, so this names the previous session; a stored
            // count of 3 gives "Session_0003".
            string aNode = "Session_" + PlayerPrefs.GetInt("Apsalar_Session_Count").ToString("D4");

            // Both dates are stored as DateTime.ToBinary values written as strings.
            // Convert.ToInt64 throws if the stored text is not a number, so
            // Analytics_FirstLaunchDate must be written before a later launch reaches this branch.
            long aTempString = System.Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
            System.DateTime aFirstLaunchDate = System.DateTime.FromBinary(aTempString);

            // Read before the stamp at the end of this method overwrites it, so this is the start
            // time of the previous session.
            long aTempString2 = System.Convert.ToInt64(PlayerPrefs.GetString("Apsalar_SessionLaunchDate"));
            System.DateTime aSessionStartDate = System.DateTime.FromBinary(aTempString2);

            // TimeSpan.Days truncates: a session that began 2 days 20 hours after first launch is
            // reported under the key "Day2".
            TimeSpan aTotalDays = (aSessionStartDate).Subtract(aFirstLaunchDate);

            aEventDictionary2.Add("Day" + aTotalDays.Days.ToString(), aNode);
            SingularSDK.Event(aEventDictionary2, "Session Cmplt Vs DSI");

            // Clears the playthrough string kept in PlayerPrefs at the start of every launch after
            // the first.
            PlayerPrefs.SetString("Apsalar_GamePlayThrough", string.Empty);
            // Reports the A/B config group on each launch after the first.
            SetABTestConfig();
        }

        // With the default of 0, the first launch stores 1.
        PlayerPrefs.SetInt("Apsalar_Session_Count", PlayerPrefs.GetInt("Apsalar_Session_Count", 0) + 1);
        // ToBinary keeps the DateTimeKind, so FromBinary later restores the same local time.
        PlayerPrefs.SetString("Apsalar_SessionLaunchDate", System.DateTime.Now.ToBinary().ToString());
    }

    /// <summary>
    /// Sends a fixed marker event with one constant parameter; it keeps no state.
    /// </summary>
    public void SendSingularFirstEvent()
    {
        Dictionary<string, object> aFirstEvent = new Dictionary<string, object>();
        aFirstEvent.Add("remy_sing_param", "first_event");

        SingularSDK.Event(aFirstEvent, "singular_remy_first");
        Debug.Log(" ****** SENT SINGULAR FIRST EVENT ****** ");
    }

    /// <summary>
    /// Forwards the given user id, unchanged, as the only parameter of the install postback event.
    /// </summary>
    public void SendAttributionData(string ddnaUserID)
    { 
        Dictionary<string, object> aAttributionEvent = new Dictionary<string, object>();
        aAttributionEvent.Add("remy_attr_user_id", ddnaUserID);

        SingularSDK.Event(aAttributionEvent, "ddna_install_postback");
    }

	/// <summary>
	/// Unlike most methods here, uses LevelProgress.Count without adding 1, so 12 recorded levels
	/// give "Level_012".
	/// </summary>
	public void TriggerSessionStartEvent()
	{
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count).ToString("D3");

        Dictionary<string, object> aSessionStartEvent= new Dictionary<string, object>();
        aSessionStartEvent.Add("level_number", aLvlNum);

        SingularSDK.Event(aSessionStartEvent, "Session Start");
    }

    /// <summary>
    /// Uses the same level label as TriggerSessionStartEvent and adds the notification id as an int
    /// parameter.
    /// </summary>
    public void TriggerLaunchByNotification(int inId)
    {
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count).ToString("D3");
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        aEventDictionary.Add("level_number", aLvlNum);
        aEventDictionary.Add("notification_id", inId);

        SingularSDK.Event(aEventDictionary, "launch_by_notification");
    }

	#region LevelComplete
    /// <summary>
    /// Reports a finished level attempt. First-time completions add per-level, generic and
    /// days-since-install completion events. Every call then records playthrough code "12", booster
    /// usage, the booster total and the star resource event.
    /// </summary>
    public void LevelOverApsalarEvents(int levelNumber, bool isLevelComplete, string levelOverReson)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + levelNumber.ToString("D3");

        // A replay count of 1 together with a completion is treated as the first clear of this
        // level; replays and failures skip the block.
        if (RYUserConfigManager.SharedInstance().getReplayCount(levelNumber) == 1 && isLevelComplete)// if the player is playing the level first time and completed it then
        {
            // Per-level event names exist only for levels up to 50; later levels still get the
            // generic "Completed Level" event below.
            if (levelNumber <= 50)
            {
                SingularSDK.Event(aLvlNum + "_Completed");         // Level complition event
            }

            RYUserConfigManager.SharedInstance().AddGamePlayThrough("11");  //completed level

            // One dictionary is reused for several events, so it is cleared before each new
            // parameter set.
            aEventDictionary.Clear();
            aEventDictionary.Add("Complete", aLvlNum);
            SingularSDK.Event(aEventDictionary, "Completed Level");

            aEventDictionary.Clear();
            long aTempString = System.Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
            System.DateTime aFirstLaunchDate = System.DateTime.FromBinary(aTempString);
            System.DateTime aCurrentDate = System.DateTime.Now;
            // Measured from first launch to now; 0 days 23 hours gives "Day0".
            TimeSpan aTotalDays = (aCurrentDate).Subtract(aFirstLaunchDate);

            aEventDictionary.Add("Day" + aTotalDays.Days.ToString(), aLvlNum);
            SingularSDK.Event( aEventDictionary, "Lvl Cmplt Vs DSI");
        }

        RYUserConfigManager.SharedInstance().AddGamePlayThrough("12");//level powered up 

        aEventDictionary.Clear();
        // Keys are booster names and values are their use counts. Each pair becomes a parameter
        // such as "Name_2" valued by the level label, and aSum totals all counts.
        Dictionary<string, int> aBoosterSet = RYGamePlayer.SharedInstance().CHEF_BOOSTERS_USED;
        int aSum = 0;
        foreach (KeyValuePair<string, int> aBoosters in aBoosterSet)
        {
            aSum = aSum + aBoosters.Value;
            aEventDictionary.Add(aBoosters.Key + "_" + aBoosters.Value, aLvlNum);
        }

		// The usage event is skipped when no booster was used, but the total below is always sent,
		// including 0.
		if (aSum > 0)
		{
			SingularSDK.Event(aEventDictionary, "Chef PowerUp Usage");
		}

        aEventDictionary.Clear();
        // The total is both key and value, so 3 boosters give the parameter "3" = 3.
        aEventDictionary.Add(aSum.ToString(), aSum);
        SingularSDK.Event(aEventDictionary, "Max Boosters Used");

        aEventDictionary.Clear();
        Dictionary<string, int> aConnection = RYGamePlayer.SharedInstance().CONNECTION_DETAILS;
        foreach (KeyValuePair<string, int> aConn in aConnection)
        {
            aEventDictionary.Add(GetNameOfIngredients(aConn.Key) + "_" + aConn.Value.ToString("D2"), aLvlNum);
        }

        // The star event takes its level from RYGamePlayer.CURRENT_LEVEL, not from the levelNumber
        // argument.
        SendApsalarLvlOverResourceEvent();
    }

    /// <summary>
    /// Sends a "Source - Star" event with the source "Level Over" as key and the current level
    /// label as value.
    /// </summary>
    void SendApsalarLvlOverResourceEvent()
    {
        Dictionary<string, object> aStarResourceConsumption = new Dictionary<string, object>();
        string aLvlNum = "Level_" + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString("D3");

        //Star Consumption
        aStarResourceConsumption.Clear();
        aStarResourceConsumption.Add("Level Over", aLvlNum);
        SingularSDK.Event(aStarResourceConsumption, "Source - Star");
    }
    #endregion

    #region Facebook
    public void FacebookLogin(string levelNo)
    {
        Dictionary<string, object> aFacebookLogin = new Dictionary<string, object>();
        aFacebookLogin.Add("Level", levelNo);
        SingularSDK.Event(aFacebookLogin, "Login Success - Facebook");
    }

    /// <summary>
    /// shareLocation becomes the parameter key, so each location appears as its own parameter name
    /// with the level as value.
    /// </summary>
    public void FacebookShare(string shareLocation, string levelNo)
    {
        Dictionary<string, object> aFacebookShare = new Dictionary<string, object>();
        aFacebookShare.Add(shareLocation, levelNo);
        
		SingularSDK.Event(aFacebookShare, "Virality - Facebook shares");
    }

    public void FacebookInvite(string levelNo)
    {
        Dictionary<string, object> aFacebookInvite = new Dictionary<string, object>();
        aFacebookInvite.Add("Invites", levelNo);
        SingularSDK.Event(aFacebookInvite, "Virality - Facebook Invites");
    }

    public void FacebookGiftSent(string levelNo)
    {
        Dictionary<string, object> aFacebookGift = new Dictionary<string, object>();
        aFacebookGift.Add("Sent", levelNo);
        SingularSDK.Event(aFacebookGift, "Virality: Gifts Sent");
    }
    #endregion

    #region RATE US EVENTS
    /// <summary>
    /// The event name comes from the caller, so each rate-prompt action is its own event with the
    /// level as the only parameter.
    /// </summary>
    public void RateUSEvents(string EventName, string levelNo)
    {
        Dictionary<string, object> aEventName = new Dictionary<string, object>();
        aEventName.Add("Level", levelNo);
        SingularSDK.Event(aEventName, EventName);
    }
    #endregion

    #region Store_Event
    /// <summary>
    /// Reports a purchase with the level label supplied by the caller. It only reads
    /// Apsalar_IAP_Count: a stored 1 sends "New Payer", a 2 sends "Repeat Payer", and any other
    /// value sends neither.
    /// </summary>
    public void InAppPurchased(string m_packName, string levelNo)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        aEventDictionary.Add(m_packName, levelNo);
        SingularSDK.Event(aEventDictionary, "All IAP");

        int aIAPCount = 0;
        aIAPCount = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);

        aEventDictionary.Clear();
        // The key comes from the same stored count, e.g. "Purchase3" with the value
        // "PackName_Level_010".
        string aPurchaseCount = "Purchase" + PlayerPrefs.GetInt("Apsalar_IAP_Count");
        aEventDictionary.Add(aPurchaseCount, m_packName + "_" + levelNo);
        SingularSDK.Event(aEventDictionary, "Purchase History");

        aEventDictionary.Clear();
        if (aIAPCount == 1)
        {
            aEventDictionary.Add("First Purchase", levelNo);
            SingularSDK.Event(aEventDictionary, "New Payer");
        }
        else if (aIAPCount == 2)
        {
            aEventDictionary.Add("Repeat Purchase", levelNo);
            SingularSDK.Event(aEventDictionary, "Repeat Payer");
        }
    }

    /// <summary>
    /// Sends the same All IAP, Purchase History and payer events as InAppPurchased, then moves the
    /// player at most one step up the spender tier ladder. It finishes with a source event for the
    /// purchased currency. The level is the one after LevelProgress, so 9 entries give "Level_010".
    /// </summary>
    public void IAPPurchaseDoneEvents(string m_packName, Remy.CurrencyType inType, float price)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");

        int aIAPCount = 0;
        aIAPCount = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);

        // Only read here; the tier thresholds below compare against this stored running total.
        float aTotalPricePurchased = PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);

        aEventDictionary.Add(m_packName, aLvlNum);
        SingularSDK.Event(aEventDictionary, "All IAP");

        aEventDictionary.Clear();
        string aPurchaseCount = "Purchase" + PlayerPrefs.GetInt("Apsalar_IAP_Count");
        aEventDictionary.Add(aPurchaseCount, m_packName + "_" + aLvlNum);
        SingularSDK.Event(aEventDictionary, "Purchase History");

        aEventDictionary.Clear();
        if (aIAPCount == 1)
        {
            aEventDictionary.Add("First Purchase", aLvlNum);
            SingularSDK.Event(aEventDictionary, "New Payer");
        }
        else if (aIAPCount == 2)
        {
            aEventDictionary.Add("Repeat Purchase", aLvlNum);
            SingularSDK.Event(aEventDictionary, "Repeat Payer");
        }

        aEventDictionary.Clear();
        string aWhaleSegment = string.Empty;
        long aTempString = System.Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
        System.DateTime aFirstLaunchDate = System.DateTime.FromBinary(aTempString);
        System.DateTime aCurrentDate = System.DateTime.Now;
        // Days since first launch, truncated; sent together with level and session so each tier
        // event records where the player entered it.
        TimeSpan aTotalDays = (aCurrentDate).Subtract(aFirstLaunchDate);
        aEventDictionary.Add("LevelOfEntry", aLvlNum);
        aEventDictionary.Add("SessionOfEntry", PlayerPrefs.GetInt("Apsalar_Session_Count").ToString());
        aEventDictionary.Add("DayOfEntry", "Day" + aTotalDays.Days.ToString());
        // Tiers are stored as 0 to 4, and each check also requires the current tier, so one call
        // moves up at most one step. A tier-1 player with a stored total of 50 becomes Dolphins
        // (2) now and can become Whales only on a later purchase, even though 50 already exceeds
        // 10. Tier 0 moves to Minnows on any purchase; tier 4 matches no branch.
        if (aTotalPricePurchased > 300 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 3) //Super_Whales
        {
            aWhaleSegment = "Super_Whales";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 4);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("55");  //super_Whales
        }
        else if (aTotalPricePurchased > 10 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 2)  // Whales
        {
            aWhaleSegment = "Whales";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 3);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("54");  //Whales
        }
        else if (aTotalPricePurchased > 3 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 1)    // Dolphins
        {
            aWhaleSegment = "Dolphins";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 2);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("53");  //dolphins
        }
        else if(PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 0)               // Minnows
        {
            aWhaleSegment = "Minnows";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 1);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("52");  //minnows
        }

        aEventDictionary.Clear();
        // Only gold bars and stars produce a source event and playthrough code; other currency
        // types send nothing more.
        switch (inType)
        {
            case Remy.CurrencyType.eGoldBars:
                // Recomputes the same label held in aLvlNum.
                GoldSourceByLevel("Made IAP", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
                RYUserConfigManager.SharedInstance().AddGamePlayThrough("02"); //"Gold_purchase_Start";
                break;
            case Remy.CurrencyType.eStars:
                StarsSourceByLevel("Made IAP", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
                RYUserConfigManager.SharedInstance().AddGamePlayThrough("01");  //star_purchase_start
                break;
        }
    }

    /// <summary>
    /// Applies the same payer and tier logic as IAPPurchaseDoneEvents. A bundle can grant both
    /// currencies, so stars and gold are checked independently. The bundle code "05" is recorded on
    /// every call, after the currency events.
    /// </summary>
    public void OfferPackPurchaseDoneEvents(string m_packName, bool isGoldBar, bool isStars, float price)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");

        int aIAPCount = 0;
        aIAPCount = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);

        float aTotalPricePurchased = PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);

        aEventDictionary.Add(m_packName, aLvlNum);
        SingularSDK.Event(aEventDictionary, "All IAP");

        aEventDictionary.Clear();
        string aPurchaseCount = "Purchase" + PlayerPrefs.GetInt("Apsalar_IAP_Count");
        aEventDictionary.Add(aPurchaseCount, m_packName + "_" + aLvlNum);
        SingularSDK.Event(aEventDictionary, "Purchase History");

        aEventDictionary.Clear();
        if (aIAPCount == 1)
        {
            aEventDictionary.Add("First Purchase", aLvlNum);
            SingularSDK.Event(aEventDictionary, "New Payer");
        }
        else if (aIAPCount == 2)
        {
            aEventDictionary.Add("Repeat Purchase", aLvlNum);
            SingularSDK.Event(aEventDictionary, "Repeat Payer");
        }

        aEventDictionary.Clear();
        string aWhaleSegment = string.Empty;
        long aTempString = System.Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
        System.DateTime aFirstLaunchDate = System.DateTime.FromBinary(aTempString);
        System.DateTime aCurrentDate = System.DateTime.Now;
        TimeSpan aTotalDays = (aCurrentDate).Subtract(aFirstLaunchDate);
        aEventDictionary.Add("LevelOfEntry", aLvlNum);
        aEventDictionary.Add("SessionOfEntry", PlayerPrefs.GetInt("Apsalar_Session_Count").ToString());
        aEventDictionary.Add("DayOfEntry", "Day" + aTotalDays.Days.ToString());
        if (aTotalPricePurchased > 300 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 3) //Super_Whales
        {
            aWhaleSegment = "Super_Whales";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 4);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("55");  //super_Whales
        }
        else if (aTotalPricePurchased > 10 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 2)  // Whales
        {
            aWhaleSegment = "Whales";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 3);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("54");  //Whales
        }
        else if (aTotalPricePurchased > 3 && PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 1)    // Dolphins
        {
            aWhaleSegment = "Dolphins";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 2);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("53");  //dolphins
        }
        else if (PlayerPrefs.GetInt("Apsalar_Player_IAP_Type") == 0)               // Minnows
        {
            aWhaleSegment = "Minnows";
            SingularSDK.Event(aEventDictionary, aWhaleSegment);
            PlayerPrefs.SetInt("Apsalar_Player_IAP_Type", 1);
            RYUserConfigManager.SharedInstance().AddGamePlayThrough("52");  //minnows
        }

        aEventDictionary.Clear();
        if (isStars)
        {
            StarsSourceByLevel("Made IAP", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
        }

        if (isGoldBar)
        {
            GoldSourceByLevel("Made IAP", "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
        }

        RYUserConfigManager.SharedInstance().AddGamePlayThrough("05"); //bundle pack purchased
    }

    /// <summary>
    /// Sends the attribute name as the value of the fixed Chef_Eligible key.
    /// </summary>
    public void TriggerChefEligible(string attrName)
    {
        Dictionary<string, object> aChefEligible= new Dictionary<string, object>();
        aChefEligible.Add("Chef_Eligible", attrName);
        SingularSDK.Event( aChefEligible, "Chef_Upgrade_Eligible");
    }

    public void TriggerChefBoxSource(string attrName)
    {
    }

    public void TriggerChefBoxSink(string attrName)
    {
    }

    public void MultitaskEvent(string multitaskCount, string levelNo, string levelFailedAttempt)
    {
    }

    /// <summary>
    /// daysToString is used as a parameter key valued by the level, next to the fixed screen_name
    /// key.
    /// </summary>
    public void LastScreenBeforQuit(string lastScreenName, string levelNo, string daysToString)
    {
        Dictionary<string, object> aOfficeUiLastScreen = new Dictionary<string, object>();
        aOfficeUiLastScreen.Add(daysToString, levelNo);
        aOfficeUiLastScreen.Add("screen_name", lastScreenName);
        SingularSDK.Event( aOfficeUiLastScreen, "LastScreen_BeforQuit");
    }

    /// <summary>
    /// Reports one purchase attempt outcome under five fixed keys, whatever the status text is.
    /// </summary>
    public void PurchaseEvent(string levelNo, string statusString, string packName, string storeId, string msg)
    {
        Dictionary<string, object> aPurchaseStatus = new Dictionary<string, object>();
        aPurchaseStatus.Add("level_number", levelNo);
        aPurchaseStatus.Add("product_name", packName);
        aPurchaseStatus.Add("product_id", storeId);
        aPurchaseStatus.Add("status", statusString);
        aPurchaseStatus.Add("reason", msg);
        SingularSDK.Event(aPurchaseStatus, "purchase_status");
    }

    /// <summary>
    /// Sends the player's config group only when GetABTestingConfig returns a positive number; 0 or
    /// below sends nothing. A value of 2 is sent as "config_2".
    /// </summary>
    public void SetABTestConfig()
    {
        int aConfig = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        if (aConfig > 0)
        {
            Dictionary<string, object> aPlayerGroup = new Dictionary<string, object>();
            aPlayerGroup.Add("config_value", "config_" + aConfig);
            SingularSDK.Event(aPlayerGroup, "player_config");
        }
    }

    #endregion

    #region Ads_Interaction
    /// <summary>
    /// Sends two events per call: the generic ad_interaction with the ad name as key, and a
    /// parameterless event named after the ad itself.
    /// </summary>
    public void Ads_Interaction(string levelNo, string adsName)
    {
        Dictionary<string, object> aGiftsReceived = new Dictionary<string, object>();
        aGiftsReceived.Add(adsName, levelNo);
        SingularSDK.Event(aGiftsReceived, "ad_interaction");
        SingularSDK.Event(adsName);
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Maps the user's balance in the given currency to a text bucket. Both bounds are inclusive
    /// and the rows cover every integer from 0 to 50000 without gaps, so 250 matches "201 to 300".
    /// Anything above 50000, or a negative balance, matches no row and returns "more than 50000".
    /// </summary>
    string RemainingCoinsStars(Remy.CurrencyType eType)
    {
        long[,] aCoins = {   {0, 5}, {6, 10}, {11, 20}, {21,50}, {51,100}, {101, 200}, { 201,300}, { 301,400}, {401,500}, { 501,700}, { 701,1000},
                        { 1001,1500}, { 1501,2000}, { 2001,3000}, { 3001,5000}, { 5001,10000}, { 10001,15000}, {15001,20000},
                        { 20001,30000}, { 30001,40000}, { 40001,50000} };

        // Must keep the same length and order as aCoins, because the loop runs over this array and
        // indexes both by i.
        string[] aSession = { "0 to 5", "6 to 10", "11 to 20", "21 to 50", "51 to 100", "101 to 200", "201 to 300", "301 to 400", "401 to 500", "501 to 700", "701 to 1000", "1001 to 1500", "1501 to 2000", "2001 to 3000",
                             "3001 to 5000", "5001 to 10000", "10001 to 15000", "15001 to 20000", "20001 to 30000", "30001 to 40000", "40001 to 50000" };

        long aCoinsStars = RYUserConfigManager.SharedInstance().GetUserBalance(eType);
        for (int i = 0; i < aSession.Length; i++)
        {
            if (aCoins[i, 0] <= aCoinsStars && aCoins[i, 1] >= aCoinsStars)
                return aSession[i];

        }

        return "more than 50000";
    }
    /// <summary>
    /// Converts the stored session duration from seconds to minutes and returns its bucket label.
    /// </summary>
    string GetSessionDuration()
    {
        //3.3 GameSession_DurationInMins
        float aDurationInMinutes = (PlayerPrefs.GetFloat("Apsalar_SessionDuration") / 60);

        //3.4 GameSession_DurationInMins Range
        float[,] aSession = {   {0,1},  {1,2}, {2,5}, {5,10}, {10,20} };
        string[] aSessionName = { "0 to 1 min", "1 to 2 min", "2 to 5 min", "5 to 10 min", "10 to 20 min" };

        for (int i = 0; i < aSessionName.Length; i++)
        {
            // Bounds are inclusive and neighbouring rows share an edge, so the first match wins:
            // exactly 1.0 minute returns "0 to 1 min", and 2.5 returns "2 to 5 min".
            if (aSession[i, 0] <= aDurationInMinutes && aSession[i, 1] >= aDurationInMinutes)
                return aSessionName[i];
        }

        // Only durations past every bucket reach here, and only this path resets the stored
        // duration to 0.
        PlayerPrefs.SetFloat("Apsalar_SessionDuration", 0);
        return "> 20 min";
    }

    /// <summary>
    /// Uses the same buckets as GetSessionDuration, but for the current level's duration from
    /// RYGamePlayer, and resets nothing.
    /// </summary>
    string GetLevelDuration()
    {
        //2.4 GameSession_DurationInMins
        float aDurationInMinutes = RYGamePlayer.SharedInstance().LevelDurationInMinuts();

        //2.5 GameSession_DurationInMins Range
        float[,] aSession = {   {0,1},  {1,2}, {2,5}, {5,10}, {10,20} };
        string[] aSessionName = { "0 to 1 min", "1 to 2 min", "2 to 5 min", "5 to 10 min", "10 to 20 min" };
        for (int i = 0; i < aSessionName.Length; i++)
        {
            if (aSession[i, 0] <= aDurationInMinutes && aSession[i, 1] >= aDurationInMinutes)
                return aSessionName[i];
        }

        return "> 20 min";
    }

    /// <summary>
    /// Maps an ingredient type name, as produced by the enum's ToString, to a colour label. The
    /// match is exact and case-sensitive, and any other string, including null, returns "None".
    /// </summary>
    public string GetNameOfIngredients(string eType)
    {
        string aIngredient = "None";
        if (eType == Remy.IngredientsType.eFruits.ToString())
        {
            aIngredient = "Red";
        }
        else if (eType == Remy.IngredientsType.eMeat.ToString())
        {
            aIngredient = "Pink";
        }
        else if (eType == Remy.IngredientsType.eMilkProducts.ToString())
        {
            aIngredient = "Yellow";
        }
        else if (eType == Remy.IngredientsType.eSpices.ToString())
        {
            aIngredient = "Brown";
        }
        else if (eType == Remy.IngredientsType.eVeggies.ToString())
        {
            aIngredient = "Green";
        }

        return aIngredient;
    }
    #endregion

    #region New_Event_2017
    /// <summary>
    /// The source label becomes the parameter key and the level its value, so "Made IAP" with
    /// "Level_010" is one parameter. The three sibling methods below follow the same shape under
    /// other event names.
    /// </summary>
    public void GoldSourceByLevel(string fromLocation, string levelNo)
    {
        Dictionary<string, object> aGoldBars = new Dictionary<string, object>();
        aGoldBars.Add(fromLocation, levelNo);
        SingularSDK.Event(aGoldBars, "Source - GoldBar");
    }

    public void GoldSinkByLevel(string fromLocation, string levelNo)
    {
        Dictionary<string, object> aGoldBars = new Dictionary<string, object>();
        aGoldBars.Add(fromLocation, levelNo);
        SingularSDK.Event(aGoldBars, "Sink - GoldBar");
    }

    public void StarsSourceByLevel(string fromLocation, string levelNo)
    {
        Dictionary<string, object> aStarSource = new Dictionary<string, object>();
        aStarSource.Add(fromLocation, levelNo);
        SingularSDK.Event(aStarSource, "Source - Star");
    }

    public void StarsSinkByLevel(string fromLocation, string levelNo)
    {
        Dictionary<string, object> aStarSink = new Dictionary<string, object>();
        aStarSink.Add(fromLocation, levelNo);
        SingularSDK.Event(aStarSink, "Sink - Star");
    }

    public void ChefBoxCollected(string ChefBoxName, string cardsDetails, string levelNo)
    {
    }
    public void ChefUpgraded(string paramKey, string levelNo)
    {
    }

    /// <summary>
    /// Formats the level number passed in to three digits, so 7 gives "Level_007".
    /// </summary>
    public void OutOfMoves(int levelNumber)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (levelNumber).ToString("D3");
        aEventDictionary.Add("Levels", aLvlNum);
        SingularSDK.Event(aEventDictionary, "Out of Moves");
    }

    /// <summary>
    /// This and the next two methods label the event with the level after LevelProgress rather than
    /// a passed-in level.
    /// </summary>
    public void OutOfStars()
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        aEventDictionary.Add("Levels", aLvlNum);
        SingularSDK.Event(aEventDictionary, "Out of Stars");
    }

    public void OutOfGoldBars()
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        aEventDictionary.Add("Levels", aLvlNum);
        SingularSDK.Event(aEventDictionary, "Out of GoldBars");
    }

    public void OutOfLives()
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        aEventDictionary.Add("Levels", aLvlNum);
        SingularSDK.Event(aEventDictionary, "Out of Life");
    }

    /// <summary>
    /// The key joins the colour label and a two-digit count, so eMeat with 4 gives "Pink_04"; a
    /// count of 100 or more prints all its digits.
    /// </summary>
    public void IngredientConnectedByLevel(Remy.IngredientsType eType, int count)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString("D3");

        //7.1 Player_Connected BombIngredient Level
        aEventDictionary.Add(GetNameOfIngredients(eType.ToString()) + "_" + count.ToString("D2"), aLvlNum);
        SingularSDK.Event(aEventDictionary, "Ingredients Connected By Level");
    }

    public void ButtonTaps(string buttonName, string levelNo)
    {
    }

    /// <summary>
    /// The count is padded to three digits in the key, so 5 gives "Count005".
    /// </summary>
    public void PlusFiveMovesPurchased(int extraMovesCount)
    {
        Dictionary<string, object> aOtherMovesCountPurchased = new Dictionary<string, object>();
        string aLvlNum = "Level_" + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString("D3");
        aOtherMovesCountPurchased.Add("Count" + extraMovesCount.ToString("D3"), aLvlNum);
        SingularSDK.Event(aOtherMovesCountPurchased, "Plus 5 Moves Purchaced");
    }

    /// <summary>
    /// The event name is the caller's tutorial label. The parameter pairs the session count,
    /// already bumped by Initialize for this launch (4 gives "Session_0004"), with the level after
    /// LevelProgress.
    /// </summary>
    public void TutorialEvents(string tutorialLvl)
    {
        Dictionary<string, object> aTutorialEvent= new Dictionary<string, object>();

        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        string aNode = "Session_" + PlayerPrefs.GetInt("Apsalar_Session_Count").ToString("D4");
        aTutorialEvent.Add(aNode, aLvlNum);
        SingularSDK.Event(aTutorialEvent, tutorialLvl);
    }

    public void ViewInAppItems(string eventName, string packName)
    {
        Dictionary<string, object> aViewedInApp = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        aViewedInApp.Add(packName, aLvlNum);
        SingularSDK.Event(aViewedInApp, eventName);
    }

    public void LevelBeginEvent(string levelNumber)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        aEventDictionary.Add("Level", levelNumber);
        SingularSDK.Event(aEventDictionary, "Level Begin");
    }

    /// <summary>
    /// Fires only while the level's replay count is 0; once it is nonzero, clicks send nothing.
    /// </summary>
    public void LevelButtonOnMapClick(int levelNumber)
    {
        if(RYUserConfigManager.SharedInstance().getReplayCount(levelNumber) == 0)
        {
            Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
            string aLvlNum = "Level_" + (levelNumber).ToString("D3");
            aEventDictionary.Add("Level", aLvlNum);
            SingularSDK.Event(aEventDictionary,"Level Btn Click OnMap");
        }
    }

    public void PlayClickOnTeamSelection(int levelNumber)
    {
        if (RYUserConfigManager.SharedInstance().getReplayCount(levelNumber) == 0)
        {
            Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
            string aLvlNum = "Level_" + (levelNumber).ToString("D3");
            aEventDictionary.Add("Level", aLvlNum);
            SingularSDK.Event(aEventDictionary, "Play OnTeamSelectn");
        }
    }

    /// <summary>
    /// The chef enum name is the parameter key, valued by the level after LevelProgress.
    /// </summary>
    public void ChefInfoClicked(Remy.ChefType chefID)
    {
        Dictionary<string, object> aEventDictionary = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3");
        aEventDictionary.Add(chefID.ToString(), aLvlNum);
        SingularSDK.Event(aEventDictionary, "Chef Info Tap");
    }

    /// <summary>
    /// Each entry of attribute becomes a key with the same level value. Entries must be distinct,
    /// because Dictionary.Add throws on a repeated key. An empty list still sends the event with no
    /// parameters.
    /// </summary>
    public void PayGateEvents(List<string> attribute, int level)
    {
        Dictionary<string, object> aParyGateEvents = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (level).ToString("D3");
        for (int i = 0; i < attribute.Count; i++)
        {
            aParyGateEvents.Add(attribute[i], aLvlNum);
        }

        SingularSDK.Event(aParyGateEvents, "Paygate Info");
    }

    /// <summary>
    /// PayGateShown and PayGateClosedClick send the same single Level parameter under different
    /// event names.
    /// </summary>
    public void PayGateShown(int LevelNumber)
    {
        Dictionary<string, object> aPaygate = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (LevelNumber).ToString("D3");
        aPaygate.Add("Level", aLvlNum);
        SingularSDK.Event(aPaygate, "Paygate Shown");
    }

    public void PayGateClosedClick(int LevelNumber)
    {
        Dictionary<string, object> aPaygateClick = new Dictionary<string, object>();
        string aLvlNum = "Level_" + (LevelNumber).ToString("D3");
        aPaygateClick.Add("Level", aLvlNum);
        SingularSDK.Event(aPaygateClick, "Paygate Closed Click");
    }
    #endregion
}
