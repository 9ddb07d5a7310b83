using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Defines a circle on the page.  The interior color fills the space inside the circle, and the border color outlines the circle.
    /// </summary>
    public class CircleAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Constructs a new CircleAnnotationElement.
        /// </summary>
        public CircleAnnotationElement() : base() { Indirect = true; }

        /// <summary>
        /// Creates a new CircleAnnotationElement from an existing Atom and IndirectObject host.
        /// </summary>
        /// <param name="atom">Atom to use</param>
        /// <param name="host">IndirectObject containing the Atom</param>
        public CircleAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        /// <summary>
        /// Creates a new CircleAnnotationElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject to use</param>
        public CircleAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Creates a new CircleAnnotationElement from an existing Element.
        /// </summary>
        /// <param name="relation">Existing element to relate the new element to</param>
        /// <param name="options">CreationOption to apply when creating the element</param>
        public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Returns a copy of the Element as a new added indirect object.
        /// </summary>
        public override object Clone()
        {
            return Clone<CircleAnnotationElement>(this, Indirect);
        }
        /// <summary>
        /// Adds a list of required entries based on the entries present, and bases additional requirements on the dictionary type.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // The annotation's subtype entry is appended as required on top of the base
            // requirements.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// Gets the earliest PDF version the given entry name is valid for.
        /// </summary>
        /// <param name="entry">Entry name to check against.</param>
        /// <returns>Earliest PDF version entry name is valid for.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions come first, and the local chain runs only for names the base returns
            // None for.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None) return entryVersion;
            // The checks are ordered from the newest version to the oldest, and each name appears
            // in only one branch.
            if (entry == am.bkj(1512991598)) entryVersion = PDFVersion.PDF16;
            else if (entry == am.bkj(1512991640) || entry == am.bkj(1512992558)) entryVersion = PDFVersion.PDF15;
            else if (entry == am.bkj(1512992593)) entryVersion = PDFVersion.PDF14;
            else if (entry == am.bkj(1512992600) || entry == am.bkj(1512964490)) entryVersion = PDFVersion.PDF10;
            return entryVersion;
        }

        /// <summary>
        /// Validate this element against the PDF spec.
        /// </summary>
        /// <param name="validation">Validation process context.</param>
        public override void Validate(Validation validation)
        {
            int position;

            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;
                // A missing Subtype is reported as a missing required entry, and a present one
                // must equal the single accepted name.
                validation.Start(am.bkj(1512964490));
                string tempSubtype = EntrySubtype;
                if (tempSubtype == null) validation.ReportMissingRequiredEntry();
                if (tempSubtype != null && tempSubtype != am.bkj(1512992551)) validation.ReportIncorrectEntryValue(tempSubtype);
                validation.Start(am.bkj(1512992600));
                BorderStyleElement tempBS = EntryBS;
                if (tempBS != null) tempBS.Validate(validation);
                validation.Start(am.bkj(1512992593));
                IList<double> tempIC = EntryIC;
                if (tempIC != null) {
                    int count = tempIC.Count;
                    try {
                        // The IC array shares the context so item reports attach here, and finally
                        // always detaches it.
                        mEntryIC.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            double v = tempIC[position];
                            // Each color component must lie in the range 0 to 1 inclusive, so for
                            // example 1.2 or -0.1 are each reported.
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    } finally {
                        mEntryIC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992558));
                BorderEffectElement tempBE = EntryBE;
                // Child dictionaries validate themselves only when present, and an absent child is
                // not reported.
                if (tempBE != null) tempBE.Validate(validation);
                validation.Start(am.bkj(1512991640));
                RectangleElement tempRD = EntryRD;
                if (tempRD != null) tempRD.Validate(validation);
                validation.Start(am.bkj(1512991598));
                // The intent value is read only so that type errors surface, and no list of
                // allowed values is checked.
                string tempIT = EntryIT;
                ValidationContext = null;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// Cached child element, created on first access and cleared by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;
        /// <summary>
        /// The border style element needed to create the line(s) drawn around the circle, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public BorderStyleElement EntryBS
        {
            get {
                if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
                return mEntryBS;
            }
            set { mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;
        /// <summary>
        /// An array of grayscale, RGB, or CMYK values for each component between 0 and 1, PDFVersion 14.  Enter value - optional.
        /// </summary>
        public IList<double> EntryIC
        {
            get {
                // The IC values are read as numbers, so the range test in Validate applies to
                // doubles.
                if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            set { mEntryIC = SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;
        /// <summary>
        /// The border effect element to create cloudy borders, PDFVersion 15.  Enter value - optional.
        /// </summary>
        public BorderEffectElement EntryBE
        {
            get {
                if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkj(1512992558), false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement<BorderEffectElement>(am.bkj(1512992558), false, null, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD;
        /// <summary>
        /// Offsets in points applied inside the left, bottom, right, and top values of the rectangle, PDFVersion 15.  Enter value - optional.
        /// </summary>
        public RectangleElement EntryRD
        {
            get {
                if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null);
                return mEntryRD;
            }
            set { mEntryRD = SetElement<RectangleElement>(am.bkj(1512991640), false, null, value); }
        }

        /// <summary>
        /// Describes the intent of the annotation, PDFVersion 16.  Enter value - optional.
        /// </summary>
        public override string EntryIT
        {
            get { return GetName(am.bkj(1512991598)); }
            set { SetName(am.bkj(1512991598), value); }
        }
        /// <summary>
        /// All four cached child wrappers are dropped so they are rebuilt from the dictionary on
        /// next access.
        /// </summary>
        override public void ClearCache()
        {
            base.ClearCache();
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryRD = null;
        }

    }
}
