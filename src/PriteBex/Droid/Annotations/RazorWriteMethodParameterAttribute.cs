using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Razor attribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class RazorWriteMethodParameterAttribute : Attribute
  {
  }
}
