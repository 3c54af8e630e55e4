// Stand-in for the Unity engine's SceneManagement (engine not shipped): scenes are builders registered by the host; loading runs one on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        SceneManager.SceneData Data
        {
            get { return SceneManager.GetData(m_Handle); }
        }

        public int handle
        {
            get { return m_Handle; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.loaded; }
        }

        /// <summary>
        /// IsValid here is the same as isLoaded, so a scene that is still loading or already
        /// unloaded counts as invalid, whereas in Unity a scene that is still loading
        /// asynchronously is already valid though not yet loaded.
        /// </summary>
        public bool IsValid()
        {
            return isLoaded;
        }

        // The scene's root objects, in creation order.
        public GameObject[] GetRootGameObjects()
        {
            if (!IsValid())
            {
                throw new ArgumentException("The scene is invalid.");
            }
            List<GameObject> lRoots = new List<GameObject>();
            foreach (Object lObject in Object.s_Live.Values)
            {
                GameObject lGameObject = lObject as GameObject;
                if (lGameObject != null && lGameObject.m_Transform.m_Parent == null && lGameObject.m_SceneHandle == m_Handle)
                {
                    lRoots.Add(lGameObject);
                }
            }
            return lRoots.ToArray();
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_Handle == m_Handle;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public class SceneManager
    {
        internal const int kDontDestroyOnLoadHandle = -1;

        internal sealed class SceneData
        {
            public int handle;
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        sealed class Registration
        {
            public string name;
            public int buildIndex;
            public Action builder;
        }

        sealed class PendingOperation
        {
            public Registration scene;
            public LoadSceneMode mode;
            public SceneData unload;
            public AsyncOperation operation;
            public int frame;
        }

        static readonly List<Registration> s_Registered = new List<Registration>();
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<PendingOperation> s_Pending = new List<PendingOperation>();
        static int s_NextHandle = 1;
        static int s_ActiveHandle;
        // The scene whose builder is running (0 when none): objects created meanwhile belong to it.
        internal static int s_BuildingHandle;
        internal static readonly List<GameObject> s_LoadingObjects = new List<GameObject>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            ResetAll();
        }

        // Also at EngineLoop.Reset: no scene loaded, registered or asked for, and nobody listening to their events.
        internal static void ResetAll()
        {
            s_Registered.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_NextHandle = 1;
            s_Scenes.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_LoadingObjects.Clear();
            s_ActiveHandle = 0;
            s_BuildingHandle = 0;
            s_Started = false;
            s_Scenes[kDontDestroyOnLoadHandle] = new SceneData { handle = kDontDestroyOnLoadHandle, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
        }

        internal static SceneData GetData(int handle)
        {
            SceneData lData;
            return s_Scenes.TryGetValue(handle, out lData) ? lData : null;
        }

        internal static int CreationSceneHandle
        {
            get { return s_BuildingHandle != 0 ? s_BuildingHandle : s_ActiveHandle; }
        }

        /// <summary>Stand-in only: the builder creates the scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            s_Registered.RemoveAll(r => r.name == name);
            s_Registered.Add(new Registration { name = name, buildIndex = buildIndex, builder = builder });
        }

        #region Queries

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData lData in s_Loaded)
            {
                if (NameMatches(lData.name, name))
                {
                    return new Scene(lData.handle);
                }
            }
            return new Scene(0);
        }

        #endregion

        #region Loading

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(FindByName(sceneName), mode, null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Queue(FindByIndex(sceneBuildIndex), mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(FindByName(sceneName), mode, new AsyncOperation());
        }

        /// <summary>
        /// This stub queues the unload of any loaded scene, the last remaining one included,
        /// whereas Unity refuses to unload the last loaded scene and logs an error instead.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return QueueUnload(GetData(GetSceneByName(sceneName).handle));
        }

        static Registration FindByName(string sceneName)
        {
            foreach (Registration lRegistration in s_Registered)
            {
                if (NameMatches(lRegistration.name, sceneName))
                {
                    return lRegistration;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
            return null;
        }

        static Registration FindByIndex(int sceneBuildIndex)
        {
            foreach (Registration lRegistration in s_Registered)
            {
                if (lRegistration.buildIndex == sceneBuildIndex)
                {
                    return lRegistration;
                }
            }
            Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
            return null;
        }

        // A scene may be asked for by its name or by its asset path ("Assets/Levels/Name.unity").
        static bool NameMatches(string sceneName, string requested)
        {
            if (requested == null)
            {
                return false;
            }
            if (requested == sceneName)
            {
                return true;
            }
            string lShort = requested.Substring(requested.LastIndexOf('/') + 1);
            if (lShort.EndsWith(".unity", StringComparison.OrdinalIgnoreCase))
            {
                lShort = lShort.Substring(0, lShort.Length - ".unity".Length);
            }
            return lShort == sceneName;
        }

        // Unknown scenes give null (the error is already logged).
        static AsyncOperation Queue(Registration scene, LoadSceneMode mode, AsyncOperation operation)
        {
            if (scene == null)
            {
                return null;
            }
            s_Pending.Add(new PendingOperation { scene = scene, mode = mode, operation = operation, frame = Time.frameCount });
            return operation;
        }

        static AsyncOperation QueueUnload(SceneData scene)
        {
            if (scene == null)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            AsyncOperation lOperation = new AsyncOperation();
            s_Pending.Add(new PendingOperation { unload = scene, operation = lOperation, frame = Time.frameCount });
            return lOperation;
        }

        // Called by EngineLoop at the start of a frame: runs the loads and unloads asked for on earlier frames.
        internal static void ProcessPendingOperations()
        {
            if (s_Pending.Count == 0)
            {
                return;
            }
            foreach (PendingOperation lOperation in s_Pending.ToArray())
            {
                // An operation held by allowSceneActivation false is skipped while the operations
                // queued after it still run in this stub, whereas in Unity a held scene operation
                // also holds back the scene operations queued behind it.
                if (lOperation.frame >= Time.frameCount || (lOperation.operation != null && !lOperation.operation.allowSceneActivation))
                {
                    continue;
                }
                s_Pending.Remove(lOperation);
                if (lOperation.unload != null)
                {
                    Unload(lOperation.unload);
                }
                else
                {
                    Load(lOperation.scene, lOperation.mode);
                }
                if (lOperation.operation != null)
                {
                    lOperation.operation.Complete();
                }
            }
        }

        // Whether the game's [RuntimeInitializeOnLoadMethod] methods have run: once per start, around the first scene load.
        static bool s_Started;

        /// <summary>
        /// Load calls this only with BeforeSceneLoad and AfterSceneLoad, once around the first
        /// load, so methods marked with Unity's other, earlier load types (such as
        /// SubsystemRegistration or AfterAssembliesLoaded) are never invoked in this stub, unlike
        /// in Unity, which runs them at startup.
        /// </summary>
        static void RunStartupMethods(RuntimeInitializeLoadType loadType)
        {
            foreach (System.Reflection.Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (Array.Find(lAssembly.GetReferencedAssemblies(), a => a.Name == typeof(SceneManager).Assembly.GetName().Name) == null)
                {
                    continue;
                }
                foreach (Type lType in lAssembly.GetTypes())
                {
                    foreach (System.Reflection.MethodInfo lMethod in lType.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute lAttribute = (RuntimeInitializeOnLoadMethodAttribute)Attribute.GetCustomAttribute(lMethod, typeof(RuntimeInitializeOnLoadMethodAttribute));
                        if (lAttribute != null && lAttribute.loadType == loadType && lMethod.GetParameters().Length == 0 && !lMethod.ContainsGenericParameters)
                        {
                            try
                            {
                                lMethod.Invoke(null, null);
                            }
                            catch (System.Reflection.TargetInvocationException e)
                            {
                                Debug.LogException(e.InnerException);
                            }
                        }
                    }
                }
            }
        }

        static void Load(Registration scene, LoadSceneMode mode)
        {
            bool lFirst = !s_Started;
            s_Started = true;
            if (lFirst)
            {
                RunStartupMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject lRoot in RootObjects())
                {
                    if (lRoot.m_SceneHandle != kDontDestroyOnLoadHandle && !IsDontSave(lRoot))
                    {
                        EngineLoop.DestroyNow(lRoot);
                    }
                }
                foreach (SceneData lOld in s_Loaded.ToArray())
                {
                    MarkUnloaded(lOld, false);
                }
                Time.LevelLoaded();
            }

            SceneData lData = new SceneData { handle = s_NextHandle++, name = scene.name, buildIndex = scene.buildIndex, loaded = true };
            s_Scenes[lData.handle] = lData;
            s_Loaded.Add(lData);
            if (mode == LoadSceneMode.Single || GetData(s_ActiveHandle) == null || !GetData(s_ActiveHandle).loaded)
            {
                SetActive(lData.handle);
            }

            int lPrevious = s_BuildingHandle;
            s_BuildingHandle = lData.handle;
            try
            {
                if (scene.builder != null)
                {
                    scene.builder();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_BuildingHandle = lPrevious;
            }
            FinishLoading();

            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene(lData.handle), mode);
            }
            if (lFirst)
            {
                RunStartupMethods(RuntimeInitializeLoadType.AfterSceneLoad);
            }
        }

        // The builder's objects now get Awake/OnEnable, in creation order, like a scene's deserialised objects.
        static void FinishLoading()
        {
            GameObject[] lObjects = s_LoadingObjects.ToArray();
            s_LoadingObjects.Clear();
            foreach (GameObject lGameObject in lObjects)
            {
                lGameObject.m_Loading = false;
            }
            foreach (GameObject lGameObject in lObjects)
            {
                if (!lGameObject.m_Destroyed && lGameObject.activeInHierarchy)
                {
                    GameObject.ActivateComponents(lGameObject);
                }
            }
        }

        static void Unload(SceneData scene)
        {
            if (!scene.loaded)
            {
                return;
            }
            foreach (GameObject lRoot in RootObjects())
            {
                if (lRoot.m_SceneHandle == scene.handle && !IsDontSave(lRoot))
                {
                    EngineLoop.DestroyNow(lRoot);
                }
            }
            MarkUnloaded(scene, true);
        }

        // pickActive: if this was the active scene, another loaded scene becomes active (a Single load sets its own).
        static void MarkUnloaded(SceneData scene, bool pickActive)
        {
            scene.loaded = false;
            s_Loaded.Remove(scene);
            if (pickActive && s_ActiveHandle == scene.handle)
            {
                SetActive(s_Loaded.Count > 0 ? s_Loaded[0].handle : 0);
            }
            if (sceneUnloaded != null)
            {
                sceneUnloaded(new Scene(scene.handle));
            }
        }

        static void SetActive(int handle)
        {
            if (handle == s_ActiveHandle)
            {
                return;
            }
            Scene lPrevious = new Scene(s_ActiveHandle);
            s_ActiveHandle = handle;
            if (activeSceneChanged != null)
            {
                activeSceneChanged(lPrevious, new Scene(handle));
            }
        }

        // Objects flagged DontSave (HideAndDontSave...) are not part of a scene and outlive its unloading, as in Unity.
        static bool IsDontSave(GameObject root)
        {
            return (root.hideFlags & HideFlags.DontSave) == HideFlags.DontSave;
        }

        static List<GameObject> RootObjects()
        {
            List<GameObject> lRoots = new List<GameObject>();
            foreach (Object lObject in Object.s_Live.Values)
            {
                GameObject lGameObject = lObject as GameObject;
                if (lGameObject != null && lGameObject.m_Transform.m_Parent == null)
                {
                    lRoots.Add(lGameObject);
                }
            }
            return lRoots;
        }

        #endregion
    }
}
