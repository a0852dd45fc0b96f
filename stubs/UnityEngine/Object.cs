// Stand-in for the Unity engine: Object, GameObject and Instantiate; objects live in memory, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string ObjectName = "";
        internal bool Destroyed;

        public virtual string name { get { return ObjectName; } set { ObjectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.Destroyed;
            bool bIsNull = (object)b == null || b.Destroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject gameObject = original as GameObject;
            Component component = original as Component;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = gameObject != null ? gameObject : component.gameObject;
            Engine.Loading++;
            GameObject rootCopy;
            try
            {
                rootCopy = CopyHierarchy(root, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
            }
            finally
            {
                Engine.Loading--;
            }
            rootCopy.name = root.name + "(Clone)";
            if (rootCopy.activeInHierarchy)
            {
                rootCopy.Activate(true);
            }
            return gameObject != null ? (T)(object)rootCopy : (T)map[component];
        }

        private static GameObject CopyHierarchy(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
            copy.ActiveSelf = original.ActiveSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (original.transform is RectTransform)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in original.transform)
            {
                CopyHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies what a scene file would keep: public and [SerializeField] fields, with references into the copied
        // hierarchy pointed at the copies. Events keep the fresh instance of the copy.
        private static void CopyFields(object original, object copy, Dictionary<object, object> map)
        {
            for (Type type = original.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    object value = field.GetValue(original);
                    if (value is UnityEventBase)
                    {
                        continue;
                    }
                    field.SetValue(copy, MapValue(value, map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++)
                {
                    arrayCopy.SetValue(MapValue(arrayCopy.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            return value;
        }

        public static void Destroy(Object obj, float delay = 0.0f)
        {
            if ((object)obj != null)
            {
                Engine.Destroy(obj, delay);
            }
        }

        /// <summary>
        /// Unlike Unity, where this keeps the target alive across scene loads, this stub's body is
        /// empty and does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in Engine.Objects)
            {
                if (gameObject.activeInHierarchy && gameObject.GetComponent<T>() != null)
                {
                    return gameObject.GetComponent<T>();
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool IsAsset;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (Destroyed || !ActiveSelf)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? !IsAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            transform = (Transform)Components[0];
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.Behaviours.Add((MonoBehaviour)component);
            }
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour && activeInHierarchy && Engine.Loading == 0)
            {
                Engine.Enable((MonoBehaviour)component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T component = current.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            ActiveSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Activate(!wasActive);
            }
        }

        // Sends Awake and OnEnable, or OnDisable, to the components of this object and of its active children.
        internal void Activate(bool active)
        {
            if (Engine.Loading > 0)
            {
                return;
            }
            foreach (Component component in Components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    if (active)
                    {
                        Engine.Enable((MonoBehaviour)component);
                    }
                    else
                    {
                        Engine.Disable((MonoBehaviour)component, true);
                    }
                }
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.ActiveSelf)
                {
                    child.gameObject.Activate(active);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, which also accepts a hierarchy path such as "Parent/Child", this stub only
        /// compares each registered object's own name with the argument.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.Objects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        public void BroadcastMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
            {
                MethodInfo method = Engine.FindMethod(behaviour.GetType(), methodName);
                if (method != null && method.GetParameters().Length == 0)
                {
                    received = true;
                    Engine.Call(behaviour, method);
                }
            }
            if (!received)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }
    }
}
