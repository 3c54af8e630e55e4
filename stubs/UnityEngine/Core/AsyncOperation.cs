// Stand-in for the Unity engine's AsyncOperation (engine not shipped): finished by EngineLoop on a later frame; completed fires then (or at once if already done).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        bool m_AllowSceneActivation = true;
        Action<AsyncOperation> m_Completed;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                {
                    value(this);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove { m_Completed -= value; }
        }

        // Marks the operation done and fires completed (other stand-ins that finish operations call this too).
        internal void Complete()
        {
            m_IsDone = true;
            Action<AsyncOperation> lCompleted = m_Completed;
            m_Completed = null;
            if (lCompleted != null)
            {
                try
                {
                    lCompleted(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
