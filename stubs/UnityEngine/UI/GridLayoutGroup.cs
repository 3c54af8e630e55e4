// Stand-in for the Unity engine's UnityEngine.UI.GridLayoutGroup (engine not shipped): nothing is drawn, so children are not arranged.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Unity places the children in grid cells here. Nothing is drawn and nothing reads the
        /// children's positions back, so there is nothing to do.
        /// </summary>
        public void SetLayoutVertical()
        {
        }
    }
}
