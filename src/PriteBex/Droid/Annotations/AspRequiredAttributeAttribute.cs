/*
 * Class-level attribute holding one string, fixed by its constructor; a class may carry several
 * instances because AllowMultiple is true.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspRequiredAttributeAttribute : Attribute
    {
        public AspRequiredAttributeAttribute([NotNull] string attribute)
        {
            Attribute = attribute;
        }

        [NotNull]
        public string Attribute { get; private set; }
    }
}
