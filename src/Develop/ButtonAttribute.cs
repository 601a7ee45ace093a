/*
 * An Inspector attribute that stores a method name, a button label and call arguments on a field,
 * for drawing code to read. AllowMultiple lets several of them sit on one field.
 */
using System;
using UnityEngine;

namespace UnityGame.Develop
{
	#region ButtonAttribute

	/// <summary> Inspector 上に ボタンを表示 </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public sealed class ButtonAttribute : PropertyAttribute
	{
		#region Publics

		public string Function { get; private set; }
		public string Name { get; private set; }
		public object[] Parameters { get; private set; }

		public ButtonAttribute( string function, string name, params object[] parameters )
		{
			Function = function;
			Name = name;
			Parameters = parameters;
		}

		#endregion Publics
	}

	#endregion ButtonAttribute
}
