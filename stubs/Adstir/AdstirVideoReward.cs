// Stand-in for the Adstir reward video SDK: a load answers on the next frame; a shown video is watched to the end unless a test asks for a cancel.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdstirVideoReward
{
    static readonly HashSet<int> _Loaded = new HashSet<int>();

    public static Action<int> OnLoad, OnFailToLoad, OnStart, OnComplete, OnCancel, OnClose;

    /// <summary>Stand-in setting: the viewer closes the next videos before the end.</summary>
    public static bool StandInCancel { get; set; }

    static AdstirVideoReward() { PlayerLoop.Reset += () => { _Loaded.Clear(); StandInCancel = false; }; }

    static string _MediaUserId;

    public static void SetMediaUserID(string mediaUserId) => _MediaUserId = mediaUserId;

    public static void Init(string mediaId, int[] spots) => Player.Print($"[Adstir] init media {mediaId} for user {_MediaUserId}, spots {string.Join(",", spots)}");

    public static void Load(int spot) => PlayerLoop.NextFrame(() => { _Loaded.Add(spot); OnLoad?.Invoke(spot); });

    public static void Show(int spot)
    {
        if (!_Loaded.Remove(spot)) return;
        Player.Print("[Adstir] reward video playing");
        Player.Shown["ad video"] = "ad: reward video playing";
        PlayerLoop.NextFrame(() =>
        {
            OnStart?.Invoke(spot);
            PlayerLoop.NextFrame(() =>
            {
                Player.Shown.Remove("ad video");
                if (StandInCancel) { Player.Print("[Adstir] video cancelled"); OnCancel?.Invoke(spot); }
                else { Player.Print("[Adstir] video watched"); OnComplete?.Invoke(spot); }
                OnClose?.Invoke(spot);
            });
        });
    }
}
