/*
 * Shows a continue offer with a countdown when the result stream reports Continue and the game
 * controller allows continuing. If continuing is not allowed, it passes straight to the next
 * screen. A ReactiveProperty holds the remaining count, and its subscriber redraws and re-animates
 * the number on each change. Update calls a swappable delegate that runs the countdown step only
 * while the offer is open and is reset to a no-op on decide or close. Deciding plays a cut-in
 * fade, then hands control to the base decide and the controller's continue.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
	public class Continue : UIBase
	{
		#region SerializeField

		[SerializeField]
		private Text _TextCountdown;

		[SerializeField]
		private Text _TextCost;

		[SerializeField]
		private CanvasGroup _Cutin;

		#endregion

		#region Static

		/// <summary>
		/// The offer closes once the count drops below zero. Starting at 10 with 2-second counts,
		/// that takes 11 steps, about 22 seconds.
		/// </summary>
		private const int CountdownMax = 10;
		private const float OneCountSec = 2;
		/// <summary>
		/// Each new number appears at twice its size and shrinks to normal over one second.
		/// </summary>
		private const float CountdownMaxSize = 2;

		private const float CutInShowSec = 1.8f;
		private const float ContinueSeDelaySec = 0.15f;

		#endregion

		#region Private, Protected

		private ReactiveProperty<int> _StreamCountdown = new ReactiveProperty<int>();

		private float _Timer;

		/// <summary>
		/// Update calls this every frame; it is swapped between the no-op and UpdateCountdown to
		/// turn the countdown on and off.
		/// </summary>
		private UnityEngine.Events.UnityAction _Update = Utility.Utility.Nothing;

		#endregion

		#region Public


		#endregion

		#region UnityEvent

		// 最初のフレームの処理の直前に呼ばれる

		private void Start()
		{
			var ui = UIManager.Instance;

			// ゲームオーバー→リトライ
			ui.StreamResult
				.Where(s => s == ResultStatus.Continue).Where(_ => Singleton<GameController>.Instance.CanContinue)
				.Subscribe(_ =>
				{
					OnOpen();

					// The timer is refilled before the count is set, so the first number stays up
					// for a full count.
					_Timer = OneCountSec;
					_StreamCountdown.Value = CountdownMax;

					_Update = UpdateCountdown;

					// 広告表示
					AdBanner.Hide();
					AdRectangle.Show();
				});

			// ゲームオーバー→遷移先なし
			ui.StreamResult
				.Where(s => s == ResultStatus.Continue).Where(_ => Singleton<GameController>.Instance.CanContinue == false)
				.Subscribe(_ =>
				{
					ui.OnNext();
				});

			// コンティニー金額
			Singleton<GameController>.Instance.StreamContinueMoney
				.Subscribe(v =>
				{
					_TextCost.text = string.Format(TextData.InGame(TextData.TextInGame.Continue), v, TextData.MoneyUnit);
				});

			// カウントダウン
			_StreamCountdown
				.Subscribe(v =>
				{
					_TextCountdown.text = $"{v}";

					var rect = _TextCountdown.gameObject.GetRectTransform();
					rect.localScale = Vector2.one * CountdownMaxSize;

					// Earlier tweens on the text are cancelled so each new number restarts its
					// fade and shrink instead of overlapping the last one.
					LeanTween.cancel(rect);
					// This zero-length tween sets alpha to 0 at once; the next line fades it back
					// in over one second.
					LeanTween.alphaText(rect, 0, 0);
					LeanTween.alphaText(rect, 1, 1);
					LeanTween.scale(rect, Vector2.one, 1);
				});
		}

		private void Update()
		{
			_Update();
		}

		private void UpdateCountdown()
		{
			// The timer is clamped at zero, and each expiry drops exactly one count and refills a
			// full count, so a long frame never skips a number.
			_Timer = Mathf.Max(_Timer - Time.deltaTime, 0);

			if (_Timer <= 0)
			{
				_StreamCountdown.Value--;
				_Timer = OneCountSec;

				// 遷移先なし
				if (_StreamCountdown.Value < 0)
				{
					OnClose();

					UIManager.Instance.OnNext();
				}
			}
		}

		#endregion

		#region PublicOverride

		public override void OnDecide()
		{
			// The countdown is stopped first so it cannot time out and close the screen while the
			// cut-in plays.
			_Update = Utility.Utility.Nothing;

			_Cutin.gameObject.SetActive(true);
			LeanTween.alphaCanvas(_Cutin, 1, 0);
			// Alpha jumps to 1, then a zero-length tween back to 0 fires after CutInShowSec. Its
			// completion hides the cut-in, runs base decide, and only then tells the controller to
			// continue.
			LeanTween.alphaCanvas(_Cutin, 0, 0).setDelay(CutInShowSec).setOnComplete(() =>
			{
				_Cutin.gameObject.SetActive(false);

				base.OnDecide();

				Singleton<GameController>.Instance.ToContinue();
			});

			// The continue sound starts ContinueSeDelaySec after the decide sound played just
			// below.
			StartCoroutine(PlayContinueSe());

			var s = SoundManager.Instance;
			if (s != null)
			{
				s.PlaySe(SoundManager.Se.Decide);
			}

			AdBanner.Show();
			AdRectangle.Hide();
		}

		/// <summary>
		/// Cancelling gives up the continue and advances to the next screen.
		/// </summary>
		public override void OnCancel()
		{
			base.OnCancel();

			UIManager.Instance.OnNext();
		}

		public override void OnClose()
		{
			base.OnClose();

			_Update = Utility.Utility.Nothing;
		}
		#endregion

		#region Private, Protected

		// 音の再生処理


		// 決定音の再生処理
		protected override void PlaySeDecide()
		{
			// 何もしない
		}

		private System.Collections.IEnumerator PlayContinueSe()
		{
			yield return new WaitForSeconds(ContinueSeDelaySec);

			SoundManager.Instance.PlaySe(SoundManager.Se.Continue);
		}
		#endregion
		#region Public

		#endregion

		#region Coroutine
		#endregion
	}
}
