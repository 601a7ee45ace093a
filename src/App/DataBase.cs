/*
 * Abstract ScriptableObject base that gives every data asset a Name field.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> データ用基底 </summary>
	public abstract class DataBase : ScriptableObject
	{
		public string Name;
	}
}
