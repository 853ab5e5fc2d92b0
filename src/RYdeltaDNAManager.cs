/*
 * Keeps one random GUID per install in PlayerPrefs and reports it to the game server until a send
 * succeeds. SharedInstance builds the singleton and runs StartSession once, which loads or creates
 * the id and then tries the send. The sent flag and attempt count are also kept in PlayerPrefs, so
 * they carry over between launches.
 */
using System;
using Remy;
using UnityEngine;

/// <summary>
/// The deltaDNA user id of this install: made on first use and kept, and told once to the game server
/// so the server and attribution can name the player.
/// </summary>
public class RYdeltaDNAManager
{
    private const string kUserIdKey = "ddna_user_id";
    private const string kIdSentKey = "ddna_id_sent";
    private const string kSendAttemptKey = "ddna_id_send_attempt";
    private const string kFirstLaunchDateKey = "Analytics_FirstLaunchDate";

    private static RYdeltaDNAManager mGlobalRef;

    private string mUserId;
    private bool mIsSending;

    public static RYdeltaDNAManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYdeltaDNAManager();
            mGlobalRef.StartSession();
        }
        return mGlobalRef;
    }

    void StartSession()
    {
        mUserId = PlayerPrefs.GetString(kUserIdKey, string.Empty);
        if (string.IsNullOrEmpty(mUserId))
        {
            mUserId = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(kUserIdKey, mUserId);
        }
        SendUserIdToServer();
    }

    void SendUserIdToServer()
    {
        // Skips while a request is pending, once the server has accepted the id, or before a
        // first-launch date has been stored.
        if (mIsSending || PlayerPrefs.GetInt(kIdSentKey, 0) == 1 || string.IsNullOrEmpty(PlayerPrefs.GetString(kFirstLaunchDateKey, string.Empty)))
        {
            return;
        }
        mIsSending = true;
        // Counted and saved before the request goes out, so each try sends a number one higher,
        // for example 3 on the third try.
        int attempt = PlayerPrefs.GetInt(kSendAttemptKey, 0) + 1;
        PlayerPrefs.SetInt(kSendAttemptKey, attempt);
        RYServerInterface.SharedInstance().SendDDNAIDtoServer(mUserId, attempt, response =>
        {
            mIsSending = false;
            if (response != null && response.m_status == eResponseStatus.Success)
            {
                PlayerPrefs.SetInt(kIdSentKey, 1);
            }
        });
    }

    public string GetDDNAUserID()
    {
        return mUserId ?? string.Empty;
    }
}
