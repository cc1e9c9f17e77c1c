// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaProxy,
// AndroidJNIHelper): calls go by name to C# stand-ins of the Java classes the code names (the
// [JavaClass] types in this folder). An unknown class or member throws, as on a device without it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute { public readonly string Name; public JavaClassAttribute(string name) { Name = name; } }

    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    /// <summary>
    /// Has no effect in this stub; in Unity it turns on extra JNI logging.
    /// </summary>
    public static class AndroidJNIHelper { public static bool debug; }

    public class AndroidJavaObject : IDisposable
    {
        static Dictionary<string, Type> classes;
        internal readonly Type type;
        internal readonly object instance;

        internal static Type Lookup(string className)
        {
            if (classes == null)
                classes = typeof(AndroidJavaObject).Assembly.GetTypes()
                    .Select(t => new { t, a = t.GetCustomAttribute<JavaClassAttribute>() })
                    .Where(x => x.a != null).ToDictionary(x => x.a.Name, x => x.t);
            Type type;
            if (!classes.TryGetValue(className, out type)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        protected AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }
        internal static AndroidJavaObject Wrap(object o) { return o == null ? null : o as AndroidJavaObject ?? new AndroidJavaObject(o.GetType(), o); }
        public AndroidJavaObject(string className, params object[] args)
        {
            type = Lookup(className);
            var unwrapped = Unwrap(args);
            // Picks the first constructor with the same number of parameters, whatever their
            // types, unlike Unity, which matches the JNI signature built from the argument types.
            var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == unwrapped.Length);
            if (ctor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: <init> of " + className);
            instance = ctor.Invoke(Convert(ctor.GetParameters(), unwrapped));
        }

        internal static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject j && !(a is AndroidJavaProxy) ? j.instance : a).ToArray();
        }
        static object[] Convert(ParameterInfo[] ps, object[] args)
        {
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                result[i] = args[i] != null && ps[i].ParameterType.IsPrimitive && args[i].GetType() != ps[i].ParameterType
                    ? System.Convert.ChangeType(args[i], ps[i].ParameterType) : args[i];
            return result;
        }
        internal static object Invoke(Type type, object target, string method, object[] args)
        {
            var unwrapped = Unwrap(args);
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Matches by name and parameter count only, so with two overloads of one count the
            // first listed wins; Unity matches the full JNI signature.
            var mi = type.GetMethods(flags).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == unwrapped.Length);
            if (mi == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + method);
            try { return mi.Invoke(target, Convert(mi.GetParameters(), unwrapped)); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        internal static T As<T>(object value)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)Wrap(value);
            if (value == null) return default(T);
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
        internal static object Field(Type type, object target, string name)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var f = type.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            var p = type.GetProperty(name, flags);
            if (p != null) return p.GetValue(target);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.Name + "." + name);
        }

        public void Call(string methodName, params object[] args) { Invoke(type, instance, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(type, instance, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(type, null, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(type, null, methodName, args)); }
        public T Get<T>(string fieldName) { return As<T>(Field(type, instance, fieldName)); }
        public T GetStatic<T>(string fieldName) { return As<T>(Field(type, null, fieldName)); }
        /// <summary>
        /// Does nothing here; in Unity it releases the global JNI reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Lookup(className), null) { }
    }

    /// <summary>A C# object that stands for a Java interface; the stand-ins call its methods by name.</summary>
    public class AndroidJavaProxy : AndroidJavaObject
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) : base(typeof(AndroidJavaProxy), null) { javaInterfaceName = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var mi = Engine.FindMethod(GetType(), methodName, args.Length);
            if (mi == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaInterfaceName + "." + methodName);
            var ps = mi.GetParameters();
            var callArgs = args.Select((a, i) => typeof(AndroidJavaObject).IsAssignableFrom(ps[i].ParameterType) ? Wrap(a) : a).ToArray();
            return Wrap(mi.Invoke(this, callArgs));
        }
    }

    public delegate void AndroidJavaRunnable();
}
