/*
 * Keeps one shared record of the current special offer and of the timer that limits how long it is
 * shown. SharedInstance creates the object on first use and loads the first entry of the
 * configured offer list into an OFFER_DETAILS struct, but only when a persisted flag says an offer
 * is available or showing. The state lives in three PlayerPrefs keys. SpecialOffer_IsAvailable and
 * SpecialOffer_IsShowing use -1 to mean unset, and SpecialOffer_EndTime holds a DateTime.ToBinary
 * value stored as a string. The offer screen writes the end time and calls StartUpdateTimer,
 * repeated TimerUpdate calls raise countdown and completion events, and OfferPurchasedOrExpired
 * clears both flags.
 */
using Remy;
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Remy.UserInterface;

public class RYSpecialOfferManager : IDisposable
{
    /// <summary>
    /// Created only by SharedInstance and never reset, so LoadSpecialOffers runs by itself only on
    /// first access and afterwards only through UpdateData.
    /// </summary>
    private static RYSpecialOfferManager m_manger = null;
    /// <summary>
    /// Set when a stored end time lies in the future or when StartUpdateTimer runs. TimerUpdate
    /// does nothing while it is false and clears it once the end time passes.
    /// </summary>
    public bool updateOfferPackTimer = false;
    /// <summary>
    /// Deadline decoded from SpecialOffer_EndTime, which TimerUpdate measures the remaining time
    /// against.
    /// </summary>
    private DateTime endDate;
    private TimeSpan remainingDays;
    /// <summary>
    /// Copy of the last parsed advanced type, kept beside the struct field and returned by
    /// GetAdvancedOfferTypeForSpin.
    /// </summary>
    private AdvancedOfferType m_advancedOfferType;
    
    /// <summary>
    /// Values match the integers in the config field advanced_offer_type, and eNone is used only
    /// when that field is absent.
    /// </summary>
    public enum AdvancedOfferType
    {
        eNone = -1,
        eSmallOffer = 0,
        eMediumOffer = 1,
        eLargeOffer = 2
    }

    /// <summary>
    /// Parsed form of one config entry, filled by SetOfferDetails, where each absent key yields 0,
    /// eNone or a fixed placeholder string.
    /// </summary>
    public struct OFFER_DETAILS
    {
        public int mCompaignID;
        public OfferType mOfferType;
        public AdvancedOfferType mAdvancedOfferType;
        public string mOfferName;
        public string mAnalyticsName;
        public int mGoldCount;
        public int mStarCount;
        public float mPrice;
        public float mOffPercent;
        public int mDurationMinuts;
        public int mPackID;// added to store offer Pack ID
        public string mStoreSpecificID;
    }
    /// <summary>
    /// Held by value, so GetOfferDetails hands callers a copy that later loads do not change.
    /// </summary>
    private OFFER_DETAILS m_offerDetailsStruct = new OFFER_DETAILS();
    
    /// <summary>
    /// eStarPack and eGoldBars match config values 0 and 1, and GetOfferType maps every other value
    /// to eCombos.
    /// </summary>
    public enum OfferType
    {
        eNone = -1,
        eStarPack = 0,
        eGoldBars = 1,
        eCombos = 2,
    }
    private OfferType m_specialofferType = OfferType.eNone;
    /// <summary>
    /// Starts true, and only SetOfferPresent changes it.
    /// </summary>
    private bool isOfferPresent = true;

    public RYSpecialOfferManager()
    {
        
    }

    /// <summary>
    /// The first call builds the instance and loads offers from config and PlayerPrefs before
    /// returning it. Later calls return that same object.
    /// </summary>
    public static RYSpecialOfferManager SharedInstance()
    {
        if (null == m_manger)
        {
            m_manger = new RYSpecialOfferManager();
            m_manger.LoadSpecialOffers();
        }
        return m_manger;
    }

    public OFFER_DETAILS GetOfferDetails()
    {
        return m_offerDetailsStruct;
    }


    /// <summary>
    /// Copies one config dictionary into the struct and also stores both types in their own fields
    /// for the ForSpin getters. Each key is checked before it is read, and numbers go through
    /// Convert, so a duration of "30" becomes 30 minutes. The name is localized here, and the store
    /// product id comes from android_id.
    /// </summary>
    private void SetOfferDetails(Dictionary<string, object> offerDetailDictn, int m_compaignID)
    {
        m_offerDetailsStruct.mCompaignID = m_compaignID;
        m_offerDetailsStruct.mOfferType = m_specialofferType =  (offerDetailDictn.ContainsKey("offer_type"))? GetOfferType(Convert.ToInt32(offerDetailDictn["offer_type"])) : OfferType.eNone;
        m_offerDetailsStruct.mAdvancedOfferType = m_advancedOfferType = 
            (offerDetailDictn.ContainsKey("advanced_offer_type"))? GetAdvancedOfferType(Convert.ToInt32(offerDetailDictn["advanced_offer_type"])) : AdvancedOfferType.eNone;
        m_offerDetailsStruct.mOfferName = (offerDetailDictn.ContainsKey("name")) ? RYLocalizationManager.SharedInstance().getLocalizedString(offerDetailDictn["name"].ToString()) : "KeyNotFound";
        m_offerDetailsStruct.mAnalyticsName = (offerDetailDictn.ContainsKey("analytics_name")) ? offerDetailDictn["analytics_name"].ToString() : "NoAnalyticsName";
        m_offerDetailsStruct.mGoldCount = (offerDetailDictn.ContainsKey("goldbar_count"))? Convert.ToInt32(offerDetailDictn["goldbar_count"]) : 0;
        m_offerDetailsStruct.mStarCount = (offerDetailDictn.ContainsKey("star_count"))? Convert.ToInt32(offerDetailDictn["star_count"]) : 0;
        m_offerDetailsStruct.mPrice = (offerDetailDictn.ContainsKey("price"))? Convert.ToSingle(offerDetailDictn["price"]) : 0.0f;
        m_offerDetailsStruct.mOffPercent = (offerDetailDictn.ContainsKey("percentage"))? Convert.ToSingle(offerDetailDictn["percentage"]) : 0.0f;
        m_offerDetailsStruct.mDurationMinuts = (offerDetailDictn.ContainsKey("duration"))? Convert.ToInt32(offerDetailDictn["duration"]) : 0;
        m_offerDetailsStruct.mPackID = (offerDetailDictn.ContainsKey("pack_id"))? Convert.ToInt32(offerDetailDictn["pack_id"]) : 0;
        m_offerDetailsStruct.mStoreSpecificID = (offerDetailDictn.ContainsKey("android_id"))? offerDetailDictn["android_id"].ToString() : "KeyNotFound";
    }


    /// <summary>
    /// Example: 0 gives eStarPack, 1 gives eGoldBars, and 2, 5 or -1 all give eCombos.
    /// </summary>
    private OfferType GetOfferType(int val)
    {
        OfferType type = OfferType.eCombos;
        if (val == 0)
        {
            type = OfferType.eStarPack;
        }
        else if (val == 1)
        {
            type = OfferType.eGoldBars;
        }
        return type;
    }

    /// <summary>
    /// Example: 1 gives eMediumOffer, 2 gives eLargeOffer, and 0 or any other value gives
    /// eSmallOffer, so eNone appears only when the key is missing.
    /// </summary>
    private AdvancedOfferType GetAdvancedOfferType(int val)
    {
        AdvancedOfferType type = AdvancedOfferType.eSmallOffer;
        if (val == 1)
        {
            type = AdvancedOfferType.eMediumOffer;
        }
        else if (val == 2)
        {
            type = AdvancedOfferType.eLargeOffer;
        }
        return type;
    }

    /// <summary>
    /// Loads details only while at least one of the two flags is set. If config has no offer data,
    /// no special_offer key or an empty list, both flags go back to -1, so later checks treat the
    /// offer as gone.
    /// </summary>
    private void LoadSpecialOffers()
    {
        // Default campaign id, replaced when config supplies SpecialOffer_CampaignID.
        int campaignId = 998;
        
        if (PlayerPrefs.GetInt("SpecialOffer_IsShowing", -1) != -1 || PlayerPrefs.GetInt("SpecialOffer_IsAvailable", -1) != -1)
        {
            if (RYConfigManager.SharedInstance().SpecialOfferDetails != null)
            {
                if (RYConfigManager.SharedInstance().SpecialOfferDetails.ContainsKey("special_offer") == true)
                {
                    List<object> offersArray = RYConfigManager.SharedInstance().SpecialOfferDetails["special_offer"] as List<object>;
                    if (RYConfigManager.SharedInstance().SpecialOfferDetails.ContainsKey("SpecialOffer_CampaignID") == true)
                    {
                        campaignId = Convert.ToInt32(RYConfigManager.SharedInstance().SpecialOfferDetails["SpecialOffer_CampaignID"]);
                    }
                    if (offersArray != null && (offersArray.Count > 0))
                    {
                        // Only the first entry of the list is used.
                        Dictionary<string, object> dictn = offersArray[0] as Dictionary<string, object>;
                        SetOfferDetails(dictn, campaignId);
                        // A running offer restores its deadline, so the countdown resumes after a
                        // restart. An end time already in the past leaves the timer off and lets
                        // CanShowOffer expire the offer.
                        if (PlayerPrefs.GetInt("SpecialOffer_IsShowing", -1) != -1)
                        {
                            string endTime = PlayerPrefs.GetString("SpecialOffer_EndTime");
                            Int64 offer1Value = Convert.ToInt64(endTime);
                            endDate = DateTime.FromBinary(offer1Value);
                            remainingDays = endDate.Subtract(DateTime.Now);
                            if (remainingDays.TotalSeconds > 0)
                            {
                                updateOfferPackTimer = true;
                            }
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetInt("SpecialOffer_IsShowing", -1);
                        PlayerPrefs.SetInt("SpecialOffer_IsAvailable", -1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("SpecialOffer_IsShowing", -1);
                    PlayerPrefs.SetInt("SpecialOffer_IsAvailable", -1);
                }
            }
            else
            {
                PlayerPrefs.SetInt("SpecialOffer_IsShowing", -1);
                PlayerPrefs.SetInt("SpecialOffer_IsAvailable", -1);
            }
        }
    }

    /// <summary>
    /// Asks the event manager to look for a new offer once the current one is cleared.
    /// </summary>
    private void CheckForSpecialOffers()
    {
        RYRalveVioEventManager.SharedInstance().CheckForSpecialOffersEvent();
    }

    /// <summary>
    /// Called after the offer screen writes SpecialOffer_EndTime. It turns the timer on without
    /// checking whether the end time has passed, leaving that to TimerUpdate.
    /// </summary>
    public void StartUpdateTimer()
    {
        Int64 offer1Value = Convert.ToInt64(PlayerPrefs.GetString("SpecialOffer_EndTime"));
        endDate = DateTime.FromBinary(offer1Value);
        remainingDays = endDate.Subtract(DateTime.Now);
        updateOfferPackTimer = true;
    }

    /// <summary>
    /// Accepts new data only when no offer is counting down. It marks an offer available, hands the
    /// data to the config manager and reloads, and the reload then passes the flag check in
    /// LoadSpecialOffers. While an offer is showing, the data is ignored.
    /// </summary>
    public void UpdateData(Dictionary<string, object> newdata)
    {
        
        if (PlayerPrefs.GetInt("SpecialOffer_IsShowing",-1) == -1)
        {
            PlayerPrefs.SetInt("SpecialOffer_IsAvailable", 1);
            RYConfigManager.SharedInstance().updateSpecialOfferDetails(newdata);
            LoadSpecialOffers();
        }
        else
        {
            //Offer is active let it be
        }
    }

    public bool GetOfferPresent()
    {
        return isOfferPresent;
    }

    public void SetOfferPresent(bool isShow)
    {
        isOfferPresent = isShow;
    }

    /// <summary>
    /// A showing offer stays visible until its end time passes, and an available offer that has not
    /// been shown yet is visible. Otherwise the state is cleared. Example: an end time 90 seconds
    /// ahead returns true, while one 5 seconds behind calls OfferPurchasedOrExpired and returns
    /// false.
    /// </summary>
    public bool CanShowOffer()
    {
        bool showOffer = false;
        if (PlayerPrefs.GetInt("SpecialOffer_IsShowing", -1) != -1)
        {
            string endTime = PlayerPrefs.GetString("SpecialOffer_EndTime");
            Int64 offer1Value = Convert.ToInt64(endTime);
            endDate = DateTime.FromBinary(offer1Value);
            remainingDays = endDate.Subtract(DateTime.Now);

            showOffer = true;
            if (remainingDays.TotalSeconds <= 0)
            {
                OfferPurchasedOrExpired();
                showOffer = false;
            }
        }
        else if (PlayerPrefs.GetInt("SpecialOffer_IsAvailable", -1) != -1)
        {
            showOffer = true;
        }
        else
        {
            OfferPurchasedOrExpired();
            showOffer = false;
        }
        
        return showOffer;
    }

    public OfferType GetOfferTypeForSpin()
    {
        return m_specialofferType;
    }

    public AdvancedOfferType GetAdvancedOfferTypeForSpin()
    {
        return m_advancedOfferType;
    }

    /// <summary>
    /// Clears both flags and stops the timer, then asks for the next offer. The details struct
    /// keeps its old values.
    /// </summary>
    public void OfferPurchasedOrExpired()
    {
        PlayerPrefs.SetInt("SpecialOffer_IsShowing", -1);
        PlayerPrefs.SetInt("SpecialOffer_IsAvailable", -1);
        updateOfferPackTimer = false;
       
        CheckForSpecialOffers();
    }

    /// <summary>
    /// Meant to be called repeatedly. Each call while active raises either a countdown text event
    /// or, once the deadline is reached, a single completion event that also stops the timer.
    /// </summary>
    public void TimerUpdate()
    {
        if (updateOfferPackTimer)
        {
            remainingDays = endDate.Subtract(DateTime.Now);

            if (remainingDays.TotalSeconds > 0)
            {
                GameEventManager.Instance.onEventUpdateSpecialOfferTimer(RYUtilities.timeDisplay(remainingDays));
            }
            else
            {
                GameEventManager.Instance.onEventCompleateSpecialOfferTimer();
                updateOfferPackTimer = false;
            }
        }
    }

    public void Dispose()
    {

    }
}
