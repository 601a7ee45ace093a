/*
 * Keeps one object alive across scenes to manage local notifications. Start cancels notification
 * 1. Going to the background schedules three notifications, numbered 1 to 3, at 8, 22 and 70 hours
 * from now, each with its own push text. Coming back cancels all three.
 */
using UnityEngine;
using UnityGame.App;

namespace UnityGame.Utility
{
    public class LocalNotificationController : MonoBehaviour
    {
        const int LocalNotificationNo = 1;
        const string Message = "";

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            Plugins.CancelLocalNotification(LocalNotificationNo);
        }

        public void OnApplicationPause(bool pause)
        {
            // The times are computed on every pause change, but only the pause branch uses their
            // values; the resume branch uses just the count.
            var times = new long[3] { Utility.UnixMilliseconds(System.DateTime.Now.AddHours(8)), Utility.UnixMilliseconds(System.DateTime.Now.AddHours(22)), Utility.UnixMilliseconds(System.DateTime.Now.AddHours(70)) };

            if (pause)
            {
                var texts = new string[3] { TextData.Push(TextData.TextPush.Text1), TextData.Push(TextData.TextPush.Text2), TextData.Push(TextData.TextPush.Text3) };

                for (int i = 0; i < times.Length; i++)
                {
                    // The notification number is offset by the index, giving ids 1, 2 and 3; the
                    // resume branch cancels these same ids.
                    Plugins.SendLocalNotification(times[i], LocalNotificationNo + i, Application.productName, texts[i], 0);
                }
            }
            else
            {
                for (int i = 0; i < times.Length; i++)
                {
                    Plugins.CancelLocalNotification(LocalNotificationNo + i);
                }
            }
        }
    }
}
