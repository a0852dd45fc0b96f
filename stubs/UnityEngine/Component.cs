// Stand-in for the Unity engine: components, the transform hierarchy and the plain 2D parts; no physics, no drawing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool Enabled = true;

        public bool enabled
        {
            get { return Enabled; }
            set
            {
                if (Enabled == value)
                {
                    return;
                }
                Enabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Enable((MonoBehaviour)(object)this);
                    }
                    else
                    {
                        Engine.Disable((MonoBehaviour)(object)this, false);
                    }
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform Parent;
        private List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return Parent; } set { SetParent(value); } }
        public int childCount { get { return Children.Count; } }

        public Vector3 position
        {
            get { return Parent == null ? localPosition : Parent.TransformPoint(localPosition); }
            set { localPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
            set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return Parent == null ? inParent : Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = Parent == null ? point : Parent.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (Parent != null)
            {
                Parent.Children.Remove(this);
            }
            Parent = newParent;
            if (Parent != null)
            {
                Parent.Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = Parent == null ? Vector3.one : Parent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.Activate(!wasActive);
            }
        }

        /// <summary>
        /// Only direct children are matched by exact name here, whereas Unity's FindChild, like
        /// Find, also takes a slash-separated path to a deeper child.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (Transform child in Children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            // This is read straight from localPosition here; in Unity it is measured from the
            // anchor reference point, so the two differ unless that point is the parent's pivot.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // This assumes a centred pivot and anchors that meet at one point, whereas in Unity
            // the rect starts at minus pivot times size and its size also grows with the anchor
            // spread.
            get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public enum RigidbodyInterpolation2D
    {
        None,
        Interpolate,
        Extrapolate
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyInterpolation2D interpolation;
        public float gravityScale = 1.0f;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once with mass taken as 1, whereas Unity divides by the body's
            // mass and applies a Force during the physics step.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
