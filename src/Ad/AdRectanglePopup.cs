/*
 * Places a medium rectangle at a computed pixel offset instead of an anchored position. The offset
 * centres it horizontally and raises it by a space scaled from Offset. The static Show, Hide and
 * Load forward to the stored instance and do nothing before Awake has set it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityGame.Utility;

namespace UnityGame.Ad
{
	public class AdRectanglePopup : AdBase
	{
		private const int Offset = 400;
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
			return "YOUR_RECTANGLE_POPUP_AD_UNIT_ID";
		}

		protected override AdSize GetSize ()
		{
			return AdSize.MediumRectangle;
		}

		protected override bool IsOffset ()
		{
			return true;
		}

		protected override AdPosition GetPosition ()
		{
			return AdPosition.Center;
		}

		protected override int OffsetX ()
		{
			// With a native width of 360 this gives 180 - 150 = 30, which centres the
			// 300-unit-wide rectangle.
			return (AdUtility.GetNativeWidth () / 2) - (AdSize.MediumRectangle.Width / 2);
		}

		protected override int OffsetY ()
		{
			var density = AdUtility.GetDensity ();

			var space = 0;
			if (AdUtility.IsIphoneX ()) {
				space = AdUtility.ScalingWidth (Offset) + 102;
			} else {
				space = AdUtility.ScalingHeight (Offset);
			}

			// The screen-pixel difference is divided by density to get native units, and then the
			// rectangle height of 250 is subtracted to give the offset y.
			return (int)((UnityGame.Utility.Resolution.DefaultHeight - space) / density - AdSize.MediumRectangle.Height);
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

		public static void Load ()
		{
			if (_Instance == null) {
				return;
			}
			_Instance.LoadBase ();
		}

		protected override void CreateTexture ()
		{
			CreateTexture (AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height, (h) => {
				var space = 0;
				if (AdUtility.IsIphoneX ()) {
					space = AdUtility.ScalingWidth (Offset) + 102;
				} else {
					space = AdUtility.ScalingHeight (Offset);
				}
				return Screen.height - h - space;
			});
		}
	}
}
