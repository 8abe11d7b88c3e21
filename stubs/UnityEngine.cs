// Stand-in for the Unity engine's object model (UnityEngine): game objects, components and
// transforms, run as the engine runs scripts. Only what the project's scripts and the example use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Destroying a component calls its OnDestroy and removes it from its object.</summary>
        public static void Destroy(Object obj)
        {
            // Destroy works at once here and only on components, while Unity delays destruction to
            // the end of the frame and also destroys game objects and assets.
            var component = obj as Component;
            if (component != null)
            {
                component.Invoke("OnDestroy");
                component.gameObject.components.Remove(component);
            }
        }

        // Calls a script method by name, public or not, declared anywhere up the class chain.
        internal void Invoke(string methodName)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                Invoke(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        /// <summary>
        /// Adds first what [RequireComponent] on T asks for and is missing, then calls the new
        /// component's Awake and OnEnable.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.type) == null) AddComponent(require.type);
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            component.Invoke("Awake");
            if (!(component is Behaviour) || ((Behaviour)component).enabled) component.Invoke("OnEnable");
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        /// <summary>This object's components of type T, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            // includeInactive is ignored because objects here have no active state, while in Unity
            // false leaves out components on inactive objects.
            var found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found) where T : Component
        {
            foreach (var component in components)
            {
                if (component is T) found.Add((T)component);
            }
            foreach (var child in transform.children) child.gameObject.CollectInChildren(found);
        }

        /// <summary>Calls the named method, public or not, on each component, as the engine does for Start and Update.</summary>
        public void SendMessage(string methodName)
        {
            // A method that no component has is skipped silently here, while Unity's SendMessage
            // by default logs an error when nothing receives it.
            foreach (var component in components.ToArray()) component.Invoke(methodName);
        }
    }

    /// <summary>Parent, children, local position and scale; no rotation.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = new Vector3(p.x * localScale.x + localPosition.x, p.y * localScale.y + localPosition.y, p.z * localScale.z + localPosition.z);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = mParent == null ? p : mParent.InverseTransformPoint(p);
            return new Vector3((inParent.x - localPosition.x) / localScale.x, (inParent.y - localPosition.y) / localScale.y, (inParent.z - localPosition.z) / localScale.z);
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            var inParent = mParent == null ? v : mParent.InverseTransformVector(v);
            return new Vector3(inParent.x / localScale.x, inParent.y / localScale.y, inParent.z / localScale.z);
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        private Material mOwnMaterial;

        /// <summary>This renderer's own copy of its shared material, made on first use as the engine does.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial != mOwnMaterial) sharedMaterial = mOwnMaterial = new Material(sharedMaterial);
                return mOwnMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public int renderQueue;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Font : Object
    {
    }

    public static class LayerMask
    {
        static readonly string[] builtinLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            // Only the built-in layer names are known, so a layer named in the project's settings
            // gives -1 here, where Unity gives its index.
            return Array.IndexOf(builtinLayers, layerName);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>
    /// AddComponent here does not check this attribute, while Unity refuses a second component of
    /// such a type on one object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }
}
