/*
 * Shows the top-ranker list. Opening starts two coroutines. CreateList rebuilds rows from
 * UIManager's ranking data. FetchNCMB requests a fetch, then polls IsUpdated every 0.3 seconds and
 * restarts CreateList when new data arrives. Closing stops both coroutines. Rows are rebuilt only
 * on the first build or after an update, so reopening with unchanged data keeps the existing rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
	public class Ranking : UIBase
	{
		#region SerializeField

		[SerializeField]
		private GameObject _PrefabRankingElement;

		[SerializeField]
		private Transform _Content;

		#endregion

		#region Static

		private const string TextPlayerNum = "人が挑戦中!";

		private const float PaddingBgPlayerNum = 50;
		#endregion

		#region Private, Protected

		/// <summary>
		/// Set after the first build. While IsUpdated stays false, later CreateList runs keep the
		/// existing rows.
		/// </summary>
		private bool _IsCreateList;

		private System.Collections.IEnumerator _CreateList;
		private System.Collections.IEnumerator _FetchNCMB;

		#endregion

		#region Public
		#endregion

		#region UnityEvent

		/// <summary>
		/// A fetch is requested at startup, so data may be ready before the screen first opens.
		/// </summary>
		private void Start()
		{
			// ランキング処理呼び出し
			UIManager.Instance.Ranking.FetchTopRanker();
		}

		#endregion

		#region PublicOverride

		public override void OnOpen()
		{
			base.OnOpen();

			StartCoroutine(_CreateList = CreateList());
			StartCoroutine(_FetchNCMB = FetchNCMB());

			AdBanner.Show();
			AdRectangle.Hide();
		}

		public override void OnClose()
		{
			base.OnClose();

			// The started enumerators are kept in fields so these calls stop exactly those
			// coroutines.
			StopCoroutine(_CreateList);
			StopCoroutine(_FetchNCMB);
		}
		#endregion

		#region Private, Protected

		#endregion
		#region Public

		#endregion

		#region Coroutine

		private System.Collections.IEnumerator CreateList()
		{
			var rank = UIManager.Instance.Ranking;

			if (_IsCreateList && !rank.IsUpdated)
			{
				yield break;
			}

			// Polls every 0.3 seconds until the list has entries; an empty ranking keeps this loop
			// waiting until the screen closes.
			while (rank.RankingList.Count == 0)
			{
				yield return new WaitForSeconds(0.3f);
			}

			// 削除
			for (var i = 0; i < _Content.childCount; i++)
			{
				// Destroy takes effect only after the current frame, so childCount stays fixed and
				// this loop visits every old row.
				var child = _Content.GetChild(i);

				Destroy(child?.gameObject);
			}

			_IsCreateList = true;
			// Clearing the flag here means FetchNCMB reacts only to data that arrives after this
			// build.
			rank.IsUpdated = false;

			for (var i = 0; i < rank.RankingList.Count; i++)
			{
				var data = rank.RankingList[i];

				// 要素を作成
				var element = Instantiate(_PrefabRankingElement);
				element.transform.SetParent(_Content, false);

				// ランキング
				var text = element.transform.Find("TextRank").GetComponent<Text>();
				text.text = $"{i + 1}";
				// The first place is drawn in yellow in its rank, name and score texts.
				if (i == 0)
				{
					text.color = Color.yellow;
				}

				// 名前
				text = element.transform.Find("TextName").GetComponent<Text>();
				text.text = $"{data.Name}";
				if (i == 0)
				{
					text.color = Color.yellow;
				}

				// スコア
				text = element.transform.Find("TextScore").GetComponent<Text>();
				text.text = string.Format("{0}{1}", data.Score, TextData.ScoreUnit);
				if (i == 0)
				{
					text.color = Color.yellow;
				}
			}
		}

		private System.Collections.IEnumerator FetchNCMB()
		{
			var rank = UIManager.Instance.Ranking;

			// Fetches again once its 10 minutes have passed; data that arrives while the screen is
			// open rebuilds the rows.
			rank.FetchTopRanker();
			while (true)
			{
				yield return new WaitForSeconds(0.3f);
				if (rank.IsUpdated)
				{
					// The running build is stopped before a new one starts, so two builds never
					// add rows at the same time.
					StopCoroutine(_CreateList);
					StartCoroutine(_CreateList = CreateList());
				}
			}
		}
		#endregion
	}
}
