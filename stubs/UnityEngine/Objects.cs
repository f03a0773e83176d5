// Stand-in for the Unity engine: its object model (objects, components, behaviours, the
// attributes the scripts carry). Not Unity's code; written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity also destroys a component passed here, and it delays destruction until the current
        /// Update loop ends. This stub only marks a GameObject as destroyed and leaves a component
        /// alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Scenes are not written here: nothing is unloaded, so everything stays.
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
        }

        /// <summary>
        /// Adds a component with its serialized fields (the properties of <paramref name="fields"/>,
        /// by field name) and wakes it when the object is active, as loading a scene does.
        /// </summary>
        public T AddComponent<T>(object fields = null) where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            foreach (PropertyInfo property in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
            {
                typeof(T).GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .SetValue(component, property.GetValue(fields));
            }
            components.Add(component);
            if (activeSelf)
            {
                Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            // Unity also calls OnEnable on activation and OnDisable on deactivation. This stub
            // only runs Awake, once, on the first activation.
            activeSelf = value;
            Console.WriteLine("[Unity] " + name + " active: " + value);
            if (value)
            {
                Wake();
            }
        }

        private void Wake()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                behaviour.Call("Awake");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    // Unity calls OnEnable or OnDisable when this value changes; this stub only
                    // prints.
                    isEnabled = value;
                    Console.WriteLine("[Unity] " + name + " " + GetType().Name + " enabled: " + value);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.Schedule(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.Cancel(this, methodName);
        }

        internal void Call(string methodName, params object[] arguments)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, arguments);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeFieldAttribute : Attribute
    {
    }
}
