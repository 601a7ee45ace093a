/*
 * A popup that keeps the default behaviour except for turning IsBgMask off.
 */
using UnityEngine;
using UniRx;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SamplePopup2 : UIBase
	{
		public override bool IsBgMask {
			get {
				return false;
			}
		}

		void Start ()
		{
		}

		void Update ()
		{
		}
	}
}
