// Stands in for Android.Content.Intent: what to start (an activity class of the app, or an action
// that other apps handle) with its data and extras.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// The packageContext argument is ignored. Only the class is kept, with none of the package
        /// name that Android's component holds.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        /// <summary>The activity class this intent names, or null for an intent for other apps.</summary>
        public Type ComponentType { get; private set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public string Type { get; private set; }

        public string Package { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            // Unlike Android, whose setData clears any type set before, the type is kept here.
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            // Likewise, setType keeps the data here, while Android clears it.
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return name != null && extras.TryGetValue(name, out var value) ? value as string : null;
        }

        internal Java.Lang.Object GetParcelableExtra(string name)
        {
            return name != null && extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }

        internal string ExtrasText()
        {
            return string.Join(" ", extras.Where(e => !(e.Value is Intent)).Select(e => $"{e.Key}={e.Value}"));
        }

        public override string ToString()
        {
            // Every label is printed even when its value is empty, while Android's Intent.toString
            // leaves out absent fields.
            return $"Intent {{ act={Action} dat={DataString} typ={Type} cmp={ComponentType?.FullName} {ExtrasText()} }}";
        }
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }
}
