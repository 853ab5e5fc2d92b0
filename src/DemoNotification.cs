/*
 * Demo component that schedules and cancels Android local notifications through the shared plugin
 * singleton. It also shows the notification id that the plugin reports when the app returns to the
 * foreground. Awake fetches the singleton before OnEnable subscribes to its launch event, so the
 * field is already set when the handler is attached. The public methods take no parameters, so
 * they can be wired directly to UI buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoNotification : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every other method uses it without a null check.
    /// </summary>
    private NNAndroidLocalNotificationPlugin mLocalNotificationPlugin = null;

    [SerializeField]
    private Text mNotificationIdText;




    private void Awake()
    {
        mLocalNotificationPlugin = NNAndroidLocalNotificationPlugin.SharedInstance();
     
    }

    private void OnEnable()
    {
        // Removing before adding keeps a single subscription even if OnEnable runs again; removing
        // a handler that is not attached does nothing.
        mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
        mLocalNotificationPlugin.OnGameLaunchedByNotification += OnGameLaunchedByNotification;
    }

    private void OnDisable()
    {
        // Detaching here stops the singleton, which outlives this object across scene loads, from
        // calling into a disabled or destroyed component.
        mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
    }



    public void ScheduleDefaultNotification()
    {
       
        // Plain notification with id 1101 and a delay value of 5000; the optional image arguments
        // keep their null defaults.
        mLocalNotificationPlugin.ScheduleNotification("ic_small_icon",
                                                      "Title",
                                                      "Description",
                                                      "Ticker",
                                                      1101,
                                                      NNAndroidLocalNotificationPlugin.NotificationType.DefaultNotification,
                                                      5000L);
    }


    public void ScheduleCustomImageStyleNotification()
    {
 
        // Id 1102; fills the optional launcher icon and background image parameters, leaving the
        // large icon and big picture null.
        mLocalNotificationPlugin.ScheduleNotification("ic_small_icon",
                                                     "Title",
                                                     "Description",
                                                     "Ticker",
                                                     1102,
                                                     NNAndroidLocalNotificationPlugin.NotificationType.CustomImageStyleNotification,
                                                     5000L,
                                                     "ic_launcher",
                                                     "ic_notification_background");
    }


    public void ScheduleBannerStyleNotification()
    {
   
        // Id 1103; the two nulls skip the launcher icon and background image, so the last two
        // names land in the large icon and big picture parameters.
        mLocalNotificationPlugin.ScheduleNotification("ic_small_icon",
                                                     "Title",
                                                     "Description",
                                                     "Ticker",
                                                     1103,
                                                     NNAndroidLocalNotificationPlugin.NotificationType.BannerStyleNotification,
                                                     5000L,
                                                     null,
                                                     null,
                                                     "ic_notification_background",
                                                     "ic_notification_background");
    }

    public void CancelNotification()
    {
        // Cancels only the pending id 1101; notifications 1102 and 1103 are not affected by this
        // button.
        mLocalNotificationPlugin.CancelScheduledNotification(1101);
    }
 
    public void CancelAllNotification()
    {
        mLocalNotificationPlugin.CancelAllShownNotification();
    }


    /// <summary>
    /// Receives the id read from the launching intent, or -1 when the intent carried none; for
    /// example, a launch from notification 1102 shows that number in the label.
    /// </summary>
    public void OnGameLaunchedByNotification(int inNotificationID)
    {
        Debug.Log("NOTIFICATION ID THAT LAUNCHED THE GAME: " + inNotificationID);
        mNotificationIdText.text = "NOTIFICATION ID THAT LAUNCHED THE GAME: " + inNotificationID;
    }

}
