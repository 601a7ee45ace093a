// Stand-in for the phone's native side behind Plugins: it keeps the notification schedule, prints what the phone
// would show, and answers an alert (decide by default) by a message to the named object on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
    public static class Phone
    {
        public static readonly SortedDictionary<int, (DateTime at, string title, string body)> Notifications = new SortedDictionary<int, (DateTime, string, string)>();
        public static OSNotificationPermission Permission { get; private set; }
        public static float Density { get; set; } = 3f;
        public static float ScreenScale { get; set; } = 3f;
        /// <summary>The stand-in user's answer to alerts: "0" decide, "1" cancel.</summary>
        public static string AlertAnswer { get; set; } = "0";

        static Phone()
        {
            PlayerLoop.Reset += () => { Notifications.Clear(); Permission = OSNotificationPermission.NotDetermined; AlertAnswer = "0"; };
        }

        public static void PermitNotification()
        {
            Player.Print("[phone] asks: allow notifications? (allowed)");
            Permission = OSNotificationPermission.Authorized;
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
            var answer = AlertAnswer;
            PlayerLoop.NextFrame(() =>
            {
                Player.Print($"[phone] alert answered: {(answer == "0" ? decide : cancel)}");
                GameObject.Find(objectName)?.SendMessage(methodName, answer);
            });
        }
    }
}
