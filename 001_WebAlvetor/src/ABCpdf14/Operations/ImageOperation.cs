/*
 * Finds where image XObjects are drawn in a document and gathers, per image object ID, an
 * ImageProperties holding one rendition per placement. GetImageProperties starts a fresh sorted
 * map and can seed it with every PixMap in the document. It then walks each page in one of two
 * ways, chosen by PageContents.LoadPageXml: LayerScanner parses the page's content-stream layers,
 * and XmlScanner reads its prepared page XML. Both scanners write into the owner's shared images
 * map, reusing an entry when the same image appears again. The result lists images in ascending
 * object ID order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {
    /// <summary>
    /// The ImageOperation class analyzes image placement within a document.
    /// </summary>
    [Category("Component")]
    [Description("Operation to analyse the placement of images in a document.")]
    public sealed partial class ImageOperation {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageContents pageContents;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, ImageProperties> images;
        /// <summary>
        /// When set, images that are never drawn are still returned, with no renditions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeAll;

/// <summary>/// ImageOperation constructor.
        /// </summary>
        [Category("Settings")]
        [Description("ImageOperation constructor.")]
        public ImageOperation(Doc doc) {
            pageContents = new PageContents(doc);
            // Layer scanning is the default; setting LoadPageXml on PageContents afterwards
            // switches GetImageProperties to the XML path.
            pageContents.LoadPageXml = false;
        }

        /// <summary>
        /// Include all images within a document.
        /// </summary>
        public bool IncludeAll {
            get { return includeAll; }
            set { includeAll = value; }
        }
        /// <summary>
        /// The <see cref="PageContents"/> within which the ImageOperation will search for images.
        /// </summary>
        public PageContents PageContents {
            get { return pageContents; }
            set { pageContents = value; }
        }

        /// <summary>
        /// Returns a list of information about image presence/usage.
        /// </summary>
        public IList<ImageProperties> GetImageProperties() {
            if (pageContents == null) {
                throw PDFException.Transcode(new NullReferenceException(am.bkj(1512972541)), true);
            }
            // A new map per call, so repeated calls do not accumulate renditions from earlier
            // runs.
            images = new SortedDictionary<int, ImageProperties>();
            if (includeAll) {
                foreach (IndirectObject obj in pageContents.Doc.ObjectSoup) {
                    if (obj is PixMap) {
                        // Keyed by object ID; the scanners later add renditions to these entries
                        // instead of creating duplicates.
                        images[obj.ID] = new ImageProperties(pageContents.Doc, obj.ID);
                    }
                }
            }

            if (!pageContents.LoadPageXml) {
                var scanner = new LayerScanner(this);
                // Carries the annotation setting of PageContents over to the operation that loads
                // the page content.
                scanner.operation.IncludeAnnotations = this.PageContents.IncludeAnnotations;
                foreach (var kvp in pageContents.PageLayers) {
                    scanner.Scan(kvp.Key, kvp.Value);
                }
            } else {
                var scanner = new XmlScanner(this);
                foreach (var kvp in pageContents.PageXml) {
                    scanner.Scan(kvp.Value);
                }
            }
            return new List<ImageProperties>(images.Values);
        }

        sealed partial class LayerScanner : ContentStreamScanner {

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ImageOperation owner;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ContentStreamOperation operation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Page page;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Dictionary<int, bool> visited = new Dictionary<int, bool>();

            public LayerScanner(ImageOperation parent) {
                owner = parent;

                // The operator set combines the one operator ProcessItem tests first with the
                // special graphics state and XObject operator categories.
                var ops = new List<string> { am.bkj(1512966168) };
                ops.AddRange(OperatorCategories.SpecialGraphicsState);
                ops.AddRange(OperatorCategories.XObjects);
                Operators = new HashSet<string>(ops);

                operation = new ContentStreamOperation(parent.pageContents.Doc);
                // ProcessItem reads operator positions back through GetPositionAndLength and
                // GetStreamAndOffset.
                operation.IncludeOffsets = true;
                operation.Preflight = parent.pageContents.Preflight;
                operation.IncludePatterns = false;
                // Patterns and forms are not loaded up front; ProcessItem adds each form it
                // reaches with AddContentStream before calling into it.
                operation.IncludeFormXObjects = false;
            }

            /// <summary>
            /// Scans the given layers of a page (all its content for null), with the page as the
            /// owner of their resources.
            /// </summary>
            public void Scan(int pageNumber, Layer[] layers) {
                Doc doc = owner.pageContents.Doc;
                operation.AddPages(pageNumber, layers);
                // The page comes from the Doc's current Page, and its ID is stamped on every
                // rendition found during this scan.
                page = (Page)doc.ObjectSoup[doc.Page];
                Process(page, operation.ArrayAtoms[page]);
            }

            public override void ProcessItem(IndirectObject io, ArrayAtom aa, string op, int opCode) {
                // Base processing runs before the checks below, which read State.
                base.ProcessItem(io, aa, op, opCode);
                if (op == am.bkj(1512966168)) {
                    // For the first listed operator, a soft mask in the current state is followed
                    // to the form XObject stored under the key from am.bkj(1512973970), so images
                    // drawn inside the mask are scanned as well.
                    DictAtom mask = io.Resolve(State.SoftMask) as DictAtom;
                    if (mask != null) {
                        FormXObject xobject = io.ResolveObj(Atom.GetItem(mask, am.bkj(1512973970))) as FormXObject;
                        // Seen keeps a mask form from being loaded and scanned again.
                        if (xobject != null && !operation.Seen(xobject)) {
                            operation.AddContentStream(xobject);
                            Call(xobject, operation.ArrayAtoms[xobject]);
                        }
                    }
                } else if (op == am.bkj(1512966638)) {
                    // The operator's name parameter must resolve to an XObject resource of io; a
                    // missing name or resource throws and ends the scan.
                    NameAtom nameAtom = (NameAtom)OpAtom.GetParameter(aa, opCode);
                    if (nameAtom == null) {
                        throw new Exception(am.bkj(1513022803));
                    }
                    AtomAndObject content = this.FindResource(io, ResourceType.XObject, nameAtom.Text);
                    if (content == null) {
                        throw new Exception(am.bkj(1513022744));
                    }
                    if (content.Object is PixMap) {
                        // An image met again, from the include-all pass or an earlier placement,
                        // gets another rendition on the same entry.
                        if (!owner.images.TryGetValue(content.Object.ID, out ImageProperties properties)) {
                            properties = new ImageProperties(owner.pageContents.Doc, content.Object.ID);
                            owner.images.Add(content.Object.ID, properties);
                        }
                        var locator = operation.GetPositionAndLength(io, aa, opCode);
                        var location = operation.GetStreamAndOffset(io, locator.Item1, locator.Item2);
                        // Records the page, the stream that holds the operator and its offset
                        // within that stream, the operator length, and a clone of the current CTM.
                        properties.Add(page.ID, location.Item1.ID, location.Item2, locator.Item2, State.CTM.Clone());
                    }
                    // A form is loaded and scanned in place, so images it draws are recorded
                    // against the form's stream.
                    if (content.Object is FormXObject form) {
                        operation.AddContentStream(form);
                        Call(form, operation.ArrayAtoms[form]);
                    }
                }
            }
        }

        partial struct XmlScanner {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ImageOperation owner;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Page page;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<int> ids;

/// <summary>
            /// Internal.
            /// </summary>
            public XmlScanner(ImageOperation parent) {
                owner = parent;
                page = null;
                ids = null;
            }

            /// <summary>
            /// Records each Do operator of the page XML whose id names an image: the page, the
            /// stream and place of the operator, and the transform given with it. An element
            /// without a stream id is taken to be in the page's own content.
            /// </summary>
            public void Scan(PageContents.PageXmlData data) {
                Doc doc = owner.pageContents.Doc;
                page = doc.ObjectSoup[data.PageId] as Page;
                ids = new List<int>();
                var settings = new System.Xml.XmlReaderSettings();
                // Fragment conformance lets the page XML be read even without a single root
                // element.
                settings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                using (var textReader = data.Svg.NewTextReader())
                using (var reader = System.Xml.XmlReader.Create(textReader, settings)) {
                    while (reader.Read()) {
                        if (reader.NodeType != System.Xml.XmlNodeType.Element || reader.GetAttribute("op") != "Do")
                            continue;
                        // Elements whose id does not parse, or names anything other than a PixMap,
                        // are skipped.
                        if (!int.TryParse(reader.GetAttribute("id"), out int id) || !(doc.ObjectSoup[id] is PixMap))
                            continue;
                        // Missing or non-numeric objid, offset and length attributes become 0
                        // through TryParse.
                        int.TryParse(reader.GetAttribute("objid"), out int streamID);
                        int.TryParse(reader.GetAttribute("offset"), out int offset);
                        int.TryParse(reader.GetAttribute("length"), out int length);
                        string transform = reader.GetAttribute("transform");
                        if (!owner.images.TryGetValue(id, out ImageProperties properties)) {
                            properties = new ImageProperties(doc, id);
                            owner.images.Add(id, properties);
                        }
                        // A missing or empty transform gives new XTransform() rather than being
                        // parsed.
                        properties.Add(data.PageId, streamID != 0 ? streamID : data.PageId, offset, length, string.IsNullOrEmpty(transform) ? new XTransform() : new XTransform(transform));
                        ids.Add(id);
                    }
                }
            }
        }
    }
}
