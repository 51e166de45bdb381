// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): a Java class is the
// stand-in in this assembly whose full C# name is the Java class name ('$' of a nested class read as '+'), and its
// members are called by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags MEMBERS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        private readonly Type m_class;
        private readonly object m_object;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_class = FindClass(className);
            m_object = Activator.CreateInstance(m_class, Unwrap(args));
        }

        internal AndroidJavaObject(Type javaClass, object javaObject)
        {
            m_class = javaClass;
            m_object = javaObject;
        }

        internal static Type FindClass(string className)
        {
            return typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'))
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(BindingFlags.InvokeMethod, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(Invoke(BindingFlags.InvokeMethod, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(Invoke(BindingFlags.GetField | BindingFlags.GetProperty, fieldName, new object[0]));
        }

        public void Dispose()
        {
        }

        private object Invoke(BindingFlags flags, string name, object[] args)
        {
            try
            {
                return m_class.InvokeMember(name, flags | MEMBERS, null, m_object, Unwrap(args));
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        // A Java object handed to Java goes as itself; one handed back is wrapped when the caller asks for a Java object.
        internal static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject o ? o.m_object : a).ToArray();
        }

        internal static T Answer<T>(object value)
        {
            if (value != null && typeof(T) == typeof(AndroidJavaObject))
                value = new AndroidJavaObject(value.GetType(), value);
            return value == null ? default(T) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        // Java calls the C# method of the same name; its Java objects arrive wrapped, as Unity hands them on.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            object[] wrapped = args.Select(a => a == null || a is string || a.GetType().IsPrimitive ? a : new AndroidJavaObject(a.GetType(), a)).ToArray();
            GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, this, wrapped);
            return null;
        }
    }
}
