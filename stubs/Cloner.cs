// Stand-in for the engine's (Unity's) Instantiate: copies an object, its children and components.
// Each component's serialized fields (public, or [SerializeField]) are copied as the engine copies
// them; fields that point at objects inside the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StandIn = typeof(Cloner).Assembly;

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            // Checks only for a null reference, so a destroyed original is still copied, while
            // Unity throws for a destroyed original too.
            if (source is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyObject(source, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.transform.localPos = position ?? source.transform.position;
            copy.transform.localRot = rotation ?? source.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            Transform t = copy.transform;
            t.localPos = source.transform.localPos; t.localRot = source.transform.localRot; t.localScl = source.transform.localScl;
            map[source] = copy;
            map[source.transform] = t;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                // The copy's constructor runs but no Awake or OnEnable follows, while Unity calls
                // Awake on the active clone during Instantiate.
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                copy.components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in source.transform.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = t;
                t.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component)
                   && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(Fields))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>
        /// A public readonly field passes this test and is copied, though Unity does not serialize
        /// readonly fields.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            f.DeclaringType.Assembly == StandIn ||
            (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                object clone = Activator.CreateInstance(type, true);
                CopyFields(value, clone, type, map);
                return clone;
            }
            return value;
        }
    }
}
