// Stand-in for the Unity engine's Android bridge: AndroidJavaObject, AndroidJavaClass and
// AndroidJavaProxy reach the "Java side", which here is the C# class whose full name is the Java class
// name (stubs/Android), by reflection; object results come back wrapped in AndroidJavaObject. Also
// UnityEngine.Android.Permission, backed by EngineHost.GrantedPermissions (a request is granted at once).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        internal readonly Type type;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            args = args ?? new object[0];
            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | Any).FirstOrDefault(c => Fit(c.GetParameters(), args) != null);
            if (ctor == null) throw Fail("java.lang.NoSuchMethodError: no constructor with " + args.Length + " arguments in class " + className);
            instance = Run(() => ctor.Invoke(Fit(ctor.GetParameters(), args)));
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        /// <summary>Releases the Java reference; the C# side holds none.</summary>
        public void Dispose() { }

        /// <summary>A C# object as the Java side hands it out (for the Java-side stand-ins); null stays null.</summary>
        internal static AndroidJavaObject Wrap(object instance)
        {
            return instance == null ? null : instance as AndroidJavaObject ?? new AndroidJavaObject(instance.GetType(), instance);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(type, instance, methodName, args, BindingFlags.Instance);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(type, instance, methodName, args, BindingFlags.Instance));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(type, null, methodName, args, BindingFlags.Static);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(type, null, methodName, args, BindingFlags.Static));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Static | Any);
            if (f != null) return Result<T>(f.GetValue(null));
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Static | Any);
            if (p == null) throw Fail("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + type.FullName);
            return Result<T>(Run(() => p.GetValue(null)));
        }

        internal static Type FindClass(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            if (t == null) throw Fail("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        /// <summary>Calls the method of that name whose parameters take the arguments.</summary>
        internal static object Invoke(Type type, object target, string name, object[] args, BindingFlags kind)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in type.GetMethods(kind | Any | BindingFlags.FlattenHierarchy).Where(m => m.Name == name))
            {
                object[] fitted = Fit(m.GetParameters(), args);
                if (fitted != null) return Run(() => m.Invoke(target, fitted));
            }
            throw Fail("java.lang.NoSuchMethodError: no " + (kind == BindingFlags.Static ? "static" : "non-static")
                + " method with name='" + name + "' and " + args.Length + " arguments in class " + type.FullName);
        }

        /// <summary>The arguments converted to the parameters' types, or null when they do not fit.</summary>
        static object[] Fit(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return null;
            var fitted = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                if (!Convert(args[i], parameters[i].ParameterType, out fitted[i])) return null;
            return fitted;
        }

        static bool Convert(object arg, Type to, out object value)
        {
            value = arg;
            if (arg == null) return !to.IsValueType;
            if (arg is AndroidJavaObject j && !typeof(AndroidJavaObject).IsAssignableFrom(to)) return Convert(j.instance, to, out value);
            if (to.IsInstanceOfType(arg)) return true;
            if (to == typeof(AndroidJavaObject))
            {
                value = Wrap(arg);
                return true;
            }
            if (!(arg is IConvertible) || !(to.IsPrimitive || to == typeof(string))) return false;
            try { value = System.Convert.ChangeType(arg, to); return true; }
            catch (Exception) { return false; }
        }

        static T Result<T>(object r)
        {
            if (r == null) return default(T);
            return Convert(r, typeof(T), out object value) ? (T)value : (T)r;
        }

        static object Run(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the Java-side C# code comes out here as itself, with its
                // stack kept. The engine, in contrast, raises an AndroidJavaException for an
                // exception thrown on the Java side.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static AndroidJavaException Fail(string message)
        {
            EngineHost.Print("ERROR: AndroidJavaException: " + message);
            return new AndroidJavaException(message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    /// <summary>A C# object handed to the Java side as an implementation of a Java interface.</summary>
    public class AndroidJavaProxy
    {
        internal readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>Called by the Java side: runs this object's C# method of that name (public or not).</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            return AndroidJavaObject.Wrap(AndroidJavaObject.Invoke(GetType(), this, methodName, args, BindingFlags.Instance));
        }
    }
}

namespace UnityEngine.Android
{
    public struct Permission
    {
        public static bool HasUserAuthorizedPermission(string permission)
        {
            return EngineHost.GrantedPermissions.Contains(permission);
        }

        public static void RequestUserPermission(string permission)
        {
            // The engine shows the Android permission dialog and grants only if the user allows
            // it, with the answer coming later. This stub grants every request at once, with no
            // dialog, so HasUserAuthorizedPermission is true straight after the call.
            EngineHost.GrantedPermissions.Add(permission);
            EngineHost.Print("[Permission] RequestUserPermission " + permission + ": granted");
        }
    }
}
