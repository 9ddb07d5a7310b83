/*
 * Gives ActionScript's XMLNode members their behaviour by working on System.Xml nodes. NodeOf
 * finds the XmlNode behind a script object, and each member returns undefined when there is none.
 * PushNode turns a found node back into a script value: a document becomes an XML object, any
 * other node an XMLNode, and a missing one null. Each read wraps the node in a new object, so two
 * reads of one child give different objects over the same XmlNode. The changing methods pass their
 * node arguments through GetNodeArgument, which brings nodes of another document into this one
 * before the tree is changed.
 */
using System.Xml;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

partial class SwfData
{
	public partial class SwfXMLNode
	{
		internal sealed partial class SwfXMLNodePrototype
		{
			// The node members of the XMLNode prototype; each works on the System.Xml node behind
			// the object it is called on, and reads as undefined on any other object.

			static XmlNode NodeOf(Object obj)
			{
				// Objects that are not IXmlNodeSource, and null, both give null.
				return (obj as IXmlNodeSource)?.GetXmlNode();
			}

			static SwfData PushNode(SwfContext context, XmlNode node)
			{
				if (node == null)
					return context.PushNull();
				if (node is XmlDocument document)
					return context.Push(new SwfXML(context.GlobalObject, document));
				return context.Push(new SwfXMLNode(context.GlobalObject, node));
			}

			/// <summary>
			/// The node type of the player: 1 for an element, 3 for text (CDATA counts as text).
			/// </summary>
			static SwfData _nodeType_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				// Whitespace nodes also report 3; every other kind, the document and comments
				// included, reports 1.
				return context.Push(node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA || node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace ? 3 : 1);
			}

			/// <summary>
			/// An element's name; null for text.
			/// </summary>
			static SwfData _nodeName_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				return node.NodeType == XmlNodeType.Element ? context.Push(node.Name) : context.PushNull();
			}

			/// <summary>
			/// A text node's text; null for an element.
			/// </summary>
			static SwfData _nodeValue_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				// Documents give null as elements do; other kinds, such as comments, push their
				// Value.
				return node.NodeType == XmlNodeType.Element || node.NodeType == XmlNodeType.Document ? context.PushNull() : context.Push(node.Value);
			}

			static SwfData _childNodes_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				var array = new SwfData.Array(context.GlobalObject);
				// Children are stored under the keys "0", "1" and so on, written with the
				// invariant culture, and Length is set once to the count, so a childless node
				// gives an empty array.
				uint i = 0;
				foreach (XmlNode child in node.ChildNodes)
				{
					// A document child is wrapped as an XML object, as in PushNode.
					array.SetProperty(i.ToString(System.Globalization.CultureInfo.InvariantCulture), child is XmlDocument d ? new SwfXML(context.GlobalObject, d) : new SwfXMLNode(context.GlobalObject, child));
					i++;
				}
				array.Length = i;
				return context.Push(array);
			}

			static SwfData _firstChild_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : PushNode(context, node.FirstChild);
			}

			static SwfData _lastChild_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : PushNode(context, node.LastChild);
			}

			static SwfData _nextSibling_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : PushNode(context, node.NextSibling);
			}

			static SwfData _previousSibling_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : PushNode(context, node.PreviousSibling);
			}

			static SwfData _parentNode_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : PushNode(context, node.ParentNode);
			}

			/// <summary>
			/// The tree is changed through the node methods only, so writes are ignored.
			/// </summary>
			static SwfData _parentNode_Set(SwfContext context, ref CallArgs args)
			{
				// The value is neither read nor stored; parentNode and previousSibling keep
				// following the XmlNode.
				return context.PushUndefined();
			}

			static SwfData _previousSibling_Set(SwfContext context, ref CallArgs args)
			{
				return context.PushUndefined();
			}

			static SwfData _localName_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : node.NodeType == XmlNodeType.Element ? context.Push(node.LocalName) : context.PushNull();
			}

			static SwfData _namespaceURI_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : node.NodeType == XmlNodeType.Element ? context.Push(node.NamespaceURI) : context.PushNull();
			}

			static SwfData _prefix_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : node.NodeType == XmlNodeType.Element ? context.Push(node.Prefix) : context.PushNull();
			}

			/// <summary>
			/// An object whose properties are the element's attributes.
			/// </summary>
			static SwfData _attributes_Get(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				// Nodes whose Attributes collection is null, such as text, give undefined rather
				// than an empty object.
				if (node == null || node.Attributes == null)
					return context.PushUndefined();
				return context.Push(new AttributesObject(context.GlobalObject, node));
			}

			/// <summary>
			/// The node argument, imported into this node's document when it belongs to another.
			/// </summary>
			static SwfData GetNodeArgument(SwfContext context, ref CallArgs args, uint i, XmlNode owner, out XmlNode outV)
			{
				outV = null;
				if (args.Length <= i)
					return null;
				SwfData error = args.Get(context, i, out SwfData value);
				if (error != null)
					return error;
				XmlNode node = NodeOf(value as Object);
				// A value that wraps no node leaves outV null with no error, and the callers then
				// do nothing.
				if (node == null)
					return null;
				// A document has no OwnerDocument, so when the owner is itself a document it is
				// used as the target.
				XmlDocument document = owner as XmlDocument ?? owner.OwnerDocument;
				// ImportNode makes a deep copy in this document, so the inserted node is the copy
				// and the argument's own node stays in its first tree.
				outV = node.OwnerDocument == document || node == document ? node : document.ImportNode(node, true);
				return null;
			}

			static SwfData __appendChild(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				SwfData error = GetNodeArgument(context, ref args, 0, node, out XmlNode child);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (child != null)
					node.AppendChild(child);
				// Undefined is returned whether or not a child was appended.
				return context.PushUndefined();
			}

			static SwfData __insertBefore(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				XmlNode before = null;
				// The ?? reads the second argument only when the first gave no error.
				SwfData error = GetNodeArgument(context, ref args, 0, node, out XmlNode child) ?? GetNodeArgument(context, ref args, 1, node, out before);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// With no second node the child goes after the last child, as XmlNode.InsertBefore
				// with a null reference appends; a second node that is not a child of this one
				// stops the insert.
				if (child != null && (before == null || before.ParentNode == node))
					node.InsertBefore(child, before);
				return context.PushUndefined();
			}

			static SwfData __removeNode(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				// The script object still holds the removed node, which can be appended elsewhere
				// later.
				if (node != null && node.ParentNode != null)
					node.ParentNode.RemoveChild(node);
				return context.PushUndefined();
			}

			static SwfData __replaceNode(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null || node.ParentNode == null)
					return context.PushUndefined();
				// The replacement is imported into the parent's document, since that is where it
				// will stand.
				SwfData error = GetNodeArgument(context, ref args, 0, node.ParentNode, out XmlNode replacement);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (replacement != null)
					node.ParentNode.ReplaceChild(replacement, node);
				return context.PushUndefined();
			}

			static SwfData __cloneNode(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null)
					return context.PushUndefined();
				// With no argument the copy is shallow; an argument is turned into a flag by
				// ToBoolean.
				bool deep = false;
				if (args.Length > 0)
				{
					SwfData error = args.Get(context, 0, out SwfData value);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					deep = value.ToBoolean();
				}
				// The copy belongs to the same document but has no parent.
				return PushNode(context, node.CloneNode(deep));
			}

			static SwfData __hasChildNodes(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				return node == null ? context.PushUndefined() : context.Push(node.HasChildNodes);
			}

			/// <summary>
			/// The descendant elements with the given name, in document order.
			/// </summary>
			static SwfData __getElementsByTagName(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				if (node == null || args.Length <= 0)
					return context.PushUndefined();
				string name = null;
				SwfData error = args.Get(context, 0, out SwfData value) ?? value._ToString(context, out name);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Only documents and elements are searched; for any other node list stays null and
				// an empty array is returned. A name of "*" matches every element, as in
				// System.Xml.
				XmlNodeList list = node is XmlDocument document ? document.GetElementsByTagName(name) : (node as XmlElement)?.GetElementsByTagName(name);
				var array = new SwfData.Array(context.GlobalObject);
				uint i = 0;
				if (list != null)
				{
					foreach (XmlNode element in list)
					{
						array.SetProperty(i.ToString(System.Globalization.CultureInfo.InvariantCulture), new SwfXMLNode(context.GlobalObject, element));
						i++;
					}
				}
				array.Length = i;
				return context.Push(array);
			}

			/// <summary>
			/// The node written out as XML text.
			/// </summary>
			static SwfData __toSource(SwfContext context, ref CallArgs args)
			{
				XmlNode node = NodeOf(args.Object);
				// OuterXml takes in the node's own markup, so an element gives its tags and
				// content and a document its whole text.
				return node == null ? context.PushUndefined() : context.Push(node.OuterXml);
			}
		}
	}
}
