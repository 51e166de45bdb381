// Stand-in for the Unity engine's objects (UnityEngine.Object, Component, MonoBehaviour, GameObject, HideFlags):
// a destroyed object compares equal to null, as in Unity, and AddComponent calls Awake at once on an active GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        public string name;
        internal bool m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.s_all.Where(g => g.m_active).SelectMany(g => g.m_components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only logs here, unlike Unity, which keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Debug.Log("Object::DontDestroyOnLoad() > " + target.GetType().Name);
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which sends it to destroyed scripts
        /// that had been active.
        /// </summary>
        public static void DestroyImmediate(Object target)
        {
            Debug.Log("Object::DestroyImmediate() > " + target.GetType().Name);
            if (target is GameObject g)
            {
                g.m_components.ForEach(c => c.m_destroyed = true);
                GameObject.s_all.Remove(g);
            }
            else if (target is Component c)
            {
                c.gameObject.m_components.Remove(c);
            }
            target.m_destroyed = true;
        }

        // Calls a message method (Awake, Start) of any visibility, as Unity does; an exception is logged, not thrown.
        internal static void SendMessageTo(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null)
                    continue;
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
                return;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Component[] GetComponents(Type type)
        {
            return gameObject.m_components.Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return PlayerLoop.Start(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        private readonly List<Component> m_sleeping = new List<Component>();
        public HideFlags hideFlags;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            s_all.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            component.name = name;
            m_components.Add(component);
            if (m_active)
                Wake(component);
            else
                m_sleeping.Add(component);
            return component;
        }

        // As in Unity, the components of an inactive GameObject wake when it is activated.
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent here, unlike Unity.
            m_active = value;
            if (value)
            {
                m_sleeping.ForEach(Wake);
                m_sleeping.Clear();
            }
        }

        private static void Wake(Component component)
        {
            SendMessageTo(component, "Awake");
            if (component is MonoBehaviour)
                PlayerLoop.s_starting.Add(component);
        }

        public static GameObject Find(string name)
        {
            return s_all.FirstOrDefault(g => g.m_active && g.name == name);
        }

        /// <summary>
        /// A message that no component takes is dropped silently here, whereas Unity by default
        /// logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            m_components.ToList().ForEach(c => SendMessageTo(c, methodName, value));
        }
    }
}
