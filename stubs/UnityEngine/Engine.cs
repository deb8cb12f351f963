// Stand-in for Unity's player loop (not a Unity API): the frame loop, message dispatch, Destroy and Instantiate,
// driven by the host and the tests through Frame, Run, ApplicationPause and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Object> _destroys = new List<Object>();
        static readonly List<GameObject> _pending = new List<GameObject>();
        static int _suspend;
        internal static bool inFrame;
        internal static Application.Scene pendingScene;
        internal static AsyncOperation pendingAsync;

        // Set by Application.Quit, for the host to stop.
        public static bool QuitRequested { get; internal set; }

        // One frame of 1/60 s.
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Frame called inside a frame");
            inFrame = true;
            try
            {
                // A Destroy made between frames (a host or test command) is due before the next frame.
                ProcessDestroys();
                Time.BeginFrame();
                Input.BeginFrame();
                CallStarts();
                while (Time.NextFixedStep())
                {
                    Time.inFixed = true;
                    try { CallAll(2); Physics2D.Step(); }
                    finally { Time.inFixed = false; }
                }
                CallAll(3);
                RunCoroutines(false);
                AudioSource.Step(Time.unscaledDeltaTime);
                CallAll(4);
                GUILayout.BeginFrame();
                // OnGUI runs once per frame here, while Unity calls it for each GUI event, several
                // times a frame.
                CallAll(8);
                GUILayout.EndFrame();
                RunCoroutines(true);
                ProcessDestroys();
            }
            finally { inFrame = false; }
            AsyncOperation op = pendingAsync;
            if (op != null)
            {
                op.progress = 0.9f;
                if (op.allowSceneActivation && pendingScene == null) { pendingAsync = null; pendingScene = op.scene; }
            }
            if (pendingScene != null)
            {
                Application.Scene s = pendingScene;
                pendingScene = null;
                LoadScene(s);
                if (op != null && pendingAsync == null) { op.progress = 1f; op.isDone = true; }
            }
            objects.RemoveAll(g => g.destroyed);
            _behaviours.RemoveAll(b => b.destroyed);
            PlayerPrefs.Flush();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        // The app leaves (true) or comes back (false): OnApplicationPause to every active and enabled behaviour.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.live && !b.destroyed) Call(b, FindMethod(b.GetType(), "OnApplicationPause", paused), new object[] { paused });
        }

        // Destroys everything (with OnDisable/OnDestroy) and resets time, input and the loaded scene.
        public static void Reset()
        {
            pendingScene = null;
            pendingAsync = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform._parent == null) DestroyTree(go);
            objects.Clear();
            _behaviours.Clear();
            _destroys.Clear();
            _pending.Clear();
            _coroutines.Clear();
            _suspend = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.ResetLevel();
            PlayerPrefs.Flush();
            PlayerPrefs.Forget();
            Advertisements.Advertisement.Reset();
            AndroidPlugin.GameServices.Reset();
        }

        internal static void LoadScene(Application.Scene s)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform._parent == null && !go.keep) DestroyTree(go);
            _destroys.RemoveAll(d => !d);
            Application.SetLevel(s);
            Time.LevelLoaded();
            Suspend();
            try { if (s.build != null) s.build(); }
            finally { Resume(); }
        }

        // ---- components and messages ----

        internal sealed class Messages
        {
            internal MethodInfo[] byPhase = new MethodInfo[9];
        }
        static readonly string[] _phaseNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnGUI" };
        static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]>();

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Messages m;
                if (!_messages.TryGetValue(type, out m))
                {
                    m = new Messages();
                    for (int i = 0; i < _phaseNames.Length; i++) m.byPhase[i] = FindMethod(type, _phaseNames[i], null);
                    _messages[type] = m;
                }
                b.msgs = m;
                _behaviours.Add(b);
            }
            return c;
        }

        // A method of that name declared on the type or a base (any access level), taking nothing or the value.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo[] found;
            string key = type.AssemblyQualifiedName + ":" + name;
            if (!_methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
                _methods[key] = found = list.ToArray();
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (value == null ? p.Length == 0 : p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) return m;
            }
            foreach (MethodInfo m in found) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // Calls a message; an exception is logged and the frame goes on, as in Unity.
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null) return;
            if (args != null && m.GetParameters().Length == 0) args = null;
            try
            {
                IEnumerator routine = m.Invoke(b, args) as IEnumerator;
                // Any message that returns an IEnumerator starts a coroutine here, Update and
                // OnGUI included, while Unity runs only some messages, such as Start, as
                // coroutines and reports an error for an Update that is one.
                if (routine != null && b.gameObject.activeInHierarchy) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void CallStarts()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (MonoBehaviour b in _behaviours.ToArray())
                    if (b.live && !b.started && !b.destroyed) { b.started = any = true; Call(b, b.msgs.byPhase[1], null); }
            }
        }

        static void CallAll(int phase)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, b.msgs.byPhase[phase], null);
        }

        // While suspended (scene build, Instantiate), activation waits so Awake sees the whole set-up.
        internal static void Suspend() { _suspend++; }
        internal static void Resume()
        {
            if (--_suspend > 0) return;
            HashSet<GameObject> seen = new HashSet<GameObject>();
            while (_pending.Count > 0)
            {
                GameObject[] list = _pending.ToArray();
                _pending.Clear();
                foreach (GameObject go in list) if (seen.Add(go)) RefreshTree(go);
            }
        }

        // Brings Awake/OnEnable/OnDisable up to date with the object's state.
        internal static void Refresh(GameObject go, MonoBehaviour only = null)
        {
            if (_suspend > 0) _pending.Add(go);
            else if (only != null) RefreshOne(only);
            else RefreshTree(go);
        }

        static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed) return;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) RefreshOne(b);
            }
            foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        static void RefreshOne(MonoBehaviour b)
        {
            if (b.destroyed) return;
            GameObject go = b.go;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, b.msgs.byPhase[0], null);
                if (b.destroyed) return;
            }
            bool on = !b.dying && b.enabled && go.activeInHierarchy;
            if (on && !b.live) { b.live = true; Call(b, b.msgs.byPhase[5], null); }
            else if (!on && b.live) { b.live = false; Call(b, b.msgs.byPhase[6], null); }
            if (!go.activeInHierarchy) StopCoroutines(b);
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            _destroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                if (_destroys.Count == 0) return;
                Object[] due = _destroys.ToArray();
                _destroys.Clear();
                foreach (Object d in due) DestroyNow(d);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject) DestroyTree((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component)
            {
                Component c = (Component)obj;
                c.dying = true;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    RefreshOne(b);
                    if (b.awoken) Call(b, b.msgs.byPhase[7], null);
                }
                c.go.components.Remove(c);
                Finish(c);
            }
            else obj.destroyed = true;
        }

        // OnDisable through the tree, then OnDestroy, then everything in it is gone.
        static void DestroyTree(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            List<GameObject> tree = new List<GameObject>();
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) tree.Add(t.gameObject);
            foreach (GameObject g in tree) g.dying = true;
            RefreshTree(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && !b.destroyed) Call(b, b.msgs.byPhase[7], null);
                }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Finish(c);
                g.destroyed = true;
            }
            Transform p = go.transform._parent;
            if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
        }

        static void Finish(Component c)
        {
            c.destroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            b.live = false;
            StopCoroutines(b);
        }

        // ---- Instantiate ----

        // Clones the GameObject tree with copies of its components; references into the tree point at the
        // clones. A root original (a prefab is an inactive root) gives an active clone.
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            // Only GameObjects and Components can be cloned here, while Unity's Instantiate also
            // clones other Objects, such as a ScriptableObject.
            if (!src) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Suspend();
            try
            {
                GameObject root = CloneTree(src, null, map);
                foreach (KeyValuePair<Object, Object> kv in map)
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
                root.name = src.name + "(Clone)";
                // Unity keeps the original's activeSelf, so an inactive object gives an inactive
                // clone there, while here every root clone starts active.
                if (src.transform._parent == null) root.SetActiveSilently(true);
                root.transform.lp = position ?? src.transform.position;
                root.transform.lr = rotation ?? src.transform.rotation;
                Refresh(root);
            }
            finally { Resume(); }
            return comp != null ? map[comp] : map[src];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(s.name);
            g.tag = s.tag;
            g.layer = s.layer;
            g.SetActiveSilently(s.activeSelf);
            map[s] = g;
            map[s.transform] = g.transform;
            Transform st = s.transform, gt = g.transform;
            gt.lp = st.lp; gt.lr = st.lr; gt.ls = st.ls;
            if (parent != null) { gt._parent = parent; parent.children.Add(gt); }
            foreach (Component c in s.components.ToArray())
            {
                if (c is Transform) continue;
                Component n = Attach(g, c.GetType());
                map[c] = n;
                if (c is Behaviour) ((Behaviour)n).SetEnabledSilently(((Behaviour)c).enabled);
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, gt, map);
            return g;
        }

        // Unity copies serialized fields: public or [SerializeField], not [NonSerialized]; the stand-in's own
        // component types copy all their fields. Arrays, lists and [Serializable] classes are copied, Objects
        // are remapped, other references (dictionaries, delegates) keep the clone's initial value.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
                    object v;
                    if (TryCopy(f.GetValue(from), map, depth, out v)) f.SetValue(to, v);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            // A null field stays null in the clone, while Unity's serializer does not keep null
            // for a field of a [Serializable] class and gives the clone a fresh instance instead.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object c; if (map.TryGetValue(o, out c)) r = c; return true; }
            Type t = v.GetType();
            if (depth > 7 || v is Delegate) return false;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return false;
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) { object e; if (TryCopy(a.GetValue(i), map, depth + 1, out e)) copy.SetValue(e, i); }
                r = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object n; copy.Add(TryCopy(e, map, depth + 1, out n) ? n : e); }
                r = copy;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.FullName.StartsWith("System.")) return false;
            r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, r, map, depth + 1);
            return true;
        }
    }
}
