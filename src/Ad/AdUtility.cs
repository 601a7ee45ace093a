/*
 * Layout helpers for ads. They scale design sizes from a 1080 by 1920 reference to the current
 * screen, convert pixels to native units using a cached density, and recognise screens by their
 * pixel size.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityGame.Core;

namespace UnityGame.Ad
{
	public class AdUtility
	{
		#region Refresh

		/// <summary>
		/// Each value is read from Plugins on first use and reused after that.
		/// </summary>
		private static float? _Density;
		private static float? _ScreenScale;

		#endregion

		public const float SafeAreaMarginHeader = 132f;
		public const float SafeAreaMarginFooter = 102f;

		public static int ScalingWidth(int w)
		{
			// On a 540-wide screen the scale is 0.5, so ScalingWidth(400) returns 200; the cast
			// drops any fraction.
			float scale = Screen.width / 1080f;
			return (int)(scale * w);
		}

		public static int ScalingHeight(int h)
		{
			float scale = Screen.height / 1920f;
			return (int)(scale * h);
		}

		public static int GetNativeWidth()
		{
			return (int)(Screen.width / GetDensity ());
		}

		public static int GetNativeHeight()
		{
			return (int)(Screen.height / GetDensity ());
		}

		public static float GetDensity()
		{
			if (!_Density.HasValue) {
				_Density = Plugins.GetDensity ();
			}
			return _Density.Value;
		}

		public static float GetScreenScale()
		{
			if (!_ScreenScale.HasValue) {
				_ScreenScale = Plugins.GetScreenScale ();
			}
			return _ScreenScale.Value;
		}

		public static bool IsIphone5()
		{
			return Screen.width == 640 && Screen.height == 1136;
		}

		public static bool IsIphone4()
		{
			return Screen.width == 640 && Screen.height == 960;
		}

		public static bool IsIphoneX()
		{
			// True for any screen at least twice as tall as it is wide.
			return ((float)Screen.width / Screen.height) <= 0.5f;
		}
	}
}
