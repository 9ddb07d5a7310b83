/*
 * Builds XML elements and attributes from name, value and namespace triples, so a caller can
 * create one element with all its attributes in a single NewElementWithAttributes call. The
 * NewParam overloads without a namespace fill in DefaultNamespace, which is null for a
 * default-constructed factory.
 */
using System.Runtime.InteropServices;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Office {
[StructLayout(LayoutKind.Auto)]
internal struct OpenXmlFactory {
	#region XmlParam data
	[StructLayout(LayoutKind.Auto)]
	public struct XmlParam {
		public readonly string Name;
		public readonly string Value;
		public readonly string Namespace;
		public XmlParam(string name, string value, string namespaceUri) {
			Name = name;
			Value = value;
			Namespace = namespaceUri;
		}
	}
	#endregion
	public readonly string DefaultNamespace;
	public OpenXmlFactory(string defaultNamespace) {
		DefaultNamespace = defaultNamespace;
	}
	public XmlParam NewParam(string name) {
		return new XmlParam(name, null, DefaultNamespace);
	}
	public XmlParam NewParam(string name, string value) {
		return new XmlParam(name, value, DefaultNamespace);
	}
	public XmlParam NewParam(string name, string value, string namespaceUri) {
		return new XmlParam(name, value, namespaceUri);
	}
	/// <summary>
	/// Sets InnerText only for a non-null value and appends only when a parent is given, so a null
	/// parent yields a detached element.
	/// </summary>
	public XmlElement NewElement(XmlDocument xmlDoc, XmlElement parent, XmlParam name) {
		XmlElement element = xmlDoc.CreateElement(name.Name, name.Namespace);
		if (name.Value != null)
			element.InnerText = name.Value;
		if (parent != null)
			parent.AppendChild(element);
		return element;
	}
	/// <summary>
	/// A null value skips the assignment.
	/// </summary>
	public XmlAttribute NewAttribute(XmlDocument xmlDoc, string name, string namespaceUri, string value) {
		XmlAttribute attribute = xmlDoc.CreateAttribute(name, namespaceUri);
		if (value != null)
			attribute.Value = value;
		return attribute;
	}
	public XmlAttribute NewAttribute(XmlDocument xmlDoc, string name, string value) {
		return NewAttribute(xmlDoc, name, DefaultNamespace, value);
	}
	/// <summary>
	/// Each attribute is created under its own namespace; SetAttributeNode replaces an earlier
	/// attribute with the same local name and namespace, so a repeated attribute keeps its last
	/// value.
	/// </summary>
	public XmlElement NewElementWithAttributes(XmlDocument xmlDoc, XmlElement parent, XmlParam name, params XmlParam[] attributes) {
		XmlElement e = NewElement(xmlDoc, parent, name);
		foreach (XmlParam a in attributes)
			e.SetAttributeNode(NewAttribute(xmlDoc, a.Name, a.Namespace, a.Value));
		return e;
	}
	public XmlElement NewElementWithValue(XmlDocument xmlDoc, XmlElement parent, XmlParam name, XmlParam nodeName) {
		XmlElement element = NewElement(xmlDoc, parent, name);
		if (element != null) {
			XmlNode node = xmlDoc.CreateNode(XmlNodeType.Text, nodeName.Name, name.Namespace);
			if (nodeName.Value != null)
				node.Value = nodeName.Value;
			element.AppendChild(node);
		}
		return element;
	}
}
}
