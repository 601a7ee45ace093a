/*
 * Enables the HUD canvas when the game status is below GameOver. Disables it one second after the
 * result stream reaches Result or any later status, relying on the enum order of both statuses.
 */
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.UI
{
	public class Hud : MonoBehaviour
	{
		#region UnityEvent

		private void Start()
		{
			var canvas = this.GetComponent<Canvas>();

			// ゲーム開始
			Singleton<GameController>.Instance.StreamStatus
				.Where(_ => canvas.enabled == false)
				.Where(s => s < GameStatus.GameOver)
				.Subscribe(_ =>
				{
					canvas.enabled = true;
				});

			// ゲーム終了
			UIManager.Instance.StreamResult
				.Where(_ => canvas.enabled == true)
				.Where(s => s >= ResultStatus.Result)
				.Delay(System.TimeSpan.FromSeconds(1))
				.Subscribe(_ =>
				{
					canvas.enabled = false;
				});
		}

		#endregion
	}
}
