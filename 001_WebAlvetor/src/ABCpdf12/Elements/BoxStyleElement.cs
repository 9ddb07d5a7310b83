/*
 * Gives a typed view over a PDF dictionary with a number array EntryC, a real EntryW, a name
 * EntryS and an array of autodetected elements EntryD. Both arrays are wrapped lazily and cached
 * in mEntryC and mEntryD, which ClearCache drops, while the scalar properties go to the dictionary
 * on every access. Validate expects EntryC, when present, to hold exactly three numbers, each from
 * 0 to 1. It also limits EntryS to two names and validates each non-null EntryD item, reporting
 * problems rather than throwing.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
	
	public class BoxStyleElement : Element
    {
        public BoxStyleElement() { } 

        public BoxStyleElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                // Construction fails when Assign rejects the atom, which happens for any atom that
                // is not a dictionary.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public BoxStyleElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // base.Assign runs first, and the element is accepted only if the bound atom is a
            // dictionary.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        public override object Clone()
        {
            return Element.Clone<BoxStyleElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion preturn = base.GetEntryVersion(entry);
            // A non-default base answer is returned unchanged; otherwise the four local keys map
            // to PDF10.
            if (preturn != default(PDFVersion)) return preturn;
            if (entry == am.bkj(1512994742)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512983319)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) preturn = PDFVersion.PDF10;
            return preturn;
        }

                public override void Validate(Validation validation)
        {
            try
            { 
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set after the base checks and is cleared in the finally block, so
                // it covers only the entry checks below.
                ValidationContext = validation;
        
                validation.Start(am.bkj(1512994742)); IList<double> EntryC = this.EntryC; 
                if (EntryC != null)
                {
                    int EntryC_count = EntryC.Count;
                    // A wrong count is reported, but the loop still checks every item present;
                    // e.g. four items give one count report plus one report per item outside 0 to
                    // 1.
                    if (EntryC_count != 3) validation.ReportIncorrectNumberOfEntries(3, EntryC_count);
                    
                    try
                    {
                        // This relies on the EntryC getter having just filled mEntryC; the context
                        // is attached to that cached wrapper only for the item loop.
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i = 0; i < EntryC_count; i++)
                        {
                            double _EntryC_i = EntryC[i];
                            // The two tests are separate, so a value such as -0.5 or 1.2 gives
                            // exactly one report, while 0 and 1 themselves pass.
                            if (_EntryC_i < 0) { validation.ReportIncorrectEntryValue(_EntryC_i.ToString()); }
                            if (_EntryC_i > 1) { validation.ReportIncorrectEntryValue(_EntryC_i.ToString()); }
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                
                validation.Start(am.bkj(1512983319)); double? EntryW = this.EntryW;
                
                validation.Start(am.bkj(1512988249)); string EntryS = this.EntryS;
                // Only two names are allowed here, and the first is the same string used as the
                // key for EntryS.
                if (EntryS != null
                    && EntryS != am.bkj(1512988249)
                    && EntryS != am.bkj(1512994389)
                )
                {
                    validation.ReportIncorrectEntryValue(EntryS);
                }

                validation.Start(am.bkj(1512994389)); ArrayElement<Element> EntryD = this.EntryD;
                if (EntryD != null)
                {
                    int EntryD_count = EntryD.Count;
                    try
                    {
                        mEntryD.ValidationContext = ValidationContext;
                        for (int i = 0; i < EntryD_count; i++)
                        {
                            Element el = EntryD[i];
                            // Null items are passed over; every other item validates itself under
                            // the shared validation object.
                            if (el != null) el.Validate(validation);
                        }
                    }
                    finally { mEntryD.ValidationContext = null; }
                }
                
                return;
            }
            catch (Exception everything) { validation.ReportException(this, everything); }
            finally { ValidationContext = null; validation.Finish(this); }       
        }

public IList<double> EntryC
{
    get
    {
        // AtomicTypes.Numbers is passed so the array is read as doubles; the wrapper is then
        // cached like EntryD.
        if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
        return mEntryC;
    }
    // The current cache is passed to SetAtomicArrayElement along with the new list, and the result
    // replaces the cache.
    set { mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); }
}

public double? EntryW
{
    get { return GetReal(am.bkj(1512983319)); }
    set { SetReal(am.bkj(1512983319), value); }
}

public string EntryS
{
    get { return GetName(am.bkj(1512988249)); }
    set { SetName(am.bkj(1512988249), value); }
}

public ArrayElement<Element> EntryD
{
    get
    {
        // The element array is built once on first read and kept until ClearCache or the setter
        // below replaces it.
        if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory);
        return mEntryD;
    }
    set { mEntryD = SetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory, value); }
}

        public override void ClearCache()
        {
            base.ClearCache();
            // Both array caches are cleared, while EntryW and EntryS have no cache to reset.
            mEntryC = null;
            mEntryD = null;
        }
        
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryD;
	}
}
