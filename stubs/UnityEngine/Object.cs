// Stand-in for the Unity engine, not Unity: objects, components and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool _destroyed;

        // A destroyed object equals null and is false, as in Unity
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => Alive(obj);
        private static bool Alive(Object obj) => obj is not null && !obj._destroyed;
        public override bool Equals(object obj) => base.Equals(obj);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            // References inside the copied hierarchy point at the copy's own parts
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that hold an Object directly are remapped. References inside
                        // lists keep pointing at the original's parts, while Unity remaps those
                        // too.
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copies.Values.OfType<GameObject>());
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, _active = original._active };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original._components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private ones included, and shares any list
                // or array with the original. Unity's Instantiate copies only serialized fields
                // and gives the copy its own lists.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                {
                    script._awake = script._started = false;
                }
                copy._components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform._children)
            {
                Transform childCopy = Copy(child.gameObject, copies).transform;
                childCopy._parent = copy.transform;
                copy.transform._children.Add(childCopy);
            }
            return copy;
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            Engine._doomed.Add(obj);
        }

        /// <summary>
        /// This does nothing here; Unity moves the object into a scene kept across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool _active = true;
        internal readonly List<Component> _components = new List<Component>();

        // Joins the scene; its scripts wake at the start of the next frame
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine._scene.Add(this);
        }

        public bool activeSelf => _active;
        internal bool Active => _active && (transform._parent is null || transform._parent.gameObject.Active);

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also send OnEnable or OnDisable.
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Step here, while Unity sends it during AddComponent
            // on an active object.
            var component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awake, _started;

        public void Invoke(string methodName, float time)
        {
            Engine._invokes.Add((Time.time + time, this, methodName));
        }

        // Runs to the first yield at once, then on from frame to frame
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine, this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    // Position is the parent's position plus the local one; a parent's rotation and scale are not applied
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Transform parent => _parent;

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }

        // Keeps the world position, as Unity does by default
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            position = world;
        }
    }
}
