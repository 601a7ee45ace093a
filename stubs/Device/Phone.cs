// Stand-in for the phone's native side behind Plugins: it keeps the notification schedule, prints what the phone
// would show, and answers an alert with decide ("0") by a message to the named object on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
    public static class Phone
    {
        public static readonly SortedDictionary<int, (DateTime at, string title, string body)> Notifications = new SortedDictionary<int, (DateTime, string, string)>();
        public static float Density { get; set; } = 3f;
        public static float ScreenScale { get; set; } = 3f;

        static Phone()
        {
            PlayerLoop.Reset += () => Notifications.Clear();
        }

        public static void PermitNotification()
        {
            Player.Print("[phone] asks: allow notifications? (allowed)");
        }

        public static void Schedule(long unixMilliseconds, int id, string title, string body, int badge)
        {
            var at = DateTimeOffset.FromUnixTimeMilliseconds(unixMilliseconds).LocalDateTime;
            Notifications[id] = (at, title, body);
            Player.Print($"[phone] notification {id} at {at:yyyy-MM-dd HH:mm}: {title}: {body}");
        }

        public static void Cancel(int id)
        {
            if (Notifications.Remove(id)) Player.Print($"[phone] notification {id} cancelled");
        }

        public static void ShowReviewPage(string appId) => Player.Print($"[phone] store review page of app {appId}");

        public static void ShowAlert(string title, string message, string cancel, string decide, string objectName, string methodName)
        {
            Player.Print($"[phone] alert \"{title}\": {message} [{cancel}] [{decide}]");
            PlayerLoop.NextFrame(() =>
            {
                Player.Print($"[phone] alert answered: {decide}");
                GameObject.Find(objectName)?.SendMessage(methodName, "0");
            });
        }
    }
}
