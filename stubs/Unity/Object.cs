// Stand-in for the Unity engine: Object (names, null once destroyed, Instantiate as a deep copy, Destroy, lookups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Reference equality only, unlike Unity, whose Equals also treats a destroyed object as
        /// equal to null, as == does here.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, position, rotation);
        }

        static GameObject RootOf(Object o)
        {
            return o as GameObject ?? (o as Component)?.gameObject;
        }

        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = RootOf(original);
            if (source == null)
            {
                // Such objects are copied shallowly, sharing reference fields with the original
                // and keeping its name; Unity copies their serialized data and appends (Clone) to
                // the name.
                var copy = (Object)original.MemberwiseClone();
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<object, object>();
            var root = CopyNode(source.transform, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            var t = root.transform;
            if (placed)
            {
                t.SetParentQuiet(parent);
                t.position = position;
                t.localRotation = rotation;
            }
            else if (parent != null)
            {
                t.SetParentQuiet(parent);
            }
            else
            {
                t.localPosition = source.transform.position;
            }
            GameObject.Sync(root);
            return (Object)map[original];
        }

        static GameObject CopyNode(Transform from, Transform parent, Dictionary<object, object> map)
        {
            var src = from.gameObject;
            var t = (Transform)Activator.CreateInstance(from.GetType(), true);
            var go = new GameObject(src.name, t);
            go.selfActive = src.selfActive;
            go.hierActive = false;
            go.tag = src.tag;
            go.layer = src.layer;
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            if (from is RectTransform r) ((RectTransform)t).sizeDelta = r.sizeDelta;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            map[src] = go;
            map[from] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in from.children) CopyNode(child, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags))
                {
                    // Unlike Unity, which copies only serialized fields (public or
                    // SerializeField), every writable field not marked NonSerialized is copied
                    // here, private ones included; readonly fields keep the clone's own initial
                    // values.
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), field.GetValue(to), map));
                }
            }
        }

        static object CopyValue(object value, object fresh, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Delegate) return fresh;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), null, map), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, null, map));
                return list;
            }
            if (type.IsValueType || value is string) return value;
            // Other class values keep the clone's own initial value, or are shared with the
            // original when that is null; Unity copies serializable classes deeply.
            return fresh ?? value;
        }

        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.frameTime + t));
        }

        internal static void ProcessDestroyQueue()
        {
            var any = false;
            while (true)
            {
                var ready = destroyQueue.FindAll(p => p.Value <= Time.frameTime);
                if (ready.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.frameTime);
                foreach (var pair in ready) DestroyNow(pair.Key);
                any = true;
            }
            if (any) Cleanup();
        }

        internal static void Cleanup()
        {
            GameObject.all.RemoveAll(g => g.destroyed);
            PlayerLoop.behaviours.RemoveAll(b => b.destroyed);
            Physics2D.colliders.RemoveAll(c => c.destroyed);
            Physics2D.bodies.RemoveAll(b => b.destroyed);
            Camera.cameras.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = RootOf(target);
            // Marks the hierarchy's root even when the target sits lower down; Unity warns that
            // this works only for root objects.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // Host hook: destroys every object at once (DontDestroyOnLoad ones too) and clears what is pending, for a fresh start.
        public static void DestroyAll()
        {
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null) go.DestroyNow();
            }
            destroyQueue.Clear();
            PlayerLoop.pendingStart.Clear();
            SceneManagement.SceneManager.pending = null;
            Input.Clear();
            Application.quitRequested = false;
            Cleanup();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.all)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}
