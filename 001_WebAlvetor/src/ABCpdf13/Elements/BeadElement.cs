/*
 * Wraps a dictionary atom, created as indirect by default, that links to a ThreadElement (EntryT),
 * two other BeadElements (EntryN and EntryV), a PageObjectElement (EntryP) and a RectangleElement
 * (EntryR), plus a type name. GetEntryVersion gives PDF10 for all six keys unless the base already
 * knows a version. Validate walks the entries in a fixed order, reporting missing required entries
 * and direct objects where references are expected. It then recurses into each linked element.
 * Linked elements are cached in protected fields until ClearCache.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
    //--------------------------------------------------------------------------
    public class BeadElement : Element
    {
        //----------------------------------------------------------------------
        public BeadElement()
            : base()
        {
            // Beads start as indirect objects, and only CreationOptions.Direct in the relation
            // constructor turns this off.
            Indirect = true;
        }
        //----------------------------------------------------------------------
        public BeadElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        //----------------------------------------------------------------------
        public BeadElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        public BeadElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default, the Indirect = true set by the parameterless
            // constructor stays in force.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        //----------------------------------------------------------------------
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Even when the base accepts the atom, the result is false unless the atom is a
            // DictAtom.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        //----------------------------------------------------------------------
        public override Object Clone()
        {
            return Clone(this, Indirect);
        }
        //----------------------------------------------------------------------
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Five keys are required, and the EntryType key is not among them. Validate therefore
            // reports a missing value for EntryN, EntryV, EntryP and EntryR, but not for EntryType
            // or EntryT.
            entries.AddRange(new string[] { 
                 am.bkj(1512991442),
                 am.bkj(1512993842),
                 am.bkj(1512991402),
                 am.bkj(1512964928),
                 am.bkj(1512987189)
             });
        }
        //----------------------------------------------------------------------
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version from the base wins. Otherwise each of the six keys compared below maps to
            // PDF10, and any other key stays NONE.
            PDFVersion pdf = base.GetEntryVersion(entry);
            if (pdf != PDFVersion.NONE)
                return pdf;
            if (entry == am.bkj(1512978064))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512991442))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512993842))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512991402))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512964928))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512987189))
                pdf = PDFVersion.PDF10;
            return pdf;
        }
        //----------------------------------------------------------------------
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so Finish is called and
                // ValidationContext is cleared.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // ValidationContext is set only after base validation, so the indirect-object
                // tests below report through the same validation pass.
                ValidationContext = validation;

                validation.Start(am.bkj(1512978064));
                string type = EntryType;
                // A missing type is accepted. Only a present value other than the single allowed
                // name is reported.
                if (type != am.bkj(1512991394) && type != null)
                    validation.ReportIncorrectEntryValue(type);
                validation.Start(am.bkj(1512991442));
                ThreadElement t = EntryT;
                // EntryT is optional, so only its form is checked: it must be an indirect
                // reference.
                if (t != null)
                { // ref obj test
                    if (t.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    t.Validate(validation);
                }

                validation.Start(am.bkj(1512993842));
                // EntryN and EntryV are beads themselves, so validating them recurses into their
                // own linked entries.
                BeadElement n = EntryN;
                if (n == null) // required
                    validation.ReportMissingRequiredEntry();
                // The separate null test lets validation go on to the next entry after a
                // missing-entry report, without dereferencing null.
                if (n != null)
                { // ref obj test
                    if (n.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    n.Validate(validation);
                }

                validation.Start(am.bkj(1512991402));
                BeadElement v = EntryV;
                if (v == null) // required
                    validation.ReportMissingRequiredEntry();
                if (v != null)
                { // ref obj test
                    if (v.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    v.Validate(validation);
                }

                validation.Start(am.bkj(1512964928));
                PageObjectElement p = EntryP;
                if (p == null) // required
                    validation.ReportMissingRequiredEntry();
                if (p != null)
                { // ref obj test
                    if (p.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    p.Validate(validation);
                }

                validation.Start(am.bkj(1512987189));
                // EntryR is read with extra arguments and gets no indirect-object test, unlike the
                // other linked entries, so a direct rectangle is accepted.
                RectangleElement r = EntryR;
                if (r == null) // required
                    validation.ReportMissingRequiredEntry();
                if (r != null)
                    r.Validate(validation);
            }
            catch (Exception e)
            {
                // Any exception during the walk is reported against this bead instead of
                // propagating, and the finally block still finishes the pass.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared before Finish, so a bead validated later without a
                // context makes no reports.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        //----------------------------------------------------------------------
        public String EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
        //----------------------------------------------------------------------
        public ThreadElement EntryT { get { if (mEntryT == null) mEntryT = GetElement<ThreadElement>(am.bkj(1512991442)); return mEntryT; } set { mEntryT = SetElement<ThreadElement>(am.bkj(1512991442), value); } }
        //----------------------------------------------------------------------
        public BeadElement EntryN { get { if (mEntryN == null) mEntryN = GetElement<BeadElement>(am.bkj(1512993842)); return mEntryN; } set { mEntryN = SetElement<BeadElement>(am.bkj(1512993842), value); } }
        //----------------------------------------------------------------------
        public BeadElement EntryV { get { if (mEntryV == null) mEntryV = GetElement<BeadElement>(am.bkj(1512991402)); return mEntryV; } set { mEntryV = SetElement<BeadElement>(am.bkj(1512991402), value); } }
        //----------------------------------------------------------------------
        public PageObjectElement EntryP { get { if (mEntryP == null) mEntryP = GetElement<PageObjectElement>(am.bkj(1512964928)); return mEntryP; } set { mEntryP = SetElement<PageObjectElement>(am.bkj(1512964928), value); } }
        //----------------------------------------------------------------------
        public RectangleElement EntryR { get { if (mEntryR == null) mEntryR = GetElement<RectangleElement>(am.bkj(1512987189), false, null); return mEntryR; } set { mEntryR = SetElement<RectangleElement>(am.bkj(1512987189), false, null, value); } }
        /// <summary>
        /// The fields below cache the linked elements. Each is filled on the first getter call and
        /// replaced by what the matching setter's SetElement returns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ThreadElement mEntryT;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BeadElement mEntryN;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BeadElement mEntryV;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryR;

        //----------------------------------------------------------------------        
        public override void ClearCache()
        {
            // All five cached links are dropped, so the next getter call loads each entry from the
            // dictionary again.
            base.ClearCache();
            mEntryT = null;
            mEntryN = null;
            mEntryV = null;
            mEntryP = null;
            mEntryR = null;
        }
    }
}
