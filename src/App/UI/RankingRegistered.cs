/*
 * Offers ranking registration when the result stream reports Ranking, the score is a new record
 * and it ranks in; otherwise it moves on. Opening fills the rank text and pre-fills any saved name
 * through OnEndEditRegistered, which the input field also calls. Deciding posts the play record
 * with the entered name. On success it saves the name, closes, and shows the Ranking screen, whose
 * close advances to the next screen. On failure it re-enables the send button.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Ad;

namespace UnityGame.App.UI
{
	public class RankingRegistered : UIBase
	{
		#region SerializeField
		[SerializeField]
		private GameObject _PlayRecorder;

		[SerializeField]
		private InputField _InputField;

		[SerializeField]
		private Text _TextRank;

		[SerializeField]
		private Button _BtnSend;
		#endregion

		#region Private, Protected
		/// <summary>
		/// The name from the input field's end-edit or from save data; OnDecide reads it.
		/// </summary>
		private string _Name;
		#endregion

		#region UnityEvent

		protected override void Awake()
		{
			base.Awake();

			_InputField.onEndEdit.AddListener(OnEndEditRegistered);
		}

		private void Start()
		{
			var game = Singleton<GameController>.Instance;
			var ui = UIManager.Instance;

			// ゲームオーバー→リザルトからランキング
			ui.StreamResult
				.Where(s => s == ResultStatus.Ranking)
				.Subscribe(_ =>
				{
					if (game.IsNewRecord && ui.Ranking.IsRankin(game.Score))
					{
						OnOpen();
					}
					else
					{
						ui.OnNext();
					}
				});
		}
		#endregion

		#region PublicOverride

		public override void OnOpen()
		{
			base.OnOpen();

			// ランキングデータ
			var rank = UIManager.Instance.Ranking;
			// セーブデータ
			var save = SaveManager.Instance.Game;

			// プレイ記録
			var play = _PlayRecorder.GetComponent<IPlayRecorder>().GetPlayRecord();
			// GUID
			play.Guid = save.Guid;
			// A fresh GUID is used when the save holds none.
			if (string.IsNullOrEmpty(play.Guid))
			{
				play.Guid = System.Guid.NewGuid().ToString();
			}

			// ランク
			_TextRank.text = string.Format(TextData.InGame(TextData.TextInGame.RankingRank), rank.Rank);

			// 名前
			// 登録済み
			if (!string.IsNullOrEmpty(save.Name))
			{
				_InputField.text = save.Name;
				// Called directly so a saved name enables the send button without any editing.
				OnEndEditRegistered(save.Name);
			}

			// 広告
			AdBanner.Show();
			AdRectangle.Hide();

			SoundManager.Instance.PlaySe(SoundManager.Se.Rankin);
		}

		public void OnEndEditRegistered(string name)
		{
			_Name = name;

			// An empty name disables sending; a name such as "A" enables it.
			_BtnSend.interactable = _Name.Length > 0;
		}

		public override void OnDecide()
		{
			// Sending is disabled while the post is in flight so repeated taps cannot send twice;
			// the failure callback turns it back on.
			_BtnSend.interactable = false;

			var ui = UIManager.Instance;

			var rank = ui.Ranking;

			var save = SaveManager.Instance;

			// 記録を登録する
			var play = _PlayRecorder.GetComponent<IPlayRecorder>().GetPlayRecord();
			play.Name = _Name;
			rank.PostRanking(play, () =>
			{
				// 名前を保存
				save.Game.Name = _Name;
				save.Save();

				OnClose();

				// ランキング表示
				UIManager.Instance.Show("Ranking").SetClose(() =>
				{
					// 次へ進む
					ui.OnNext();
				});
			}, () =>
			{
				_BtnSend.interactable = true;
			});

			PlaySeDecide();
		}
		#endregion

		#region Private, Protected

		protected override void PlaySeOpen()
		{
			// 何もしない
		}
		#endregion
	}
}
