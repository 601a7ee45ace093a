/*
 * Shows one shared dimming background behind the frontmost open popup that uses a background.
 * Start collects UIBase components from its children, or from its parent's children when there are
 * none. Each frame, Update picks the shown popup with the highest sibling index, gives the
 * background its original alpha when that popup masks and 1/255 otherwise, and moves the
 * background just before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Linq;
using UnityGame.Utility;
using UnityGame.Core;

namespace UnityGame.Core.UI
{
	/// <summary> 画面背景が暗くなる制御 </summary>
	public class PopupBg : MonoBehaviour
	{
		private GameObject _UI;
		private GameObject _Root;
		private List<UIBase> _ListUI;
		private float _BgAlpha;

		//------------------------------------------
		// 初期
		//------------------------------------------
		// 初期化
		private void Awake()
		{
			_UI = name.Equals(GetType().Name) ? gameObject : transform.Find(GetType().Name)?.gameObject;
			_Root = _UI.FindEx("Root");
			_BgAlpha = _Root.GetImage().color.a;
		}
		// フレームが開始する前
		private void Start()
		{
			_ListUI = transform.GetComponentsInChildren<UIBase>()?.ToList();

			if (_ListUI == null || _ListUI.Count == 0)
			{
				_ListUI = transform.parent?.GetComponentsInChildren<UIBase>().ToList();
			}
		}
		// フレーム更新
		private void Update()
		{
			var isShow = false;
			var maxIndex = 0;

			_ListUI.ForEach(d =>
			{
				if (d.IsEnableBg && d.IsShow)
				{
					isShow = true;
					maxIndex = Mathf.Max(maxIndex, d.SiblingIndex);

					if (maxIndex == d.SiblingIndex)
					{
						_Root.GetImage().SetColorA(d.IsBgMask ? _BgAlpha : 1f / 255f);
					}
				}
			});

			_Root.SetActive(isShow);

			if (isShow == true)
			{
				// For example, a popup at index 4 puts the background at index 3; Max keeps it at
				// 0 when the popup is first.
				_UI.transform.SetSiblingIndex(Mathf.Max(maxIndex - 1, 0));
			}
		}
	}
}
