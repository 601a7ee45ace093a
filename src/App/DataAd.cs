using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> 広告データ </summary>
	[CreateAssetMenu(menuName = "カイジ/CreateAdAsset")]
	public class DataAd : DataBase
	{
		/// <summary>
		/// ゲームオーバー時のポップアップ広告の表示間隔
		/// </summary>
		public int GameOverPopupAdInterval = 3;

		/// <summary>
		/// ゲームオーバー時のポップアップ広告の遅延秒数
		/// </summary>
		public float GameOverPopupAdDelaySec = 0.4f;

		/// <summary>
		/// リザルト時のインタースティシャル広告の表示間隔
		/// </summary>
		public int ResultInterstitialInterval = 7;
	}
}
