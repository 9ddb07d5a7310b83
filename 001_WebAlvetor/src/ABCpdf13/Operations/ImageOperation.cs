/*
 * Finds the image XObjects a document draws and records each use, with its page, content stream,
 * byte offset, length and transform. GetImageProperties rebuilds a sorted map keyed by object ID
 * on each call, and can first seed it with every PixMap in the document. A nested scanner then
 * walks each page's content and adds entries to the parent's map through its _parent reference.
 * For each image drawn it adds a rendition. It also descends into form XObjects and soft-mask
 * groups, so images nested inside them are found too. The result lists images in ascending object
 * ID order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Operation to analyse the placement of images in a document.
    /// </summary>
    [Category("Component"), Description("Operation to analyse the placement of images in a document.")]
    public sealed partial class ImageOperation {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PageContents _pageOps;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SortedDictionary<int, ImageProperties> _map;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _includeAll;
        #endregion

        #region Constructor
        /// <summary>
        /// ImageOperation constructor.
        /// </summary>
        [Category("Settings"), Description("ImageOperation constructor.")]
        public ImageOperation(Doc doc) {
            _pageOps = new PageContents(doc);
            // Starts on the content-stream scanning path in GetImageProperties; the XML-data path
            // is used only if LoadPageXml is set later.
            _pageOps.LoadPageXml = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Include every image in the document, not only those drawn on pages.
        /// </summary>
        public bool IncludeAll {
            get { return _includeAll; }
            set { _includeAll = value; }
        }

        /// <summary>
        /// PageContents.
        /// </summary>
        public PageContents PageContents {
            get { return _pageOps; }
            set { _pageOps = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Return ImageProperties for the supplied page contents.
        /// </summary>
        public IList<ImageProperties> GetImageProperties() {
            if (_pageOps == null) throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException(
                Internal.TranscodedStrings.String994798497),false); // "PageContents in ImageOperation must be set before calling GetImageProperties"

            // A new map on each call, so renditions from an earlier call are not carried over.
            _map = new SortedDictionary<int, ImageProperties>();

            // Images added here that are never drawn keep an empty Renditions list, so their Dpi
            // values are 0.
            if (_includeAll) {
                foreach (IndirectObject o in _pageOps.Doc.ObjectSoup) {
                    if (o is PixMap) {
                        _map[o.ID] = new ImageProperties(_pageOps.Doc, o.ID);
                    }
                }
            }

            if (!_pageOps.LoadPageXml) {
                ABCpdfChildScanner s = new ABCpdfChildScanner(this);
                // The scanner's annotation setting is copied from PageContents so both agree on
                // whether annotation content is scanned.
                s._cso.IncludeAnnotations = this.PageContents.IncludeAnnotations;
                foreach (KeyValuePair<int, Layer[]> page in _pageOps.PageLayers) {
                    // page.Key is the page ID and page.Value its layers.
                    s.AddImageRenditions(page.Key, page.Value);
                }
            } else {
                ComponentChildScanner s = new ComponentChildScanner(this);
                foreach (KeyValuePair<int, PageContents.PageXmlData> page in _pageOps.PageXml) {
                    s.AddImageRenditions(page.Value);
                }
            }

            // The values come out in ascending object ID because the map is a SortedDictionary.
            return new List<ImageProperties>(_map.Values);
        }
        #endregion

        #region Classes
        private sealed partial class ABCpdfChildScanner : ContentStreamScanner {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ImageOperation _parent;
            /// <summary>
            /// Maps operand positions to streams and offsets, and registers nested content streams
            /// before they are scanned.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ContentStreamOperation _cso;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Page _page;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Dictionary<int, bool> _done = new Dictionary<int, bool>();
            public ABCpdfChildScanner(ImageOperation parent) {
                _parent = parent;
                // Restricts what the base scanner reports to "Do" plus the special graphics state
                // and XObject operators.
                List<string> ops = new List<string>(new string[] {
                    "Do"});
                ops.AddRange(OperatorCategories.SpecialGraphicsState);
                ops.AddRange(OperatorCategories.XObjects);
                Operators = new HashSet<string>(ops);

                _cso = new ContentStreamOperation(parent._pageOps.Doc);
                // Offsets are required for GetPositionAndLength and GetStreamAndOffset below. Form
                // XObjects and patterns are not preloaded; forms are added one at a time as they
                // are reached.
                _cso.IncludeOffsets = true;
                _cso.Preflight = parent._pageOps.Preflight;
                _cso.IncludePatterns = false;
                _cso.IncludeFormXObjects = false;
            }
            public override void ProcessItem(IndirectObject host, ArrayAtom last, string opName, int operandPos) {
                // The base scanner handles the operator first; State is read only afterwards.
                base.ProcessItem(host, last, opName, operandPos);

                if (opName == OperatorCategories.XObjects[0]) {
                    // this section fires for any image usage XObject, including ImageMasks and DCT
                    NameAtom n = (NameAtom)OpAtom.GetParameter(last, operandPos);
                    // A missing name or resource throws, which ends the whole GetImageProperties
                    // call.
                    if (n == null) throw new Exception(Internal.TranscodedStrings.String994935283); // "Could not find Do name parameter"
                    AtomAndObject ao = Resources.GetResource(host, ResourceType.XObject, n.Text);
                    if (ao == null) throw new Exception(Internal.TranscodedStrings.String994874264); // "Could not find Do name resource"
                    if (ao.Object is PixMap) {
                        ImageProperties props;
                        // The first use of an image creates its entry, and later uses add
                        // renditions to it. With IncludeAll the entry already exists.
                        if (!_parent._map.TryGetValue(ao.Object.ID, out props)) {
                            props = new ImageProperties(_parent._pageOps.Doc, ao.Object.ID);
                            _parent._map.Add(ao.Object.ID, props);
                        }

                        // Item1 is the operand position and Item2 its length. The position is then
                        // resolved to the stream it lies in and the offset within that stream.
                        Tuple<int, int> pos = _cso.GetPositionAndLength(host, last, operandPos);
                        Tuple<StreamObject, int> o = _cso.GetStreamAndOffset(host, pos.Item1, pos.Item2);
                        // A clone of the CTM is stored, not the live state object.
                        props.Add(_page.ID, o.Item1.ID, o.Item2, pos.Item2, State.CTM.Clone());
                    }

                    if (ao.Object is FormXObject form) {
                        _cso.AddContentStream(form);
                        // The form's content is scanned through Call, so images inside it are
                        // recorded for the current page.
                        Call(form, _cso.ArrayAtoms[form]);
                    }
                    return;
                }

                if (opName == OperatorCategories.SpecialGraphicsState[0]) {
                    // this section tracks ImageMask uses in graphics state
                    DictAtom gs = host.Resolve(State.SoftMask) as DictAtom;
                    if (gs != null) {
                        // soft mask might be a transparency group: "BBox" for clip, "Resources" for ExtGState
                        FormXObject iea = host.ResolveObj(Atom.GetItem(gs, "G")) as FormXObject;
                        if ((iea != null) && (!_cso.Seen(iea))) {
                            _cso.AddContentStream(iea);
                            Call(iea, _cso.ArrayAtoms[iea]);
                        }
                    }
                    return;
                }
            }
        }

        private partial struct ComponentChildScanner {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ImageOperation _parent;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Page _page;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<int> _bases;
            /// <summary>
            /// The struct's fields start null here and are used on the LoadPageXml path.
            /// </summary>
            public ComponentChildScanner(ImageOperation parent) {
                _parent = parent;
                _page = null;
                _bases = null;
            }
        }
        #endregion
    }
}
