/*
 * Moves this canvas between sorting layers by game status: 0.25 s after Play it drops to Ground,
 * after GameOver it rises to UI once GameOverCameraDelay plus 0.2 s has passed, and Cleanup
 * returns it to Ground at once.
 */
using UnityEngine;
using System;
using UniRx;

namespace UnityGame.App.Effect {

	public class CanvasImageEffect : MonoBehaviour {

		[SerializeField] DataGame _DataGame;

		void Start () {

			var idUI = SortingLayer.NameToID("UI");
			var idGround = SortingLayer.NameToID("Ground");
			var canvas = GetComponent<Canvas>();
			var game = Core.Singleton<GameController>.Instance;

			// バックグラウンド
			game.StreamStatus
				.Where(s => s == GameStatus.Play)
				.Delay(TimeSpan.FromSeconds(0.25))
				.Subscribe(_ => {
					canvas.sortingLayerID = idGround;
				});

			// ゲームオーバー
			game.StreamStatus
				.Where(s => s == GameStatus.GameOver)
				.Where(_ => canvas.sortingLayerID != idUI)
				.Delay(TimeSpan.FromSeconds(_DataGame.GameOverCameraDelay + 0.2f))
				.Subscribe(_ => {
					canvas.sortingLayerID = idUI;
				});

			// 基本に戻す
			game.StreamStatus
				.Where(s => s == GameStatus.Cleanup)
				.Subscribe(_ => {
					canvas.sortingLayerID = idGround;
				});
		}
	}

}
