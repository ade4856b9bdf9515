using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Razor attribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class RazorHelperCommonAttribute : Attribute
  {
  }
}
