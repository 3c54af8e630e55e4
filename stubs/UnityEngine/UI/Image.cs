// Stand-in for the Unity engine's UnityEngine.UI.Image (engine not shipped): holds its sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>
        /// Kept within 0..1, as Unity does.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
