/*
 * Shows this image fully opaque on Top status; on Setup, if it is still enabled, it fades to alpha
 * 0 over 0.3 s and is then disabled.
 */
using UnityEngine;
using UnityGame.Core;
using UniRx;
using UnityEngine.UI;

namespace UnityGame.App.Effect
{

	public class EffectTopLight : MonoBehaviour
	{

		void Start()
		{
			var image = gameObject.GetImage();
			var rect = gameObject.GetRectTransform();

			GameController.Instance.StreamStatus
				.Where(s => s == GameStatus.Top)
				.Subscribe(_ =>
				{
					image.enabled = true;
					image.SetColorA(1f);
				});

			// 表示されている時、セットアップが来たら消えるようアニメ
			GameController.Instance.StreamStatus
				.Where(s => s == GameStatus.Setup)
				.Where(_ => image.enabled)
				.Subscribe(_ =>
					LeanTween.alpha(rect, 0, 0.3f)
						.setOnComplete(() => image.enabled = false)
				);
		}

		void Update()
		{
		}
	}
}
