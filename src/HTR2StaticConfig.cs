/*
 * Claims the SingletonMonoBehaviour instance slot for the first HTR2StaticConfig to wake. A later
 * duplicate only logs a warning and returns. The instance survives scene loads only when it sits
 * on a root object.
 */
using UnityEngine;

public class HTR2StaticConfig : FuzzNetStaticConfig<HTR2StaticConfig>
{
    public override void Awake()
    {
        if (null != SingletonMonoBehaviour<HTR2StaticConfig>.m_Instance && this != SingletonMonoBehaviour<HTR2StaticConfig>.m_Instance)
        {
            Debug.LogWarning(string.Format("[Singleton]{0}.Awake DEFINED", GetType().Name));

            return;
        }
        
        SingletonMonoBehaviour<HTR2StaticConfig>.m_Instance = this;

        if (transform == transform.root)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
