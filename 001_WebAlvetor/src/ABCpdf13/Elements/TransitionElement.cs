using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
namespace WebAlvetor.ABCpdf13.Elements {
public class TransitionElement : Element {
#if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    protected Element mEntryDi = null;
    #region Construction

    /// <summary>
    /// Create a <see cref="TransitionElement"/>.
    /// </summary>
    public TransitionElement() {}

    /// <summary>
    /// Create a <see cref="TransitionElement"/> from an <see cref="Atom"/> in a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the _object.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the _object.</param>
    public TransitionElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Create a <see cref="TransitionElement"/> from a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">The <see cref="IndirectObject"/> containing the _object.</param>
    public TransitionElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Create a <see cref="TransitionElement"/> from an element.
    /// </summary>
    /// <param name="relation">An element in the _object containing this element.</param>
    /// <param name="options">Options describing how the _object will be created, including direct, indirect and inheritable.</param>
    public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    #endregion

    /// <summary>
    /// Initalize an element from an <see cref="Atom"/> in an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the element.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the element.</param>
    /// <returns>True if the element was created successfully; otherwise false.</returns>
    public override bool Assign(Atom atom, IndirectObject host) {
        return base.Assign(atom, host) && this.Atom is DictAtom;
    }    

    /// <summary>
    /// Deep copy.
    /// </summary>
    /// <returns>A deep copy of the original.</returns>
    public override object Clone() {
        return Element.Clone<TransitionElement>(this, Indirect);
    }

    /// <summary>
    /// Get the minimum version of PDF that requires a specified entry or value.
    /// </summary>
    /// <param name="entry">The name of the entry</param>
    /// <returns>The minimum version of PDF that requires the entry.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != 0) return version;
        if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1512994389)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513015840)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1512994750)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513015865)) version = PDFVersion.PDF10;
        else if (entry == am.bkj(1513006883)) version = PDFVersion.PDF15;
        else if (entry == am.bkj(1512982751)) version = PDFVersion.PDF15;
        return version;
    }

    /// <summary>
    /// The <c>EntryType</c> entry.
    /// </summary>
    public string EntryType {
        get { 
            return GetName(am.bkj(1512978064));
        } set {
            SetName(am.bkj(1512978064), value);
        }
    }

    /// <summary>
    /// The <c>EntryS</c> entry.
    /// </summary>
    public string EntryS {
        get { 
            return GetName(am.bkj(1512988249));
        } set {
            SetName(am.bkj(1512988249), value);
        }
    }

    /// <summary>
    /// The <c>EntryD</c> entry.
    /// </summary>
    public double? EntryD {
        get { 
            return GetReal(am.bkj(1512994389));
        } set {
            SetReal(am.bkj(1512994389), value);
        }
    }

    /// <summary>
    /// The <c>EntryDm</c> entry.
    /// </summary>
    public string EntryDm {
        get { 
            return GetName(am.bkj(1513015840));
        } set {
            SetName(am.bkj(1513015840), value);
        }
    }

    /// <summary>
    /// The <c>EntryM</c> entry.
    /// </summary>
    public string EntryM {
        get { 
            return GetName(am.bkj(1512994750));
        } set {
            SetName(am.bkj(1512994750), value);
        }
    }

    /// <summary>
    /// The <c>EntryDi</c> entry.
    /// </summary>
    public Element EntryDi {
        get {
            if (mEntryDi == null) {
                Atom atom = DictAtom[am.bkj(1513015865)];
                Atom rAtom = Host.Resolve(atom);
                if (rAtom != null) {
                    if (rAtom is NumAtom)
                        mEntryDi = new Element(atom, Host);
                    else if (rAtom is NameAtom)
                        mEntryDi = new Element(atom, Host);
                }
            }
            return mEntryDi;
        } set {
            if (value != null && value.Atom is NumAtom)
                mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
            else if (value != null && value.Atom is NameAtom)
                mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
            else if (value != null)
                mEntryDi = SetElement<Element>(am.bkj(1513015865), false, ElementFactories.AutodetectFactory, value);
            else
                mEntryDi = SetElement<Element>(am.bkj(1513015865), false, null, null);
        }
    }

    /// <summary>
    /// The <c>EntrySS</c> entry.
    /// </summary>
    public double? EntrySS {
        get { 
            return GetReal(am.bkj(1513006883));
        } set {
            SetReal(am.bkj(1513006883), value);
        }
    }

    /// <summary>
    /// The <c>EntryB</c> entry.
    /// </summary>
    public bool? EntryB {
        get { 
            return GetBool(am.bkj(1512982751));
        } set {
            SetBool(am.bkj(1512982751), value);
        }
    }

    /// <summary>
    /// Validates the _object against the PDF specification version reported by <see cref="Doc.Version">Doc.Version</see>.
    /// </summary>
    /// <param name="validation">A <see cref="Validation"/> object indicating how validation should be performed and where any reports should go.</param>
    public override void Validate(Validation validation) {
        try {
            if (validation.Start(this)) {
                base.Validate(validation);
                ValidationContext = validation;
                string text;
                validation.Start(am.bkj(1512978064));
                text = EntryType;
                if (!((text == am.bkj(1512993131)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                validation.Start(am.bkj(1512988249));
                text = EntryS;
                if (!((text == am.bkj(1512991862)) || (text == am.bkj(1513015862)) || (text == am.bkj(1513015839)) || (text == am.bkj(1513015829)) || (text == am.bkj(1513016291)) || (text == am.bkj(1513016318)) || (text == am.bkj(1513016309)) || (text == am.bkj(1513016275)) || (text == am.bkj(1513016237)) || (text == am.bkj(1513015810)) || (text == am.bkj(1513016256)) || (text == am.bkj(1512987189)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkj(1512994389));
                double? num = EntryD;
                validation.Start(am.bkj(1513015840));
                text = EntryDm;
                if (!((text == am.bkj(1512991810)) || (text == am.bkj(1512991402)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                validation.Start(am.bkj(1512994750));
                text = EntryM;
                if (!((text == am.bkj(1512993850)) || (text == am.bkj(1512994265)))) {
                    if (text != null) validation.ReportIncorrectEntryValue(text); 
                }
                validation.Start(am.bkj(1513015865));
                Element e_EntryDi = EntryDi;
                if (e_EntryDi != null && e_EntryDi.Atom is NumAtom) {
                    double real = ((NumAtom)e_EntryDi.Atom).Real;
                }
                if (e_EntryDi != null && e_EntryDi.Atom is NameAtom) {
                    text = ((NameAtom)e_EntryDi.Atom).Text;
                    if (!((text == am.bkj(1512991603)))) {
                        if (text != null) validation.ReportIncorrectEntryValue(text);
                    }
                }
                validation.Start(am.bkj(1513006883));
                double? num2 = EntrySS;
                validation.Start(am.bkj(1512982751));
                bool? flag = EntryB;
            }
        } catch (Exception e) {
            validation.ReportException(this, e);
        } finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }

    /// <summary>
    /// Clear any cached _object data.
    /// </summary>
    public override void ClearCache() {
        base.ClearCache();
        mEntryDi = null;
    }
}
}
