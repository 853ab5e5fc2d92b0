using UnityEngine;

/// <summary>
/// The player's Google Play Games account (the game server knows it as gpgs_id). This build has no Play Games service,
/// so signing in fails and the player stays signed out.
/// </summary>
public class RYGameCenterManager
{
    #region VARIABLES

    private static RYGameCenterManager mGlobalRef;

    private bool mIsLoggedIn;
    private string mPlayerId;

    #endregion

    public static RYGameCenterManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYGameCenterManager();
        }
        return mGlobalRef;
    }

    public bool IsGameCenterLoggedIn()
    {
        return mIsLoggedIn;
    }

    /// <summary>
    /// The signed-in player's id, null while signed out.
    /// </summary>
    public string GetGameCenterId()
    {
        return mIsLoggedIn ? mPlayerId : null;
    }

    public void ShowAchievementUI()
    {
        if (!mIsLoggedIn)
        {
            SignIn();
        }
        if (mIsLoggedIn)
        {
            Debug.Log("RYGameCenterManager : achievements of " + mPlayerId);
        }
    }

    void SignIn()
    {
        mIsLoggedIn = false;
        mPlayerId = null;
        Debug.Log("RYGameCenterManager : sign-in failed, no Play Games service on this device");
    }
}
