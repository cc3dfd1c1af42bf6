// Stand-in for the Unity engine: its objects, game objects and components, as far as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public string name { get; set; }

        /// <summary>
        /// As in the engine, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y) => ReferenceEquals(x is null || x.Destroyed ? null : x, y is null || y.Destroyed ? null : y);

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys a game object with its children and all their components.
        /// </summary>
        public static void Destroy(GameObject target)
        {
            // Unity delays the destruction until the end of the current frame. This stub destroys
            // the object, its children and their components at once, so an equality check against
            // null succeeds straight after the call.
            target.transform.parent = null;
            foreach (var gameObject in target.transform.SelfAndDescendants().Select(t => t.gameObject).ToArray())
            {
                gameObject.Destroyed = true;
                gameObject.Components.ForEach(component => component.Destroyed = true);
                Host.Objects.Remove(gameObject);
            }
        }

        internal void ThrowIfDestroyed()
        {
            if (Destroyed)
            {
                throw new InvalidOperationException(GetType().Name + " '" + name + "' has been destroyed.");
            }
        }

        /// <summary>
        /// A ScriptableObject is copied; a GameObject or a Component copies its whole GameObject, fields and all,
        /// then wakes the copy, which is active as an instance of a prefab is.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity copies the whole hierarchy and keeps the original's active state. This stub
            // copies only the object's own components, not its children. The clone has no parent
            // and is always made active, even when the original is inactive.
            if (original is ScriptableObject)
            {
                var copy = (T)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)") { activeSelf = false };
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            foreach (var component in source.Components.Skip(1))
            {
                var componentCopy = (Component)component.MemberwiseClone();
                componentCopy.gameObject = clone;
                componentCopy.Awoken = componentCopy.Started = false;
                clone.Components.Add(componentCopy);
            }
            clone.SetActive(true);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.Components[source.Components.IndexOf((Component)(Object)original)];
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).KeptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.Objects.Where(o => o.activeSelf).SelectMany(o => o.Components).OfType<T>().FirstOrDefault();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeptOnLoad;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            Components.Add(transform);
            Host.Objects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            Components.Add(component);
            if (activeSelf)
            {
                Host.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activating an object wakes the components that have not been woken yet.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                foreach (var component in Components.ToArray())
                {
                    Host.Wake(component);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, taking one argument, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            var received = false;
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Host.Call(behaviour, methodName, new[] { value });
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal bool Awoken;
        internal bool Started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public Camera camera => GetComponent<Camera>();

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The components of this object and of its active children, all the way down.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Unity leaves out a child whose parent is inactive. This stub checks only each
            // object's own activeSelf, so such a child's components are still returned.
            return transform.SelfAndDescendants().Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.Components).OfType<T>().ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity stops a coroutine when its object is destroyed or deactivated. In this stub it
            // belongs to the host and keeps stepping each frame regardless.
            Host.StartCoroutine(routine);
        }
    }

    public sealed class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// A new parent keeps the world position and rotation, as in the engine.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// Moves along this transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            return new[] { this }.Concat(_children.SelectMany(child => child.SelfAndDescendants()));
        }
    }
}
