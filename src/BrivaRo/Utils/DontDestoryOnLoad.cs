using UnityEngine;

namespace BrivaRo.Utils
{
    /// <summary>
    /// Keeps its object alive across scene loads from the moment it is added. The object must be
    /// a root object, as Unity only keeps root objects.
    /// </summary>
    public class DontDestoryOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
