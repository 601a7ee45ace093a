using System;
using System.Linq;
using UnityEngine;
using UnityGame.Ad;
using UnityGame.App;
using UnityGame.Core;
using UnityGame.Utility;
using static UnityGame.Scenes.SceneKit;

namespace UnityGame.Scenes
{
	/// <summary>
	/// シーン0 Init: 起動処理と、シーンをまたいで残るもの
	/// </summary>
	public static class InitScene
	{
		public static void Build()
		{
			Node("Init", null, typeof(Init));
			Managers();
		}

		/// <summary>
		/// The objects kept across scenes: save, sound, fade, notifications and ads. A scene started
		/// on its own builds them too.
		/// </summary>
		public static void Managers()
		{
			Node("SaveManager", null, typeof(SaveManager));

			var bgm = Enum.GetNames(typeof(SoundManager.Bgm)).Select(n => Clip(n, 60)).ToList();
			var se = Enum.GetNames(typeof(SoundManager.Se)).Select(n => Clip(n, 1)).ToList();
			Node("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>()
				.Set("_Bgm", bgm)
				.Set("_Se", se);

			Node("FadeManager", null, typeof(FadeManager));
			Node("LocalNotificationController", null, typeof(LocalNotificationController));
			Node("Ad", null, typeof(AdBanner), typeof(AdRectangle), typeof(AdRectanglePopup), typeof(AdInterstitial), typeof(AdVideoAdstire));
		}
	}
}
