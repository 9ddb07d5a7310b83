/*
 * Extends FieldElement for signature fields by adding the eEntryLock and eEntrySV entries, both
 * dated PDF15, as cached sub-elements. New instances default to indirect. Validate runs the base
 * field checks first, then reports a lock or seed-value element that has no Ref as not indirect
 * and validates it anyway. Required entries are inherited unchanged, because this class does not
 * override GetRequiredEntries.
 */
#pragma warning disable IDE0059
namespace WebAlvetor.ABCpdf13.Elements {
    public class SignatureFieldElement : FieldElement {
        #region public objects
        // SignatureFieldElement object constructors

        // create default object
        public SignatureFieldElement() : base() {
            // Signature fields start as indirect; only CreationOptions.Direct in the relation
            // constructor switches this off.
            Indirect = true;
        }
        // create from atom
        public SignatureFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Construction fails with ArgumentException when the inherited Assign rejects the atom
            // and host pair.
            if (!Assign(atom, host)) {
                throw new System.ArgumentException("Atom and host are incompatible");
            }
        }
        // create from object
        public SignatureFieldElement(Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException("Object is not compatible");
            }
        }
        // create from relation
        public SignatureFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() {
            return Clone<SignatureFieldElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry) {
            var vGot = base.GetEntryVersion(entry);
            // Base-class versions take priority, so only the two entries added here are resolved
            // locally.
            if (vGot != default(PDFVersion)) return vGot;
            switch (entry) {
                case eEntryLock: return PDFVersion.PDF15;
                case eEntrySV: return PDFVersion.PDF15;
                default: return vGot;
            }
        }
        public override void Validate(Validation validation) {
            try {
                // An early return still runs the finally block, which calls Finish and clears the
                // context.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(eEntryLock);
                var eGotLock = EntryLock;
                if (eGotLock != null) {
                    // A lock element with no Ref is reported as not indirect, but it is still
                    // validated so that problems in its contents are reported too.
                    if (eGotLock.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    eGotLock.Validate(validation);
                }
                validation.Start(eEntrySV);
                var eGotSV = EntrySV;
                if (eGotSV != null) {
                    // The seed-value entry gets the same indirect check, followed by its own
                    // validation.
                    if (eGotSV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    eGotSV.Validate(validation);
                }
            } catch (System.Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public SignatureFieldLockElement EntryLock {
            // Read once into mEntryLock, passing true where other entries in these files pass
            // false; the setter replaces the cache with SetElement's result.
            get { if (mEntryLock == null) mEntryLock = GetElement<SignatureFieldLockElement>(eEntryLock, true, null); return mEntryLock; }
            set { mEntryLock = SetElement(eEntryLock, true, null, value); }
        }
        public SignatureFieldSeedValueElement EntrySV {
            get { if (mEntrySV == null) mEntrySV = GetElement<SignatureFieldSeedValueElement>(eEntrySV, true, null); return mEntrySV; }
            set { mEntrySV = SetElement(eEntrySV, true, null, value); }
        }

        /// <summary>
        /// Drops both cached sub-elements after the base cache is cleared, so the next reads go
        /// back to the stored entries.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryLock = null;
            mEntrySV = null;
        }
        #endregion
        #region private/protected/internal objects
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected SignatureFieldLockElement mEntryLock;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected SignatureFieldSeedValueElement mEntrySV;
        #endregion
    }
}
#pragma warning restore IDE0059
