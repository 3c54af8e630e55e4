// Stand-in for the Unity engine's UnityEngine.UI.Text (engine not shipped): holds the string it would draw.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        /// <summary>
        /// Setting null stores an empty string, as Unity does.
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
