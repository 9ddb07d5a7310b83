/*
 * Small value helpers that build System.Xml elements and attributes, using DefaultNamespace
 * whenever a name comes without a namespace. NewParam packs a name, an optional value and a
 * namespace into an XmlParam. The NewElement methods take such params, append the new element to a
 * parent when one is given, and return it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
    [StructLayout(LayoutKind.Auto)]
    internal struct OpenXmlFactory
    {
        public readonly string DefaultNamespace;

        /// <summary>
        /// This namespace is applied by the NewParam and NewAttribute overloads that take no
        /// namespace.
        /// </summary>
        public OpenXmlFactory(string ns)
        {
            DefaultNamespace = ns;
        }

        public XmlParam NewParam(string inName)
        {
            return new XmlParam(inName, null, DefaultNamespace);
        }

        public XmlParam NewParam(string inName, string? inValue)
        {
            return new XmlParam(inName, inValue, DefaultNamespace);
        }

        public XmlParam NewParam(string inName, string? inValue, string inNamespace)
        {
            return new XmlParam(inName, inValue, inNamespace);
        }

        [StructLayout(LayoutKind.Auto)]
        public readonly struct XmlParam
        {
            public readonly string Name;
            public readonly string? Value;
            public readonly string Namespace;

            public XmlParam(string inName, string? inValue, string inNamespace)
            {
                Name = inName;
                Value = inValue;
                Namespace = inNamespace;
            }
        }

        /// <summary>
        /// A null Value leaves the element empty; a null parent returns the element detached.
        /// </summary>
        public XmlElement? NewElement(XmlDocument inDoc, XmlElement? inParent, XmlParam inParam)
        {
            XmlElement? el = inDoc.CreateElement(inParam.Name, inParam.Namespace);
            if (inParam.Value != null)
            {
                el.InnerText = inParam.Value;
            }
            if (inParent != null)
            {
                inParent.AppendChild(el);
            }
            return el;
        }

        /// <summary>
        /// A null value leaves the attribute with no value set.
        /// </summary>
        public XmlAttribute? NewAttribute(XmlDocument inDoc, string inName, string inNamespace, string? inValue)
        {
            XmlAttribute? attr = inDoc.CreateAttribute(inName, inNamespace);
            if (inValue != null)
            {
                attr.Value = inValue;
            }
            return attr;
        }

        public XmlAttribute? NewAttribute(XmlDocument inDoc, string inName, string? inValue)
        {
            return NewAttribute(inDoc, inName, DefaultNamespace, inValue);
        }

        /// <summary>
        /// Each attribute param keeps its own namespace. SetAttributeNode replaces any existing
        /// attribute with the same name and namespace.
        /// </summary>
        public XmlElement? NewElementWithAttributes(XmlDocument inDoc, XmlElement? inParent, XmlParam inParam, params XmlParam[] inAttrParams)
        {
            XmlElement? el = NewElement(inDoc, inParent, inParam);
            foreach (var attrParam in inAttrParams)
            {
                el!.SetAttributeNode(NewAttribute(inDoc, attrParam.Name, attrParam.Namespace, attrParam.Value)!);
            }
            return el!;
        }

        /// <summary>
        /// Puts inValueParam.Value into a text node appended to the new element; with a null Value
        /// the text node stays empty.
        /// </summary>
        public XmlElement? NewElementWithValue(XmlDocument inDoc, XmlElement? inParent, XmlParam inParam, XmlParam inValueParam)
        {
            var el = NewElement(inDoc, inParent, inParam);
            if (el != null)
            {
                var node = inDoc.CreateNode(XmlNodeType.Text, inValueParam.Name, inParam.Namespace);
                if (inValueParam.Value != null)
                {
                    node.Value = inValueParam.Value;
                }
                el.AppendChild(node);
            }
            return el;
        }
    }
}
