/*
 * A ScriptableObject asset of tuning values for the doll. It holds limit, speed and mass for the
 * fore and hidden legs, and the torque and force the body gets at start, on impulse and all the
 * time. It also holds splash-time angle limits, min and max bounds for the wind and electric
 * gimmicks, and a death effect time.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> カイジ用データ </summary>
	[CreateAssetMenu(menuName = "カイジ/CreateDollAsset")]
	public class DataDoll : DataBase
	{
		[System.Serializable]
		public class LegData
		{
			public float	Limit;
			public float	Speed;
			public int		Mass;
		}

		[System.Serializable]
		public class BodyData
		{
			public float	TorqueFirst;		// 開始時のトルク
			public float	TorqueImpulse;	// 推進時のトルク
			public float	TorqueAlways;	// 常時のトルク
			public Vector2	ForceFirst;	// 開始時の力
			public Vector2	ForceImpulse;	// 推進時の力
			public Vector2	ForceAlways;	// 常時の力
			public float	SecUntilForce;	// 開始から力を加えるまでの時間
		}

		[System.Serializable]
		public class CommonData
		{
			public float	LimitHideAngle;	// スプラッシュ時：隠れ足の最大可動域
			public float	LimitForeAngle;	// スプラッシュ時：前足の最大可動域
		}

		[System.Serializable]
		public class GimmickData
		{
			public float	TorqueMin;	// トルク
			public float	TorqueMax;	// トルク
			public Vector2	ForceMin;	// 力
			public Vector2	ForceMax;	// 力
		}

		public LegData ForeLeg;
		public LegData HideLeg;

		public BodyData Body;

		public CommonData Common;

		/// <summary>
		/// Wind and electric gimmicks share one shape, so each keeps its own torque and force
		/// bounds.
		/// </summary>
		public GimmickData GimmickWind;
		public GimmickData GimmickElectric;

		public float DeadEffectSec;
	}
}
