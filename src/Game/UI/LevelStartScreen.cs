/*
 * Slides a level-name banner in from the left edge of the root canvas with an EasyTween, can play
 * it out again with HideBanner, and pops itself from the UIManager stack when
 * TweenCallback_EndPopup is called.
 */
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class LevelStartScreen : ZenveVio.UI.UIPanel
    {
        [SerializeField]
        private EasyTween m_NameBannerTween;
        [SerializeField]
        public AnimationCurve m_TweenCurve;

        [SerializeField]
        private Text m_LevelName;

        private Vector2 m_TweenStartPos;
        private Vector2 m_TweenEndPos;
        
        protected override void OnPushedToStack()
        {
            Canvas lCanvas = gameObject.GetComponent<Canvas>().rootCanvas;
            float lWidth = lCanvas.GetComponent<RectTransform>().rect.width;

            // The start point is one full canvas width left of the end point at the same height.
            // For example, a 1920-wide canvas gives (-1920, 170) to (0, 170), so the banner begins
            // off screen.
            m_TweenStartPos = new Vector2(-lWidth, 170.0f);
            m_TweenEndPos = new Vector2(0.0f, 170.0f);
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow()
        {
            // Resets the banner to the off-screen start each time the panel is shown, so every
            // showing slides in from the same place.
            m_NameBannerTween.GetComponent<RectTransform>().anchoredPosition = m_TweenStartPos;
        }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void ShowBanner()
        {
            m_NameBannerTween.SetAnimationPosition(m_TweenStartPos, m_TweenEndPos, m_TweenCurve, m_TweenCurve);
            m_NameBannerTween.ChangeSetState(false);
            m_NameBannerTween.OpenCloseObjectAnimation();
        }

        public void HideBanner()
        {
            m_NameBannerTween.ChangeSetState(true);
            m_NameBannerTween.OpenCloseObjectAnimation();
        }

        public void TweenCallback_EndPopup()
        {
            UIManager.Instance.Pop();
        }

        public void SetLevelNameText(string lLevelName)
        {
            m_LevelName.text = lLevelName;
        }
    }
}
