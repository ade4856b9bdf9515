/*
 * An MvvmCross text binding named "Resourced" that treats the bound value as a string-resource key
 * and shows the resource's text in the TextView.
 */
using System;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Platforms.Android.Binding.Target;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using Android.Widget;

namespace PriteBex.Droid.Services
{
    public class TextResourceTargetBinding : MvxTextViewTextTargetBinding
    {
        private string resourceKey;

        public TextResourceTargetBinding(TextView target)
            : base(target)
        {
        }

        /// <summary>
        /// The name used in binding expressions. It hides the base class's static name.
        /// </summary>
        public static new string BindingName
        {
            get { return "Resourced"; }
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        protected override void SetValueImpl(object target, object toSet)
        {
            // A null value is treated as an empty key. The key is kept in a field.
            this.resourceKey = (string)toSet ?? string.Empty;

            var textValue = string.Empty;

            // A missing or unknown key shows empty text rather than the raw key.
            if (!string.IsNullOrEmpty(this.resourceKey) && StringResources.Values.Exists(this.resourceKey))
            {
                textValue = StringResources.Values[this.resourceKey];
            }

            base.SetValueImpl(target, textValue);
        }
    }
}
