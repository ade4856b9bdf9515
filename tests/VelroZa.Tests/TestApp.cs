/*
 * Gives every test a fresh MvvmCross IoC container in which each platform service is a Fake<T>: a
 * DispatchProxy that records calls and returns configured or default answers. Test classes call
 * Reset in their constructors. They then use Get<T> to preset Answers or to read Calls. A module
 * initializer points ANDROID_DATA at a temporary folder before any test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Services;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VelroZa.Tests
{
    /// <summary>
    /// The app's static state (IoC container, preferences) is shared, so tests run one at a time
    /// on a fresh container over a temporary data folder.
    /// </summary>
    internal static class TestApp
    {
        /// <summary>
        /// Runs once, when the test assembly loads and before any test code. Each run gets its own
        /// GUID-named folder, which is deleted recursively when the process exits.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTemporaryDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "velroza-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("ANDROID_DATA", folder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(folder, true);
        }

        /// <summary>
        /// A fresh container with the logger and a recording double for every platform service.
        /// </summary>
        public static void Reset()
        {
            // Initialize creates a new container, so registrations from an earlier test do not
            // carry over.
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILoggerFactory>(new LoggerFactory());
            // This open generic registration lets any ILogger<T> be resolved without registering
            // each T.
            ioc.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Register<IPurchaseService>();
            Register<IToastDisplayer>();
            Register<IDialogService>();
            Register<IFirebaseAnalyticsService>();
            Register<IRateService>();
            Register<IMailService>();
            Register<IManifestService>();
            Register<IDeviceInfo>();
            Register<IUserInterfaceController>();
            // These real services are built lazily on first resolve, so they pick up the fakes
            // registered above in this container.
            ioc.LazyConstructAndRegisterSingleton<ITourService, TourService>();
            ioc.LazyConstructAndRegisterSingleton<ILanguageSelectionService, LanguageSelectionService>();
            // Resets the shared instance settings, as the container above is reset.
            CurrentAppInstanceSettings.Instance.SetDefaultValues();
        }

        public static Fake<T> Register<T>() where T : class
        {
            // DispatchProxy.Create returns one object that is both a T and a Fake<T>. The casts go
            // through object because the compiler cannot relate the two types.
            var fake = (Fake<T>)(object)DispatchProxy.Create<T, Fake<T>>();
            Mvx.IoCProvider.RegisterSingleton<T>((T)(object)fake);
            return fake;
        }

        /// <summary>
        /// The cast succeeds only for services registered through Register; a real service such as
        /// ITourService fails with InvalidCastException.
        /// </summary>
        public static Fake<T> Get<T>() where T : class => (Fake<T>)(object)Mvx.IoCProvider.Resolve<T>();
    }

    /// <summary>
    /// Records every call; answers from Answers by member name, else with an empty result.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        /// <summary>
        /// Property accessors are recorded under their accessor names, such as get_IsTrial.
        /// </summary>
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Dictionary<string, object> Answers { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Returns the arguments of the latest call with that name. If there was no such call, the
        /// default tuple gives null.
        /// </summary>
        public object[] Args(string name) => Calls.LastOrDefault(c => c.Name == name).Args;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Appends are serialized because services may call the fake from background threads.
            lock (Calls)
            {
                Calls.Add((method.Name, args));
            }

            // A configured answer is returned as it is, so a method returning Task<T> needs a task
            // as its answer.
            if (Answers.TryGetValue(method.Name, out var answer))
            {
                return answer;
            }

            var type = method.ReturnType;
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            // For Task<T>, a completed task holding default(T) is built by reflection; for
            // example, Task<bool> gets Task.FromResult(false).
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                    .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }

            // Other value types get their default value, while void and reference types get null.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
