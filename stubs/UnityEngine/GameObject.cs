// Stand-in for UnityEngine's GameObject: components, hierarchy activation, tags, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool _active = true;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = (Transform)Engine.Attach(this, typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        /// <summary>
        /// A plain field that takes any string, while Unity's tag setter throws for a tag that is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { return _active && !dying && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Refresh(this);
        }
        internal void SetActiveSilently(bool value) { _active = value; }
        public void SetActiveRecursively(bool state)
        {
            Engine.Suspend();
            try
            {
                _active = state;
                foreach (Transform t in GetComponentsInChildren<Transform>(true)) t.gameObject._active = state;
                Engine.Refresh(this);
            }
            finally { Engine.Resume(); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = Engine.Attach(this, componentType);
            Engine.Refresh(this, c as MonoBehaviour);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in go._transform.children) Collect(child.gameObject, includeInactive, list);
        }

        // Finds an active object by name, or by path from a root ("Root/Child").
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go._transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, while Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go && go.activeInHierarchy && go.tag == tag) found.Add(go);
            return found.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Transform t in GetComponentsInChildren<Transform>()) received |= t.gameObject.Send(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Every MonoBehaviour of an active object receives it, enabled or not.
        bool Send(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || c.destroyed) continue;
                System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Engine.Call(b, m, new object[] { value });
            }
            return received;
        }
    }
}
