/*
 * Sends the player's progress to a game server through RYServerInterface and applies progress
 * fetched from it, but only while a Facebook or Game Center login is present. A fetch first calls
 * CheckBestGame; if that succeeds, or the fetch is forced, it pulls the profile dictionary and
 * passes each encoded section to RYUserConfigManager. A save runs the same check and uploads only
 * when the check reports Failure. All of this work runs inside server callbacks, so the completion
 * delegate receives results asynchronously.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSyncManager : MonoBehaviour
{
  /// <summary>
  /// Set lazily by SharedInstance and then reused, so the scene holds one such component.
  /// </summary>
  private static GameSyncManager mGlobalRef = null;

  /// <summary>
  /// On the first call this creates a GameObject named GameSyncManager under the utility
  /// controller's transform and attaches this component to it; later calls return the cached
  /// reference.
  /// </summary>
  public static GameSyncManager SharedInstance()
  {
    if (mGlobalRef == null)
    {
      GameObject controller = RYUtilityManagerController.GetController();
      GameObject gameObject = new GameObject("GameSyncManager");
      gameObject.transform.SetParent(controller.transform);
      mGlobalRef = gameObject.AddComponent<GameSyncManager>();
    }
    return mGlobalRef;
  }

  public void GetUserProgressFromServer(System.Action<bool> inCompletion, bool forcedFetch = false)
  {
    // Because && binds tighter than ||, either a Facebook login with a current user or a Game
    // Center login with an id is enough; with neither, the method returns without calling
    // inCompletion.
    if (!(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null || RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null))
      return;
    bool hasBestGame = false;
    RYServerInterface.SharedInstance().CheckBestGame(resp =>
    {
      if (resp.m_status == Remy.eResponseStatus.Success)
        hasBestGame = true;
      // When the check is not Success, the fetch ends here with false unless forcedFetch is true,
      // in which case the progress fetch still runs.
      if (!hasBestGame && !forcedFetch)
      {
        if (inCompletion != null)
          inCompletion(false);
        return;
      }
      RYServerInterface.SharedInstance().GetProgressFromServer(callback =>
      {
        if (callback.m_status == Remy.eResponseStatus.Success)
        {
          if (callback.m_data != null && callback.m_data is Dictionary<string, object> responseData)
          {
            // The completion reports true only after OnProfileDataReceived has applied the
            // profile_data dictionary.
            if (responseData.ContainsKey("profile_data") && responseData["profile_data"] is Dictionary<string, object> inProfileData)
            {
              OnProfileDataReceived(inProfileData);
              if (inCompletion == null)
                return;
              inCompletion(true);
            }
          }
        }
        else
        {
          if (inCompletion == null)
            return;
          inCompletion(false);
        }
      });
    });
  }

  private void OnProfileDataReceived(Dictionary<string, object> inProfileData)
  {
    if (inProfileData == null || inProfileData == null)
      return;
    // Each section is read as a string; a missing key and a null value both give null, which skips
    // that section.
    string userData = inProfileData.ContainsKey("user_data") && inProfileData["user_data"] != null ? Convert.ToString(inProfileData["user_data"]) : null;
    string levelData = inProfileData.ContainsKey("level_data") && inProfileData["level_data"] != null ? Convert.ToString(inProfileData["level_data"]) : null;
    string crucialUserProgress = inProfileData.ContainsKey("crucial_user_progress") && inProfileData["crucial_user_progress"] != null ? Convert.ToString(inProfileData["crucial_user_progress"]) : null;
    string achievementProgress = inProfileData.ContainsKey("achievement_progress") && inProfileData["achievement_progress"] != null ? Convert.ToString(inProfileData["achievement_progress"]) : null;
    string deviceId = inProfileData.ContainsKey("record_id") && inProfileData["record_id"] != null ? Convert.ToString(inProfileData["record_id"]) : null;
    // The record id is forwarded before any section is decoded, and only when it is non-empty.
    if (!string.IsNullOrEmpty(deviceId))
      RYRalveVioEventManager.SharedInstance().GameSyncFromDeviceID(deviceId);
    if (userData != null)
    {
      // Each section is base64-decoded and then passed to RYGZip.DecompressBase64, and the result
      // goes through a UTF-8 bytes-to-string round trip before it is parsed as JSON.
      string base64EncodedString = RYUtilities.ConvertFromBase64(userData);
      string utf8EncodedString = RYUtilities.GetUTF8EncodedString(RYUtilities.GetUTF8EncodedBytes(RYGZip.DecompressBase64(base64EncodedString)));
      if (utf8EncodedString != null)
      {
        // A null parse result skips the sync; a JSON root that is not an object makes this cast
        // throw.
        Dictionary<string, object> inData = (Dictionary<string, object>) MiniJSON.Json.Deserialize(utf8EncodedString);
        if (inData != null)
          RYUserConfigManager.SharedInstance().SyncUserData(inData);
      }
      // The decoded text is logged even when it is null.
      RYUtilities.LogText(utf8EncodedString);
    }
    if (crucialUserProgress != null)
    {
      string base64EncodedString = RYUtilities.ConvertFromBase64(crucialUserProgress);
      string utf8EncodedString = RYUtilities.GetUTF8EncodedString(RYUtilities.GetUTF8EncodedBytes(RYGZip.DecompressBase64(base64EncodedString)));
      if (utf8EncodedString != null)
      {
        Dictionary<string, object> inData = (Dictionary<string, object>) MiniJSON.Json.Deserialize(utf8EncodedString);
        if (inData != null)
          RYUserConfigManager.SharedInstance().SyncCrucialUserProgress(inData);
      }
      RYUtilities.LogText(utf8EncodedString);
    }
    if (achievementProgress != null)
    {
      string base64EncodedString = RYUtilities.ConvertFromBase64(achievementProgress);
      string utf8EncodedString = RYUtilities.GetUTF8EncodedString(RYUtilities.GetUTF8EncodedBytes(RYGZip.DecompressBase64(base64EncodedString)));
      if (utf8EncodedString != null)
      {
        Dictionary<string, object> inData = (Dictionary<string, object>) MiniJSON.Json.Deserialize(utf8EncodedString);
        if (inData != null)
          RYUserConfigManager.SharedInstance().SyncAchievementProgress(inData);
      }
      RYUtilities.LogText(utf8EncodedString);
    }
    // Level data is applied last, after user data, crucial progress and achievements; when it is
    // absent the method returns here.
    if (levelData == null)
      return;
    string base64EncodedString1 = RYUtilities.ConvertFromBase64(levelData);
    string utf8EncodedString1 = RYUtilities.GetUTF8EncodedString(RYUtilities.GetUTF8EncodedBytes(RYGZip.DecompressBase64(base64EncodedString1)));
    if (utf8EncodedString1 != null)
    {
      Dictionary<string, object> inData = (Dictionary<string, object>) MiniJSON.Json.Deserialize(utf8EncodedString1);
      if (inData != null)
        RYUserConfigManager.SharedInstance().SyncLevelData(inData);
    }
    RYUtilities.LogText(utf8EncodedString1);
  }

  public void PostUserProgressToServer()
  {
    RYServerInterface.SharedInstance().SaveProgressToServer(resp =>
    {
      if (resp.m_status == Remy.eResponseStatus.Success)
      {
        RYUtilities.LogText("Progress sent");
        // The sync_continue_clicked preference is reset to 0 only after a successful upload; a
        // failed upload only logs.
        PlayerPrefs.SetInt("sync_continue_clicked", 0);
      }
      else
        RYUtilities.LogText("Progress not sent");
    });
  }

  public void SaveLevelDataToServer()
  {
    if (!(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null || RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null))
      return;
    RYServerInterface.SharedInstance().CheckBestGame(resp =>
    {
      // The upload runs only when the check returns Failure; Success or any other status skips the
      // save.
      if (resp.m_status != Remy.eResponseStatus.Failure)
        return;
      PostUserProgressToServer();
    });
  }
}
