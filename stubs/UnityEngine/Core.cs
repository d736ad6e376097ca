// Stand-in for Unity (a host, not rebuilt): objects, game objects, components and transforms without rotation, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>
        /// Only a GameObject or a Component can be cloned here, since anything else fails the cast
        /// in Clone, whereas Unity's Instantiate also copies other objects such as a Material.
        /// </summary>
        public static Object Instantiate(Object original) => Cloner.Clone(original);

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        // Set when Engine.Reset takes the object out of the scene.
        internal bool removed;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // As in Unity, a body taken out of the scene comes back at rest.
        public void SetActive(bool value)
        {
            Rigidbody body = value ? null : GetComponent<Rigidbody>();
            if (body != null)
                body.velocity = Vector3.zero;
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;

        public Vector3 position
        {
            // Transforms have no rotation here: a child's offset is scaled by the parent's world
            // scale but never turned, unlike Unity, where the parent's rotation also moves it.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Divide(value - parent.position, parent.lossyScale);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            // Angles are added axis by axis instead of being composed as rotations as Unity does,
            // so they match Unity only for turns about a single axis.
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == parentTransform)
                return;
            Vector3 worldPosition = position, worldScale = lossyScale, worldAngles = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
                eulerAngles = worldAngles;
            }
        }

        public Transform GetChild(int index) => children[index];

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float length = (float)System.Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            Vector3 k = axis / length, v = position - point;
            float radians = angle * (float)System.Math.PI / 180f, cos = (float)System.Math.Cos(radians), sin = (float)System.Math.Sin(radians);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            position = point + v * cos + cross * sin + k * (dot * (1f - cos));
            // Unlike Unity, which turns the orientation as a quaternion, the turn here is added to
            // the local Euler angles as axis × angle and each one is wrapped into 0 to 360.
            Vector3 e = localEulerAngles + k * angle;
            localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static float Wrap(float angle) => (angle % 360f + 360f) % 360f;

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
    }

    // Object.Instantiate: clones a tree, then copies serialized fields with references inside the tree pointed at the clones.
    static class Cloner
    {
        public static Object Clone(Object original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            CloneTree(original is Component component ? component.gameObject : (GameObject)original, map, pairs);
            foreach ((Component source, Component target) in pairs)
                CopyFields(source, target, source.GetType(), map);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            // The clone keeps the source's name, where Unity appends "(Clone)".
            var clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            pairs.Add((source.transform, clone.transform));
            foreach (Component component in source.components.Skip(1))
            {
                Component copy = clone.Add((Component)Activator.CreateInstance(component.GetType(), true));
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly)
                        field.SetValue(target, Copy(field.GetValue(source), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                // Each Material field gets a new copy, where Unity's clone would share the
                // source's material.
                case Material material:
                    return new Material(material);
                case Object obj:
                    return map.TryGetValue(obj, out Object clone) ? clone : obj;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                    list.Add(Copy(element, map));
                return list;
            }
            if (type.Assembly == typeof(object).Assembly || value is Delegate || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
