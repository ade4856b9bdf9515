/*
 * Property-level attribute carrying a single flag, CreateConstructorReferences, which its only
 * constructor sets and which outside code can only read.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : Attribute
    {
        public bool CreateConstructorReferences { get; private set; }

        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }
    }
}
