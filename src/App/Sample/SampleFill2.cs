/*
 * A screen with no background that slides in from the right in 0.1 seconds. One button opens a
 * native alert and another opens a store review page. On every open it writes the density and the
 * native screen size into two text fields.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SampleFill2 : UIBase
	{
		public override bool IsEnableBg {
			get {
				return false;
			}
		}

		protected override float AnimSec {
			get {
				return 0.1f;
			}
		}

		void Start ()
		{
			{
				var obj = _UI.FindEx ("ButtonAlert");
				if (obj != null) {
					var btn = obj.GetButton ();
					if (btn != null) {
						btn
							.OnClickAsObservable ()
							.ThrottleFirst (TimeSpan.FromSeconds (0.3f))
							.Subscribe (_ => {
								// The last two arguments name this GameObject and CallbackAlert as
								// the receiver of the chosen index.
								Plugins.ShowAlert ("test", "あああああああああ", "cancel", "decide", this.gameObject.name, "CallbackAlert");
							});
					}
				}
			}

			{
				var obj = _UI.FindEx ("ButtonReview");
				// This block is the last one in Start, so these early returns skip nothing else.
				if (obj == null) {
					return;
				}
				var btn = obj.GetButton ();
				if (btn == null) {
					return;
				}
				btn
					.OnClickAsObservable ()
					.ThrottleFirst (TimeSpan.FromSeconds (0.3f))
					.Subscribe (_ => {
						Plugins.ShowReviewPage ("YOUR_APP_STORE_ID");
					});
			}
		}

		void Update ()
		{
		}

		public override void OnOpen ()
		{
			base.OnOpen ();

			_UI.FindEx ("TextDpi").GetText ().text = string.Format ("dpi:{0}", Plugins.GetDensity ());
			_UI.FindEx ("TextScreen").GetText ().text = string.Format ("native\nw:{0}\nh:{1}",
				UnityGame.Ad.AdUtility.GetNativeWidth (),
				UnityGame.Ad.AdUtility.GetNativeHeight ());
		}

		protected override void OpenAnim ()
		{
			var rectTransform = _UI.GetRectTransform ();
			// Cancelling first stops a close tween that is still running; placing the panel one
			// canvas width to the right makes moveX slide it in from off screen.
			LeanTween.cancel (rectTransform);
			rectTransform.SetAnchoredPositionX (_CanvasSize.x);
			LeanTween.moveX (rectTransform, 0f, AnimSec);
		}

		protected override void CloseAnim (UnityAction cb)
		{
			var rectTransform = _UI.GetRectTransform ();
			LeanTween.moveX (rectTransform, _CanvasSize.x, AnimSec)
				.setOnComplete (() => {
					cb ();
				});
		}

		private void CallbackAlert (string index)
		{
			// An index of "0" logs decide and "1" logs cancel; any other value logs nothing.
			if (index == "0") {
				Debug.Log ("CallbackAlert decide");
			} else if (index == "1") {
				Debug.Log ("CallbackAlert cancel");
			}
		}
	}
}
