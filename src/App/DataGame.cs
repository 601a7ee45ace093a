using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> ゲーム用データ </summary>
	[CreateAssetMenu(menuName = "カイジ/CreateGameAsset")]
	public class DataGame : DataBase
	{
		/// <summary> リワード獲得時の所持金の比率 </summary>
		public float RewardMoneyRatio;

		/// <summary> コンティニュー時の初期所持金 </summary>
		public int ContinueInitMoney;

		/// <summary> コンティニュー時の所持金ペナルティ比率 </summary>
		public float ContinueMoneyRatio;

		/// <summary> ゲームオーバーからカメラが遷移するまでの時間 </summary>
		public float GameOverCameraDelay;

		/// <summary> ゲームオーバーからポップアップ表示までの時間 </summary>
		public float GameOverDelay;

		/// <summary> レビュー依頼表示回数 </summary>
		public int ReviewCount;

		/// <summary> Google Form UrL </summary>
		public string GoogleFormUrl;
	}
}
