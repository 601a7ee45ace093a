/*
 * Opens after the configured delay when the result stream reports GameOver, and counts each game
 * over in save data. Once that count reaches the configured interval, the close button is locked
 * and Update runs a timer that opens an ad popup. The button is re-enabled when that popup closes.
 * The popup stores a randomized starting count so the next one comes after a varying number of
 * game overs. Closing stops the timer and advances UIManager to the next screen.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
	public class GameOver : UIBase
	{
		#region SerializeField

		[SerializeField]
		private DataAd _DataAd;

		[SerializeField]
		private DataGame _DataGame;

		[SerializeField]
		private Button _BtnClose;

		#endregion

		#region Static
		#endregion

		#region Private, Protected

		/// <summary>
		/// Seconds since the popup timer was armed; only ShowAdPopup advances it.
		/// </summary>
		private float _AdPopupTimer;

		private UnityEngine.Events.UnityAction _Update = Utility.Utility.Nothing;

		#endregion

		#region Public
		#endregion

		#region UnityEvent

		// 最初のフレームの処理の直前に呼ばれる

		private void Start()
		{
			// ゲームオーバー
			UIManager.Instance.StreamResult
				.Where(s => s == ResultStatus.GameOver)
				.Delay(System.TimeSpan.FromSeconds(_DataGame.GameOverDelay))
				.Subscribe(_ =>
				{
					OnOpen();

					var save = SaveManager.Instance;
					// The count is saved right away, so it persists even if the app quits before
					// the screen closes.
					save.Game.AdPopupCount++;
					save.Save();

					if (save.Game.AdPopupCount >= _DataAd.GameOverPopupAdInterval)
					{
						_Update = ShowAdPopup;
						_AdPopupTimer = 0;
						// The button stays disabled until the popup closes, so the player cannot
						// leave before the ad popup appears.
						_BtnClose.interactable = false;
					}
					else
					{
						_BtnClose.interactable = true;
					}

					// A video ad load is requested every time this screen opens.
					Ad.AdVideo.ReqLoad();
				});
		}

		private void Update()
		{
			_Update();
		}

		#endregion

		#region PublicOverride

		protected override float AnimSec
		{
			get
			{
				// A zero-length animation makes this screen open and close without delay.
				return 0;
			}
		}

		public override void OnClose()
		{
			base.OnClose();

			_Update = Utility.Utility.Nothing;

			UIManager.Instance.OnNext();
		}
		#endregion

		#region Private, Protected

		private void ShowAdPopup()
		{
			_AdPopupTimer += Time.deltaTime;

			if (_AdPopupTimer >= _DataAd.GameOverPopupAdDelaySec)
			{
				// The timer is switched off before showing, so each arming creates the popup once.
				_Update = Utility.Utility.Nothing;

				UIManager.Instance.Show("AdPopup").SetClose(() =>
				{
					_BtnClose.interactable = true;
				});

				// Averages three random draws to set the next gap. For example, with interval 5
				// and draws 2, 3 and 4, the average is 9/3 = 3, and 2 is stored.
				var interval = _DataAd.GameOverPopupAdInterval;
				var average = (Utility.Utility.GetRandom(interval)
						+ Utility.Utility.GetRandom(interval)
						+ Utility.Utility.GetRandom(interval))
					/ 3f;

				var save = SaveManager.Instance;
				// If 2 is stored and the interval is 5, the next three game overs raise the count
				// to 5 and trigger the popup again.
				save.Game.AdPopupCount = Mathf.RoundToInt(average) - 1;
				save.Save();
			}
		}

		// 音の再生処理
		// 開く音の再生処理
		protected override void PlaySeOpen()
		{
			// 何もしない
		}

		#endregion
	}
}
