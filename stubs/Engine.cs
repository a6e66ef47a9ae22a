// Plain stand-in for Unity's engine core (UnityEngine, UnityEngine.SceneManagement): objects, components,
// the frame loop, input, coroutines and scenes. It is not Unity and draws nothing: it holds the members that
// this project's code calls, plus the Player class, through which a host (the example, the tests) plays the
// part of Unity's player and scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        internal readonly int id = nextId++;
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// Gives the bare name, unlike Unity's ToString, which adds the type in brackets, as in
        /// "Main Camera (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Player.Clone(original);
        /// <summary>
        /// Destroys at once: OnDisable and OnDestroy run inside this call, and the object tests
        /// equal to null right after it. Unity delays the destruction until after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Player.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Player.objects.Add(this);
            transform = (Transform)Player.Create(this, typeof(Transform));
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Player.Create(this, typeof(T));
            if (activeInHierarchy && !Player.building) Player.Awaken(new[] { component });
            return (T)component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Player.Tree(this).Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var wasActive = Player.Tree(this).Where(o => o.activeInHierarchy).ToList();
            activeSelfField = value;
            if (!value)
            {
                foreach (var component in wasActive.SelectMany(o => o.components))
                {
                    Player.SendOnDisable(component);
                    (component as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            else if (activeInHierarchy && !Player.building)
            {
                Player.Awaken(Player.Tree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList());
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentField;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        /// <summary>World position: the parent's plus the local one (this stand-in neither rotates nor scales children).</summary>
        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + localPosition;
            set => localPosition = parentField == null ? value : value - parentField.position;
        }

        public Transform parent
        {
            get => parentField;
            set
            {
                var world = position;
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Moves along world axes. Unity's default, Space.Self, would first turn the translation by
        /// the object's rotation, which this stub ignores even when localEulerAngles is set.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy) Player.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive.");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Player.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void StopAllCoroutines() => Player.coroutines.ForEach(c => c.done |= c.owner == this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T { name = typeof(T).Name };
            Player.FillSerializedFields(instance, typeof(ScriptableObject));
            return instance;
        }
    }

    /// <summary>A running coroutine: it resumes once a frame, or when what it yielded (a Coroutine, a WaitWhile) lets it.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private readonly int startFrame = Time.frameCount;
        private object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            if (!done && startFrame != Time.frameCount) Step();
        }

        internal void Step()
        {
            if (waitingFor is Coroutine c && !c.done || waitingFor is WaitWhile w && w.keepWaiting) return;
            if (routine.MoveNext()) waitingFor = routine.Current;
            else done = true;
        }
    }

    public sealed class WaitWhile
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public bool keepWaiting => predicate();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsHeld = new HashSet<int>(), buttonsUp = new HashSet<int>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first active camera tagged MainCamera, even if the Camera component is
        /// disabled. Unity's Camera.main skips disabled cameras.
        /// </summary>
        public static Camera main => Player.Find<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>A plain mapping: screen x and y are world x and y.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Application
    {
        public static void Quit() => Player.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
    }

    /// <summary>
    /// The host's side of the stand-in, the part that Unity's player and its scene files play: it registers and
    /// loads scenes, runs frames, feeds keys and the mouse, and sets serialized fields as a scene file would.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject mouseTarget;
        private static string sceneToLoad;
        private static bool inFrame;
        internal static bool building;

        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool Quit { get; internal set; }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        public static void PressMouse(int button)
        {
            Input.buttonsDown.Add(button);
            Input.buttonsHeld.Add(button);
        }

        public static void ReleaseMouse(int button)
        {
            Input.buttonsHeld.Remove(button);
            Input.buttonsUp.Add(button);
        }

        /// <summary>The components of type T on active objects, in creation order.</summary>
        public static List<T> Find<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Sets a serialized field by name, as a scene file would; "data.nickname" reaches into a nested class.</summary>
        public static T Set<T>(this T target, string path, object value) where T : class
        {
            object owner = target;
            var names = path.Split('.');
            for (int i = 0; ; i++)
            {
                var field = Fields(owner.GetType(), typeof(object)).First(f => f.Name == names[i]);
                if (i < names.Length - 1)
                {
                    owner = field.GetValue(owner);
                    continue;
                }
                var type = field.FieldType;
                field.SetValue(owner, value == null || type.IsInstanceOfType(value) ? value
                    : type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type));
                return target;
            }
        }

        /// <summary>One frame: time, pending Starts, 2D triggers, mouse messages, Update, tweens, coroutines, then a scene load asked for.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
                Time.time += deltaTime;
                foreach (var b in Behaviours().Where(b => !b.started))
                {
                    if (Runs(b)) { b.started = true; Send(b, "Start"); }
                }
                Physics2D.Step();
                MouseMessages();
                foreach (var b in Behaviours())
                {
                    if (Runs(b) && b.started) Send(b, "Update");
                }
                DG.Tweening.Tween.UpdateAll(deltaTime);
                foreach (var c in coroutines.ToList()) c.Resume();
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                inFrame = false;
                Input.keysDown.Clear();
                Input.buttonsDown.Clear();
                Input.buttonsUp.Clear();
            }
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        /// <summary>Ends every object, kept ones too, and clears input and the stand-ins' running state.</summary>
        public static void Reset()
        {
            DestroyAll(objects.Where(o => o.transform.parent == null).ToList());
            coroutines.Clear();
            touching.Clear();
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
            Input.buttonsHeld.Clear();
            Input.buttonsUp.Clear();
            DG.Tweening.Tween.all.Clear();
            FMODUnity.RuntimeManager.instances.Clear();
            Physics2D.ignored.Clear();
            mouseTarget = null;
            sceneToLoad = null;
            Quit = inFrame = building = false;
        }

        /// <summary>
        /// Outside a frame, the scene is replaced inside this call. Unity's LoadScene always
        /// completes the load in the next frame.
        /// </summary>
        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
            else if (inFrame) sceneToLoad = name;
            else Load(name);
        }

        private static void Load(string name)
        {
            DestroyAll(objects.Where(o => o.transform.parent == null && !o.kept).ToList());
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            Awaken(objects.Skip(first).Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .OrderBy(ExecutionOrder).ToList());
        }

        private static bool Runs(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        private static List<MonoBehaviour> Behaviours() =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>())
                .OrderBy(ExecutionOrder).ToList();

        private static int ExecutionOrder(Component component) => component.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        internal static void SendOnDisable(Component component)
        {
            if (component.awoken && component is Behaviour b && b.enabled) Send(component, "OnDisable");
        }

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>
        /// Hit-tests only circle colliders, for the left button. It sends OnMouseOver, OnMouseDown,
        /// OnMouseDrag and OnMouseUp, but never OnMouseEnter, OnMouseExit or OnMouseUpAsButton,
        /// which Unity also sends.
        /// </summary>
        private static void MouseMessages()
        {
            var point = Input.mousePosition;
            var over = Find<CircleCollider2D>().Where(c => c.enabled && c.gameObject.layer != 2 && c.Contains(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (over != null) SendAll(over.gameObject, "OnMouseOver");
            if (Input.buttonsDown.Contains(0))
            {
                mouseTarget = over?.gameObject;
                if (over != null) SendAll(mouseTarget, "OnMouseDown");
            }
            else if (Input.buttonsHeld.Contains(0) && mouseTarget != null) SendAll(mouseTarget, "OnMouseDrag");
            if (Input.buttonsUp.Contains(0) && mouseTarget != null)
            {
                SendAll(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
        }

        internal static void Triggers(List<Collider2D> colliders, Func<Collider2D, Collider2D, bool> overlap)
        {
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!overlap(a, b)) continue;
                    now[(a.id, b.id)] = (a, b);
                    if (touching.ContainsKey((a.id, b.id))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList())
            {
                SendAll(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
                SendAll(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
            }
            touching.Clear();
            foreach (var pair in now) touching.Add(pair.Key, pair.Value);
        }

        private static void SendAll(GameObject target, string message, params object[] args)
        {
            if (target.destroyed) return;
            foreach (var component in target.components.ToList())
            {
                if (component.awoken) Send(component, message, args);
            }
        }

        /// <summary>Calls a Unity message (Awake, Update, OnTriggerEnter2D...) when the component's class declares it.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            if (component.destroyed || !(component is MonoBehaviour)) return;
            var type = component.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                messages[(type, message)] = method;
            }
            try { method?.Invoke(component, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Awake, then OnEnable when enabled, for each component of an object that has become active.</summary>
        internal static void Awaken(IList<Component> components)
        {
            foreach (var component in components)
            {
                if (component.destroyed || !component.gameObject.activeInHierarchy) continue;
                if (!component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
                if (component is Behaviour b && b.enabled && component.gameObject.activeInHierarchy) Send(component, "OnEnable");
            }
        }

        internal static Component Create(GameObject owner, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = owner;
            component.awoken = !(component is MonoBehaviour);
            owner.components.Add(component);
            FillSerializedFields(component, component is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component));
            return component;
        }

        internal static void Destroy(Object target)
        {
            if (target == null) return;
            if (target is GameObject go)
            {
                DestroyAll(new List<GameObject> { go });
                go.transform.parentField?.children.Remove(go.transform);
            }
            else if (target is Component component)
            {
                if (component.gameObject.activeInHierarchy) SendOnDisable(component);
                if (component.awoken) Send(component, "OnDestroy");
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else target.destroyed = true;
        }

        /// <summary>OnDisable for every active component, then OnDestroy for every awoken one, then the objects are gone.</summary>
        private static void DestroyAll(List<GameObject> roots)
        {
            var all = roots.Where(r => !r.destroyed).SelectMany(Tree).ToList();
            foreach (var go in all.Where(o => o.activeInHierarchy))
            {
                foreach (var c in go.components.ToList())
                {
                    SendOnDisable(c);
                }
            }
            foreach (var c in all.SelectMany(o => o.components).ToList())
            {
                if (c.awoken) Send(c, "OnDestroy");
            }
            foreach (var go in all)
            {
                go.components.ForEach(c => c.destroyed = true);
                go.destroyed = true;
                objects.Remove(go);
            }
            coroutines.ForEach(c => c.done |= c.owner.destroyed);
        }

        /// <summary>Clones an object with its children: new components, serialized fields copied, references into the clone pointed at the clone.</summary>
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = source.transform.position;
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    var from = (Component)pair.Key;
                    var to = (Component)pair.Value;
                    if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
                    foreach (var field in Fields(from.GetType(), from is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component)))
                    {
                        if (!(from is MonoBehaviour) || IsSerialized(field)) field.SetValue(to, CloneValue(field.GetValue(from), map));
                    }
                }
            }
            finally { building = wasBuilding; }
            if (!building && copy.activeInHierarchy) Awaken(Tree(copy).Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList());
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentField = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = Create(copy, component.GetType());
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) listCopy.Add(CloneValue(item, map));
                    return listCopy;
            }
            if (!IsSerializableClass(value.GetType())) return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            foreach (var field in Fields(value.GetType(), typeof(object)).Where(IsSerialized)) field.SetValue(copy, CloneValue(field.GetValue(value), map));
            return copy;
        }

        /// <summary>As Unity's loading does, a null serialized array, List or [Serializable] class field gets an empty instance.</summary>
        internal static void FillSerializedFields(object target, Type stopAt)
        {
            foreach (var field in Fields(target.GetType(), stopAt).Where(f => IsSerialized(f) && f.GetValue(target) == null))
            {
                var type = field.FieldType;
                if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(type))
                {
                    var value = Activator.CreateInstance(type, true);
                    if (!type.IsGenericType) FillSerializedFields(value, typeof(object));
                    field.SetValue(target, value);
                }
            }
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(type)
            && type != typeof(string) && !(type.Namespace ?? "").StartsWith("System");

        /// <summary>
        /// A readonly field counts as serialized here when it is public or marked [SerializeField].
        /// Unity never serializes readonly fields.
        /// </summary>
        private static bool IsSerialized(FieldInfo field) =>
            (field.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(field.FieldType)
            && (field.IsPublic || field.IsDefined(typeof(SerializeField)));

        private static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    yield return field;
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds the scene the host registered; during a frame, at its end.</summary>
        public static void LoadScene(string sceneName) => Player.LoadScene(sceneName);
    }
}
