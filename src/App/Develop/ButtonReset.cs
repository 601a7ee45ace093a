/*
 * A debug button that destroys the Player-tagged object and puts a new prefab instance at (0, -1),
 * while tracking whether the game's status stream last reported GameOver or Play.
 */
using UnityEngine;
using UniRx;
using UnityGame.Core;
using UnityGame.Utility;
using UnityEngine.UI;
using UnityGame.Develop;

namespace UnityGame.App.Develop
{
	/// <summary> ボタン入力で人形を再生成 </summary>
	public class ButtonReset : MonoBehaviour
	{
		[SerializeField] private GameObject _Prefab;
		private bool _IsGameOver;

		// 初期化
		private void Start()
		{
			// Found once in Start; the click handler then reassigns doll, so each later click
			// destroys the latest instance.
			var doll = GameObject.FindGameObjectWithTag("Player");
			var button = GetComponent<Button>();

			// ThrottleFirst drops clicks that come within 0.3 seconds of an accepted one.
			if (button != null)
			{
				// クリックを監視
				button.OnClickAsObservable()
					.ThrottleFirst(System.TimeSpan.FromSeconds(0.3f))
					.Subscribe(_ =>
					{
						Object.DestroyImmediate(doll);

						doll = Object.Instantiate(_Prefab);
						doll.transform.position = new Vector2(0, -1);
					});
			}

			var stream = Singleton<GameController>.Instance.StreamStatus;

			stream.Where(s => s == GameStatus.GameOver)
				.Subscribe(_ => _IsGameOver = true);

			stream.Where(s => s == GameStatus.Play)
				.Subscribe(_ => _IsGameOver = false);
		}
	}
}
