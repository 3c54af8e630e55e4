// Stand-in for the Unity engine's CanvasGroup (engine not shipped): holds the group's alpha.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value; }
        }
    }
}
