// Stand-in for Unity's serializer: serialized fields start non-null, and Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly object skip = new object();
        static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object) };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Public and [SerializeField] fields are taken even when readonly; Unity's serializer
            // skips readonly fields.
            for (var t = type; t != null && !engineTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static bool IsClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !t.IsAbstract
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        /// <summary>
        /// Dictionary fields are filled in and copied here, while Unity does not serialize
        /// dictionaries, so in Unity they start null and Instantiate does not copy them.
        /// </summary>
        static bool IsContainer(Type t) => t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            || typeof(UnityEvent).IsAssignableFrom(t);

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        internal static void Init(object o) => Init(o, new HashSet<Type>());

        static void Init(object o, HashSet<Type> open)
        {
            // A serializable class already being filled higher up is not created again, so a field
            // of its own type stays null; Unity nests such instances until its depth limit of 10.
            if (!open.Add(o.GetType())) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsContainer(t) || IsClass(t) && !open.Contains(t)) v = New(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (IsClass(v.GetType())) Init(v, open);
            }
            open.Remove(o.GetType());
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var t = v.GetType();
            if (v is UnityEvent) return New(t);
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList l && IsContainer(t))
            {
                var r = (IList)New(t);
                foreach (var e in l) r.Add(Copy(e, map, depth));
                return r;
            }
            if (v is IDictionary d && IsContainer(t))
            {
                var r = (IDictionary)New(t);
                foreach (DictionaryEntry e in d) r[Copy(e.Key, map, depth)] = Copy(e.Value, map, depth);
                return r;
            }
            if (!IsClass(t) || depth > 10) return skip;
            var c = New(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType()))
            {
                var v = Copy(f.GetValue(from), map, depth);
                if (v != skip) f.SetValue(to, v);
            }
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var s = ScriptableObject.Create(so.GetType());
                CopyFields(so, s, null, 0);
                s.name = so.name + "(Clone)";
                return (T)(Object)s;
            }
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            if (parent) root.transform.Attach(parent);
            else root.transform.local = src.transform.position;
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var p in map)
                if (p.Key is Component c && p.Key is not Transform)
                {
                    CopyFields(c, p.Value, map, 0);
                    if (c is Behaviour b) ((Behaviour)p.Value).enabled = b.enabled;
                }
            if (root.activeInHierarchy) Engine.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyFrom(src.transform);
            foreach (var c in src.components)
                if (c is not Transform) map[c] = g.Add(c.GetType());
            foreach (var t in src.transform.children)
            {
                var child = CloneTree(t.gameObject, map);
                child.transform.Attach(g.transform);
            }
            return g;
        }
    }
}
