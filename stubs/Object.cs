// Stand-in for Unity's UnityEngine.Object: names, Unity's null equality for destroyed objects,
// Instantiate (a deep copy of the hierarchy, as Unity's serializer makes it) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate maps each original object and component to a new copy, then copies fields
    /// through that map so references inside the tree point at the copies, and finally parents,
    /// places and activates the root. Destroy only queues the object, and the host applies the
    /// queue at frame end.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            return !a ? !b : (object)a == b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o._destroyed;
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var source = Root(original).transform;
            return Instantiate(original, source.position, source.rotation, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
            where T : Object
        {
            return Copy(original, parent, copy =>
            {
                copy.position = position;
                copy.rotation = rotation;
            });
        }

        // Takes effect at the end of the frame (after t seconds of scaled time, if given).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                Host.At(Host.Now + t, () => Host.PendingDestroy.Add(obj));
            }
            else
            {
                Host.PendingDestroy.Add(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so T = GameObject finds nothing here, unlike Unity,
            // which returns an active GameObject.
            return Host.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go._components).OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go._components).OfType<T>().ToArray();
        }

        private static GameObject Root(Object original)
        {
            // A null original fails here with a NullReferenceException, where Unity's Instantiate
            // throws an ArgumentException.
            return original as GameObject ?? ((Component)original).gameObject;
        }

        // The copy's root is placed, then activated: Awake runs on its active components at once.
        private static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var source = Root(original);
            var root = CopyTree(source, map);
            root.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, typeof(Component), map);
            }
            root.transform.SetParent(parent, false);
            place?.Invoke(root.transform);
            root._activeSelf = source._activeSelf;
            Host.ActiveChanged(root, false);
            return (T)map[original];
        }

        // Builds the copy's objects and components (constructed as Unity constructs them) and maps
        // every original to its copy. The copies start inactive until the whole tree is filled in.
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, _activeSelf = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.gameObject = copy;
                copy._components.Add(c);
                map[component] = c;
            }
            foreach (var child in source.transform._children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy._activeSelf = child.gameObject._activeSelf;
            }
            return copy;
        }

        // Engine types copy all their state; game types copy what Unity serializes: public and
        // [SerializeField] fields that are not readonly or [NonSerialized].
        private static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != stop && type != typeof(object); type = type.BaseType)
            {
                var engine = type.Assembly == typeof(Object).Assembly;
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var field in type.GetFields(flags))
                {
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0
                        || !engine && (field.IsInitOnly || !field.IsPublic && !field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    if (TryCopy(field.GetValue(from), engine, map, out var value))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        // False when Unity would not serialize the value: the copy keeps its constructed one.
        private static bool TryCopy(object value, bool engine, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            var type = value?.GetType();
            // This stub copies any struct and any delegate. Unity copies only its own structs and
            // those marked [Serializable], and leaves delegate fields at their constructed value.
            // A null field of a serializable class stays null here, where Unity's copy gets a new
            // instance.
            if (value == null || value is string || value is Delegate || type.IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            if (value is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                for (var i = 0; i < array.Length; i++)
                {
                    TryCopy(array.GetValue(i), engine, map, out var element);
                    arrayCopy.SetValue(element, i);
                }
                copy = arrayCopy;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    TryCopy(item, engine, map, out var element);
                    listCopy.Add(element);
                }
                copy = listCopy;
                return true;
            }
            if (value is IDictionary dictionary && engine)
            {
                var dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    TryCopy(entry.Value, engine, map, out var element);
                    dictionaryCopy[entry.Key] = element;
                }
                copy = dictionaryCopy;
                return true;
            }
            if (type.Assembly == typeof(Object).Assembly
                || (type.Attributes & TypeAttributes.Serializable) != 0 && !type.FullName.StartsWith("System."))
            {
                var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                copy = constructor?.Invoke(null) ?? RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, typeof(object), map);
                return true;
            }
            return engine;
        }
    }
}
