/*
 * Sets the label to the localised loading text each time the screen is pushed; SetLoadingText lets
 * callers replace the message.
 */
using UnityEngine;

namespace Game.UI
{
	public class InitialLoadingScreen : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private UnityEngine.UI.Text m_LoadingText;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			// Each push resets the label and replaces any text a caller set earlier.
			SetLoadingText(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Loading));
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

		public void SetLoadingText(string lText)
		{
			m_LoadingText.text = lText;
		}
	}
}
