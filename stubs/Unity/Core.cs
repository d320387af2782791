// Plain stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour, with their lifecycle (Awake/OnEnable/Start/Update/OnDisable/OnDestroy),
// coroutines and Invoke, all driven by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        internal bool destroyed;
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name in this stub, unlike Unity, whose ToString also appends the object's
        /// type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o, float t = 0)
        {
            if (!o) return;
            if (t > 0) { Engine.Later(t, () => Destroy(o)); return; }
            Engine.destroyQueue.Add(o);
        }
        public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object o) => Instantiate(o, null);
        public static Object Instantiate(Object o, Transform parent)
        {
            var src = o as GameObject ?? (o as Component)?.gameObject;
            // In this stub, an object that is neither a GameObject nor a Component is returned as
            // the same instance, unlike Unity, which returns a new copy.
            if (src == null) return o;
            var copy = GameObject.Clone(src, parent, src.name + "(Clone)");
            return o is Component c ? copy.components[src.components.IndexOf(c)] : copy;
        }
        public static T Instantiate<T>(T o) where T : Object => (T)Instantiate((Object)o, null);
        public static T Instantiate<T>(T o, Transform parent) where T : Object => (T)Instantiate((Object)o, parent);
        /// <summary>
        /// This stub ignores the rotation argument and sets only the position, unlike Unity, which
        /// applies both to the copy.
        /// </summary>
        public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object
        {
            var r = (T)Instantiate((Object)o, null);
            (r as GameObject ?? (r as Component)?.gameObject).transform.position = pos;
            return r;
        }
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.AllObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, isTemplate;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template, bool rect = false)
        {
            this.name = name;
            isTemplate = template;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!template) Engine.roots.Add(transform);
        }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? !isTemplate : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            if (!isTemplate) Engine.Created(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.active) return;
                list.AddRange(t.gameObject.GetComponents<T>());
                foreach (var ch in t.children.ToArray()) Walk(ch);
            }
            Walk(transform);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        /// <summary>
        /// This stub only compares strings, so a tag that is not defined just gives false, unlike
        /// Unity, which also logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string path)
        {
            foreach (var r in Engine.roots.ToArray())
            {
                if (!r.gameObject.activeInHierarchy) continue;
                var parts = path.TrimStart('/').Split('/');
                if (r.name == parts[0])
                {
                    var t = parts.Length == 1 ? r : r.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (parts.Length == 1) { var d = r.FindDeep(path); if (d != null) return d.gameObject; }
            }
            return null;
        }

        // Deep copy of src's tree; references inside the tree are remapped to the copies. With
        // wake false the caller runs Wake (scenes wake all their roots after building them all).
        internal static GameObject Clone(GameObject src, Transform parent, string name, bool wake = true)
        {
            var root = CloneAll(new List<GameObject> { src }, parent)[0];
            root.name = name;
            if (wake) Engine.WakeTree(root);
            return root;
        }

        // Copies of several trees (a scene's top objects); references between them go to the copies.
        internal static List<GameObject> CloneAll(List<GameObject> srcs, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject s, Transform p)
            {
                var g = new GameObject(s.name, true, s.transform is RectTransform) { active = s.active, layer = s.layer, tag = s.tag };
                map[s] = g; map[s.transform] = g.transform;
                g.transform.CopyFrom(s.transform);
                if (p != null) g.transform.SetParentRaw(p);
                foreach (var c in s.components.Skip(1))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = g;
                    g.components.Add(n);
                    map[c] = n;
                    pairs.Add((c, n));
                }
                foreach (var ch in s.transform.children) Copy(ch.gameObject, g.transform);
                return g;
            }
            var roots = srcs.Select(src => Copy(src, null)).ToList();
            foreach (var (from, to) in pairs) to.CopyFrom(from, map);
            for (int i = 0; i < roots.Count; i++)
            {
                var root = roots[i];
                foreach (var t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.isTemplate = false;
                var pos = srcs[i].transform.position;
                if (parent != null) root.transform.SetParent(parent, false); else { Engine.roots.Add(root.transform); root.transform.position = pos; }
            }
            return roots;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;

        // Member names a view file set on this component; copies take them even when private.
        internal HashSet<string> viewSet;

        // As Unity's Instantiate: copies serialized fields (public or [SerializeField], and what the
        // view set) of plain values, strings, objects (remapped into the copy) and arrays/lists of
        // them; other fields keep the new instance's initial values.
        internal void CopyFrom(Component src, Dictionary<object, object> map)
        {
            viewSet = src.viewSet;
            for (var t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)) || (viewSet != null && viewSet.Contains(f.Name)))) continue;
                    if (Copyable(f.FieldType, f.GetValue(src), map, out var v)) f.SetValue(this, v);
                }
                if (viewSet != null)
                    foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (viewSet.Contains(p.Name) && p.CanRead && p.CanWrite && Copyable(p.PropertyType, p.GetValue(src), map, out var v)) p.SetValue(this, v);
            }
        }

        static bool Simple(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);

        static bool Copyable(Type type, object v, Dictionary<object, object> map, out object result)
        {
            result = v != null && map.TryGetValue(v, out var m) ? m : v;
            if (Simple(type)) return true;
            // Unity's serializer leaves no serialized list null: a null one comes out empty.
            if (v == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Simple(type.GetGenericArguments()[0])) { result = Activator.CreateInstance(type); return true; }
            if (v is Array arr && Simple(type.GetElementType()))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) { var e = copy.GetValue(i); if (e != null && map.TryGetValue(e, out var n)) copy.SetValue(n, i); }
                result = copy;
                return true;
            }
            if (v is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Simple(type.GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in list) copy.Add(e != null && map.TryGetValue(e, out var n) ? n : e);
                result = copy;
                return true;
            }
            return false;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.awoken) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;
        internal int frame;
    }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<(string name, float at, float repeat)> invokes = new List<(string, float, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + name + " is inactive"); return null; }
            var co = new Coroutine { owner = this, frame = Time.frameCount };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string method) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.ToArray()) if (co.stack.Contains(routine)) StopCoroutine(co); }
        public void StopCoroutine(string method) { foreach (var co in coroutines.ToArray()) if (co.stack.Any(e => e.GetType().Name.Contains("<" + method + ">"))) StopCoroutine(co); }
        public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) StopCoroutine(co); }

        public void Invoke(string method, float time) => invokes.Add((method, Time.time + time, -1));
        public void InvokeRepeating(string method, float time, float repeat) => invokes.Add((method, Time.time + time, repeat));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string method) => invokes.RemoveAll(i => i.name == method);
        public bool IsInvoking(string method) => invokes.Any(i => i.name == method);
        public static void print(object o) => Debug.Log(o);
    }
}
