using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am=WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf10.Objects
{
    /// <summary>
    /// A visible page within the document.
    /// </summary>
    [Category("Component")]
    [Description("A visible page within the document.")]
    public class Page : IndirectObject, IEquatable<Page>
    {
        /// <summary>
        /// The textual representation of the page.
        /// </summary>
        public enum TextType
        {
            /// <summary>
            /// The page converted to non-hierachical, unformatted text.
            /// </summary>
            Text,

            /// <summary>
            /// The page content stream converted to unformatted text.
            /// </summary>
            RawText,

            /// <summary>
            /// The page converted to standard SVG.
            /// </summary>
            Svg,

            /// <summary>
            /// The page converted to SVGPlus which contains additional
            /// text structure information.
            /// </summary>
            SvgPlus,

            /// <summary>
            /// The page converted to a different version of SVGPlus
            /// which contains additional text structure information.
            /// </summary>
            SvgPlus2
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mMediaBox;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mCropBox;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mTrimBox;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mArtBox;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mBleedBox;

        internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        [Category("Settings")]
        [Description("Test whether the two Pages are the same.")]
        public bool Equals(Page other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Gets the parent of this <see cref="Page"/>.
        /// </summary>
        [Category("Settings")]
        [Description("The parent of this page.")]
        public Pages Parent
        {
            get
            {
                // A page not attached to an object collection has no parent and returns null.
                if (mObjects != null)
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
                return null;
            }
        }

        /// <summary>
        /// Gets or sets rotation of the <see cref="Page"/>.
        /// </summary>
        /// <remarks>Should be a multiple of 90.</remarks>
        [Category("Settings")]
        [Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
        public int Rotation
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
            }
            set
            {
                mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets the page number of the <see cref="Page"/>.
        /// </summary>
        [Category("Settings")]
        [Description("The page number (one is the first page).")]
        public int PageNumber
        {
            get
            {
                var doc = this.Doc;
                // A page that is not part of a document reports page number zero.
                if (doc == null)
                    return 0;
                return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(this.ID));
            }
        }

        /// <summary>
        /// Detaches a layer from a page.
        /// </summary>
        /// <param name="layer">Layer to detach</param>
        [Category("Settings")]
        [Description("Detaches a content stream from the page.")]
        public void Detach(StreamObject layer)
        {
            if (layer != null)
                this.Doc.SetInfo(ID, am.bkj(1512978031), layer.ID);
        }

        /// <summary>
        /// Gets a list of separations referenced in a <see cref="Page"/>.
        /// </summary>
        [Category("Settings")]
        [Description("Gets all the named separations referenced by the page.")]
        public string[] GetNamedSeparations()
        {
            string s = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
            GC.KeepAlive(this);
            return Utilities.UnescapeStringToStringArray(s, am.bkj(1512964991));
        }

        /// <summary>
        /// Gets the content layers of the <see cref="Page"/>.
        /// </summary>
        /// <value>Returns a list of content streams.</value>
        [Category("Settings")]
        [Description("Gets all the content Layers for the page.")]
        public StreamObject[] GetLayers()
        {
            string s = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
            GC.KeepAlive(this);
            return StreamObject.MakeArray(Utilities.StringToIntArray(s), mObjects);
        }

        /// <summary>
        /// Gets an array of the <see cref="Annotation"/>s defined on this <see cref="Page"/>.
        /// </summary>
        [Category("Settings")]
        [Description("Gets all the Annotations on the page.")]
        public Annotation[] GetAnnotations()
        {
            string s = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
            GC.KeepAlive(this);
            return Annotation.MakeArray(Utilities.StringToIntArray(s), mObjects);
        }

        /// <summary>
        /// Converts the page from one color space to another.
        /// </summary>
        /// <param name="newSpace">New color space.</param>
        /// <param name="convertAnnotations">Whether to convert colors in annotation appearances.</param>
        [Category("Operation")]
        [Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations)
        {
            int[] recoloedPixMaps;
            this.Recolor(newSpace, convertAnnotations, false, out recoloedPixMaps);
        }

        /// <summary>
        /// Converts the page from one color space to another, returning extracted images.
        /// </summary>
        /// <param name="newSpace">New color space.</param>
        /// <param name="convertAnnotations">Whether to convert colors in annotation appearances.</param>
        /// <param name="recoloredPixMaps">Pixmaps originally using the old color space.</param>
        [Category("Operation")]
        [Description("Converts the page from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
        {
            int[] recoloedPixMaps;
            this.Recolor(newSpace, convertAnnotations, true, out recoloedPixMaps);
            recoloredPixMaps = PixMap.MakeArray(recoloedPixMaps, mObjects);
        }

        internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
        {
            if (mObjects == null)
                throw PDFException.Create(am.bkj(1512978040));
            int new_space_id;
            // The color space is added to the document first if it is not there yet, since the
            // operation takes its object ID.
            if (!mObjects.Contains(newSpace))
                new_space_id = mObjects.Add(newSpace);
            else
                new_space_id = newSpace.ID;
            int flags = WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(getRecoloredPixMapIDs);
            string parameters = WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
            string ret = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, new_space_id, flags, parameters);
            GC.KeepAlive(this);
            // IDs are returned only when asked for; otherwise the out value is always null.
            if (ret != null && getRecoloredPixMapIDs)
            {
                recoloredPixMapIDs = Utilities.StringToIntArray(ret);
                return;
            }
            recoloredPixMapIDs = null;
        }

        /// <summary>
        /// De-inlines any inline images on the page.
        /// </summary>
        /// <param name="convertAnnotations">Whether to convert inline images in annotation appearances.</param>
        [Category("Operation")]
        [Description("Makes any inline images into external images.")]
        public void DeInline(bool convertAnnotations)
        {
            int[] detachedPixMaps;
            this.DeInline(convertAnnotations, false, out detachedPixMaps);
        }

        /// <summary>
        /// De-inlines any inline images on the page, returning extracted images.
        /// </summary>
        /// <param name="convertAnnotations">Whether to convert inline images in annotation appearances.</param>
        /// <param name="detachedPixMaps">Pixmaps that previously were inlined.</param>
        [Category("Operation")]
        [Description("Makes any inline images into external images. Return the extracted images.")]
        public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps)
        {
            int[] detachedPixMapIDs;
            this.DeInline(convertAnnotations, true, out detachedPixMapIDs);
            detachedPixMaps = PixMap.MakeArray(detachedPixMapIDs, mObjects);
        }

        internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs)
        {
            if (mObjects == null)
                throw PDFException.Create(am.bkj(1512978040));
            // Bit 0 asks for annotation appearances to be converted too, and bit 24 asks for the
            // IDs of the new external images to be returned.
            int options = (convertAnnotations ? (int)1 : (int)0) | (getExternalizedPixMapIDs ? (int)0x1000000 : (int)0);
            string ret = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, options, null);
            GC.KeepAlive(this);
            if (ret != null && getExternalizedPixMapIDs)
            {
                externalizedPixMapIDs = Utilities.StringToIntArray(ret);
                return;
            }
            externalizedPixMapIDs = null;
        }

        /// <summary>
        /// Replaces any text operators in the content stream with glyph outlines.
        /// </summary>
        [Category("Operation")]
        [Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
        public void VectorizeText()
        {
            if (mObjects == null)
                throw PDFException.Create(am.bkj(1512978040));
            mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
            GC.KeepAlive(this);
        }

        internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Page>(inIDs, inObjects);
        }

        #region GetText section

        /// <summary>
        /// Extracts the text from this <see cref="Page"/> using a specified format.
        /// </summary>
        /// <param name="type">Format to use when extracting.</param>
        /// <param name="includeAnnotations">Include text from the <see cref="Page"/>'s Annotations</param>
        /// <returns>Text marked up in the specified format.</returns>
        [Category("Operation")]
        [Description("Extract content from the current page in a specified format.")]
        public string GetText(Page.TextType type, bool includeAnnotations)
        {
            return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
        }

        /// <summary>
        /// Extracts the text from a <see cref="Page"/> using a specified format.
        /// </summary>
        /// <param name="type">Format to use when extracting.</param>
        /// <param name="includeAnnotations">Include text from the <see cref="Page"/>'s Annotations</param>
        /// <param name="includePaths">Include path outputs in the output.</param>
        /// <param name="includeText">Include normal text outputs in the output.</param>
        /// <param name="includeImages">Include image outputs in the output.</param>
        /// <param name="includeColors">Include color information in the output.</param>
        /// <returns>Text marked up in the specified format.</returns>
        [Category("Operation")]
        [Description("Extract content from the current page in a specified format.")]
        public string GetText(Page.TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
        {
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
        }

        /// <summary>
        /// Extracts the text from the selected <see cref="Layer"/>s of a page using
        /// a specified format.
        /// </summary>
        /// <param name="type">Format to use when extracting.</param>
        /// <param name="includeAnnotations">Include text from the <see cref="Page"/>'s Annotations</param>
        /// <param name="includePaths">Include path outputs in the output.</param>
        /// <param name="includeText">Include normal text outputs in the output.</param>
        /// <param name="includeImages">Include image outputs in the output.</param>
        /// <param name="includeColors">Include color information in the output.</param>
        /// <param name="layers">Layers from which to extract the text.</param>
        /// <returns>Text marked up in the specified format.</returns>
        [Category("Operation")]
        [Description("Extract content from selected layers of the current page in a specified format.")]
        public string GetText(Page.TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers)
        {
            return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
        }

        internal static string LayersToContents(Layer[] layers)
        {
            using (WebAlvetor.ABCpdf10.Atoms.ArrayAtom pageContents = new WebAlvetor.ABCpdf10.Atoms.ArrayAtom())
            {
                if (layers != null)
                    foreach (var layer in layers)
                        pageContents.Add(new RefAtom(layer));
                return pageContents.ToString();
            }
        }

        internal string GetText(Page.TextType type, PageTextParams textParams, string contents)
        {
            var doc = this.Doc;
            if (doc == null)
                throw new NullReferenceException(am.bkj(1512977960));
            
            // temporarily swap the page contents if using layers
            var oldContents = default(string);
            // The finally block puts the original contents back even if extraction throws, so
            // borrowing the layers never leaves the page altered.
            try
            {
                if (contents != null)
                {
                    oldContents = doc.GetInfo(this.ID, am.bkj(1512977936));
                    doc.SetInfo(this.ID, am.bkj(1512977936), contents);
                }

                int flags = textParams.Flags;
                // An unmatched text type yields an empty string rather than null.
                string ret = string.Empty;
                switch (type)
                {
                    case Page.TextType.Text:
                    {
                        // Plain text is read from the document's current page, so this page is
                        // made current for the extraction.
                        int page = doc.Page;
                        doc.Page = this.ID;
                        try
                        {
                            ret = TextOperation.GetPageText(doc, textParams.IncludeAnnotations);
                        }
                        finally
                        {
                            doc.Page = page;
                        }
                        break;
                    }
                    case Page.TextType.RawText:
                        ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags);
                        break;
                    case Page.TextType.Svg:
                        ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags);
                        break;
                    case Page.TextType.SvgPlus:
                        ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags);
                        break;
                    case Page.TextType.SvgPlus2:
                        ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags);
                        break;
                }
                GC.KeepAlive(this);
                return ret;
            }
            finally
            {
                // Contents are restored only if they were swapped, which happens only when a layer
                // list was given.
                if (oldContents != null)
                    doc.SetInfo(this.ID, am.bkj(1512977936), oldContents);
            }
        }
        #endregion

        #region internals

        internal string GetText(string type)
        {
            var textType = Page.TextType.Text;
            GetTextType(type, ref textType);
            return GetText(textType, true);
        }

        internal static bool GetTextType(string type, ref Page.TextType textType)
        {
            // Returns false for a null or empty type, leaving the caller's default type unchanged.
            if (string.IsNullOrEmpty(type))
                return false;
            // The type name is normalized before parsing so alternative spellings map onto the
            // enum names.
            type = type.Replace(am.bkj(1512978400), am.bkj(1512978424));
            return Utilities.TryParseEnum<Page.TextType>(type, null, ref textType);
        }

        #endregion

        /// <summary>
        /// Flattens the page content streams into a single stream and compresses it.
        /// </summary>
        /// <param name="force">If true, no special processing is done and the content streams
        /// are simply concatenated.</param>
        /// <returns>True if the page has at most one content stream afterwards.</returns>
        [Category("Operation")]
        [Description("Flatten and compress the page content stream.")]
        public bool Flatten(bool force)
        {
            return Flatten(force, true);
        }

        [Category("Operation")]
        [Description("Flatten and compress the page content stream.")]
        public bool Flatten(bool force, bool compress)
        {
            var doc = this.Doc;
            var originalPage = doc.Page;
            // Any exception from flattening is swallowed; the result is judged only by the stream
            // count read after the page selection is restored.
            try
            {
                if (!force)
                {
                    // The document-level flatten acts on the current page, so this page is
                    // selected for it and the previous selection is put back in the finally block.
                    doc.Page = this.ID;
                    doc.Flatten();
                }

                if (force)
                {
                    FlattenAndCompress(compress);
                }
            }
            catch (Exception) { }
            finally
            {
                doc.Page = originalPage;
            }
            // Returns true when the page is left with zero or one content stream, whether or not
            // flattening succeeded.
            return doc.GetInfoInt(this.ID, am.bkj(1512978423)) <= 1;
        }

        StreamObject FlattenAndCompress(bool compress)
        {
            var doc = this.Doc;
            StreamObject newcontents = null;
            int contentStreams = doc.GetInfoInt(this.ID, am.bkj(1512978423));
            // A page with zero or one content stream skips the merge and only has its existing
            // stream compressed below.
            if (contentStreams > 1)
            {
                // flatten the page contents
                int data_length = 0;
                var data_chunks = new List<byte[]>();
                var separator = default(byte[]);
                for (int cs = 0; cs < contentStreams; cs++)
                {
                    int id = doc.GetInfoInt(this.ID, am.bkj(1512978398) + cs.ToString() + am.bkj(1512978348));
                    var content = (StreamObject)doc.ObjectSoup[id];
                    // Each stream must be decompressed before its bytes are concatenated; one
                    // stream that cannot be decompressed aborts the whole merge before the page is
                    // changed.
                    if (!content.Decompress())
                        throw PDFException.Create(am.bkj(1512978360));
                    var data = content.GetData();
                    if (data.Length > 0)
                    {
                        // add a separator if the previous chunk ends in a token
                        if (data_chunks.Count > 0 && !Char.IsWhiteSpace((char)data[0]))
                        {
                            var last_chunk = data_chunks[data_chunks.Count - 1];
                            if (!Char.IsWhiteSpace((char)last_chunk[last_chunk.Length - 1]))
                            {
                                if (separator == null)
                                    separator = new byte[] { 32 };
                                data_chunks.Add(separator);
                                data_length += separator.Length;
                            }
                        }
                        data_chunks.Add(data);
                        data_length += data.Length;
                    }
                }
                // The total length is summed while collecting chunks so the merged buffer is
                // allocated once at its exact size.
                var new_data = new byte[data_length];
                int index = 0;
                for (int i = 0; i < data_chunks.Count; i++)
                {
                    data_chunks[i].CopyTo(new_data, index);
                    index += data_chunks[i].Length;
                }

                // replace the page's content
                newcontents = new StreamObject(doc.ObjectSoup, new_data);
                // The page is pointed at the merged stream before compression, so the new stream
                // is already attached even if compression does not happen.
                doc.SetInfo(this.ID, am.bkj(1512978329), newcontents.ID);

                // compress the new stream if we can
                if (compress)
                    newcontents.CompressFlate();
            }

            // This branch runs when nothing was merged, including when the page had no content
            // streams, in which case the lookup may find no stream and null is returned.
            if (newcontents == null)
            {
                // get existing page content stream and compress
                int id = doc.GetInfoInt(this.ID, am.bkj(1512978285));
                if (id == 0)
                    id = doc.GetInfoInt(this.ID, am.bkj(1512978329));
                newcontents = doc.ObjectSoup[id] as StreamObject;
                // An already compressed stream is left alone so it is not compressed twice.
                if (newcontents != null && compress && !newcontents.Compressed)
                    newcontents.CompressFlate();
            }

            return newcontents;
        }


        /// <summary>
        /// Gets a resources of particular type such as XObject, Font, Pattern, etc.
        /// </summary>
        /// <param name="type">Resource type.</param>
        /// <param name="annotations">Include any annotation objects.</param>
        /// <param name="xobjects">Include any XObject objects.</param>
        /// <param name="patterns">Include any Pattern objects.</param>
        /// <param name="parents">Include page's parent in resource lookup.</param>
        /// <param name="skip">Objects to skip over in resource lookup (e.g., these have already been returned).</param>
        /// <returns>The set of objects satisfying the criteria.</returns>
        [Category("Operation")]
        [Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
        {
            // A fresh skip set is used when none is given; callers can pass a shared set to skip
            // objects already visited across calls.
            if (skip == null)
                skip = new SortedSet<int>();
            var set = new HashSet<Atom>();
            GetResourcesByType(this.ID, type, annotations, xobjects, patterns, parents, skip, set, null);
            return set;
        }

        /// <summary>
        /// Gets a dictionary mapping the names of a particular resource type used in the page
        /// to the objects they represent. The parents of the page are included in the search.
        /// </summary>
        /// <param name="id">Object-safe reference to page.</param>
        /// <param name="type">Resource type.</param>
        [Category("Operation")]
        [Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type)
        {
            ISet<int> skip = new SortedSet<int>();
            IDictionary<string, Atom> ret = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, false, false, false, true, skip, null, ret);
            return ret;
        }

        /// <summary>
        /// Gets a dictionary mapping the names of a particular resource type used in the page
        /// to the objects they represent.
        /// </summary>
        /// <param name="id">Object-safe reference to page.</param>
        /// <param name="type">Resource type.</param>
        /// <param name="includeAnnots">Include any annotation objects.</param>
        /// <param name="includeXObj">Include any XObject objects.</param>
        /// <param name="includePatterns">Include any Pattern objects.</param>
        /// <param name="includeParents">Include page's parent in resource lookup.</param>
        /// <param name="skip">Objects to skip over in resource lookup (e.g., these have already been returned).</param>
        /// <param name="set">Visited set.</param>
        [Category("Operation")]
        [Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set)
        {
            if (skip == null)
                skip = new SortedSet<int>();
            IDictionary<string, Atom> ret = new Dictionary<string, Atom>();
            GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, ret);
            return ret;
        }

        /// <summary>
        /// Makes a <see cref="FormXObject"/> from the page's content, bounded by the Doc's CropBox.
        /// </summary>
        /// <returns>Returns a <see cref="FormXObject"/> holding the page's content.</returns>
        [Category("Operation")]
        [Description("Makes a FormXObject out of the page.")]
        public FormXObject MakeFormXObject()
        {
            var content = FlattenAndCompress(true);
            var form_xobj = new FormXObject(this.Doc.ObjectSoup);
            form_xobj.BBox = this.Doc.CropBox;
            var resources = Atom.GetItem(this.Atom, am.bkj(1512976504));
            if (resources != null)
                Atom.SetItem(form_xobj.Atom, am.bkj(1512976504), resources.Clone());
            if (content != null)
            {
                content.Decompress();
                form_xobj.SetData(content.GetData());
                content.CompressFlate();
                form_xobj.CompressFlate();
            }
            return form_xobj;
        }

        /// <summary>
        /// Iteratively remove FormXObjects directly referenced from a page
        /// as well as any referenced from within them, by embedding their content.
        /// </summary>
        /// <param name="force">Whether to attempt to force flatten form objects that would otherwise be skipped.</param>
        /// <returns>The number of FormXObjects embedded.</returns>
        [Category("Operation")]
        [Description("Removes all FormXObjects from the page by embedding them into the content.")]
        public int StampFormXObjects(bool force)
        {
            var doc = this.Doc;
            var content = default(ArrayAtom);
            var page = this;
            var strict = true;
            int flatten_count = 0;
            var contents_stream = default(StreamObject);
            int iterations = 0;
            while (true)
            {
                // Caps the loop at 1000 passes so forms that reference themselves, directly or
                // through each other, cannot make the loop run forever.
                if (iterations > 1000)
                {
                    if (strict)
                        throw new Exception(am.bkj(1512978293));
                    return flatten_count;
                }

                // find all the FormXObjects in the resource dictionary
                var xobjs_map = page.GetResourceMap(page.ID, am.bkj(1512967730));
                var xobjs = new Dictionary<string, FormXObject>();
                foreach (KeyValuePair<string, Atom> kv in xobjs_map)
                {
                    var xobj = page.ResolveObj(kv.Value);
                    var xobj_form = xobj as FormXObject;
                    if (xobj_form != null)
                    {
                        // Forms matching this info check are skipped unless force is set; with
                        // force they are expanded like any other.
                        if (doc.GetInfo(xobj_form.ID, am.bkj(1512978217)) == am.bkj(1512978233) && !force)
                            continue;
                        xobjs.Add(kv.Key, xobj_form);
                    }
                }
                // The loop ends when a pass finds no forms left to expand, which is the normal way
                // out.
                if (xobjs.Count <= 0)
                    break;

                // replace each with its contents
                var xobj_contents = new Dictionary<string, ArrayAtom>();
                var flattened = new List<string>();
                foreach (KeyValuePair<string, FormXObject> xobj_kv in xobjs)
                {
                    var xobj_form = xobj_kv.Value;
                    if (!xobj_form.Decompress())
                    {
                        if (strict)
                            throw new Exception(am.bkj(1512978189));
                        continue;
                    }
                    var bbox = xobj_form.BBox;
                    var matrix = xobj_form.Matrix;
                    // The preamble and postamble wrap the form body so its bounding box and matrix
                    // are applied where the reference stood; the format chosen depends on whether
                    // the form has a matrix.
                    string preamble = string.Format(matrix == null ? am.bkj(1512977629) : am.bkj(1512977658),
                        NumAtom.Encode(bbox.Left), NumAtom.Encode(bbox.Bottom),
                        NumAtom.Encode(bbox.Width), NumAtom.Encode(bbox.Height),
                        matrix == null ? string.Empty : matrix.ToString());
                    string postamble = am.bkj(1512977597);
                    int xobj_data_length = xobj_form.Length;
                    var xobj_data = new byte[preamble.Length + xobj_data_length + postamble.Length];
                    ObjectUtils.CopyContentStreamToBytes(preamble, 0, xobj_data, 0, preamble.Length);
                    xobj_form.CopyDataTo(0, xobj_data, preamble.Length, xobj_data_length);
                    ObjectUtils.CopyContentStreamToBytes(postamble, 0, xobj_data, preamble.Length + xobj_data_length, postamble.Length);
                    // The form stream is compressed again once its bytes have been copied, since
                    // Decompress above left it expanded.
                    xobj_form.CompressFlate();
                    var xobj_atom = ArrayAtom.FromContentStream(xobj_data);

                    // remap resources for XObject
                    foreach (string rtype in new string[] { am.bkj(1512977546), am.bkj(1512977562), am.bkj(1512979390), am.bkj(1512977515), am.bkj(1512967730), am.bkj(1512967825) })
                    {
                        var res = xobj_form.GetResourceMap(rtype);
                        foreach (KeyValuePair<string, Atom> rkv in res)
                        {
                            string info_prefix = am.bkj(1512977509) + rtype + am.bkj(1512976466);
                            string oldname = rkv.Key;
                            string newname = null;
                            // Looks for a name under which the page already holds this same
                            // resource, or a free name. For example "F3" is tried as "F3", then
                            // "F1", "F2" and so on with the digits stripped, until a match or free
                            // slot is found.
                            for (int i = 0; ; i++)
                            {
                                string oldname_no_suffix = oldname.TrimEnd('1', '2', '3', '4', '5', '6', '7', '8', '9', '0');
                                newname = i == 0 ? oldname : oldname_no_suffix + i.ToString();
                                string cur = doc.GetInfo(page.ID, info_prefix + newname);
                                if (cur == rkv.Value.ToString())
                                    break;
                                if (cur == string.Empty)
                                {
                                    // A free numbered name is only taken if the form itself does
                                    // not also use it, so a later rename cannot collide with a
                                    // name still present in the form's content.
                                    if (newname == oldname || !res.ContainsKey(newname))
                                    {
                                        // avoid overwriting lower numbers as they may be used in the atoms below
                                        doc.SetInfo(page.ID, info_prefix + newname, rkv.Value.ToString());
                                        break;
                                    }
                                }
                            }
                            // When the resource ended up under a new name, the operators that use
                            // it inside the expanded form must be renamed to match.
                            if (newname != oldname)
                            {
                                // The resource was added under a different name.
                                // Find all references to this resource and change their name.
                                IList<Tuple<string, int>> locs = null;
                                int offset = -1;
                                if (rtype == am.bkj(1512977562))
                                {
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512966154), am.bkj(1512966147) });
                                    // For this resource type the name sits two places before the
                                    // operator rather than one.
                                    offset = -2;
                                }
                                else if (rtype == am.bkj(1512967730))
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512966638) });
                                else if (rtype == am.bkj(1512977546))
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512966168) });
                                else if (rtype == am.bkj(1512977515))
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512966594) });
                                else if (rtype == am.bkj(1512967825))
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512966547) });
                                else if (rtype == am.bkj(1512979390))
                                    locs = OpAtom.Find(xobj_atom, new string[] { am.bkj(1512967913), am.bkj(1512967911) });
                                foreach (Tuple<string, int> hit in locs)
                                {
                                    int offset_loc = hit.Item2 + offset;
                                    // A negative position means the operator had no operand in
                                    // front of it, so there is nothing to rename.
                                    var name = offset_loc < 0 ? null : xobj_atom[offset_loc] as NameAtom;
                                    if (name != null && name.Text == oldname)
                                        name.Text = newname;
                                }
                            }
                        }
                    }

                    // cache the results of flattening
                    flattened.Add(xobj_kv.Key);

                    // remember the flattened version so we can stuff it into the content stream
                    xobj_contents[xobj_kv.Key] = xobj_atom;
                }

                // obtain an arrayatom version of the page contents
                if (content == null)
                {
                    // try and flatten page content first
                    if (!page.Flatten(true, false))
                    {
                        if (strict)
                            throw new Exception(am.bkj(1512977480));
                        return flatten_count;
                    }
                    var streams = page.GetLayers();
                    // Expansion works on a single content stream, so a page that still has several
                    // after flattening cannot be processed.
                    if (streams.Length > 1)
                    {
                        if (strict)
                            throw new Exception(am.bkj(1512977419));
                        return flatten_count;
                    }
                    contents_stream = streams.Length >= 1 ? streams[0] : null;
                    if (contents_stream != null && !contents_stream.Decompress())
                    {
                        if (strict)
                            throw new Exception(am.bkj(1512977908));
                        return flatten_count;
                    }
                    // A page with no content stream gets an empty array, so there are no
                    // references to replace.
                    content = contents_stream != null ? ArrayAtom.FromContentStream(contents_stream.GetData()) : new ArrayAtom();
                }

                // go over all the references and replace any with the expanded FormXObject
                bool replaced_cs = false;
                var refs = OpAtom.Find(content, new string[] { am.bkj(1512966638) });
                // References are replaced from last to first so inserting an expanded form does
                // not shift the positions of the references still to be visited.
                for (int i = refs.Count - 1; i >= 0; i--)
                {
                    var op_loc = refs[i].Item2;
                    int ref_name_loc = op_loc - 1;
                    var ref_name = ref_name_loc >= 0 ? content[ref_name_loc] as NameAtom : null;
                    if (ref_name != null)
                    {
                        ArrayAtom xobj_values = null;
                        xobj_contents.TryGetValue(ref_name.Text, out xobj_values);
                        if (xobj_values != null)
                        {
                            // Removes the name and the paint operator together, then inserts the
                            // form's expanded operators where they stood.
                            content.RemoveRange(ref_name_loc, 2);
                            content.InsertRange(ref_name_loc, xobj_values);

                            replaced_cs = true;
                        }
                    }
                }
                if (replaced_cs)
                {
                    // replace the page contents
                    var contents = content.GetData();
                    contents_stream.ClearData();
                    // The serialized array carries an enclosing bracket at each end; those two
                    // bytes are left out so only the operators are stored.
                    contents_stream.SetData(contents, 1, contents.Length - 2);
                }

                // compress the CS stream in case we have expanded in situ
                if (contents_stream != null)
                    contents_stream.CompressFlate();

                // update matching local metadata so remaining selections aren't invalidated
                foreach (var cache_name in flattened)
                    doc.SetInfo(page.ID, am.bkj(1512977829) + cache_name + am.bkj(1512967593), string.Empty);

                flatten_count += flattened.Count;

                // dispose of the individual FormXObject contents
                foreach (var kv in xobj_contents)
                    kv.Value.Dispose();

                xobj_contents = null;

                // apply another iteration to catch nested FormXObjects.
                iterations++;
            }
            if (content != null)
            {
                content.Dispose();
                content = null;
            }
            return flatten_count;
        }

        /// <summary>
        /// Adds a resource in the specified category to the page, returning its assigned name.
        /// </summary>
        /// <param name="resource">Resource to add</param>
        /// <param name="type">Type of resource - Font, XObject, ExtGState, etc.</param>
        /// <param name="name">Required prefix to use when naming the resource.</param>
        /// <returns>Name of the resource added</returns>
        [Category("Operation")]
        [Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            return AddResourceInternal(this, resource, am.bkj(1512977173), type, name);
        }

        /// <summary>
        /// Adds a layer of content to the end of a page.
        /// </summary>
        /// <param name="layer">Content layer to add.</param>
        [Category("Operation")]
        [Description("Add a content layer to the top of the page.")]
        public void AddLayer(StreamObject layer)
        {
            int contentLayerID = this.Doc.GetInfoInt(this.ID, am.bkj(1512978329));
            var contentLayer = contentLayerID == 0 ? null : this.Doc.ObjectSoup[contentLayerID] as StreamObject;
            // The existing content stream is registered again before the new layer so the new one
            // goes on top and the original stays underneath.
            if (contentLayer != null)
                this.Doc.SetInfo(this.ID, am.bkj(1512977793), contentLayer.ID.ToString());
            this.Doc.SetInfo(this.ID, am.bkj(1512977793), layer.ID.ToString());
        }

        /// <summary>
        /// Renders an array of <see cref="Layer"/>s to a <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="layers">Layers to render.</param>
        /// <returns>Rendered <see cref="Bitmap"/>.</returns>
        public Bitmap GetBitmap(Layer[] layers)
        {
            var doc = this.Doc;
            if (doc == null)
                throw new NullReferenceException(am.bkj(1512977768));

            // Returns null when no layers are given or the combined bounds would render to no
            // pixels.
            if (layers == null || layers.Length == 0)
                return null;
            
            // find appropriate bounds for rendering
            XRect newrect = null;
            // The render area is the union of all the layer rectangles, so every selected layer
            // fits in the bitmap.
            foreach (var layer in layers)
            {
                if (newrect == null)
                    newrect = layer.Rect;
                else newrect.Union(layer.Rect);
            }

            string oldRect = doc.Rect.String;
            bool oldAutoRotate = doc.Rendering.AutoRotate;
            string oldContent = doc.GetInfo(this.ID, am.bkj(1512977936));
            try
            {
                using (var layer_bindings = new WebAlvetor.ABCpdf10.Atoms.ArrayAtom())
                {
                    foreach (var layer in layers)
                        layer_bindings.Add(new WebAlvetor.ABCpdf10.Atoms.RefAtom(layer));

                    // Width and height are converted from points to pixels at 72 points per inch;
                    // for example 144 points at 150 dpi is 300 pixels.
                    if ((newrect.Width * doc.Rendering.DotsPerInchX / 72) <= 0 || (newrect.Height * doc.Rendering.DotsPerInchY / 72) <= 0)
                        return null;
                    doc.Rect.String = newrect.String;
                    doc.SetInfo(this.ID, am.bkj(1512977936), layer_bindings.ToString());
                    return doc.Rendering.GetBitmap();
                }
            }
            finally
            {
                doc.SetInfo(this.ID, am.bkj(1512977936), oldContent);
                doc.Rect.String = oldRect;
                doc.Rendering.AutoRotate = oldAutoRotate;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s MediaBox.
        /// </summary>
        [Category("Settings")]
        [Description("The MediaBox for the page.")]
        public XRect MediaBox
        {
            get
            {
                // Without a document the box is read straight from the object into a locally owned
                // rectangle; null means the page does not hold this box.
                if (this.Doc == null)
                {
                    if (mMediaBox == null)
                        mMediaBox = new XRect();
                    if (!mIndirectObject.get_MediaBox(mMediaBox.mRect))
                        return null;
                    GC.KeepAlive(this);
                    return this.mMediaBox;
                }
                else 
                {
                    // With a document the rectangle is tied to it and refreshed on every read, so
                    // it reflects edits made through the document.
                    if (mMediaBox == null)
                        mMediaBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977757), am.bkj(1512977709)));
                    return this.mMediaBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                if (value == null)
                    throw new NullReferenceException();
                // Reading the property first makes sure the backing rectangle exists before the
                // value is written through it.
                var dummy = this.MediaBox;
                mMediaBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s CropBox.
        /// </summary>
        [Category("Settings")]
        [Description("The CropBox for the page.")]
        public XRect CropBox
        {
            get
            {
                if (this.Doc == null)
                {
                    if (mCropBox == null)
                        mCropBox = new XRect();
                    if (!mIndirectObject.get_CropBox(mCropBox.mRect))
                        return null;
                    GC.KeepAlive(this);
                    return this.mCropBox;
                }
                else
                {
                    if (mCropBox == null)
                        mCropBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977727), am.bkj(1512977709)));
                    return this.mCropBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                if (value == null)
                    throw new NullReferenceException();
                var dummy = this.CropBox;
                mCropBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s TrimBox.
        /// </summary>
        [Category("Settings")]
        [Description("The TrimBox for the page.")]
        public XRect TrimBox
        {
            get
            {
                if (this.Doc == null)
                {
                    if (mTrimBox == null)
                        mTrimBox = new XRect();
                    if (!mIndirectObject.get_TrimBox(mTrimBox.mRect))
                        return null;
                    GC.KeepAlive(this);
                    return this.mTrimBox;
                }
                else
                {
                    if (mTrimBox == null)
                        mTrimBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977678), null));
                    return mTrimBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                var dummy = this.TrimBox;
                mTrimBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s ArtBox.
        /// </summary>
        [Category("Settings")]
        [Description("The ArtBox for the page.")]
        public XRect ArtBox
        {
            get
            {
                if (this.Doc == null)
                {
                    if (mArtBox == null)
                        mArtBox = new XRect();
                    if (!mIndirectObject.get_ArtBox(mArtBox.mRect))
                        return null;
                    GC.KeepAlive(this);
                    return this.mArtBox;
                }
                else
                {
                    if (mArtBox == null)
                        mArtBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977689), null));
                    return mArtBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                var dummy = this.ArtBox;
                mArtBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s BleedBox.
        /// </summary>
        [Category("Settings")]
        [Description("The BleedBox for the page.")]
        public XRect BleedBox
        {
            get
            {
                if (this.Doc == null)
                {
                    if (mBleedBox == null)
                        mBleedBox = new XRect();
                    if (!mIndirectObject.get_BleedBox(mBleedBox.mRect))
                        return null;
                    GC.KeepAlive(this);
                    return this.mBleedBox;
                }
                else
                {
                    if (mBleedBox == null)
                        mBleedBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512975083), null));
                    return mBleedBox.UpdateXRectFromDoc();
                }
            }
            set
            {
                var dummy = this.BleedBox;
                mBleedBox.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Page"/>'s Thumbnail.
        /// </summary>
        [Category("Settings")]
        [Description("The Thumbnail for the page.")]
        public PixMap Thumbnail
        {
            get
            {
                return GetIndirectObject(am.bkj(1512975099)) as PixMap;
            }
            set
            {
                SetIndirectObject(am.bkj(1512975099), value);
            }
        }

        /// <summary>
        /// Releases resources used by the <see cref="Page"/>.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Page.")]
        protected override void Dispose(bool disposing)
        {
            // Each cached box rectangle is disposed and cleared before the base object is
            // released.
            if (mMediaBox != null)
            {
                mMediaBox.Dispose();
                mMediaBox = null;
            }
            if (mCropBox != null)
            {
                mCropBox.Dispose();
                mCropBox = null;
            }
            if (mTrimBox != null)
            {
                mTrimBox.Dispose();
                mTrimBox = null;
            }
            if (mArtBox != null)
            {
                mArtBox.Dispose();
                mArtBox = null;
            }
            if (mBleedBox != null)
            {
                mBleedBox.Dispose();
                mBleedBox = null;
            }
            base.Dispose(disposing);
        }
    }
}
