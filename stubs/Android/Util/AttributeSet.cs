// Stands in for Android.Util.IAttributeSet: the attributes of one layout XML element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Android.Util
{
    /// <summary>
    /// Offers only the count, names and string values; the real interface also has typed getters
    /// such as GetAttributeIntValue and GetAttributeResourceValue.
    /// </summary>
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceURI, string name);
    }

    internal sealed class AttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly List<XAttribute> attributes;

        public AttributeSet(XElement element, string file)
        {
            Element = element;
            File = file;
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public XElement Element { get; }

        public string File { get; }

        public int LineNumber => ((IXmlLineInfo)Element).LineNumber;

        public int AttributeCount => attributes.Count;

        public string GetAttributeName(int index) => attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => attributes[index].Value;

        public string GetAttributeValue(string namespaceURI, string name)
        {
            return attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName == (namespaceURI ?? string.Empty))?.Value;
        }

        /// <summary>The android: attribute of that name, or null.</summary>
        public string Android(string name) => GetAttributeValue(AndroidNamespace, name);

        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        /// <summary>The value of the attribute of that local name in any namespace.</summary>
        public static string ValueOfLocalName(IAttributeSet set, string name)
        {
            for (var i = 0; i < set.AttributeCount; i++)
            {
                if (string.Equals(set.GetAttributeName(i), name, StringComparison.Ordinal))
                {
                    return set.GetAttributeValue(i);
                }
            }

            return null;
        }
    }
}
