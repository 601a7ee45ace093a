/*
 * A screen with no background that opens by sliding from one canvas height down to 0 and closes by
 * sliding back. Each slide takes 0.2 seconds, and the close callback runs when the slide ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SampleFill3 : UIBase
	{
		public override bool IsEnableBg {
			get {
				return false;
			}
		}

		protected override float AnimSec {
			get {
				return 0.2f;
			}
		}

		void Start ()
		{
		}

		void Update ()
		{
		}

		public override void OnOpen ()
		{
			base.OnOpen ();
		}

		protected override void OpenAnim ()
		{
			var rectTransform = _UI.GetRectTransform ();
			// Cancelling first keeps a close tween that is still running from competing with the
			// open.
			LeanTween.cancel (rectTransform);
			rectTransform.SetAnchoredPositionY (_CanvasSize.y);
			LeanTween.moveY (rectTransform, 0f, AnimSec);
		}

		protected override void CloseAnim (UnityAction cb)
		{
			var rectTransform = _UI.GetRectTransform ();
			LeanTween.moveY (rectTransform, _CanvasSize.y, AnimSec)
				.setOnComplete (() => {
					cb ();
				});
		}
	}
}
