/*
 * Keeps an in-memory list of at most four special offers, built from the offer entries in
 * RYConfigManager's bundle, and decides which offer the level map shows and counts down.
 * LoadSpecialOffers rebuilds the list from the config and drops expired or unsuitable entries.
 * DeleteOffersFor removes entries from the config and then reloads, so the two methods call each
 * other until a load finds nothing more to delete. An offer has no end time until it is first
 * shown; GetIndexOfSpecialOfferToAutoDisplay or SetEndTimeForAllOffer then store now plus its
 * duration in both the config entry and the list. CanShowOfferInLevelMap picks the level map offer
 * and arms TimerUpdateLevelMap, which reports the countdown through GameEventManager events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Remy;
using UnityEngine.UI;

using Object = UnityEngine.Object;


//....................OFFER MANAGER CLASS STARTS.................................//
public class RYSpecialOfferManagerBundle : IDisposable
{
    //............................OFFER MANAGER HELPER CLASSES STARTS...................//
    public enum AdvancedOfferType
    {
        /// <summary>
        /// GetAdvancedOfferType never returns eNone; only SetOfferDetails uses it, when the
        /// "advanced_offer_type" key is absent.
        /// </summary>
        eNone = -1,

        eSmallOffer,
        eMediumOffer,
        eLargeOffer,

    };


    /// <summary>
    /// The explicit order matters: GetOfferType maps config integers 0 to 6 onto these members in
    /// declaration order.
    /// </summary>
    public enum OfferType
    {
        eNone = -1,

        eStarPack,
        eGoldBars,
        eCombos,
        eStarPackWithBoosters,
        eGoldPackWithBoosters,
        eChefWithBoosters,
        eSeasonalChef

    };

    /// <summary>
    /// Describes one parsed offer; it is a struct, so an entry read from the list is a copy and
    /// must be written back by index to change it.
    /// </summary>
    public struct OFFER_DETAILS
    {
        /// <summary>
        /// Parsed from the config bundle key, and turned back into a string when the entry is
        /// deleted.
        /// </summary>
        public int mCompaignID;

        public OfferType mOfferType;
        public AdvancedOfferType mAdvancedOfferType;

        public string mOfferName;
        public string mAnalyticsName;
        public int mGoldCount;
        public int mStarCount;
        public float mPrice;
        public float mOffPercent;
        /// <summary>
        /// Used as the length of the offer's countdown when its end time is first set; a seasonal
        /// end date in the config overrides it.
        /// </summary>
        public int mDurationMinuts;
        public int mPackID;
        public string mStoreSpecificID;

        /// <summary>
        /// Defaults to 201, the same value CHEF_ID_BUNDLE_PURCHASED_LAST starts with.
        /// </summary>
        public int mChef_id;

        public Dictionary<string, object> mRewards;

        /// <summary>
        /// DateTime(0) means the offer has not been started yet; every "started" check in this
        /// class compares against that value.
        /// </summary>
        public DateTime m_OfferEndTime;

        public bool mIsSeasonalOffer;

        public string mSeasonalChefName;
        public string mSeasonalChefDesc;

        /// <summary>
        /// Lower values win when an offer is picked; 10000 is both the default and the sentinel the
        /// pickers start from.
        /// </summary>
        public int mPriority;

    }
    //............................OFFER MANAGER HELPER CLASSES ENDS...................//



    ///////////.....................................................//////////////
    ///////////.......SINGLETON CONSTRUCTORS START...............//////////////
    ///////////.....................................................//////////////

    static RYSpecialOfferManagerBundle m_manger = null;



    ///////////.....................................................//////////////
    ///////////.........SINGLETON CONSTRUCTORS END................////////////  /
    ///////////.....................................................//////////////

    #region -Vairable
    public bool m_pausetimerLevelMap;
    /// <summary>
    /// Set by CanShowOfferInLevelMap when a running offer is chosen and cleared by
    /// TimerUpdateLevelMap on expiry; it gates the countdown.
    /// </summary>
    public bool updateOfferPackTimerLevelMap;
    private bool m_isChefBundlePurchasedLast = false;
    /// <summary>
    /// Shared scratch state: endDate holds the chosen level map offer's end, and remainingDays is
    /// overwritten by every time check in the class.
    /// </summary>
    DateTime endDate;
    TimeSpan remainingDays;
    int m_purchasedCheID = 201;
    /// <summary>
    /// Cap on the offer list; loading rejects entries past it and CheckForSpecialOffers asks for no
    /// more once it is reached.
    /// </summary>
    int m_MAX_OFFER_COUNT = 4;
    #endregion

    #region -Logic
    public bool PAUSE_TIMER_LEVELMAP
    {
        get { return m_pausetimerLevelMap; }
        set { m_pausetimerLevelMap = value; }
    }
    public bool IS_CHEF_BUNDLE_PURCHASED_LAST
    {
        get { return m_isChefBundlePurchasedLast; }
        set { m_isChefBundlePurchasedLast = value; }
    }

    public int CHEF_ID_BUNDLE_PURCHASED_LAST
    {
        get { return m_purchasedCheID; }
        set { m_purchasedCheID = value; }
    }
    #endregion

    /// <summary>
    /// On first use, creating the instance also loads the offers, which may send a request for new
    /// offers.
    /// </summary>
    public static RYSpecialOfferManagerBundle SharedInstance()
    {
        if (m_manger == null)
        {
            m_manger = new RYSpecialOfferManagerBundle();

            m_manger.LoadSpecialOffers();
        }
        return m_manger;
    }

    /// <summary>
    /// Rebuilt from scratch on every LoadSpecialOffers call, so indexes into it change whenever
    /// offers are deleted or reloaded.
    /// </summary>
    List<OFFER_DETAILS> m_offerDetailsStructBundleList = new List<OFFER_DETAILS>();
    public List<OFFER_DETAILS> GetOfferDetailsBundleList()
    {
        return m_offerDetailsStructBundleList;
    }

    /// <summary>
    /// Returns 1 only in the null case; an empty list gives 0.
    /// </summary>
    public int GetCurrentOfferCount()
    {
        int count = 1;
        if (m_offerDetailsStructBundleList != null)
            count = m_offerDetailsStructBundleList.Count;

        return count;
    }

    /// <summary>
    /// Returns the first seasonal chef offer, or -1 if there is none.
    /// </summary>
    public int GetSeasonalChefOfferIndex()
    {
        int previousOfferIndex = -1;

        int count = m_offerDetailsStructBundleList.Count;

        for (int i = 0; i < count; i++)
        {
            if (m_offerDetailsStructBundleList[i].mOfferType == OfferType.eSeasonalChef)
            {
                previousOfferIndex = i;
                break;
            }
        }

        return previousOfferIndex;
    }

    /// <summary>
    /// Strict comparison keeps the earliest of equal priorities. Offers with the default priority
    /// 10000 never win, so with priorities {10000, 10000} the result stays count - 1 = 1. An empty
    /// list returns -1.
    /// </summary>
    public int GetPriorityOfferIndex()
    {
        int count = m_offerDetailsStructBundleList.Count;
        int defaultOfferIndex = count - 1;
        int minPriority = 10000;

        for (int i = 0; i < count; i++)
        {
            if (minPriority > m_offerDetailsStructBundleList[i].mPriority)
            {
                minPriority = m_offerDetailsStructBundleList[i].mPriority;
                defaultOfferIndex = i;
            }
        }

        return defaultOfferIndex;
    }

    /// <summary>
    /// Converts one raw offer dictionary into OFFER_DETAILS; every missing key falls back to the
    /// default shown on its line. A value of the wrong type makes Convert throw, and the caller's
    /// catch absorbs that.
    /// </summary>
    private OFFER_DETAILS SetOfferDetails(Dictionary<string, object> offerDetailDictn, int m_compaignID, DateTime endTime)
    {
        OFFER_DETAILS m_offerDetailStruct = new OFFER_DETAILS();
        m_offerDetailStruct.mCompaignID = m_compaignID;
        m_offerDetailStruct.m_OfferEndTime = endTime;
        m_offerDetailStruct.mOfferType = offerDetailDictn.ContainsKey("offer_type") ? GetOfferType(Convert.ToInt32(offerDetailDictn["offer_type"])) : OfferType.eNone;
        m_offerDetailStruct.mAdvancedOfferType = offerDetailDictn.ContainsKey("advanced_offer_type") ? GetAdvancedOfferType(Convert.ToInt32(offerDetailDictn["advanced_offer_type"])) : AdvancedOfferType.eNone;

        m_offerDetailStruct.mOfferName = offerDetailDictn.ContainsKey("name") ? offerDetailDictn["name"].ToString() : "Starter Pack";

        m_offerDetailStruct.mAnalyticsName = offerDetailDictn.ContainsKey("analytics_name") ? offerDetailDictn["analytics_name"].ToString() : "NoAnalyticsName";

        m_offerDetailStruct.mGoldCount = offerDetailDictn.ContainsKey("goldbar_count") ? Convert.ToInt32(offerDetailDictn["goldbar_count"]) : 0;
        m_offerDetailStruct.mStarCount = offerDetailDictn.ContainsKey("star_count") ? Convert.ToInt32(offerDetailDictn["star_count"]) : 0;
        m_offerDetailStruct.mPrice = offerDetailDictn.ContainsKey("price") ? Convert.ToSingle(offerDetailDictn["price"]) : 0;
        m_offerDetailStruct.mOffPercent = offerDetailDictn.ContainsKey("percentage") ? Convert.ToSingle(offerDetailDictn["percentage"]) : 0;
        m_offerDetailStruct.mDurationMinuts = offerDetailDictn.ContainsKey("duration") ? Convert.ToInt32(offerDetailDictn["duration"]) : 0;
        m_offerDetailStruct.mPackID = offerDetailDictn.ContainsKey("pack_id") ? Convert.ToInt32(offerDetailDictn["pack_id"]) : 0;
        m_offerDetailStruct.mChef_id = offerDetailDictn.ContainsKey("chef_id") ? Convert.ToInt32(offerDetailDictn["chef_id"]) : 201;
        // The "as" cast leaves this null if the value is not a string-keyed dictionary.
        m_offerDetailStruct.mRewards = offerDetailDictn.ContainsKey("bonus_reward") ? offerDetailDictn["bonus_reward"] as Dictionary<string, object> : null;

        m_offerDetailStruct.mSeasonalChefName = offerDetailDictn.ContainsKey("seasonal_chef_name") ? offerDetailDictn["seasonal_chef_name"].ToString() : "Bombat";
        m_offerDetailStruct.mSeasonalChefDesc = offerDetailDictn.ContainsKey("seasonal_chef_desc") ? offerDetailDictn["seasonal_chef_desc"].ToString() : "BombatDesc";
        m_offerDetailStruct.mIsSeasonalOffer = offerDetailDictn.ContainsKey("seasonal_offer") ? Convert.ToBoolean(offerDetailDictn["seasonal_offer"]) : false;
        m_offerDetailStruct.mPriority = offerDetailDictn.ContainsKey("priority") ? Convert.ToInt32(offerDetailDictn["priority"]) : 10000;


        // A seasonal end date replaces the configured duration with the minutes from "now" to that
        // date. For example, an end date 90 minutes ahead gives 90, and a date already past is
        // clamped to 0.
        if (offerDetailDictn.ContainsKey("seasonal_offer_endDate"))
        {
            try
            {
                DateTime endDate = Convert.ToDateTime(offerDetailDictn["seasonal_offer_endDate"].ToString());
                // "Now" is taken from the tick count saved under "current_time_new" when that key
                // exists, and from the local clock otherwise.
                DateTime currentTime = PlayerPrefs.HasKey("current_time_new") ? new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new"))) : System.DateTime.Now;
                m_offerDetailStruct.mDurationMinuts = (int)endDate.Subtract(currentTime).TotalMinutes;
                if (m_offerDetailStruct.mDurationMinuts < 0)
                    m_offerDetailStruct.mDurationMinuts = 0;
            }
            catch
            {
                // An unparsable date or stored tick value leaves a zero duration instead of
                // failing the whole offer.
                m_offerDetailStruct.mDurationMinuts = 0;
            }
        }

        m_offerDetailStruct.mStoreSpecificID = offerDetailDictn.ContainsKey("android_id") ? offerDetailDictn["android_id"].ToString() : "KeyNotFound";

        return m_offerDetailStruct;
    }

    /// <summary>
    /// Integers outside 0 to 6 fall through to eCombos.
    /// </summary>
    private OfferType GetOfferType(int val)
    {
        OfferType val1 = OfferType.eCombos;

        switch (val)
        {
            case 0:
                val1 = OfferType.eStarPack;
                break;
            case 1:
                val1 = OfferType.eGoldBars;
                break;
            case 2:
                val1 = OfferType.eCombos;
                break;
            case 3:
                val1 = OfferType.eStarPackWithBoosters;
                break;
            case 4:
                val1 = OfferType.eGoldPackWithBoosters;
                break;
            case 5:
                val1 = OfferType.eChefWithBoosters;
                break;
            case 6:
                val1 = OfferType.eSeasonalChef;
                break;
            default:
                break;
        }

        return val1;
    }

    /// <summary>
    /// Only 1 and 2 are recognised; any other value, including negatives, gives eSmallOffer.
    /// </summary>
    private AdvancedOfferType GetAdvancedOfferType(int val)
    {
        AdvancedOfferType val1 = AdvancedOfferType.eSmallOffer;

        if (val == 1)
        {
            val1 = AdvancedOfferType.eMediumOffer;
        }
        else if (val == 2)
        {
            val1 = AdvancedOfferType.eLargeOffer;
        }

        return val1;
    }

    /// <summary>
    /// Rebuilds the offer list from the config bundle. An entry whose "end_time" has passed is
    /// queued for deletion. Otherwise, only the first element of its "special_offer" list is
    /// parsed. Chef offers that fail the checks below, and offers beyond the cap, are also queued.
    /// Any exception stops the rebuild and leaves the list holding whatever was added so far.
    /// </summary>
    void LoadSpecialOffers(bool shouldLoadNewAd = true)
    {
        // The bundle key becomes the campaign ID, so a non-numeric key throws and ends up in the
        // catch below.
        int compaignID = 998;
        int deletedOffersCount = 0;
        m_offerDetailsStructBundleList.Clear();
        try
        {
            if (RYConfigManager.SharedInstance().SpecialOfferDetailsBundle != null)
            {

                List<string> SpecialOfferKeysToDelete = new List<string>();

                foreach (KeyValuePair<string, object> SpecialOffer in RYConfigManager.SharedInstance().SpecialOfferDetailsBundle)
                {
                    string currentSpecialOfferKey = SpecialOffer.Key;
                    Dictionary<string, object> LoadedSOfferDetailsDictionary = SpecialOffer.Value as Dictionary<string, object>;


                    // Entries without "end_time" keep DateTime(0), which marks them as not yet
                    // started.
                    DateTime endDate = new DateTime(0);
                    bool isSpecialOfferExpired = false;
                    if (LoadedSOfferDetailsDictionary.ContainsKey("end_time"))
                    {
                        endDate = Convert.ToDateTime(LoadedSOfferDetailsDictionary["end_time"]);

                        remainingDays = endDate.Subtract(System.DateTime.Now);
                        if (remainingDays.TotalSeconds <= 0)
                        {
                            isSpecialOfferExpired = true;
                            SpecialOfferKeysToDelete.Add(currentSpecialOfferKey);
                        }
                    }

                    if (isSpecialOfferExpired == false && LoadedSOfferDetailsDictionary.ContainsKey("special_offer"))
                    {
                        List<object> specialOfferArrayList = LoadedSOfferDetailsDictionary["special_offer"] as List<object>;



                        if (specialOfferArrayList != null && specialOfferArrayList.Count > 0)
                        {

                            Dictionary<string, object> m_special_offer_array = specialOfferArrayList[0] as Dictionary<string, object>;
                            compaignID = Convert.ToInt32(currentSpecialOfferKey);
                            OFFER_DETAILS currentOfferDetails = SetOfferDetails(m_special_offer_array, compaignID, endDate);

                            bool shouldNotShowOfferAtAll = false;

                            if (currentOfferDetails.mOfferType == OfferType.eChefWithBoosters || currentOfferDetails.mOfferType == OfferType.eSeasonalChef)
                            {

                                // The offer is hidden when IsCharacterUnlocked returns true, when
                                // the chef is already purchased, or when the player has not
                                // reached the chef's purchase level.
                                bool ischefLocked = RYChefDetailManager.SharedInstance().IsCharacterUnlocked(currentOfferDetails.mChef_id);

                                if (ischefLocked) shouldNotShowOfferAtAll = true;

                                if (RYUserConfigManager.SharedInstance().IsChefPurchased(currentOfferDetails.mChef_id)) shouldNotShowOfferAtAll = true;


                                int chefPurchaseLevel = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(currentOfferDetails.mChef_id, ChefParam.eChefPurchaseLevel));

                                // The player's next level is LevelProgress.Count + 1. With 4
                                // entries and a purchase level of 6, 5 < 6, so the offer is
                                // hidden.
                                if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 < chefPurchaseLevel) shouldNotShowOfferAtAll = true;




                            }

                            // Checked before adding, so the first four accepted entries in
                            // enumeration order are kept and later ones are deleted from the
                            // config.
                            if (m_offerDetailsStructBundleList.Count >= m_MAX_OFFER_COUNT) shouldNotShowOfferAtAll = true;


                            if (!shouldNotShowOfferAtAll)
                            {
                                m_offerDetailsStructBundleList.Add(currentOfferDetails);
                            }
                            else
                            {
                                SpecialOfferKeysToDelete.Add(currentSpecialOfferKey);
                            }


                        }
                    }

                }

                //Deep Cleaning delete Expired Offers

                deletedOffersCount = SpecialOfferKeysToDelete.Count;
                if (deletedOffersCount > 0)
                {
                    // DeleteOffersFor reloads with shouldLoadNewAd false, so the nested load never
                    // sends a request. This load then skips the request too, because
                    // deletedOffersCount is non-zero.
                    DeleteOffersFor(SpecialOfferKeysToDelete);
                }
            }

            // New offers are requested only when this load deleted nothing and the caller allows
            // it.
            if (deletedOffersCount == 0 && shouldLoadNewAd)
            {
                //Check for Special Offers after the current one is expired ony if available no new
                CheckForSpecialOffers();
            }

        }
        catch
        {
            Debug.Log("LoadSpecialOffers : Ralvevio Offer Received but failed to parse the data: Handling silently");
        }
    }

    #region Level Map Offer
    /// <summary>
    /// Holds a copy of the chosen offer, so it survives the list being rebuilt; the skin, animation
    /// and time-complete methods all read it.
    /// </summary>
    bool m_isOfferShowingLvlMap;
    OFFER_DETAILS m_levelMapOfferDetail;
    public bool IS_OFFER_SHOWING_LEVELMAP
    {
        get { return m_isOfferShowingLvlMap; }
        set { m_isOfferShowingLvlMap = value; }
    }

    /// <summary>
    /// Starts the first config entry that has no "end_time", and returns its index, or -1. The
    /// start sets the end to now plus the duration, writes it back to both the list and the config,
    /// and reports the offer as seen. The nth config entry is paired with the nth list entry, so
    /// this relies on both being in the same order.
    /// </summary>
    public int GetIndexOfSpecialOfferToAutoDisplay()
    {
        int specificOfferIndex = -1;
        bool offerHasBeenCreatedAtLeastOnceButItHasNotBeenStartedFromPastLifeCycleOfTheApp = false;

        if (RYConfigManager.SharedInstance().SpecialOfferDetailsBundle != null)
        {
            int index = -1;
            if (m_offerDetailsStructBundleList.Count > 0)
            {
                foreach (KeyValuePair<string, object> SpecialOffer in RYConfigManager.SharedInstance().SpecialOfferDetailsBundle)
                {
                    index++;

                    Dictionary<string, object> LoadedSOfferDetailsDictionary = SpecialOffer.Value as Dictionary<string, object>;

                    if (!LoadedSOfferDetailsDictionary.ContainsKey("end_time"))
                    {

                        offerHasBeenCreatedAtLeastOnceButItHasNotBeenStartedFromPastLifeCycleOfTheApp = true;

                        // A zero duration gives an end time of "now", so that offer counts as
                        // expired on the next check.
                        TimeSpan offerDuration = new TimeSpan(0, m_offerDetailsStructBundleList[index].mDurationMinuts, 0);

                        DateTime newEndTime = DateTime.Now.Add(offerDuration);

                        //Set OfferEndTime
                        LoadedSOfferDetailsDictionary.Add("end_time", newEndTime);
                        OFFER_DETAILS detailToUpdate = m_offerDetailsStructBundleList[index];
                        detailToUpdate.m_OfferEndTime = newEndTime;
                        m_offerDetailsStructBundleList[index] = detailToUpdate;


                        KeyValuePair<string, object> SpecialOfferToUpdate = new KeyValuePair<string, object>(SpecialOffer.Key, LoadedSOfferDetailsDictionary);

                        //Edit OfferEndTime
                        UpdateDataBundle(new List<KeyValuePair<string, object>>() { SpecialOfferToUpdate });

                        RYRalveVioEventManager.SharedInstance().OfferSeen(m_offerDetailsStructBundleList[index].mCompaignID);

                        // Only one offer is started per call.
                        break;

                    }

                }
            }

            // index is reported only if an offer was started; a loop that ran to the end would
            // leave it at the last entry.
            specificOfferIndex = offerHasBeenCreatedAtLeastOnceButItHasNotBeenStartedFromPastLifeCycleOfTheApp ? index : -1;
        }

        return specificOfferIndex;
    }

    /// <summary>
    /// Chooses the level map offer in three passes. The first running seasonal chef offer wins.
    /// Otherwise, the running offer with the lowest priority below 10000 wins. Otherwise, the list
    /// is scanned from the end for a running offer. Expired offers passed on the way are deleted,
    /// then the list is reloaded.
    /// </summary>
    public bool CanShowOfferInLevelMap(bool shouldLoadNewAd)
    {
        bool m_canShowOffer = false;
        int totalNumberOfOffersAvailable = m_offerDetailsStructBundleList.Count;

        List<string> SpecialOfferKeysToDelete = new List<string>();
        DateTime defaultTime = new DateTime(0);
        DateTime offerTime = new DateTime(0);

        for (int i = 0; i < totalNumberOfOffersAvailable; i++)
        {
            if (m_offerDetailsStructBundleList[i].mOfferType == OfferType.eSeasonalChef)
            {
                offerTime = m_offerDetailsStructBundleList[i].m_OfferEndTime;

                if (offerTime != defaultTime)
                {
                    remainingDays = offerTime.Subtract(System.DateTime.Now);
                    if (remainingDays.TotalSeconds > 0)
                    {
                        m_levelMapOfferDetail = m_offerDetailsStructBundleList[i];
                        endDate = offerTime;
                        updateOfferPackTimerLevelMap = true;
                        m_canShowOffer = true;

                        break;
                    }
                }
            }
        }

        // Offers left at the default priority 10000 never pass the strict "<" test here, so only
        // the third pass can pick them.
        if (!m_canShowOffer)
        {
            int minimumPriority = 10000;
            for (int i = 0; i < totalNumberOfOffersAvailable; i++)
            {
                offerTime = m_offerDetailsStructBundleList[i].m_OfferEndTime;

                if (offerTime != defaultTime)
                {
                    remainingDays = offerTime.Subtract(System.DateTime.Now);
                    if (remainingDays.TotalSeconds > 0)
                    {

                        if (m_offerDetailsStructBundleList[i].mPriority < minimumPriority)
                        {
                            minimumPriority = m_offerDetailsStructBundleList[i].mPriority;
                            m_levelMapOfferDetail = m_offerDetailsStructBundleList[i];
                            endDate = offerTime;
                            updateOfferPackTimerLevelMap = true;
                            m_canShowOffer = true;
                        }

                    }
                }
            }
        }


        //Dispay Full Offer timer instead of Max Duration for new offers
        if (!m_canShowOffer)
        {
            // The detail is copied before the time check, so if nothing is running it holds the
            // first list entry when the loop ends.
            for (int i = totalNumberOfOffersAvailable - 1; i >= 0; i--)
            {
                offerTime = m_offerDetailsStructBundleList[i].m_OfferEndTime;
                m_levelMapOfferDetail = m_offerDetailsStructBundleList[i];

                if (offerTime != defaultTime)
                {
                    remainingDays = offerTime.Subtract(System.DateTime.Now);
                    if (remainingDays.TotalSeconds > 0)
                    {
                        endDate = offerTime;
                        updateOfferPackTimerLevelMap = true;
                        m_canShowOffer = true;
                        break;
                    }

                    // Reached only for started offers whose time has passed; unstarted offers are
                    // skipped, not deleted.
                    SpecialOfferKeysToDelete.Add(m_levelMapOfferDetail.mCompaignID.ToString());

                }
            }
        }

        int deletedOffersCount = SpecialOfferKeysToDelete.Count;
        if (deletedOffersCount > 0)
        {
            DeleteOffersFor(SpecialOfferKeysToDelete);
        }

        // The reload runs even when nothing was deleted, so it can also send a request for new
        // offers if shouldLoadNewAd is true.
        LoadSpecialOffers(shouldLoadNewAd);

        m_isOfferShowingLvlMap = m_canShowOffer;

        return m_canShowOffer;
    }

    public OFFER_DETAILS LevelmapOfferToShow()
    {
        return m_levelMapOfferDetail;
    }

    /// <summary>
    /// skinName takes precedence when both flags are set; if both are false the result is an empty
    /// string. Only eSmallOffer uses the first skin and animation; every other advanced type, eNone
    /// included, uses the second.
    /// </summary>
    public string GetComboPackSkinName(bool skinName, bool animName)
    {
        string money_sprite = "watermelon";
        string anim_name = "offer_pack_02";

        AdvancedOfferType advType = m_levelMapOfferDetail.mAdvancedOfferType;

        switch (advType)
        {
            case AdvancedOfferType.eSmallOffer:
                money_sprite = "watermelon";
                anim_name = "offer_pack_01";
                break;
            default:
                money_sprite = "pineapple";
                anim_name = "offer_pack_02";
                break;
        }
        string m_result = string.Empty;

        if (skinName)
        {
            m_result = money_sprite;
        }
        else if (animName)
        {
            m_result = anim_name;
        }

        return m_result;
    }

    public string GetSpecialOfferAnimationName()
    {
        string offer_anim_name = "offer_01";

        switch (m_levelMapOfferDetail.mAdvancedOfferType)
        {
            case AdvancedOfferType.eSmallOffer:
                offer_anim_name = "offer_01";
                break;
            case AdvancedOfferType.eMediumOffer:
                offer_anim_name = "offer_02";
                break;
            case AdvancedOfferType.eLargeOffer:
                offer_anim_name = "offer_03";
                break;
        }

        return offer_anim_name;
    }

    /// <summary>
    /// Offer types other than star and gold packs fall back to "star".
    /// </summary>
    public string GetSpecialOfferSkinName()
    {
        string skin_name = "star";

        switch (m_levelMapOfferDetail.mOfferType)
        {
            case OfferType.eStarPack:
                skin_name = "star";
                break;
            case OfferType.eGoldBars:
                skin_name = "gold";
                break;
        }

        return skin_name;
    }

    /// <summary>
    /// Deleting by campaign ID also reloads the list without requesting new offers.
    /// </summary>
    public void LevelMapSpecialOfferTimeComplete()
    {
        DeleteSingleOfferFor(m_levelMapOfferDetail.mCompaignID);
    }

    /// <summary>
    /// Expected to be called repeatedly. While the level map is the current UI, it sends the
    /// formatted remaining time: days, hours, minutes and seconds above two days, and the shorter
    /// format otherwise. On expiry it sends the completion event once and stops until
    /// CanShowOfferInLevelMap arms it again. Pausing stops both the countdown and the completion
    /// event.
    /// </summary>
    public void TimerUpdateLevelMap()
    {
        if (!m_pausetimerLevelMap && updateOfferPackTimerLevelMap)
        {
            remainingDays = endDate.Subtract(System.DateTime.Now);
            if (remainingDays.TotalSeconds > 0)
            {
                if (RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.LevelMap)
                {
                    if (remainingDays.TotalDays > 2)
                    {
                        GameEventManager.Instance.onEventUpdateSpecialOfferTimer(RYUtilities.timeDisplayWithDHMS(remainingDays, showSecondsDigit: true));
                    }
                    else
                    {
                        GameEventManager.Instance.onEventUpdateSpecialOfferTimer(RYUtilities.timeDisplay(remainingDays));
                    }
                }
            }
            else
            {
                updateOfferPackTimerLevelMap = false;
                GameEventManager.Instance.onEventCompleateSpecialOfferTimer();
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns every started offer, whether or not its end time has passed since the last load.
    /// </summary>
    public List<OFFER_DETAILS> GetAllAvailableOffersForShopScreen()
    {
        List<OFFER_DETAILS> m_offersforshop = new List<OFFER_DETAILS>();

        int totalNumberOfOffersAvailable = m_offerDetailsStructBundleList.Count;
        DateTime defaultTime = new DateTime(0);
        for (int i = 0; i < totalNumberOfOffersAvailable; i++)
        {
            if (m_offerDetailsStructBundleList[i].m_OfferEndTime != defaultTime)
            {
                m_offersforshop.Add(m_offerDetailsStructBundleList[i]);
            }
        }

        return m_offersforshop;

    }

    /// <summary>
    /// Starts every config entry that has no end time, in the same way as
    /// GetIndexOfSpecialOfferToAutoDisplay, but writes all of them back to the config in one call.
    /// The nth config entry is matched with the nth list entry.
    /// </summary>
    public void SetEndTimeForAllOffer()
    {
        if (RYConfigManager.SharedInstance().SpecialOfferDetailsBundle != null)
        {
            int index = -1;
            List<KeyValuePair<string, object>> SpecialOffersToUpdate = new List<KeyValuePair<string, object>>();

            foreach (KeyValuePair<string, object> SpecialOffer in RYConfigManager.SharedInstance().SpecialOfferDetailsBundle)
            {
                Dictionary<string, object> LoadedSOfferDetailsDictionary = SpecialOffer.Value as Dictionary<string, object>;

                index++;

                //Set End Time
                if (!LoadedSOfferDetailsDictionary.ContainsKey("end_time"))
                {
                    TimeSpan offerDuration = new TimeSpan(0, m_offerDetailsStructBundleList[index].mDurationMinuts, 0);

                    DateTime newEndTime = System.DateTime.Now.Add(offerDuration);

                    LoadedSOfferDetailsDictionary.Add("end_time", newEndTime);
                    OFFER_DETAILS detailToUpdate = m_offerDetailsStructBundleList[index];
                    detailToUpdate.m_OfferEndTime = newEndTime;
                    m_offerDetailsStructBundleList[index] = detailToUpdate;

                    KeyValuePair<string, object> SpecialOfferToUpdate = new KeyValuePair<string, object>(SpecialOffer.Key, LoadedSOfferDetailsDictionary);

                    SpecialOffersToUpdate.Add(SpecialOfferToUpdate);

                    RYRalveVioEventManager.SharedInstance().OfferSeen(m_offerDetailsStructBundleList[index].mCompaignID);

                }

            }

            if (SpecialOffersToUpdate.Count > 0)
            {
                UpdateDataBundle(SpecialOffersToUpdate);
            }
        }
    }

    public DateTime GetOfferEndTimeForIndex(int offerIndex)
    {
        // Only the upper bound is checked: an index at or past the count returns the current time,
        // and a negative index throws.
        DateTime endTime = m_offerDetailsStructBundleList != null && offerIndex < m_offerDetailsStructBundleList.Count ? m_offerDetailsStructBundleList[offerIndex].m_OfferEndTime : DateTime.Now;

        return endTime;
    }

    /// <summary>
    /// The index must be in range; no check is made here.
    /// </summary>
    public OFFER_DETAILS GetOfferDetailForIndex(int offerIndex)
    {
        OFFER_DETAILS detail = m_offerDetailsStructBundleList[offerIndex];

        return detail;
    }

    /// <summary>
    /// The config is updated first, and then the list is rebuilt from it without requesting new
    /// offers.
    /// </summary>
    public void UpdateDataBundleFromRalveVio(KeyValuePair<string, object> newdata)
    {
        RYConfigManager.SharedInstance().UpdateDataBundleFromRalveVio(newdata);

        LoadSpecialOffers(false);
    }

    /// <summary>
    /// Updates only the config; callers that change end times also patch the list themselves.
    /// </summary>
    public void UpdateDataBundle(List<KeyValuePair<string, object>> newdata)
    {
        RYConfigManager.SharedInstance().updateSpecialOfferDetailsBundle(newdata);

    }


    /// <summary>
    /// Always reloads afterwards, so earlier list indexes and copies may no longer match.
    /// </summary>
    public void DeleteOffersFor(List<string> SpecialOfferKeysToDelete)
    {
        RYConfigManager.SharedInstance().RemoveSpecialOfferBundleFor(SpecialOfferKeysToDelete);

        LoadSpecialOffers(false);
    }

    public void CheckForSpecialOffers()
    {
        if (m_offerDetailsStructBundleList.Count < m_MAX_OFFER_COUNT)
        {
            RYRalveVioEventManager.SharedInstance().CheckForSpecialOffersEvent();
        }
        else
        {
            RYUtilities.LogText("Canceling the offer request as we Already Has m_MAX_OFFER_COUNT Offers ");
        }
    }

    private void DeleteSingleOfferFor(int offerToDeleteCampaignID)
    {

        List<string> SpecialOfferKeysToDelete = new List<string>();
        SpecialOfferKeysToDelete.Add(offerToDeleteCampaignID.ToString());

        DeleteOffersFor(SpecialOfferKeysToDelete);

    }

    /// <summary>
    /// Removes the purchased offer and then requests a replacement if the list is now below the
    /// cap.
    /// </summary>
    public void OfferPurchased(int offerToDeleteCampaignID)
    {
        DeleteSingleOfferFor(offerToDeleteCampaignID);

        CheckForSpecialOffers();
    }

    public void Dispose()
    {

    }

}
//....................OFFER MANAGER CLASS ENDS.................................//
