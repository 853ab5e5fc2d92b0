/*
 * Singleton bridge from Unity to an Android Java class that schedules, cancels and reports local
 * notifications. SharedInstance creates one persistent GameObject holding this component. The
 * first call that finds the Java object null creates it, after fetching the current Unity activity
 * and handing that activity to it. Schedule and cancel calls forward their arguments by Java
 * method name. On each return to the foreground, the component reads a notification_id extra from
 * the activity's intent, raises OnGameLaunchedByNotification with it, and then overwrites the
 * extra.
 */
using UnityEngine;
using System;

public class NNAndroidLocalNotificationPlugin : MonoBehaviour
{

    /// <summary>
    /// Also acts as the marker that initialization ran; CheckIntentThatLauchedTheApp tests it
    /// before reading the intent.
    /// </summary>
    AndroidJavaClass   mUnityPlayerClass               = null;
    AndroidJavaObject  mCurrentActivity                = null;
    AndroidJavaClass   mUnityPluginClass               = null;
    /// <summary>
    /// Java object that does the notification work; it stays null until the first call that needs
    /// it.
    /// </summary>
    AndroidJavaObject  mNotificationActivityObject     = null;
    /// <summary>
    /// Backing reference for SharedInstance; it stays valid across scene loads because its
    /// GameObject is never destroyed on load.
    /// </summary>
    static NNAndroidLocalNotificationPlugin mGlobalRef = null;




    /// <summary>
    /// Raised on each resume with the launching notification id, or with -1 when no id string is
    /// present.
    /// </summary>
    public event Action<int> OnGameLaunchedByNotification;


    void OnApplicationPause(bool pauseStatus)
    {
        // Only the return to the foreground (false) triggers reading the intent.
        if (pauseStatus == true) {

            //Application going background
         
        } else {

            //Application back to foreground
       
            CheckIntentThatLauchedTheApp();
        }
    }

    public static NNAndroidLocalNotificationPlugin SharedInstance()
    {
        if (mGlobalRef == null)
        {
            var lGameObj = new GameObject("NNAndroidLocalNotificationPlugin");
            mGlobalRef = lGameObj.AddComponent<NNAndroidLocalNotificationPlugin>();
            // Keeps the object alive across scene loads, so the event subscriptions and the Java
            // object persist.
            DontDestroyOnLoad(lGameObj);
        }
        return mGlobalRef;
    }

  

    void InitializeLocalNotificationPlugin()
    {
        mUnityPlayerClass           =  new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is captured once here; later intent reads go through this stored reference.
        mCurrentActivity            =  mUnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
  
        mNotificationActivityObject = new AndroidJavaObject("zaldalia.localnotification.src.LocalNotificationActivity");
        mNotificationActivityObject.Call("setCurrentActivity", mCurrentActivity);

    }

    public void ScheduleNotification(string inSmallIconName,
                                    string inNotificationTitle,
                                    string inNotificationContext,
                                    string inNotificationTicker,
                                    int    inNotificationID,
                                    NotificationType inNotificationType,
                                    long inDelay,
                                    string inLauncherIconName    = null,
                                    string inBackgroundImageName = null,
                                    string inLargeIconName       = null,
                                    string inBigPictureImage     = null,
                                    int inBackgroundColor        = 0x00000000 // transparent
    )
    {
        // Each public call repeats this lazy initialization, so callers need no separate setup
        // step.
        if (mNotificationActivityObject == null)
        {
            InitializeLocalNotificationPlugin();
        }

        mNotificationActivityObject.Call("ScheduleNotification",
                                          inSmallIconName,
                                          inNotificationTitle,
                                          inNotificationContext,
                                          inNotificationTicker,
                                          inNotificationID,
                                          (int)inNotificationType,
                                          inDelay,
                                          inLauncherIconName,
                                          inBackgroundImageName,
                                          inLargeIconName,
                                          inBigPictureImage,
                                          inBackgroundColor);

    }

    public void CancelShownNotification(int inNotificationID)
    {
        if (mNotificationActivityObject == null)
        {
            InitializeLocalNotificationPlugin();
        }

        mNotificationActivityObject.Call("CancelShownNotification", inNotificationID);

    }

    public void CancelScheduledNotification(int inNotificationID)
    {
        if (mNotificationActivityObject == null)
        {
            InitializeLocalNotificationPlugin();
        }

        mNotificationActivityObject.Call("CancelScheduledNotification", inNotificationID);

    }

    public void CancelAllShownNotification()
    {
        if (mNotificationActivityObject == null)
        {
            InitializeLocalNotificationPlugin();
        }

        mNotificationActivityObject.Call("CancelAllShownNotification");

    }





    private void CheckIntentThatLauchedTheApp()
    {
        if (mNotificationActivityObject == null)
        {
            InitializeLocalNotificationPlugin();
        }

        if (mUnityPlayerClass != null)
        {
            AndroidJavaObject lIntent = mCurrentActivity.Call<AndroidJavaObject>("getIntent");

            if (lIntent != null)
            {
                // Reads the id as a string extra; null or empty means the intent carries no string
                // id.
                String lStatus = lIntent.Call<String>("getStringExtra", "notification_id");
                
                int lNotificationID = -1;
                if (!String.IsNullOrEmpty(lStatus))
                {
                    // For example, the extra "1102" becomes 1102; a non-numeric string makes
                    // Convert.ToInt32 throw a FormatException.
                    lNotificationID = Convert.ToInt32(lStatus);

                    if (OnGameLaunchedByNotification != null)
                    {
                        OnGameLaunchedByNotification(lNotificationID);
                    } else
                    {
                        Debug.Log("EVENT IS NULLLLLLLL");
                    }
                   
                    // The reset runs only after the handlers have seen the id.
                    ResetNotificationID();

                } else
                {
                    // Even without an id, subscribers still get a call, with -1.
                    if (OnGameLaunchedByNotification != null)
                    {
                        OnGameLaunchedByNotification(lNotificationID);
                    }
                }
            } else
            {

                Debug.Log("NULL intent");
            }
        } else
        {
            Debug.Log("NULL context");
        }
    }



    private void ResetNotificationID()
    {
        //reset notification ID, so that we don't get this again as the Intent data
        if (mCurrentActivity != null)
        {
            AndroidJavaObject lIntent = mCurrentActivity.Call<AndroidJavaObject>("getIntent");

            if (lIntent != null)
            {
                // Stores -1 as an int extra; getStringExtra does not return a non-string extra as
                // a string, so the next resume takes the empty branch and reports -1.
                lIntent.Call<AndroidJavaObject>("putExtra", "notification_id", -1);
                Debug.Log("RESET NOTIFIACTION_ID  ");
            }
            else
            {
                Debug.Log("INTENT IS NULL TO RESET NOTIFIACTION_ID  ");
            }
        }
    }





    /// <summary>
    /// Passed to Java as plain ints by ScheduleNotification.
    /// </summary>
    public enum NotificationType
    {
        DefaultNotification      = 0,
        CustomImageStyleNotification = 1,
        BannerStyleNotification = 2
    }
}
