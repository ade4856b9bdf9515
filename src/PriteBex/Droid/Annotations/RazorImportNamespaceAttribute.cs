/*
 * Repeatable assembly-level attribute storing one namespace name given at construction; the
 * private setter keeps it fixed.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorImportNamespaceAttribute : Attribute
    {
        public RazorImportNamespaceAttribute([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }
}
