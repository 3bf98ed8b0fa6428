// Plain stand-in for the Unity engine (UnityEngine.Object and Instantiate): not the engine, only what
// the game's scripts call. A destroyed object compares equal to null and is false as a bool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        [field: NonSerialized] public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);

        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        // What the engine copies: a scene object's whole hierarchy with each script's public and
        // [SerializeField] fields; references into the copied hierarchy point at their copies.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // A component or other non-GameObject is copied alone and shallowly, keeping its name,
            // and any position and rotation given are ignored; Unity instead clones the
            // component's whole game object, names it with (Clone), places it and returns the
            // copied component.
            if (original is not GameObject source)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Tree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from)
                    CopyFields(from, pair.Value, map);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            if (root.activeSelf)
                Host.Activated(root, true);
            return root;
        }

        static GameObject Tree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            copy.active = source.active;
            if (parent != null)
                copy.transform.Attach(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                map[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in source.transform.children)
                Tree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (type.Assembly == typeof(Object).Assembly || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when list.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsClass || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object serializable = Activator.CreateInstance(type, true);
            CopyFields(value, serializable, map);
            return serializable;
        }
    }
}
