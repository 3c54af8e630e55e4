// Stand-in for the Unity engine's player loop (engine not shipped; EngineLoop itself is stand-in only): the host and tests step frames; scripts' messages, coroutines, Invoke and Destroy run from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Every script ever added and not yet swept out after its destruction, in creation order.
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<KeyValuePair<AsyncOperation, int>> s_Operations = new List<KeyValuePair<AsyncOperation, int>>();
        // Counts the frame's phases, so a coroutine resumes only in a phase that began after it yielded.
        static int s_PhaseTick;

        enum Phase
        {
            FixedUpdate,
            Update,
            LateUpdate,
            EndOfFrame
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public MethodInfo method;
            public double time;
            public bool cancelled;
        }

        struct PendingDestroy
        {
            public Object target;
            public double time;
        }

        #region Frame

        /// <summary>
        /// One frame: time advances 1/60 s (times timeScale); Input.NextFrame(); scene loads asked for earlier; pending
        /// Starts; FixedUpdate and the physics step (once per fixed step reached); Update; Invokes and coroutines; LateUpdate; the enabled
        /// cameras' render callbacks; end-of-frame coroutines; deferred destroys.
        /// </summary>
        public static void Step()
        {
            Time.BeginFrame();
            Input.NextFrame();
            SceneManager.ProcessPendingOperations();
            CompleteOperations();
            RunPendingStarts();
            while (Time.TakeFixedStep())
            {
                Time.s_InFixedStep = true;
                try
                {
                    s_PhaseTick++;
                    CallAll(Phase.FixedUpdate);
                    PhysicsStep.Simulate(Time.fixedDeltaTime);
                    s_PhaseTick++;
                    ResumeCoroutines(Phase.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            s_PhaseTick++;
            CallAll(Phase.Update);
            s_PhaseTick++;
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            s_PhaseTick++;
            CallAll(Phase.LateUpdate);
            RenderCameras();
            s_PhaseTick++;
            ResumeCoroutines(Phase.EndOfFrame);
            // Deferred destroys run here, after LateUpdate, the camera callbacks and end-of-frame
            // coroutines. Unity does the destruction after the Update loop but before rendering,
            // so there a destroyed object is already gone when the render callbacks and
            // end-of-frame coroutines run.
            ProcessDestroys();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // Unity renders every enabled camera after LateUpdate, lowest depth first: nothing is drawn, but the render
        // callbacks run; an exception is logged, as Unity logs it, and the next camera renders.
        static void RenderCameras()
        {
            foreach (Camera lCamera in Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth).ToArray())
            {
                if (!lCamera.isActiveAndEnabled)
                {
                    continue;
                }
                try
                {
                    lCamera.Render();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// For tests, the player as a fresh start finds it: destroys every live object at once (OnDisable/OnDestroy sent),
        /// puts the scripts' statics back as the first Reset found them (and empties any that still holds a destroyed
        /// object), resets Time, forgets the scenes (loaded, registered and their event handlers), reseeds Random with 0,
        /// empties PlayerPrefs in memory (no file), and puts the engine's and the services' stand-ins back to their start
        /// (input, volume, platform settings, render callbacks and globals, the log handler, the answers and sign-ins that
        /// tests set).
        /// </summary>
        public static void Reset()
        {
            for (int lRound = 0; lRound < 10 && Object.s_Live.Count > 0; lRound++)
            {
                foreach (Object lObject in Object.s_Live.Values.ToArray())
                {
                    GameObject lGameObject = lObject as GameObject;
                    if (lGameObject != null && lGameObject.m_Transform.m_Parent == null)
                    {
                        DestroyNow(lGameObject);
                    }
                }
                foreach (Object lObject in Object.s_Live.Values.ToArray())
                {
                    DestroyNow(lObject);
                }
            }
            Object.s_Live.Clear();
            RestoreStartStatics();
            ForgetDestroyedStatics();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Operations.Clear();
            s_PhaseTick = 0;
            SceneManager.ResetAll();
            Time.ResetAll();
            Resources.ClearLoaded();
            // The seed is fixed at 0, so every run after Reset draws the same numbers. Unity seeds
            // its random generator randomly at startup.
            UnityEngine.Random.InitState(0);
            PlayerPrefs.FilePath = null;
            PlayerPrefs.DeleteAll();
            ResetStandIns();
        }

        // The other stand-ins' statics, as the player and the services start (after the destroys, whose OnDestroy may use them).
        static void ResetStandIns()
        {
            Input.ResetAll();
            PhysicsStep.Reset();
            AudioListener.volume = 1f;
            // The platform is fixed at Android here, whatever the host is. Unity reports the
            // platform the player actually runs on.
            Application.platform = RuntimePlatform.Android;
            // Reachability starts as NotReachable here, not as the host's real network state that
            // Unity would report, until a test sets it.
            Application.internetReachability = NetworkReachability.NotReachable;
            Application.targetFrameRate = -1;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            QualitySettings.SetQualityLevel(0);
            QualitySettings.lodBias = 1f;
            Debug.ResetLogger();
            Camera.onPreCull = null;
            Camera.onPreRender = null;
            Camera.onPostRender = null;
            RenderTexture.active = null;
            Shader.ResetAll();
            GL.wireframe = false;
            Gizmos.color = Color.white;
            Gizmos.matrix = Matrix4x4.identity;
            GUI.enabled = true;
            Advertisements.Advertisement.TestReset();
            Purchasing.UnityPurchasing.ResetAll();
            EvneDor.FuzzNetStandIn.Reset();
            GameSparks.Core.GameSparksStandIn.Reset();
            GameSparks.Core.GS.ResetAll();
            GameSparks.Api.Messages.MatchFoundMessage.Listener = null;
            GameSparks.Api.Messages.MatchNotFoundMessage.Listener = null;
            Facebook.Unity.FacebookStandIn.Reset();
            Facebook.Unity.FB.IsInitialized = false;
            Localization.ResetAll();
            UICamera.currentScheme = UICamera.ControlScheme.Mouse;
            UICamera.lastWorldPosition = Vector3.zero;
        }

        // A fresh start holds no object in a static field: the scripts' static caches of objects Reset destroyed (a loaded
        // table asset kept with "??") are emptied, so they load again instead of keeping a dead object.
        static void ForgetDestroyedStatics()
        {
            foreach (Type lType in ScriptTypes())
            {
                foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!lField.IsLiteral && !lField.IsInitOnly && typeof(Object).IsAssignableFrom(lField.FieldType))
                    {
                        Object lValue = lField.GetValue(null) as Object;
                        if (!ReferenceEquals(lValue, null) && lValue.m_Destroyed)
                        {
                            lField.SetValue(null, null);
                        }
                    }
                }
            }
        }

        // A script's static field as the start found it; a list or dictionary with its items then.
        sealed class StartValue
        {
            public FieldInfo field;
            public object value;
            public object[] items;
        }

        static List<StartValue> s_StartStatics;

        // A fresh start finds the scripts' statics as their initialisers leave them: the first Reset, before any script ran,
        // notes them (running every static constructor), and each later Reset puts them back (a list or dictionary gets its
        // first items back; other read-only fields stay as they are).
        static void RestoreStartStatics()
        {
            if (s_StartStatics == null)
            {
                s_StartStatics = TakeStartStatics();
                return;
            }
            foreach (StartValue lStart in s_StartStatics)
            {
                if (!lStart.field.IsInitOnly)
                {
                    lStart.field.SetValue(null, lStart.value);
                }
                if (lStart.items == null)
                {
                    continue;
                }
                IDictionary lDictionary = lStart.value as IDictionary;
                if (lDictionary != null)
                {
                    lDictionary.Clear();
                    foreach (DictionaryEntry lEntry in lStart.items)
                    {
                        lDictionary.Add(lEntry.Key, lEntry.Value);
                    }
                    continue;
                }
                IList lList = (IList)lStart.value;
                lList.Clear();
                foreach (object lItem in lStart.items)
                {
                    lList.Add(lItem);
                }
            }
        }

        static List<StartValue> TakeStartStatics()
        {
            List<StartValue> lStatics = new List<StartValue>();
            foreach (Type lType in ScriptTypes())
            {
                try
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(lType.TypeHandle);
                }
                catch (TypeInitializationException)
                {
                    continue;
                }
                foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (lField.IsLiteral || lField.FieldType.IsPointer)
                    {
                        continue;
                    }
                    object lValue = lField.GetValue(null);
                    IDictionary lDictionary = lValue as IDictionary;
                    IList lList = lValue as IList;
                    List<object> lItems = null;
                    if (lDictionary != null && !lDictionary.IsReadOnly && !lDictionary.IsFixedSize)
                    {
                        lItems = new List<object>();
                        foreach (DictionaryEntry lEntry in lDictionary)
                        {
                            lItems.Add(lEntry);
                        }
                    }
                    else if (lList != null && !lList.IsReadOnly && !lList.IsFixedSize)
                    {
                        lItems = lList.Cast<object>().ToList();
                    }
                    if (lItems != null || !lField.IsInitOnly)
                    {
                        lStatics.Add(new StartValue { field = lField, value = lValue, items = lItems == null ? null : lItems.ToArray() });
                    }
                }
            }
            return lStatics;
        }

        // The scripts' types: those of the assemblies built on the engine (the ones they use too, loaded if need be), with
        // the closed forms of their generic bases (SingletonMonoBehaviour<User>), where a generic script's statics live.
        static List<Type> ScriptTypes()
        {
            Assembly lEngine = typeof(Object).Assembly;
            List<Assembly> lAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a != lEngine && !a.IsDynamic && UsesEngine(a)).ToList();
            for (int i = 0; i < lAssemblies.Count; i++)
            {
                foreach (AssemblyName lName in lAssemblies[i].GetReferencedAssemblies())
                {
                    if (lName.FullName != lEngine.FullName && !lAssemblies.Any(a => a.FullName == lName.FullName))
                    {
                        Assembly lUsed = Assembly.Load(lName);
                        if (UsesEngine(lUsed))
                        {
                            lAssemblies.Add(lUsed);
                        }
                    }
                }
            }
            HashSet<Type> lTypes = new HashSet<Type>();
            foreach (Assembly lAssembly in lAssemblies)
            {
                Type[] lDeclared;
                try
                {
                    lDeclared = lAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    lDeclared = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type lType in lDeclared)
                {
                    for (Type lBase = lType; lBase != null; lBase = lBase.BaseType)
                    {
                        if (!lBase.ContainsGenericParameters && (lAssemblies.Contains(lBase.Assembly) || (lBase.IsGenericType && lBase.Assembly == lEngine)))
                        {
                            lTypes.Add(lBase);
                        }
                    }
                }
            }
            return lTypes.ToList();
        }

        static bool UsesEngine(Assembly assembly)
        {
            return assembly.GetReferencedAssemblies().Any(a => a.FullName == typeof(Object).Assembly.FullName);
        }

        /// <summary>Calls message (OnApplicationPause(bool), OnApplicationFocus(bool), OnApplicationQuit()) on every live enabled script.</summary>
        public static void SendApplicationMessage(string message, params object[] args)
        {
            if (args == null)
            {
                args = new object[0];
            }
            foreach (MonoBehaviour lBehaviour in s_Behaviours.ToArray())
            {
                if (lBehaviour.m_Destroyed || !lBehaviour.m_EnabledActive)
                {
                    continue;
                }
                MethodInfo lMethod = EngineMessages.Find(lBehaviour.GetType(), message, args.Length);
                if (lMethod == null && args.Length > 0)
                {
                    lMethod = EngineMessages.Find(lBehaviour.GetType(), message, 0);
                }
                if (lMethod != null)
                {
                    EngineMessages.Call(lBehaviour, lMethod, lMethod.GetParameters().Length == 0 ? null : args);
                }
            }
        }

        // An operation with nothing to do that finishes at the start of the next frame.
        internal static void CompleteLater(AsyncOperation operation)
        {
            s_Operations.Add(new KeyValuePair<AsyncOperation, int>(operation, Time.frameCount));
        }

        static void CompleteOperations()
        {
            for (int i = 0; i < s_Operations.Count; i++)
            {
                if (s_Operations[i].Value < Time.frameCount)
                {
                    AsyncOperation lOperation = s_Operations[i].Key;
                    s_Operations.RemoveAt(i);
                    i--;
                    lOperation.Complete();
                }
            }
        }

        static void RunPendingStarts()
        {
            // Scripts that appear while Starts run get theirs in the same pass.
            for (int i = 0; i < s_PendingStarts.Count; i++)
            {
                MonoBehaviour lBehaviour = s_PendingStarts[i];
                lBehaviour.m_StartQueued = false;
                if (lBehaviour.m_Destroyed || lBehaviour.m_Started || !lBehaviour.m_EnabledActive)
                {
                    continue;
                }
                lBehaviour.SendStart();
            }
            s_PendingStarts.Clear();
        }

        // Update-type messages go to scripts that are enabled, active and past Start.
        static void CallAll(Phase phase)
        {
            foreach (MonoBehaviour lBehaviour in s_Behaviours.ToArray())
            {
                if (!lBehaviour.m_Started || !lBehaviour.m_EnabledActive || lBehaviour.m_Destroyed)
                {
                    continue;
                }
                switch (phase)
                {
                    case Phase.FixedUpdate:
                        lBehaviour.SendFixedUpdate();
                        break;
                    case Phase.Update:
                        lBehaviour.SendUpdate();
                        break;
                    case Phase.LateUpdate:
                        lBehaviour.SendLateUpdate();
                        break;
                }
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object target, float delay)
        {
            s_Destroys.Add(new PendingDestroy { target = target, time = Time.s_Time + delay });
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                PendingDestroy lPending = s_Destroys[i];
                if (lPending.time <= Time.s_Time + Time.kEpsilon)
                {
                    s_Destroys.RemoveAt(i);
                    i--;
                    DestroyNow(lPending.target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (ReferenceEquals(target, null) || target.m_Destroyed)
            {
                return;
            }
            GameObject lGameObject = target as GameObject;
            if (lGameObject != null)
            {
                DestroyGameObject(lGameObject);
                return;
            }
            Component lComponent = target as Component;
            if (lComponent != null)
            {
                DestroyComponent(lComponent);
                return;
            }
            ScriptableObject lScriptableObject = target as ScriptableObject;
            if (lScriptableObject != null)
            {
                if (lScriptableObject.m_BeingDestroyed)
                {
                    return;
                }
                lScriptableObject.m_BeingDestroyed = true;
                lScriptableObject.SendDisableAndDestroy();
            }
            target.MarkDestroyed();
        }

        // OnDisable on the enabled scripts of the whole hierarchy, then OnDestroy on those that were awake, then gone.
        static void DestroyGameObject(GameObject root)
        {
            if (root.m_BeingDestroyed)
            {
                return;
            }
            List<GameObject> lTree = new List<GameObject>();
            CollectTree(root, lTree);
            foreach (GameObject lGameObject in lTree)
            {
                lGameObject.m_BeingDestroyed = true;
            }
            foreach (GameObject lGameObject in lTree)
            {
                foreach (Component lComponent in lGameObject.m_Components.ToArray())
                {
                    MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                    if (lBehaviour != null)
                    {
                        lBehaviour.UpdateEnabledState();
                        StopCoroutines(lBehaviour, null, null, null);
                    }
                }
            }
            foreach (GameObject lGameObject in lTree)
            {
                foreach (Component lComponent in lGameObject.m_Components.ToArray())
                {
                    MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                    if (lBehaviour != null && lBehaviour.m_Awoken && !lBehaviour.m_Destroyed && !lBehaviour.m_BeingDestroyed)
                    {
                        lBehaviour.m_BeingDestroyed = true;
                        EngineMessages.Call(lBehaviour, lBehaviour.Messages.OnDestroy, null);
                    }
                }
            }
            Transform lParent = root.m_Transform.m_Parent;
            if (lParent != null)
            {
                Object.RemoveExact(lParent.m_Children, root.m_Transform);
            }
            foreach (GameObject lGameObject in lTree)
            {
                foreach (Component lComponent in lGameObject.m_Components)
                {
                    lComponent.MarkDestroyed();
                }
                lGameObject.MarkDestroyed();
            }
        }

        static void CollectTree(GameObject root, List<GameObject> tree)
        {
            tree.Add(root);
            foreach (Transform lChild in root.m_Transform.m_Children)
            {
                CollectTree(lChild.m_GameObject, tree);
            }
        }

        static void DestroyComponent(Component component)
        {
            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            MonoBehaviour lBehaviour = component as MonoBehaviour;
            if (lBehaviour != null)
            {
                if (lBehaviour.m_BeingDestroyed)
                {
                    return;
                }
                lBehaviour.m_BeingDestroyed = true;
                lBehaviour.UpdateEnabledState();
                StopCoroutines(lBehaviour, null, null, null);
                if (lBehaviour.m_Awoken)
                {
                    EngineMessages.Call(lBehaviour, lBehaviour.Messages.OnDestroy, null);
                }
            }
            if (component.m_GameObject != null)
            {
                Object.RemoveExact(component.m_GameObject.m_Components, component);
            }
            component.MarkDestroyed();
        }

        #endregion

        #region Coroutines

        // Steps the coroutine until it yields something to wait for, finishes, throws or is stopped.
        internal static void RunCoroutine(Coroutine coroutine)
        {
            while (!coroutine.m_Done)
            {
                IEnumerator lTop = coroutine.m_Stack.Peek();
                bool lMoved;
                try
                {
                    lMoved = lTop.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(coroutine, false);
                    return;
                }
                if (coroutine.m_Done)
                {
                    return;
                }
                if (!lMoved)
                {
                    coroutine.m_Stack.Pop();
                    if (coroutine.m_Stack.Count == 0)
                    {
                        Finish(coroutine, true);
                        return;
                    }
                    continue;
                }

                object lYielded = lTop.Current;
                IEnumerator lNested = lYielded as IEnumerator;
                if (lNested != null)
                {
                    coroutine.m_Stack.Push(lNested);
                    continue;
                }
                Coroutine lOther = lYielded as Coroutine;
                if (lOther != null)
                {
                    if (lOther.m_Done)
                    {
                        continue;
                    }
                    lOther.m_Waiters.Add(coroutine);
                    SetWait(coroutine, Coroutine.Wait.Coroutine);
                    return;
                }
                WaitForSeconds lSeconds = lYielded as WaitForSeconds;
                if (lSeconds != null)
                {
                    SetWait(coroutine, Coroutine.Wait.Seconds);
                    coroutine.m_WaitTime = Time.s_Time + lSeconds.m_Seconds;
                    return;
                }
                AsyncOperation lOperation = lYielded as AsyncOperation;
                if (lOperation != null)
                {
                    SetWait(coroutine, Coroutine.Wait.Operation);
                    coroutine.m_WaitOperation = lOperation;
                    return;
                }
                if (lYielded is WaitForEndOfFrame)
                {
                    SetWait(coroutine, Coroutine.Wait.EndOfFrame);
                    return;
                }
                if (lYielded is WaitForFixedUpdate)
                {
                    SetWait(coroutine, Coroutine.Wait.FixedUpdate);
                    return;
                }
                SetWait(coroutine, Coroutine.Wait.Frame);
                return;
            }
        }

        static void SetWait(Coroutine coroutine, Coroutine.Wait wait)
        {
            coroutine.m_Wait = wait;
            coroutine.m_WaitFrame = Time.frameCount;
            coroutine.m_WaitTick = s_PhaseTick;
        }

        // A coroutine that ran to its end wakes the coroutines yielding it; a stopped one does not.
        static void Finish(Coroutine coroutine, bool completed)
        {
            coroutine.m_Done = true;
            coroutine.m_Stack.Clear();
            coroutine.m_WaitOperation = null;
            Coroutine[] lWaiters = coroutine.m_Waiters.ToArray();
            coroutine.m_Waiters.Clear();
            if (!completed)
            {
                return;
            }
            foreach (Coroutine lWaiter in lWaiters)
            {
                if (!lWaiter.m_Done && lWaiter.m_Wait == Coroutine.Wait.Coroutine)
                {
                    lWaiter.m_Wait = Coroutine.Wait.None;
                    RunCoroutine(lWaiter);
                }
            }
        }

        static void ResumeCoroutines(Phase phase)
        {
            int lTick = s_PhaseTick;
            int lFrame = Time.frameCount;
            foreach (Coroutine lCoroutine in s_Coroutines.ToArray())
            {
                if (lCoroutine.m_Done)
                {
                    continue;
                }
                bool lReady = false;
                switch (lCoroutine.m_Wait)
                {
                    case Coroutine.Wait.Frame:
                        lReady = phase == Phase.Update && lFrame > lCoroutine.m_WaitFrame;
                        break;
                    case Coroutine.Wait.Seconds:
                        lReady = phase == Phase.Update && lFrame > lCoroutine.m_WaitFrame && Time.s_Time + Time.kEpsilon >= lCoroutine.m_WaitTime;
                        break;
                    case Coroutine.Wait.Operation:
                        lReady = phase == Phase.Update && lFrame > lCoroutine.m_WaitFrame && lCoroutine.m_WaitOperation.isDone;
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        lReady = phase == Phase.EndOfFrame && lCoroutine.m_WaitTick < lTick;
                        break;
                    case Coroutine.Wait.FixedUpdate:
                        lReady = phase == Phase.FixedUpdate && lCoroutine.m_WaitTick < lTick;
                        break;
                }
                if (lReady)
                {
                    lCoroutine.m_Wait = Coroutine.Wait.None;
                    lCoroutine.m_WaitOperation = null;
                    RunCoroutine(lCoroutine);
                }
            }
        }

        // Stops the owner's coroutines: one (coroutine), those started from routine, those started by methodName, or all.
        internal static void StopCoroutines(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine, string methodName)
        {
            foreach (Coroutine lCoroutine in s_Coroutines)
            {
                if (lCoroutine.m_Done || lCoroutine.m_Owner != owner)
                {
                    continue;
                }
                if ((coroutine != null && lCoroutine != coroutine) || (routine != null && lCoroutine.m_Routine != routine)
                    || (methodName != null && lCoroutine.m_MethodName != methodName))
                {
                    continue;
                }
                Finish(lCoroutine, false);
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour target, string name, MethodInfo method, float delay)
        {
            s_Invokes.Add(new InvokeEntry { target = target, name = name, method = method, time = Time.s_Time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target, string name)
        {
            foreach (InvokeEntry lEntry in s_Invokes)
            {
                if (lEntry.target == target && (name == null || lEntry.name == name))
                {
                    lEntry.cancelled = true;
                }
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // Calls that are due, earliest first, on scaled time (so none while timeScale is 0); they run whether or not
        // the script is enabled, until it is destroyed.
        static void RunInvokes()
        {
            InvokeEntry[] lDue = s_Invokes.Where(e => e.time <= Time.s_Time + Time.kEpsilon).OrderBy(e => e.time).ToArray();
            foreach (InvokeEntry lEntry in lDue)
            {
                if (lEntry.cancelled)
                {
                    continue;
                }
                if (lEntry.target.m_Destroyed)
                {
                    lEntry.cancelled = true;
                    s_Invokes.Remove(lEntry);
                    continue;
                }
                lEntry.cancelled = true;
                s_Invokes.Remove(lEntry);
                EngineMessages.Call(lEntry.target, lEntry.method, null);
            }
        }

        #endregion
    }
}
