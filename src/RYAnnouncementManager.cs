/*
 * Keeps the server's announcements in memory and decides when to fetch them again.
 * UpdateAnnoucemntConfig asks RYServerInterface for all announcements, and ReadAnnouncements
 * replaces the list with entries that have an id and are for every platform or for Android. Only a
 * successful read records the fetch time in PlayerPrefs and marks the session as fetched, and
 * IsUpdateAnnouncementConfigRequired reads both. mIsFetching stops a second request from starting
 * while one is out.
 */
using System;
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// The game's announcements (news posts) fetched from the game server: the ones for this platform are kept,
/// refreshed at most every kRefreshMinutes; ShowIndicator marks that an unseen one exists.
/// </summary>
public class RYAnnouncementManager
{
    #region VARIABLES

    private const string kLastFetchKey = "announcements_last_fetch";
    private const int kRefreshMinutes = 60;

    private static RYAnnouncementManager mInstance;

    private readonly List<Dictionary<string, object>> mAnnouncements = new List<Dictionary<string, object>>();
    /// <summary>
    /// Set only after a successful read, so the first check of each session asks for a fetch even
    /// when the saved time is recent.
    /// </summary>
    private bool mHasFetchedThisSession;
    private bool mIsFetching;

    public bool ShowIndicator { get; set; }

    #endregion

    public static RYAnnouncementManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RYAnnouncementManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Whether the announcements are due for a fetch: none yet this session, or the last fetch is older than kRefreshMinutes.
    /// </summary>
    public bool IsUpdateAnnouncementConfigRequired
    {
        get
        {
            // While a request is out, this reports no need, so callers don't start a second
            // request.
            if (mIsFetching)
            {
                return false;
            }
            long lastFetch;
            if (!mHasFetchedThisSession || !long.TryParse(PlayerPrefs.GetString(kLastFetchKey, string.Empty), out lastFetch))
            {
                return true;
            }
            // The local time is saved with ToBinary and read back with FromBinary. For example,
            // after a fetch at 10:00, 59 minutes at 10:59 gives false and 60 minutes at 11:00
            // gives true.
            return DateTime.Now.Subtract(DateTime.FromBinary(lastFetch)).TotalMinutes >= kRefreshMinutes;
        }
    }

    /// <summary>
    /// Fetches the announcements; inCallback gets whether the list was updated. Without inForceUpdate a fresh list is kept.
    /// </summary>
    public void UpdateAnnoucemntConfig(Action<bool> inCallback, bool inForceUpdate = false)
    {
        // A skipped fetch still calls back with false, so callers waiting on the callback always
        // go on.
        if (mIsFetching || (!inForceUpdate && !IsUpdateAnnouncementConfigRequired))
        {
            if (inCallback != null)
            {
                inCallback(false);
            }
            return;
        }
        mIsFetching = true;
        RYServerInterface.SharedInstance().GetAllAnnoucements(response =>
        {
            // Cleared before parsing, so a null or failed response leaves the manager free to try
            // again.
            mIsFetching = false;
            bool updated = response != null && response.m_status == eResponseStatus.Success && ReadAnnouncements(response.m_data);
            if (updated)
            {
                mHasFetchedThisSession = true;
                PlayerPrefs.SetString(kLastFetchKey, DateTime.Now.ToBinary().ToString());
            }
            if (inCallback != null)
            {
                inCallback(updated);
            }
        });
    }

    bool ReadAnnouncements(object inData)
    {
        Dictionary<string, object> dataDict = inData as Dictionary<string, object>;
        // The data is either a dictionary with the list under "announcements" or the list itself.
        // Anything else fails the read and keeps the old list.
        List<object> list = dataDict != null && dataDict.ContainsKey("announcements") ? dataDict["announcements"] as List<object> : inData as List<object>;
        if (list == null)
        {
            return false;
        }
        // A readable list replaces all earlier entries, so an empty list clears them and still
        // returns true.
        mAnnouncements.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> announcement = list[i] as Dictionary<string, object>;
            if (announcement == null || !announcement.ContainsKey("id"))
            {
                continue;
            }
            // An entry without "platform" counts as eAll. Convert accepts either an int or a long
            // JSON number.
            AnnouncementPlatform platform = announcement.ContainsKey("platform") ? (AnnouncementPlatform)Convert.ToInt32(announcement["platform"]) : AnnouncementPlatform.eAll;
            if (platform == AnnouncementPlatform.eAll || platform == AnnouncementPlatform.eAndroid)
            {
                mAnnouncements.Add(announcement);
            }
        }
        return true;
    }

    public List<Dictionary<string, object>> GetAllAnnoucements()
    {
        // Returns the live list, which the next successful fetch clears and refills.
        return mAnnouncements;
    }

    public List<ushort> GetAllAnnoucementsIds()
    {
        List<ushort> ids = new List<ushort>();
        for (int i = 0; i < mAnnouncements.Count; i++)
        {
            // Every kept entry has an "id". Convert.ToUInt16 throws OverflowException for an id
            // outside 0 to 65535.
            ids.Add(Convert.ToUInt16(mAnnouncements[i]["id"]));
        }
        return ids;
    }
}
