// Stand-in for the Unity engine's core (UnityEngine): objects, components, the MonoBehaviour lifecycle
// and a frame loop that the host steps (Host). Not Unity: a plain replacement, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here,
        /// unlike Unity, whose Equals uses the same destroyed-aware test as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, unlike Unity, which adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be copied here; a Component throws InvalidCastException, unlike
            // Unity, which copies its GameObject and returns the copied component.
            return (T)(Object)Host.Clone((GameObject)(Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation is ignored, unlike Unity, which applies it to the copy.
            GameObject copy = Host.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        /// <summary>
        /// Destroys at once, with OnDisable and OnDestroy run inside the call, unlike Unity, which
        /// delays destruction to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static void Destroy(Object obj, float t)
        {
            Host.At(Time.time + t, null, () => Host.Destroy(obj));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components of active objects are searched, so FindObjectsOfType<GameObject>()
            // is always empty here, unlike Unity, which also returns active GameObjects.
            return Host.ActiveComponents().OfType<T>().ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                Host.ChangeActivity(this, () => active = value);
            }
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.go = this;
            components.Add(component);
            // While a scene is loading, Awake and OnEnable wait for the load to finish, unlike
            // Unity, which calls Awake at once for a component added to an active object.
            if (!Host.loading && activeInHierarchy) Host.Enable(component);
            return component;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                // Only one-parameter methods are found, and nothing is logged when there is none,
                // unlike Unity, which also calls a parameterless method and by default logs a
                // missing receiver.
                MethodInfo method = Host.Method(component.GetType(), methodName, 1);
                if (method != null && !component.destroyed) Host.Call(component, method, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enableCalled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null && !Host.loading && go.activeInHierarchy)
                {
                    if (value) Host.Enable(this); else Host.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            MethodInfo method = Host.Method(GetType(), methodName, 0);
            Host.At(Time.time + time, this, () => Host.Call(this, method));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = Host.Method(GetType(), methodName, 0);
            Host.At(Time.time + time, this, () => Host.Call(this, method), repeatRate);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, unlike Unity, which refuses and logs an error.
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(coroutine);
            Host.Advance(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // Positions simply add up: parent rotation and scale are not applied, unlike Unity.
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Host.ChangeActivity(go, () =>
            {
                parentTransform?.children.Remove(this);
                parentTransform = parent;
                parent?.children.Add(this);
            });
            if (worldPositionStays) position = world;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // The host's side of the engine: the example and the tests step the frame loop and feed input here.
    public static class Host
    {
        class Timer { public float due, repeat; public MonoBehaviour owner; public Action action; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading;
        internal static string pendingScene;
        static int frame;

        public static readonly HashSet<string> Scenes = new HashSet<string>();
        public static bool QuitRequested { get; internal set; }
        public static RuntimePlatform Platform = OperatingSystem.IsLinux() ? RuntimePlatform.LinuxPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.WindowsPlayer;

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.touches.Add(new Touch { position = position, phase = phase });
            Input.mousePosition = position;
        }

        public static void Press(KeyCode key) { Input.keys.Add(key); }

        // One frame: Start, Update, due Invokes, coroutines, tweens, then a scene load that was asked for.
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Component> live = ActiveComponents().ToList();
            foreach (Component c in live.Where(Runs).Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            // FixedUpdate and LateUpdate are never called, unlike in Unity's frame.
            foreach (Component c in live.Where(Runs)) Call(c, "Update");
            foreach (Timer timer in timers.ToList())
            {
                if (timer.due > Time.time) continue;
                if (timer.owner is object && timer.owner == null) { timers.Remove(timer); continue; }
                if (timer.repeat > 0) timer.due += timer.repeat; else timers.Remove(timer);
                timer.action();
            }
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy) routines.Remove(coroutine);
                else if (frame >= coroutine.frame && Time.time >= coroutine.time) Advance(coroutine);
            }
            tweens.RemoveAll(tween => tween());
            Input.touches.Clear();
            Input.keys.Clear();
            if (pendingScene != null) LoadScene();
        }

        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent is null).ToList()) Destroy(o);
            timers.Clear(); routines.Clear(); tweens.Clear();
            Input.touches.Clear(); Input.keys.Clear();
            Time.time = 0;
            pendingScene = null;
            QuitRequested = false;
        }

        static void LoadScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) Destroy(o);
            loading = true;
            try { SceneManagement.SceneManager.Loaded(scene); }
            finally { loading = false; }
            EnableActive(objects.ToList());
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);
        }

        // Awake and OnEnable, where not yet called, for the components of the active objects among these.
        static void EnableActive(List<GameObject> among)
        {
            foreach (GameObject o in among.Where(o => o.activeInHierarchy))
            {
                foreach (Component c in o.components.ToList()) Enable(c);
            }
        }

        static bool Runs(Component c) { return !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy; }

        internal static void At(float due, MonoBehaviour owner, Action action, float repeat = 0)
        {
            timers.Add(new Timer { due = due, owner = owner, action = action, repeat = repeat });
        }

        internal static void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) { routines.Remove(coroutine); return; }
            coroutine.frame = frame + 1;
            coroutine.time = 0;
            if (coroutine.routine.Current is WaitForSeconds wait) coroutine.time = Time.time + wait.seconds;
            // A yielded Coroutine, like any value other than WaitForSeconds, only waits one frame
            // here, unlike Unity, which waits for that coroutine to end.
            if (coroutine.routine.Current is WWW www) www.Fetch();
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[(type, name, parameters)] = method;
            }
            return method;
        }

        internal static void Call(Component c, string name) { Call(c, Method(c.GetType(), name, 0)); }

        // As Unity does, an exception in a script is logged and the frame goes on.
        internal static void Call(Component c, MethodInfo method, params object[] args)
        {
            if (method == null) return;
            try { method.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.enableCalled && !c.destroyed && (!(c is Behaviour b) || b.enabled)) { c.enableCalled = true; Call(c, "OnEnable"); }
        }

        internal static void Disable(Component c)
        {
            if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
        }

        static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        internal static void ChangeActivity(GameObject root, Action change)
        {
            List<GameObject> all = Hierarchy(root);
            List<bool> before = all.Select(o => o.activeInHierarchy).ToList();
            change();
            if (loading) return;
            for (int i = 0; i < all.Count; i++)
            {
                if (before[i] == all[i].activeInHierarchy) continue;
                foreach (Component c in all[i].components.ToList())
                {
                    if (before[i]) Disable(c); else Enable(c);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component component)
            {
                Disable(component);
                if (component.awoken) Call(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            if (!(obj is GameObject root)) { obj.destroyed = true; return; }
            List<GameObject> all = Hierarchy(root);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToList())
                {
                    if (o.activeInHierarchy) Disable(c);
                    if (c.awoken) Call(c, "OnDestroy");
                    c.destroyed = true;
                }
            }
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject o in all) { o.destroyed = true; objects.Remove(o); }
        }

        // Instantiate: a copy of the object with its children and components; fields that point into the
        // copied hierarchy are pointed at the copies.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            foreach (Object c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) field.SetValue(c, mapped);
                        if (value is Object[] array && array.Any(a => a is object && map.ContainsKey(a)))
                        {
                            Array copied = (Array)array.Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                if (array[i] is object && map.TryGetValue(array[i], out Object m)) copied.SetValue(m, i);
                            }
                            field.SetValue(c, copied);
                        }
                    }
                }
            }
            if (!loading) EnableActive(Hierarchy(copy));
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // Copies every field, non-serialized ones included, and shares lists, and arrays
                // that do not point into the tree, with the original; Unity copies only serialized
                // fields and gives the copy its own arrays and lists.
                Component clone = (Component)c.ShallowCopy();
                clone.go = copy;
                clone.awoken = clone.enableCalled = clone.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
