/*
 * Wraps a System.Xml.XmlNode as a script-visible node object and exposes its attributes as a
 * script object. The nested prototype class registers node accessors and methods on the shared
 * node prototype. AttributesObject overrides lookup, enumeration, writes and deletes so that
 * property names map to attribute names. Each of these first tries the exact
 * XmlAttributeCollection indexer. If that misses and IdentifierComparer is not ordinal, it scans
 * the attributes with that comparer, and only then falls back to the base object. Reads return a
 * new String built from the attribute value, and writes change the XML node itself.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public partial class SwfXMLNode : Object, IXmlNodeSource {
		System.Xml.XmlNode __xmlNode = null;

		protected SwfXMLNode(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) {
		}

		/// <summary>
		/// Instances share the global node prototype and constructor. The node is held by
		/// reference, so changes made through the wrapper edit the same XML tree.
		/// </summary>
		public SwfXMLNode(GlobalObject global, System.Xml.XmlNode node) : base(global.ConstructInfo, global.SwfXMLNodePrototype, global.SwfXMLNodeConstructor) {
			__xmlNode = node;
		}

		public static SwfXMLNode NewSwfXMLNodePrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) {
			return new SwfXMLNodePrototype(info, funcPrototype, objectPrototype);
		}

		System.Xml.XmlNode IXmlNodeSource.GetXmlNode() {
			return __xmlNode;
		}

		internal sealed partial class SwfXMLNodePrototype : SwfXMLNode { // -> prototype of swfxmlnode supplied to swf actionscript
			/// <summary>
			/// The two accessors registered with _parentNode_Set and _previousSibling_Set are
			/// ExternStatic; every other accessor here is getter-only with ExternGetter.
			/// </summary>
			public SwfXMLNodePrototype(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, prototype, null) {
				AddProperty(am.bkj(1512678424), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_nodeType_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678889), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_nodeName_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678910), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_nodeValue_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678863), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_childNodes_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678879), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_firstChild_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678831), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_lastChild_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678834), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_localName_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678784), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_namespaceURI_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678803), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_nextSibling_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678754), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_parentNode_Get), new Function.CallMethod(_parentNode_Set)), PropertyAttributes.ExternStatic);
				AddProperty(am.bkj(1512678770), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_prefix_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678723), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_previousSibling_Get), new Function.CallMethod(_previousSibling_Set)), PropertyAttributes.ExternStatic);
				AddProperty(am.bkj(1512678748), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_attributes_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512682469), new Function.DelegateFunction(info, funcPrototype, __appendChild, 0), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512678694), new Function.DelegateFunction(info, funcPrototype, __cloneNode, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512678708), new Function.DelegateFunction(info, funcPrototype, __getElementsByTagName, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512678660), new Function.DelegateFunction(info, funcPrototype, __hasChildNodes, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512692448), new Function.DelegateFunction(info, funcPrototype, __insertBefore, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512692428), new Function.DelegateFunction(info, funcPrototype, __removeNode, 0), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512692432), new Function.DelegateFunction(info, funcPrototype, __replaceNode, 2), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512692391), new Function.DelegateFunction(info, funcPrototype, __toSource, 0), FunctionAttributes.ExternConstructorReadOnly);
			}
		}

		/// <summary>
		/// Its own properties are the attributes of one node. It keeps no copy, so attributes added
		/// or removed elsewhere show up on the next lookup.
		/// </summary>
		internal sealed class AttributesObject : Object {
			System.Xml.XmlNode __xmlNode = null;

			public AttributesObject(GlobalObject global, System.Xml.XmlNode node) : base(global) {
				__xmlNode = node;
			}

			/// <summary>
			/// Yields each attribute in collection order as its name plus a String of its value;
			/// the base object's own members are not included.
			/// </summary>
			internal override IEnumerable<KeyValuePair<string, SwfMemberSource>> AllOwnProperties {
				get {
					System.Xml.XmlAttributeCollection attributes = __xmlNode.Attributes;
					int count = attributes.Count;
					for (int i = 0; i < count; i++) {
						System.Xml.XmlAttribute attribute = attributes[i];
						yield return new KeyValuePair<string, SwfMemberSource>(attribute.Name, new SwfMemberSource(this, new String(attribute.Value)));
					}
				}
			}

			/// <summary>
			/// Attribute names come first, followed by base keys that match no attribute under
			/// IdentifierComparer. For example, attributes a and b plus a base key a give a, b.
			/// With no attributes, the base keys are returned unchanged.
			/// </summary>
			internal override IEnumerable<string> AllOwnEnumerableKeys {
				get {
					var keys = base.AllOwnEnumerableKeys;
					if (__xmlNode.Attributes.Count <= 0)
						return keys;

					List<string> list = new List<string>(__xmlNode.Attributes.Count);

					foreach (System.Xml.XmlAttribute xmlAttribute in __xmlNode.Attributes)
						list.Add(xmlAttribute.Name);

					var identifierComparer = IdentifierComparer;

					foreach (string name in keys) {
						if (list.Exists((a) => identifierComparer.Equals(a, name)) == false)
							list.Add(name);
					}

					return list;
				}
			}

			/// <summary>
			/// Only the exact indexer is used here, with no comparer scan, so HasProperty and
			/// CanEnumerateOwn follow the same exact match.
			/// </summary>
			public override bool HasOwnProperty(string name) {
				return __xmlNode.Attributes[name] != null;
			}

			public override bool CanEnumerateOwn(string name) {
				return HasOwnProperty(name);
			}

			public override SwfData TryGet(SwfContext context, Object target, string name, out bool found, out SwfData value) {
				// A target that is not AttributesObject uses the ordinary object lookup.
				var @this = target as AttributesObject;
				if (@this == null)
					return base.TryGet(context, target, name, out found, out value);

				// The lookup reads the target's node. If IdentifierComparer ignores case, a miss
				// on "ID" is retried by a scan that matches an attribute named "id".
				System.Xml.XmlAttribute match = @this.__xmlNode.Attributes[name];
				if (match == null) {
					var identifierComparer = @this.IdentifierComparer;
					// An ordinal comparer would only repeat the indexer's exact match, so the scan
					// is skipped and the base lookup runs.
					if (identifierComparer == System.StringComparer.Ordinal)
						return base.TryGet(context, target, name, out found, out value);

					foreach (System.Xml.XmlAttribute attribute in @this.__xmlNode.Attributes) {
						if (identifierComparer.Equals(attribute.Name, name)) {
							match = attribute;
							break;
						}
					}

					if (match == null)
						return base.TryGet(context, target, name, out found, out value);
				}

				found = true;
				// Every read builds a fresh String from the attribute's text, so attribute values
				// always reach scripts as strings.
				value = new String(match.Value);
				return null;
			}


			/// <summary>
			/// Uses the same three-step match as TryGet; on a match, valueThis is set to this
			/// object rather than to thisObject.
			/// </summary>
			public override SwfData Get(SwfContext context, Object target, string name, Object thisObject, out SwfData value, out Object valueThis) {
				var @this = target as AttributesObject;
				if (@this == null)
					return base.Get(context, target, name, thisObject, out value, out valueThis);

				System.Xml.XmlAttribute match = @this.__xmlNode.Attributes[name];
				if (match == null) {
					var identifierComparer = @this.IdentifierComparer;
					if (identifierComparer == System.StringComparer.Ordinal)
						return base.Get(context, target, name, thisObject, out value, out valueThis);

					foreach (System.Xml.XmlAttribute attribute in @this.__xmlNode.Attributes) {
						if (identifierComparer.Equals(attribute.Name, name)) {
							match = attribute;
							break;
						}
					}

					if (match == null)
						return base.Get(context, target, name, thisObject, out value, out valueThis);
				}

				value = new String(match.Value);
				valueThis = this;
				return null;
			}

			/// <summary>
			/// Uses the same match again; the attribute's value is returned as the member itself,
			/// with target as its owner.
			/// </summary>
			internal override SwfMemberData GetMember(Object target, string name, out Object memberOwner, out Object memberThis) {
				var @this = target as AttributesObject;
				if (@this == null)
					return base.GetMember(target, name, out memberOwner, out memberThis);

				System.Xml.XmlAttribute match = @this.__xmlNode.Attributes[name];
				if (match == null) {
					var identifierComparer = @this.IdentifierComparer;
					if (identifierComparer == System.StringComparer.Ordinal)
						return base.GetMember(target, name, out memberOwner, out memberThis);

					foreach (System.Xml.XmlAttribute attribute in @this.__xmlNode.Attributes) {
						if (identifierComparer.Equals(attribute.Name, name)) {
							match = attribute;
							break;
						}
					}

					if (match == null)
						return base.GetMember(target, name, out memberOwner, out memberThis);
				}

				memberOwner = target;
				memberThis = this;
				return new String(match.Value);
			}

			/// <summary>
			/// Local definitions are routed through the three-argument Put.
			/// </summary>
			public override SwfData DefineLocalVariable(SwfContext context, string name, SwfData value) {
				return Put(context, name, value);
			}

			/// <summary>
			/// The raw name index is dropped, and the name-based overload does the work.
			/// </summary>
			public override SwfData Put(SwfContext context, uint rawNameIndex, string name, Object target, SwfData value) {
				return Put(context, name, target, value);
			}

			/// <summary>
			/// The value is converted to text before any lookup, so a failing conversion leaves the
			/// attributes unchanged. target is not used here; writes go to this object's node.
			/// </summary>
			public override SwfData Put(SwfContext context, string name, Object target, SwfData value) {
				string str;
				SwfData errorThrown = value._ToString(context, out str);
				if (errorThrown != null)
					return errorThrown;

				System.Xml.XmlAttribute match = __xmlNode.Attributes[name];
				if (match != null)
					match.Value = str;
				else {
					var identifierComparer = IdentifierComparer;
					if (identifierComparer != System.StringComparer.Ordinal) {
						foreach (System.Xml.XmlAttribute attribute in __xmlNode.Attributes) {
							if (identifierComparer.Equals(attribute.Name, name)) {
								match = attribute;
								break;
							}
						}

						if (match != null) {
							match.Value = str;
							return null;
						}
					}

					// When no match is found, a new attribute is created under the name exactly as
					// given and appended, so a later exact lookup finds it.
					match = __xmlNode.OwnerDocument.CreateAttribute(name);
					match.Value = str;
					__xmlNode.Attributes.Append(match);
				}

				return null;
			}

			/// <summary>
			/// True when an attribute matches the name exactly or when the base chain has the name.
			/// </summary>
			public override bool HasProperty(string name) {
				return HasOwnProperty(name) || base.HasProperty(name);
			}

			/// <summary>
			/// Returns true after removing a matching attribute. A name that matches no attribute
			/// goes to base.Delete, as does every exact miss under an ordinal comparer.
			/// </summary>
			public override bool Delete(string name) {
				System.Xml.XmlAttribute match = __xmlNode.Attributes[name];
				if (match != null) {
					__xmlNode.Attributes.Remove(match);
					return true;
				}

				var identifierComparer = IdentifierComparer;
				if (identifierComparer == System.StringComparer.Ordinal)
					return base.Delete(name);
				
				foreach (System.Xml.XmlAttribute attribute in __xmlNode.Attributes) {
					if (identifierComparer.Equals(attribute.Name, name)) {
						match = attribute;
						break;
					}
				}

				if (match == null)
					return base.Delete(name);

				__xmlNode.Attributes.Remove(match);
				return true;
			}
		}
	}
}
