// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): runtime listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are held; there is no RemoveListener and no persistent listener
        /// list as in Unity.
        /// </summary>
        [NonSerialized] private List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d) { if (d != null) listeners.Add(d); }
        public void RemoveAllListeners() { listeners.Clear(); }

        protected void InvokeEach<TDel>(Action<TDel> call) where TDel : Delegate
        {
            foreach (var d in listeners.ToArray())
            {
                try { call((TDel)d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void Invoke() { InvokeEach<UnityAction>(a => a()); }
    }
}
