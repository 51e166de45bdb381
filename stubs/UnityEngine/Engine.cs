// Stand-in for the rest of the Unity engine that the plug-in calls: Debug (to standard output), PlayerPrefs (in
// memory), Application (Quit raises quitting and does not end the process), and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();

        public static bool HasKey(string key)
        {
            return s_ints.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return s_ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            s_ints[key] = value;
        }

        /// <summary>
        /// Writes nothing to disk here, unlike Unity, whose PlayerPrefs.Save writes the stored
        /// preferences to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            Debug.Log("Application::Quit()");
            quitting?.Invoke();
        }

        internal static void Reset()
        {
            quitting = null;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.Advertisements
{
    public class Advertisement
    {
    }
}
