/*
 * Wraps a transition dictionary as typed properties and validates it. Name entries (EntryType,
 * EntryS, EntryDm, EntryM) and the number and flag entries (EntryD, EntrySS, EntryB) read and
 * write straight through the dictionary on each access. EntryDi can hold either a number or a
 * name, so it is wrapped as a plain Element, cached in mEntryDi and cleared by ClearCache.
 * Validate visits every entry in a fixed order and reports names that fall outside fixed allowed
 * sets. TransitionActionElement reaches this class through its EntryTrans property and calls
 * Validate on it.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Diagnostics;

    using Atoms;
    using Objects;

    public class TransitionElement : Element
    {
        //============================================================= constructors

        public TransitionElement()
        {

        }

        public TransitionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TransitionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        //================================================================= overrides
        
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base binding must succeed and the bound atom must be a dictionary; any other
            // atom type makes Assign return false, and the constructors above turn that into
            // ArgumentException.
            if (!base.Assign(atom, host)) return false;
            if (!(Atom is DictAtom)) return false;
            return true;
        }

        public override object Clone()
        {
            return Clone<TransitionElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            // Keys the base class already dates keep its version. Here the keys read by EntrySS
            // and EntryB map to PDF15, the other six to PDF10, and unknown keys return None.
            if (v != PDFVersion.None) return v;
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF10; // Type
            if (entry == am.bkj(1512988249)) return PDFVersion.PDF10; // S
            if (entry == am.bkj(1512994389)) return PDFVersion.PDF10; // D
            if (entry == am.bkj(1513015840)) return PDFVersion.PDF10; // Dm
            if (entry == am.bkj(1512994750)) return PDFVersion.PDF10; // M
            if (entry == am.bkj(1513015865)) return PDFVersion.PDF10; // Di
            if (entry == am.bkj(1513006883)) return PDFVersion.PDF15; // SS
            if (entry == am.bkj(1512982751)) return PDFVersion.PDF15; // B
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512978064)); // Type
                {
                    var s = EntryType;
                    // The Type entry is optional: absence is not reported, but a present value
                    // must equal the same string TransitionActionElement uses as its Trans key.
                    if (s != null && s != am.bkj(1512993131)) validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1512988249)); // S
                {
                    var s = EntryS;
                    // EntryS is also optional; a present value must match one of twelve allowed
                    // names, otherwise it is reported as incorrect.
                    if (s != null
                        && s != am.bkj(1512991862)
                        && s != am.bkj(1513015810)
                        && s != am.bkj(1513015862)
                        && s != am.bkj(1513015839)
                        && s != am.bkj(1513015829)
                        && s != am.bkj(1513016291)
                        && s != am.bkj(1513016318)
                        && s != am.bkj(1513016309)
                        && s != am.bkj(1513016256)
                        && s != am.bkj(1513016275)
                        && s != am.bkj(1513016237)
                        && s != am.bkj(1512987189))
                        validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1512994389)); // D
                {
                    // The value is only read, with no range check; a throw while reading it
                    // reaches the catch below and is reported.
                    var n = EntryD;
                }

                validation.Start(am.bkj(1513015840)); // Dm
                {
                    var s = EntryDm;
                    // A present EntryDm must be one of two allowed names.
                    if (s != null && s != am.bkj(1512991810) && s != am.bkj(1512991402)) validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1512994750)); // M
                {
                    var s = EntryM;
                    // EntryM follows the same two-name rule, with its own pair of names.
                    if (s != null && s != am.bkj(1512993850) && s != am.bkj(1512994265)) validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1513015865)); // Di
                {
                    Element e = EntryDi;
                    // A numeric Di value is read but not range-checked.
                    if (e != null && e.Atom is NumAtom) { var n = ((NumAtom)e.Atom).Real; }
                    if (e != null && e.Atom is NameAtom) 
                    {
                        string s = ((NameAtom)e.Atom).Text;
                        // A name Di must equal one specific allowed name. Any other atom type
                        // passes without a report.
                        if (s != null && s != am.bkj(1512991603)) validation.ReportIncorrectEntryValue(s);
                    }
                }

                validation.Start(am.bkj(1513006883)); // SS
                {
                    // EntrySS and EntryB are read in the same way as EntryD, with no value check.
                    var n = EntrySS;
                }

                validation.Start(am.bkj(1512982751)); // B
                {
                    var n = EntryB;
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //========================================================== common entries

        public string EntryType
        {
            get
            {
                // Validate treats a null result from this getter as an absent entry.
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public string EntryS
        {
            get
            {
                return GetName(am.bkj(1512988249));
            }
            set
            {
                SetName(am.bkj(1512988249), value);
            }
        }

        public double? EntryD
        {
            get
            {
                return GetReal(am.bkj(1512994389));
            }
            set
            {
                SetReal(am.bkj(1512994389), value);
            }
        }

        public string EntryDm
        {
            get
            {
                return GetName(am.bkj(1513015840));
            }
            set
            {
                SetName(am.bkj(1513015840), value);
            }
        }

        public string EntryM
        {
            get
            {
                return GetName(am.bkj(1512994750));
            }
            set
            {
                SetName(am.bkj(1512994750), value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDi;

        public Element EntryDi
        {
            get
            {
                if (mEntryDi == null)
                {
                    // Looks up the raw Di atom and resolves it through Host. Only a resolved
                    // number or name produces a wrapper, and any other type leaves mEntryDi null.
                    // The wrapper is built on the unresolved atom a.
                    Atom a = this.DictAtom[am.bkj(1513015865)];
                    Atom r = this.Host.Resolve(a);
                    if (r != null)
                    {
                        if (r is NumAtom) mEntryDi = new Element(a, this.Host);
                        else if (r is NameAtom) mEntryDi = new Element(a, this.Host);
                    }
                }
                return mEntryDi;
            }
            set
            {
                // Every non-null value goes through the same SetElement call with the autodetect
                // factory, whatever its atom type. Null goes through SetElement<Element> with no
                // factory, and the result becomes the cache.
                if (value != null && value.Atom is NumAtom) mEntryDi = SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is NameAtom) mEntryDi = SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                else if (value != null) mEntryDi = SetElement(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                else mEntryDi = SetElement<Element>(am.bkj(1513015865), false, null, null);
            }
        }

        public double? EntrySS
        {
            get
            {
                return GetReal(am.bkj(1513006883));
            }
            set
            {
                SetReal(am.bkj(1513006883), value);
            }
        }

        public bool? EntryB
        {
            get
            {
                return GetBool(am.bkj(1512982751));
            }
            set
            {
                SetBool(am.bkj(1512982751), value);
            }
        }

        //================================================================== methods

        public override void ClearCache()
        {
            base.ClearCache();
            // mEntryDi is the only cached entry in this class; the others are read from the
            // dictionary on every access.
            mEntryDi = null;
        }
    }
}
