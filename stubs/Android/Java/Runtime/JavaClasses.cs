// Stands in for the Java VM's classes behind Mono.Android's JNI calls: it finds the C# class that
// plays a Java class ([JavaClass("pkg/Name")], for example under stubs/Pocketsphinx), and runs its
// constructors, methods and fields by JNI name and signature; it also finds the managed peer class
// of a Java class from the bindings' [Register("pkg/Name")] attributes.
//
// How a Java class is played: an internal C# class marked [JavaClass("edu/zalvenix/pocketsphinx/X")]
// in the Stubs assembly. A Java constructor is a public constructor, a Java method "fooBar" is a
// public method "FooBar" (static for a static Java method), a Java field "x" is a field or property
// named "x" or "X". Parameters are matched by the JNI signature: Z bool, B sbyte, C char, S short,
// I int, J long, F float, D double, Ljava/lang/String; string, [S short[] (and so on), any other
// L...; a reference type (another played class, or a managed peer that is its own Java object,
// such as Java.IO.File). A result goes back as a new handle (objects, strings, arrays) or as the
// value. A Java exception is a Java.Lang.Throwable thrown by the method; any other exception
// reaches the caller as a Java.Lang.RuntimeException.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The "Class" object a class handle refers to.
    /// </summary>
    internal sealed class JavaClass
    {
        public JavaClass(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }

    internal static unsafe class JavaClasses
    {
        const string JavaString = "Ljava/lang/String;";

        static readonly Dictionary<string, Type> javaTypes = GetTypes(typeof(JavaClasses).Assembly)
            .Select(type => (type, attribute: type.GetCustomAttribute<JavaClassAttribute>()))
            .Where(pair => pair.attribute != null)
            .ToDictionary(pair => pair.attribute.Name, pair => pair.type);
        static readonly ConcurrentDictionary<string, Type> peerTypes = new ConcurrentDictionary<string, Type>();
        static readonly ConcurrentDictionary<(Type, string, bool), MemberInfo> members =
            new ConcurrentDictionary<(Type, string, bool), MemberInfo>();
        static int scannedAssemblies;

        /// <summary>
        /// The C# class that plays the Java class; null if none does.
        /// </summary>
        public static Type FindJavaType(string className)
        {
            if (className == "java/lang/String")
                return typeof(string);
            return javaTypes.TryGetValue(className, out Type type) ? type : null;
        }

        public static string ClassNameOf(object javaObject)
        {
            if (javaObject is string)
                return "java/lang/String";
            Type type = javaObject.GetType();
            return type.GetCustomAttribute<JavaClassAttribute>()?.Name ?? type.GetCustomAttribute<RegisterAttribute>(false)?.Name;
        }

        public static void RegisterPeerType(string className, Type peerType)
        {
            peerTypes.TryAdd(className, peerType);
        }

        /// <summary>
        /// The managed class to make a new peer of for the Java object when the caller asked for
        /// the requested type: the bound class of the Java object's class if it fits, else the
        /// requested class itself.
        /// </summary>
        public static Type PeerTypeFor(object javaObject, Type requested)
        {
            string className = ClassNameOf(javaObject);
            Type peerType = className == null ? null : FindPeerType(className);
            if (peerType != null && requested.IsAssignableFrom(peerType))
                return peerType;
            if (!requested.IsInterface && !requested.IsAbstract)
                return requested;
            throw new InvalidCastException($"Unable to convert instance of Java class {className ?? javaObject.GetType().FullName} to {requested.FullName}");
        }

        static Type FindPeerType(string className)
        {
            if (peerTypes.TryGetValue(className, out Type type))
                return type;

            // The bound classes of assemblies loaded since the last look.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length != scannedAssemblies)
            {
                scannedAssemblies = assemblies.Length;
                string stubs = typeof(JavaClasses).Assembly.GetName().Name;
                foreach (Assembly assembly in assemblies.Where(a => a == typeof(JavaClasses).Assembly
                    || a.GetReferencedAssemblies().Any(r => r.Name == stubs)))
                {
                    foreach (Type candidate in GetTypes(assembly).Where(t => t.IsClass))
                    {
                        RegisterAttribute register = candidate.GetCustomAttribute<RegisterAttribute>(false);
                        if (register != null && register.DoNotGenerateAcw)
                            peerTypes.TryAdd(register.Name, candidate);
                    }
                }
            }
            return peerTypes.TryGetValue(className, out type) ? type : null;
        }

        static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public static object NewObject(string className, string signature, JniArgumentValue* args)
        {
            Type type = JavaType(className);
            var constructor = (ConstructorInfo)members.GetOrAdd((type, signature, false), key =>
                type.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), ParameterTypes(signature)))
                ?? throw new MissingMethodException($"No constructor {className}{signature} in {type.FullName}"));
            return Call(constructor, null, Arguments(signature, args));
        }

        /// <summary>
        /// Calls "name.(signature)" on the Java object, or on the class if target is null.
        /// </summary>
        public static object CallMethod(string className, object target, string encodedMember, JniArgumentValue* args)
        {
            Type type = target?.GetType() ?? JavaType(className);
            (string name, string signature) = Split(encodedMember);
            var method = (MethodInfo)members.GetOrAdd((type, encodedMember, target == null), key =>
                type.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                    .FirstOrDefault(m => m.Name == Capitalize(name) && Fits(m.GetParameters(), ParameterTypes(signature)))
                ?? throw new MissingMethodException($"No method {className}.{name}{signature} in {type.FullName}"));
            return Call(method, target, Arguments(signature, args));
        }

        public static object GetField(string className, object target, string encodedMember)
        {
            MemberInfo field = FindField(className, target, encodedMember);
            return field is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)field).GetValue(target);
        }

        public static void SetField(string className, object target, string encodedMember, object value)
        {
            MemberInfo field = FindField(className, target, encodedMember);
            if (field is FieldInfo f)
                f.SetValue(target, value);
            else
                ((PropertyInfo)field).SetValue(target, value);
        }

        static MemberInfo FindField(string className, object target, string encodedMember)
        {
            Type type = target?.GetType() ?? JavaType(className);
            string name = Split(encodedMember).name;
            return members.GetOrAdd((type, encodedMember, target == null), key =>
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
                return (MemberInfo)type.GetField(name, flags) ?? type.GetField(Capitalize(name), flags)
                    ?? (MemberInfo)type.GetProperty(name, flags) ?? type.GetProperty(Capitalize(name), flags)
                    ?? throw new MissingFieldException($"No field {className}.{encodedMember} in {type.FullName}");
            });
        }

        static Type JavaType(string className)
        {
            return FindJavaType(className) ?? throw new TypeLoadException($"Java class {className} is not stood in for (no [JavaClass(\"{className}\")])");
        }

        static object Call(MethodBase method, object target, object[] arguments)
        {
            try
            {
                return method is ConstructorInfo constructor
                    ? constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null)
                    : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e) when (!(e is Java.Lang.Throwable))
            {
                throw new Java.Lang.RuntimeException(e.Message, e);
            }
        }

        static (string name, string signature) Split(string encodedMember)
        {
            int dot = encodedMember.IndexOf('.');
            return (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
        }

        static string Capitalize(string name)
        {
            return char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        /// <summary>
        /// The JNI types of the parameters: "(Ljava/lang/String;[SJ)V" gives
        /// "Ljava/lang/String;", "[S", "J".
        /// </summary>
        static List<string> ParameterTypes(string signature)
        {
            var types = new List<string>();
            int end = signature.IndexOf(')');
            for (int i = signature.IndexOf('(') + 1; i < end;)
            {
                int start = i;
                while (signature[i] == '[')
                    i++;
                i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
                types.Add(signature.Substring(start, i - start));
            }
            return types;
        }

        static bool Fits(ParameterInfo[] parameters, List<string> jniTypes)
        {
            return parameters.Length == jniTypes.Count
                && parameters.Select((p, i) => Fits(p.ParameterType, jniTypes[i])).All(fits => fits);
        }

        static bool Fits(Type type, string jniType)
        {
            switch (jniType[0])
            {
                case 'Z': return type == typeof(bool);
                case 'B': return type == typeof(sbyte);
                case 'C': return type == typeof(char);
                case 'S': return type == typeof(short);
                case 'I': return type == typeof(int);
                case 'J': return type == typeof(long);
                case 'F': return type == typeof(float);
                case 'D': return type == typeof(double);
                case '[': return type.IsArray && Fits(type.GetElementType(), jniType.Substring(1));
                default:
                    return jniType == JavaString ? type == typeof(string) : !type.IsValueType && !type.IsArray && type != typeof(string);
            }
        }

        static object[] Arguments(string signature, JniArgumentValue* args)
        {
            List<string> types = ParameterTypes(signature);
            var arguments = new object[types.Count];
            for (int i = 0; i < types.Count; i++)
            {
                JniArgumentValue value = args[i];
                switch (types[i][0])
                {
                    case 'Z': arguments[i] = value.z; break;
                    case 'B': arguments[i] = value.b; break;
                    case 'C': arguments[i] = value.c; break;
                    case 'S': arguments[i] = value.s; break;
                    case 'I': arguments[i] = value.i; break;
                    case 'J': arguments[i] = value.j; break;
                    case 'F': arguments[i] = value.f; break;
                    case 'D': arguments[i] = value.d; break;
                    default: arguments[i] = JniHandles.Get(value.l); break;
                }
            }
            return arguments;
        }
    }
}
