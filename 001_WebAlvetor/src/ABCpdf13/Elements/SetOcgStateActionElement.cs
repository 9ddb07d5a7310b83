/*
 * Wraps an action dictionary whose eEntryS name must be eTypeSetOCGState, adding its eEntryState
 * array and eEntryPreserveRB flag as typed properties on top of ActionElement. A constructor
 * either binds to an existing atom or indirect object and throws when Assign rejects it, or
 * creates new content in a relation's host. Validate checks the entries in a fixed order, calling
 * validation.Start before each one. The state array is read lazily into mEntryState, and
 * ClearCache drops that cache so the next read goes back to the stored entry.
 */
#pragma warning disable IDE0059
namespace WebAlvetor.ABCpdf13.Elements {
    public class SetOcgStateActionElement : ActionElement {
        #region public objects
        // SetOcgStateActionElement object constructors

        // create default object
        public SetOcgStateActionElement() : base() {
        }
        // create from atom
        public SetOcgStateActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // When Assign returns false the atom does not fit this element, so construction fails
            // instead of leaving a half-bound object.
            if (!Assign(atom, host)) {
                throw new System.ArgumentException("Atom and host are incompatible");
            }
        }
        // create from object
        public SetOcgStateActionElement(Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException("Object is not compatible");
            }
        }
        // create from relation
        public SetOcgStateActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default keeps whatever Indirect the parameterless constructor set; only the explicit
            // Indirect or Direct option overrides it before Create runs in the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() {
            return Clone<SetOcgStateActionElement>(this, Indirect);
        }

        /// <summary>
        /// Appends this action's required entries after the ones the base class has already listed.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(
            new string[] {
                eEntryS,
                eEntryState});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            // A non-default version from the base class wins; only entries the base does not know
            // reach this switch, and unknown ones fall back to the default version.
            var vGot = base.GetEntryVersion(entry);
            if (vGot != default(PDFVersion)) return vGot;
            switch (entry) {
                case eEntryPreserveRB:
                case eEntryState:
                case eEntryS:
                    return PDFVersion.PDF10;
                default:
                    return vGot;
            }
        }
        public override void Validate(Validation validation) {
            try {
                // Returning here still runs the finally block, so ValidationContext is cleared and
                // validation.Finish is called even when Start declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(eEntryS);
                // A missing eEntryS is reported as a missing required entry; any other name
                // besides eTypeSetOCGState is reported as an incorrect value.
                switch (EntryS) {
                    case eTypeSetOCGState:
                        break;
                    case null:
                        validation.ReportMissingRequiredEntry();
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryS);
                        break;
                }
                validation.Start(eEntryState);
                var vGotsOn = EntryState;
                if (vGotsOn == null) validation.ReportMissingRequiredEntry();
                if (vGotsOn != null) {
                    var cChildren = vGotsOn.Count;
                    try {
                        // The array shares this element's context while its children validate, and
                        // the finally block clears it even if a child throws.
                        mEntryState.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var eTest = vGotsOn[iChild];
                            // Null slots are skipped, not reported.
                            if (eTest != null) eTest.Validate(validation);
                        }
                    } finally {
                        mEntryState.ValidationContext = null;
                    }
                }
                validation.Start(eEntryPreserveRB);
                var bGot = EntryPreserveRB;
            } catch (System.Exception ex) {
                // An exception from any entry check is reported against this element and does not
                // escape Validate.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public ArrayElement<Element> EntryState {
            // Read once from eEntryState and cached until the setter replaces it or ClearCache
            // resets it.
            get { if (mEntryState == null) mEntryState = GetArrayElement<Element>(eEntryState, false, false, false, ElementFactories.AutodetectFactory); return mEntryState; }
            set { mEntryState = SetArrayElement(eEntryState, false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        public bool? EntryPreserveRB {
            get { return GetBool(eEntryPreserveRB); }
            set { SetBool(eEntryPreserveRB, value); }
        }

        /// <summary>
        /// Only the array is cached; the boolean entry is read directly on each access, so it needs
        /// no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryState = null;
        }
        #endregion

        #region protected objects
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryState;
        #endregion
    }
}
#pragma warning restore IDE0059
