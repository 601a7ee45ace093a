/*
 * Adjusts a UI RectTransform once, in Awake, when AdUtility reports an iPhone X style screen, then
 * removes itself. A scaled element loses 234 units of height and moves down 30. Otherwise an
 * element above the origin moves down by the header margin and one below moves up by the footer
 * margin. An element exactly at y 0 is left as it is.
 */
using UnityEngine;

namespace UnityGame.App
{
	public class SafeAreaSetter : MonoBehaviour
	{
		[SerializeField]
		private	bool		_IsScaling	= false;

		private void Awake()
		{
			if (Ad.AdUtility.IsIphoneX())
			{
				var scaler				= GetComponentInParent<UnityEngine.UI.CanvasScaler>();
				float refPixelsPerUnit	= scaler.referencePixelsPerUnit;


				RectTransform tf		= GetComponent<RectTransform>();
				if ( _IsScaling )			// Scalingされているので
				{
					Vector2 size	= tf.sizeDelta;
					size.y			-= 234.0f;
					tf.sizeDelta	= size;
					tf.AddAnchoredPositionY( -30 );
				}
				else if ( 0 < transform.position.y )	// 上にくっついている場合
				{
					tf.AddAnchoredPositionY( -Ad.AdUtility.SafeAreaMarginHeader );
				}
				else if ( transform.position.y < 0 )	// 下にくっついている場合
				{
					tf.AddAnchoredPositionY( Ad.AdUtility.SafeAreaMarginFooter );
				}
			}

			// Removed on every device, whether or not it changed anything.
			Destroy( this );
		}
	}
}
