// Stand-in for UnityEngine's Component and Behaviour: what a component reaches through its GameObject, and enabled.

namespace UnityEngine
{
    /// <summary>
    /// A component forwards lookups, tags and messages to its GameObject through go. Behaviour
    /// keeps enabled and tells Engine when a MonoBehaviour's value changes.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        // A MonoBehaviour gets OnEnable/OnDisable when this changes on an active object.
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour && go != null) Engine.Refresh(go, (MonoBehaviour)this);
            }
        }
        internal void SetEnabledSilently(bool value) { _enabled = value; }
    }
}
