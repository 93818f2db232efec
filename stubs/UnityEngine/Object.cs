// Stand-in for the Unity engine: objects, components, the transform hierarchy, cloning and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Gone => false;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || b is null ? (a is null || a.Gone) && (b is null || b.Gone) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = (original as GameObject)?.transform ?? (original as Component).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        // Copies the object, its children and their components; fields that point inside the
        // original are pointed at the matching clone, other references are kept.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Copy(source, null, position - source.transform.position, map);
            ((GameObject)map[source]).transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object reference && map.TryGetValue(reference, out Object copy))
                            field.SetValue(component, copy);
                        else if (value is Object[] array)
                        {
                            var arrayCopy = (Object[])array.Clone();
                            for (int i = 0; i < arrayCopy.Length; i++)
                                if (arrayCopy[i] is Object element && map.TryGetValue(element, out Object elementCopy))
                                    arrayCopy[i] = elementCopy;
                            field.SetValue(component, arrayCopy);
                        }
                    }
                }
            }
            return (T)map[original];
        }

        /// <summary>
        /// A component passed here is not removed, unlike Unity, which destroys it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0.0f)
        {
            if (obj is GameObject gameObject)
                Engine.doomed.Add((gameObject, Time.time + t));
        }

        static GameObject Copy(GameObject source, Transform parent, Vector3 offset, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.position = source.transform.position + offset;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.parent = parent;
            foreach (Component component in source.components.Skip(1))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, clone.transform, offset, map);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, started;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        internal override bool Gone => destroyed;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Gone => gameObject.Gone;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine; the routine still runs to its first
        /// yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { owner = this, steps = routine };
            if (Engine.Advance(running))
                Engine.routines.Add(running);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, rate = repeatRate, due = Time.time + time });
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation { get; set; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = new Quaternion { eulerAngles = value }; }
        public Vector3 up => Rotate(new Vector3(0, 1, 0));
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Children follow their parent's moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 move = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                    child.position += move;
            }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation) => position += Rotate(translation);

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            var translation = new Vector3(x, y, z);
            position += relativeTo == Space.World ? translation : Rotate(translation);
        }

        Vector3 Rotate(Vector3 v)
        {
            // Only the z angle turns the vector; Unity's Transform applies the full rotation.
            double angle = rotation.eulerAngles.z * Math.PI / 180.0;
            return new Vector3((float)(v.x * Math.Cos(angle) - v.y * Math.Sin(angle)), (float)(v.x * Math.Sin(angle) + v.y * Math.Cos(angle)), v.z);
        }
    }
}
