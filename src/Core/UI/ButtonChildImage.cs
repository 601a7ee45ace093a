/*
 * Keeps a child Image's alpha in step with its parent Button's interactable state. When the button
 * stops being interactable, the image takes DisableAlpha, or the button's disabled-colour alpha
 * when DisableAlpha is negative, and it goes back to alpha 1 once the button is interactable
 * again. UpdateEnable and UpdateDisable swap each other in the inherited _Update slot, so each one
 * only watches for the opposite change.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Utility;
using UnityGame.Core;

namespace UnityGame.Core.UI
{
	/// <summary> ボタンに応じて変化する子画像 </summary>
	public class ButtonChildImage : ActionBase
	{
		[SerializeField] private float DisableAlpha = -1;
		private Button _Button;
		private Image _Image;

		//------------------------------------------
		// 初期
		//------------------------------------------
		private void Awake()
		{
			_Button = transform.parent.GetComponent<Button>();

			if (_Button == null)
			{
				// 親がボタンでない場合は破棄
				Object.Destroy(this);
			}

			_Image = GetComponent<Image>();
		}
		// フレーム開始前
		private void Start()
		{
			if (_Button == null)
			{
				// 親がボタンでない場合は破棄済み
				return;
			}

			if (_Button.interactable)
			{
				// ボタンがクリック可能な場合
				_Update = UpdateEnable;
			}
			else
			{
				_Image.SetColorA(DisableAlpha >= 0 ? DisableAlpha : _Button.colors.disabledColor.a);
				_Update = UpdateDisable;
			}
		}
		// ボタンがクリック可能時になった時
		private void UpdateEnable()
		{
			if (_Button.interactable == false)
			{
				_Image.SetColorA(DisableAlpha >= 0 ? DisableAlpha : _Button.colors.disabledColor.a);
				_Update = UpdateDisable;
			}
		}
		// ボタンがクリック不可時になった時
		private void UpdateDisable()
		{
			if (_Button.interactable)
			{
				_Image.SetColorA(1);
				_Update = UpdateEnable;
			}
		}
	}
}
