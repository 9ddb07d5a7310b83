/*
 * Wraps a PDF dictionary with Type, W, H and P entries. It exposes them as typed properties,
 * reports the PDF version each entry needs, and checks them during validation. The W, H and P
 * getters read their child element once and keep it in a protected field. The setters store
 * whatever the base SetElement returns, and ClearCache drops those fields so the next read goes
 * back to the dictionary. Validate walks the entries in a fixed order, starting each one on the
 * Validation object, and hands each present child to that child's own Validate.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class RichMediaWindowElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaDimensionsElement mEntryWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaDimensionsElement mEntryHeight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaPositionElement mEntryPosition;
        public RichMediaWindowElement() {
        }
        public RichMediaWindowElement(Atom atom, Objects.IndirectObject host)
            : this() {
            // Assign (overridden below) rejects any atom that is not a dictionary, so an array or
            // name atom makes this constructor throw instead of yielding an unusable element.
            if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
        }
        public RichMediaWindowElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
        }
        public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Default leaves Indirect as the base class set it; only the explicit Indirect and
            // Direct options change it before Create builds the new dictionary in the relation's
            // host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, Objects.IndirectObject host) {
            // base.Assign must succeed before Atom is tested, and a non-dictionary atom makes the
            // whole assignment report failure.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<RichMediaWindowElement>(this, Indirect);
        }

        public  string EntryType { get { return GetName(@"Type"); } set { SetName(@"Type", value); } }
        /// <summary>
        /// The first read fetches W and caches it; a missing entry leaves the field null, so every
        /// later read tries the dictionary again.
        /// </summary>
        public RichMediaDimensionsElement EntryWidth { get { if (mEntryWidth == null) mEntryWidth = GetElement<RichMediaDimensionsElement>(@"W", false, null); return mEntryWidth; } set { mEntryWidth = SetElement<RichMediaDimensionsElement>(@"W", false, null, value); } }
        public RichMediaDimensionsElement EntryHeight { get { if (mEntryHeight == null) mEntryHeight = GetElement<RichMediaDimensionsElement>(@"H", false, null); return mEntryHeight; } set { mEntryHeight = SetElement<RichMediaDimensionsElement>(@"H", false, null, value); } }
        public RichMediaPositionElement EntryPosition { get { if (mEntryPosition == null) mEntryPosition = GetElement<RichMediaPositionElement>(@"P", false, null); return mEntryPosition; } set { mEntryPosition = SetElement<RichMediaPositionElement>(@"P", false, null, value); } }
        public override PDFVersion GetEntryVersion(string entry) {
            // A non-zero base answer wins; otherwise each of the four entries maps to
            // PDF17Extension3, e.g. "W" yields PDF17Extension3 while an unknown "X" falls through
            // and returns 0.
            PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
            if (entry== @"Type") ret = PDFVersion.PDF17Extension3; else
            if (entry== @"W") ret = PDFVersion.PDF17Extension3; else
            if (entry== @"H") ret = PDFVersion.PDF17Extension3; else
            if (entry== @"P") ret = PDFVersion.PDF17Extension3;
            return ret;
        }
        public override void Validate(Validation validation) {
            try {
                //locals
                string str;
                RichMediaDimensionsElement entryWidth;
                RichMediaDimensionsElement entryHeight;
                RichMediaPositionElement entryPosition;
                //validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                //Type
                validation.Start(@"Type");
                str = EntryType;
                // A missing Type is accepted; only a present value other than RichMediaWindow is
                // reported.
                if (!(str == @"RichMediaWindow") && str != null) validation.ReportIncorrectEntryValue(str);
                //W
                validation.Start(@"W");
                entryWidth = EntryWidth;
                if (entryWidth != null) entryWidth.Validate(validation);
                //H
                validation.Start(@"H");
                entryHeight = EntryHeight;
                if (entryHeight != null) entryHeight.Validate(validation);
                //P
                validation.Start(@"P");
                entryPosition = EntryPosition;
                if (entryPosition != null) entryPosition.Validate(validation);
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                // Runs even on the early return above, so Finish follows every Start(this) and
                // ValidationContext is null again after each call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public override void ClearCache() {
            base.ClearCache();
            mEntryWidth = null;
            mEntryHeight = null;
            mEntryPosition = null;
        }
    }
}
