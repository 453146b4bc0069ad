// Stand-in for the Unity engine (UnityEngine): base Object with Unity's null semantics, Destroy, Instantiate and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineHost.destroys.Add((obj, Time.time + t));
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject || original is Component)
            {
                var go = original is Component oc ? oc.gameObject : (GameObject)original;
                var map = new Dictionary<object, object>();
                var copy = CloneTree(go, null, map);
                copy._name = go._name + "(Clone)";
                copy.transform.localPosition = go.transform.position;
                EngineHost.Wake(copy);
                return (Object)map[original];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, original.GetType(), typeof(Object), new Dictionary<object, object>());
            clone._name = original._name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src._name) { tag = src.tag, _activeSelf = src._activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parentRaw = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            if (parent == null)
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
            return go;
        }

        /// <summary>
        /// Copies every instance field that is not a delegate, private and non-serialized ones
        /// included; Unity's Instantiate copies only serialized fields and leaves the rest at their
        /// defaults.
        /// </summary>
        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != stop; t = t.BaseType)
                if (t != typeof(MonoBehaviour)) // its fields are the engine's state of this one object
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, t, typeof(object), map);
                return n;
            }
            return v;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.SceneObjects().Where(o => type.IsInstanceOfType(o)
                && (o is GameObject g ? g : ((Component)o).gameObject).activeInHierarchy).ToArray();
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b) && ((object)a == null || (object)b == null || ReferenceEquals(a, b));
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }
    }
}
