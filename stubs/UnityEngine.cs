// Stand-in for the Unity engine (UnityEngine): a plain replacement, not the engine. It holds the
// object model that the game's scripts call (objects, components, transforms, behaviours and their
// lifecycle) and the host's frame loop, Engine, that the player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Keeps neither bound, where Unity's attribute stores them as min and max.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public enum Space { World }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Compares references only, so a destroyed object does not equal null here, unlike Unity's
        /// Equals, which treats it as null as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original) { return Engine.Clone(original); }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) { Engine.doomed.Add(obj); }

        public static void DontDestroyOnLoad(GameObject target) { target.keep = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Pass typeof(RectTransform) for a UI object.</summary>
        public GameObject(string name, params Type[] componentTypes)
            : this(name, componentTypes.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform))
        {
        }

        /// <summary>
        /// The public constructor passes only the transform type here, so any other listed
        /// component types are not added, unlike Unity, which adds each of them.
        /// </summary>
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            transform = (Transform)AddComponent(transformType);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 localPosition;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Same as the local position, ignoring every parent, where Unity's position is in world
        /// space through the parents' transforms.
        /// </summary>
        public Vector3 position
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        /// <summary>
        /// Ignores worldPositionStays and keeps localPosition unchanged, where Unity by default
        /// adjusts the local position to keep the world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            Engine.ActivityChanged(gameObject, was);
        }

        public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
    }

    /// <summary>
    /// Pivot at the centre; the rect is sizeDelta plus the anchors' share of the parent's rect, and
    /// the offsets are the edges relative to the anchors, as in Unity.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 anchored, size, min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 anchorMin { get { return min; } set { min = value; } }
        public Vector2 anchorMax { get { return max; } set { max = value; } }

        public Vector2 offsetMin
        {
            get { return anchored - size * 0.5f; }
            set { Vector2 d = value - offsetMin; size = size - d; anchored = anchored + d * 0.5f; }
        }

        public Vector2 offsetMax
        {
            get { return anchored + size * 0.5f; }
            set { Vector2 d = value - offsetMax; size = size + d; anchored = anchored + d * 0.5f; }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform p ? p.rect.size : new Vector2(0, 0);
                float w = size.x + (max.x - min.x) * parentSize.x, h = size.y + (max.y - min.y) * parentSize.y;
                return new Rect(-w / 2, -h / 2, w, h);
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Enable(behaviour);
                    else Engine.Disable(behaviour);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.method == methodName))
                c.stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.clock + time });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int resumeFrame;
        internal double resumeAt;
        internal bool finished, stopped;
    }

    /// <summary>
    /// The host's side of the engine: scenes, the frame loop on a simulated clock, input, the log
    /// and a reset. Not a Unity API.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.05f;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static double clock;
        internal static int frame, sceneToLoad = -1;
        internal static bool endOfFrame;
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode? keyUp;

        /// <summary>Every line that the stand-ins log, in order.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static event Action<string> Logged;
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void Log(string line)
        {
            Lines.Add(line);
            if (Logged != null) Logged(line);
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Runs an action as Unity runs a callback: an exception is logged, not thrown.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }

        public static void PressKeyUp(KeyCode key) { keyUp = key; }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>One frame, with the touches that the screen reports during it.</summary>
        public static void Frame(params Touch[] frameTouches)
        {
            touches = frameTouches;
            frame++;
            clock += FrameTime;
            if (sceneToLoad >= 0) LoadScene();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || !Running(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
            }
            // No LateUpdate or FixedUpdate is called, unlike Unity.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Running(b)) Call(b, "Update");
            for (int n = 0; n < 1000; n++)
            {
                Invocation due = invokes.Where(i => i.at <= clock + 1e-6).OrderBy(i => i.at).FirstOrDefault();
                if (due == null) break;
                invokes.Remove(due);
                Call(due.owner, due.method);
            }
            StepCoroutines();
            endOfFrame = true;
            StepCoroutines();
            endOfFrame = false;
            foreach (GameObject o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            touches = new Touch[0];
            keyUp = null;
        }

        /// <summary>Destroys every object and clears all engine and stand-in state.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            objects.Clear(); doomed.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear(); Lines.Clear(); Logged = null;
            clock = 0; frame = 0; sceneToLoad = -1; QuitRequested = false; touches = new Touch[0]; keyUp = null;
            PlayerPrefs.Reset();
            Random.generator = new System.Random(0);
            Social.Active = null;
            Advertisements.Advertisement.ready = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            AdColony.Ads.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        static void LoadScene()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) DestroyNow(o);
            Action build = scenes[sceneToLoad];
            sceneToLoad = -1;
            build();
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToArray())
                if (o.activeInHierarchy) Activate(o);
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void ActivityChanged(GameObject o, bool was)
        {
            bool now = o.activeInHierarchy;
            if (now && !was) Activate(o);
            else if (!now && was) Deactivate(o);
        }

        // Awake runs once, when the object is first active; OnEnable only if it is still active.
        internal static void Activate(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!o.activeInHierarchy) return;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && !b.onEnableCalled && o.activeInHierarchy) Enable(b);
            }
            foreach (Transform child in o.transform.children.ToArray())
                if (child.gameObject.active && o.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.stopped = true;
                if (b.onEnableCalled) Disable(b);
            }
            foreach (Transform child in o.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Enable(MonoBehaviour b)
        {
            b.onEnableCalled = true;
            Call(b, "OnEnable");
        }

        /// <summary>
        /// Only clears the flag: OnDisable is never called, here or on deactivation or destruction,
        /// unlike Unity.
        /// </summary>
        internal static void Disable(MonoBehaviour b)
        {
            b.onEnableCalled = false;
        }

        static void DestroyNow(GameObject o)
        {
            if (o.destroyed) return;
            if (o.activeInHierarchy) Deactivate(o);
            foreach (Transform child in o.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
            foreach (Component c in o.components) c.destroyed = true;
            o.destroyed = true;
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            if (o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
            objects.Remove(o);
        }

        /// <summary>
        /// Clones a hierarchy as Unity's serializer does: public and [SerializeField] fields are
        /// copied, references into the original's hierarchy point at the clone's counterparts.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component).ToArray())
                CopyFields(pair.Key, pair.Value, map);
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object counterpart) ? counterpart : o;
            if (value is Events.UnityEvent e) return e.CloneWith(target => (Object)Remap(target, map));
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // with the original, where Unity's serializer gives the clone its own copy.
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.finished = true;
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                c.finished = true;
                return;
            }
            c.wait = c.routine.Current;
            c.resumeFrame = frame + 1;
            if (c.wait is WaitForSecondsRealtime w) c.resumeAt = clock + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.finished || c.stopped) return false;
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (c.wait is WaitForSecondsRealtime) return clock >= c.resumeAt - 1e-6;
            if (c.wait is Coroutine inner) return inner.finished;
            if (c.wait is AsyncOperation op && !op.isDone) return false;
            return frame >= c.resumeFrame;
        }

        static void StepCoroutines()
        {
            for (int n = 0; n < 1000; n++)
            {
                Coroutine[] ready = coroutines.Where(Ready).ToArray();
                if (ready.Length == 0) break;
                foreach (Coroutine c in ready) if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped || c.finished);
        }

        /// <summary>Calls a method of the behaviour by name, logging an exception as Unity does.</summary>
        internal static object Call(MonoBehaviour target, string method)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info == null) return null;
            try { return info.Invoke(target, null); }
            catch (TargetInvocationException e) { LogException(e); }
            return null;
        }

        static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
        }
    }
}
