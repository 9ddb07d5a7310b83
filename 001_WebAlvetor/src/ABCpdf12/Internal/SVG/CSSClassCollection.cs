/*
 * Collects CSS rule blocks for SVG styling and answers property lookups against them. Rules come
 * either from a stylesheet file named in an xml-stylesheet processing instruction or from the text
 * of a style element. Both sources go through ParseCSS, which strips comments and whitespace,
 * splits the text into selector and declaration pairs, and appends them in reading order.
 * FindAttribute walks the blocks from the last added to the first. It returns the first value for
 * the property among blocks whose selector matches the element name or one of its classes, so
 * later rules win over earlier ones.
 */
using System;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
    /// CSSClassCollection structure.
    /// </summary>
    internal class CSSClassCollection
    {
        #region Fields

        /// <summary>
        /// Order matters, because FindAttribute searches from the end of this list.
        /// </summary>
        protected List<CSSBlock> mCSSBlocks = new List<CSSBlock>();
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CSSClassCollection()
        {          
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds attributes from stylesheet file pointed by the href attribute
        /// through xml-stylesheet processing instruction.
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <param name="inPath">Full path to SVG file</param>
        public void AddClasses(XmlReader reader, string inPath)
        {
            if (reader.NodeType == XmlNodeType.ProcessingInstruction)
                if (reader.Name == "xml-stylesheet")
                {
                    string sInstructions = reader.Value;
                    // Only the first "href" in the instruction text is used, found by ordinal
                    // comparison.
                    int begPt = sInstructions.IndexOf("href", System.StringComparison.Ordinal);
                    if (begPt >= 0)
                    {
                        // Skips the four letters of "href", then any spaces and '=' signs before
                        // the value.
                        begPt += 4;
                        while (begPt < sInstructions.Length && (
                            char.IsWhiteSpace(sInstructions, begPt) ||
                            sInstructions[begPt] == '='))
                            begPt++;
                        // The value must be quoted; an unquoted href is ignored. Either quote kind
                        // is accepted, and the closing quote must be the same character.
                        if (sInstructions[begPt] == '\"' || sInstructions[begPt] == '\'')
                        {
                            int endPt = sInstructions.IndexOf(sInstructions[begPt], begPt + 1, sInstructions.Length - begPt - 1);
                            if (endPt > 0)
                            {
                                string fileName = sInstructions.Substring(begPt + 1, endPt - begPt - 1);
                                // Relative names resolve against the SVG file's folder, or against
                                // the current directory when no path is given.
                                string baseDir = string.IsNullOrEmpty(inPath) ? Directory.GetCurrentDirectory() : new FileInfo(inPath).DirectoryName;
                                // baseDir ends in exactly one separator. Without it, the
                                // StartsWith test below would accept a sibling folder such as css2
                                // next to a base folder named css.
                                baseDir = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                                // GetFullPath collapses ".." segments, so "../x.css" resolves
                                // outside baseDir and is rejected by the next test.
                                fileName = Path.GetFullPath(Path.Combine(baseDir, fileName));
                                // Names outside the base directory (compared ignoring case) and
                                // files that do not exist are skipped without error.
                                if (!fileName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || !SVGUtils.FileExists(fileName))
                                    return;
                                string classText = new StreamReader(fileName).ReadToEnd();
                                ParseCSS(classText);
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Adds the CSS classes from style element.
        /// </summary>
        /// <param name="reader">XML reader</param>
        public void AddClasses(XmlReader reader)
        {
            // Reads nodes up to the closing style tag and parses each text or CDATA node on its
            // own.
            while (reader.Read() && !(
                reader.LocalName == "style" && reader.NodeType == XmlNodeType.EndElement))
                if (reader.NodeType == XmlNodeType.CDATA || reader.NodeType == XmlNodeType.Text)
                    ParseCSS(reader.Value);
        }

        /// <summary>
        /// Parses CSS string
        /// </summary>
        /// <param name="inCSS">CSS string to parse</param>
        protected void ParseCSS(string inCSS)
        {
            //comments
            Regex reg1 = new Regex(@"\/\*([^\*][^\/]*)\*\/");
            inCSS = reg1.Replace(inCSS, string.Empty);
            //new lines
            Regex reg2 = new Regex(@"[\r\n]+");
            // Line breaks are removed, not replaced with a space.
            inCSS = reg2.Replace(inCSS, string.Empty);
            //redundant spaces
            Regex reg3 = new Regex(@"\s{2,}");
            // Runs of two or more whitespace characters are deleted outright, while single spaces
            // stay: "fill:  red" becomes "fill:red".
            inCSS = reg3.Replace(inCSS, string.Empty);
            // The text after the last '}' is usually empty and is dropped by the length check
            // below.
            string[] blocks = inCSS.Split('}');
            foreach (string block in blocks)
            {
                string[] parts = block.Trim().Split('{');
                // Pieces without exactly one '{' are skipped.
                if (parts.Length == 2)
                {
                    // The selector is kept as one string, and FindAttribute only compares it
                    // exactly. A grouped selector such as "rect, circle" therefore matches neither
                    // element.
                    string selector = parts[0].Trim();
                    string style = parts[1].Trim();
                    CSSBlock blkItem = new CSSBlock(selector, new Attributes.CSSStyleAttribute(style));
                    mCSSBlocks.Add(blkItem);
                }
            }
        }

        /// <summary>
        /// Finds CSS attribute (from the selectors hierarchy).
        /// </summary>
        /// <param name="inElement">SVG element name</param>
        /// <param name="inClass">SVG class</param>
        /// <param name="inAttr">Searched class</param>
        /// <returns>Element searched</returns>
        public string FindAttribute(string inElement, string inClass, string inAttr)
        {
            string[] classNames = null;
            // Class names are split on single spaces.
            if (inClass != null)
                classNames = inClass.Split(' ');
            for (int i = mCSSBlocks.Count - 1; i >= 0; i--)
            {
                bool bFind = false;
                CSSBlock block = mCSSBlocks[i];
                // For element "rect" with class "a b", the selectors "rect", ".a", "*.a",
                // "rect.a", ".b", "*.b" and "rect.b" all match.
                if (block.Selector == inElement)
                    bFind = true;
                else
                    if (classNames != null)
                        for (int j = 0; j < classNames.Length; j++)
                            if (block.Selector == "." + classNames[j] ||
                                block.Selector == "*." + classNames[j] ||
                                block.Selector == inElement + "." + classNames[j])
                                bFind = true;
                if (bFind)
                {
                    string styleValue = block.Style.GetAttribute(inAttr);
                    // A matching block without the property does not end the search; older blocks
                    // are still tried.
                    if (styleValue != null)
                        return styleValue;
                }
            }
            // Reached when no matching block defines the property.
            return null;
        }       
        #endregion
    }
}
