using UnityEngine;

/// <summary>
/// Whether the player lets the game notify them (the setting RYLocalNotificationManager schedules by).
/// </summary>
public class RYPushNotificationManager
{
    private const string kNotificationsEnabledKey = "isEnableNotification";

    public static bool isNotificationsEnabled()
    {
        return PlayerPrefs.GetInt(kNotificationsEnabledKey, 1) == 1;
    }
}
