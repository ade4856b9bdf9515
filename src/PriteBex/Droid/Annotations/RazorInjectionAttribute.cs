using System;

namespace PriteBex.Droid.Annotations
{
  /// <summary>
  /// Assembly-level and repeatable; each instance pairs a type reference string with the field name
  /// that receives it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RazorInjectionAttribute : Attribute
  {
    public RazorInjectionAttribute([NotNull] string type, [NotNull] string fieldName)
    {
      Type = type;
      FieldName = fieldName;
    }

    /// <summary>
    /// Injected type reference
    /// </summary>
    [NotNull]
    public string Type { get; private set; }

    /// <summary>
    /// Name of the field which will store the injected value
    /// </summary>
    [NotNull]
    public string FieldName { get; private set; }
  }
}
