// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components and
// transforms, as far as the game's scripts and the example's scenes use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    /// <summary>
    /// Base of all the engine holds. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        /// <summary>
        /// Copies a whole object with its children and components; references inside the copy
        /// are pointed at the copy's own parts. Then Awake runs.
        /// </summary>
        private static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here: passing a component throws
            // InvalidCastException, whereas Unity clones the component's whole GameObject and
            // returns the matching component of the copy.
            GameObject copy = Copy((GameObject)(Object)original, null, map);
            foreach (Object o in map.Values)
            {
                for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(o) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(o, mapped);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            Engine.roots.Add(copy);
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            copy.components = new List<Component>();
            foreach (Component component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.awoken = clone.started = false;
                map[component] = clone;
                copy.components.Add(clone);
            }
            var transform = (Transform)map[original.transform];
            transform.parentTransform = parent;
            transform.children = new List<Transform>();
            parent?.children.Add(transform);
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// A first activation wakes the object's components.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        /// <summary>
        /// A Transform type replaces the object's transform (RectTransform for UI). Awake runs at
        /// once on an active object, or when a scene being built is done.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform rect)
            {
                components.Remove(transform);
                transform = rect;
            }
            components.Add(component);
            if (!Engine.building && activeInHierarchy)
            {
                component.awoken = true;
                Engine.Send(component, "Awake");
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.Walk(this))
            {
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects())
            {
                // Names are compared whole, so a path such as Parent/Child, which Unity's Find
                // accepts, matches only an object literally given that name.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Position and rotation relative to the parent; children follow it, and a new parent keeps
    /// the world pose.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent scale is ignored here: localScale never enters position or its setter, while
            // Unity scales a child's offset by the parent's scale. Example: a parent at the origin
            // with localScale (2, 2, 2) and a child at localPosition (1, 0, 0) puts the child at
            // (1, 0, 0) here, but at (2, 0, 0) in Unity.
            get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform is null)
                {
                    Engine.roots.Remove(gameObject);
                }
                else
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value is null)
                {
                    Engine.roots.Add(gameObject);
                }
                else
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard error here, not to the Unity console or player log.
            Console.Error.WriteLine(message);
        }
    }
}
