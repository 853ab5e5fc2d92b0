/*
 * Wraps a Java notification object in a single MonoBehaviour that SharedInstance creates on first
 * request and keeps across scene loads. Each public method builds the Java bridge on first use by
 * fetching the current Unity activity and handing it to the Java object. It then forwards its
 * arguments by Java method name. When the app resumes, the launching intent is read for a
 * "notification_id" extra, and subscribers of OnGameLaunchedByNotification receive that value as
 * an int. Callers need only SharedInstance and an event subscription, because no explicit setup
 * call exists.
 */
using System;
using UnityEngine;

namespace ZaldaLia.AndroidLocalNotification
{
    public class AndroidLocalNotificationPlugin: MonoBehaviour
    {
        /// <summary>
        /// Sent to Java as its underlying int: DefaultNotification 0, CustomImageStyleNotification
        /// 1, BannerStyleNotification 2. Reordering the members changes the values the Java side
        /// receives.
        /// </summary>
        public enum NotificationType
        {
            DefaultNotification,
            CustomImageStyleNotification,
            BannerStyleNotification,
        }

        private static AndroidLocalNotificationPlugin mGlobalRef = null;

        private AndroidJavaClass        mUnityPlayerClass;
        private AndroidJavaObject       mCurrentActivity;
        private AndroidJavaClass        mUnityPluginClass;
        /// <summary>
        /// Stays null until InitializeLocalNotificationPlugin runs; every public method and the
        /// intent check test it to trigger lazy setup.
        /// </summary>
        private AndroidJavaObject       mNotificationActivityObject;
        
        /// <summary>
        /// Raised with the launching notification's id, and only when the id extra is present and
        /// non-empty.
        /// </summary>
        public event Action <int> OnGameLaunchedByNotification;

        /// <summary>
        /// Unity passes false on resume; only then is the intent checked, so pausing does nothing.
        /// </summary>
        void OnApplicationPause (bool pauseStatus)
        {
            if (pauseStatus) { return; }
            CheckIntentThatLauchedTheApp ();
        }

        public static AndroidLocalNotificationPlugin SharedInstance ()
        {
            if (mGlobalRef == null)
            {
                GameObject tGlobalRefObject = new GameObject ("AndroidLocalNotificationPlugin");
                mGlobalRef = tGlobalRefObject.AddComponent <AndroidLocalNotificationPlugin> ();
                // Keeps the host object, and with it the event subscriptions, alive across scene
                // changes.
                DontDestroyOnLoad (tGlobalRefObject);
            }
            return mGlobalRef;
        }

        private void InitializeLocalNotificationPlugin ()
        {
            mUnityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            // Reads UnityPlayer's static currentActivity, which the Java object receives through
            // setCurrentActivity and which the intent check later queries.
            mCurrentActivity = mUnityPlayerClass.GetStatic <AndroidJavaObject> ("currentActivity");

            mNotificationActivityObject = new AndroidJavaObject ("zaldalia.localnotification.src.LocalNotificationActivity");
            mNotificationActivityObject.Call ("setCurrentActivity", mCurrentActivity);
        }

        public void ScheduleNotification (string inSmallIconName,
                                          string inNotificationTitle,
                                          string inNotificationContext,
                                          string inNotificationTicker,
                                          int inNotificationID,
                                          NotificationType inNotificationType,
                                          long inDelay,
                                          string inLauncherIconName = null,
                                          string inBackgroundImageName = null,
                                          string inLargeIconName = null,
                                          string inBigPictureImage = null,
                                          int inBackgroundColor = 0)
        {
            // Optional arguments are forwarded even when they are null or 0, so the Java call
            // always gets twelve arguments in this fixed order.
            if (mNotificationActivityObject == null) { InitializeLocalNotificationPlugin (); }

            mNotificationActivityObject.Call ("ScheduleNotification",
                                              inSmallIconName,
                                              inNotificationTitle,
                                              inNotificationContext,
                                              inNotificationTicker,
                                              inNotificationID,
                                              (int) inNotificationType,
                                              inDelay,
                                              inLauncherIconName,
                                              inBackgroundImageName,
                                              inLargeIconName,
                                              inBigPictureImage,
                                              inBackgroundColor);
        }

        public void CancelShownNotification (int inNotificationID)
        {
            if (mNotificationActivityObject == null) { InitializeLocalNotificationPlugin (); }
            mNotificationActivityObject.Call ("CancelShownNotification", inNotificationID);
        }

        public void CancelScheduledNotification (int inNotificationID)
        {
            if (mNotificationActivityObject == null) { InitializeLocalNotificationPlugin (); }
            mNotificationActivityObject.Call ("CancelScheduledNotification", inNotificationID);
        }

        public void CancelAllShownNotification ()
        {
            if (mNotificationActivityObject == null) { InitializeLocalNotificationPlugin (); }
            mNotificationActivityObject.Call ("CancelAllShownNotification");
        }

        private void CheckIntentThatLauchedTheApp ()
        {
            if (mNotificationActivityObject == null) { InitializeLocalNotificationPlugin (); }

            // This field is set together with the activity during initialization, so the check
            // guards the later use of mCurrentActivity.
            if (mUnityPlayerClass != null)
            {
                AndroidJavaObject tIntentObject = mCurrentActivity.Call <AndroidJavaObject> ("getIntent");

                if (tIntentObject != null)
                {
                    // For example, an extra of "1101" becomes 1101. A missing or empty extra
                    // raises nothing, and a non-numeric one makes Convert.ToInt32 throw.
                    string tNotificationID = tIntentObject.Call <string> ("getStringExtra", "notification_id");

                    if (!string.IsNullOrEmpty (tNotificationID))
                    {
                        int tShownNotificationID = Convert.ToInt32 (tNotificationID);

                        // Skips the call when no handler is subscribed, because invoking a null
                        // event would throw.
                        if (OnGameLaunchedByNotification != null)
                        {
                            OnGameLaunchedByNotification (tShownNotificationID);
                        }
                    }
                }
            }
        }
    }
}
