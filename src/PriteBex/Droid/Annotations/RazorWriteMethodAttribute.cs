using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Razor attribute. Indicates that the marked method writes formatted string
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class RazorWriteMethodAttribute : Attribute
  {
  }
}
