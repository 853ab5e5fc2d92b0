/*
 * Drives the notification plugin from UI actions. Awake fetches the shared plugin, and OnEnable
 * and OnDisable attach and detach the launch handler. The public methods schedule one notification
 * of each style or cancel shown ones. Each style has its own id (1101, 1102, 1103), and the
 * handler writes the launching id to a Text assigned in the inspector.
 */
using ZaldaLia.AndroidLocalNotification;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZaldaLia.AndroidLocalNotification
{
    public class DemoNotification : MonoBehaviour
    {
        private AndroidLocalNotificationPlugin mLocalNotificationPlugin;

        [SerializeField] private Text mNotificationIdText;

        /// <summary>
        /// Runs before OnEnable, so the plugin reference exists when the handler is first attached.
        /// </summary>
        private void Awake ()
        {
            mLocalNotificationPlugin = AndroidLocalNotificationPlugin.SharedInstance ();
        }

        void OnEnable ()
        {
            // Removing first does nothing when there is no subscription, and it prevents a second
            // subscription that would run the handler twice per launch.
            mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
            mLocalNotificationPlugin.OnGameLaunchedByNotification += OnGameLaunchedByNotification;
        }

        void OnDisable ()
        {
            // Detaching stops the persistent plugin from calling into this component after it is
            // disabled.
            mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
        }

        /// <summary>
        /// Passes only the seven required arguments, so the image names stay null and the
        /// background colour stays 0. Its delay is 2000, against 5000 for the other styles.
        /// </summary>
        public void ScheduleDefaultNotification ()
        {
            mLocalNotificationPlugin.ScheduleNotification ("ic_small_icon",
                                                           "Title",
                                                           "Description",
                                                           "Ticker",
                                                           1101,
                                                           AndroidLocalNotificationPlugin.NotificationType.DefaultNotification,
                                                           2000);
        }

        /// <summary>
        /// Named arguments skip the optional parameters before them and supply only the launcher
        /// icon and background image.
        /// </summary>
        public void ScheduleCustomImageStyleNotification ()
        {
            mLocalNotificationPlugin.ScheduleNotification ("ic_small_icon",
                                                           "Title",
                                                           "Description",
                                                           "Ticker",
                                                           1102,
                                                           AndroidLocalNotificationPlugin.NotificationType.CustomImageStyleNotification,
                                                           5000,
                                                           inLauncherIconName: "ic_launcher",
                                                           inBackgroundImageName: "ic_notification_background");
        }

        /// <summary>
        /// Supplies the large icon and big picture names and leaves the launcher and background
        /// images null.
        /// </summary>
        public void ScheduleBannerStyleNotification ()
        {
            mLocalNotificationPlugin.ScheduleNotification ("ic_small_icon",
                                                           "Title",
                                                           "Description",
                                                           "Ticker",
                                                           1103,
                                                           AndroidLocalNotificationPlugin.NotificationType.BannerStyleNotification,
                                                           5000,
                                                           inLargeIconName: "ic_launcher",
                                                           inBigPictureImage: "ic_banner_image");
        }

        /// <summary>
        /// Cancels only id 1101, the default notification, through the shown-notification call.
        /// </summary>
        public void CancelNotification ()
        {
            mLocalNotificationPlugin.CancelShownNotification (1101);
        }

        public void CancelAllNotification ()
        {
            mLocalNotificationPlugin.CancelAllShownNotification ();
        }

        /// <summary>
        /// Called by the plugin after a resume with the id parsed from the launching intent, and
        /// shows it both in the log and on screen.
        /// </summary>
        public void OnGameLaunchedByNotification (int inNotificationID)
        {
            Debug.Log ("NOTIFICATION ID THAT LAUNCHED THE GAME: " + inNotificationID);
            mNotificationIdText.text = "NOTIFICATION ID THAT LAUNCHED THE GAME: " + inNotificationID;
        }
    }
}
