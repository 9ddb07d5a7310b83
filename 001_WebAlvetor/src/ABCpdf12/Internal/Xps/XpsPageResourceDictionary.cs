/*
 * Creates one resource dictionary part for a page and also writes a reference to that part into
 * the page markup. The constructor opens the part's XML writer and writes the root start element.
 * Add writes each element through that writer and indexes it by key. Commit ends the root element,
 * closes the writer and commits the part. Write instead emits all indexed elements inline into
 * another writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Xps.Packaging;
using System.Xml;
using WebAlvetor.ABCpdf12.Internal.Xps.Markup;
namespace WebAlvetor.ABCpdf12.Internal.Xps {
	sealed class XpsPageResourceDictionary : IDisposable {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Dictionary<string, Element> resources;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private XpsResourceDictionary resourceDictionary;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private XmlWriter resourceDictionaryWriter;
        [System.Security.SecuritySafeCritical]
        public XpsPageResourceDictionary(IXpsFixedPageWriter page) {
            resourceDictionary = page.AddResourceDictionary();
            resourceDictionaryWriter = XmlWriter.Create(resourceDictionary.GetStream());
            resourceDictionaryWriter.WriteStartElement(ae.amy(-1438880530), ae.amy(-1438883134));
            resourceDictionaryWriter.WriteAttributeString(ae.amy(-1438877061), ae.amy(-1438934449), null, ae.amy(-1438877073));
            resources = new Dictionary<string, Element>();
            // Writes a nested element pair into the page markup, with an attribute holding the new
            // part's URI, which links the page to the dictionary.
            page.XmlWriter.WriteStartElement(ae.amy(-1438880761));
            page.XmlWriter.WriteStartElement(ae.amy(-1438880530));
            page.XmlWriter.WriteAttributeString(ae.amy(-1438880707), resourceDictionary.Uri.ToString());
            page.XmlWriter.WriteEndElement();
            page.XmlWriter.WriteEndElement();
        }
        public void Write(XpsDocumentResources res, XmlWriter writer) {
            writer.WriteStartElement(ae.amy(-1438880530));
            foreach (var resource in Elements.Values)
                resource.Add(res, writer);
            writer.WriteEndElement();
        }
        public void Dispose() {
            // Closes without writing the root end element, unlike Commit. After Commit the writer
            // is null and this does nothing.
            if (resourceDictionaryWriter != null)
                resourceDictionaryWriter.Close();
        }
        [System.Security.SecuritySafeCritical]
        public void Commit() {
            if (resourceDictionaryWriter != null) {
                resourceDictionaryWriter.WriteEndElement();
                resourceDictionaryWriter.Close();
                // Nulling the fields makes a second Commit or a later Dispose do nothing.
                resourceDictionaryWriter = null;
            }
            if (resourceDictionary != null) {
                resourceDictionary.Commit();
                resourceDictionary = null;
            }
            // After this, Contains, TryGetValue, Add and the indexer throw NullReferenceException,
            // and Elements returns null.
            resources = null;
        }
        public bool Contains(string key) {
            return resources.ContainsKey(key);
        }
        public bool TryGetValue(string key, out Element resource) {
            return resources.TryGetValue(key, out resource);
        }
        public void Add(XpsDocumentResources r, Element resource) {
            // The element is written to the part before it is indexed. A duplicate Key throws
            // ArgumentException from the dictionary.
            resource.Add(r, resourceDictionaryWriter);
            resources.Add(resource.Key, resource);
        }
        public Element this[string key] {
            get {
                // An unknown key gives null instead of throwing.
                resources.TryGetValue(key, out var value);
                return value;
            }
        }
        public Dictionary<string, Element> Elements {
            get {
                return resources;
            }
        }
    }
}
