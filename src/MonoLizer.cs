/*
 * A plain singleton that creates a host GameObject with a nested MonoBehaviour, so code that is
 * not a MonoBehaviour, such as ResourceLoader and SceneLoader, can run coroutines and per-frame
 * callbacks. The host is created in the constructor and kept across scene loads from its Start
 * onward.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;


public class MonoLizer : Singleton<MonoLizer>
{
    _MonoLizer _monoLizer;
    public MonoLizer()
    {
        GameObject gameObject = new GameObject("MonoLizer");
        _monoLizer = gameObject.AddComponent<_MonoLizer>();
    }
    public void AddUpdateCallback(UnityAction action)
    {
        _monoLizer.AddCallback(action);
    }

    public void RemoveUpdateCallback(UnityAction action)
    {
        _monoLizer.RemoveCallback(action);
    }

    public Coroutine StartRoutine(IEnumerator enumerator)
    {
        return _monoLizer.StartCoroutine(enumerator);
    }

    public Coroutine StartTrackedRoutine(IEnumerator enumerator)
    {
        return _monoLizer.StartCoroutine(enumerator);
    }

    public Coroutine StartRoutineByName(string methodName, object owner)
    {
        // The coroutine method is looked up on its owner; the host only runs it.
        MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // The method must take no parameters and return IEnumerator. If no method has that name,
        // method is null and Invoke throws.
        return _monoLizer.StartCoroutine((IEnumerator)method.Invoke(owner, null));
    }


    class _MonoLizer : MonoBehaviour
    {
        event UnityAction updateCallback;

        void Start()
        {
            // Called from Start, so a scene load before the host's first frame would still destroy
            // it.
            GameObject.DontDestroyOnLoad(this.gameObject);
        }

        void Update()
        {
            if (updateCallback != null)
            {
                // Callbacks run every frame in the order they were added. A callback added twice
                // runs twice.
                updateCallback();
            }
        }

		public	void AddCallback(UnityAction a)
        {
            updateCallback += a;
        }

        public void RemoveCallback(UnityAction a)
        {
            updateCallback -= a;
        }
    }
}
