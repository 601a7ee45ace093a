/*
 * The popup paired with the rectangle ad, with zero animation time and no background mask.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SamplePopupAd : UIBase
	{
		protected override float AnimSec {
			get {
				return 0f;
			}
		}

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
