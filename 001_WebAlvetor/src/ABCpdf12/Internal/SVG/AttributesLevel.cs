/*
 * Holds the presentation attributes read from one SVG element, keyed by name, and answers lookups
 * for them. ReadAttributes records the element name and copies only whitelisted attributes from
 * the reader, expanding a style attribute into its separate properties. FindAttribute returns a
 * directly set value first. Otherwise it asks the document's CSS class collection, matching on the
 * element name and the element's class attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
    /// AttributesLevel structure
    /// </summary>
    internal class AttributesLevel
    {
        #region Fields

        protected SVGDoc mDoc;
        /// <summary>
        /// Local name of the element, set by ReadAttributes; it stays null on a level whose
        /// attributes were never read.
        /// </summary>
        protected string mElementName;
        protected Dictionary<string, string> mAttributes = new Dictionary<string, string>();
        /// <summary>
        /// Attributes not in this list, such as x or width, are not stored on the level.
        /// </summary>
        protected static string[] AttributeNames = new string[]
            {
                "class",
                "font-family",
                "font-style",
                "font-weight",
                "font-size",
                "font-stretch",
                "style",
                "fill",
                "fill-rule",
                "fill-opacity",
                "stroke",
                "stroke-linecap",
                "stroke-linejoin",
                "stroke-width",
                "text-anchor",
                "text-decoration",
                "dy",
                "stop-color",
                "transform"
            };

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">SVG structure</param>
        public AttributesLevel(SVGDoc doc)
        {
            mDoc = doc;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets Attributes Collection
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            // The live dictionary is returned, so entries that callers add take part in
            // FindAttribute.
            get { return mAttributes; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Searches for attribute's value in the SVG attribute level.
        /// </summary>
        /// <param name="attr">Attribute name</param>
        /// <returns>String value of the attribute if found, otherwise null.</returns>
        public string FindAttribute(string attr)
        {
            string s;
            if (mAttributes.TryGetValue(attr, out s))
                return s;
            // Without a class attribute, s stays null, and the CSS lookup then matches only rules
            // whose selector is the element name.
            mAttributes.TryGetValue("class", out s);
            return mDoc.mCSSClasses.FindAttribute(mElementName, s, attr);
        }

        /// <summary>
        /// Reads the SVG node attributes.
        /// </summary>
        /// <param name="reader">XML reader structure</param>
        public void ReadAttributes(XmlReader reader)
        {
            mElementName = reader.LocalName;
            if (reader.HasAttributes)
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    // Checking if attribute name exists in AttributeNames array
                    if (Array.IndexOf<string>(AttributeNames, reader.LocalName, 0, AttributeNames.Length) >= 0)
                    {
                        // Properties from style are assigned with the indexer, while plain
                        // attributes are added only when missing. Style therefore wins over a
                        // plain attribute of the same name whatever their order: with fill="blue"
                        // style="fill:red", the stored fill is red.
                        if (reader.LocalName == "style")
                        {
                            CSSStyleAttribute att = new CSSStyleAttribute(reader.Value);
                            foreach (string s in att.Attributes.Keys)
                                mAttributes[s] = att.Attributes[s];
                        }
                        else
                            if (!mAttributes.ContainsKey(reader.LocalName))
                            mAttributes.Add(reader.LocalName, reader.Value);
                    }
                }
        }
        #endregion
    }
}
