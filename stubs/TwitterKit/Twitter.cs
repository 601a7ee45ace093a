// Stand-in for Twitter Kit: logging in gives a local session; a composed tweet is printed as the phone would show it.
using System;
using UnityEngine;

namespace TwitterKit.Unity
{
    public class TwitterSession
    {
        public string userName { get; internal set; }
    }

    public class ApiError { }

    public class Twitter
    {
        static readonly Internal.ITwitter _Twitter = new Internal.StandInTwitter();

        public static void Init() => _Twitter.Init("", "");
        public static TwitterSession Session => _Twitter.Session();

        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            _Twitter.LogIn();
            // Reports success at once with no login screen, and failureCallback is never called,
            // unlike Twitter Kit.
            successCallback?.Invoke(_Twitter.Session());
        }

        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
            Action<string> successCallback, Action<ApiError> failureCallback, Action cancelCallback)
        {
            _Twitter.Compose(session, imageUri, text, hashtags);
            // Passes the tweet text to successCallback, where Twitter Kit passes the new tweet's
            // ID.
            successCallback?.Invoke(text);
        }
    }
}

namespace TwitterKit.Internal
{
    internal class StandInTwitter : ITwitter
    {
        Unity.TwitterSession _Session;

        public StandInTwitter() { PlayerLoop.Reset += () => _Session = null; }

        public void Init(string consumerKey, string consumerSecret) { }
        public void LogIn() { _Session = new Unity.TwitterSession { userName = "player" }; Player.Print("[Twitter] logged in as @player"); }
        public void LogOut() => _Session = null;
        public Unity.TwitterSession Session() => _Session;
        public void RequestEmail(Unity.TwitterSession session) { }

        public void Compose(Unity.TwitterSession session, string imageUri, string text, string[] hashtags)
        {
            Player.Print($"[Twitter] tweet by @{session?.userName}: {text}");
        }
    }
}
