using UnityEngine;

/// <summary>
/// One live instance per type T: the first Awake registers it, and Instance finds it among the
/// live objects when it is not registered yet. Instance is null when there is none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T m_Instance;

    protected Transform m_Transform;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// The instance outside play mode, looked up the same way.
    /// </summary>
    public static T EditorInstance
    {
        get
        {
            return Instance;
        }
    }

    /// <summary>
    /// A second instance logs a warning and stays unregistered.
    /// </summary>
    public virtual void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Debug.LogWarning(string.Format("[Singleton]{0}.Awake DEFINED", GetType().Name));

            return;
        }

        m_Instance = this as T;
    }
}
