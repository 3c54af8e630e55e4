/*
 * Triggers GameController's result step when pushed, and offers buttons that return to the ship,
 * continue or replay the level. SetupButtonVisibility switches between two layouts: with continue,
 * the continue and external ship buttons show; without it, only the internal ship button shows.
 */
using UnityEngine;

namespace Game.UI
{
	public class EndOfLevelScreen : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private GameObject m_ContinueButton;
		[SerializeField]
		private GameObject m_BackToShipInternal;
		[SerializeField]
		private GameObject m_BackToShipExternal;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			GameController.Instance.Result();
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

		public void SetupButtonVisibility(bool lShouldShowContinue)
		{
			if (lShouldShowContinue)
			{
				m_ContinueButton.SetActive(true);
				m_BackToShipInternal.SetActive(false);
				m_BackToShipExternal.SetActive(true);
			}
			else
			{
				m_ContinueButton.SetActive(false);
				m_BackToShipInternal.SetActive(true);
				m_BackToShipExternal.SetActive(false);
			}
		}

		#region Button Callbacks

		public void ButtonEvent_BackToShip()
		{
			PlayerController.Instance.EndGame(false);
			Transporter.Instance.HideGameObject();
		}

		public void ButtonEvent_Continue()
		{
			PlayerController.Instance.CallOutroAnim();

			// Continue clears the whole UI stack instead of popping only this screen, which leaves
			// no panels over the outro animation.
			ZenveVio.UI.UIManager.Instance.ClearStack();
		}

		public void ButtonEvent_Restart()
		{
			PlayerController.Instance.ReplayLevel();
			Transporter.Instance.HideGameObject();
		}

		#endregion
	}
}
