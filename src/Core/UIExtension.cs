/*
 * Changes one part of a UI value and keeps the rest: the alpha of a Graphic's color, or one axis
 * of a RectTransform's anchored position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame
{
	//----------------------------------------------
	// UI の拡張クラス
	// In the root namespace, so every script of the game sees it.
	//----------------------------------------------
	public static class UIExtension
	{
		/// <summary> 透明度だけ変更 </summary>
		public static void SetColorA(this Graphic graphic, float a)
		{
			// Color is a struct, so the read returns a copy; the new alpha takes effect only when
			// the whole color is assigned back.
			var color = graphic.color;
			color.a = a;
			graphic.color = color;
		}

		public static void SetAnchoredPositionX(this RectTransform rect, float x)
		{
			rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
		}

		public static void SetAnchoredPositionY(this RectTransform rect, float y)
		{
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
		}

		public static void AddAnchoredPositionY(this RectTransform rect, float y)
		{
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + y);
		}
	}
}
