/*
 * Slides a boss name banner in from the left, bends game speed along a curve for a set real-time
 * duration, then calls HideBanner. Pushing measures the root canvas width for the banner's start
 * position, resets the tagline tween and starts the slide-in. OnShow starts the HideDelay timer,
 * and OnHide or a repeat show stops any timer already running. The tween callbacks play the
 * tagline and pop the screen, and popping starts the boss HUD through GameController.
 */
using System.Collections;
using UnityEngine;

namespace Game.UI
{
	public class BossNameScreen : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private EasyTween m_BossInfoBannerTween;

		[SerializeField]
		private AnimationCurve m_BossInfoBannerTweenCurve;

		[SerializeField]
		private EasyTween m_TaglineBannerTween;

		[SerializeField]
		private UnityEngine.UI.Text m_BossName;

		[SerializeField]
		private UnityEngine.UI.Text m_BossTag;

		[SerializeField]
		private AnimationCurve m_TimeDilation;

		[SerializeField]
		private float m_ShowDuration = 4f;

		private Vector2 m_BossInfoTweenStartPos;
		private Vector2 m_BossInfoTweenEndPos;

		private Coroutine m_Timer;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			Canvas rootCanvas = this.gameObject.GetComponent<Canvas>().rootCanvas;
			float rootCanvasWidth = rootCanvas.GetComponent<RectTransform>().rect.width;

			// Starting one full canvas width to the left keeps the banner off-screen before it
			// moves to the origin; on a 1080-wide canvas it starts at x = -1080.
			m_BossInfoTweenStartPos = new Vector2(-rootCanvasWidth, 0);
			m_BossInfoTweenEndPos = new Vector2(0, 0);

			// Setup tweens
			m_TaglineBannerTween.ChangeSetState(false);
			m_TaglineBannerTween.SetStartValues();

			// Start show banner
			ShowBanner();
		}

		protected override void OnPoppedFromStack()
		{
			// Setup HUD
			GameController.Instance.StartBossHUD();
		}

		protected override void OnShow()
		{
			if (m_Timer != null)
			{
				StopCoroutine(m_Timer);
				m_Timer = null;
			}

			m_Timer = StartCoroutine(HideDelay());
		}

		protected override void OnHide()
		{
			if (m_Timer != null)
			{
				StopCoroutine(m_Timer);
				m_Timer = null;
			}
		}

		protected override void OnGainedFocus()
		{

		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		IEnumerator HideDelay()
		{
			float lTime = 0;
			// Unscaled delta keeps the duration in real seconds while the curve changes timeScale:
			// with a 4 second duration, the curve is sampled at 0.5 after 2 seconds.
			while (lTime < m_ShowDuration)
			{
				float lT = lTime / m_ShowDuration;
				Time.timeScale = m_TimeDilation.Evaluate(lT);

				lTime += Time.unscaledDeltaTime;

				yield return null;
			}

			HideBanner();

			Time.timeScale = 1f;

			m_Timer = null;
		}

		public void ShowBanner()
		{
			m_BossInfoBannerTween.SetAnimationPosition(m_BossInfoTweenStartPos, m_BossInfoTweenEndPos, m_BossInfoBannerTweenCurve, m_BossInfoBannerTweenCurve);
			m_BossInfoBannerTween.ChangeSetState(false);
			m_BossInfoBannerTween.OpenCloseObjectAnimation();
		}

		public void HideBanner()
		{
			m_BossInfoBannerTween.ChangeSetState(true);
			m_BossInfoBannerTween.OpenCloseObjectAnimation();
		}

		#region Tween Callbacks

		public void TweenCallback_ShowTagline()
		{
			m_TaglineBannerTween.OpenCloseObjectAnimation();
		}

		public void TweenCallback_EndPopup()
		{
			ZenveVio.UI.UIManager.Instance.Pop();
		}

		#endregion

		public void SetBossNameText(string lBossName)
		{
			m_BossName.text = lBossName;
		}

		public void SetBossTagText(string lBossTag)
		{
			m_BossTag.text = lBossTag;
		}
	}
}
