/*
 * Writes a page's resource dictionary as a separate XPS part and keeps the written elements by key
 * for lookup. The constructor creates the part, opens the dictionary's root element and writes
 * into the page markup a nested element that carries the part's URI. Add then streams each element
 * into the part, and Commit closes the root element and commits the part. Write can emit the same
 * elements again, wrapped in one element, into another XmlWriter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Xps.Packaging;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using System.Diagnostics;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal.Xps {
	internal sealed class XpsPageResourceDictionary : IDisposable {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, Element> elements;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XpsResourceDictionary resourceDictionary;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlWriter writer;

		[SecuritySafeCritical()]
		public XpsPageResourceDictionary(IXpsFixedPageWriter pageWriter) {
			resourceDictionary = pageWriter.AddResourceDictionary();
			writer = XmlWriter.Create(resourceDictionary.GetStream());
			writer.WriteStartElement(am.bkj(1512675462), am.bkj(1512676095));
			writer.WriteAttributeString(am.bkj(1512661572), am.bkj(1513027117), null, am.bkj(1512661584));
			elements = new Dictionary<string, Element>();
			// The page markup gets a reference to the dictionary part by its URI instead of the
			// dictionary content itself.
			pageWriter.XmlWriter.WriteStartElement(am.bkj(1512675439));
			pageWriter.XmlWriter.WriteStartElement(am.bkj(1512675462));
			pageWriter.XmlWriter.WriteAttributeString(am.bkj(1512675445),resourceDictionary.Uri.ToString());
			pageWriter.XmlWriter.WriteEndElement();
			pageWriter.XmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Reads the kept elements, so it must run before Commit, which sets them to null.
		/// </summary>
		public void Write(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement(am.bkj(1512675462));
			foreach (Element value in Elements.Values) {
				value.Add(resources,xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
		
		/// <summary>
		/// Closes the writer only if Commit has not already done so; the part itself is not
		/// committed here.
		/// </summary>
		public void Dispose() {
			if (writer != null) writer.Close();
		}
		
		[SecuritySafeCritical()]
		public void Commit() {
			// Each step is guarded and its field set to null, so a second Commit does nothing.
			// After Commit, Contains, TryGetValue and the indexer throw because the element map is
			// gone.
			if (writer != null) {
				writer.WriteEndElement();
				writer.Close();
				writer = null;
			}
			if (resourceDictionary != null) {
				resourceDictionary.Commit();
				resourceDictionary = null;
			}
			elements = null;
		}
		
		public bool Contains(string key) {
			return elements.ContainsKey(key);
		}
		
		public bool TryGetValue(string key, out Element value) {
			return elements.TryGetValue(key, out value);
		}
		
		/// <summary>
		/// The element is written to the part before it is recorded; a key that is already present
		/// then makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public void Add(XpsDocumentResources resources, Element element) {
			element.Add(resources, writer);
			elements.Add(element.Key, element);
		}
		
		/// <summary>
		/// Unlike the Dictionary indexer, this returns null for an unknown key instead of throwing.
		/// </summary>
		public Element this[string key] {
			get {
				Element result;
				elements.TryGetValue(key, out result);
				return result;
			}
		}
		public Dictionary<string,Element> Elements { get { return elements; } }
	}
}
