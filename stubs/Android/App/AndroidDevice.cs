// Stands in for the phone itself (the Android system server): it holds the installed app (its
// assembly, Resources/, Assets/, manifest and Resource class), the main looper, the activity
// stack, the open dialogs and the runtime permissions, and takes the user's input from the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.App
{
    public static partial class AndroidDevice
    {
        private static readonly HashSet<string> deniedPermissions = new HashSet<string>(StringComparer.Ordinal);
        private static readonly HashSet<string> requestedPermissions = new HashSet<string>(StringComparer.Ordinal);

        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();

        public static Assembly AppAssembly { get; private set; }

        /// <summary>The folder of the app assembly: Resources/, Assets/ and AndroidManifest.xml.</summary>
        public static string AppDir { get; private set; }

        /// <summary>The app's Resource class (nested Layout, Id, Color, ...).</summary>
        public static Type ResourceClass { get; private set; }

        public static Application Application { get; private set; }

        /// <summary>Where the device prints its [intent] and [toast] lines.</summary>
        private static TextWriter Out => Console.Out;

        /// <summary>Whether the phone is in night (dark) mode.</summary>
        public static bool NightMode { get; set; }

        public static string PackageName { get; private set; }

        public static string VersionName { get; private set; }

        internal static int VersionCode { get; private set; }

        public static string ApplicationLabel { get; private set; }

        public static Resources Resources { get; private set; }

        public static AssetManager Assets { get; private set; }

        public static PackageManager PackageManager { get; private set; }

        public static ContentResolver ContentResolver { get; private set; }

        public static Activity TopActivity => Activities.LastOrDefault(a => !a.IsFinishing);

        public static Dialog TopDialog => Dialogs.LastOrDefault();

        /// <summary>
        /// Installs the app of <paramref name="appAssembly"/> on the device and prepares the main
        /// looper on the calling thread, which becomes the device's main thread.
        /// </summary>
        public static void Create(Assembly appAssembly)
        {
            AppAssembly = appAssembly;
            AppDir = Path.GetDirectoryName(appAssembly.Location);
            ResourceClass = appAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null)
                ?? appAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource");
            ReadManifest();

            foreach (var permission in (Environment.GetEnvironmentVariable("ANDROID_DENY") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                deniedPermissions.Add(permission);
            }

            if (Looper.MainLooper == null)
            {
                Looper.PrepareMainLooper();
            }

            // As on the phone, the app's personal folder (Environment.SpecialFolder.Personal) is the
            // files folder of its data folder; .NET on Linux takes that folder from XDG_DOCUMENTS_DIR.
            var dataFolder = Environment.GetEnvironmentVariable("ANDROID_DATA");
            if (string.IsNullOrEmpty(dataFolder))
            {
                dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PriteBex");
            }

            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName);

            Resources = new Resources();
            Assets = new AssetManager(Path.Combine(AppDir, "Assets"));
            PackageManager = new PackageManager();
            ContentResolver = new ContentResolver();
            Application = new Application();
        }

        /// <summary>Starts the activity marked MainLauncher, with the given intent data (may be null).</summary>
        public static void Launch(string data)
        {
            var launcher = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("The app has no activity with MainLauncher = true");
            var intent = new Intent(Application, launcher);
            if (!string.IsNullOrWhiteSpace(data))
            {
                intent.SetAction(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(data));
            }
            else
            {
                intent.SetAction(Intent.ActionMain);
            }

            Application.StartActivity(intent);
        }

        /// <summary>Runs the main looper on the calling (main) thread until <see cref="Quit"/>.</summary>
        public static void Loop()
        {
            Looper.Loop();
        }

        public static void Quit()
        {
            Looper.MainLooper?.Quit();
        }

        public static void Post(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        /// <summary>
        /// Called from another thread: runs <paramref name="action"/> on the main looper, then waits
        /// until the looper is idle (pending short delays ran).
        /// </summary>
        public static void Run(Action action)
        {
            Post(action);
            WaitIdle();
        }

        /// <summary>Waits until the looper is idle without doing anything.</summary>
        public static void WaitIdle()
        {
            Looper.MainLooper.WaitIdle();
        }

        // ---- permissions ----

        internal static Permission CheckPermission(string permission)
        {
            return deniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;
        }

        internal static bool ShouldShowRationale(string permission)
        {
            return requestedPermissions.Contains(permission) && deniedPermissions.Contains(permission);
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Post(() =>
            {
                var results = permissions.Select(p =>
                {
                    requestedPermissions.Add(p);
                    Log.Info("PermissionController", $"{p} {(deniedPermissions.Contains(p) ? "denied" : "granted")} by the user");
                    return CheckPermission(p);
                }).ToArray();
                activity.OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }

        // ---- manifest ----

        private static void ReadManifest()
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var path = Path.Combine(AppDir, "AndroidManifest.xml");
            if (!File.Exists(path))
            {
                path = Path.Combine(AppDir, "Properties", "AndroidManifest.xml");
            }

            if (!File.Exists(path))
            {
                Log.Warn("PackageManager", $"No AndroidManifest.xml beside {AppAssembly.Location}");
                PackageName = AppAssembly.GetName().Name.ToLowerInvariant();
                VersionName = "1.0";
                VersionCode = 1;
                return;
            }

            var manifest = XDocument.Load(path).Root;
            PackageName = (string)manifest.Attribute("package");
            VersionName = (string)manifest.Attribute(android + "versionName");
            VersionCode = int.TryParse((string)manifest.Attribute(android + "versionCode"), out var code) ? code : 1;
            ApplicationLabel = (string)manifest.Element("application")?.Attribute(android + "label");
            if (ApplicationLabel != null && ApplicationLabel.StartsWith("@", StringComparison.Ordinal))
            {
                ApplicationLabel = ResourceTable.Resolve(ApplicationLabel, "String");
            }
        }

        // ---- other apps ----

        internal static void StartOtherApp(Intent intent)
        {
            var target = intent;
            if (intent.Action == Intent.ActionChooser && intent.GetParcelableExtra(Intent.ExtraIntent) is Intent inner)
            {
                target = inner;
            }

            var extras = target.ExtrasText();
            Out.WriteLine($"[intent] {target.Action} {target.DataString ?? target.Type ?? string.Empty}{(extras.Length > 0 ? " " + extras : string.Empty)}".TrimEnd());
            Out.Flush();
        }

        internal static void PrintToast(string text)
        {
            Out.WriteLine($"[toast] {text}");
            Out.Flush();
        }
    }
}
