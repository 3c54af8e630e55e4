/*
 * Shows a shield counter and a pause button on the boss-fight HUD. InitialSetup reads the shield
 * count from BoostManager and passes it to SetupShieldUI, which shows the notifier and its "x"
 * count only while the shield boost is active; SetShieldText can also be called on its own to
 * update the count.
 */
using UnityEngine;

namespace Game.UI
{
	public class BossHUD : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private GameObject m_ShieldNotifier;
		[SerializeField]
		private UnityEngine.UI.Text m_ShieldsRemainingText;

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

		public void InitialSetup()
		{
			// Setup shield sprite
			SetupShieldUI(BoostManager.Instance.Shield.ShieldCount);
		}

		public void SetupShieldUI(int lShieldsLeft)
		{
			if (!BoostManager.Instance.Shield.BoostActive)
			{
				m_ShieldNotifier.SetActive(false);
			}
			else
			{
				m_ShieldNotifier.SetActive(true);
				SetShieldText(lShieldsLeft);
			}
		}

		#region Button Callbacks

		public void ButtonEvent_Pause()
		{
			// Pushes PausePopup onto the UIManager stack above this HUD.
			ZenveVio.UI.UIManager.Instance.Push<PausePopup>();
		}

		#endregion

		public void SetShieldText(int lShieldsLeft)
		{
			m_ShieldsRemainingText.text = "x" + lShieldsLeft.ToString();
		}
	}
}
