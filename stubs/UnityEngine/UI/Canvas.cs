// Stand-in for the Unity engine's Canvas (engine not shipped): finds the root canvas of a nested UI.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// The canvas nearest the hierarchy's root among this one and its parents' canvases;
        /// this canvas itself when none of its parents has one.
        /// </summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas lRoot = this;
                for (Transform lParent = transform.parent; lParent != null; lParent = lParent.parent)
                {
                    Canvas lCanvas = lParent.GetComponent<Canvas>();
                    if (lCanvas != null)
                    {
                        lRoot = lCanvas;
                    }
                }
                return lRoot;
            }
        }
    }
}
