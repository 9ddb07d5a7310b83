using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    public class BorderEffectElement : Element {
        public BorderEffectElement() : base() { }
        public BorderEffectElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public BorderEffectElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves Indirect as the base constructor set it; only the explicit Indirect
            // and Direct options override it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Binding succeeds only when the base accepts the atom and the bound atom is a dictionary;
        /// the constructors above throw otherwise.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
        public override object Clone() { return Clone(this, Indirect); }

        ///<exclude/>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry) {
                case "S": return PDFVersion.PDF10;
                case "I": return PDFVersion.PDF10;
                default: return v;
            }
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("S");
                string EntryS; { EntryS = this.EntryS;
                    if (EntryS != "S" && EntryS != "C" && EntryS != null) validation.ReportIncorrectEntryValue(EntryS);
                }
                validation.Start("I");
                double? EntryI; { EntryI = this.EntryI;
                    double? a = EntryI;
                    if (a < 0) validation.ReportIncorrectEntryValue(EntryI.ToString());
                    a = EntryI;
                    if (a > 2) validation.ReportIncorrectEntryValue(EntryI.ToString());
                }
            }
            catch (Exception e) {
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryS { get { return GetName("S"); } set{ SetName("S", value); } }
        public double? EntryI { get { return GetReal("I"); } set{ SetReal("I", value); } }
        public override void ClearCache() { base.ClearCache(); }
    }
}
