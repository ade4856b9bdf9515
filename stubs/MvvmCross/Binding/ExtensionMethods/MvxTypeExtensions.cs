// Stands in for MvvmCross's binding type helpers (MvvmCross.Binding.ExtensionMethods): turns a
// source value into one a target property of the given type can take.
using System;
using System.Globalization;

namespace MvvmCross.Binding.ExtensionMethods
{
    public static class MvxTypeExtensions
    {
        /// <summary>
        /// Null becomes the type's default, strings and enums are parsed, numbers are converted;
        /// a bool target takes "non-null and non-zero" as true. Anything else is returned as it is.
        /// </summary>
        public static object MakeSafeValue(this Type propertyType, object value)
        {
            if (propertyType == null || propertyType == typeof(object))
            {
                return value;
            }

            var underlyingType = Nullable.GetUnderlyingType(propertyType);
            if (value == null)
            {
                return propertyType.IsValueType && underlyingType == null ? Activator.CreateInstance(propertyType) : null;
            }

            if (propertyType.IsInstanceOfType(value))
            {
                return value;
            }

            var targetType = underlyingType ?? propertyType;
            if (targetType == typeof(string))
            {
                return value.ToString();
            }

            if (targetType.IsEnum)
            {
                return value is string text ? Enum.Parse(targetType, text, true) : Enum.ToObject(targetType, value);
            }

            if (targetType == typeof(bool))
            {
                if (value is string boolText)
                {
                    return bool.TryParse(boolText, out var parsed) ? parsed : !string.IsNullOrEmpty(boolText);
                }

                if (value is IConvertible number)
                {
                    return number.ToDouble(CultureInfo.InvariantCulture) != 0;
                }

                return true;
            }

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
            {
                return Convert.ChangeType(value, targetType, CultureInfo.CurrentCulture);
            }

            return value;
        }
    }
}
