using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Razor attribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class RazorLayoutAttribute : Attribute
  {
  }
}
