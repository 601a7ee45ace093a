/*
 * Cycles this UI image between shown and hidden: Show hands DelayAction _ShowSec and a fade to
 * alpha 0 over _FadeSec that ends in Hide, and Hide does the same toward alpha 1 ending in Show,
 * also moving the image at once to a random x between _MinX and _MaxX. Start joins the cycle by
 * current alpha.
 */
using UnityEngine;
using UnityGame.Utility;
using UnityGame.Core;

namespace UnityGame.App.Effect
{

	public class EffectMoya : ActionBase
	{
		[SerializeField] float _MinX;
		[SerializeField] float _MaxX;
		[SerializeField] float _ShowSec;
		[SerializeField] float _FadeSec;

		void Start()
		{
			// 表示状態に応じて開始
			if(gameObject.GetImage().color.a > 0f)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		void Show()
		{
			var rect = gameObject.GetRectTransform();
			// 時間経過後、フェードアウト
			DelayAction(_ShowSec, () =>
			{
				LeanTween.alpha(rect, 0f, _FadeSec).setOnComplete(Hide);
			});
		}

		void Hide()
		{
			var rect = gameObject.GetRectTransform();
			// 時間経過後、フェードイン
			DelayAction(_ShowSec, () =>
			{
				LeanTween.alpha(rect, 1f, _FadeSec).setOnComplete(Show);
			});
			// 横位置をランダムに
			rect.anchoredPosition = new Vector2(Random.Range(_MinX, _MaxX), rect.anchoredPosition.y);
		}
	}
}
