// Stand-in for the Unity engine's MonoBehaviour (engine not shipped): script life cycle (Awake, OnEnable, Start, OnDisable, OnDestroy), coroutines and Invoke, run by EngineLoop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_StartQueued;
        // True between OnEnable and OnDisable.
        internal bool m_EnabledActive;
        internal bool m_BeingDestroyed;

        EngineMessages m_Messages;
        Action m_Update;
        Action m_LateUpdate;
        Action m_FixedUpdate;

        internal EngineMessages Messages
        {
            get
            {
                if (m_Messages == null)
                {
                    m_Messages = EngineMessages.For(GetType());
                }
                return m_Messages;
            }
        }

        #region Life cycle

        internal void SendAwake()
        {
            m_Awoken = true;
            EngineMessages.Call(this, Messages.Awake, null);
        }

        internal override void OnEnabledChanged()
        {
            UpdateEnabledState();
        }

        // Sends OnEnable or OnDisable when "awake, enabled and active in the hierarchy" changes; queues Start the first time.
        internal void UpdateEnabledState()
        {
            bool lShouldBeActive = !m_Destroyed && !m_BeingDestroyed && m_Awoken && m_Enabled && m_GameObject != null
                && !m_GameObject.m_Loading && m_GameObject.activeInHierarchy;
            if (lShouldBeActive == m_EnabledActive)
            {
                return;
            }
            m_EnabledActive = lShouldBeActive;
            if (lShouldBeActive)
            {
                if (!m_Started && !m_StartQueued)
                {
                    m_StartQueued = true;
                    EngineLoop.s_PendingStarts.Add(this);
                }
                EngineMessages.Call(this, Messages.OnEnable, null);
            }
            else
            {
                EngineMessages.Call(this, Messages.OnDisable, null);
            }
        }

        internal void SendStart()
        {
            m_Started = true;
            MethodInfo lStart = Messages.Start;
            if (lStart == null)
            {
                return;
            }
            IEnumerator lRoutine = EngineMessages.Call(this, lStart, null) as IEnumerator;
            if (lRoutine != null && !m_Destroyed)
            {
                StartCoroutine(lRoutine);
            }
        }

        internal void SendUpdate()
        {
            CallEveryFrame(ref m_Update, Messages.Update);
        }

        internal void SendLateUpdate()
        {
            CallEveryFrame(ref m_LateUpdate, Messages.LateUpdate);
        }

        internal void SendFixedUpdate()
        {
            CallEveryFrame(ref m_FixedUpdate, Messages.FixedUpdate);
        }

        void CallEveryFrame(ref Action cached, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            if (cached == null)
            {
                if (method.ReturnType != typeof(void))
                {
                    EngineMessages.Call(this, method, null);
                    return;
                }
                cached = (Action)Delegate.CreateDelegate(typeof(Action), this, method);
            }
            try
            {
                cached();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal override void MarkDestroyed()
        {
            base.MarkDestroyed();
            m_EnabledActive = false;
            EngineLoop.CancelInvokes(this, null);
            EngineLoop.StopCoroutines(this, null, null, null);
        }

        #endregion

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo lMethod = EngineMessages.FindForMessage(GetType(), methodName, value, value != null);
            if (lMethod == null || !typeof(IEnumerator).IsAssignableFrom(lMethod.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] lArgs = lMethod.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator lRoutine = EngineMessages.Call(this, lMethod, lArgs) as IEnumerator;
            if (lRoutine == null)
            {
                return null;
            }
            return StartCoroutineNamed(lRoutine, methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine lCoroutine = new Coroutine(this, routine, methodName);
            EngineLoop.s_Coroutines.Add(lCoroutine);
            EngineLoop.RunCoroutine(lCoroutine);
            return lCoroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutines(this, null, routine, null);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutines(this, routine, null, null);
            }
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, null, null, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null, null, null);
        }

        #endregion

        #region Invoke

        public void Invoke(string methodName, float time)
        {
            MethodInfo lMethod = EngineMessages.Find(GetType(), methodName, 0);
            if (lMethod == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            EngineLoop.AddInvoke(this, methodName, lMethod, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        #endregion

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
