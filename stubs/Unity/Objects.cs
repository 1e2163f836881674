// Stand-in for the Unity engine (UnityEngine): objects, components and the transform tree, with
// Unity's semantics and no rendering. A destroyed object compares equal to null, as in Unity.
// Rotation is kept as Euler angles: a child turns with its parents' y angle only, and scale does
// not reach the children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || IsNull(a) && IsNull(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            return Engine.Copy(original, parent);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => !o.prefab && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// Destroys a game object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A Component passed here becomes null under the cast and is ignored, unlike Unity,
            // which removes that component from its object.
            Engine.Destroy(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(Engine.sceneName); } }

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(component as MonoBehaviour);
            return component;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children)
            {
                Collect(child, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponents<T>();
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on this object's scripts; an inactive
        /// object gets no message.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored: a message no script receives passes silently,
            // whereas Unity logs an error for RequireReceiver.
            if (activeInHierarchy)
            {
                foreach (var behaviour in GetComponents<MonoBehaviour>())
                {
                    Engine.Send(behaviour, methodName, value);
                }
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Engine.Refresh(this as MonoBehaviour);
            }
        }
    }

    /// <summary>
    /// A script: the engine calls its Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
    /// OnDisable and OnDestroy by name, as Unity does.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>
        /// Unity's StartCoroutine returns a Coroutine that can be yielded or passed to
        /// StopCoroutine; this one returns nothing, and there is no StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        [SerializeField]
        private Vector3 localPositionValue;
        [SerializeField]
        private Vector3 localAngles;
        [SerializeField]
        private Vector3 localScaleValue = Vector3.one;

        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

        float ParentYaw { get { return parent == null ? 0 : parent.eulerAngles.y; } }

        public Vector3 position
        {
            get { return parent == null ? localPositionValue : parent.position + Turn(localPositionValue, ParentYaw); }
            set { localPositionValue = parent == null ? value : Turn(value - parent.position, -ParentYaw); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(localAngles.x, localAngles.y + ParentYaw, localAngles.z); }
            set { localAngles = new Vector3(value.x, value.y - ParentYaw, value.z); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var worldPosition = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            // Only the world position is kept: localAngles stay as they were, so the world y angle
            // shifts by the change in parent yaw, whereas Unity also keeps the world rotation and
            // scale.
            if (worldPositionStays)
            {
                position = worldPosition;
            }
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Find also takes a path with
        /// slashes to reach deeper descendants.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public void Rotate(Vector3 eulers) { localAngles = localAngles + eulers; }

        /// <summary>
        /// Turns the transform about a point; the stand-in turns about the y axis only.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = point + Turn(position - point, angle);
            localAngles.y += angle;
        }

        /// <summary>
        /// Turns a vector by a y angle in degrees, clockwise seen from above as in Unity.
        /// </summary>
        static Vector3 Turn(Vector3 v, float degrees)
        {
            var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
            var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
        }
    }
}
