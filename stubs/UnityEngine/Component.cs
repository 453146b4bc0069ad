// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (messages and coroutines).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public Collider collider { get { return _go.collider; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { _go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (this is MonoBehaviour m) EngineHost.Refresh(m); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var r = EngineHost.Invoke(this, methodName, value, true, out var result);
            return r ? StartCoroutine((IEnumerator)result, methodName) : null;
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, method = methodName };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineHost.coroutines.Where(c => c.owner == this && c.method == methodName)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }
}
