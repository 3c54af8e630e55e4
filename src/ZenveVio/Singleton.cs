using UnityEngine;

namespace ZenveVio
{
    /// <summary>
    /// A data asset singleton: Instance loads the asset named after the type from Resources, or
    /// creates one, and initializes it once. A MonoBehaviour type is found among the live objects or
    /// made on a new object.
    /// </summary>
    public abstract class Singleton<T> : ScriptableObject where T : Object
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
                    {
                        s_Instance = FindObjectOfType(typeof(T)) as T;

                        if (s_Instance == null)
                        {
                            s_Instance = new GameObject(typeof(T).Name).AddComponent(typeof(T)) as T;
                        }
                    }
                    else
                    {
                        s_Instance = Resources.Load<T>(typeof(T).Name);

                        if (s_Instance == null)
                        {
                            s_Instance = CreateInstance(typeof(T)) as T;
                        }
                    }

                    Singleton<T> lSingleton = s_Instance as Singleton<T>;
                    if (lSingleton != null)
                    {
                        lSingleton.Initialize();
                    }
                }

                return s_Instance;
            }
        }

        protected virtual void Initialize()
        {
        }
    }
}
