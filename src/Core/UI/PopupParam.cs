/*
 * Carries an argument object and optional close, decide and cancel callbacks to a popup; the
 * setters return the same instance, so calls can be chained. Each Call method runs its callback at
 * most once, clearing it afterwards, and does nothing when no callback is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.Utility;
using UnityGame.Core;
using UnityEngine.Events;

namespace UnityGame.Core.UI
{
	public class PopupParam
	{
		public object ArgumentObject
		{
			get;
			set;
		}

		private UnityAction _CallbackClose;
		private UnityAction _CallbackDecide;
		private UnityAction _CallbackCancel;

		public PopupParam SetClose(UnityAction act)
		{
			_CallbackClose = act;
			return this;
		}

		public PopupParam SetDecide(UnityAction act)
		{
			_CallbackDecide = act;
			return this;
		}

		public PopupParam SetCancel(UnityAction act)
		{
			_CallbackCancel = act;
			return this;
		}

		public void CallClose()
		{
			if (_CallbackClose != null)
			{
				_CallbackClose();
				_CallbackClose = null;
			}
		}

		public void CallDecide()
		{
			if (_CallbackDecide != null)
			{
				_CallbackDecide();
				_CallbackDecide = null;
			}
		}

		public void CallCancel()
		{
			if (_CallbackCancel != null)
			{
				_CallbackCancel();
				_CallbackCancel = null;
			}
		}
	}
}
