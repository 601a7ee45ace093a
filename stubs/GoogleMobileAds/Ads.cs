// Stand-in for the Google Mobile Ads SDK: loads succeed unless a test asks them to fail; what is shown goes on the screen.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom, Center }

    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }

    /// <summary>Stand-in settings: the ad unit whose loads fail (a test sets it).</summary>
    public static class AdStandIn
    {
        public static string FailingUnit { get; set; }
        static AdStandIn() { PlayerLoop.Reset += () => FailingUnit = null; }

        /// <summary>Answers a load on the next frame.</summary>
        internal static void Load(string unit, Action loaded, Action<AdFailedToLoadEventArgs> failed) =>
            PlayerLoop.NextFrame(() =>
            {
                if (unit == FailingUnit)
                {
                    Player.Print($"[ads] {unit}: load failed");
                    failed(new AdFailedToLoadEventArgs());
                }
                else loaded();
            });
    }

    public class BannerView
    {
        readonly string _Id, _Place;
        bool _Loaded, _Shown;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { _Id = adUnitId; _Place = $"{adSize.Width}x{adSize.Height} at {position}"; }
        public BannerView(string adUnitId, AdSize adSize, int x, int y) { _Id = adUnitId; _Place = $"{adSize.Width}x{adSize.Height} at ({x}, {y})"; }

        /// <summary>
        /// The Google Mobile Ads SDK shows a loaded banner unless Hide was called, but this stub
        /// shows it only once both Show and a successful load have happened, in either order.
        /// </summary>
        public void LoadAd(AdRequest request) =>
            AdStandIn.Load(_Id, () => { _Loaded = true; Refresh(); }, args => OnAdFailedToLoad?.Invoke(this, args));

        public void Show() { _Shown = true; Refresh(); }
        public void Hide() { _Shown = false; Refresh(); }

        void Refresh()
        {
            var key = "ad " + _Id;
            if (_Shown && _Loaded) Player.Shown[key] = $"ad: {_Id} {_Place}"; else Player.Shown.Remove(key);
        }
    }

    /// <summary>Full-screen ad; the stand-in user closes it on the next frame.</summary>
    public class InterstitialAd
    {
        readonly string _Id;
        bool _Loaded, _Destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { _Id = adUnitId; }

        /// <summary>
        /// A failed load is dropped here, and the stub has no failure event, whereas the SDK's
        /// interstitial reports it through OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request) =>
            AdStandIn.Load(_Id, () => { if (!_Destroyed) _Loaded = true; }, _ => { });

        public bool IsLoaded() => _Loaded && !_Destroyed;

        public void Show()
        {
            if (!IsLoaded()) return;
            _Loaded = false;
            Player.Print($"[ads] interstitial {_Id} shown");
            Player.Shown["ad " + _Id] = $"ad: {_Id} full screen";
            PlayerLoop.NextFrame(() =>
            {
                Player.Shown.Remove("ad " + _Id);
                Player.Print($"[ads] interstitial {_Id} closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() => _Destroyed = true;
    }
}
