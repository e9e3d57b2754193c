// A plain stand-in for the Unity engine, written for this project: objects, components, transforms and scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal readonly Scene scene;

        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManager.building ?? (SceneManager.sceneCount > 0 ? SceneManager.GetActiveScene() : null);
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only an exact name match is tried, giving the first match in creation order, unlike
        /// Unity, which also takes a path with '/' and skips inactive objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null);
        }

        internal void Send(string methodName, object argument)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                Engine.Call(script, methodName, argument);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        // the world position: a child keeps its offset from its parent
        public Vector3 position
        {
            // The parent's offset is added without rotation or scale, unlike Unity, which applies
            // both.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform Find(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public void Translate(float x, float y, float z)
        {
            // Moves in world axes, unlike Unity, whose Translate is relative to the object's own
            // rotation by default.
            position += new Vector3(x, y, z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class ExecuteInEditModeAttribute : Attribute { }
}
