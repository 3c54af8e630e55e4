namespace ZenveVio
{
    /// <summary>
    /// The same singleton under the ZenveVio name: Instance and the registered instance are those of
    /// the global SingletonMonoBehaviour for T.
    /// </summary>
    public class SingletonMonoBehaviour<T> : global::SingletonMonoBehaviour<T> where T : UnityEngine.MonoBehaviour
    {
    }
}
