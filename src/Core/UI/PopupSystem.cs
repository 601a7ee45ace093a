/*
 * Opens popups by name: Show publishes the name and a PopupParam on StreamPopup, and UIBase panels
 * whose type name matches pick it up. The same param object is returned, so callbacks set on it
 * after Show still reach the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Utility;
using UnityGame.Core;

namespace UnityGame.Core.UI
{
	/// <summary> ポップアップ表示制御クラス </summary>
	public abstract class PopupSystem : Singleton<PopupSystem>
	{
		//------------------------------------------
		// ローカル変数
		//------------------------------------------
		public Subject<Param2<string, PopupParam>> StreamPopup { get; } = new Subject<Param2<string, PopupParam>>();

		//------------------------------------------
		// ポップアップ制御
		//------------------------------------------
		/// <summary> ポップアップ表示 </summary>
		public PopupParam Show(string name, PopupParam param = null)
		{
			// A null param is replaced with a new one, so subscribers never receive null.
			param = param ?? new PopupParam();

			StreamPopup.OnNext(new Param2<string, PopupParam>(name, param));

			return param;
		}
	}
}
