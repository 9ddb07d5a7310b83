/*
 * Wraps a PDF dictionary object as a typed element with two entries, a name (EntryS) and a real
 * number (EntryI), which are read from and written to the dictionary on every access. Construction
 * either binds an existing atom or indirect object, throwing ArgumentException when binding fails,
 * or calls Create on the host of a related element. Validate checks each entry in its own
 * validation.Start scope and reports bad values instead of throwing. GetEntryVersion defers to the
 * base class before answering for its own keys.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
	
	public class BorderEffectElement : Element
    {
        public BorderEffectElement() { } 

        public BorderEffectElement(Atom atom, IndirectObject host)
            : this()
        {
            // Binding fails, and the constructor throws, when the base rejects the atom or when
            // the atom is not a dictionary (see the Assign override below).
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public BorderEffectElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect unchanged; only the explicit Indirect or Direct options set
            // it before Create runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // base.Assign runs first, so Atom already holds the newly assigned value when the
            // dictionary test is made.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        public override object Clone()
        {
            return Element.Clone<BorderEffectElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion preturn = base.GetEntryVersion(entry);
            // A non-default answer from the base wins; otherwise the two local keys map to PDF10
            // and any other key keeps the default.
            if (preturn != default(PDFVersion)) return preturn;
            if (entry == am.bkj(1512988249)) preturn = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993850)) preturn = PDFVersion.PDF10;
            return preturn;
        }

                public override void Validate(Validation validation)
        {
            try
            { 
                // When Start returns false the checks are skipped, but the finally block still
                // clears ValidationContext and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
        
                validation.Start(am.bkj(1512988249)); string EntryS = this.EntryS;
                if (EntryS != null
                    && EntryS != am.bkj(1512988249)
                    && EntryS != am.bkj(1512994742)
                )
                {
                    validation.ReportIncorrectEntryValue(EntryS);
                }

                validation.Start(am.bkj(1512993850)); double? EntryI = this.EntryI;
                // These are lifted comparisons on a nullable, so an absent entry fails both tests;
                // only a present value outside 0 to 2 is reported, e.g. 2.5 is reported once and 2
                // is not.
                if (EntryI < 0) validation.ReportIncorrectEntryValue(EntryI.ToString());
                if (EntryI > 2) validation.ReportIncorrectEntryValue(EntryI.ToString());
                
                return;
            }
            catch (Exception everything) { validation.ReportException(this, everything); }
            finally { ValidationContext = null; validation.Finish(this); }       
        }

public string EntryS
{
    get { return GetName(am.bkj(1512988249)); }
    set { SetName(am.bkj(1512988249), value); }
}

public double? EntryI
{
    get { return GetReal(am.bkj(1512993850)); }
    set { SetReal(am.bkj(1512993850), value); }
}

        /// <summary>
        /// Only the base cache is cleared, because both properties read the dictionary on each
        /// access and keep no backing field.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            
        }
	      }
}
