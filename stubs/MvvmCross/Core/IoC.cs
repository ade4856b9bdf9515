// Stands in for MvvmCross's IoC container (MvvmCross, MvvmCross.IoC): Mvx.IoCProvider, singletons
// (ready, lazy and eager), per-resolve types (also open generic ones) and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// Builds an empty container on first use if none exists, whereas MvvmCross gives null
        /// until setup initializes one.
        /// </summary>
        public static MvvmCross.IoC.IMvxIoCProvider IoCProvider => MvvmCross.IoC.MvxIoCProvider.Instance ?? MvvmCross.IoC.MvxIoCProvider.Initialize();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        T Resolve<T>() where T : class;
        bool TryResolve<T>(out T resolved) where T : class;
        T GetSingleton<T>() where T : class;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterType(Type tFrom, Type tTo);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
    }

    public static class MvxIoCProvider
    {
        public static IMvxIoCProvider Instance { get; private set; }

        /// <summary>
        /// Makes a new, empty container the one Mvx.IoCProvider hands out.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            // Each call replaces the container and drops every registration, whereas MvvmCross's
            // Initialize returns the existing instance once one is set.
            Instance = new MvxIoCContainer();
            return Instance;
        }
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        // A registration gives its object on each resolve; singletons keep the first one built.
        private sealed class Registration
        {
            public Func<Type, object> Create;
            public bool IsSingleton;
            public object Instance;
        }

        private readonly object syncRoot = new object();
        private readonly Dictionary<Type, Registration> registrations = new Dictionary<Type, Registration>();

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (syncRoot)
            {
                return Find(type) != null;
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryResolve(type, out var resolved))
            {
                throw new MvvmCross.Exceptions.MvxException($"Failed to resolve type {type.FullName}: not registered, or a constructor parameter of its type cannot be resolved");
            }

            return resolved;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var result);
            resolved = (T)result;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Registration registration;
            lock (syncRoot)
            {
                registration = Find(type);
            }

            resolved = null;
            if (registration == null)
            {
                return false;
            }

            if (!registration.IsSingleton)
            {
                resolved = registration.Create(type);
                return resolved != null;
            }

            // A lazy singleton is built once, under the lock, so two threads get the same object.
            lock (registration)
            {
                if (registration.Instance == null)
                {
                    registration.Instance = registration.Create(type);
                }

                resolved = registration.Instance;
            }

            return resolved != null;
        }

        public T GetSingleton<T>() where T : class
        {
            Registration registration;
            lock (syncRoot)
            {
                registration = Find(typeof(T));
            }

            if (registration == null || !registration.IsSingleton)
            {
                throw new MvvmCross.Exceptions.MvxException($"No singleton registered for {typeof(T).FullName}");
            }

            return Resolve<T>();
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructed = TryConstruct(type);
            if (constructed == null)
            {
                throw new MvvmCross.Exceptions.MvxException($"Failed to construct {type.FullName}: no public constructor whose parameters can all be resolved");
            }

            return constructed;
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class => RegisterSingleton(typeof(TInterface), theObject);

        public void RegisterSingleton(Type tInterface, object theObject)
            => Register(tInterface, new Registration { Create = _ => theObject, IsSingleton = true, Instance = theObject });

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => RegisterType(typeof(TFrom), typeof(TTo));

        /// <summary>
        /// An open generic pair (e.g. ILogger&lt;&gt; → Logger&lt;&gt;) is closed with the requested type's
        /// arguments on each resolve.
        /// </summary>
        public void RegisterType(Type tFrom, Type tTo)
            => Register(tFrom, new Registration { Create = requested => TryConstruct(tTo.IsGenericTypeDefinition ? tTo.MakeGenericType(requested.GetGenericArguments()) : tTo) });

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), new Registration { Create = _ => TryConstruct(typeof(TType)), IsSingleton = true });

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), IoCConstruct(typeof(TType)));

        private void Register(Type type, Registration registration)
        {
            lock (syncRoot)
            {
                registrations[type] = registration;
            }
        }

        private Registration Find(Type type)
        {
            if (registrations.TryGetValue(type, out var registration))
            {
                return registration;
            }

            if (type.IsGenericType && registrations.TryGetValue(type.GetGenericTypeDefinition(), out registration) && !registration.IsSingleton)
            {
                return registration;
            }

            return null;
        }

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have a
        /// default value); null when there is none.
        /// </summary>
        private object TryConstruct(Type type)
        {
            foreach (var constructor in type.GetConstructors(BindingFlags.Public | BindingFlags.Instance).OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                {
                    continue;
                }

                // Nothing tracks which types are being built, so a cycle of constructor
                // dependencies recurses here until the stack overflows, whereas MvvmCross can
                // detect such cycles and throw a resolve exception.
                var arguments = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                return constructor.Invoke(arguments);
            }

            return null;
        }
    }
}

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message)
            : base(message)
        {
        }
    }
}
