using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Razor attribute. Indicates that the marked method writes text
  /// <example>
  /// [RazorWriteLiteralMethod]
  /// void SomeMethod() {}
  /// </example>
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class RazorWriteLiteralMethodAttribute : Attribute
  {
  }
}
