/*
 * Reveals a summary popup on request, plays a bean tween and counts the bean label up to the
 * collected total before GameController moves on to the end-of-level screen. SetText must store
 * the collected and total counts first, and OnShow hides the popup so that DisplayPopup can run
 * the sequence.
 */
using System.Collections;
using UnityEngine;

namespace Game.UI
{
	public class BossSummary : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private GameObject m_LevelSummaryPopup;

		[Header("~Tweens~")]
		[SerializeField]
		private EasyTween m_DoodleBeans;

		[Header("~Text~")]
		[SerializeField]
		private UnityEngine.UI.Text m_DoodleBeansText;

		private int m_DoodleBeansCollected;
		private int m_DoodleBeansInLevel;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			m_DoodleBeans.ChangeSetState(false);
			m_DoodleBeans.SetStartValues();
		}

		protected override void OnPoppedFromStack()
		{

		}

		protected override void OnShow()
		{
			m_LevelSummaryPopup.SetActive(false);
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

		public void DisplayPopup()
		{
			// While the popup is active, further calls are ignored, so the sequence cannot start a
			// second time.
			if (!m_LevelSummaryPopup.activeSelf)
			{
				StartCoroutine(RunThroughTweens());
			}
		}

		IEnumerator RunThroughTweens()
		{
			m_LevelSummaryPopup.SetActive(true);

			yield return new WaitForSeconds(0.5f);

			// Collectables
			int lDisplayNumber = 0;

			m_DoodleBeans.OpenCloseObjectAnimation();
			yield return new WaitForSeconds(m_DoodleBeans.GetAnimationDuration());

			// Counts up one bean every 0.1 seconds: 12 collected of 20 shows 1/20 through 12/20
			// over 1.2 seconds, and zero collected goes straight to the end screen.
			while (lDisplayNumber < m_DoodleBeansCollected)
			{
				lDisplayNumber++;
				m_DoodleBeansText.text = string.Format("{0}/{1}", lDisplayNumber, m_DoodleBeansInLevel);
				yield return new WaitForSeconds(0.1f);
			}

			GameController.Instance.StartEndOfLevelScreen();
		}

		public void SetText(int lBeansCollected, int lTotalBeans)
		{
			m_DoodleBeansCollected = lBeansCollected;
			m_DoodleBeansInLevel = lTotalBeans;

			m_DoodleBeansText.text = string.Format("{0}/{1}", 0, lTotalBeans);
		}
	}
}
