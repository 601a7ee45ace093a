/*
 * Shows the score stream from _SampleUI in TextScore, skipping values that arrive while the
 * popup's UI is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SamplePopup1 : UIBase
	{
		[SerializeField] private GameObject
			_SampleUI;

		void Start ()
		{
			var score = _UI.FindEx ("TextScore").GetText ();
			_SampleUI
				.GetComponent<IObservableScore> ()
				.GetScore ()
				.Where (_ => _UI.activeSelf)
				.Subscribe (d => {
					score.text = string.Format ("{0}", d);
				});
		}

		void Update ()
		{
		}
	}
}
