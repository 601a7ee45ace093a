/*
 * A screen with no background whose three buttons drive the ads. Two buttons toggle the banner and
 * the bottom rectangle. The third opens SamplePopupAd, shows the popup rectangle, and hides the
 * rectangle when that screen closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Ad;

namespace UnityGame.App.Sample
{
	public class SampleFill1 : UIBase
	{
		[SerializeField] private Button
			_BtnAdBanner;
		[SerializeField] private Button
			_BtnAdRectangle;
		[SerializeField] private Button
			_BtnAdPopup;

		public override bool IsEnableBg {
			get {
				return false;
			}
		}

		void Start ()
		{
			// This flag follows only this button's clicks, so Show or Hide called from elsewhere
			// does not change it.
			var isShowAdBanner = false;
			if (_BtnAdBanner != null) {
				// ThrottleFirst passes one click and then ignores further clicks for 0.3 seconds.
				_BtnAdBanner
					.OnClickAsObservable ()
					.ThrottleFirst (TimeSpan.FromSeconds (0.3f))
					.Subscribe (_ => {
						isShowAdBanner = !isShowAdBanner;
						if (isShowAdBanner) {
							AdBanner.Show ();
						} else {
							AdBanner.Hide ();
						}
					});
			}

			var isShowAdRectangle = false;
			if (_BtnAdRectangle != null) {
				_BtnAdRectangle
					.OnClickAsObservable ()
					.ThrottleFirst (TimeSpan.FromSeconds (0.3f))
					.Subscribe (_ => {
						isShowAdRectangle = !isShowAdRectangle;
						if (isShowAdRectangle) {
							AdRectangle.Show ();
						} else {
							AdRectangle.Hide ();
						}
					});
			}

			if (_BtnAdPopup != null) {
				_BtnAdPopup
					.OnClickAsObservable ()
					.ThrottleFirst (TimeSpan.FromSeconds (0.3f))
					.Subscribe(_ => {
						UIManager
							.Instance
							.Show("SamplePopupAd")
							.SetClose(() => {
								AdRectanglePopup.Hide();
							});
						
						AdRectanglePopup.Show();
					});
			}
		}

		void Update ()
		{
		}
	}
}
