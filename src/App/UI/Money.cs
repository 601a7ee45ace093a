/*
 * Keeps the attached Text showing the money followed by its unit. On each StreamMoney emission it
 * re-reads game.Money instead of using the emitted value.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.UI
{
	[RequireComponent(typeof(Text))]
	public class Money : MonoBehaviour
	{
		#region UnityEvent

		private void Start()
		{
			var game = Singleton<GameController>.Instance;

			var text = this.gameObject.GetText();

			game.StreamMoney
				.Select(_ => game.Money)
				.Subscribe(v =>
				{
					text.text = string.Format("{0}{1}", v, TextData.MoneyUnit);
				});
		}

		#endregion
	}
}
