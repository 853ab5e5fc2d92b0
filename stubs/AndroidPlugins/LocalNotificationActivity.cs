// Stand-in for the game's Java plugin zaldalia.localnotification.src.LocalNotificationActivity: keeps a list of the scheduled local notifications instead of posting them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AndroidPlugins
{
    [AndroidJavaClassName("zaldalia.localnotification.src.LocalNotificationActivity")]
    public class LocalNotificationActivity
    {
        public sealed class Notification
        {
            public int Id { get; internal set; }
            public string Title { get; internal set; }
            public string Body { get; internal set; }
            public DateTime FireTime { get; internal set; }
            public bool Cancelled { get; internal set; }
            public override string ToString() => $"#{Id} {FireTime:yyyy-MM-dd HH:mm:ss}{(Cancelled ? " (cancelled)" : "")} \"{Title}\": {Body}";
        }

        static readonly List<Notification> notifications = new List<Notification>();
        static LocalNotificationActivity() { SdkStandIns.Later.OnReset(notifications.Clear); }

        public static IReadOnlyList<Notification> All => notifications;

        public void setCurrentActivity(object activity) { }

        public void ScheduleNotification(string smallIcon, string title, string body, string ticker, int id, int type, long delayMilliseconds,
            string launcherIcon, string backgroundImage, string largeIcon, string bigPicture, int backgroundColor)
        {
            foreach (var n in notifications.Where(n => n.Id == id && !n.Cancelled && n.FireTime > DateTime.Now)) n.Cancelled = true;
            notifications.Add(new Notification { Id = id, Title = title, Body = body, FireTime = DateTime.Now.AddMilliseconds(delayMilliseconds) });
        }

        public void CancelScheduledNotification(int id)
        {
            foreach (var n in notifications.Where(n => n.Id == id && n.FireTime > DateTime.Now)) n.Cancelled = true;
        }

        public void CancelShownNotification(int id)
        {
            foreach (var n in notifications.Where(n => n.Id == id && n.FireTime <= DateTime.Now)) n.Cancelled = true;
        }

        public void CancelAllShownNotification()
        {
            foreach (var n in notifications.Where(n => n.FireTime <= DateTime.Now)) n.Cancelled = true;
        }
    }
}
