using UnityEngine;
using GoogleMobileAds.Api;

namespace UnityGame.Ad
{
	/// <summary>
	/// Full-screen ad that is kept loaded and reloaded after each close.
	/// </summary>
	public class AdInterstitial : MonoBehaviour
	{
		private static AdInterstitial _Instance = null;

		private InterstitialAd
			_Interstitial;

		private void Awake()
		{
			if (_Instance == null) {
				_Instance = this;
				DontDestroyOnLoad (this.gameObject);
			} else {
				Destroy (this);
			}
		}

		private void Start () 
		{
			LoadRequest ();
		}

		private void Update () 
		{
		}

		private void LoadRequest()
		{
			_Interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");

			var request = new AdRequest.Builder().Build();
			_Interstitial.LoadAd(request);

			// After close the used ad is destroyed and a new one is created and loaded, so each
			// show uses a fresh ad.
			_Interstitial.OnAdClosed += (sender, args) => {
				_Interstitial.Destroy();
				LoadRequest();
			};
		}

		public static void Show()
		{
			if (_Instance == null) {
				return;
			}
			if (_Instance._Interstitial != null && _Instance._Interstitial.IsLoaded ()) {
				_Instance._Interstitial.Show ();
			} else {
				// If the ad is not ready, this call drops it, starts a new load and shows nothing; a
				// later Show is needed.
				_Instance._Interstitial?.Destroy ();
				_Instance.LoadRequest ();
			}
		}
	}
}
