/*
 * Tweens a sprite over 0.5 seconds to the edge of the main camera's view in the direction of each
 * swipe. Only the swipe interfaces present on the GameObject are hooked.
 */
using UnityEngine;
using UniRx;
using UnityGame.Core;
using UnityGame.Touch;

namespace UnityGame.App.Sample
{
	public class SampleSwipe : MonoBehaviour
	{
		void Start ()
		{
			// The view corners are computed once here, so later camera moves are not reflected.
			var maxPos = Camera.main.ViewportToWorldPoint (new Vector3 (1f, 1f, 0f));
			var minPos = Camera.main.ViewportToWorldPoint (new Vector3 (0f, 0f, 0f));
			// This half-size is used so that a sprite with a centred pivot stops with its edge on
			// the view edge.
			var size = GetComponent<SpriteRenderer> ().bounds.size * 0.5f;

			var swipeUp = GetComponent<IObservableSwipeUp> ();
			if (swipeUp != null) {
				swipeUp.OnSwipeUp ()
					.Subscribe (_ => {
						// Cancelling first lets a new swipe replace a tween that is still running.
						LeanTween.cancel (this.gameObject);
						LeanTween.moveY (this.gameObject, maxPos.y - size.y, 0.5f);
					});
			}

			var swipeDown = GetComponent<IObservableSwipeDown> ();
			if (swipeDown != null) {
				swipeDown.OnSwipeDown ()
					.Subscribe (_ => {
						LeanTween.cancel (this.gameObject);
						LeanTween.moveY (this.gameObject, minPos.y + size.y, 0.5f);
					});
			}

			var swipeRight = GetComponent<IObservableSwipeRight> ();
			if (swipeRight != null) {
				swipeRight.OnSwipeRight ()
					.Subscribe (_ => {
						LeanTween.cancel (this.gameObject);
						LeanTween.moveX (this.gameObject, maxPos.x - size.x, 0.5f);
					});
			}

			var swipeLeft = GetComponent<IObservableSwipeLeft> ();
			if (swipeLeft == null) {
				return;
			}
			swipeLeft.OnSwipeLeft ()
				.Subscribe (_ => {
					LeanTween.cancel (this.gameObject);
					LeanTween.moveX (this.gameObject, minPos.x + size.x, 0.5f);
				});
		}

		void Update ()
		{
		}
	}
}
