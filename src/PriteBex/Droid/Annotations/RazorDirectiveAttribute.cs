/*
 * Repeatable assembly-level attribute storing one directive string given to its constructor; the
 * private setter keeps it fixed after that.
 */
using System;

namespace PriteBex.Droid.Annotations
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RazorDirectiveAttribute : Attribute
  {
    public RazorDirectiveAttribute([NotNull] string directive)
    {
      Directive = directive;
    }

    /// <summary>
    /// Razor directive.
    /// </summary>
    [NotNull]
    public string Directive { get; private set; }
  }
}
