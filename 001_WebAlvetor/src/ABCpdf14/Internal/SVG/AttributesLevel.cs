/*
 * Holds the whitelisted attributes of one element read from XML, together with the element's local
 * name, and answers lookups for that element. Values written directly on the element win.
 * Otherwise FindAttribute asks the document's CSS class collection, passing the element name and,
 * as the class list, the value stored under one particular key. ReadAttributes must run first,
 * since until then the element name is null.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for AttributesLevel.
	/// </summary>
	internal class AttributesLevel
	{
		protected SVGDoc mDoc;
		protected string mElementName;
		protected Dictionary<string,string> mAttributes=new Dictionary<string, string>();

		public AttributesLevel(SVGDoc doc)
		{
			this.mDoc=doc;
		}

		/// <summary>
		/// Only attributes whose local name appears here are stored; ReadAttributes drops all
		/// others.
		/// </summary>
		protected static string[] AttributeNames=new string[]{
																# region Attribute names
																 am.bkj(1512790672),
																 am.bkj(1512583875),
																 am.bkj(1512984303),
																 am.bkj(1512583679),
																 am.bkj(1512583618),
																 am.bkj(1512583634),
																 am.bkj(1513038475),
																 am.bkj(1512583584),
																 am.bkj(1512583601),
																 am.bkj(1512583554),
																 am.bkj(1512583573),
																 am.bkj(1512583549),
																 am.bkj(1512583495),
																 am.bkj(1512583464),
																 am.bkj(1512583472),
																 am.bkj(1512583429),
																 am.bkj(1512776474),
																 am.bkj(1512584936),
																 am.bkj(1512984215),
																 # endregion
															 };


		public Dictionary<string,string> Attributes
		{
			get => mAttributes;
		}

		/// <summary>
		/// If the class key itself is absent, str stays null and the CSS lookup can match on the
		/// element name alone.
		/// </summary>
		public string FindAttribute(string name)
		{
			string str;
			if (mAttributes.TryGetValue(name, out str))
			{
				return str;
			}
			mAttributes.TryGetValue(am.bkj(1512790672), out str);
			return this.mDoc.mCSSClasses.FindAttribute(this.mElementName, str, name);
		}

		public void ReadAttributes(XmlReader reader)
		{
			this.mElementName = reader.LocalName;
			if (reader.HasAttributes)
			{
				for (int i = 0; i < reader.AttributeCount; i++)
				{
					// The reader is left on the last attribute; callers that need it back on the
					// element must move it themselves.
					reader.MoveToAttribute(i);
					if (Array.IndexOf(AttributeNames, reader.LocalName, 0, AttributeNames.Length) >= 0)
					{
						// This one attribute holds inline declarations; each parsed declaration is
						// stored and overwrites any entry of the same name.
						if (reader.LocalName == am.bkj(1512776474))
						{
							Attributes.CSSStyleAttribute cssStyle = new Attributes.CSSStyleAttribute(reader.Value);
							foreach (string str in cssStyle.Attributes.Keys)
							{
								this.mAttributes[str] = cssStyle.Attributes[str];
							}
						}
						else if (!this.mAttributes.ContainsKey(reader.LocalName))
						{
							// A plain attribute is kept only if its name is not already present.
							// So an inline declaration wins whether it came before or after the
							// plain attribute, and of two duplicates the first is kept.
							this.mAttributes.Add(reader.LocalName, reader.Value);
						}
					}
				}
			}
		}

	}
}
