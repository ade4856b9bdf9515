/*
 * Marker attribute for methods and properties; it carries no data.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : Attribute
    {
    }
}
