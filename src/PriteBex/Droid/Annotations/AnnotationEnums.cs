/*
 * Condition and flag enums for annotation attributes; combined flag members are bitwise unions,
 * e.g. ImplicitUseKindFlags.Default 7 = Access 1 | Assign 2 |
 * InstantiatedWithFixedConstructorSignature 4.
 */
using System;

namespace PriteBex.Droid.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = 6
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// WithMembers 3 is Itself 1 | Members 2, and Default has the same value as Itself.
        /// </summary>
        WithMembers = 3
    }
}
