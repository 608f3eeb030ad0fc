// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): forwarding to the GameObject, enabled flag, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get => m_GameObject?.tag; set { if (m_GameObject != null) m_GameObject.tag = value; } }
        public bool CompareTag(string tag) => m_GameObject != null && m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject != null ? m_GameObject.GetComponent<T>() : default;
        public Component GetComponent(Type type) => m_GameObject?.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject?.GetComponent(type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => m_GameObject != null ? m_GameObject.GetComponents<T>() : new T[0];
        public void GetComponents<T>(List<T> results) { if (m_GameObject != null) m_GameObject.GetComponents(results); else results.Clear(); }
        public Component[] GetComponents(Type type) => m_GameObject != null ? m_GameObject.GetComponents(type) : new Component[0];
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentInChildren<T>(includeInactive) : default;
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_GameObject?.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>(includeInactive) : new T[0];
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { if (m_GameObject != null) m_GameObject.GetComponentsInChildren(includeInactive, results); else results.Clear(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject != null ? m_GameObject.GetComponentsInChildren(type, includeInactive) : new Component[0];
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentInParent<T>(includeInactive) : default;
        public Component GetComponentInParent(Type type) => m_GameObject?.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentsInParent<T>(includeInactive) : new T[0];

        public void SendMessage(string methodName) => m_GameObject?.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject?.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject?.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject?.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject?.BroadcastMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject?.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && !destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;
        internal int order;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogException(new NullReferenceException("routine is null")); return null; }
            if (!CanRunCoroutine()) return null;
            return CoroutineRunner.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.FindAny(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanRunCoroutine()) return null;
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (Exception ex) { Debug.LogException(ex); return null; }
            if (e == null) return null;
            return CoroutineRunner.Start(this, e, methodName);
        }

        bool CanRunCoroutine()
        {
            if (destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(routine);
        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(string methodName) => CoroutineRunner.Stop(this, methodName);
        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var m = Messages.FindAny(GetType(), methodName, null);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            if (!CanRunCoroutine()) return;
            CoroutineRunner.Start(this, InvokeRoutine(m, time, repeatRate), "__invoke:" + methodName);
        }
        IEnumerator InvokeRoutine(MethodInfo m, float time, float repeatRate)
        {
            if (time > 0f) yield return new WaitForSeconds(time); else yield return null;
            while (true)
            {
                Messages.Call(this, m);
                if (repeatRate <= 0f) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }
        public void CancelInvoke() => CoroutineRunner.StopInvokes(this, null);
        public void CancelInvoke(string methodName) => CoroutineRunner.StopInvokes(this, methodName);
        public bool IsInvoking(string methodName) => CoroutineRunner.HasInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
