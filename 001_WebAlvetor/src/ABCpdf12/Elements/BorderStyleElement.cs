/*
 * Gives a typed view over a PDF dictionary with a name EntryType, a real EntryW, a name EntryS and
 * an array EntryD whose items are built by the autodetect factory. The scalar properties go to the
 * dictionary on each access. EntryD is cached in mEntryD after its first read and dropped by
 * ClearCache. Validate checks each key inside its own validation.Start scope: the names are
 * checked against fixed allowed values, then each non-null array item is validated recursively.
 * Any exception becomes a report, and Finish is called on every exit path.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
	
	public class BorderStyleElement : Element
    {
        public BorderStyleElement() { } 

        public BorderStyleElement(Atom atom, IndirectObject host)
            : this()
        {
            // This uses the same binding rule as the Assign override below, so a non-dictionary
            // atom makes the constructor throw.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public BorderStyleElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Options other than Indirect and Direct leave the Indirect flag as it was before
            // Create.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        public override object Clone()
        {
            return Element.Clone<BorderStyleElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion preturn = base.GetEntryVersion(entry);
            // The base answer takes priority; each of the four local keys reports PDF10.
            if (preturn != default(PDFVersion)) return preturn;
            if (entry == am.bkj(1512978064)) preturn = PDFVersion.PDF10;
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
                // The context is set only after base.Validate returns and is cleared again in the
                // finally block, so it spans just this element's own entry checks.
                ValidationContext = validation;
        
                validation.Start(am.bkj(1512978064)); string EntryType = this.EntryType;
                if (EntryType != null
                    && EntryType != am.bkj(1512964962)
                )
                {
                    validation.ReportIncorrectEntryValue(EntryType);
                }

                // Reading EntryW inside its own scope is the only step taken for it; any numeric
                // value, or none, passes.
                validation.Start(am.bkj(1512983319)); double? EntryW = this.EntryW;
                
                validation.Start(am.bkj(1512988249)); string EntryS = this.EntryS;
                // Null means the key is absent and is accepted. A present name must equal one of
                // five strings, and one of these is the same string used as the key for EntryS.
                if (EntryS != null
                    && EntryS != am.bkj(1512988249)
                    && EntryS != am.bkj(1512994389)
                    && EntryS != am.bkj(1512982751)
                    && EntryS != am.bkj(1512993850)
                    && EntryS != am.bkj(1512994349)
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
                        // mEntryD is the field the EntryD getter just filled, so the context is
                        // set on the same cached array being iterated.
                        mEntryD.ValidationContext = ValidationContext;
                        for (int i = 0; i < EntryD_count; i++)
                        {
                            Element el = EntryD[i];
                            // Null items are skipped rather than reported; each remaining item
                            // runs its own validation against the same validation object.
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

public string EntryType
{
    get { return GetName(am.bkj(1512978064)); }
    set { SetName(am.bkj(1512978064), value); }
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
        // The wrapper is created on first read and reused until ClearCache or the setter replaces
        // it.
        if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory);
        return mEntryD;
    }
    // The result of SetArrayElement becomes the cache, so later reads see the stored array without
    // looking it up again.
    set { mEntryD = SetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory, value); }
}

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping mEntryD forces the next EntryD read to rebuild the wrapper from the
            // dictionary's current contents.
            mEntryD = null;
        }
        
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryD;
	}
}
