/*
 * Wraps one dictionary atom and exposes its font metric, style and embedded-file entries as typed
 * properties. The constructors either wrap an existing atom or indirect object, throwing when it
 * is not a dictionary, or create a new one under a related element's host. Scalar properties read
 * and write the dictionary on every call. Element-valued properties keep their result in protected
 * fields that ClearCache resets. Validate reads the entries in a fixed order, reports missing or
 * wrong values, and recurses into nested elements; GetEntryVersion maps entry keys to the PDF
 * versions that introduce them.
 */
namespace WebAlvetor.ABCpdf12.Elements {
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// This table contains font metrics, style information, and
    /// font embedding options.
    /// </summary>
    public class FontDescriptorElement : Element {
        #region Ctors

        /// <summary>
        /// Creates a new indirect FontDescriptorElement.
        /// </summary>
        public FontDescriptorElement() {
            // Every other constructor chains to this one with this(), so each instance starts as
            // indirect before any Assign or Create runs.
            Indirect = true;
        }

        /// <summary>
        /// Creates a new FontDescriptorElement instance that encapsulates
        /// the PDF font descriptor dictionary object specified by the indirect atom.
        /// </summary>
        /// <param name="atom">The indirect atom containing the hidden font descriptor dictionary object.</param>
        /// <param name="host">The indirect object that contains the specified atom.</param>
        public FontDescriptorElement(Atom atom, IndirectObject host) : this() {
            // Assign returns false when the base assignment fails or when the atom is not a
            // dictionary, and the constructor turns that into an ArgumentException instead of
            // leaving a half-wrapped instance.
            if (!Assign(atom, host))
                throw new System.ArgumentException(Atom.GetFromTable(1512992882));
        }

        /// <summary>
        /// Creates a new FontDescriptorElement instance that encapsulates
        /// the PDF font descriptor dictionary object specified by the indirect object.
        /// </summary>
        /// <param name="obj">The indirect IndirectObject containing the font descriptor dictionary.</param>
        public FontDescriptorElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new System.ArgumentException(Atom.GetFromTable(1512992830));
        }

        /// <summary>
        /// Creates a new FontDescriptorElement instance.
        /// </summary>
        /// <param name="relation">The element that determines the indirect status of instance (unless overridden).</param>
        /// <param name="options">Optional. A value that specifies the indirect status of the object.</param>
        public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // With CreationOptions.Default neither assignment runs, so Indirect keeps the true
            // value set by the parameterless constructor. Both assignments come before Create, so
            // Create runs with the final Indirect value.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Assign

        override public bool Assign(Atom atom, IndirectObject host) {
            // The && evaluates base.Assign first, so the DictAtom test only runs after a
            // successful base assignment; any atom that is not a dictionary, such as an array or a
            // number, makes this return false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion

        #region Clone

        override public object Clone() {
            // Passing the current Indirect flag makes the copy keep the same direct or indirect
            // status as this instance.
            return Clone<FontDescriptorElement>(this, Indirect);
        }
        #endregion

        #region Standard Interface

        /// <summary>
        /// The base class's required keys are added first and the nine keys listed here are
        /// appended after them, so the list grows and is never replaced.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Atom.GetFromTable(1512978064), Atom.GetFromTable(1513010543), Atom.GetFromTable(1513010558), Atom.GetFromTable(1512979633), Atom.GetFromTable(1513010506), Atom.GetFromTable(1512979552), Atom.GetFromTable(1512979581), Atom.GetFromTable(1513010520), Atom.GetFromTable(1513010472) });
        }

        /// <summary>
        /// A non-NONE answer from the base class takes precedence over everything below. A null
        /// entry, or a key that matches no branch, falls through and returns PDFVersion.NONE.
        /// </summary>
        override public PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.NONE) return version;
            if (entry == null) return version;
            // The array is rebuilt on every call. It holds the keys that need no more than the
            // first version and is consulted only after every specific branch below has failed to
            // match.
            string[] pdf10Entries = {
                Atom.GetFromTable(1512978064), Atom.GetFromTable(1513010543), Atom.GetFromTable(1513010558),
                Atom.GetFromTable(1512979633), Atom.GetFromTable(1513010506), Atom.GetFromTable(1512979552),
                Atom.GetFromTable(1512979581), Atom.GetFromTable(1513007778), Atom.GetFromTable(1513010520),
                Atom.GetFromTable(1513007804), Atom.GetFromTable(1513010472), Atom.GetFromTable(1513007813),
                Atom.GetFromTable(1513010468), Atom.GetFromTable(1513010487), Atom.GetFromTable(1513007774),
                Atom.GetFromTable(1513010438), Atom.GetFromTable(1512998443), Atom.GetFromTable(1513007725)
            };
            // The branches compare strings by value and stop at the first match; no key appears in
            // two of them, so their order does not change the result. Some results combine flags,
            // for example the EntryCharSet key yields PDF11 | PDF20Deprecated, giving both the
            // minimum version and a deprecation marker.
            if (entry == Atom.GetFromTable(1513010449) || entry == Atom.GetFromTable(1513007863)
                || entry == Atom.GetFromTable(1513007846) || entry == Atom.GetFromTable(1512994795))
                version = PDFVersion.PDF15;
            else if (entry == Atom.GetFromTable(1513007758))
                version = PDFVersion.PDF11;
            else if (entry == Atom.GetFromTable(1512964471))
                version = PDFVersion.PDF12;
            else if (entry == Atom.GetFromTable(1512965834))
                version = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
            else if (entry == Atom.GetFromTable(1513007825))
                version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (System.Array.IndexOf(pdf10Entries, entry) >= 0)
                version = PDFVersion.PDF10;
            return version;

        }

        /// <summary>
        /// When true, Validate skips the missing-entry reports for the bounding box, ascent,
        /// descent and vertical stem. The other required-entry checks still apply. The backing
        /// field defaults to false, so these checks are on unless a caller sets this.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ValidateAsType3Font {
            get { return mValidateAsType3Font; }
            set { mValidateAsType3Font = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mValidateAsType3Font;

        /// <summary>
        /// A return inside the try still runs the finally block, so Finish(this) is paired with
        /// Start(this) and ValidationContext is cleared on every path, including an early return
        /// and an exception.
        /// </summary>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set only for the duration of this call; the Ref checks on
                // the font file streams and the CIDSet below report through it.
                ValidationContext = validation;
                // Each validation.Start(key) comes immediately before the read and checks for that
                // key, so any report made between two Start calls follows the Start for its own
                // key.
                validation.Start(Atom.GetFromTable(1512978064));
                string type = EntryType;
                if (type == null) validation.ReportMissingRequiredEntry();
                // A null type is only reported as missing. The value check runs only for a present
                // type that differs from the expected name, so one absent entry never produces two
                // reports.
                if (type != Atom.GetFromTable(1512964450) && type != null) validation.ReportIncorrectEntryValue(type);
                validation.Start(Atom.GetFromTable(1513010543));
                string name = EntryFontName;
                if (name == null) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1513010449));
                // Family, weight, leading and several widths below are read but not checked.
                // Reading them still runs their getters inside the try, so a getter that throws
                // ends up in ReportException.
                string family = EntryFontFamily;
                validation.Start(Atom.GetFromTable(1513007863));
                string stretch = EntryFontStretch;
                if (stretch != null) {
                    // A stretch value must be one of these nine names. Array.IndexOf compares
                    // strings by value and returns -1 for a value not in the list, which leads to
                    // the incorrect-value report. An absent stretch is accepted.
                    string[] stretches = {
                        Atom.GetFromTable(1512994702), Atom.GetFromTable(1513007733), Atom.GetFromTable(1513007666),
                        Atom.GetFromTable(1513008078), Atom.GetFromTable(1513007618), Atom.GetFromTable(1513007638),
                        Atom.GetFromTable(1513008122), Atom.GetFromTable(1513007657), Atom.GetFromTable(1513007684)
                    };
                    if (System.Array.IndexOf(stretches, stretch) < 0) validation.ReportIncorrectEntryValue(stretch);
                }
                validation.Start(Atom.GetFromTable(1513007846));
                int? weight = EntryFontWeight;
                validation.Start(Atom.GetFromTable(1513010558));
                int? flags = EntryFlags;
                if (flags == null) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1512979633));
                RectangleElement bbox = EntryFontBBox;
                // A missing bounding box is reported only for fonts not validated as Type 3. A
                // present box is validated recursively either way.
                if (bbox == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
                if (bbox != null) bbox.Validate(validation);
                validation.Start(Atom.GetFromTable(1513010506));
                double? angle = EntryItalicAngle;
                if (angle == null) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1512979552));
                double? ascent = EntryAscent;
                if (ascent == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1512979581));
                double? descent = EntryDescent;
                if (descent == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1513007778));
                double? leading = EntryLeading;
                validation.Start(Atom.GetFromTable(1513010520));
                double? capHeight = EntryCapHeight;
                validation.Start(Atom.GetFromTable(1513007804));
                double? xHeight = EntryXHeight;
                validation.Start(Atom.GetFromTable(1513010472));
                double? stemV = EntryStemV;
                if (stemV == null && !ValidateAsType3Font) validation.ReportMissingRequiredEntry();
                validation.Start(Atom.GetFromTable(1513007813));
                double? stemH = EntryStemH;
                validation.Start(Atom.GetFromTable(1513010468));
                double? avgWidth = EntryAvgWidth;
                validation.Start(Atom.GetFromTable(1513010487));
                double? maxWidth = EntryMaxWidth;
                validation.Start(Atom.GetFromTable(1513007774));
                double? missingWidth = EntryMissingWidth;
                validation.Start(Atom.GetFromTable(1513010438));
                EmbeddedFontStreamElement fontFile = EntryFontFile;
                // An embedded font stream with a null Ref is reported as not indirect but is still
                // validated, so one call can report both the indirect-object problem and the
                // stream's own problems.
                if (fontFile != null) {
                    if (fontFile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    fontFile.Validate(validation);
                }
                validation.Start(Atom.GetFromTable(1513007758));
                EmbeddedFontStreamElement fontFile2 = EntryFontFile2;
                if (fontFile2 != null) {
                    if (fontFile2.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    fontFile2.Validate(validation);
                }
                validation.Start(Atom.GetFromTable(1512964471));
                EmbeddedFontStreamElement fontFile3 = EntryFontFile3;
                if (fontFile3 != null) {
                    if (fontFile3.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    fontFile3.Validate(validation);
                }
                validation.Start(Atom.GetFromTable(1512965834));
                string charSet = EntryCharSet;
                validation.Start(Atom.GetFromTable(1512998443));
                // The style and FD entries are typed as plain Element, so they get only the
                // generic Validate of whatever element GetElement returns.
                Element style = EntryStyle;
                if (style != null) style.Validate(validation);
                validation.Start(Atom.GetFromTable(1512994795));
                string lang = EntryLang;
                validation.Start(Atom.GetFromTable(1513007725));
                Element fd = EntryFD;
                if (fd != null) fd.Validate(validation);
                validation.Start(Atom.GetFromTable(1513007825));
                StreamElement cidSet = EntryCIDSet;
                if (cidSet != null) {
                    if (cidSet.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cidSet.Validate(validation);
                }
            } catch (System.Exception exp) {
                // Any exception stops the remaining entry checks and is reported against this
                // element, not rethrown.
                validation.ReportException(this, exp);
            } finally {
                // The context is cleared before Finish so nothing after this validation still sees
                // this run's context.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Entries

        /// <summary>
        /// Name, string, number and real properties read the dictionary directly on each call and
        /// keep no field, so ClearCache has nothing to reset for them.
        /// </summary>
        public string EntryType {
            get { return GetName(Atom.GetFromTable(1512978064)); }
            set { SetName(Atom.GetFromTable(1512978064), value); }
        }
        public string EntryFontName {
            get { return GetName(Atom.GetFromTable(1513010543)); }
            set { SetName(Atom.GetFromTable(1513010543), value); }
        }
        public string EntryFontFamily {
            get { return GetString(Atom.GetFromTable(1513010449)); }
            set { SetString(Atom.GetFromTable(1513010449), value); }
        }
        public string EntryFontStretch {
            get { return GetName(Atom.GetFromTable(1513007863)); }
            set { SetName(Atom.GetFromTable(1513007863), value); }
        }
        /// <summary>
        /// GetNum returns a nullable int, so an absent weight comes back as null, which Validate
        /// accepts, whereas a null EntryFlags is reported as missing.
        /// </summary>
        public int? EntryFontWeight {
            get { return GetNum(Atom.GetFromTable(1513007846)); }
            set { SetNum(Atom.GetFromTable(1513007846), value); }
        }
        public int? EntryFlags {
            get { return GetNum(Atom.GetFromTable(1513010558)); }
            set { SetNum(Atom.GetFromTable(1513010558), value); }
        }
        /// <summary>
        /// The cached element for the bounding box. The getter stores only non-null results, so an
        /// absent entry is looked up again on every get.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryFontBBox;
        public RectangleElement EntryFontBBox {
            get {
                // The first read fetches the element and later reads reuse the same instance; for
                // example, after one get, changes made through that RectangleElement are made on
                // the object that later gets return.
                if (mEntryFontBBox == null) mEntryFontBBox = GetElement<RectangleElement>(Atom.GetFromTable(1512979633), false);
                return mEntryFontBBox;
            }
            set {
                // The setter keeps whatever SetElement returns, so the cache holds the element as
                // attached to the dictionary, not necessarily the value passed in.
                mEntryFontBBox = SetElement<RectangleElement>(Atom.GetFromTable(1512979633), false, value);
            }
        }
        public double? EntryItalicAngle {
            get { return GetReal(Atom.GetFromTable(1513010506)); }
            set { SetReal(Atom.GetFromTable(1513010506), value); }
        }
        public double? EntryAscent {
            get { return GetReal(Atom.GetFromTable(1512979552)); }
            set { SetReal(Atom.GetFromTable(1512979552), value); }
        }
        public double? EntryDescent {
            get { return GetReal(Atom.GetFromTable(1512979581)); }
            set { SetReal(Atom.GetFromTable(1512979581), value); }
        }
        public double? EntryLeading {
            get { return GetReal(Atom.GetFromTable(1513007778)); }
            set { SetReal(Atom.GetFromTable(1513007778), value); }
        }
        public double? EntryCapHeight {
            get { return GetReal(Atom.GetFromTable(1513010520)); }
            set { SetReal(Atom.GetFromTable(1513010520), value); }
        }
        public double? EntryXHeight {
            get { return GetReal(Atom.GetFromTable(1513007804)); }
            set { SetReal(Atom.GetFromTable(1513007804), value); }
        }
        public double? EntryStemV {
            get { return GetReal(Atom.GetFromTable(1513010472)); }
            set { SetReal(Atom.GetFromTable(1513010472), value); }
        }
        public double? EntryStemH {
            get { return GetReal(Atom.GetFromTable(1513007813)); }
            set { SetReal(Atom.GetFromTable(1513007813), value); }
        }
        public double? EntryAvgWidth {
            get { return GetReal(Atom.GetFromTable(1513010468)); }
            set { SetReal(Atom.GetFromTable(1513010468), value); }
        }
        public double? EntryMaxWidth {
            get { return GetReal(Atom.GetFromTable(1513010487)); }
            set { SetReal(Atom.GetFromTable(1513010487), value); }
        }
        public double? EntryMissingWidth {
            get { return GetReal(Atom.GetFromTable(1513007774)); }
            set { SetReal(Atom.GetFromTable(1513007774), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile;
        public EmbeddedFontStreamElement EntryFontFile {
            get {
                // The font file getters pass true where the bounding box, style and FD getters
                // pass false. Changing this flag changes how GetElement fetches the entry for
                // every caller.
                if (mEntryFontFile == null) mEntryFontFile = GetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1513010438), true);
                return mEntryFontFile;
            }
            set {
                // Assigning null stores the result of SetElement in the cache; a later get fetches
                // the entry again whenever that result is null.
                mEntryFontFile = SetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1513010438), true, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile2;
        public EmbeddedFontStreamElement EntryFontFile2 {
            get {
                if (mEntryFontFile2 == null) mEntryFontFile2 = GetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1513007758), true);
                return mEntryFontFile2;
            }
            set {
                mEntryFontFile2 = SetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1513007758), true, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile3;
        public EmbeddedFontStreamElement EntryFontFile3 {
            get {
                if (mEntryFontFile3 == null) mEntryFontFile3 = GetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1512964471), true);
                return mEntryFontFile3;
            }
            set {
                mEntryFontFile3 = SetElement<EmbeddedFontStreamElement>(Atom.GetFromTable(1512964471), true, value);
            }
        }
        public string EntryCharSet {
            get { return GetString(Atom.GetFromTable(1512965834)); }
            set { SetString(Atom.GetFromTable(1512965834), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryStyle;
        public Element EntryStyle {
            get {
                // A lookup that finds nothing leaves mEntryStyle null, so the next get tries again
                // instead of caching the absence.
                if (mEntryStyle == null) mEntryStyle = GetElement<Element>(Atom.GetFromTable(1512998443), false);
                return mEntryStyle;
            }
            set {
                mEntryStyle = SetElement<Element>(Atom.GetFromTable(1512998443), false, value);
            }
        }
        public string EntryLang {
            get { return GetName(Atom.GetFromTable(1512994795)); }
            set { SetName(Atom.GetFromTable(1512994795), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryFD;
        public Element EntryFD {
            get {
                if (mEntryFD == null) mEntryFD = GetElement<Element>(Atom.GetFromTable(1513007725), false);
                return mEntryFD;
            }
            set {
                mEntryFD = SetElement<Element>(Atom.GetFromTable(1513007725), false, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryCIDSet;
        public StreamElement EntryCIDSet {
            get {
                // The CIDSet is fetched as a StreamElement with the same true flag as the font
                // files. Validate applies the same not-indirect check to it as to those streams.
                if (mEntryCIDSet == null) mEntryCIDSet = GetElement<StreamElement>(Atom.GetFromTable(1513007825), true);
                return mEntryCIDSet;
            }
            set {
                mEntryCIDSet = SetElement<StreamElement>(Atom.GetFromTable(1513007825), true, value);
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Resets every cached element field declared here, seven in total, after the base cache is
        /// cleared, so the next get reads the dictionary again. A new cached entry property needs
        /// its field reset here too, or it will keep returning a stale element after the dictionary
        /// changes.
        /// </summary>
        override public void ClearCache() {
            base.ClearCache();
            mEntryFontBBox = null;
            mEntryFontFile = null;
            mEntryFontFile2 = null;
            mEntryFontFile3 = null;
            mEntryStyle = null;
            mEntryFD = null;
            mEntryCIDSet = null;
        }
        #endregion
    }

}
