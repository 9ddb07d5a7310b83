/*
 * Wraps an artifact attributes dictionary, adding one required entry to the base list, a PDF
 * version for four entry keys, and validation of those entries. Validate sets ValidationContext
 * while it runs so that elements read during validation can report into it, and clears it in a
 * finally block. EntryBBox is read lazily and cached in mEntryBBox until ClearCache resets it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class ArtifactAttributesElement : AttributesElement
    {
        /// <summary>
        /// Null means not yet loaded, so an absent BBox entry is looked up again on every get.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;

        public ArtifactAttributesElement() { }
        public ArtifactAttributesElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) {
                throw new ArgumentException(XA.DA[940975410]);
            }
        }
        public ArtifactAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) {
                throw new ArgumentException(XA.DA[940975358]);
            }
        }
        /// <summary>
        /// Only Indirect and Direct change Indirect; any other option keeps the existing value
        /// before the element is created on the relation's host.
        /// </summary>
        public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        /// <summary>
        /// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }


        // entries
        //
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first, then this element's single extra key is appended.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {
				XA.DA[940978737],
			});
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-default answer from the base wins. Otherwise, one key maps to PDF 1.0, three
            // map to PDF 2.0, and unknown keys return the default.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            if (entry == XA.DA[940978737]) return PDFVersion.PDF10;
            if (entry == XA.DA[940977016]) return PDFVersion.PDF20;
            if (entry == XA.DA[940977038]) return PDFVersion.PDF20;
            if (entry == XA.DA[940963585]) return PDFVersion.PDF20;
            return version;
        }
        // validation
        //
        public override void Validate(Validation validation)
        {
            // Any exception is reported to the validation rather than thrown. The finally block
            // runs even after the early return, so Finish is always paired with Start.
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set only after base.Validate, so the base runs with whatever context was already
                // set.
                ValidationContext = validation;

                validation.Start(XA.DA[940978737]);
                // required: Required, PDF 1.0
                {
                    string v = EntryO;
                    // A missing value gets only the missing-entry report, because the
                    // allowed-value check below skips null.
                    if (v == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    // The value must be one of five allowed names.
                    if (v != XA.DA[940978768] && v != XA.DA[940978765] && v != XA.DA[940978726] && v != XA.DA[940978660] && v != XA.DA[940976249]) {
                        if (v != null) {
                            validation.ReportIncorrectEntryValue(v);
                        }
                    }
                }
                validation.Start(XA.DA[940977016]);
                // optional: Optional, PDF 2.0
                {
                    string v = EntryType;
                    if (v != XA.DA[940978740] && v != XA.DA[940978676] && v != XA.DA[940978768] && v != XA.DA[940978788] && v != XA.DA[940978739]) {
                        if (v != null) {
                            validation.ReportIncorrectEntryValue(v);
                        }
                    }
                }
                validation.Start(XA.DA[940977038]);
                // optional: Optional, PDF 2.0
                {
                    // The rectangle is validated recursively only when present.
                    RectangleElement v = EntryBBox;
                    if (v != null) {
                        v.Validate(validation);
                    }
                }
                validation.Start(XA.DA[940963585]);
                // optional: Optional, PDF 2.0
                {
                    string v = EntrySubtype;
                    // Only one Subtype name is accepted; null is allowed.
                    if (v != XA.DA[940965005] && v != null) {
                        validation.ReportIncorrectEntryValue(v);
                    }
                }
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        public string EntryType {
            get { return GetName(XA.DA[940977016]); }
            set { SetName(XA.DA[940977016], value); }
        }
        public RectangleElement EntryBBox {
            get {
                if (mEntryBBox == null) {
                    mEntryBBox = GetElement<RectangleElement>(XA.DA[940977038], false, null);
                }
                return mEntryBBox;
            }
            // Caches the element returned by SetElement, not the value passed in.
            set { mEntryBBox = SetElement<RectangleElement>(XA.DA[940977038], false, null, value); }
        }
        public string EntrySubtype {
            get { return GetName(XA.DA[940963585]); }
            set { SetName(XA.DA[940963585], value); }
        }

        /// <summary>
        /// Drops the cached BBox so the next get re-reads the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryBBox = null;
        }
    }
}
