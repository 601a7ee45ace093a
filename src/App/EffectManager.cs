/*
 * Gives the shared effect system a typed front: Instance casts the EffectSystem singleton to this
 * class, and Activate forwards the EffectType as its int value.
 */
using UnityEngine;
using UnityGame.Core.Effect;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary>
	/// エフェクトマネージャー
	/// 発行されたエフェクトの再生・管理を行う
	/// </summary>
	public class EffectManager : EffectSystem
	{

		public static EffectManager Instance => (EffectManager)Singleton<EffectSystem>.Instance;

		/// <summary>
		/// エフェクト発生
		/// </summary>
		public void Activate(EffectType type, Vector3 wpos, Transform parent = null)
		{
		  base.Activate((int)type, wpos, parent);
		}
	}
}
