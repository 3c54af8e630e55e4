// Stand-in for Ludiq's CoroutineRunner (Bolt not shipped): a hidden object that runs coroutines for code that is not a MonoBehaviour.
using UnityEngine;

namespace Ludiq
{
    public sealed class CoroutineRunner : MonoBehaviour
    {
        static CoroutineRunner s_Instance;

        public static CoroutineRunner instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject lObject = new GameObject("Coroutine Runner");
                    lObject.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(lObject);
                    s_Instance = lObject.AddComponent<CoroutineRunner>();
                }
                return s_Instance;
            }
        }
    }
}
