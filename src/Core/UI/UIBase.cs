/*
 * Base behaviour for a popup panel. Awake finds the panel's Root and its CanvasGroup, subscribes
 * to PopupSystem.StreamPopup for messages that carry this component's type name, and hooks up
 * ButtonClose, ButtonDecide and ButtonCancel when they exist. OnOpen fades the root in; OnClose
 * fades it out, deactivates it, then fires the param's close callback. Decide and cancel first run
 * their own callback and sound, then mute the close sound and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Utility;
using UnityEngine.Events;
using UnityGame.Core;
using System.Linq;

namespace UnityGame.Core.UI
{

	//--------------------------------
	// UIの基本機能
	//--------------------------------
	public class UIBase : MonoBehaviour
	{
		/// <summary>
		/// Fade time in seconds, used for both opening and closing.
		/// </summary>
		protected virtual float AnimSec { get; set; } = 0.3f;

		//--------------------------------
		// 変数
		//--------------------------------
		protected GameObject _UI;
		protected CanvasGroup _CanvasGroup;
		protected Vector2 _CanvasSize;
		protected PopupParam _PopupParam;
		/// <summary>
		/// Set by decide or cancel so the OnClose that follows skips its own sound; OnOpen and
		/// OnClose reset it.
		/// </summary>
		private bool _IsIgnoreCloseSe;

		/// <summary> 背景を活用するかどうか </summary>
		public virtual bool IsEnableBg => true;

		/// <summary> 背景のマスクをするかどうか </summary>
		public virtual bool IsBgMask => true;

		/// <summary> 開いているかどうか </summary>
		public bool IsShow
		{
			get;
			set;
		}

		/// <summary> インデックス </summary>
		public int SiblingIndex => transform.GetSiblingIndex();

		/// <summary> 初期化 </summary>
		protected virtual void Awake()
		{
			// The panel is this GameObject when its name equals the class name; otherwise it is a
			// child with that name.
			var ui = name.Equals(GetType().Name) ? gameObject : transform.Find(GetType().Name)?.gameObject;

			// 開く画像
			_UI = ui.FindEx("Root");

			// 開くコンポーネント
			_CanvasGroup = _UI.GetComponent<CanvasGroup>();

			var canvasScaler = ui.GetComponent<CanvasScaler>();
			// Falls back to a CanvasScaler on a parent; _CanvasSize stays zero when none is found.
			canvasScaler = canvasScaler ? canvasScaler : ui.GetComponentInParent<CanvasScaler>();

			if (canvasScaler)
			{
				_CanvasSize = canvasScaler.referenceResolution;
			}

			// 開くときの情報を登録
			PopupSystem.Instance.StreamPopup
				.Where(d => d.Param0.Equals(GetType().Name))
				.Select(d => d.Param1)
				.Subscribe(d =>
				{
					// Stored before OnOpen, so the buttons act on the param of the latest Show. A
					// second Show while the panel is open replaces the first param, and that
					// param's close callback is then never called.
					_PopupParam = d;
					OnOpen();
				});

			// Each button is optional; ThrottleFirst ignores clicks within 0.3 seconds of an
			// accepted one.
			var buttonClose = _UI.FindObject("ButtonClose");

			if (buttonClose != null)
			{
				var button = buttonClose.GetComponent<Button>();

				if (button != null)
				{
					// 閉じるクリックを監視
					button.OnClickAsObservable()
						.ThrottleFirst(TimeSpan.FromSeconds(0.3f))
						.Subscribe(_ =>
					{
						OnClose();
					});
				}
			}

			var buttonDecide = _UI.FindObject("ButtonDecide");

			if (buttonDecide != null)
			{
				var buttonDecideButton = buttonDecide.GetComponent<Button>();

				if (buttonDecideButton != null)
				{
					// 決定クリックを監視
					buttonDecideButton.OnClickAsObservable()
						.ThrottleFirst(TimeSpan.FromSeconds(0.3f))
						.Subscribe(_ =>
						{
							OnDecide();
						});
				}
			}

			var buttonCancel = _UI.FindObject("ButtonCancel");

			if (buttonCancel != null)
			{
				var buttonCancelButton = buttonCancel.GetComponent<Button>();

				if (buttonCancelButton != null)
				{
					// キャンセルクリックを監視
					buttonCancelButton.OnClickAsObservable()
						.ThrottleFirst(TimeSpan.FromSeconds(0.3f))
						.Subscribe(_ =>
						{
							OnCancel();
						});
				}
			}
		}

		//--------------------------------
		// 開閉処理
		//--------------------------------
		public virtual void OnOpen()
		{
			// IsShow turns true at once, so PopupBg counts the panel as open during the fade-in.
			IsShow = true;
			_UI.SetActive(true);
			_IsIgnoreCloseSe = false;
			OpenAnim();
			PlaySeOpen();
		}

		public virtual void OnClose()
		{
			// IsShow turns false at once while the fade-out still runs; the param is cleared only
			// when the fade-out completes.
			IsShow = false;

			CloseAnim(() =>
			{
				_UI.SetActive(false);

				if (_PopupParam == null)
				{
					return;
				}

				// The close callback runs only after the fade-out has finished and the root is
				// inactive.
				_PopupParam.CallClose();

				_PopupParam = null;
			});

			if (_IsIgnoreCloseSe == false)
			{
				PlaySeClose();
			}

			_IsIgnoreCloseSe = false;
		}

		public virtual void OnDecide()
		{
			// Decide fires before close, so a listener that set both sees decide first and close
			// after the fade.
			_PopupParam?.CallDecide();

			PlaySeDecide();

			// The decide sound has already played, so the close sound is skipped.
			_IsIgnoreCloseSe = true;

			OnClose();
		}

		public virtual void OnCancel()
		{
			_PopupParam?.CallCancel();

			PlaySeCancel();

			_IsIgnoreCloseSe = true;

			OnClose();
		}

		//--------------------------------
		// アニメーション
		//--------------------------------
		protected virtual void OpenAnim()
		{
			if (_CanvasGroup != null)
			{
				// Input stays blocked until the fade-in has completed. A close fade still running
				// is stopped, so it cannot hide the popup again.
				LeanTween.cancel(_CanvasGroup.gameObject);
				_CanvasGroup.interactable = false;
				_CanvasGroup.alpha = 0;

				LeanTween.alphaCanvas(_CanvasGroup, 1, AnimSec)
					.setOnComplete(() =>
					{
						_CanvasGroup.interactable = true;
					});
			}
		}

		protected virtual void CloseAnim(UnityAction cb)
		{
			if (_CanvasGroup != null)
			{
				// Input is blocked from the start of the fade-out; with no CanvasGroup the
				// callback runs at once.
				_CanvasGroup.interactable = false;

				LeanTween.alphaCanvas(_CanvasGroup, 0, AnimSec)
					.setOnComplete(() =>
					{
						cb();
					});
			}
			else
			{
				cb();
			}
		}

		//--------------------------------
		// SE再生
		//--------------------------------
		protected virtual void PlaySeOpen()
		{
			SoundSystem.Instance?.PlaySe(SeId.PopupOpen);
		}

		protected virtual void PlaySeClose()
		{
			SoundSystem.Instance?.PlaySe(SeId.PopupClose);
		}

		/// <summary>
		/// Decide reuses the open sound, and cancel reuses the close sound.
		/// </summary>
		protected virtual void PlaySeDecide()
		{
			SoundSystem.Instance?.PlaySe(SeId.PopupOpen);
		}

		protected virtual void PlaySeCancel()
		{
			SoundSystem.Instance?.PlaySe(SeId.PopupClose);
		}
	}
}
