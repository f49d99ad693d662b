/*
 * Gives each subclass T one lazily created shared instance, built on first access to inst under a
 * lock, with a second null check inside it.
 */
using UnityEngine;

namespace PririTo
{
    public class Singleton<T> where T : Singleton<T>, new()
    {
        private static T m_inst = null;

        public static T inst
        {
            get
            {
                if (m_inst == null)
                {
                    lock (m_lock)
                    {
                        if (m_inst == null)
                        {
                            // OnInit runs on the new object before it is stored, so inst hands out
                            // only instances whose OnInit has completed.
                            T tmp = new T();
                            tmp.OnInit();
                            m_inst = tmp;
                        }
                    }
                }
                return m_inst;
            }
        }

        private static object m_lock = new object();

        public virtual void OnInit()
        {

        }
    }
}
