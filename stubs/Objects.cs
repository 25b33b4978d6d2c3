// Stand-in for the Unity engine: objects, components and transforms. A new GameObject joins the
// active scene; Instantiate copies one with its components and children.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space { World, Self }

    public enum PrimitiveType { Plane }

    public class Object
    {
        /// <summary>A copy of original, with its components and children, placed at position and rotation
        /// in the world and put under parent. Its scripts start in the next frame.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>The first component of type T on an active object of the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in Engine.Objects)
            {
                T found = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        /// <summary>An object with the primitive's name and a renderer; no mesh is drawn.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            // Unity's primitive also has a MeshFilter holding its mesh and a collider. Here it has
            // only the MeshRenderer, so GetComponent<MeshFilter> gives null and raycasts never
            // meet it.
            primitive.AddComponent<MeshRenderer>();
            return primitive;
        }

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MeshCollider collider)
            {
                Physics.colliders.Add(collider);
            }
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    copy.Add(component.Clone());
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// This is a shallow copy: a field pointing at an object or component inside the original
        /// still points there, whereas Unity's Instantiate points such references at the matching
        /// part of the copy.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            return copy;
        }

        /// <summary>Calls the method of this name once time seconds of play have passed.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // Unity also adjusts localScale to keep the world scale; this stub leaves localScale
            // as it was.
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        internal N.Matrix4x4 localToWorld =>
            N.Matrix4x4.CreateScale(localScale.N) * N.Matrix4x4.CreateFromQuaternion(localRotation.N) *
            N.Matrix4x4.CreateTranslation(localPosition.N) * (parent?.localToWorld ?? N.Matrix4x4.Identity);

        public Vector3 position
        {
            get => parent == null ? localPosition : new Vector3(N.Vector3.Transform(localPosition.N, parent.localToWorld));
            set
            {
                N.Matrix4x4 toParent = N.Matrix4x4.Identity;
                if (parent != null)
                {
                    N.Matrix4x4.Invert(parent.localToWorld, out toParent);
                }
                localPosition = new Vector3(N.Vector3.Transform(value.N, toParent));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 up => rotation * Vector3.up;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }

        /// <summary>Turns the object by angle degrees about the axis through point, in the world.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
