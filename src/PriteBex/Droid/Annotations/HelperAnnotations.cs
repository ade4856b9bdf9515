using System;

namespace PriteBex.Droid.Annotations
{
    /// <summary>
    /// Allows specifying code templates to apply against current code element, specifically for custom 
    /// data context-aware code generation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SourceTemplateAttribute : Attribute
    {
    }

	/// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC master.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcMasterAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC model type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter or method refers to an MVC partial view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)] 
    public sealed class AspMvcPartialViewAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Allows to disable rule that detects unresolved View. Remove the attribute when issue will be fixed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)] 
    public sealed class AspMvcSuppressViewErrorAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC display template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC editor template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter or method refers to an MVC view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)] 
    public sealed class AspMvcViewAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter is an MVC view component name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)] 
    public sealed class AspMvcViewComponentAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Indicates that a parameter or method refers to an MVC view component view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)] 
    public sealed class AspMvcViewComponentViewAttribute : Attribute
    {
    }

    /// <summary>
    /// Asp.Net MVC only. Marks a parameter or property as action selector. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class AspMvcActionSelectorAttribute : Attribute {}

    /// <summary>
    /// Indicates that a parameter or method refers to a Razor section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class RazorSectionAttribute : Attribute { }

    /// <summary>
    /// Applies to methods, constructors and properties, once per member, since AllowMultiple is not
    /// set. The only data it carries is the CollectionAccessType value passed to the constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : Attribute
    {
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            // Stored as given and fixed afterwards, because the setter is private.
            CollectionAccessType = collectionAccessType;
        }

        /// <summary>
        /// Gets collection access type
        /// </summary>
        public CollectionAccessType CollectionAccessType { get; private set; }
    }

    /// <summary>
    /// Indicates that the function argument should be string literal and match one
    /// of the parameters of the caller function.
    /// </summary>
    /// <example><code>
    /// void Foo(string param) {
    ///   if (param == null)
    ///     throw new ArgumentNullException("par"); // Warning: Cannot resolve symbol
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    /// <summary>
    /// Marks a method as an assertion method. AssertionConditionAttribute expects its method to
    /// carry this mark.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : Attribute { }

	/// <summary>
    /// Indicates the condition parameter of the assertion method. The method itself should be
    /// marked by <see cref="AssertionMethodAttribute"/> attribute. The mandatory argument of
    /// the attribute is the assertion type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : Attribute
    {
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            // The condition type is fixed at construction and can't be changed afterwards.
            this.ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }

    /// <summary>
    /// Marked obsolete, so every use raises a compiler warning whose message points to
    /// ContractAnnotation('=&gt; halt').
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    public sealed class TerminatesProgramAttribute : Attribute { }

    /// <summary>
    /// Indicates that the method is a pure LINQ method with postponed enumeration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : Attribute { }

    /// <summary>
    /// Indicates that IEnumerable, passed as parameter, is not enumerated. Use this annotation to suppress
    /// 'Possible multiple enumeration of IEnumerable' inspection
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : Attribute { }

    /// <summary>
    /// Parameter-only marker with no data. It is allowed once per parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RegexPatternAttribute : Attribute { }

    /// <summary>
    /// Prevents the Member Reordering feature from tossing members of the marked class.
    /// </summary>
    /// <remarks>
    /// The attribute must be mentioned in your member reordering patterns
    /// </remarks>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public sealed class NoReorderAttribute : Attribute { }

    /// <summary>
    /// Class-only marker with no members. It is allowed once per class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : Attribute
    {
    }

    /// <summary>
    /// Property-only marker with no members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute
    {
    }

    /// <summary>
    /// Marker for properties and methods. It holds no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class AspDataFieldAttribute : Attribute
    {
    }
}
