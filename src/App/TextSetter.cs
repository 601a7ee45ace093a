/*
 * Puts the in-game string chosen in the inspector into this object's text component once, at
 * Start, using GetText and TextData.InGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App
{
	public class TextSetter : MonoBehaviour
	{
		[SerializeField]
		private	TextData.TextInGame	_TextInGame	= TextData.TextInGame.MoneyUnit;

		private void Start()
		{
			var text	= gameObject.GetText();
			text.text	= TextData.InGame( _TextInGame );
		}
	}
}
