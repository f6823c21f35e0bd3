// Stand-in for the Unity engine: objects, components, lifecycle and the host side (frame loop, input, scene loading, triggers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;
        internal virtual bool Alive { get { return !destroyed; } }

        // Unity's fake null: a destroyed object, or a component never attached, equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool na = (object)a == null || !a.Alive, nb = (object)b == null || !b.Alive;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        internal Object CloneFields() { return (Object)MemberwiseClone(); }
        public static void Destroy(Object o)
        {
            // A component is marked destroyed at once, while Unity removes it at the end of the
            // frame; a GameObject waits for Frame here, as in Unity.
            if (o is GameObject g) Engine.pending.Add(g); else o.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object o)
        {
            // Any child is walked up to its root, which is then kept, while Unity keeps nothing
            // and warns when the object is not a root.
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            while ((object)t.parent != null) t = t.parent;
            t.go.persistent = true;
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored.
            return Engine.Clone(original, null, position);
        }
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent, null);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Alive { get { return !destroyed && (object)go != null && !go.destroyed; } }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time)
        {
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, wait = time, frame = Engine.frame });
        }
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, it = routine, frame = Engine.frame });
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, persistent;
        internal int id;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && ((object)transform.parent == null || transform.parent.go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable here, unlike Unity.
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
        }
        public T GetComponent<T>()
        {
            return components.Where(c => c.Alive).OfType<T>().FirstOrDefault();
        }
        // Looks at the object itself, then up.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are not called on the new component here, unlike Unity, which
            // calls them at once on an active object.
            T c = new T();
            c.go = this;
            components.Add(c);
            return c;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and null from
            // FindGameObjectWithTag, while Unity throws.
            return Engine.live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles;
        public Vector3 localScale = Vector3.one;
        internal Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return up; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are matched by name; Unity also accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.go.name == n); }

        // Parents move their children by translation only.
        public Vector3 position
        {
            get { return (object)up == null ? localPosition : up.position + localPosition; }
            set { localPosition = (object)up == null ? value : value - up.position; }
        }
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if ((object)up != null) up.children.Remove(this);
            up = p;
            if ((object)p != null) p.children.Add(this);
            position = world;
        }
        public void Translate(Vector3 translation) { localPosition += translation; }
        // Turns the position about point in the xy-plane: counter-clockwise about Vector3.forward.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Only the sign of axis.z is used, so an axis with z of 0 turns nothing, and
            // eulerAngles stay as they were, while Unity also rotates the transform.
            double a = Math.Sign(axis.z) * angle * Math.PI / 180;
            Vector3 d = position - point;
            position = point + new Vector3((float)(d.x * Math.Cos(a) - d.y * Math.Sin(a)), (float)(d.x * Math.Sin(a) + d.y * Math.Cos(a)), d.z);
        }
        /// <summary>
        /// Does nothing here, while Unity turns the transform toward the point.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        internal bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            // Every collider is an axis-aligned box of the given size about its position, ignoring
            // scale and rotation; boxes that only touch do not overlap, while Contains counts the
            // edge.
            return Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2;
        }
        internal bool Contains(Vector3 p)
        {
            Vector3 a = transform.position;
            return Math.Abs(a.x - p.x) <= size.x / 2 && Math.Abs(a.y - p.y) <= size.y / 2;
        }
    }

    // Host side: the frame loop, scene loading, messages, coroutines and triggers.
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public string method;
            public object wait;
            public int frame;
        }
        public static readonly List<GameObject> live = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName = "";
        internal static readonly List<GameObject> pending = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static string requested;
        internal static int frame;
        static int nextId, prefab;
        static List<GameObject> building;
        static GameObject pressed;
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject g)
        {
            g.id = nextId++;
            if (building != null) building.Add(g);
            if (prefab == 0) live.Add(g);
        }

        // Builds a prefab: objects kept out of the scene, with deserialized defaults.
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject root = null;
            prefab++;
            Build(() => root = build());
            prefab--;
            return root;
        }
        static List<GameObject> Build(Action build)
        {
            List<GameObject> outer = building, made = building = new List<GameObject>();
            build();
            building = outer;
            foreach (Component c in made.SelectMany(g => g.components)) Defaults(c);
            return made;
        }

        // Unity's deserialized defaults: null strings read "", null arrays and Lists are empty.
        static void Defaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        // Destroys every root not kept by DontDestroyOnLoad, then builds the registered scene.
        public static void Load(string name)
        {
            foreach (GameObject g in live.Where(g => (object)g.transform.parent == null && !g.persistent).ToList()) Kill(g);
            sceneName = name;
            Console.WriteLine("scene " + name);
            foreach (GameObject g in Build(scenes[name]))
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Enable(m);
            }
        }

        internal static void Activate(GameObject g)
        {
            if (building != null) return;
            foreach (GameObject o in Tree(g).Where(o => o.activeInHierarchy).OrderBy(o => o.id).ToList())
            {
                foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!m.awoken) Enable(m);
                    else if (m.enabled) Call(m, "OnEnable");
                }
            }
        }
        static void Enable(MonoBehaviour m)
        {
            if (m.awoken || !m.Alive) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled) Call(m, "OnEnable");
        }
        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.go)));
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Copy(original.transform, map);
            root.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied, private ones included, and other reference
                        // objects are shared with the original, while Unity copies only serialized
                        // fields and duplicates serializable classes.
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            root.transform.SetParent(parent);
            root.transform.localPosition = original.transform.localPosition;
            if (position.HasValue) root.transform.position = position.Value;
            if (root.activeInHierarchy) Activate(root);
            return root;
        }
        static GameObject Copy(Transform t, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(t.go.name) { tag = t.go.tag, active = t.go.active };
            map[t.go] = g;
            map[t] = g.transform;
            g.transform.localPosition = t.localPosition;
            g.transform.localScale = t.localScale;
            g.transform.eulerAngles = t.eulerAngles;
            foreach (Component c in t.go.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.CloneFields();
                k.go = g;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in t.children)
            {
                GameObject k = Copy(child, map);
                k.transform.up = g.transform;
                g.transform.children.Add(k.transform);
            }
            return g;
        }
        // References inside the cloned hierarchy point at the clones; arrays and Lists are copied.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }

        // One frame: input, Start, Update, coroutines and Invoke timers, triggers, then Destroy and a scene load.
        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            if (Input.down)
            {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Collider2D hit = Colliders().FirstOrDefault(c => c.Contains(p));
                pressed = (object)hit == null ? null : hit.go;
                Send(pressed, "OnMouseDown");
            }
            if (Input.up && (object)pressed != null)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour m in behaviours.Where(m => !m.started))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (MonoBehaviour m in Behaviours()) if (m.started) Call(m, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.frame == frame) continue;
                if (!r.owner.Alive || (r.it != null && !r.owner.go.activeInHierarchy)) { routines.Remove(r); continue; }
                if (r.wait is float left)
                {
                    r.wait = left - Time.deltaTime;
                    if (left - Time.deltaTime > 0) continue;
                }
                routines.Remove(r);
                if (r.it == null) Call(r.owner, r.method); else Step(r);
            }
            List<Collider2D> cols = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            // Only OnTriggerEnter2D is sent, with no Stay or Exit messages, and no Rigidbody2D is
            // needed, unlike Unity.
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!cols[i].Overlaps(cols[j])) continue;
                    now.Add((cols[i], cols[j]));
                    if (overlaps.Contains((cols[i], cols[j]))) continue;
                    Send(cols[i].go, "OnTriggerEnter2D", cols[j]);
                    Send(cols[j].go, "OnTriggerEnter2D", cols[i]);
                }
            }
            overlaps = now;
            foreach (GameObject g in pending.ToList()) Kill(g);
            pending.Clear();
            Input.down = Input.up = false;
            if (requested != null)
            {
                string name = requested;
                requested = null;
                Load(name);
            }
        }

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception: " + e.Message);
                return;
            }
            r.wait = r.it.Current is WaitForSeconds w ? (object)w.seconds : r.it.Current;
            r.frame = frame;
            routines.Add(r);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled && m.Alive).ToList();
        }
        static List<Collider2D> Colliders()
        {
            return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled && c.Alive).ToList();
        }

        // Sends a message to every script on the object, as Unity does.
        public static void Send(GameObject g, string message, params object[] args)
        {
            if ((object)g == null) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) if (m.Alive) Call(m, message, args);
        }
        static void Call(MonoBehaviour m, string message, params object[] args)
        {
            Type t = m.GetType();
            if (!methods.TryGetValue((t, message), out MethodInfo method))
            {
                methods[(t, message)] = method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            if (method == null) return;
            try
            {
                method.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("Exception in " + t.Name + "." + message + ": " + e.InnerException.Message);
            }
        }

        static void Kill(GameObject g)
        {
            // No OnDisable or OnDestroy is called on the scripts here, unlike Unity.
            if (g.destroyed) return;
            foreach (GameObject o in Tree(g).ToList())
            {
                o.destroyed = true;
                live.Remove(o);
            }
            if ((object)g.transform.up != null) g.transform.up.children.Remove(g.transform);
        }

        // Clears everything between runs: objects, prefs, time, input.
        public static void Reset()
        {
            foreach (GameObject g in live.ToList()) Kill(g);
            pending.Clear();
            routines.Clear();
            overlaps.Clear();
            requested = null;
            pressed = null;
            sceneName = "";
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Input.down = Input.up = false;
            Application.Reset();
        }
    }
}
