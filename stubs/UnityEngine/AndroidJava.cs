// Stand-in for UnityEngine's Java bridge: a Java class name dispatches to the C# class in this assembly marked [AndroidJavaClassName]; other Java calls do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AndroidJavaClassNameAttribute : Attribute
    {
        public AndroidJavaClassNameAttribute(string javaClassName) { JavaClassName = javaClassName; }
        public string JavaClassName { get; }
    }

    public class AndroidJavaObject : IDisposable
    {
        static Dictionary<string, Type> replacements;
        const BindingFlags Pub = BindingFlags.Public | BindingFlags.FlattenHierarchy;

        protected readonly Type replacement;
        protected object instance;
        public string className { get; }

        static Type Find(string name)
        {
            if (replacements == null)
            {
                var d = new Dictionary<string, Type>();
                foreach (var t in typeof(AndroidJavaObject).Assembly.GetTypes())
                    foreach (var a in t.GetCustomAttributes<AndroidJavaClassNameAttribute>(false)) d[a.JavaClassName] = t;
                replacements = d;
            }
            return name != null && replacements.TryGetValue(name, out var r) ? r : null;
        }

        /// <summary>
        /// A class name with no marked C# type leaves replacement null, so calls, reads and writes
        /// on it give defaults or do nothing; Unity throws AndroidJavaException when the Java class
        /// does not exist.
        /// </summary>
        protected AndroidJavaObject(string className, bool isClass) { this.className = className; replacement = Find(className); }
        AndroidJavaObject(Type type, object wrapped) { instance = wrapped; replacement = type; className = type.GetCustomAttribute<AndroidJavaClassNameAttribute>()?.JavaClassName ?? type.FullName; }
        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            if (replacement == null) return;
            args = Unwrap(args);
            foreach (var c in replacement.GetConstructors())
                if (Fits(c.GetParameters(), args)) { instance = c.Invoke(Convert(c.GetParameters(), args)); return; }
            throw new AndroidJavaException("No constructor of " + className + " takes " + args.Length + " arguments");
        }

        static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j && j.instance != null ? j.instance : a).ToArray();

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                var pt = ps[i].ParameterType;
                if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i]) && !(args[i] is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))) return false;
            }
            return true;
        }

        static object[] Convert(ParameterInfo[] ps, object[] args)
        {
            var r = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                r[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : System.Convert.ChangeType(args[i], ps[i].ParameterType);
            return r;
        }

        static T Result<T>(object value)
        {
            if (value is T t) return t;
            // Asking for AndroidJavaClass or AndroidJavaObject gives an empty wrapper when the
            // result is null, and AndroidJavaClass is empty even for a non-null result; Unity
            // returns null for a null Java object.
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(null);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(value != null ? new AndroidJavaObject(value.GetType(), value) : new AndroidJavaObject((string)null, true));
            if (value == null) return default;
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        object Invoke(bool isStatic, string method, object[] args)
        {
            if (replacement == null || (!isStatic && instance == null)) return null;
            args = Unwrap(args);
            var m = replacement.GetMethods(Pub | (isStatic ? BindingFlags.Static : BindingFlags.Instance)).FirstOrDefault(x => x.Name == method && Fits(x.GetParameters(), args));
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method + " in " + className);
            try { return m.Invoke(isStatic ? null : instance, Convert(m.GetParameters(), args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException?.Message ?? e.Message); }
        }

        object Read(bool isStatic, string field)
        {
            if (replacement == null || (!isStatic && instance == null)) return null;
            var flags = Pub | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var target = isStatic ? null : instance;
            var f = replacement.GetField(field, flags);
            if (f != null) return f.GetValue(target);
            var p = replacement.GetProperty(field, flags);
            return p?.GetValue(target);
        }

        void Write(bool isStatic, string field, object value)
        {
            if (replacement == null || (!isStatic && instance == null)) return;
            var flags = Pub | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var target = isStatic ? null : instance;
            if (value is AndroidJavaObject j && j.instance != null) value = j.instance;
            var f = replacement.GetField(field, flags);
            if (f != null) { f.SetValue(target, value); return; }
            replacement.GetProperty(field, flags)?.SetValue(target, value);
        }

        public void Call(string methodName, params object[] args) => Invoke(false, methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(false, methodName, args));
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(true, methodName, args));
        public void Set<T>(string fieldName, T val) => Write(false, fieldName, val);
        public T GetStatic<T>(string fieldName) => Result<T>(Read(true, fieldName));
        /// <summary>
        /// Releases nothing; on a device Unity's Dispose frees the Java reference the object holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Returns 0 without attaching any thread to a Java VM.
        /// </summary>
        public static int AttachCurrentThread() => 0;
    }
}
