// Stands in for Mono.Android's manifest attributes (Android.App.ActivityAttribute,
// IntentFilterAttribute); the device reads MainLauncher, NoHistory and Theme from them.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Holds only a few of Mono.Android's ActivityAttribute properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool NoHistory { get; set; }

        public bool MainLauncher { get; set; }

        public bool Exported { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public bool AutoVerify { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }

        public string DataPathPrefix { get; set; }
    }
}
