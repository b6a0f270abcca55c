// Stand-in for the Unity engine's API (not Unity's code): objects, components and behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // Puts a copy of the original's object, with all its components, into the scene and
        // returns the copy of the component passed in.
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject source = original.gameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            Engine.Enter(new[] { copy });
            return (T)copy.components[source.components.IndexOf(original)];
        }

        // The object leaves the scene at the end of the frame; only game objects are destroyed here.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.destroyed.Add(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector2 position;

        public void Translate(Vector2 translation)
        {
            position = new Vector2(position.x + translation.x, position.y + translation.y);
        }

        // Positions are kept in world space here, so a parent changes nothing.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
        }
    }
}
