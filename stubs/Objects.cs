// Stands in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour with coroutines, Instantiate/Destroy, and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type requiredComponent) { type = requiredComponent; } }

    public class Object {
        internal string objectName;
        internal bool destroyed;

        public string name {
            get => this is Component c ? c.gameObject.objectName : objectName;
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) { if (!Dead(obj)) Engine.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target) {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, (position, rotation));

        // Deep copy of the hierarchy; references into the original lead to the matching parts of the copy.
        static Object Clone(Object original, (Vector3, Quaternion)? pose) {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, null, map);
            copy.objectName = src.objectName + "(Clone)";
            foreach (var pair in map.ToArray()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (pose.HasValue) (copy.transform.position, copy.transform.rotation) = pose.Value;
            foreach (var x in Engine.Branch(copy).ToList()) foreach (var c in x.components.ToArray()) Engine.Awake(c);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map) {
            var g = new GameObject(src.objectName, (Transform)Activator.CreateInstance(src.transform.GetType(), true)) { activeSelf = src.activeSelf, tag = src.tag };
            map[src] = g; map[src.transform] = g.transform;
            if (parent != null) { g.transform.parent_ = parent; parent.children.Add(g.transform); }
            foreach (var c in src.components.Skip(1)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var t in src.transform.children) CopyTree(t.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map) {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map) {
            switch (v) {
                case null: return null;
                case string: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                    return r;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            var n = Activator.CreateInstance(type, true);
            CopyFields(v, n, map);
            return n;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;
        internal bool Asset => asset || (transform.parent != null && transform.parent.gameObject.Asset);

        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, new Transform()) {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, Transform t) {
            objectName = name;
            transform = (Transform)Attach(t);
            Engine.all.Add(this);
        }

        internal Component Attach(Component c) {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            if (typeof(Transform).IsAssignableFrom(type)) {
                if (!type.IsInstanceOfType(transform)) transform.Become((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            var c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Awake(c);
            return c;
        }

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.Changed(this, was);
        }

        public void SendMessage(string methodName, object value) {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() {
            var found = new List<T>();
            if (go.activeInHierarchy) foreach (var g in Engine.Branch(go)) found.AddRange(g.components.OfType<T>());
            return found.ToArray();
        }
    }

    public class Behaviour : Component {
        [SerializeField] internal bool isEnabled = true;
        /// <summary>
        /// Disabling calls OnDisable on a behaviour that has already run Awake, but enabling calls
        /// nothing in this stub. Unity calls OnEnable when a behaviour on an active object is
        /// enabled.
        /// </summary>
        public bool enabled {
            get => isEnabled;
            set {
                if (value == isEnabled) return;
                bool was = Live;
                isEnabled = value;
                if (was && this is MonoBehaviour b && b.awoken) Engine.Call(b, "OnDisable");
            }
        }
        internal bool Live => isEnabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!go.activeInHierarchy) { Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    // A running coroutine: it resumes in a later frame, once what it last yielded is over.
    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        double until;

        internal bool Ready() => Engine.frame > frame && (wait is Coroutine c ? c.done : Engine.time + 1e-5 >= until);

        internal void Step() {
            try { if (!routine.MoveNext()) done = true; } catch (Exception e) { done = true; Console.Error.WriteLine(e); }
            if (done) return;
            wait = routine.Current;
            frame = Engine.frame;
            until = wait is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
