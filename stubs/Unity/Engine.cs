// Stand-in for the Unity engine: the player loop that Unity runs (lifecycle messages, coroutines,
// the physics step, end-of-frame destruction, scene loads) and the host's side of it, which the
// example and the tests use to build scenes and prefabs and to step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The host's side of the engine: one frame is one fixed step of Time.deltaTime.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float wakeTime;
            public bool endOfFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneName;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int building;
        internal static string sceneToLoad;

        /// <summary>
        /// Builds objects as a scene file or a copy does: every new object's Awake waits until all
        /// fields are set, and objects registered as prefabs never wake.
        /// </summary>
        public static void Build(Action build)
        {
            var firstNew = objects.Count;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (var go in objects.Skip(firstNew).ToArray())
            {
                go.GetComponents<MonoBehaviour>().ToList().ForEach(Refresh);
            }
        }

        /// <summary>
        /// Marks a tree as a prefab (outside every scene), loadable by Resources.Load when a path
        /// is given.
        /// </summary>
        public static void AddPrefab(GameObject prefab, string resourcesPath = null)
        {
            foreach (var t in prefab.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.prefab = true;
            }
            if (resourcesPath != null)
            {
                prefabs[resourcesPath] = prefab;
            }
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Destroys every object of the current scene and builds the named one.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => !o.prefab && o.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            routines.Clear();
            contacts.Clear();
            sceneName = name;
            Build(scenes[name]);
        }

        public static void Run(float seconds)
        {
            for (var t = 0f; t < seconds - 0.001f; t += Time.deltaTime)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => b.live && !b.started).ToArray())
            {
                b.started = true;
                Send(b, "Start");
            }
            // Unity may run FixedUpdate zero or several times in a frame, on its own fixed
            // timestep; here FixedUpdate and the physics pass run exactly once per Step.
            Call("FixedUpdate");
            Simulate();
            Call("Update");
            RunRoutines(false);
            Call("LateUpdate");
            RunRoutines(true);
            foreach (var go in toDestroy.ToArray())
            {
                DestroyNow(go);
            }
            toDestroy.Clear();
            Input.anyKeyDown = false;
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>());
        }

        static void Call(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.live)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>
        /// Wakes, enables or disables a script as its object's state now asks.
        /// </summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b == null || building > 0 || b.gameObject.prefab)
            {
                return;
            }
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            var live = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (live != b.live)
            {
                b.live = live;
                Send(b, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Refresh(b);
            }
        }

        internal static void Send(MonoBehaviour b, string message, object value = null)
        {
            var key = (b.GetType(), message);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            var wait = routine.steps.Current as WaitForSeconds;
            routine.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, null included,
            // waits one frame here, while Unity would first run a yielded IEnumerator to its end.
            routine.wakeTime = Time.time + (wait == null ? 0 : wait.seconds);
            routine.endOfFrame = routine.steps.Current is WaitForEndOfFrame;
            return true;
        }

        /// <summary>
        /// Resumes the coroutines that are due; those whose object is gone or inactive stop.
        /// </summary>
        static void RunRoutines(bool endOfFrame)
        {
            foreach (var routine in routines.ToArray())
            {
                var due = routine.endOfFrame ? endOfFrame : !endOfFrame && routine.frame < Time.frameCount && routine.wakeTime <= Time.time + 0.0001f;
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy || due && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (!ReferenceEquals(go, null))
            {
                toDestroy.Add(go);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(t.gameObject);
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        /// <summary>
        /// Copies a whole tree and every component's serialized fields; references into the tree
        /// point at the copies, all others (assets, prefabs) stay shared.
        /// </summary>
        internal static T Copy<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Build(() =>
            {
                var root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, false);
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            foreach (var component in source.components)
            {
                map[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            foreach (var component in source.components)
            {
                CopyFields(component, map[component], map);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        // Every public or [SerializeField] field is copied, even [NonSerialized]
                        // ones and types Unity cannot serialize; lists, and arrays of values that
                        // are not Objects, keep the same instance, whereas Unity gives the copy
                        // its own.
                        field.SetValue(to, MapValue(field.GetValue(from), map));
                    }
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            var array = value as Object[];
            if (array != null)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy[i] = (Object)MapValue(copy[i], map);
                }
                return copy;
            }
            Object mapped;
            return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
        }

        /// <summary>
        /// The physics stand-in: colliders are spheres; a pair with a rigidbody that starts to
        /// overlap gets the Enter message (trigger or collision), and the Exit one when it stops.
        /// </summary>
        static void Simulate()
        {
            var colliders = objects.Where(o => !o.prefab && o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders)
                {
                    // Any overlapping pair with a rigidbody counts, kinematic ones included, and
                    // nothing is pushed apart; in Unity two kinematic bodies, or a kinematic body
                    // and a static collider, get no collision messages by default.
                    if (a.id < b.id && (a.attachedRigidbody != null || b.attachedRigidbody != null)
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching.Where(p => !contacts.Contains(p)))
            {
                Contact(pair, "Enter");
            }
            // A pair whose collider was disabled or deactivated still gets the Exit message here,
            // which Unity does not send in that case.
            foreach (var pair in contacts.Where(p => !touching.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed))
            {
                Contact(pair, "Exit");
            }
            contacts = touching;
        }

        static void Contact((Collider, Collider) pair, string phase)
        {
            var trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            // Messages go only to the two colliders' own objects; Unity also sends them to the
            // object that holds the attached Rigidbody when that is a parent.
            pair.Item1.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)pair.Item2 : new Collision(pair.Item2));
            pair.Item2.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)pair.Item1 : new Collision(pair.Item1));
        }
    }
}
