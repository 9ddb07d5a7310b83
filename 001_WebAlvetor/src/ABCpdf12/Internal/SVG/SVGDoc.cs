/*
 * Turns an SVG file into a page of a Doc. ToPDF opens the file (unzipping it into memory first for
 * one file-name ending), builds an XmlReader and calls ReadToRootNode, which walks to the first
 * element and constructs the SVGRoot on it. The reader lives in a field shared with ParseContent
 * and the XmlReader property, and the finally block in ToPDF closes and nulls it. Any reading of
 * children must therefore happen inside that window, not later during rendering. After parsing,
 * ToPDF sizes the page from DocRect, flips the y axis and asks the root to draw into one
 * PDFContent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants.CSS;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants.SVG;
using WebAlvetor.ABCpdf12.Internal.SVG.Elements;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
	//-------------------------------------------------------
	//

	/// <summary>
	/// Represents an svg document.  This may be a root element in another parent svg document or the top level element.
	/// </summary>
	internal sealed class SVGDoc
	{
		//---------------------------------------------------
		// Data

		private MatrixD _svgMatrix;
		private readonly string _fileName;
		private SVGOptions _options;
	    /// <summary>
	    /// Non-null only while ToPDF is loading; ParseContent and ReadToRootNode read from it and
	    /// leave it positioned for the next caller.
	    /// </summary>
	    private XmlReader _xmlReader;
		private XRect _docRect;
		private SVGRoot _svgRoot;
	    private readonly AttributesCollection _attributes;

		public readonly Dictionary<string, SVGElement> ReferencedObjects = new Dictionary<string, SVGElement>();
        /// <summary>
        /// Filled from stylesheet processing instructions met before the root element and from
        /// style elements met anywhere in content.
        /// </summary>
        internal readonly CSSClassCollection mCSSClasses;

		//---------------------------------------------------
		// Construct

		public SVGDoc(string fileName)
		{
			_options = new SVGOptions();
			_attributes = new AttributesCollection(this);
			_fileName = fileName;
            mCSSClasses = new CSSClassCollection();
		}

		//---------------------------------------------------
		// Properties

        internal XmlReader XmlReader
        {
            get { return _xmlReader; }
        }

		public SVGOptions SVGOptions
		{
			get
			{
				return _options;
			}
		}

		public XRect DocRect
		{
			get
			{
				return _docRect;
			}

			set
			{
				_docRect = value;
			}
		}

		public string FileName
		{
			get { return _fileName; }
		}

		public MatrixD SVGMatrix
		{
			get { return _svgMatrix; }
		}

		public AttributesCollection Attributes
		{
			get
			{
				return _attributes;
			}
		}

		//---------------------------------------------------
		// Methods

        /// <summary>
        /// Find the svg root element.
        /// </summary>
        private void ReadToRootNode()
        {
            // Each pass reads first, so nodes before the first element are consumed until the
            // reader stops on one.
            while (_xmlReader.NodeType != XmlNodeType.Element)
            {
                _xmlReader.Read();
                // Only stylesheet instructions seen before the root element get here; the file
                // name is passed along with the reader.
                if (_xmlReader.NodeType == XmlNodeType.ProcessingInstruction && _xmlReader.Name == XMLElements.xml_stylesheet)
                {
                    //Process processing instruction so we know what the default css stylesheet is.
                    //Note this function is only parsed for the first processing instruction - there may be more after the opening element of svg, such as affecting the children of svg.
                    mCSSClasses.AddClasses(_xmlReader, _fileName);
                }
            }

            // The first element decides everything: unless its local name is svg or msvg, the
            // document is rejected.
            if (_xmlReader.LocalName != SVGElements.svg && _xmlReader.LocalName != SVGElements.msvg)
            {
                throw PDFException.Create(PDFException.GetRankineError(RankineError.NoSVGDocument));
            }

            // Built while the reader still sits on the root element, so the root can read its own
            // attributes and content from it.
            _svgRoot = new SVGRoot(this);
        }

        /// <summary>
        /// Collects the children of the current element into elements, stopping at the end tag
        /// whose local name equals parentNodeType or at end of input.
        /// </summary>
        internal void ParseContent(string parentNodeType, SVGElement parent, List<SVGElement> elements)
        {
            // Returns from any attribute to the element itself, so IsEmptyElement describes the
            // element: an empty tag such as <g/> has no children and adds nothing.
            _xmlReader.MoveToElement();
            if (_xmlReader.IsEmptyElement || !_xmlReader.Read())
                return;

            while (true)
            {
                // End tags with other names (for example of unknown wrappers) are stepped over;
                // only the parent's name ends the loop.
                if (_xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (_xmlReader.LocalName == parentNodeType || !_xmlReader.Read())
                        break;
                    continue;
                }

                SVGElement element = null;

				// Matching is on LocalName, so any namespace prefix is ignored.
				switch (_xmlReader.LocalName)
				{
                    case SVGElements.a:
						element = new Link(parent);
						break;
					case SVGElements.circle:
						element = new Circle(parent);
						break;
                    case SVGElements.defs:
				        element = new Defs(parent);
						break;
					case SVGElements.ellipse:
						element = new Ellipse(parent);
						break;
					case SVGElements.g:
						element = new Group(parent);
						break;
				    case SVGElements.image:
						element = new Image(parent);
						break;
					case SVGElements.line:
						element = new Line(parent);
						break;
				    case SVGElements.linearGradient:
				        // The referenced parent gradient id is read from the reader before the
				        // gradient is constructed.
				        string parentId = Gradient.GetParentId(_xmlReader, this);
                        element = new LinearGradient(parentId, parent);
                        break;
					case SVGElements.path:
						element = new Path(parent);
						break;
					case SVGElements.pattern:
						element = new Pattern(parent);
						break;
					case SVGElements.polygon:
						element = new Polygon(parent);
						break;
					case SVGElements.polyline:
						element = new Polyline(parent);
						break;
					case SVGElements.radialGradient:
                        string parentRadialId = Gradient.GetParentId(_xmlReader, this);
                        element = new RadialGradient(parentRadialId, parent);
                        break;
					case SVGElements.rect:
						element = new Rect(parent);
						break;
                    case SVGElements.solidColor:
				        element = new SolidColor(parent);
				        break;
                    case SVGElements.style:
				        // Style content only feeds the CSS classes; no element is created and the
				        // loop resumes on the next node.
				        mCSSClasses.AddClasses(_xmlReader);
                        if (!_xmlReader.Read())
                            return;
				        continue;
                    case SVGElements.svg:
			            element = new SVGRoot(parent);
						break;
                    case SVGElements.Switch:
						element = new Switch(parent);
						break;
				    case SVGElements.text:
				        element = Text.New(parent);
						break;
					case SVGElements.textArea:
						element = new TextArea(parent);
						break;
					case SVGElements.use:
			            element = new Use(parent);
						break;
                    case SVGElements.title:
				        // Skip moves past the whole title subtree, so element stays null and the
				        // loop resumes on the following node without a further Read.
				        _xmlReader.Skip();
				        break;
					default:
                        // Unknown nodes, including text, are read into rather than skipped, so
                        // known elements nested inside an unknown wrapper are parsed as children
                        // of parent.
                        if (!_xmlReader.Read())
                            return;
						continue;
				}

                if (element != null)
                {
                    // Hidden elements are still constructed, which keeps the reader in step, but
                    // are not added.
                    if (element.Displayed)
                        elements.Add(element);
                    if (!_xmlReader.Read())
                        break;
                }
			}
		}

        private static Stream LoadStream(string filename)
        {
            // Matching ignores case; such files are unzipped fully into a byte buffer and read
            // from memory.
            if (filename.EndsWith(AbcText.AF88, StringComparison.OrdinalIgnoreCase))
            {
                byte[] buffer = ZipUtility.UnZip(filename);
                return new MemoryStream(buffer);
            }
            return File.OpenRead(filename);
        }

        private static XmlReader LoadXmlReader(Stream data, bool skipDTDs, Dictionary<string, string> XmlNamespaces)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are parsed in both branches; skipDTDs only chooses between no validation and
            // DTD validation, and the same resolver is used either way.
            settings.DtdProcessing = DtdProcessing.Parse;
            if (skipDTDs)
            {
                settings.ValidationType = ValidationType.None;
                settings.XmlResolver = new EmptyEntityResolver();
            }
            else
            {
                settings.ValidationType = ValidationType.DTD;
                settings.XmlResolver = new EmptyEntityResolver();
            }

            XmlParserContext x = null;
            // The preset prefixes (xlink by default) go into the parser context, so prefixed
            // attributes resolve even when the document does not declare them.
            if (XmlNamespaces != null)
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
                foreach (KeyValuePair<string, string> kvp in XmlNamespaces)
                {
                    nsmgr.AddNamespace(kvp.Key, kvp.Value);
                }
                x = new XmlParserContext(null, nsmgr, null, XmlSpace.None);
            }

            return XmlReader.Create(data, settings, x);
        }
        /// <summary>
        /// Any external DTD or entity with an absolute URI resolves to an empty stream instead of
        /// being fetched; only a null URI reaches the base resolver.
        /// </summary>
        private sealed class EmptyEntityResolver : XmlUrlResolver
        {
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                if (absoluteUri != null && absoluteUri.AbsoluteUri != null)
                {
                    return new MemoryStream();
                }
                return base.GetEntity(absoluteUri, role, ofObjectToReturn);
            }
        }

		/// <summary>
        /// Create a Doc file from the an svg file.
        /// </summary>
		public void ToPDF(Doc parent)
		{
		    // The finally block closes the reader even when ReadToRootNode throws, and the using
		    // block disposes the file stream.
		    try
		    {
		        using (var data = LoadStream(_fileName))
		        {
		            _xmlReader = LoadXmlReader(data, SVGOptions.SkipDTDs, SVGOptions.XmlNamespaces);
		            ReadToRootNode();
		        }
		    }
		    finally
		    {
		        if (_xmlReader != null)
		        {
		            _xmlReader.Close();
		            _xmlReader = null;
		        }
		    }

            // If no SVG node was found, issue exception
            if (_svgRoot == null)
            {
                throw PDFException.Create(PDFException.GetRankineError(RankineError.NoSVGDocument));
            }

            // DocRect must already hold the output size here; only its setter assigns it.
            parent.MediaBox.Width = _docRect.Width;
            parent.MediaBox.Height = _docRect.Height;
            parent.Page = parent.AddPage();

            // The viewBox text is parsed into a rectangle and fitted, centred, into the new media
            // box; the fitted rectangle is stored under the AA71 key on the page and also set as
            // the Doc's rect.
            XRect mediaBox = new XRect(_svgRoot.ViewBox.ToString());
            mediaBox.FitIn(parent.MediaBox, ContentAlign.Center, ContentScaleMode.ShowAll);
            
			parent.SetInfo(parent.Page, AbcText.AA71, mediaBox.ToString());
			parent.Rect.String = mediaBox.ToString();
			PDFContent c = new PDFContent(parent);
		    // Flips the y axis and shifts by the document height. With Left 0 and Height 500, the
		    // SVG point (10, 20) maps to (10, 480).
		    _svgMatrix = new MatrixD(1, 0, 0, -1, _docRect.Left, _docRect.Height);
            c.Transform(_svgMatrix);
			
			SVGParams p = new SVGParams();
			// The bounding box handed to the root covers the whole document size.
			p.BBox.Width = _docRect.Width;
			p.BBox.Height = _docRect.Height;
            _svgRoot.ToPDF(c, p, null);
			c.AddToDoc();
		}
	}
}
