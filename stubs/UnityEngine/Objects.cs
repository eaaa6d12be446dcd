// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        static int nextId;
        internal int id = ++nextId;
        internal bool dead;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b) {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null || o.dead);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        /// <summary>
        /// For an object that has a parent, this stub marks the root of its hierarchy as kept.
        /// Unity instead only accepts root objects or components on them, and otherwise warns and
        /// does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) {
            var g = obj as GameObject ?? (obj as Component)?.go;
            if (g != null) g.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object original) => Engine.Clone(original, null, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        public static Object[] FindObjectsOfType(Type t) {
            var l = new List<Object>();
            foreach (var g in Engine.Active()) {
                if (t.IsInstanceOfType(g)) l.Add(g);
                foreach (var c in g.comps) if (t.IsInstanceOfType(c)) l.Add(c);
            }
            var a = (Object[])Array.CreateInstance(t, l.Count);
            l.CopyTo(a);
            return a;
        }
        public static Object FindObjectOfType(Type t) { var a = FindObjectsOfType(t); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, template, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        internal GameObject(Transform t) { transform = t; Engine.Attach(t, this); }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
            : this(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform()) {
            this.name = name;
            Engine.AddRoot(this);
            foreach (var t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy {
            get {
                for (var t = transform; t != null; t = t.p) if (!t.go.self) return false;
                return !template && !dead;
            }
        }
        public void SetActive(bool value) {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.Changed(this, was);
        }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(c, this);
            if (c is MonoBehaviour m && !Engine.building && activeInHierarchy) Engine.WakeOne(m);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        internal void Collect(List<GameObject> l, bool all) {
            if (!all && !self) return;
            l.Add(this);
            foreach (var k in transform.kids) k.go.Collect(l, all);
        }
        public static GameObject Find(string path) {
            path = path.TrimStart('/');
            int s = path.IndexOf('/');
            var from = s < 0 ? Engine.Active() : Engine.roots.FindAll(r => r.activeInHierarchy);
            foreach (var g in from) {
                if (g.name != (s < 0 ? path : path.Substring(0, s))) continue;
                var t = s < 0 ? g.transform : g.transform.Find(path.Substring(s + 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        /// <summary>
        /// A tag that no object carries, or that is not defined anywhere, just gives null in this
        /// stub, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Active().Find(g => g.tag == tag);
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        internal virtual void Copied() { }
    }

    public class Behaviour : Component {
        internal bool on = true;
        public bool enabled {
            get => on;
            set { if (on == value) return; on = value; if (this is MonoBehaviour m) Engine.EnableChanged(m); }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, isOn, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
    }

    public class Transform : Component, IEnumerable {
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            get => p == null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p == null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => p; set => SetParent(value); }
        public void SetParent(Transform parent, bool worldPositionStays = true) {
            if (ReferenceEquals(parent, p)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            if (p != null) p.kids.Remove(this); else Engine.roots.Remove(go);
            p = parent;
            if (parent == null) { if (!go.template) Engine.AddRoot(go); }
            else {
                parent.kids.Add(this);
                if (parent.go.template) { var l = new List<GameObject>(); go.Collect(l, true); foreach (var g in l) g.template = true; }
            }
            if (worldPositionStays) {
                position = wp; rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            Engine.Changed(go, was);
        }
        public Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public Transform Find(string path) {
            var t = this;
            foreach (var s in path.Split('/')) if ((t = t.kids.Find(k => k.go.name == s)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        /// <summary>
        /// The children are copied into an array first, so reparenting or adding children during a
        /// foreach does not change what is visited. Unity's enumerator reads the live child list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent) {
            for (var t = this; t != null; t = t.p) if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 TransformPoint(Vector3 v) {
            v = localPosition + localRotation * Vector3.Scale(localScale, v);
            return p == null ? v : p.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 v) {
            if (p != null) v = p.InverseTransformPoint(v);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction {
        internal float t;
        public WaitForSeconds(float seconds) => t = seconds;
    }
    public sealed class Coroutine : YieldInstruction {
        internal IEnumerator e;
        internal MonoBehaviour m;
        internal Coroutine wait;
        internal double due;
        internal long tick;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
