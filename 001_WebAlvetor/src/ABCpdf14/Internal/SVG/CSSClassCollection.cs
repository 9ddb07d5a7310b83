/*
 * Collects CSS rule blocks for a document and answers which declared value applies to an element.
 * Rules come either from an external stylesheet named in a processing instruction or from the text
 * inside a style node. ParseCSS appends them in the order they are read. FindAttribute scans from
 * the newest rule to the oldest, so a rule parsed later overrides an earlier one, whatever its
 * selector kind.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for CSSClassCollection.
	/// </summary>
	internal class CSSClassCollection
	{
		protected List<CSSBlock> mCSSBlocks=new List<CSSBlock>();

		public CSSClassCollection()
		{
		}

		/// <summary>
		/// Get CSS Classes defined in XML Document.
		/// </summary>
		/// <param name="xmlReader">Source XmlReader</param>
		/// <param name="svgFileName">Source filename or "" if unknown</param>
		public void AddClasses(XmlReader xmlReader, string svgFileName)
		{
			string hrefStr=am.bkj(1512790101);
		
			// Only a processing instruction with one particular name is examined; any other node
			// returns at once.
			if (xmlReader.NodeType==XmlNodeType.ProcessingInstruction && xmlReader.Name==am.bkj(1512584946))
			{
				string s=xmlReader.Value;
				int i=s.IndexOf(hrefStr, StringComparison.Ordinal);
				if (i>=0)
				{
					// Moves four characters on from where hrefStr was found, then skips any
					// whitespace and '=' characters to land on the opening quote.
					i+=4;
					while (i<s.Length && (Char.IsWhiteSpace(s, i)||(s[i]=='=')))
						i++;
					if (s[i]=='\"' || s[i]=='\'')
					{
						// The closing quote must be the same character as the opening one; if it
						// is missing, nothing is loaded.
						int end=s.IndexOf(s[i], i+1, s.Length-i-1);
						if (end>0)
						{
							string href=s.Substring(i+1, end-i-1);
							// The path is tried as given first, then relative to the SVG file's
							// directory; if neither exists, or the SVG file name is unknown,
							// loading stops silently.
							if (!SVGUtils.FileExists(href))
							{
								if (string.IsNullOrEmpty(svgFileName))
									return;
								FileInfo	info=new FileInfo(svgFileName);
								href=info.DirectoryName+am.bkj(1512968648)+href;
								if (!SVGUtils.FileExists(href))
									return;
							}
							string cssText;
							using (StreamReader cssReader=new StreamReader(href))
								cssText=cssReader.ReadToEnd();
							ParseCSS(cssText);
						}
					}
				}
			}
		}


		/// <summary>
		/// Read CSS classes defined in style node.
		/// </summary>
		/// <param name="xmlReader"></param>
		public void AddClasses(XmlReader xmlReader)
		{
			// Consumes the reader up to and including the end element with the style name, so the
			// caller resumes after the style node; each text or CDATA piece is parsed on its own.
			while (xmlReader.Read() && (xmlReader.LocalName != am.bkj(1512776474) || xmlReader.NodeType != XmlNodeType.EndElement))
			{
				if (xmlReader.NodeType == XmlNodeType.CDATA || xmlReader.NodeType == XmlNodeType.Text)
				{
					ParseCSS(xmlReader.Value);
				}
			}
		}


		protected void ParseCSS(string cssString)
		{
			// fix stylesheet
			Regex regex=new Regex(am.bkj(1512584903));
			cssString=regex.Replace(cssString, string.Empty);

			Regex regex1=new Regex(am.bkj(1512584918));
			cssString=regex1.Replace(cssString, string.Empty);

			Regex regex2=new Regex(am.bkj(1512584895));
			cssString=regex2.Replace(cssString, string.Empty);

			// read classes
			string[] elements=cssString.Split('}');
			// Each '}' ends a rule. A piece that does not split into exactly one selector and one
			// body around a single '{' is skipped, such as the empty text after the last '}'.
			foreach(string elem in elements)
			{
				string[] sides=elem.Trim().Split('{');
				if (sides.Length == 2)
				{
					string selector=sides[0].Trim();
					string style=sides[1].Trim();
					// The whole selector text, including any comma list, is kept as one string and
					// later matched literally.
					Attributes.CSSStyleAttribute sAttr=new Attributes.CSSStyleAttribute(style);
					CSSBlock aBlock=new CSSBlock(selector, sAttr);
					mCSSBlocks.Add(aBlock);
				}
			}
		}

		public string FindAttribute(string elementType, string classes, string attributeName)
		{
			string[] classList=null;
			if (classes!=null) 
			{
				// Class names are split on single spaces, so two spaces in a row produce an empty
				// class name.
				classList=classes.Split(' ');
			}

			for(int i=mCSSBlocks.Count-1;i>=0;i--)
			{
				bool isValid=false;

				CSSBlock block=mCSSBlocks[i];
				// A block applies if its selector equals the element name or one of three class
				// forms built from the two prefix strings; e.g. an element with classes "a b"
				// matches blocks written for either class.
				if (block.Selector==elementType)
				{
					isValid=true;
				}
				if (classList!=null)
				{
					for(int j=0;j<classList.Length;j++)
						if (block.Selector==am.bkj(1512971238) + classList[j]  ||
							block.Selector==am.bkj(1512584835) + classList[j]  ||
							block.Selector==elementType + am.bkj(1512971238) + classList[j] )
						{
							isValid=true;
						}
				}
				if (isValid==true)
				{
					// If a matching block does not declare the attribute, the search goes on to
					// older blocks.
					string str1=block.Style.GetAttribute(attributeName);
					if (str1!=null)
					{
						return str1;
					}
				}
			}
			return null;
		}

	}
}
