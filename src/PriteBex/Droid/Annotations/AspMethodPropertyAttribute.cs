/*
 * Marker attribute allowed on properties only; it declares no members.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : Attribute
    {
    }
}
