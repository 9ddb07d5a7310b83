/*
 * Walks the pages of a Doc and parses each page's content data into an ArrayAtom of operands and
 * operators. From that content it follows references into form XObjects, pattern streams and
 * annotation appearance streams, and parses each of those in turn. Every parsed array is stored in
 * ArrayAtoms, keyed by the indirect object that owns it. A single seenIDs set is shared by all
 * object kinds, so each object is parsed at most once and repeated AddPages calls add to the same
 * results. Failures for a single object are appended to Log instead of being thrown. When
 * IncludeOffsets is set before pages are added, per-owner MetaData records byte offsets and stream
 * lengths, which GetStreamAndOffset and GetPositionAndLength use to map operators back to bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Operations
{
    [Category("Component")]
    [Description("Object to extract content stream arrays from one or more pages and related objects.")]
    public sealed class ContentStreamOperation
    {
        /// <summary>
        /// Makes sure preflight runs at most once per instance, even across several AddPages calls.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool preflighted;
        /// <summary>
        /// IDs of pages, annotations and streams already handled. One set covers all kinds, so a
        /// form that draws itself, or a stream shared by several pages, is parsed once and
        /// recursion stops.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> seenIDs = new HashSet<int>();
        /// <summary>
        /// Passed unchanged to every PageNeedsDeInline call, so whatever it gathers persists from
        /// page to page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> aaset = new HashSet<int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IndirectObject, ArrayAtom> arrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IndirectObject, MetaData> metaData = new Dictionary<IndirectObject, MetaData>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Annotation, List<StreamObject>> annotAPs = new Dictionary<Annotation, List<StreamObject>>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContentStreamOperation.MetaData lastMetaData = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc m_doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_ExternalizeImages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_Preflight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_IncludeAnnotations;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_UpdateAnnotationAppearances;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_IncludeFormXObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_IncludePatterns;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StringBuilder m_Log;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeOffsets;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string[] appearanceTypes = new string[]
        {
            am.bkj(1512993842),
            am.bkj(1512987189),
            am.bkj(1512994389)
        };
        /// <summary>
        /// Hidden so that an instance always has a Doc.
        /// </summary>
        private ContentStreamOperation() { }
        [Category("Settings"), Description("Contents constructor.")]
        public ContentStreamOperation(Doc doc)
        {
            if (doc == null)
            {
                throw PDFException.Transcode(new ArgumentNullException(am.bkj(1512973930)), false);
            }
            // Defaults: preflight on, images left inline, and annotations, appearance updates,
            // forms and patterns all followed.
            Doc = doc;
            ExternalizeImages = false;
            Preflight = true;
            IncludeAnnotations = true;
            UpdateAnnotationAppearances = true;
            IncludeFormXObjects = true;
            IncludePatterns = true;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc Doc
        {
            get { return m_doc; }
            private set { m_doc = value; }
        }
        public bool ExternalizeImages
        {
            get { return m_ExternalizeImages; }
            set { m_ExternalizeImages = value; }
        }
        public bool Preflight
        {
            get { return m_Preflight; }
            set { m_Preflight = value; }
        }
        public bool IncludeAnnotations
        {
            get { return m_IncludeAnnotations; }
            set { m_IncludeAnnotations = value; }
        }
        public bool UpdateAnnotationAppearances
        {
            get { return m_UpdateAnnotationAppearances; }
            set { m_UpdateAnnotationAppearances = value; }
        }
        public bool IncludeFormXObjects
        {
            get { return m_IncludeFormXObjects; }
            set { m_IncludeFormXObjects = value; }
        }
        public bool IncludePatterns
        {
            get { return m_IncludePatterns; }
            set { m_IncludePatterns = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IncludeOffsets
        {
            get { return includeOffsets; }
            set { includeOffsets = value; }
        }
        /// <summary>
        /// Returns the live dictionary field itself, so results added by later AddPages calls show
        /// up through the same reference.
        /// </summary>
        public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms
        {
            get { return arrayAtoms; }
        }
        /// <summary>
        /// Checks the one-entry cache first, then the dictionary, and creates and stores an empty
        /// record on a miss. It never returns null, and the record it returns becomes the new
        /// cached entry.
        /// </summary>
        private ContentStreamOperation.MetaData GetMetaData(IndirectObject owner)
        {
            if (lastMetaData != null && lastMetaData.Owner == owner)
            {
                return lastMetaData;
            }
            ContentStreamOperation.MetaData m = null;
            metaData.TryGetValue(owner, out m);
            if (m == null)
            {
                m = new ContentStreamOperation.MetaData();
                m.Owner = owner;
                metaData[owner] = m;
            }
            lastMetaData = m;
            return m;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IDictionary<Annotation, List<StreamObject>> AnnotationAPs
        {
            get { return annotAPs; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] AppearanceTypes
        {
            get { return appearanceTypes; }
            set { appearanceTypes = value; }
        }
        public StringBuilder Log
        {
            get { return m_Log; }
            set { m_Log = value; }
        }
        /// <summary>
        /// A document with no pages does nothing instead of throwing.
        /// </summary>
        public void AddPages()
        {
            int pc = Doc.PageCount;
            if (pc > 0)
            {
                AddPages(1, pc);
            }
        }
        /// <summary>
        /// Accepts only 1 to PageCount inclusive.
        /// </summary>
        public void AddPages(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > Doc.PageCount)
            {
                throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
            }
            AddPages(pageNumber, pageNumber);
        }
        /// <summary>
        /// The supplied layers are used instead of the page's own layers, and they are also what
        /// gets recorded for offset mapping.
        /// </summary>
        internal void AddPages(int pageNumber, StreamObject[] layers)
        {
            if (pageNumber < 1 || pageNumber > Doc.PageCount)
            {
                throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
            }
            DoPages(pageNumber, pageNumber, layers);
        }
        /// <summary>
        /// The range is inclusive, so AddPages(2, 4) handles pages 2, 3 and 4. An end before the
        /// start, or past PageCount, throws.
        /// </summary>
        public void AddPages(int startPageNumber, int endPageNumber)
        {
            int pc = Doc.PageCount;
            if (startPageNumber < 1 || startPageNumber > pc)
            {
                throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973694), startPageNumber, am.bkj(1512973729)), false);
            }
            if (endPageNumber < startPageNumber || endPageNumber > pc)
            {
                throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973632), endPageNumber, am.bkj(1512973652)), false);
            }
            DoPages(startPageNumber, endPageNumber, null);
        }
        internal bool Seen(IndirectObject io)
        {
            return seenIDs.Contains(io.ID);
        }
        /// <summary>
        /// A stream already seen, whether on its own or through a page, is skipped.
        /// </summary>
        internal void AddContentStream(StreamObject stream)
        {
            DoStream(stream);
        }
        /// <summary>
        /// Page content is parsed as the concatenation of its layer streams, so page offsets count
        /// across all layers. Each layer spans its length plus one separator byte. With lengths 100
        /// and 50, layer 0 covers offsets below 100 and layer 1 starts at 101. Offset 120 with
        /// length 10 maps to layer 1 at local offset 19, while offset 95 with length 10 crosses the
        /// boundary and throws. For a non-Page owner the offset is returned unchanged.
        /// </summary>
        internal Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length)
        {
            if (!IncludeOffsets)
            {
                throw new Exception(am.bkj(1513023258));
            }

            if (!(owner is Page))
            {
                return new Tuple<StreamObject, int>(owner as StreamObject, offset);
            }

            // Needs ContentStreamLengths, which DoPage only records when IncludeOffsets is set.
            ContentStreamOperation.MetaData md = GetMetaData(owner);

            int firstByte = 0;
            for (int i = 0; i < md.ContentStreamLengths.Length; i++)
            {
                int lastByte = firstByte + md.ContentStreamLengths[i];
                if (offset < lastByte)
                {
                    if (offset + length > lastByte)
                    {
                        throw new Exception(am.bkj(1513022718));
                    }
                    else
                    {
                        return new Tuple<StreamObject, int>(md.ContentStreams[i], offset - firstByte);
                    }
                }
                firstByte = lastByte + 1;
            }
            throw new Exception(am.bkj(1513022632));
        }
        /// <summary>
        /// Operands come before their operator in the array, so the span starts at the byte offset
        /// of the first operand and ends after the operator text. For example, operands at offsets
        /// 10, 12 and 14 with a two-character operator at 16 give start 10 and length 8.
        /// ByteOffsets must have one entry per array item, which only happens when IncludeOffsets
        /// was set.
        /// </summary>
        internal Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index)
        {
            ContentStreamOperation.MetaData md = GetMetaData(owner);
            OpAtom op = (OpAtom)array[index];
            int paramCount = OpAtom.GetParameters(array, index).Length;
            int startIndex = md.ByteOffsets[index - paramCount];
            int endIndex = md.ByteOffsets[index] + op.Text.Length;
            return new Tuple<int, int>(startIndex, endIndex - startIndex);
        }
        /// <summary>
        /// Changes Doc.PageNumber for each page, so afterwards the document's current page is
        /// endPage. Each page object is looked up through Doc.Page.
        /// </summary>
        private void DoPages(int startPage, int endPage, StreamObject[] layers)
        {
            if (Preflight && !preflighted)
            {
                preflighted = true;
                PageContentUtilities.DoPreflight(Doc);
            }
            for (int i = startPage; i <= endPage; i++)
            {
                Doc.PageNumber = i;
                Page page = (Page)Doc.ObjectSoup[Doc.Page];
                DoPage(page, layers);
            }
        }
        /// <summary>
        /// Skips null or already-seen pages, and marks the page as seen before any work so a
        /// failure is not retried.
        /// </summary>
        private void DoPage(Page page, StreamObject[] layers)
        {
            if (page == null || seenIDs.Contains(page.ID))
            {
                return;
            }
            seenIDs.Add(page.ID);
            // De-inlining happens before the content is read, so the parsed arrays reflect the
            // externalized images.
            if (ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, IncludeAnnotations, aaset))
            {
                page.DeInline(true);
            }
            try
            {
                if (layers == null)
                {
                    layers = page.GetLayers();
                }
                // The same layers array goes to GetContentData and GetContentDataLengths, so the
                // recorded lengths match the concatenated bytes that were parsed.
                DoIndirectObject(page, page.GetContentData(layers));
                if (IncludeOffsets)
                {
                    ContentStreamOperation.MetaData md = GetMetaData(page);
                    md.ContentStreams = layers;
                    md.ContentStreamLengths = page.GetContentDataLengths(layers);
                }
            }
            catch (Exception ex)
            {
                // A content failure is logged, and the page's annotations are still processed
                // below.
                LogMessage(string.Format(am.bkj(1513028446), page.ID, ex.Message));
            }

            if (!IncludeAnnotations)
            {
                return;
            }
            foreach (Annotation annot in page.GetAnnotations())
            {
                DoAnnotation(annot);
            }
        }
        /// <summary>
        /// Registers an empty list before looking for an appearance, so every visited annotation
        /// appears in AnnotationAPs even when it has none.
        /// </summary>
        private void DoAnnotation(Annotation a)
        {
            if (a == null || seenIDs.Contains(a.ID))
            {
                return;
            }

            seenIDs.Add(a.ID);
            List<StreamObject> apList = new List<StreamObject>();
            annotAPs[a] = apList;
            StreamObject so;

            Atom ap = a.Resolve(Atom.GetItem(a.Atom, am.bkj(1512976453)));
            // A missing appearance is regenerated only when UpdateAnnotationAppearances is set,
            // and then looked up again.
            if (ap == null && UpdateAnnotationAppearances)
            {
                a.UpdateAppearance();
                ap = a.Resolve(Atom.GetItem(a.Atom, am.bkj(1512976453)));
            }
            if (ap == null)
            {
                return;
            }

            foreach (string key in AppearanceTypes)
            {
                Atom apt = Atom.GetItem(ap, key);
                // Each appearance entry is either a stream itself or a dictionary of state
                // streams. Both cases are parsed as forms and recorded.
                so = a.ResolveObj(apt) as StreamObject;
                if (so != null)
                {
                    DoFormStream(so);
                    apList.Add(so);
                }
                else
                {
                    DictAtom apdict = a.Resolve(apt) as DictAtom;
                    if (apdict != null)
                    {
                        foreach (KeyValuePair<string, Atom> kv in apdict)
                        {
                            so = a.ResolveObj(kv.Value) as StreamObject;
                            if (so == null)
                            {
                                // Dictionary entries that do not resolve to a stream are logged
                                // and skipped, and the remaining states are still processed.
                                LogMessage(string.Format(am.bkj(1513028356), a.ID, kv.Key));
                                continue;
                            }
                            DoFormStream(so);
                            apList.Add(so);
                        }
                    }
                }
            }
        }
        private void DoFormStream(StreamObject so)
        {
            DoStream(so);
        }
        private void DoPatternStream(StreamObject st)
        {
            DoStream(st);
        }
        /// <summary>
        /// Parses a stream's decompressed bytes as content, following forms and patterns from
        /// there.
        /// </summary>
        private void DoStream(StreamObject st)
        {
            if (st == null || seenIDs.Contains(st.ID))
            {
                return;
            }

            // Marked as seen before parsing, so a form or pattern that refers back to this stream
            // ends the recursion.
            seenIDs.Add(st.ID);
            byte[] data = null;
            try
            {
                // The first call, with a null buffer, is used only to size the array; the second
                // call fills it.
                data = new byte[st.CopyDecompressedData(null, 0, int.MaxValue)];
                st.CopyDecompressedData(data, 0, int.MaxValue);
            }
            catch (Exception ex)
            {
                // On failure the stream stays marked as seen, so it is not tried again.
                LogMessage(string.Format(am.bkj(1513027782), st.ID, ex.Message));
            }
            if (data != null)
            {
                DoIndirectObject(st, data);
            }
        }
        /// <summary>
        /// Parses data into an array, records it for container, then recurses into the form
        /// XObjects and patterns that the content names.
        /// </summary>
        private void DoIndirectObject(IndirectObject container, byte[] data)
        {
            IList<int> offsets = null;
            // Offsets are only collected when IncludeOffsets is set; otherwise ByteOffsets is
            // stored as null.
            ArrayAtom array = IncludeOffsets ? ArrayAtom.FromContentStream(data, out offsets) : ArrayAtom.FromContentStream(data);
            ContentStreamOperation.MetaData md = GetMetaData(container);
            arrayAtoms[container] = array;
            md.ArrayAtom = array;
            md.ByteOffsets = offsets;

            if (IncludeFormXObjects)
            {
                // A set, so a form drawn many times is resolved once per container.
                HashSet<string> formNames = new HashSet<string>();
                IList<Tuple<string, int>> doPositions = OpAtom.Find(array, new string[] { am.bkj(1512966638) });
                for (int i = 0; i < doPositions.Count; i++)
                {
                    Atom[] paramList = OpAtom.GetParameters(array, doPositions[i].Item2);
                    if (paramList == null)
                    {
                        LogMessage(string.Format(am.bkj(1513027726), container.ID, doPositions[i].Item2));
                    }
                    else
                    {
                        // Only the first operand of each operator found through doPositions is
                        // taken as the resource name.
                        formNames.Add(((NameAtom)paramList[0]).Text);
                    }
                }
                if (formNames.Count > 0)
                {
                    Dictionary<string, Atom> formXObjects = new Dictionary<string, Atom>();
                    // A new visited set on each call, so resource lookups here do not share state
                    // with seenIDs.
                    container.GetResourcesByType(container.ID, am.bkj(1512967730), false, false, false, true, new HashSet<int>(), null, formXObjects);
                    foreach (string name in formNames)
                    {

                        Atom formAtom = null;
                        // A name absent from the resources leaves formAtom null before it is
                        // resolved.
                        formXObjects.TryGetValue(name, out formAtom);
                        StreamObject formObj = container.ResolveObj(formAtom) as StreamObject;
                        if (formObj == null)
                        {
                            LogMessage(string.Format(am.bkj(1513027654), container.ID, name));
                        }
                        else if (formObj is FormXObject)
                        {
                            DoFormStream(formObj);
                        }
                    }
                }
            }
            if (!IncludePatterns)
            {
                return;
            }
            HashSet<string> patternNames = new HashSet<string>();
            IList<Tuple<string, int>> csPositions = OpAtom.Find(array, new string[] { am.bkj(1512967913), am.bkj(1512967911) });
            for (int i = 0; i < csPositions.Count; i++)
            {
                // The operand just before a matching operator is inspected; at index 0 there is
                // none, so that case is logged.
                Atom csAtom = csPositions[i].Item2 > 0 ? array[csPositions[i].Item2 - 1] : null;
                if (csAtom is NumAtom)
                {
                    // Numeric operands are skipped; only name operands are treated as pattern
                    // names.
                    continue;
                }

                if (csAtom is NameAtom)
                {
                    patternNames.Add(((NameAtom)csAtom).Text);
                }
                else
                {
                    LogMessage(string.Format(am.bkj(1513027589), container.ID, csPositions[i].Item2));
                }
            }
            if (patternNames.Count <= 0)
            {
                return;
            }

            Dictionary<string, Atom> patterns = new Dictionary<string, Atom>();
            container.GetResourcesByType(container.ID, am.bkj(1512979390), false, false, false, true, new HashSet<int>(), null, patterns);
            foreach (string name in patternNames)
            {

                Atom formAtom = null;
                patterns.TryGetValue(name, out formAtom);
                IndirectObject pattern = container.ResolveObj(formAtom);
                if (pattern == null)
                {
                    LogMessage(string.Format(am.bkj(1513027654), container.ID, name));
                }
                else if (pattern is StreamObject)
                {
                    // A pattern stream is parsed only when its dictionary has this item; otherwise
                    // the gap is logged.
                    if (Atom.GetItem(pattern.Atom, am.bkj(1513009548)) == null)
                    {
                        LogMessage(string.Format(am.bkj(1513028054), container.ID, name));
                    }
                    else
                    {
                        DoPatternStream((StreamObject)pattern);
                    }
                }
            }
        }
        /// <summary>
        /// The builder is created on the first message, so Log stays null until a problem occurs
        /// unless the caller assigns one.
        /// </summary>
        private void LogMessage(string message)
        {
            if (Log == null)
            {
                Log = new StringBuilder();
            }
            Log.AppendLine(message);
        }
        /// <summary>
        /// Per-owner record. ContentStreams and ContentStreamLengths are only filled for pages when
        /// IncludeOffsets is set, and ByteOffsets is null when offsets were not collected.
        /// </summary>
        private sealed class MetaData
        {
            private IndirectObject owner;
            private ArrayAtom array;
            private IList<int> offsets;
            private StreamObject[] cs;
            private int[] csLengths;

            public IndirectObject Owner
            {
                get { return owner; }
                set { owner = value; }
            }
            public ArrayAtom ArrayAtom
            {
                get { return array; }
                set { array = value; }
            }
            public IList<int> ByteOffsets
            {
                get { return offsets; }
                set { offsets = value; }
            }
            public StreamObject[] ContentStreams
            {
                get { return cs; }
                set { cs = value; }
            }
            public int[] ContentStreamLengths
            {
                get { return csLengths; }
                set { csLengths = value; }
            }
        }
    }
}
