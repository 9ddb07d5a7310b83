/*
 * Wraps a shading dictionary that requires eEntryShadingType and eEntryColorSpace, and adds the
 * background, bounding box and anti-alias entries as typed properties. The Assign override accepts
 * only dictionary atoms, so the atom and object constructors throw for any other kind of atom. The
 * color space, background array and bounding box are read through lazily filled caches: setters
 * overwrite these caches and ClearCache empties them. Validate checks each entry under its own
 * validation.Start, recurses into the color space and bounding box elements, and reports
 * exceptions instead of letting them propagate.
 */
#pragma warning disable IDE0059
namespace WebAlvetor.ABCpdf13.Elements {
    public class ShadingElement : Element {
        #region public objects
        // ShadingElement object constructors

        // create default object
        public ShadingElement() : base() {
        }
        // create from atom
        public ShadingElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Fails unless the base binding succeeds and the atom is a dictionary.
            if (!Assign(atom, host)) {
                throw new System.ArgumentException("Atom and host are incompatible");
            }
        }
        // create from object
        public ShadingElement(Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException("Object is not compatible");
            }
        }
        // create from relation
        public ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // With CreationOptions.Default, Indirect keeps its base default; the other two options
            // force it before Create runs against the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
            // Both conditions must hold, so an atom that the base accepts but that is not a
            // DictAtom still returns false.
            return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
        }
        public override object Clone() {
            return Clone<ShadingElement>(this, Indirect);
        }

        /// <summary>
        /// The base class's required entries come first, then shading type and color space.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(
            new string[] {
                eEntryShadingType,
                eEntryColorSpace});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            var vGot = base.GetEntryVersion(entry);
            // Base-class versions take priority; only the five shading entries below are answered
            // here, each as PDF10.
            if (vGot != default(PDFVersion)) return vGot;
            switch (entry) {
                case eEntryShadingType:
                case eEntryColorSpace:
                case eEntryBackground:
                case eEntryBBox:
                case eEntryAntiAlias:
                    return PDFVersion.PDF10;
                default:
                    return vGot;
            }
        }
        public override void Validate(Validation validation) {
            try {
                // An early return still reaches the finally block, so Finish is called and the
                // context is cleared.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(eEntryShadingType);
                var iGotShadingType = EntryShadingType;
                // An absent type is reported as missing and skips the range check that follows.
                if (iGotShadingType == null) validation.ReportMissingRequiredEntry();
                if (iGotShadingType != null) {
                    // Only values 1 through 7 pass; for example, a stored 8 is reported as the
                    // incorrect value "8", using the number's string form.
                    switch (iGotShadingType.GetValueOrDefault()) {
                        case 1: case 2: case 3: case 4: case 5: case 6: case 7:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(iGotShadingType.ToString());
                            break;
                    }
                }
                validation.Start(eEntryColorSpace);
                var eGotColorSpace = EntryColorSpace;
                // The color space is required; when present it runs its own Validate with the same
                // validation object.
                if (eGotColorSpace == null) validation.ReportMissingRequiredEntry();
                if (eGotColorSpace != null) eGotColorSpace.Validate(validation);
                validation.Start(eEntryBackground);
                var vGotBackground = EntryBackground;
                if (vGotBackground != null) {
                    var cChildren = vGotBackground.Count;
                    try {
                        // The cached background array takes this element's context while it is
                        // traversed, and the finally block resets it on every exit path.
                        mEntryBackground.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var dTest = vGotBackground[iChild];
                        }
                    } finally {
                        mEntryBackground.ValidationContext = null;
                    }
                }
                validation.Start(eEntryBBox);
                var rGot = EntryBBox;
                // The bounding box is optional and is validated only when present.
                if (rGot != null) rGot.Validate(validation);
                validation.Start(eEntryAntiAlias);
                var bGot = EntryAntiAlias;
            } catch (System.Exception ex) {
                // Exceptions are recorded against this shading element, so validation of the wider
                // document can continue.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public int? EntryShadingType {
            // The shading type is read directly from the entry each time and is not cached.
            get { return GetNum(eEntryShadingType); }
            set { SetNum(eEntryShadingType, value); }
        }
        public ColorSpaceElement EntryColorSpace {
            // Resolved through ColorSpaceFactory on first read and kept in mEntryColorSpace; the
            // setter stores whatever SetElement returns.
            get { if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(eEntryColorSpace, false, ElementFactories.ColorSpaceFactory); return mEntryColorSpace; }
            set { mEntryColorSpace = SetElement(eEntryColorSpace, false, ElementFactories.ColorSpaceFactory, value); }
        }
        public System.Collections.Generic.IList<double> EntryBackground {
            get { if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(eEntryBackground, false, AtomicTypes.Numbers); return mEntryBackground; }
            // The current cache is passed in together with the new values, and the result becomes
            // the new cache.
            set { mEntryBackground = SetAtomicArrayElement(eEntryBackground, AtomicTypes.Numbers, mEntryBackground, value); }
        }
        public RectangleElement EntryBBox {
            // The bounding box uses no factory and is cached like the other element entries.
            get { if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(eEntryBBox, false, null); return mEntryBBox; }
            set { mEntryBBox = SetElement(eEntryBBox, false, null, value); }
        }
        public bool? EntryAntiAlias {
            get { return GetBool(eEntryAntiAlias); }
            set { SetBool(eEntryAntiAlias, value); }
        }

        /// <summary>
        /// Clears all three caches so the next reads rebuild them from the stored entries; shading
        /// type and anti-alias are not cached.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryColorSpace = null;
            mEntryBackground = null;
            mEntryBBox = null;
        }
        #endregion
        #region private/protected/internal objects
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryColorSpace;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBackground;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;
        #endregion
    }
}
#pragma warning restore IDE0059
