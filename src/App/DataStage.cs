using System.Collections.Generic;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> ステージデータ </summary>
	[CreateAssetMenu(menuName = "カイジ/CreateStageAsset")]
	public class DataStage : DataBase
	{
		[System.Serializable]
		public class MoneyData
		{
			public int		Value;
			/// <summary>
			/// The probabilities are integer weights, one per drop entry.
			/// </summary>
			public int		Probability;
			public Sprite	Sprite;
		}

		/// <summary> スコア変換用の倍率 </summary>
		public float WorldToScoreScaling;

		/// <summary> お金を配置し始める距離 </summary>
		public float MoneyStartDistance;

		/// <summary> お金を配置する距離 </summary>
		public float MoneyDistance;

		/// <summary> ドロップするお金 </summary>
		public List<MoneyData> DropMoney;

		/// <summary> 風ギミックを配置し始める距離 </summary>
		public float GimkWindStartDistance;

		/// <summary> 風ギミックを配置する距離 </summary>
		public float GimkWindDistance;

		/// <summary> 風ギミック確率 </summary>
		public float GimkWindProbability;

		/// <summary> 風ギミック継続時間の最小値 </summary>
		public float GimkWindTimeMin;

		/// <summary> 風ギミック継続時間の最大値 </summary>
		public float GimkWindTimeMax;

		/// <summary> 電気ギミックを配置し始める距離 </summary>
		public float GimkElecStartDistance;

		/// <summary> 電気ギミックを配置する距離 </summary>
		public float GimkElecDistance;

		/// <summary> 電気ギミック確率 </summary>
		public float GimkElecProbability;

		/// <summary> メーター演出スコア </summary>
		public float ZawaStartScore;

		/// <summary> メーター演出_下部_黒の点滅タイマ間隔の比率マックス </summary>
		public float ZawaRatioMaxParticle;

		/// <summary> メーター演出_下部_赤の点滅タイマ間隔の比率マックス </summary>
		public float ZawaRatioRateOverTime;

		/// <summary> ゴール表示スコア </summary>
		public float GoalBuildingScore;

		/// <summary> ゴール建物表示位置 </summary>
		public float GoalBuildingAheadPos;

		/// <summary> 先行Gライトを配置し始める距離 </summary>
		public float GLightStartDistance;

		/// <summary> 先行Gライトを配置する距離 </summary>
		public float GLightDistance;

		/// <summary> 背景建物を配置し始める距離 </summary>
		public float BuildingStartDistance;

		/// <summary> 背景建物を配置する距離 </summary>
		public float BuildingDistance;

		/// <summary> 背景建物のX配置オフセット量のランダム範囲 </summary>
		public Vector2Int BuildingOffsetRange;
	}
}
