/*
 * Screen base that gives each subclass type one static instance. Instance searches lazily from the
 * object named "UI Root", and Awake registers the first instance that wakes. A later duplicate
 * only logs a warning and stays unregistered.
 */
using UnityEngine;


public class UISingletonScreen<T> : UIScreen where T : class
{   
    private static T m_Instance=null;
    
    protected GameObject m_GameObject;
    protected Transform m_Transform;
    
    public static T Instance
    {
        get
        {
            // Casting to UnityEngine.Object uses Unity's null test, so a destroyed instance counts
            // as missing and triggers a new search, inactive children included.
            if((m_Instance as UnityEngine.Object)==null)
            {
                GameObject lUIRoot = GameObject.Find("UI Root");
                if(lUIRoot!=null)
                {
                    T[] lScripts=lUIRoot.GetComponentsInChildren<T>(true);
                    if(lScripts!=null && lScripts.Length>0)
                    {
                        m_Instance=lScripts[0];
                    }
                }
            }
            
            return m_Instance;
        }
    }

    public override void Awake()
    {
        base.Awake();

        if ((m_Instance as UnityEngine.Object) != null)
        {
            // A different live instance is already registered, so this one keeps the old reference
            // and skips caching and DontDestroyOnLoad.
            if (this as T != m_Instance)
            {
                Debug.LogWarning("[Singleton]" + GetType().Name + ".Awake DEFINED");
                return;
            }
        }

        m_Instance = this as T;
        m_Transform = transform;
        m_GameObject = gameObject;
        if (m_Transform.parent == null)
        {
            // Root-level screens are kept alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
    }
}
