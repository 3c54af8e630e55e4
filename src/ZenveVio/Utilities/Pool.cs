using System;
using System.Collections.Generic;

namespace ZenveVio.Utilities
{
    /// <summary>
    /// A pool of reusable objects: Instance hands out a free one (made by the factory when none is
    /// free), and the object goes back with its own ReturnToPool. The pool is filled with the
    /// initial count up front.
    /// </summary>
    public class Pool<T> where T : Pool<T>.Poolable
    {
        /// <summary>
        /// Base of pooled objects: it knows its pool, so it can return itself.
        /// </summary>
        public abstract class Poolable
        {
            internal Pool<T> m_Pool;
            internal bool m_InPool;

            /// <summary>
            /// Hands the object back; returning an object that is already in the pool does nothing.
            /// </summary>
            public void ReturnToPool()
            {
                if (m_Pool == null || m_InPool)
                {
                    return;
                }

                OnReturnedToPool();
                m_Pool.Put((T)this);
            }

            /// <summary>
            /// Clears per-use state as the object goes back into the pool.
            /// </summary>
            protected virtual void OnReturnedToPool()
            {
            }
        }

        private readonly Func<T> m_Factory;
        private readonly Stack<T> m_Free;

        public Pool(int lInitialCount, Func<T> lFactory)
        {
            m_Factory = lFactory;
            m_Free = new Stack<T>(lInitialCount);
            for (int l = 0; l < lInitialCount; l++)
            {
                T lItem = m_Factory();
                lItem.m_Pool = this;
                Put(lItem);
            }
        }

        /// <summary>
        /// A free object, taken out of the pool; a new one when the pool is empty.
        /// </summary>
        public T Instance
        {
            get
            {
                T lItem;
                if (m_Free.Count > 0)
                {
                    lItem = m_Free.Pop();
                }
                else
                {
                    lItem = m_Factory();
                    lItem.m_Pool = this;
                }

                lItem.m_InPool = false;
                return lItem;
            }
        }

        private void Put(T lItem)
        {
            lItem.m_InPool = true;
            m_Free.Push(lItem);
        }
    }
}
