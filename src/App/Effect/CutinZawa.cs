/*
 * While enabled, hides this UI element, fades it in over 0.2 s after a random 0.5 to 1 s delay and
 * shakes it near its anchored position for 999 loops; disabling cancels its tweens.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Effect
{
	
	public class CutinZawa : MonoBehaviour
	{
		void OnEnable()
		{
				RectTransform rect = this.gameObject.GetRectTransform();
				Vector2 pos = rect.anchoredPosition;
				// Cancelling first keeps a re-enable from stacking tweens.
				LeanTween.cancel(rect);
				LeanTween.alpha(rect, 0f, 0f);
				// フェードイン
				LeanTween.alpha(rect, 1f, 0.2f)
					.setDelay(Random.Range(0.5f, 1f));
				// ランダムに震わせる
			LeanTween.move(rect, pos + new Vector2(Random.Range(-5, 5), Random.Range(-5, 5)), 0.3f)
				.setEaseShake()
				.setLoopCount(999);
		}

		void OnDisable()
		{
			RectTransform rect = this.gameObject.GetRectTransform();
			LeanTween.cancel(rect);
		}
	}
}
