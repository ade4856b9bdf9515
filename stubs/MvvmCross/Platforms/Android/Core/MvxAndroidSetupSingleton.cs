// Stands in for MvvmCross's Android setup singleton (MvvmCross.Platforms.Android.Core): finds the
// app's Setup class (the one type deriving from MvxAndroidSetup in the loaded app assemblies) and
// runs it once.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using MvvmCross.Exceptions;

namespace MvvmCross.Platforms.Android.Core
{
    public class MvxAndroidSetupSingleton
    {
        private static readonly object LockObject = new object();
        private static MvxAndroidSetupSingleton instance;

        private readonly MvxAndroidSetup setup;
        private bool isInitialized;
        private bool isInitializing;

        private MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            this.setup = setup;
        }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (LockObject)
            {
                if (instance == null)
                {
                    var setup = (MvxAndroidSetup)Activator.CreateInstance(FindSetupType());
                    setup.PlatformInitialize(applicationContext);
                    instance = new MvxAndroidSetupSingleton(setup);
                }

                return instance;
            }
        }

        /// <summary>
        /// Runs the setup the first time. A call made while the setup runs (a view built during
        /// it) returns at once; a setup that failed runs again on the next call.
        /// </summary>
        public void EnsureInitialized()
        {
            lock (LockObject)
            {
                if (isInitialized || isInitializing)
                {
                    return;
                }

                isInitializing = true;
                try
                {
                    setup.Initialize();
                    isInitialized = true;
                }
                finally
                {
                    isInitializing = false;
                }
            }
        }

        private static Type FindSetupType()
        {
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly != typeof(MvxAndroidSetup).Assembly)
                .SelectMany(GetLoadableTypes)
                .Where(type => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && typeof(MvxAndroidSetup).IsAssignableFrom(type))
                .ToList();

            if (candidates.Count == 0)
            {
                throw new MvxException("No Setup class (a type deriving from MvxAndroidSetup) found in the loaded assemblies");
            }

            return candidates.FirstOrDefault(type => type.Name == "Setup") ?? candidates[0];
        }

        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToArray();
            }
        }
    }
}
