/*
 * Wraps a dictionary atom with a name entry, exposed as EntryO, and a NamespaceElement entry,
 * exposed as EntryNS, and lists both keys as required entries. GetEntryVersion asks the base, then
 * any attached stream element, and only then maps the two keys itself. Validate checks that the
 * name is present and is one of five allowed values, and that the namespace entry is an indirect
 * object before validating it. The namespace element is cached in mEntryNS until ClearCache.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
    //--------------------------------------------------------------------------
    public class AttributesElement : Element
    {
        //----------------------------------------------------------------------
        public AttributesElement()
            : base()
        {
        }
        //----------------------------------------------------------------------
        public AttributesElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        //----------------------------------------------------------------------
        public AttributesElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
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
            // DictAtom, so the constructors throw for arrays and scalars.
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
            // Both keys are appended after the base entries. Validate, however, reports a missing
            // value only for the EntryO key.
            entries.AddRange(new string[] { 
                 am.bkj(1512994265),
                 am.bkj(1512991429)
             });
        }
        //----------------------------------------------------------------------
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base versions come first, then those of an attached stream element, and this
            // class's own keys only after that. Any other key returns NONE.
            PDFVersion pdf = base.GetEntryVersion(entry);
            if (pdf != PDFVersion.NONE)
                return pdf;
            StreamElement st = StreamElement;
            if (st != null)
            {
                pdf = st.GetEntryVersion(entry);
                if (pdf != PDFVersion.NONE)
                    return pdf;
            }
            // The EntryO key maps to PDF10 and the EntryNS key to PDF20.
            if (entry == am.bkj(1512994265))
                pdf = PDFVersion.PDF10;
            if (entry == am.bkj(1512991429))
                pdf = PDFVersion.PDF20;
            return pdf;
        }
        //----------------------------------------------------------------------
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so Finish is called and
                // ValidationContext is reset.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The indirect-object test below reports through ValidationContext, and the
                // finally block clears it so reads outside validation do not report.
                ValidationContext = validation;

                StreamElement st = StreamElement;
                if (st != null)
                    st.Validate(validation);

                validation.Start(am.bkj(1512994265));
                string val = EntryO;
                if (val == null) // required
                    validation.ReportMissingRequiredEntry();
                // Null passes this test because it was already reported as missing above. Any
                // other value outside the five allowed names is reported as incorrect.
                if (val != am.bkj(1512994257) && val != am.bkj(1512979980) && val != am.bkj(1512994210) && val != am.bkj(1512994227) && val != am.bkj(1512976252) && val != null)
                    validation.ReportIncorrectEntryValue(val);

                validation.Start(am.bkj(1512991429));
                NamespaceElement ns = EntryNS;
                if (ns != null)
                { // ref obj test
                    // A null Ref means the namespace is stored directly in this dictionary, which
                    // is reported as not indirect. The namespace is validated either way.
                    if (ns.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    ns.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported against this element and are not rethrown, so one bad
                // element does not stop the rest of the validation pass.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        //----------------------------------------------------------------------
        public StreamElement StreamElement { get { return GetStreamElement(); } }
        //----------------------------------------------------------------------
        public String EntryO { get { return GetName(am.bkj(1512994265)); } set { SetName(am.bkj(1512994265), value); } }
        //----------------------------------------------------------------------
        public NamespaceElement EntryNS { get { if (mEntryNS == null) mEntryNS = GetElement<NamespaceElement>(am.bkj(1512991429)); return mEntryNS; } set { mEntryNS = SetElement<NamespaceElement>(am.bkj(1512991429), value); } }
        /// <summary>
        /// Filled lazily by the EntryNS getter and replaced by what the setter's SetElement
        /// returns. ClearCache drops it, so the next read loads the entry again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NamespaceElement mEntryNS;

        //----------------------------------------------------------------------        
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryNS = null;
        }
    }
}
