namespace WebAlvetor.ABCpdf13.Elements {
    /// <summary>
    /// Wraps a PDF dictionary and exposes one name entry and three child elements, Width, Height
    /// and Position. The child elements are read lazily and cached in protected fields. Validate
    /// walks each entry in a fixed order.
    /// </summary>
    public class RichMediaWindowElement : Element {
        /// <summary>
        /// Leaves Indirect at whatever the base class sets, unlike the annotation types below,
        /// whose parameterless constructors force Indirect to true.
        /// </summary>
        public RichMediaWindowElement() {
        }

        /// <summary>
        /// Wraps an existing atom that belongs to host. Assign is overridden below to also require
        /// a DictAtom, so a non-dictionary atom makes this constructor throw ArgumentException
        /// instead of returning a half-bound element.
        /// </summary>
        public RichMediaWindowElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Binds to an indirect object through the one-argument Assign overload, which this class
        /// does not override. The checks applied are therefore those of the base class.
        /// </summary>
        public RichMediaWindowElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Builds a new element in the same host as relation; a null relation throws
        /// NullReferenceException at relation.Host. Only Indirect and Direct change the flag. Any
        /// other option, such as Default, keeps the value from the parameterless constructor. The
        /// flag is settled before Create is called.
        /// </summary>
        public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) {
            // The && short-circuits, so the DictAtom test runs only when the base accepted the
            // atom. A base failure and a non-dictionary atom both yield false.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }

        public override object Clone() {
            // Passes the current Indirect flag, so the copy keeps the same direct or indirect form
            // and the concrete RichMediaWindowElement type.
            return Clone<RichMediaWindowElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry) {
            // The base answer wins. This class's keys are consulted only when the base returns
            // None, and an unknown key falls through as None.
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            // The four keys read by EntryType, EntryWidth, EntryHeight and EntryPosition all map
            // to PDF17Extension3. Any other key not known to the base returns None.
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1512975010)
                || entry == am.bkj(1512975038)
                || entry == am.bkj(1512992137)) {
                retVal = PDFVersion.PDF17Extension3;
            }
            return retVal;
        }

        public override void Validate(Validation validation) {
            try {
                // A false result from Start(this) returns at once, but the finally block below
                // still runs. Finish(this) is therefore called for every Start(this), including
                // the early exit.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // Set after base.Validate returns, so this class's own entry checks run with the
                // context pointing at this validation, whatever the base left in it.
                ValidationContext = validation;
                // The Report calls below take no key. Each Start(key) is what ties the following
                // reports to that entry, so moving a check above its Start would attribute it to
                // the previous entry.
                validation.Start(am.bkj(1512978064));
                {
                    var entryType = EntryType;
                    // A missing Type is accepted. Only a present value that differs from the
                    // expected constant is reported, and the offending value is passed along.
                    if (entryType != am.bkj(1513009802) && entryType != null) {
                        validation.ReportIncorrectEntryValue(entryType);
                    }
                }
                validation.Start(am.bkj(1512975010));
                // Reading the property also fills the mEntryWidth cache as a side effect. Absent
                // entries are skipped because they are optional here.
                var entryWidth = EntryWidth;
                if (entryWidth != null) {
                    entryWidth.Validate(validation);
                }
                validation.Start(am.bkj(1512975038));
                var entryHeight = EntryHeight;
                if (entryHeight != null) {
                    entryHeight.Validate(validation);
                }
                validation.Start(am.bkj(1512992137));
                var entryPosition = EntryPosition;
                if (entryPosition != null) {
                    entryPosition.Validate(validation);
                }
            } catch (System.Exception ex) {
                // Any exception from a property read or child validation is reported against this
                // element instead of propagating. Entries after the one that threw are not checked
                // in this pass.
                validation.ReportException(this, ex);
            } finally {
                // Runs on normal completion, early return and exception alike, so
                // ValidationContext never stays set after Validate ends.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Not cached: each get reads the name from the dictionary and each set writes it straight
        /// back.
        /// </summary>
        public string EntryType {
            get {
                return GetName(am.bkj(1512978064));
            }
            set {
                SetName(am.bkj(1512978064), value);
            }
        }

        public RichMediaDimensionsElement EntryWidth {
            get {
                // A null result is not stored as a sentinel, so an absent entry is looked up again
                // on every get until it appears or is set.
                if (mEntryWidth == null) {
                    mEntryWidth = GetElement<RichMediaDimensionsElement>(am.bkj(1512975010), false, null);
                }
                return mEntryWidth;
            }
            set {
                // Caches whatever SetElement returns rather than value itself. Later gets
                // therefore see the element the dictionary now holds.
                mEntryWidth = SetElement(am.bkj(1512975010), false, null, value);
            }
        }

        /// <summary>
        /// Hidden from debugger views so that inspection goes through EntryWidth, which loads the
        /// value, instead of showing a possibly unloaded null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaDimensionsElement mEntryWidth;

        public RichMediaDimensionsElement EntryHeight {
            get {
                if (mEntryHeight == null) {
                    mEntryHeight = GetElement<RichMediaDimensionsElement>(am.bkj(1512975038), false, null);
                }
                return mEntryHeight;
            }
            set {
                mEntryHeight = SetElement(am.bkj(1512975038), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaDimensionsElement mEntryHeight;

        public RichMediaPositionElement EntryPosition {
            get {
                if (mEntryPosition == null) {
                    mEntryPosition = GetElement<RichMediaPositionElement>(am.bkj(1512992137), false, null);
                }
                return mEntryPosition;
            }
            set {
                mEntryPosition = SetElement(am.bkj(1512992137), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaPositionElement mEntryPosition;

        public override void ClearCache() {
            // Drops all three cached children after the base clears its own state. The next get
            // reloads them from the dictionary, which keeps the cache consistent after the
            // underlying atom changes.
            base.ClearCache();
            mEntryWidth = null;
            mEntryHeight = null;
            mEntryPosition = null;
        }
    }

    /// <summary>
    /// Stamp annotation with one required entry, read through the inherited EntrySubtype, plus two
    /// name entries read and written directly without caching.
    /// </summary>
    public class RubberStampAnnotationElement : MarkupAnnotationElement {
        public RubberStampAnnotationElement() {
            // This type defaults to indirect. The relation constructor keeps that unless
            // CreationOptions.Direct is passed.
            Indirect = true;
        }

        public RubberStampAnnotationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Same wrapping as the atom constructor. An Assign(obj) failure surfaces as
        /// ArgumentException.
        /// </summary>
        public RubberStampAnnotationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // With CreationOptions.Default the element stays indirect because the parameterless
            // constructor set it.
            Create(relation.Host);
        }

        public override object Clone() {
            return Clone<RubberStampAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            // Appends after the base's entries, so the list holds the inherited required keys
            // first and then this one. AddRange does not remove a key the base already added.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
                am.bkj(1512964490)
            });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            // Two keys map to PDF10 and the key read by EntryIT maps to PDF20. For example, that
            // key returns PDF20 only if the base reported None for it first.
            if (entry == am.bkj(1512964490)
                || entry == am.bkj(1512998614)) {
                retVal = PDFVersion.PDF10;
            } else if (entry == am.bkj(1512991598)) {
                retVal = PDFVersion.PDF20;
            }
            return retVal;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                {
                    var entrySubtype = EntrySubtype;
                    if (entrySubtype == null) {
                        // Reports a missing required entry when the subtype is absent. The next
                        // check skips null, so an absent subtype produces exactly one report, not
                        // two.
                        validation.ReportMissingRequiredEntry();
                    }
                    // A present subtype that differs from the expected constant is reported with
                    // the actual value.
                    if (entrySubtype != am.bkj(1513010038) && entrySubtype != null) {
                        validation.ReportIncorrectEntryValue(entrySubtype);
                    }
                }
                validation.Start(am.bkj(1512998614));
                // These two entries are only read with no value test. A read that throws still
                // reaches the catch below and is reported.
                var entryName = EntryName;
                validation.Start(am.bkj(1512991598));
                var entryIT = EntryIT;
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryName {
            get {
                return GetName(am.bkj(1512998614));
            }
            set {
                SetName(am.bkj(1512998614), value);
            }
        }

        /// <summary>
        /// Overrides an inherited property but stores the value as a name in this dictionary, with
        /// no cache.
        /// </summary>
        public override string EntryIT {
            get {
                return GetName(am.bkj(1512991598));
            }
            set {
                SetName(am.bkj(1512991598), value);
            }
        }

        public override void ClearCache() {
            // This class caches nothing of its own, so clearing only the base's state is enough.
            base.ClearCache();
        }
    }

    /// <summary>
    /// Screen annotation: one required subtype, a text string entry, and three optional child
    /// elements cached lazily. The action child is built through an autodetecting factory.
    /// </summary>
    public class ScreenAnnotationElement : AnnotationElement {
        public ScreenAnnotationElement() {
            // Defaults to indirect, as for other annotation types here.
            Indirect = true;
        }

        public ScreenAnnotationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        public ScreenAnnotationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // Default keeps the indirect setting from the parameterless constructor; Direct
            // switches it off.
            Create(relation.Host);
        }

        public override object Clone() {
            return Clone<ScreenAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            // Adds one required key after those collected by the base.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
                am.bkj(1512964490)
            });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            // Keys map in steps: three to PDF10, the one read by EntryA to PDF11, and the one read
            // by EntryAA to PDF12. Anything else unknown to the base is None.
            if (entry == am.bkj(1512964490)
                || entry == am.bkj(1512991442)
                || entry == am.bkj(1513020779)) {
                retVal = PDFVersion.PDF10;
            } else if (entry == am.bkj(1512987307)) {
                retVal = PDFVersion.PDF11;
            } else if (entry == am.bkj(1512990803)) {
                retVal = PDFVersion.PDF12;
            }
            return retVal;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                {
                    var entrySubtype = EntrySubtype;
                    // Absent subtype gives one missing-entry report, and the following check
                    // ignores null so it is not reported twice.
                    if (entrySubtype == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    // A present subtype must equal the expected constant, otherwise its value is
                    // reported as incorrect.
                    if (entrySubtype != am.bkj(1512994715) && entrySubtype != null) {
                        validation.ReportIncorrectEntryValue(entrySubtype);
                    }
                }
                validation.Start(am.bkj(1512991442));
                // Read but not checked further. An exception from the read is still caught and
                // reported.
                var entryT = EntryT;
                validation.Start(am.bkj(1513020779));
                var entryMK = EntryMK;
                if (entryMK != null) {
                    entryMK.Validate(validation);
                }
                validation.Start(am.bkj(1512987307));
                // Validates whichever concrete ActionElement the factory produced, so the checks
                // that apply depend on the action's own type.
                var entryA = EntryA;
                if (entryA != null) {
                    entryA.Validate(validation);
                }
                validation.Start(am.bkj(1512990803));
                var entryAA = EntryAA;
                if (entryAA != null) {
                    entryAA.Validate(validation);
                }
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryT {
            get {
                // Uses GetString rather than GetName, so this entry is held as a string value, not
                // a PDF name.
                return GetString(am.bkj(1512991442));
            }
            set {
                SetString(am.bkj(1512991442), value);
            }
        }

        public AppearanceCharacteristicsElement EntryMK {
            get {
                if (mEntryMK == null) {
                    // Lazily loaded. A missing entry leaves the field null, so the lookup is
                    // repeated on each get.
                    mEntryMK = GetElement<AppearanceCharacteristicsElement>(am.bkj(1513020779), false, null);
                }
                return mEntryMK;
            }
            set {
                mEntryMK = SetElement(am.bkj(1513020779), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AppearanceCharacteristicsElement mEntryMK;

        public ActionElement EntryA {
            get {
                if (mEntryA == null) {
                    // The AutodetectFactory lets the data decide which ActionElement subclass is
                    // created, unlike the other children here, which pass a null factory.
                    mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory);
                }
                return mEntryA;
            }
            set {
                // Setter uses the same factory as the getter so the cached element matches what a
                // fresh get would build.
                mEntryA = SetElement(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA;

        public AnnotationAdditionalActionsElement EntryAA {
            get {
                if (mEntryAA == null) {
                    // Cached after the first successful read, until ClearCache or the setter
                    // replaces it.
                    mEntryAA = GetElement<AnnotationAdditionalActionsElement>(am.bkj(1512990803), false, null);
                }
                return mEntryAA;
            }
            set {
                mEntryAA = SetElement(am.bkj(1512990803), false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AnnotationAdditionalActionsElement mEntryAA;

        public override void ClearCache() {
            // Clears the three cached children after the base, forcing a reload from the
            // dictionary on next access.
            base.ClearCache();
            mEntryMK = null;
            mEntryA = null;
            mEntryAA = null;
        }
    }

    /// <summary>
    /// Selector rendition with two required entries: a name and an array of renditions, each
    /// validated in turn.
    /// </summary>
    public class SelectorRenditionElement : RenditionElement {
        /// <summary>
        /// Keeps the base's default Indirect setting.
        /// </summary>
        public SelectorRenditionElement() {
        }

        public SelectorRenditionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        public SelectorRenditionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override object Clone() {
            return Clone<SelectorRenditionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            // Adds two required keys, the ones read by EntryS and EntryR, after the base's list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
                am.bkj(1512988249),
                am.bkj(1512987189)
            });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            // Type is versioned here even though it is not in the required list. All three keys
            // map to PDF10.
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1512988249)
                || entry == am.bkj(1512987189)) {
                retVal = PDFVersion.PDF10;
            }
            return retVal;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    var entryType = EntryType;
                    // Type is optional; only a present value different from the expected constant
                    // is reported.
                    if (entryType != am.bkj(1512994552) && entryType != null) {
                        validation.ReportIncorrectEntryValue(entryType);
                    }
                }
                validation.Start(am.bkj(1512988249));
                var entryS = EntryS;
                // S is required. Absence gives one report and the next test skips null, so there
                // is no second report.
                if (entryS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryS != am.bkj(1513009603) && entryS != null) {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkj(1512987189));
                // Reading EntryR here also fills mEntryR. The loop below sets the context through
                // mEntryR, so this read has to come first.
                var entryR = EntryR;
                if (entryR == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryR != null) {
                    // Count is taken once before the loop. Elements of the array are fetched by
                    // index and null items are skipped.
                    var num = entryR.Count;
                    try {
                        // Lends this element's validation context to the array for the loop. The
                        // inner finally clears it even if an item's Validate throws, before the
                        // outer catch reports the exception.
                        mEntryR.ValidationContext = ValidationContext;
                        for (var i = 0; i < num; i++) {
                            var item = entryR[i];
                            if (item != null) {
                                item.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryR.ValidationContext = null;
                    }
                }
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public ArrayElement<RenditionElement> EntryR {
            get {
                if (mEntryR == null) {
                    // Array of renditions built through AutodetectFactory, so each item can become
                    // a different RenditionElement subclass depending on its data.
                    mEntryR = GetArrayElement<RenditionElement>(am.bkj(1512987189), false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryR;
            }
            set {
                // The setter stores what SetArrayElement returns, so the cache holds the array now
                // attached to the dictionary.
                mEntryR = SetArrayElement(am.bkj(1512987189), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<RenditionElement> mEntryR;

        public override void ClearCache() {
            // Drops the cached array so the next EntryR get rebuilds it from the dictionary.
            base.ClearCache();
            mEntryR = null;
        }
    }

    /// <summary>
    /// Array-based colour space. Its parts are read by position in ArrayAtom, name at 1, alternate
    /// space at 2 and tint function at 3, and none of them are cached.
    /// </summary>
    public class SeparationColorSpaceElement : ColorSpaceElement {
        public SeparationColorSpaceElement() {
        }

        /// <summary>
        /// No Assign override here, so the accepted atom kinds are whatever the base
        /// ColorSpaceElement allows.
        /// </summary>
        public SeparationColorSpaceElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        public SeparationColorSpaceElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override PDFVersion GetEntryVersion(string entry) {
            // Returns the base's version when it has one. For every other entry the answer is
            // PDF12, never None, so any entry name is reported as PDF12 here.
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            return PDFVersion.PDF12;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // The name at position 1 is required. Only its absence is reported, and any
                // present name is accepted.
                validation.Start(am.bkj(1512998614));
                if (EntryName == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513012001));
                // Required alternate space. When present it is validated as whatever
                // ColorSpaceElement the colour-space factory built.
                var entryAlternateColorSpace = EntryAlternateColorSpace;
                if (entryAlternateColorSpace == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryAlternateColorSpace != null) {
                    entryAlternateColorSpace.Validate(validation);
                }
                validation.Start(am.bkj(1513011983));
                // Required tint function. When present it is validated through the element built
                // by AutodetectFactory.
                var entryTintTransform = EntryTintTransform;
                if (entryTintTransform == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryTintTransform != null) {
                    entryTintTransform.Validate(validation);
                }
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryName {
            get {
                // Index 1 of the array atom, read as a name each time with no cache.
                return GetName(ArrayAtom, 1);
            }
            set {
                SetName(ArrayAtom, 1, value);
            }
        }

        public ColorSpaceElement EntryAlternateColorSpace {
            get {
                // Builds a new element through ColorSpaceFactory on every get, since there is no
                // backing field. This is also why the class needs no ClearCache override.
                return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
            }
            set {
                SetElement(2, false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        public FunctionElement EntryTintTransform {
            get {
                // Same pattern as the alternate space, at index 3 and with AutodetectFactory, so
                // each get returns a freshly built FunctionElement.
                return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
            }
            set {
                SetElement(3, false, ElementFactories.AutodetectFactory, value);
            }
        }
    }

    /// <summary>
    /// Dictionary element with a required page array, a required device colorant that may be a name
    /// or a string, and an optional colour-space array. The colorant and both arrays are cached
    /// lazily.
    /// </summary>
    public class SeparationElement : Element {
        public SeparationElement() {
        }

        public SeparationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        public SeparationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) {
            // As in the other dictionary types, a successful base Assign is not enough: the atom
            // must also be a DictAtom, or the wrapping constructors throw.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }

        public override object Clone() {
            return Clone<SeparationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            // Adds two required keys, those read by EntryPages and EntryDeviceColorant, after the
            // base's list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
                am.bkj(1512991566),
                am.bkj(1513020768)
            });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.None) {
                return retVal;
            }
            // All three keys, including the optional colour-space array, map to PDF10.
            if (entry == am.bkj(1512991566)
                || entry == am.bkj(1513020768)
                || entry == am.bkj(1512977562)) {
                retVal = PDFVersion.PDF10;
            }
            return retVal;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512991566));
                {
                    // Reading EntryPages fills mEntryPages, which the loop below uses to carry the
                    // validation context.
                    var entryPages = EntryPages;
                    if (entryPages == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (entryPages != null) {
                        var num = entryPages.Count;
                        try {
                            // The context is lent to the page array and removed in the inner
                            // finally, even when a page's Validate throws.
                            mEntryPages.ValidationContext = ValidationContext;
                            for (var i = 0; i < num; i++) {
                                var item = entryPages[i];
                                if (item != null) {
                                    item.Validate(validation);
                                }
                            }
                        } finally {
                            mEntryPages.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkj(1513020768));
                // The colorant is only inspected here. Its atom kind is tested and its text read,
                // but no value is reported.
                var entryDeviceColorant = EntryDeviceColorant;
                if (entryDeviceColorant != null) {
                    if (entryDeviceColorant.Atom is WebAlvetor.ABCpdf13.Atoms.NameAtom) {
                        var deviceColorantName = ((WebAlvetor.ABCpdf13.Atoms.NameAtom) entryDeviceColorant.Atom).Text;
                    }
                    if (entryDeviceColorant.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom) {
                        var deviceColorantText = ((WebAlvetor.ABCpdf13.Atoms.StringAtom) entryDeviceColorant.Atom).Text;
                    }
                }
                validation.Start(am.bkj(1512977562));
                {
                    // The colour-space array is optional, so an absent array is simply skipped.
                    var entryColorSpace = EntryColorSpace;
                    if (entryColorSpace != null) {
                        var num2 = entryColorSpace.Count;
                        try {
                            // Same context handoff as for pages. mEntryColorSpace is valid here
                            // because EntryColorSpace was read just above.
                            mEntryColorSpace.ValidationContext = ValidationContext;
                            for (var j = 0; j < num2; j++) {
                                var item2 = entryColorSpace[j];
                                if (item2 != null) {
                                    item2.Validate(validation);
                                }
                            }
                        } finally {
                            mEntryColorSpace.ValidationContext = null;
                        }
                    }
                }
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public ArrayElement<PageObjectElement> EntryPages {
            get {
                if (mEntryPages == null) {
                    // Unlike the other arrays in this document, this call passes true as its first
                    // flag and no factory.
                    mEntryPages = GetArrayElement<PageObjectElement>(am.bkj(1512991566), true, false, false, null);
                }
                return mEntryPages;
            }
            set {
                mEntryPages = SetArrayElement(am.bkj(1512991566), true, false, false, null, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<PageObjectElement> mEntryPages;

        public Element EntryDeviceColorant {
            get {
                if (mEntryDeviceColorant == null) {
                    // Looks up the raw entry and resolves it through Host, so a reference to a
                    // name or string is followed before the type test.
                    var atom = DictAtom[am.bkj(1513020768)];
                    var atom2 = Host.Resolve(atom);
                    // Only a name or a string is cached. Any other resolved kind, or an absent
                    // entry, returns null and the lookup runs again on the next get.
                    if (atom2 != null) {
                        if (atom2 is WebAlvetor.ABCpdf13.Atoms.NameAtom) {
                            // Wraps the original atom, not the resolved one. The element therefore
                            // keeps whatever form the dictionary stores, reference or direct
                            // value.
                            mEntryDeviceColorant = new Element(atom, Host);
                        } else if (atom2 is WebAlvetor.ABCpdf13.Atoms.StringAtom) {
                            mEntryDeviceColorant = new Element(atom, Host);
                        }
                    }
                }
                return mEntryDeviceColorant;
            }
            set {
                // Every non-null value, whatever its atom kind, is written through SetElement with
                // AutodetectFactory. The name and string tests lead to the same call as the
                // general branch.
                if (value != null && (value.Atom is WebAlvetor.ABCpdf13.Atoms.NameAtom)) {
                    mEntryDeviceColorant = SetElement(am.bkj(1513020768), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value != null && (value.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)) {
                    mEntryDeviceColorant = SetElement(am.bkj(1513020768), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value != null) {
                    mEntryDeviceColorant = SetElement(am.bkj(1513020768), false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                // A null value is passed on to SetElement with no factory, and the cache takes
                // whatever that call returns.
                mEntryDeviceColorant = SetElement<Element>(am.bkj(1513020768), false, null, null);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryDeviceColorant;

        public ArrayElement<ColorSpaceElement> EntryColorSpace {
            get {
                if (mEntryColorSpace == null) {
                    // Each item is built through ColorSpaceFactory, so entries can come back as
                    // different ColorSpaceElement subclasses.
                    mEntryColorSpace = GetArrayElement<ColorSpaceElement>(am.bkj(1512977562), false, false, false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryColorSpace;
            }
            set {
                mEntryColorSpace = SetArrayElement(am.bkj(1512977562), false, false, false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ColorSpaceElement> mEntryColorSpace;

        public override void ClearCache() {
            // Clears all three caches after the base's own. This matters for the colorant, whose
            // getter otherwise returns a previously built element even if the dictionary has
            // changed.
            base.ClearCache();
            mEntryPages = null;
            mEntryDeviceColorant = null;
            mEntryColorSpace = null;
        }
    }
}
