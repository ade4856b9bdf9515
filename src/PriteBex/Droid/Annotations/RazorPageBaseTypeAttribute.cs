/*
 * Repeatable assembly-level attribute pairing a base type name with an optional page name, both
 * fixed at construction.
 */
using System;

namespace PriteBex.Droid.Annotations
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RazorPageBaseTypeAttribute : Attribute
  {
    /// <summary>
    /// With this overload PageName stays null.
    /// </summary>
    public RazorPageBaseTypeAttribute([NotNull] string baseType)
    {
      BaseType = baseType;
    }

    public RazorPageBaseTypeAttribute([NotNull] string baseType, string pageName)
    {
      BaseType = baseType;
      PageName = pageName;
    }

    [NotNull]
    public string BaseType { get; private set; }

    [CanBeNull]
    public string PageName { get; private set; }
  }
}
