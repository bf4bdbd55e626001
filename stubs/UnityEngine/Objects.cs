// Stand-in for the engine's object model (UnityEngine): objects, game objects, components,
// transforms and behaviours. Messages, coroutines and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        /// <summary>False for null and for a destroyed object.</summary>
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>Copies the component's object with its children and their components' public
        /// fields; the copy gets Awake and OnEnable at once.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Component
        {
            GameObject copy = Engine.Copy(original.gameObject, parent);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
                Engine.Activate(copy, true);
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // The cast means only a GameObject can be passed here, and a component throws
            // InvalidCastException, whereas the engine's Destroy also takes a component and
            // removes it from its object.
            Engine.Doomed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }

        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        /// <summary>A RectTransform among the types takes the place of the Transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
                Attach(type);
            Engine.Objects.Add(this);
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Activate(this, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Scales the point by the parent's own localScale only, so a scale set on an ancestor
        /// further up is not applied, unlike the engine, whose TransformPoint applies the whole
        /// chain of scales.
        /// </summary>
        private Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(localScale, point);

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>
        /// Only world position and rotation are kept, and localScale stays as it was, whereas the
        /// engine with worldPositionStays also keeps the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = worldPosition;
            rotation = worldRotation;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>Enumerates a copy, so children may be removed meanwhile.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, live;
        private bool isEnabled = true;

        /// <summary>Switching sends OnEnable or OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.SetLive(this, value);
            }
        }

        /// <summary>Runs the routine to its first yield now, the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { Owner = this, Steps = routine };
            if (Engine.Step(running))
                Engine.Routines.Add(running);
        }

        public void StopAllCoroutines()
        {
            Engine.Routines.RemoveAll(r => r.Owner == this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
