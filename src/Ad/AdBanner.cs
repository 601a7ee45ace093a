/*
 * Sets up a bottom-anchored standard banner on the shared base. The single instance is kept in a
 * static slot, and Show and Hide forward to it. Both calls do nothing until Awake has stored an
 * instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityGame.Utility;

namespace UnityGame.Ad
{
	public class AdBanner : AdBase
	{
		private static AdBase _Instance = null;

		protected override AdBase GetInstance ()
		{
			return _Instance;
		}

		protected override void SetInstance (AdBase instance)
		{
			_Instance = instance;
		}

		protected override string GetId ()
		{
			return "YOUR_BANNER_AD_UNIT_ID";
		}

		protected override AdSize GetSize ()
		{
			return AdSize.Banner;
		}

		protected override bool IsOffset ()
		{
			return false;
		}

		protected override AdPosition GetPosition ()
		{
			return AdPosition.Bottom;
		}

		protected override int OffsetX ()
		{
			return 0;
		}

		protected override int OffsetY ()
		{
			return 0;
		}

		public static void Show ()
		{
			if (_Instance == null) {
				return;
			}
			_Instance.ShowBase ();
		}

		public static void Hide ()
		{
			if (_Instance == null) {
				return;
			}
			_Instance.HideBase ();
		}

		protected override void CreateTexture ()
		{
			// The lambda maps a height h to a y position: with h = 50 on a 2000-pixel-tall screen
			// it gives 1950, or 1848 when IsIphoneX holds.
			CreateTexture (320, 50, (h) => {
				var space = 0;
				if (AdUtility.IsIphoneX ()) {
					space = 102;
				}
				return Screen.height - h - space;
			});
		}
	}
}
