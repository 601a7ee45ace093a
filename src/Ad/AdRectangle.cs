/*
 * Sets up a medium rectangle anchored at the bottom, with the same static slot and forwarding as
 * the banner. Show and Hide return at once on a 640 by 960 screen, so on such a screen these calls
 * never display the rectangle.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace UnityGame.Ad
{
	public class AdRectangle : AdBase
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
			return "YOUR_RECTANGLE_AD_UNIT_ID";
		}

		protected override AdSize GetSize ()
		{
			return AdSize.MediumRectangle;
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
			if (AdUtility.IsIphone4 ()) {
				return;
			}
			if (_Instance == null) {
				return;
			}
			_Instance.ShowBase ();
		}

		public static void Hide ()
		{
			if (AdUtility.IsIphone4 ()) {
				return;
			}
			if (_Instance == null) {
				return;
			}
			_Instance.HideBase ();
		}

		protected override void CreateTexture ()
		{
			// The lambda places the rectangle h pixels above the bottom edge, or 102 pixels higher
			// when IsIphoneX holds.
			CreateTexture (AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height, (h) => {
				var space = 0;
				if (AdUtility.IsIphoneX ()) {
					space = 102;
				}
				return Screen.height - h - space;
			});
		}
	}
}
