/*
 * Manages one banner view per subclass. Each subclass supplies the ad unit id, the size, either an
 * anchored position or a pixel offset, and its own static instance slot. Awake keeps the first
 * component of each subclass and keeps its GameObject across scene loads. Setup runs once, from
 * Start or from the first ShowBase, and builds the view, starts a load and hides it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.Ad
{
	public abstract class AdBase : MonoBehaviour
	{
		private BannerView
			_BannerView;
		private AdRequest
			_Request;

		private int
			_ErrorCount;

		private bool
			_IsSetup;

		protected bool
			_IsShow;

		protected abstract AdBase GetInstance();

		protected abstract void SetInstance(AdBase instance);

		protected abstract string GetId();

		protected abstract AdSize GetSize();

		protected abstract bool IsOffset();

		protected abstract AdPosition GetPosition();

		protected abstract int OffsetX();

		protected abstract int OffsetY();

		protected abstract void CreateTexture();

		private void Awake()
		{
			if (GetInstance () == null) {
				SetInstance (this);
				DontDestroyOnLoad (this.gameObject);
			} else {
				// A duplicate component of the same subclass removes only itself, not its
				// GameObject.
				Destroy (this);
			}
		}

		private void Start () 
		{
			Setup ();
		}

		private void Update () 
		{
		}

		#region Private

		private void Setup()
		{
			if (_IsSetup) {
				return;
			}
			_IsSetup = true;

			if (IsOffset ()) {
				_BannerView = new BannerView (GetId (), GetSize (), OffsetX (), OffsetY ());
			} else {
				_BannerView = new BannerView (GetId (), GetSize (), GetPosition ());
			}

			_Request = new AdRequest.Builder ().Build ();

			// ShowBase resets _ErrorCount, so after each show the view gets four reloads; the
			// fifth failure in a row hides it.
			_BannerView.OnAdFailedToLoad += (sender, args) => {
				_ErrorCount++;
				if(_ErrorCount < 5){
					_BannerView.LoadAd (_Request);
				} else {
					_BannerView.Hide ();
				}
			};

			_BannerView.LoadAd (_Request);
			// Hiding right after the load keeps the ad off screen until ShowBase.
			_BannerView.Hide ();
			_IsShow = false;

			CreateTexture ();
		}

		#endregion

		public void ShowBase()
		{
			Setup ();

			_ErrorCount = 0;
			_IsShow = true;

			if (_BannerView == null) {
				return;
			}
			_BannerView.Show ();
		}

		public void HideBase()
		{
			_IsShow = false;

			if (_BannerView == null) {
				return;
			}
			_BannerView.Hide ();

			if (_BannerView == null) {
				return;
			}
			// Every hide also starts a new load with the same request.
			_BannerView.LoadAd (_Request);
		}

		public void LoadBase()
		{
			if (_BannerView == null) {
				return;
			}
			_BannerView.LoadAd (_Request);
		}

		protected void CreateTexture(int width, int height, System.Func<int, int> offset = null)
		{
		}

		private void CreateTexture(int x, int y, int width, int height)
		{
		}

		public void OnGUI()
		{
		}
	}
}
