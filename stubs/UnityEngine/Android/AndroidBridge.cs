// Part of the Android bridge stand-in (stands in for Unity's JNI layer): finds the C# stand-in of a Java class and
// calls it by reflection, converting arguments and results.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class AndroidBridge
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly stubs = typeof(AndroidBridge).Assembly;
        static readonly Lazy<Dictionary<string, Type>> classes = new Lazy<Dictionary<string, Type>>(Scan);
        static readonly ConcurrentDictionary<Type, object> singletons = new ConcurrentDictionary<Type, object>();
        static readonly HashSet<string> logged = new HashSet<string>();

        static Dictionary<string, Type> Scan()
        {
            Type[] types;
            try { types = stubs.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var map = new Dictionary<string, Type>();
            foreach (var type in types)
                foreach (var attribute in type.GetCustomAttributes<JavaClassAttribute>(false))
                    map[attribute.Name] = type;
            return map;
        }

        internal static Type Find(string javaName)
        {
            if (string.IsNullOrEmpty(javaName)) return null;
            if (classes.Value.TryGetValue(javaName, out var type)) return type;
            return stubs.GetType(javaName) ?? stubs.GetType(javaName.Replace('$', '+'));
        }

        internal static string NameOf(Type type)
        {
            var attribute = type.GetCustomAttribute<JavaClassAttribute>(false);
            return attribute != null ? attribute.Name : type.FullName;
        }

        /// <summary>
        /// Each class and member pair is logged only once, and the call then yields null or the
        /// default value, whereas Unity's JNI layer throws an AndroidJavaException when the Java
        /// method or field is not found.
        /// </summary>
        internal static void Missing(string className, string member)
        {
            var key = className + "." + member;
            lock (logged)
                if (!logged.Add(key)) return;
            Debug.Log("Android bridge: no stand-in for " + key + ", the call returns the default value.");
        }

        static object Singleton(Type type)
        {
            if (type.IsAbstract) return null;
            return singletons.GetOrAdd(type, t => Activator.CreateInstance(t, true));
        }

        internal static object Construct(Type type, string className, object[] args)
        {
            foreach (var ctor in type.GetConstructors(Any | BindingFlags.Instance))
                if (TryArguments(ctor.GetParameters(), args, out var converted))
                    return Run(() => ctor.Invoke(converted));
            Missing(className, "<init>/" + args.Length);
            return null;
        }

        internal static object Invoke(AndroidJavaObject obj, string name, object[] args, bool isStatic)
        {
            args ??= Array.Empty<object>();
            var type = obj.standIn;
            if (type != null)
            {
                var target = obj.instance;
                MethodInfo method = null;
                object[] converted = null;
                if (isStatic || target == null) method = FindMethod(type, name, args, BindingFlags.Static, out converted);
                if (method == null)
                {
                    target ??= Singleton(type);
                    if (target != null) method = FindMethod(target.GetType(), name, args, BindingFlags.Instance, out converted);
                    if (method == null && !isStatic) method = FindMethod(type, name, args, BindingFlags.Static, out converted);
                }
                if (method != null) return Run(() => method.Invoke(method.IsStatic ? null : target, converted));
            }
            Missing(obj.className, name);
            return null;
        }

        internal static object GetField(AndroidJavaObject obj, string name, bool isStatic)
        {
            var type = obj.standIn;
            if (type != null)
            {
                if (isStatic || obj.instance == null)
                    if (TryRead(type, null, name, BindingFlags.Static, out var value)) return value;
                var target = obj.instance ?? Singleton(type);
                if (target != null && TryRead(target.GetType(), target, name, BindingFlags.Instance, out var field)) return field;
            }
            Missing(obj.className, name);
            return null;
        }

        internal static object InvokeProxy(AndroidJavaProxy proxy, string name, object[] args)
        {
            args ??= Array.Empty<object>();
            var method = FindMethod(proxy.GetType(), name, args, BindingFlags.Instance, out var converted);
            if (method == null)
            {
                Missing(proxy.javaInterface.className, name);
                return null;
            }
            try { return method.Invoke(proxy, converted); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static bool TryRead(Type type, object target, string name, BindingFlags kind, out object value)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name, Any | kind | BindingFlags.DeclaredOnly);
                if (field != null) { value = field.GetValue(target); return true; }
                var property = t.GetProperty(name, Any | kind | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
                {
                    value = Run(() => property.GetValue(target));
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// The first overload whose parameters all accept the converted arguments is chosen, so an
        /// int argument also fits a long, double or string parameter; Unity's JNI layer instead
        /// builds the Java signature from the exact argument types and throws when no method has
        /// it.
        /// </summary>
        static MethodInfo FindMethod(Type type, string name, object[] args, BindingFlags kind, out object[] converted)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var method in t.GetMethods(Any | kind | BindingFlags.DeclaredOnly))
                    if (method.Name == name && !method.IsGenericMethodDefinition && TryArguments(method.GetParameters(), args, out converted))
                        return method;
            converted = null;
            return null;
        }

        static bool TryArguments(ParameterInfo[] parameters, object[] args, out object[] converted)
        {
            converted = null;
            if (parameters.Length != args.Length) return false;
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                if (!TryConvert(args[i], parameters[i].ParameterType, out values[i])) return false;
            converted = values;
            return true;
        }

        static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(value)) { result = value; return true; }
            if (value is AndroidJavaObject wrapped) return TryConvert(wrapped.instance, type, out result);
            if (type == typeof(AndroidJavaObject)) { result = AndroidJavaObject.Wrap(value); return true; }
            if (!(value is IConvertible)) return false;
            try
            {
                var target = Nullable.GetUnderlyingType(type) ?? type;
                if (target.IsEnum) result = Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                else if (target.IsPrimitive || target == typeof(string) || target == typeof(decimal)) result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                else return false;
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return false;
            }
        }

        internal static T To<T>(object value)
        {
            if (value == null) return default;
            if (value is T same) return same;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)AndroidJavaObject.Wrap(value);
            if (value is AndroidJavaObject wrapped) return To<T>(wrapped.instance);
            if (typeof(T) == typeof(string)) return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
            return TryConvert(value, typeof(T), out var result) ? (T)result : default;
        }

        static object Run(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                if (e.InnerException is AndroidJavaException) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
            }
        }
    }
}
