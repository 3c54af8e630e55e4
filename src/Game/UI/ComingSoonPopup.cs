/*
 * Shows a plain message popup. InitialSetup stores the text and an optional action, and the OK
 * button pops the popup and then runs that action if one was given.
 */
using UnityEngine;

namespace Game.UI
{
	public class ComingSoonPopup : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private UnityEngine.UI.Text m_PopupText;
		private System.Action m_ButtonCallback;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{

		}

		protected override void OnPoppedFromStack()
		{

		}

		protected override void OnShow()
		{

		}

		protected override void OnHide()
		{

		}

		protected override void OnGainedFocus()
		{

		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		public void InitialSetup(string lPopupText, System.Action lButtonCallback = null)
		{
			m_ButtonCallback = lButtonCallback;
			SetPopupText(lPopupText);
		}

		#region Button Callbacks

		public void ButtonEvent_OkButton()
		{
			// Popping first means the callback runs with this popup already off the UI stack.
			ZenveVio.UI.UIManager.Instance.Pop();

			if (m_ButtonCallback != null)
			{
				m_ButtonCallback();
			}
		}

		#endregion

		public void SetPopupText(string lText)
		{
			m_PopupText.text = lText;
		}
	}
}
