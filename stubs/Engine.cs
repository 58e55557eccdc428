// Stand-in for the Unity engine: scene objects, components, messages by name and the frame step that the Unity player runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.dead.Add(obj);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position);
    }

    public class GameObject : Object
    {
        public string tag;
        internal bool active = true;
        public List<Component> components { get; } = new();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity; turning an inactive object on still
        /// sends Awake once and OnEnable through Wake.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine)
        {
            // Each yielded value just waits one frame here, unlike Unity, where a WaitForSeconds
            // yield waits that long.
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles;
        public Vector3 localScale = new(1, 1, 1);
        Transform up;
        public List<Transform> children { get; } = new();

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public static class Engine
    {
        public static List<GameObject> objects = new();
        public static Dictionary<string, Action> scenes = new();
        internal static string next;
        internal static List<Object> dead = new();
        internal static List<(MonoBehaviour, IEnumerator)> routines = new();
        static HashSet<(Collider2D, Collider2D)> contacts = new();

        public static void Load(string scene)
        {
            objects.Clear();
            routines.Clear();
            next = null;
            scenes[scene]();
            foreach (var o in objects.ToArray()) if (o.transform.parent == null) Wake(o);
            Starts();
        }

        public static void Step()
        {
            Starts();
            Send("Update");
            foreach (var r in routines.ToArray()) if (!r.Item1.gameObject.activeInHierarchy || !r.Item2.MoveNext()) routines.Remove(r);
            // Physics and trigger messages come after Update and coroutines here, whereas Unity
            // steps physics before Update.
            Physics();
            Send("LateUpdate");
            foreach (var o in dead) Kill(o);
            dead.Clear();
            Input.buttonDown = Input.buttonUp = false;
            if (next != null) Load(next);
        }

        public static void Send(string message, params object[] args)
        {
            foreach (var m in Scripts()) if (m.started) Call(m, message, args);
        }

        static IEnumerable<MonoBehaviour> Scripts() => objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();

        static void Starts()
        {
            foreach (var m in Scripts())
                if (!m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Call(m, "Start");
                }
        }

        static void Call(MonoBehaviour m, string message, params object[] args)
        {
            var method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !m.isActiveAndEnabled) return;
            try
            {
                method.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(m.GetType().Name + "." + message + ": " + e.InnerException.Message);
            }
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var m in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!m.awake)
                {
                    m.awake = true;
                    Call(m, "Awake");
                }
                Call(m, "OnEnable");
            }
            foreach (var t in o.transform.children.ToArray()) Wake(t.gameObject);
        }

        static void Kill(Object o)
        {
            // No OnDestroy or OnDisable is sent here, unlike Unity.
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is not GameObject g) return;
            objects.Remove(g);
            foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
            g.transform.parent = null;
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? (original as Component).gameObject, parent, map);
            foreach (var (from, to) in map)
                foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = f.GetValue(from);
                    // Only public fields are carried over, with references into the copied tree
                    // remapped to their copies; Unity also copies private fields marked
                    // SerializeField, which start from their defaults here.
                    f.SetValue(to, value is Object o ? map.GetValueOrDefault(o, o) : value);
                }
            root.name += "(Clone)";
            root.active = true;
            if (position != null) root.transform.position = position.Value;
            Wake(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (var t in original.transform.children) Copy(t.gameObject, copy.transform, map);
            return copy;
        }

        static void Physics()
        {
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
            foreach (var body in live.OfType<Rigidbody2D>()) body.transform.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime, 0);
            foreach (var joint in live.OfType<DistanceJoint2D>()) if (joint.enabled) joint.Pull();
            var colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a.Touches(b) && now.Add((a, b)) && !contacts.Contains((a, b)))
                        foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Call(m, "OnTriggerEnter2D", b);
            contacts = now;
        }
    }
}
