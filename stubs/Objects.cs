// Stand-in for the Unity engine: objects, components, the hierarchy and Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c is null ? objectName : c.gameObject.name; }
            // Setting name on a component only stores a private value that its getter never reads.
            // In Unity the same assignment renames the game object.
            set { objectName = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static T FindObjectOfType<T>() where T : Component
        {
            return GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, t => t.SetPositionAndRotation(position, rotation));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components; references into the original hierarchy
        /// are pointed at the copy. The copy is placed, then wakes.
        /// </summary>
        static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool loading = Engine.loading;
            Engine.loading = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Keys.OfType<Component>())
            {
                CopyFields(c, map[c], map);
            }
            place?.Invoke(copy.transform);
            Engine.loading = loading;
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies the serialized fields: public ones and those marked SerializeField.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            IList list = value as IList;
            if (!(o is null))
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (list != null)
            {
                IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                for (int i = 0; i < copy.Count; i++)
                {
                    copy[i] = CopyValue(list[i], map);
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && !(value is string) && value.GetType().IsDefined(typeof(SerializableAttribute)))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        public static void Destroy(Object o)
        {
            GameObject g = o as GameObject;
            // This stub destroys at once, so the object compares equal to null immediately. Unity
            // waits until the end of the current frame.
            o.destroyed = true;
            if (g is null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            else
            {
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                GameObject.all.Remove(g);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// A Transform type among the types, such as RectTransform, becomes the object's transform.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Add((Component)Activator.CreateInstance(transformType));
            foreach (Type t in types.Where(t => t != transformType))
            {
                Add((Component)Activator.CreateInstance(t));
            }
            all.Add(this);
            Engine.Wake(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Add(c);
            Engine.Wake(this);
            return c;
        }

        /// <summary>
        /// Calls the method on every script of this object that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            // This stub matches the whole name only, whereas Unity's Find also accepts a path with
            // slashes.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>()
        {
            // This stub includes components on inactive children, whereas Unity's
            // GetComponentsInChildren without arguments skips them.
            return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool isEnabled = true;
        internal bool awake, onEnabled, started;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Engine.Wake(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Send(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (!(parentTransform is null)) parentTransform.children.Remove(this);
                parentTransform = value;
                if (!(value is null)) value.children.Add(this);
                SetPositionAndRotation(p, r);
                Engine.Wake(gameObject);
            }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    /// <summary>
    /// rect is the element's area in screen pixels, from the bottom left like Input.mousePosition.
    /// </summary>
    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
