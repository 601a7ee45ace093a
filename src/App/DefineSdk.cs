/*
 * Collects SDK identifiers and ad unit IDs as compile-time constants, plus a store page URL built
 * at runtime.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	public class DefineSdk
	{
		public const string AppleId = "YOUR_APPLE_ID"; //アプリケーションコード
		public const int PartyTrackId = 0;
		public const string PartyTrackKey = "YOUR_PARTYTRACK_KEY";
		public const string AdstirId = "YOUR_ADSTIR_MEDIA_ID";
		public const string AdBanner = "YOUR_AD_BANNER_UNIT_ID";
		public const string AdRectangle = "YOUR_AD_RECTANGLE_UNIT_ID";
		public const string AdPopup = "YOUR_AD_POPUP_UNIT_ID";
		public const string AdInterstitial = "YOUR_AD_INTERSTITIAL_UNIT_ID";
		/// <summary>
		/// Built on each access from Application.identifier, so it follows the running app's
		/// identifier.
		/// </summary>
		public static string StoreUrl => string.Format("https://play.google.com/store/apps/details?id={0}", Application.identifier);
	}
}
