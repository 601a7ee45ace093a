/*
 * Opens the result screen when the result stream reports Result. Each opening counts toward an
 * interstitial ad, counts the score up and slides the content panels in. The buttons are throttled
 * to 0.3 seconds. Top returns to the top screen and closes this one. Ranking and Store open other
 * screens and restore the rectangle ad when those close. Share passes the score on. Decide
 * triggers cleanup, and close switches back to the banner ad.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
	public class Result : UIBase
	{
		#region SerializeField

		[SerializeField]
		private DataAd _Ad;
		[SerializeField]
		private Text _TextHighScore;
		[SerializeField]
		private Text _TextScore;

		[SerializeField]
		private Button _BtnTop;
		[SerializeField]
		private Button _BtnRanking;
		[SerializeField]
		private Button _BtnShare;
		[SerializeField]
		private Button _BtnStore;

		[SerializeField]
		private Share _Share;

		/// <summary>
		/// Panels slide in one after another, in list order.
		/// </summary>
		[SerializeField]
		private List<RectTransform> _Contentes;
		#endregion

		#region UnityEvent

		private void Start()
		{
			var ui = UIManager.Instance;

			// ゲームオーバー→リザルト
			ui.StreamResult
				.Where(s => s == ResultStatus.Result)
				.Subscribe(_ =>
				{
					OnOpen();

					// 広告
					AdBanner.Hide();
					AdRectangle.Show();
				});

			// ハイスコア
			var game = Singleton<GameController>.Instance;
			game.StreamHighScore
				.Select(_ => game.HighScore)
				.Subscribe(v =>
				{
					_TextHighScore.text = string.Format("{0}{1}", v, TextData.ScoreUnit);
				});

			// 各種ボタン
			_BtnTop.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.3f))
				.Subscribe(_ =>
				{
					// トップへ
					Singleton<GameController>.Instance.ToTop();

					OnClose();
				});
			_BtnRanking.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.3f))
				.Subscribe(_ =>
				{
					// ランキング
					ui.Show("Ranking").SetClose(() =>
					{
						// 広告
						AdBanner.Hide();
						AdRectangle.Show();
					});
				});
			_BtnShare.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.3f))
				.Subscribe(_ =>
				{
					// シェア
					if (_Share == null)
					{
						return;
					}
					_Share.OnResult(game.Score);
				});
			_BtnStore.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.3f))
				.Subscribe(_ =>
				{
					// ストア
					ui.Show("Store").SetClose(() =>
					{
						// 広告
						AdBanner.Hide();
						AdRectangle.Show();
					});
				});
		}
		#endregion

		#region PublicOverride

		public override void OnOpen()
		{
			base.OnOpen();

			// 広告
			var save = SaveManager.Instance;
			save.Game.AdInterstitialCount++;
			// With an interval of 3, the counter goes 1, 2, 3; the third opening shows the
			// interstitial and resets the counter to 0.
			if (save.Game.AdInterstitialCount >= _Ad.ResultInterstitialInterval)
			{
				save.Game.AdInterstitialCount = 0;
				AdInterstitial.Show();
			}
			save.Save();

			// 文字の動き
			const float Delay = 0.5f;

			var game = Singleton<GameController>.Instance;

			UnityEngine.Events.UnityAction<int> updateText = score =>
			{
				_TextScore.text = string.Format("{0}{1}", score, TextData.ScoreUnit);
			};

			// Counts from 0 to the score over 0.5 seconds after Delay, rounding up so the full
			// score shows at the end; the line below shows 0 during the delay.
			LeanTween.value(0, game.Score, 0.5f).setDelay(Delay).setOnUpdate(v => { updateText(Mathf.CeilToInt(v)); });
			updateText(0);

			// 画面の動き
			_Contentes.ForEach(rect =>
			{
				// Cancelling first stops any slide left over from an earlier opening.
				LeanTween.cancel(rect);
				rect.SetAnchoredPositionX(1080);
				// Each panel starts 1080 units to the right; panel i starts moving at 0.5 + 0.3 ×
				// i seconds, so the third panel starts at 1.1 seconds.
				LeanTween.moveX(rect, 0, 0.5f).setDelay(_Contentes.IndexOf(rect) * 0.3f + Delay);
			});
		}

		/// <summary>
		/// After the base handling, the controller is told to reset the game.
		/// </summary>
		public override void OnDecide()
		{
			base.OnDecide();

			// リセット
			Singleton<GameController>.Instance.ToCleanup();
		}

		public override void OnClose()
		{
			base.OnClose();

			AdBanner.Show();
			AdRectangle.Hide();
		}
		#endregion

		#region Private, Protected
		#endregion
		#region Public

		#endregion
	}
}
