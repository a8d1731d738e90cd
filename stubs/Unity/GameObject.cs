// Stand-in for the Unity engine: GameObject, Component and Behaviour (activity, components, messages by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum PrimitiveType { Sphere }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool selfActive = true;
        internal bool hierActive = true;
        internal bool dying;
        internal bool keepOnLoad;
        string goName;

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag set is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity only allows layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Transform()) { }

        internal GameObject(string name, Transform t)
        {
            goName = name;
            transformField = t;
            t.gameObject = this;
            components.Add(t);
            all.Add(this);
        }

        internal override string GetName() { return goName; }
        internal override void SetName(string value) { goName = value; }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (dying || !selfActive) return false;
                var p = transformField.parentT;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Calls on a destroyed object are silently ignored here, where Unity throws a
            // MissingReferenceException.
            if (selfActive == value || destroyed) return;
            selfActive = value;
            Sync(this);
        }

        /// <summary>
        /// Only a MeshRenderer is added and the type only names the object; Unity's primitive also
        /// gets a MeshFilter with the shape's mesh and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) EnsureRectTransform();
                return transformField;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c.needsRectTransform) EnsureRectTransform();
            Attach(c);
            if (c is MonoBehaviour mb && hierActive)
            {
                mb.awoken = true;
                mb.Send("Awake");
                mb.RefreshEnabled();
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            c.OnAttach();
        }

        void EnsureRectTransform()
        {
            var old = transformField;
            if (old is RectTransform) return;
            var rect = new RectTransform();
            rect.gameObject = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
            rect.children.AddRange(old.children);
            foreach (var child in rect.children) child.parentT = rect;
            old.children.Clear();
            old.destroyed = true;
            components[0] = rect;
            transformField = rect;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            if (c is MonoBehaviour mb)
            {
                mb.dying = true;
                mb.RefreshEnabled();
                if (mb.awoken) mb.Send("OnDestroy");
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyNow()
        {
            if (destroyed || dying) return;
            dying = true;
            Sync(this);
            var nodes = new List<GameObject>();
            Collect(transformField, nodes);
            foreach (var node in nodes)
            {
                foreach (var c in node.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) mb.Send("OnDestroy");
                }
            }
            var parent = transformField.parentT;
            if (parent != null) parent.children.Remove(transformField);
            transformField.parentT = null;
            foreach (var node in nodes)
            {
                foreach (var c in node.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        mb.CancelInvoke();
                    }
                    c.destroyed = true;
                }
                node.destroyed = true;
            }
        }

        static void Collect(Transform t, List<GameObject> nodes)
        {
            nodes.Add(t.gameObject);
            foreach (var child in t.children) Collect(child, nodes);
        }

        // Brings the Awake/OnEnable/OnDisable state of a subtree in line with its activity.
        internal static void Sync(GameObject root)
        {
            var changed = new List<GameObject>();
            Changed(root.transformField, changed);
            if (changed.Count == 0) return;
            foreach (var go in changed) go.hierActive = !go.hierActive;
            foreach (var go in changed)
            {
                if (!go.hierActive) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.hierActive)
                    {
                        mb.awoken = true;
                        mb.Send("Awake");
                    }
                }
            }
            foreach (var go in changed)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    mb.RefreshEnabled();
                    if (!go.hierActive) mb.StopAllCoroutines();
                }
            }
        }

        static void Changed(Transform t, List<GameObject> changed)
        {
            var go = t.gameObject;
            if (go.activeInHierarchy == go.hierActive) return;
            changed.Add(go);
            foreach (var child in t.children) Changed(child, changed);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            InChildren(transformField, type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            InChildren(transformField, type, includeInactive, found, false);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        // Without includeInactive, children that are inactive below the object searched are left out.
        static bool InChildren(Transform t, Type type, bool includeInactive, List<Component> found, bool first, bool isRoot = true)
        {
            var go = t.gameObject;
            if (!includeInactive && !isRoot && !go.selfActive) return false;
            foreach (var c in go.components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (first) return true;
            }
            foreach (var child in t.children)
            {
                if (InChildren(child, type, includeInactive, found, first, false) && first) return true;
            }
            return false;
        }

        public Component GetComponentInParent(Type type)
        {
            for (var t = transformField; t != null; t = t.parentT)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        /// <summary>
        /// Delivered whatever the object's activity, whereas Unity sends no messages to inactive
        /// objects.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && MonoBehaviour.Message.Find(mb.GetType(), methodName) != null)
                {
                    mb.Send(methodName, value);
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal bool dying;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transformField; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal virtual bool needsRectTransform { get { return false; } }
        internal virtual void OnAttach() { }

        internal override string GetName() { return gameObject != null ? gameObject.name : null; }
        internal override void SetName(string value) { gameObject.name = value; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged() { }
    }
}
