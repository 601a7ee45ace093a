/*
 * Opens this pause screen when the app goes to the background during play, and pauses the game
 * while the screen is open. The playing flag follows the status stream: true on Play, false on
 * GameOver.
 */
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
	public class Pause : UIBase
	{
		#region Static
		#endregion

		#region Private, Protected

		private bool _IsPlaying;

		#endregion

		#region Public
		#endregion

		#region UnityEvent

		private void Start()
		{
			// ゲーム開始
			var stream = Singleton<GameController>.Instance.StreamStatus;
			stream.Where(s => (s == GameStatus.Play))
				.Subscribe(_ =>
				{
					_IsPlaying = true;
				});

			// ゲームオーバー
			stream.Where(s => (s == GameStatus.GameOver))
				.Subscribe(_ =>
				{
					_IsPlaying = false;
				});
		}

		private void OnApplicationPause(bool pause)
		{
			// The screen opens only if it is not already shown, the app is going to the background
			// (pause is true) and a game is in progress.
			if (!_UI.activeSelf && pause && _IsPlaying)
			{
				OnOpen();
			}
		}

		#endregion

		#region PublicOverride
		public override void OnOpen()
		{
			base.OnOpen();

			// ゲームを停止する
			Singleton<GameController>.Instance.GamePause(true);
		}

		public override void OnClose()
		{
			base.OnClose();

			// ゲームを再開する
			Singleton<GameController>.Instance.GamePause(false);
		}
		#endregion

		#region Private, Protected

		// 音の再生処理

		// 開く音の再生処理
		protected override void PlaySeOpen()
		{
			// 何もしない
		}
		#endregion
	}
}
