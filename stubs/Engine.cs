// Stand-in for the Unity engine's object model: objects, components, the lifecycle messages, activation,
// Instantiate, fake null, scenes, coroutines, Invoke, game time and the frame loop that the host (play/) runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = string.Empty;
        internal bool destroyed;
        internal object CloneRaw() => MemberwiseClone();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed || (o is Component c && (ReferenceEquals(c.go, null) || c.go.destroyed));
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            if (!IsNull(o)) Engine.toDestroy.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (g is T t) return t;
                foreach (Component c in g.components) if (c is T ct) return ct;
            }
            return null;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Engine.CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map) if (pair.Value is Component c && !(c is Transform)) Engine.Remap(c, map);
            if (copy.activeInHierarchy && !Engine.building) copy.Wake();
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity only UI objects have one, and the
            // others get a plain Transform.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            Engine.objects.Add(this);
            if (Engine.building) Engine.born.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (Engine.building) return;
            if (!before && activeInHierarchy) Wake();
            else if (before && !activeInHierarchy) Sleep();
        }

        // Awake (first time) and OnEnable for the active part of this subtree.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (!b.awoken) { b.awoken = true; Engine.Send(b, "Awake"); }
                if (b.enabled && activeInHierarchy) b.Enable();
            }
            foreach (Transform t in transform.children.ToArray()) t.gameObject.Wake();
        }

        internal void Sleep()
        {
            foreach (Transform t in transform.children.ToArray()) if (t.gameObject.active) t.gameObject.Sleep();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled) b.Disable();
                if (c is Renderer r) r.visible = false;
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && !Engine.building && activeInHierarchy)
            {
                b.awoken = true;
                Engine.Send(b, "Awake");
                if (b.enabled) b.Enable();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform t in transform.children)
            {
                found = t.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // Reaches components of inactive objects too and silently drops a message that no
            // method takes; Unity sends nothing to inactive objects and by default logs an error
            // when there is no receiver.
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public new string name { get => go.name; set => go.name = value; }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && go != null && go.activeInHierarchy && !Engine.building)
                {
                    if (value) b.Enable(); else b.Disable();
                }
            }
        }
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float wakeAt;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Enable()
        {
            Engine.Send(this, "OnEnable");
            if (!started) Engine.toStart.Add(this);
        }

        internal void Disable()
        {
            Engine.Send(this, "OnDisable");
            // Coroutines stop on any disable, enabled = false included; in Unity, enabled = false
            // leaves them running, and only deactivating or destroying the object stops them.
            Engine.coroutines.RemoveAll(c => c.owner == this);
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        /// <summary>
        /// Starts even on an inactive object; Unity refuses and logs an error there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time });
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    // The frame loop and the host's hooks: scenes are built by builders the host registers.
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> born = new List<GameObject>();
        internal static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static bool building;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static string sceneToLoad;
        static float fixedLeft;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static string sceneName { get; private set; }

        /// <summary>The host registers the builder of each scene, in build-index order.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            builders[name] = builder;
            if (!order.Contains(name)) order.Add(name);
        }

        internal static string SceneAt(int index) => order[index];

        /// <summary>Drops every object and all timing state, as a new start of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) Kill(g);
            objects.Clear(); born.Clear(); toStart.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear();
            touching.Clear(); sceneToLoad = null; fixedLeft = 0; building = false;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
        }

        /// <summary>The objects of the running game, in creation order.</summary>
        public static GameObject[] All() => objects.Where(g => !g.destroyed).ToArray();

        internal static void RequestLoad(string name) => sceneToLoad = name;

        /// <summary>Loads a scene now: what is not kept is destroyed, the builder runs, then its objects wake.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject g in objects.ToArray()) if (!Root(g).keep) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            sceneName = name;
            building = true;
            born.Clear();
            try { builders[name](); }
            finally { building = false; }
            foreach (GameObject g in born.ToArray()) if (g.transform.parent == null) g.Wake();
            born.Clear();
        }

        static GameObject Root(GameObject g)
        {
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return g;
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent, neither when a scene unloads nor on Destroy; Unity
        /// calls both.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            coroutines.RemoveAll(c => c.owner.go == g);
            invokes.RemoveAll(i => i.owner.go == g);
        }

        /// <summary>Runs one frame of 1/60 s of real time.</summary>
        public static void Frame()
        {
            // deltaTime is always 1/60 of scaled time, whatever real time passes; in Unity it
            // follows the real frame length.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedLeft += Time.deltaTime;
            float frameStep = Time.deltaTime;
            Time.deltaTime = 0.02f * Time.timeScale;
            while (fixedLeft >= 0.02f - 1e-6f)
            {
                fixedLeft -= 0.02f;
                foreach (MonoBehaviour b in Live()) Send(b, "FixedUpdate");
                Triggers();
            }
            Time.deltaTime = frameStep;
            foreach (MonoBehaviour b in Live()) Send(b, "Update");
            foreach (Pending p in invokes.Where(i => i.at <= Time.time + 1e-5f).ToArray())
            {
                if (!invokes.Remove(p)) continue;
                Send(p.owner, p.method);
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && co.wakeAt <= Time.time + 1e-5f && (co.waitFor == null || co.waitFor.done)) Resume(co);
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Animator a in g.GetComponents<Animator>()) a.Advance(Time.deltaTime);
            Renderer.CheckVisibility();
            foreach (Object o in toDestroy.ToArray())
            {
                if (o is GameObject g) { foreach (GameObject d in objects.Where(x => x == g || IsUnder(x, g)).ToArray()) Kill(d); g.transform.SetParent(null); }
                else if (o is Component c) { c.destroyed = true; c.go.components.Remove(c); coroutines.RemoveAll(x => x.owner == c); invokes.RemoveAll(x => x.owner == c); }
            }
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
            }
        }

        static bool IsUnder(GameObject g, GameObject root)
        {
            for (Transform t = g.transform.parent; t != null; t = t.parent) if (t.gameObject == root) return true;
            return false;
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                MonoBehaviour[] now = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour b in now)
                {
                    if (b.started || b.destroyed || b.go == null || b.go.destroyed || !b.go.activeInHierarchy || !b.enabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.enabled && b.started && !b.destroyed && g.activeInHierarchy) yield return b;
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name whatever its access; an exception is logged and the loop goes on.</summary>
        internal static void Send(Component target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && target is MonoBehaviour b) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + ex.InnerException);
            }
        }

        internal static void Resume(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.waitFor = null;
                co.wakeAt = Time.time + 1e-4f;
                if (y is WaitForSeconds w) co.wakeAt = Time.time + w.seconds;
                else if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                else if (y is Coroutine other) co.waitFor = other;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        /// <summary>
        /// Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D while a pair overlaps
        /// and OnTriggerExit2D when the pair parts.
        /// </summary>
        static void Triggers()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Collider2D c in g.GetComponents<Collider2D>()) if (c.enabled) all.Add(c);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.go == b.go || (!a.HasBody() && !b.HasBody())) continue;
                    if (Physics2D.Ignored(a.go.layer, b.go.layer) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (!a.enabled || !b.enabled || !a.go.activeInHierarchy || !b.go.activeInHierarchy) continue;
                    foreach (Component c in a.go.components.ToArray()) if (c is MonoBehaviour m && m.enabled) Send(c, "OnTriggerEnter2D", b);
                    if (!a.enabled || !b.enabled || !a.go.activeInHierarchy || !b.go.activeInHierarchy) continue;
                    foreach (Component c in b.go.components.ToArray()) if (c is MonoBehaviour m && m.enabled) Send(c, "OnTriggerEnter2D", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // Instantiate: copies a hierarchy, components field by field.
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            bool wasBuilding = building;
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform from = source.transform, to = copy.transform;
            to.parentT = parent;
            parent?.children.Add(to);
            to.localPosition = from.localPosition; to.localEuler = from.localEuler; to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            ((RectTransform)to).anchoredPosition = ((RectTransform)from).anchoredPosition;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Every field, private ones included, is copied shallowly, so a list or other
                // non-Object reference is shared with the original; Unity's Instantiate copies
                // only serialized fields, as new values.
                var clone = (Component)c.CloneRaw();
                clone.go = copy;
                clone.destroyed = false;
                if (clone is MonoBehaviour b) { b.awoken = false; b.started = false; }
                if (clone is Renderer r) r.visible = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in from.children.ToArray()) CloneTree(child.gameObject, to, map);
            return copy;
        }

        internal static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out object m)) f.SetValue(c, m);
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        internal static void Reset() { time = 0; timeScale = 1; deltaTime = 1 / 60f; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// An unregistered name throws at the end of the frame, when the load runs; Unity logs an
        /// error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        /// <summary>
        /// An index past the registered scenes throws here; Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(Engine.SceneAt(sceneBuildIndex));
    }
}

// Namespaces that src/ imports and uses nothing of; a namespace exists only with a type in it.
namespace UnityEngine.Jobs { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
