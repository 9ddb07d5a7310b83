/*
 * Wraps a dictionary atom of transition settings. Most entries are read straight from the
 * dictionary on every access; only EntryDi, which may hold either a number or a name, is cached.
 * Assign rejects any atom that is not a dictionary, and GetEntryVersion adds version data for this
 * class's own keys. Validate walks the entries in a fixed order, naming each with validation.Start
 * before checking its value against an allowed set. TransitionActionElement's EntryTrans wraps its
 * dictionary in this class and calls this Validate on it.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class TransitionElement : Element
    {
        public TransitionElement()
            : base()
        {
        }

        public TransitionElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TransitionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Create options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // base.Assign runs first so Atom is set before the DictAtom test. A non-dictionary
            // atom makes Assign return false, and the constructors then throw.
            return
                base.Assign(atom, host) &&
                Atom is DictAtom;
        }

        public override object Clone() { return Clone<TransitionElement>(this, Indirect); }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // Six of this class's keys are PDF10; the last two, the EntrySS and EntryB keys, are
            // PDF15. Keys the base already versions keep the base result.
            if (ver != PDFVersion.None) return ver;

            return
                entry == am.bkj(1512978064) ? PDFVersion.PDF10 :
                entry == am.bkj(1512988249) ? PDFVersion.PDF10 :
                entry == am.bkj(1512994389) ? PDFVersion.PDF10 :
                entry == am.bkj(1513015840) ? PDFVersion.PDF10 :
                entry == am.bkj(1512994750) ? PDFVersion.PDF10 :
                entry == am.bkj(1513015865) ? PDFVersion.PDF10 :
                entry == am.bkj(1513006883) ? PDFVersion.PDF15 :
                entry == am.bkj(1512982751) ? PDFVersion.PDF15 :
                PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string v_EntryType = EntryType;
                // EntryType may be absent, and no report is made then. When present it must equal
                // the am.bkj(1512993131) string.
                if (v_EntryType != am.bkj(1512993131) && v_EntryType is not null) validation.ReportIncorrectEntryValue(v_EntryType);
                validation.Start(am.bkj(1512988249));
                string v_EntryS = EntryS;
                // EntryS is optional here, unlike in TransitionActionElement. A present value is
                // reported unless it matches one of the twelve accepted strings.
                if (v_EntryS is not null &&
                    v_EntryS != am.bkj(1512991862) &&
                    v_EntryS != am.bkj(1513015862) &&
                    v_EntryS != am.bkj(1513015839) &&
                    v_EntryS != am.bkj(1513015829) &&
                    v_EntryS != am.bkj(1513016291) &&
                    v_EntryS != am.bkj(1513016318) &&
                    v_EntryS != am.bkj(1513016309) &&
                    v_EntryS != am.bkj(1513016275) &&
                    v_EntryS != am.bkj(1513016237) &&
                    v_EntryS != am.bkj(1513015810) &&
                    v_EntryS != am.bkj(1513016256) &&
                    v_EntryS != am.bkj(1512987189))
                    validation.ReportIncorrectEntryValue(v_EntryS);
                validation.Start(am.bkj(1512994389));
                var v_EntryD = EntryD;
                validation.Start(am.bkj(1513015840));
                string v_EntryDm = EntryDm;
                // EntryDm accepts two values and EntryM, below, accepts three. Absence is never
                // reported for either.
                if (v_EntryDm is not null &&
                    v_EntryDm != am.bkj(1512991810) &&
                    v_EntryDm != am.bkj(1512991402))
                    validation.ReportIncorrectEntryValue(v_EntryDm);
                validation.Start(am.bkj(1512994750));
                string v_EntryM = EntryM;
                if (v_EntryM is not null &&
                    v_EntryM != am.bkj(1513019244) &&
                    v_EntryM != am.bkj(1512993850) &&
                    v_EntryM != am.bkj(1512994265))
                    validation.ReportIncorrectEntryValue(v_EntryM);
                validation.Start(am.bkj(1513015865));
                Element v_EntryDi = EntryDi;
                if (v_EntryDi is not null && v_EntryDi.Atom is NumAtom) { var x = ((NumAtom)v_EntryDi.Atom).Real; }
                // Only a name-valued EntryDi is compared, and it must equal one specific string. A
                // value of any type other than number or name makes EntryDi null, so nothing is
                // reported for it.
                if (v_EntryDi is not null && v_EntryDi.Atom is NameAtom)
                {
                    string s = ((NameAtom)v_EntryDi.Atom).Text;
                    if (s is not null && s != am.bkj(1512991603))
                        validation.ReportIncorrectEntryValue(s);
                }
                validation.Start(am.bkj(1513006883));
                var v_EntrySS = EntrySS;
                validation.Start(am.bkj(1512982751));
                var v_EntryB = EntryB;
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

        /// <summary>
        /// These accessors read and write the dictionary on each call with no cache, which is why
        /// ClearCache has nothing to reset for them.
        /// </summary>
        public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
        public string EntryS { get { return GetName(am.bkj(1512988249)); } set { SetName(am.bkj(1512988249), value); } }
        public Double? EntryD { get { return GetReal(am.bkj(1512994389)); } set { SetReal(am.bkj(1512994389), value); } }
        public string EntryDm { get { return GetName(am.bkj(1513015840)); } set { SetName(am.bkj(1513015840), value); } }
        public string EntryM { get { return GetName(am.bkj(1512994750)); } set { SetName(am.bkj(1512994750), value); } }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryDi;
        public Element EntryDi
        {
            get
            {
                // The raw dictionary value is resolved through Host, so an indirect reference is
                // judged by the object it points to, while the wrapper still holds the unresolved
                // item. Any other resolved type gives null, which is not cached.
                if (mEntryDi is null)
                {
                    Atom item = DictAtom[am.bkj(1513015865)];
                    Atom resolved = Host.Resolve(item);
                    if (resolved is not null)
                    {
                        if (resolved is NumAtom)
                            mEntryDi = new Element(item, Host);
                        else if (resolved is NameAtom)
                            mEntryDi = new Element(item, Host);
                    }
                }
                return mEntryDi;
            }
            set
            {
                // Every non-null value, whether number, name or other, goes through the same
                // SetElement call with the autodetect factory. Only null takes the last branch,
                // which passes a null factory and a null value.
                if (value is not null && value.Atom is NumAtom)
                {
                    mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is not null && value.Atom is NameAtom)
                {
                    mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is not null)
                {
                    mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
                }
                else mEntryDi = SetElement<Element>(am.bkj(1513015865), false, null, null);
            }
        }

        public Double? EntrySS { get { return GetReal(am.bkj(1513006883)); } set { SetReal(am.bkj(1513006883), value); } }
        public bool? EntryB { get { return GetBool(am.bkj(1512982751)); } set { SetBool(am.bkj(1512982751), value); } }

        public override void ClearCache()
        {
            base.ClearCache();
            // Only EntryDi has a cached wrapper; resetting it makes the next read resolve the
            // dictionary entry again.
            mEntryDi = null;
        }
    }
}
