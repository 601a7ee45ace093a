/*
 * Keeps a child Text's alpha in step with its parent Button: the disabled-colour alpha while the
 * button is not interactable, and alpha 1 when it is. UpdateEnable and UpdateDisable swap each
 * other in the inherited _Update slot, so each one checks only for the next change.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Utility;
using UnityGame.Core;

namespace UnityGame.Core.UI
{
	/// <summary> ボタンに応じて変化する子テキスト </summary>
	public class ButtonChildText : ActionBase
	{
		private Button _Button;
		private Text _Text;

		//------------------------------------------
		// 初期
		//------------------------------------------
		// フレームが開始する前
		private void Start()
		{
			_Button = transform.parent.GetComponent<Button>();

			if (_Button == null)
			{
				// 親がボタンでない場合は破棄
				Object.Destroy(this);
				// Destroy takes effect later, so this return is what stops the rest of the setup
				// from running.
				return;
			}

			_Text = GetComponent<Text>();

			if (_Button.interactable)
			{
				// ボタンがクリック可能な場合
				_Update = UpdateEnable;
			}
			else
			{
				_Text.SetColorA(_Button.colors.disabledColor.a);
				_Update = UpdateDisable;
			}
		}
		// ボタンがクリック可能時になった時
		private void UpdateEnable()
		{
			if (_Button.interactable == false)
			{
				_Text.SetColorA(_Button.colors.disabledColor.a);
				_Update = UpdateDisable;
			}
		}
		// ボタンがクリック不可時になった時
		private void UpdateDisable()
		{
			if (_Button.interactable )
			{
				_Text.SetColorA(1);
				_Update = UpdateEnable;
			}
		}
	}
}
