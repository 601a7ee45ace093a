/*
 * A sample controller that also publishes a score. From Start it pushes a rising count each second
 * into a subject, and popups read that subject through GetScore. Its click handlers demo chained
 * fades, two popups with callbacks, and activating a pooled particle effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Core;
using UnityGame.Touch;
using UnityGame.Utility;

namespace UnityGame.App.Sample
{
	public class SampleUI : ActionBase, IObservableScore
	{
		private Subject<int> _StreamScore = new Subject<int>();

		void Start ()
		{
			_Update = () => {
				Debug.Log ("update test");
				SetNothing ();
			};
			DelayAction (1f, () => {
				Debug.Log ("DelayAction test");
			});

			var score = 0;
			Observable
				.Interval (System.TimeSpan.FromSeconds (1.0))
				.Subscribe (_ => {
					// The first value sent is 0, counting up by one each second, until this object
					// is destroyed.
					_StreamScore.OnNext (score++);
				}).AddTo (gameObject);
		}

		public IObservable<int> GetScore ()
		{
			return _StreamScore;
		}

		public void OnClickTestFade()
		{
			// Each fade starts in the previous fade's completion callback: black out and black in
			// at 0.5 seconds each, then white out and white in at 1 second each, 3 seconds in all.
			FadeManager.Instance.BlackOut (0.5f, () => {
				FadeManager.Instance.BlackIn (0.5f, () => {
					FadeManager.Instance.WhiteOut (1f, () => {
						FadeManager.Instance.WhiteIn (1f);
					});
				});
			});

		}

		public void OnClickTestPopup()
		{
			UIManager
				.Instance
				.Show("SamplePopup1")
				.SetClose(() => {
					Debug.Log("ShowSamplePopup1 close");
				});
		}

		public void OnClickTestShare()
		{
			UIManager
				.Instance
				.Show("SamplePopup2")
				.SetDecide(() => {
					Debug.Log("ShowSamplePopup2 decide");
				})
				.SetCancel(() => {
					Debug.Log("ShowSamplePopup2 cancel");
				})
				.SetClose(() => {
					Debug.Log("ShowSamplePopup2 close");
				});
		}

		public void OnClickTestPooler()
		{
			EffectManager
				.Instance
				.Activate (EffectType.SampleParticle, Vector3.zero, this.transform);
		}
	}
}
