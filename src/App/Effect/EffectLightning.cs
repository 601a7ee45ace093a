/*
 * Shows an effect when the game ends and hides it again after the doll data's DeadEffectSec, or on
 * Cleanup. On Play or Continue the effect is hidden and starts following the position stream found
 * under the Player-tagged object; that one subscription lives in disposable and is released before
 * each new follow and on Cleanup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;
using UnityGame.Core;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App.Effect
{

	public class EffectLightning : ActionBase
	{
		/// <summary>人形のデータ</summary>
		[SerializeField] DataDoll _DataDoll;

		[SerializeField] GameObject _Effect;

		void Start()
		{

			IDisposable disposable = null;
			UnityAction dispose = ()=>
			{
				disposable?.Dispose();
				disposable = null;
			};

			var game = GameController.Instance;

			// プレイ開始後、
			game.StreamStatus
				.Where(s => s == GameStatus.Play || s == GameStatus.Continue)
				.Subscribe(_ => 
					{ 
						dispose();
						// When no Player-tagged object exists the null-conditional chain yields
						// null, so nothing is followed and dispose has nothing to release.
						disposable = GameObject.FindGameObjectWithTag("Player")
							?.GetComponentInChildren<IObservablePosition>()
							.OnPosition()
							.Subscribe(pos => 
							{
								_Effect.transform.position = pos;
							});
						_Effect.SetActive(false); 
					});

			// お掃除で消す
			game.StreamStatus
				.Where(s => s == GameStatus.Cleanup)
				.Subscribe(_ => 
				{
					dispose();
					_Effect.SetActive(false); 
				});
			// 死んだときにオン
			game.StreamStatus
				.Where(s => s == GameStatus.GameOver)
				.Subscribe(_ => _Effect.SetActive(true));
			// 死んだ後、表示時間経過した後オフ
			game.StreamStatus
				.Where(s => s == GameStatus.GameOver)
				.Delay(TimeSpan.FromSeconds(_DataDoll.DeadEffectSec))
				.Subscribe(_ => _Effect.SetActive(false));

			_Effect.SetActive(false);

		}

	}

}
