// Stand-in for Unity Mobile Notifications (Unity.Notifications.Android): channels and scheduled notifications kept in static lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance { None = 0, Low = 2, Default = 3, High = 4 }

    public class AndroidNotificationChannel
    {
        public string Id, Name, Description;
        public Importance Importance;
        public AndroidNotificationChannel() { }
        public AndroidNotificationChannel(string id, string name, string description, Importance importance) { Id = id; Name = name; Description = description; Importance = importance; }
    }

    public struct AndroidNotification
    {
        public string Title, Text, SmallIcon, LargeIcon, IntentData;
        public DateTime FireTime;
        public AndroidNotification(string title, string text, DateTime fireTime) : this() { Title = title; Text = text; FireTime = fireTime; }
    }

    public static class AndroidNotificationCenter
    {
        public static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();
        public static readonly Dictionary<int, (string channel, AndroidNotification notification)> Scheduled = new Dictionary<int, (string, AndroidNotification)>();
        public static readonly List<int> Cancelled = new List<int>();
        static int nextId = 1;

        static AndroidNotificationCenter() { EngineLoop.OnReset += () => { Channels.Clear(); Scheduled.Clear(); Cancelled.Clear(); nextId = 1; }; }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => Channels[channel.Id] = channel;
        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            Scheduled[nextId] = (channelId, notification);
            return nextId++;
        }
        public static void CancelNotification(int id) { if (Scheduled.Remove(id)) Cancelled.Add(id); }
        public static void CancelAllNotifications() { Cancelled.AddRange(Scheduled.Keys); Scheduled.Clear(); }
    }
}
