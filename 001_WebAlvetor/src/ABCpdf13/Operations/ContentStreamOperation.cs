/*
 * Builds parsed content arrays for pages and for the streams they draw on, and keys each array by
 * the object that owns it. AddPages checks the page range, runs the preflight at most once, and
 * passes each page to AddPageContent. That method parses the page's layers into one array and then
 * adds the page's annotation appearance streams. Each parse is scanned by AddToSelection for
 * operators that name resources, and the form XObjects and other streams it resolves are added in
 * turn. The shared `seen` ID set makes every object process only once, which also stops reference
 * cycles. Failures go into Log instead of being thrown. When IncludeOffsets is set before objects
 * are added, each owner's Sequence records the positions that GetStreamAndOffset and
 * GetPositionAndLength later read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Object to extract content stream arrays from one or more pages and related objects.
    /// </summary>
    [Category("Component")]
    [Description("Object to extract content stream arrays from one or more pages and related objects.")]
    public sealed class ContentStreamOperation
    {
        /// <summary>
        /// Private so that every instance is built around a non-null Doc.
        /// </summary>
        private ContentStreamOperation()
        {
        }

        /// <summary>
        /// Contents constructor.
        /// </summary>
        [Category("Settings")]
        [Description("Contents constructor.")]
        public ContentStreamOperation(Doc doc)
        {
            if (doc == null) throw PDFException.Transcode(new System.ArgumentNullException(am.bkj(1512973930)), false);
            // Everything is included by default, while ExternalizeImages and IncludeOffsets start
            // as false.
            SetDoc(doc);
            ExternalizeImages = false;
            Preflight = true;
            IncludeAnnotations = true;
            UpdateAnnotationAppearances = true;
            IncludeFormXObjects = true;
            IncludePatterns = true;
        }

        /// <summary>
        /// IDs of pages, annotations and streams already handled. Because nothing removes entries,
        /// adding the same object again on this instance has no effect.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> seen = new HashSet<int>();

        /// <summary>
        /// Passed through to PageNeedsDeInline for every page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> deinlined = new HashSet<int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IndirectObject, ArrayAtom> arrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
        /// <summary>
        /// One Sequence per owner, which holds the array plus the offset data when it is enabled.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IndirectObject, Sequence> sequences = new Dictionary<IndirectObject, Sequence>();
        /// <summary>
        /// Makes sure DoPreflight runs no more than once per instance, however many AddPages calls
        /// are made.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool preflightDone;
        /// <summary>
        /// Maps each annotation to the appearance streams found for it. The list can be empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Annotation, List<StreamObject>> aps = new Dictionary<Annotation, List<StreamObject>>();
        /// <summary>
        /// Caches the last Sequence returned by GetSequence to save a dictionary lookup on repeated
        /// calls for the same owner.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Sequence lastSequence;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc doc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool externalizeImages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool preflight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeAnnotations;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool updateAnnotationAppearances;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeFormXObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includePatterns;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeOffsets;
        /// <summary>
        /// Called once for each owner whose array was stored, after its referenced streams have
        /// been added. A page's forms therefore report before the page does, and a failed parse is
        /// never reported.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Action<IndirectObject> OnAdded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StringBuilder log;
        /// <summary>
        /// The keys read from an annotation's appearance entry, in this order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string[] appearanceTypes = new[] { am.bkj(1512993842), am.bkj(1512987189), am.bkj(1512994389) };

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc Doc
        {
            get
            {
                return doc;
            }
        }

        private void SetDoc(Doc doc)
        {
            this.doc = doc;
        }

        public bool ExternalizeImages
        {
            get
            {
                return externalizeImages;
            }
            set
            {
                externalizeImages = value;
            }
        }

        public bool Preflight
        {
            get
            {
                return preflight;
            }
            set
            {
                preflight = value;
            }
        }

        public bool IncludeAnnotations
        {
            get
            {
                return includeAnnotations;
            }
            set
            {
                includeAnnotations = value;
            }
        }

        public bool UpdateAnnotationAppearances
        {
            get
            {
                return updateAnnotationAppearances;
            }
            set
            {
                updateAnnotationAppearances = value;
            }
        }

        public bool IncludeFormXObjects
        {
            get
            {
                return includeFormXObjects;
            }
            set
            {
                includeFormXObjects = value;
            }
        }

        public bool IncludePatterns
        {
            get
            {
                return includePatterns;
            }
            set
            {
                includePatterns = value;
            }
        }

        public bool IncludeOffsets
        {
            get
            {
                return includeOffsets;
            }
            set
            {
                includeOffsets = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers are seen by this instance.
        /// </summary>
        public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms
        {
            get
            {
                return arrayAtoms;
            }
        }
        /// <summary>
        /// Drops the owner from both maps and clears the cache if it points at that owner. Because
        /// the ID remains in `seen`, adding the owner again is ignored.
        /// </summary>
        internal void RemoveOwner(IndirectObject owner)
        {
            ArrayAtoms.Remove(owner);
            sequences.Remove(owner);
            if (lastSequence != null && (object)lastSequence.Owner == (object)owner) lastSequence = null;
        }

        /// <summary>
        /// Never returns null: an owner that has no entry gets a new empty Sequence, which is
        /// stored and cached. The cache match uses reference identity.
        /// </summary>
        private Sequence GetSequence(IndirectObject io)
        {
            if (lastSequence != null && (object)lastSequence.Owner == (object)io) return lastSequence;
            Sequence sequence = null;
            sequences.TryGetValue(io, out sequence);
            if (sequence == null)
            {
                sequence = new Sequence();
                sequence.Owner = io;
                sequences[io] = sequence;
            }
            lastSequence = sequence;
            return sequence;
        }

        public IDictionary<Annotation, List<StreamObject>> AnnotationAPs
        {
            get
            {
                return aps;
            }
        }

        internal string[] AppearanceTypes
        {
            get
            {
                return appearanceTypes;
            }
            set
            {
                appearanceTypes = value;
            }
        }

        /// <summary>
        /// Stays null until the first message is logged.
        /// </summary>
        public StringBuilder Log
        {
            get
            {
                return log;
            }
            set
            {
                log = value;
            }
        }

        /// <summary>
        /// A document with no pages does nothing.
        /// </summary>
        public void AddPages()
        {
            int count = Doc.PageCount;
            if (count > 0) AddPages(1, count);
        }
        public void AddPages(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > Doc.PageCount) throw PDFException.Transcode(new System.ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
            AddPages(pageNumber, pageNumber);
        }
        public void AddPages(int pageNumber, StreamObject[] layers)
        {
            if (pageNumber < 1 || pageNumber > Doc.PageCount) throw PDFException.Transcode(new System.ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
            AddPages(pageNumber, pageNumber, layers);
        }
        /// <summary>
        /// Page numbers start at 1, and the range must satisfy 1 ≤ start ≤ end ≤ PageCount.
        /// </summary>
        public void AddPages(int startPageNumber, int endPageNumber)
        {
            int count = Doc.PageCount;
            if (startPageNumber < 1 || startPageNumber > count) throw PDFException.Transcode(new System.ArgumentOutOfRangeException(am.bkj(1512973694), startPageNumber, am.bkj(1512973729)), false);
            if (endPageNumber < startPageNumber || endPageNumber > count) throw PDFException.Transcode(new System.ArgumentOutOfRangeException(am.bkj(1512973632), endPageNumber, am.bkj(1512973652)), false);
            AddPages(startPageNumber, endPageNumber, null);
        }
        /// <summary>
        /// Leaves Doc.PageNumber on the last page processed.
        /// </summary>
        private void AddPages(int startPageNumber, int endPageNumber, StreamObject[] layers)
        {
            if (Preflight && !preflightDone)
            {
                preflightDone = true;
                PageContentUtilities.DoPreflight(Doc);
            }
            for (int i = startPageNumber; i <= endPageNumber; i++)
            {
                Doc.PageNumber = i;
                // Looks up the current page's object through Doc.Page after PageNumber has been
                // set.
                var page = (Page)Doc.ObjectSoup[Doc.Page];
                AddPageContent(page, layers);
            }
        }
        public bool Seen(IndirectObject io)
        {
            return seen.Contains(io.ID);
        }
        /// <summary>
        /// The stream is treated as its own owner, which is the same path used for form XObjects.
        /// </summary>
        public void AddContentStream(StreamObject stream)
        {
            AddStreamToSelection(stream);
        }
        /// <summary>
        /// Maps an offset in a page's combined content to the layer and local offset. An owner that
        /// is not a page is returned as is; the result is null when it is not a StreamObject. With
        /// layer lengths [100, 50], layer 0 covers offsets 0–99 and layer 1 starts at 101, so
        /// offset 120 becomes (layer 1, 19). A span that runs past the end of its layer throws, and
        /// so does an offset beyond every layer.
        /// </summary>
        internal Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length)
        {
            if (!IncludeOffsets) throw new Exception(am.bkj(1513023258));
            if (owner is Page == false) return new Tuple<StreamObject, int>(owner as StreamObject, offset);
            Sequence sequence = GetSequence(owner);
            int lastEnd = 0;
            for (int i = 0; i < sequence.Lengths.Length; i++)
            {
                int end = lastEnd + sequence.Lengths[i];
                if (offset < end)
                {
                    if (offset + length > end) throw new Exception(am.bkj(1513022718));
                    return new Tuple<StreamObject, int>(sequence.Layers[i], offset - lastEnd);
                }
                lastEnd = end + 1; // assuming a space between streams is OK
            }
            throw new Exception(am.bkj(1513022632));
        }
        /// <summary>
        /// Gives the position of an operator together with its operands. The start is the offset of
        /// the first parameter, and the end is the operator's offset plus the length of its text.
        /// For an operator at index 2 with two parameters, Offsets[0] = 10 and Offsets[2] = 18, and
        /// an operator text two characters long, the result is (10, 10). Offsets must have been
        /// recorded, so IncludeOffsets has to be set.
        /// </summary>
        public Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index)
        {
            Sequence sequence = GetSequence(owner);
            OpAtom op = (OpAtom)array[index];
            int pCount = OpAtom.GetParameters(array, index).Length;
            int start = sequence.Offsets[index - pCount];
            int end = sequence.Offsets[index] + op.Text.Length;
            return new Tuple<int, int>(start, end - start);
        }

        private void AddPageContent(Page page, StreamObject[] layers)
        {
            // The page is marked as seen before any work is done, so a failure does not lead to
            // another attempt.
            if (page == null || seen.Contains(page.ID)) return;
            seen.Add(page.ID);
            // De-inlining happens before the layers are fetched and parsed, so the parse sees the
            // page after the change.
            if (ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, IncludeAnnotations, deinlined)) page.DeInline(true);
            try
            {
                if (layers == null) layers = page.GetLayers();
                AddToSelection(page, null, layers);
                if (IncludeOffsets)
                {
                    // The layers and their data lengths are saved so that GetStreamAndOffset can
                    // split the page's combined offsets.
                    var sequence = GetSequence(page);
                    sequence.Layers = layers;
                    {
                        sequence.Lengths = page.GetContentDataLengths(layers);
                    }
                }
            }
            catch (Exception ex)
            {
                // An error while parsing or measuring the page is logged, and its annotations are
                // still processed.
                AddToLog(String.Format(am.bkj(1513028446), page.ID, ex.Message));
            }
            if (!IncludeAnnotations) return;
            foreach (var ann in page.GetAnnotations()) AddToSelection(ann);
        }

        /// <summary>
        /// Adds an annotation's appearance streams. When the entry is absent and
        /// UpdateAnnotationAppearances is on, the appearance is regenerated and the entry is read
        /// again.
        /// </summary>
        private void AddToSelection(Annotation ann)
        {
            if (ann == null || seen.Contains(ann.ID)) return;
            seen.Add(ann.ID);
            List<StreamObject> normalAPs = new List<StreamObject>();
            // The map entry is created before any lookups, so every annotation that has been
            // handled has an entry even when no appearance is found.
            aps[ann] = normalAPs;
            var apAtom = ann.Resolve(Atom.GetItem(ann.Atom, am.bkj(1512976453)));
            if (apAtom == null && UpdateAnnotationAppearances)
            {
                ann.UpdateAppearance();
                apAtom = ann.Resolve(Atom.GetItem(ann.Atom, am.bkj(1512976453)));
            }
            if (apAtom == null) return;

            foreach (string suffix in AppearanceTypes)
            {
                Atom apNode = Atom.GetItem(apAtom, suffix);
                {
                    // A key that resolves straight to a stream is added, and the state-dictionary
                    // check for it is skipped.
                    var stream = ann.ResolveObj(apNode) as StreamObject;
                    if (stream != null)
                    {
                        AddToSelection(stream);
                        normalAPs.Add(stream);
                        continue;
                    }
                }
                // Otherwise the key may lead to a dictionary of states. Each state that resolves
                // to a stream is added, and each one that does not is logged.
                var apState = ann.Resolve(apNode) as DictAtom;
                if (apState != null)
                {
                    foreach (KeyValuePair<string, Atom> item in apState)
                    {
                        var stream = ann.ResolveObj(item.Value) as StreamObject;
                        if (stream == null)
                        {
                            AddToLog(String.Format(am.bkj(1513028356), ann.ID, item.Key));
                        }
                        else
                        {
                            AddToSelection(stream);
                            normalAPs.Add(stream);
                        }
                    }
                }
            }
        }

        private void AddToSelection(StreamObject stream)
        {
            AddStreamToSelection(stream);
        }

        private void AddLayerToSelection(StreamObject stream)
        {
            AddStreamToSelection(stream);
        }

        /// <summary>
        /// Every stream-adding path ends here. The seen check comes before recursion, so a form
        /// that references itself stops here.
        /// </summary>
        private void AddStreamToSelection(StreamObject stream)
        {
            if (stream == null || seen.Contains(stream.ID)) return;
            seen.Add(stream.ID);
            AddToSelection((IndirectObject)stream, stream, null);
        }

        /// <summary>
        /// Parses one owner's content and then follows its resource references. A stream is parsed
        /// on its own, while a page is parsed from its layer list. Offsets remain null when
        /// IncludeOffsets is off.
        /// </summary>
        private void AddToSelection(IndirectObject owner, StreamObject stream, StreamObject[] layers)
        {
            IList<int> offsets = null;
            ArrayAtom array;
            try
            {
                array =
                stream != null ?
                (IncludeOffsets ? ArrayAtom.FromContentLayer(stream, out offsets) : ArrayAtom.FromContentLayer(stream))
                :
                (IncludeOffsets ? ArrayAtom.FromContentLayers(layers, out offsets) : ArrayAtom.FromContentLayers(layers));
            }
            catch (Exception ex)
            {
                // A parse failure stops this owner: no array is stored, no references are
                // followed, and OnAdded is not called.
                AddToLog(ex.Message);
                return;
            }
            Sequence sequence = GetSequence(owner);
            arrayAtoms[owner] = array;
            sequence.Array = array;
            sequence.Offsets = offsets;
            if (IncludeFormXObjects)
            {
                HashSet<string> usedXNames = new HashSet<string>();
                // Find returns pairs in which Item2 is the operator's index in the array. The
                // first parameter of each match is used as the resource name.
                var xNames = OpAtom.Find(array, new string[] { am.bkj(1512966638) });
                for (int i = 0; i < xNames.Count; i++)
                {
                    ValAtom[] parameters = OpAtom.GetParameters(array, xNames[i].Item2);
                    if (parameters == null)
                    {
                        AddToLog(String.Format(am.bkj(1513027726), owner.ID, xNames[i].Item2));
                        continue;
                    }
                    // The set removes duplicates, so a name drawn many times is resolved once.
                    usedXNames.Add(((NameAtom)parameters[0]).Text);
                }
                if (usedXNames.Count > 0)
                {
                    Dictionary<string, Atom> xAtoms = new Dictionary<string, Atom>();
                    // The owner's resources of the requested type are loaded into xAtoms, keyed by
                    // name.
                    owner.GetResourcesByType(owner.ID, am.bkj(1512967730), false, false, false, true, new HashSet<int>(), null, xAtoms);
                    foreach (var usedXName in usedXNames)
                    {
                        Atom formAtom = null;
                        xAtoms.TryGetValue(usedXName, out formAtom);
                        // A name missing from xAtoms leaves formAtom null. That case, and any
                        // result that is not a stream, is logged.
                        var io = owner.ResolveObj(formAtom);
                        if (io == null || io is StreamObject == false)
                        {
                            AddToLog(String.Format(am.bkj(1513027654), owner.ID, usedXName));
                            continue;
                        }
                        // A stream that is not a FormXObject is neither added nor logged.
                        if (io is FormXObject) AddToSelection((StreamObject)io);
                    }
                }
            }
            if (IncludePatterns)
            {
                HashSet<string> usedPatternNames = new HashSet<string>();
                var patternNames = OpAtom.Find(array, new string[] { am.bkj(1512967913), am.bkj(1512967911) });
                for (int i = 0; i < patternNames.Count; i++)
                {
                    // The operand directly before the operator is the one checked. A match at
                    // index 0 has no operand and is logged.
                    var patternRef = patternNames[i].Item2 > 0 ? array[patternNames[i].Item2 - 1] : null;
                    if (patternRef is NameAtom == false)
                    {
                        // Numeric operands are skipped without a log entry. Operands of any other
                        // kind that are not names are logged.
                        if (patternRef is NumAtom == false) AddToLog(String.Format(am.bkj(1513027589), owner.ID, patternNames[i].Item2));
                        continue;
                    }
                    usedPatternNames.Add(((NameAtom)patternRef).Text);
                }
                if (usedPatternNames.Count > 0)
                {
                    Dictionary<string, Atom> patternAtoms = new Dictionary<string, Atom>();
                    owner.GetResourcesByType(owner.ID, am.bkj(1512979390), false, false, false, true, new HashSet<int>(), null, patternAtoms);
                    foreach (var usedPatternName in usedPatternNames)
                    {
                        Atom patternAtom = null;
                        patternAtoms.TryGetValue(usedPatternName, out patternAtom);
                        var io = owner.ResolveObj(patternAtom);
                        if (io == null)
                        {
                            AddToLog(String.Format(am.bkj(1513027654), owner.ID, usedPatternName));
                            continue;
                        }
                        if (io is StreamObject == false)
                        {
                            // Resources that resolve to objects other than streams are passed over
                            // without logging.
                            continue; // not an error
                        }
                        // A stream that lacks the required key is logged and is not added.
                        if (Atom.GetItem(io.Atom, am.bkj(1513009548)) == null)
                        {
                            AddToLog(String.Format(am.bkj(1513028054), owner.ID, usedPatternName));
                            continue;
                        }
                        AddLayerToSelection((StreamObject)io);
                    }
                }
            }
            if (OnAdded != null) OnAdded(owner);
        }

        /// <summary>
        /// Creates the log on first use, and each message goes on its own line.
        /// </summary>
        private void AddToLog(string msg)
        {
            if (Log == null) Log = new StringBuilder();
            Log.AppendLine(msg);
        }

        /// <summary>
        /// Record kept for one owner. Offsets is index-aligned with Array's items. Layers and
        /// Lengths are set only for pages added while IncludeOffsets is on.
        /// </summary>
        internal class Sequence
        {
            private IndirectObject owner;
            private ArrayAtom array;
            private IList<int> offsets;
            private StreamObject[] layers;
            private int[] lengths;

            public IndirectObject Owner
            {
                get { return owner; }
                set { owner = value; }
            }

            public ArrayAtom Array
            {
                get { return array; }
                set { array = value; }
            }

            public IList<int> Offsets
            {
                get { return offsets; }
                set { offsets = value; }
            }

            public StreamObject[] Layers
            {
                get { return layers; }
                set { layers = value; }
            }

            public int[] Lengths
            {
                get { return lengths; }
                set { lengths = value; }
            }
        }
    }
}
