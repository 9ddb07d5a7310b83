using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;



using Args = System.ComponentModel.CancelEventArgs;
using a = WebAlvetor.ABCpdf11.Atoms; using System.Diagnostics;
using w = WebAlvetor.ABCpdf11.Objects;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Typed view over an FDF field dictionary. Each complex entry is cached in a protected field
    /// on first read and replaced on write, so ClearCache must reset every one of them when the
    /// underlying dictionary changes.
    /// </summary>
    public class FDFFieldElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryKids;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryV;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceElement mEntryAP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceElement mEntryAPRef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected IconFitElement mEntryIF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOpt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormFieldAdditionalActionsElement mEntryAA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryRV;

        #region Constructors

        public FDFFieldElement() { }
        /// <summary>
        /// Throws when the atom is not a dictionary, because the Assign override rejects anything
        /// else.
        /// </summary>
        public FDFFieldElement(a::Atom atom, w::IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException("atom");
        }
        public FDFFieldElement(w::IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException("obj");
        }
        /// <summary>
        /// Default options leave the Indirect setting untouched, so only the Indirect and Direct
        /// options force one way or the other before Create.
        /// </summary>
        public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public

        /// <summary>
        /// Succeeds only when the base assignment works and the atom is a dictionary; every
        /// accessor reads through DictAtom and relies on this.
        /// </summary>
        public override bool Assign(a::Atom atom, w::IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is a::DictAtom;
        }
        public override object Clone() { return Element.Clone<FDFFieldElement>(this, this.Indirect); }
        /// <summary>
        /// T is added as a required entry, and Validate reports it as missing when it is absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "T" });
        }
        /// <summary>
        /// A nonzero version from the base class wins. Otherwise the entry is matched by length and
        /// then by one character, and any unknown name, or null, returns the default version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            // A null entry is treated as empty, so its length is zero and it falls to the default
            // case without indexing.
            switch ((entry ?? string.Empty).Length)
            {
                case (4):
                    switch ((entry ?? string.Empty)[0])
                    {
                        case ('K'):
                            if (entry == "Kids") return PDFVersion.PDF10;
                            break;
                        case ('S'):
                            if (entry == "SetF") return PDFVersion.PDF10;
                            break;
                        case ('C'):
                            if (entry == "ClrF") return PDFVersion.PDF10;
                            break;
                    }
                    break;
                case (1):
                    switch ((entry ?? string.Empty)[0])
                    {
                        case ('A'):
                            if (entry == "A") return PDFVersion.PDF10;
                            break;
                        case ('F'):
                            if (entry == "F") return PDFVersion.PDF10;
                            break;
                        case ('T'):
                            if (entry == "T") return PDFVersion.PDF10;
                            break;
                        case ('V'):
                            if (entry == "V") return PDFVersion.PDF10;
                            break;
                    }
                    break;
                case (2):
                    // Two-letter names differ only in their second character (AA, Ff, IF, AP, RV),
                    // so this switch looks at index 1 rather than index 0.
                    switch ((entry ?? string.Empty)[1])
                    {
                        case ('A'):
                            if (entry == "AA") return PDFVersion.PDF10;
                            break;
                        case ('f'):
                            if (entry == "Ff") return PDFVersion.PDF10;
                            break;
                        case ('F'):
                            // IF needs PDF 1.3 and RV needs PDF 1.5; every other field entry is
                            // accepted from PDF 1.0.
                            if (entry == "IF") return PDFVersion.PDF13;
                            break;
                        case ('P'):
                            if (entry == "AP") return PDFVersion.PDF10;
                            break;
                        case ('V'):
                            if (entry == "RV") return PDFVersion.PDF15;
                            break;
                    }
                    break;
                case (5):
                    switch ((entry ?? string.Empty)[0])
                    {
                        case ('C'):
                            if (entry == "ClrFf") return PDFVersion.PDF10;
                            break;
                        case ('S'):
                            if (entry == "SetFf") return PDFVersion.PDF10;
                            break;
                        case ('A'):
                            if (entry == "APRef") return PDFVersion.PDF13;
                            break;
                    }
                    break;
                case (3):
                    if (entry == "Opt") return PDFVersion.PDF10;
                    break;
                default:
                    break;
            }
            return default(PDFVersion);
        }
        /// <summary>
        /// The structure is Start, then base validation, then each entry in turn. Any exception is
        /// reported rather than thrown, and the finally block always clears the context and calls
        /// Finish, even after an early return.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false, control still passes through finally, so Finish is
                // called even though nothing was validated.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set before children are visited so that each cached array can hand this context
                // to its items.
                this.ValidationContext = validation;
                // Kids
                validation.Start("Kids");
                {
                    // The EntryKids getter has filled mEntryKids, so the field used in the try and
                    // finally below is the same non-null instance.
                    ArrayElement<FieldElement> cl = EntryKids;
                    if (cl != null)
                    {
                        int cm = cl.Count;
                        try
                        {
                            this.mEntryKids.ValidationContext = this.ValidationContext;
                            for (int cx = 0; cx < cm; cx++)
                            {
                                FieldElement cp = cl[cx];
                                if (cp != null)
                                    cp.Validate(validation);
                            }
                        }
                        finally
                        {
                            // Cleared in finally so that a child failure does not leave the array
                            // holding a stale validation context.
                            this.mEntryKids.ValidationContext = null;
                        }
                    }
                }
                // T
                validation.Start("T");
                // Only the presence of T is checked here; its text is not examined.
                if (EntryT == null) validation.ReportMissingRequiredEntry();
                // V
                validation.Start("V");
                {
                    // V can be a name, a string list, a signature or a stream, so validation is
                    // handed to whatever element type the getter built.
                    Element dd = EntryV;
                    if (dd != null)
                        if (dd.Atom is a::NameAtom)
                        {
                            a::NameAtom de = (a::NameAtom)dd.Atom;
                            string df = de.Text;
                        }
                    if (dd != null)
                        if (dd.GetType().IsGenericType && dd.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
                        {
                            IList<string> dg = (IList<string>)dd;
                            if (dg != null)
                                for (int ff = 0, dh = dg.Count; ff < dh; ff++)
                                {
                                    string di = dg[ff];
                                }
                        }
                    if ((dd != null)) dd.Validate(validation);
                }
                // Ff
                validation.Start("Ff");
                {
                    int b = EntryFf ?? 0;
                }
                // SetFf
                validation.Start("SetFf");
                {
                    int b = EntrySetFf ?? 0;
                }
                // ClrFf
                validation.Start("ClrFf");
                {
                    int b = EntryClrFf ?? 0;
                }
                // F
                validation.Start("F");
                {
                    int b = EntryF ?? 0;
                }
                // SetF
                validation.Start("SetF");
                {
                    int b = EntrySetF ?? 0;
                }
                // ClrF
                validation.Start("ClrF");
                {
                    int b = EntryClrF ?? 0;
                }
                // AP
                validation.Start("AP");
                {
                    AppearanceElement ap = EntryAP;
                    if ((ap != null)) ap.Validate(validation);
                }
                // APRef
                validation.Start("APRef");
                {
                    AppearanceElement ap = EntryAPRef;
                    if ((ap != null)) ap.Validate(validation);
                }
                // IF
                validation.Start("IF");
                {
                    IconFitElement ii = EntryIF;
                    if ((ii != null)) ii.Validate(validation);
                }
                // Opt
                validation.Start("Opt");
                {
                    ArrayElement<Element> ij = EntryOpt;
                    // Opt is optional, so a missing Opt is not reported and validation carries
                    // on with the remaining entries.
                    if (ij != null)
                    {
                        int cm = ij.Count;
                        try
                        {
                            // Same pattern as Kids: the context is lent to the array only while
                            // its items are validated.
                            this.mEntryOpt.ValidationContext = this.ValidationContext;
                            for (int dy = 0; dy < cm; dy++)
                            {
                                Element m = ij[dy];
                                if (m != null)
                                    m.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryOpt.ValidationContext = null;
                        }
                    }
                }
                // A
                validation.Start("A");
                {
                    ActionElement mq = EntryA;
                    if ((mq != null)) mq.Validate(validation);
                }
                // AA
                validation.Start("AA");
                {
                    FormFieldAdditionalActionsElement dj = EntryAA;
                    if ((dj != null)) dj.Validate(validation);
                }
                // RV
                validation.Start("RV");
                {
                    // RV is either a direct string or a text stream, chosen by the getter.
                    Element dd = EntryRV;
                    if (dd != null)
                        if (dd.Atom is a::StringAtom)
                        {
                            a::StringAtom de = (a::StringAtom)dd.Atom;
                            string df = de.Text;
                        }
                    if ((dd != null)) dd.Validate(validation);
                }
            }
            catch (System.Exception jr) { validation.ReportException(this, jr); }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Accessors

        /// <summary>Get or set KIDS (Indirect)
        /// <para>
        /// An array of field elements that are immmediate children of this one in the hierarchy. This entry is present only if the field has children.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public ArrayElement<FieldElement> EntryKids
        {
            get
            {
                // The arguments true, false, false, with the FieldElement factory, mark Kids as
                // indirect, matching the Indirect note in the summary above.
                if (mEntryKids == null) mEntryKids = GetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom);
                return mEntryKids;
            }
            set { mEntryKids = SetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom, value); }
        }

        /// <summary>Get or set T (Indirect)
        /// <para>
        /// The partial field name.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public string EntryT
        {
            get { return GetString("T"); }
            set { SetString("T", value); }
        }

        /// <summary>Get or set V (Indirect)
        /// <para>
        /// The value of the field.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public Element EntryV
        {
            get
            {
                // A null result is not cached, so an absent V, or one that resolves to a null
                // atom, is looked up again on every read.
                if (mEntryV == null)
                {
                    a::Atom at = DictAtom["V"];
                    // The raw atom is resolved to decide the element type, but a name value is
                    // wrapped around the unresolved atom, so a reference is kept as it is.
                    a::Atom atom = Host.Resolve(at);
                    if (atom != null)
                    {
                        // Selection order matters. A dictionary is treated as a signature if it
                        // has any of ByteRange, Contents or Subj; any other non-name, non-string,
                        // non-array, non-null value is read as a stream.
                        if (atom is a::NameAtom) mEntryV = new Element(at, Host);
                        else if (atom is a::ArrayAtom || atom is a::StringAtom) mEntryV = GetAtomicArrayElement<string>("V", true, AtomicTypes.Strings);
                        else if (atom is a::NullAtom) mEntryV = null;
                        else if (atom is a::DictAtom && (((a::DictAtom)atom)["ByteRange"] != null || ((a::DictAtom)atom)["Contents"] != null || ((a::DictAtom)atom)["Subj"] != null)) mEntryV = GetElement<SignatureElement>("V", false, null);
                        else mEntryV = GetElement<StreamElement>("V", false, null);
                    }
                }
                return mEntryV;
            }
            set
            {
                // The value's runtime kind decides how V is stored. A name goes through
                // autodetection, a string list is stored as strings, and a null writes nothing,
                // which removes V.
                if (value != null && value.Atom is a::NameAtom) mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
                else if (value is AtomicArrayElement<string>) mEntryV = SetAtomicArrayElement<string>("V", AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
                else if (value != null && value.Atom is a::NullAtom) mEntryV = SetElement<Element>("V", false, null, value);
                else if (value is SignatureElement) mEntryV = SetElement<SignatureElement>("V", false, null, value as SignatureElement);
                else if (value is StreamElement) mEntryV = SetElement<StreamElement>("V", false, null, value as StreamElement);
                else if (value != null) mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
                else mEntryV = SetElement<Element>("V", false, null, null);
            }
        }

        /// <summary>Get or set FF (Indirect)
        /// <para>
        /// A set of flags specifying various characteristics of the field.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntryFf
        {
            get { return GetNum("Ff"); }
            set { SetNum("Ff", value); }
        }

        /// <summary>Get or set SetFF (Indirect)
        /// <para>
        /// Textual tag name for reset field.  Sets flags by reading a bit sequence that begins with the low-order bit of the flag value, continues leftward through the remaining bits until the high-order bit of the flag value has been read, and then continues at the low-order bit of The flag, reading only those bits whose corresponding bit in the mask value is set.  Applies an OR operator to cause the relevant flags to be set.  This replates or overrides the value set in the Ff entry.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntrySetFf
        {
            get { return GetNum("SetFf"); }
            set { SetNum("SetFf", value); }
        }

        /// <summary>Get or set ClrFF (Indirect)
        /// <para>
        /// Textual tag name for clear field.  Clears flags that are set in the value.  If ClrFF is present, then SetFF must be present.  Clear flags by subtracting the value of ClrFf from the value of SetFf.  This replaces or overrides the value set in the Ff entry.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntryClrFf
        {
            get { return GetNum("ClrFf"); }
            set { SetNum("ClrFf", value); }
        }

        /// <summary>Get or set F (Indirect)
        /// <para>
        /// The widget annotation flags of the field's corresponding widget annotation.  The NoView bit (bit position 6 with value of 32) shall determine whether the annotation is hidden, not whether the field's value is hidden.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntryF
        {
            get { return GetNum("F"); }
            set { SetNum("F", value); }
        }

        /// <summary>Get or set SetF (Indirect)
        /// <para>
        /// Textual tag name for reset field.  Applies flags to the Annotation dictionary of the field's corresponding widget annotation, using the same procedure described for the SetFf entry.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntrySetF
        {
            get { return GetNum("SetF"); }
            set { SetNum("SetF", value); }
        }

        /// <summary>Get or set ClrF (Indirect)
        /// <para>
        /// Textual tag name for clear field.  Clears flags of the field's corresponding widget annotation that are set in the value, using the same procedure described for the ClrFf entry.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public int? EntryClrF
        {
            get { return GetNum("ClrF"); }
            set { SetNum("ClrF", value); }
        }

        /// <summary>Get or set AP (Indirect)
        /// <para>
        /// The last appearance state of the field.  This dictionary, without the D entry, defines the new appearance state in a dictionary based on the AP entry in the field's widget annotation dictionary.  The D entry defines the default appearance state so that the parent widget annotation's AS entry can be changed independent of the original AP entry's contents.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public AppearanceElement EntryAP
        {
            get
            {
                // The cache is filled only if the lookup returns non-null, so an absent AP is
                // looked up again on later reads.
                if (mEntryAP == null) mEntryAP = GetElement<AppearanceElement>("AP", false, null);
                return mEntryAP;
            }
            set { mEntryAP = SetElement<AppearanceElement>("AP", false, null, value); }
        }

        /// <summary>Get or set APRef (Indirect)
        /// <para>
        /// A reference to a widget annotation appearance dictionary whose appearance state is set the appearance state specified in the AS entry of the field's widget annotation dictionary.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public AppearanceElement EntryAPRef
        {
            get
            {
                if (mEntryAPRef == null) mEntryAPRef = GetElement<AppearanceElement>("APRef", false, null);
                return mEntryAPRef;
            }
            set { mEntryAPRef = SetElement<AppearanceElement>("APRef", false, null, value); }
        }

        /// <summary>Get or set IF (Indirect)
        /// <para>
        /// The last Icon Fit description of the field.  This description is maintained by the plugin host applcation, and is used if the appearance state has been redefined by a SetApState action.  Without the new icon fit description, the plugin might inadvertently distort the appearance.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public IconFitElement EntryIF
        {
            get
            {
                if (mEntryIF == null) mEntryIF = GetElement<IconFitElement>("IF", false, null);
                return mEntryIF;
            }
            set { mEntryIF = SetElement<IconFitElement>("IF", false, null, value); }
        }

        /// <summary>Get or set OPT (Indirect)
        /// <para>
        /// Options for a choice field.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public ArrayElement<Element> EntryOpt
        {
            get
            {
                // Opt items can be of mixed types, so the autodetect factory picks the element
                // type for each one.
                if (mEntryOpt == null) mEntryOpt = GetArrayElement<Element>("Opt", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryOpt;
            }
            set { mEntryOpt = SetArrayElement<Element>("Opt", false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>Get or set A (Indirect)
        /// <para>
        /// A Rho action specifying an action or a set of actions of arbitrary type, for which the are no restractions on what actions are permissible.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public ActionElement EntryA
        {
            get
            {
                if (mEntryA == null) mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
                return mEntryA;
            }
            set { mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>Get or set AA (Indirect)
        /// <para>
        /// An Actions dictionary define more possible actions for fields.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public FormFieldAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null) mEntryAA = GetElement<FormFieldAdditionalActionsElement>("AA", false, null);
                return mEntryAA;
            }
            set { mEntryAA = SetElement<FormFieldAdditionalActionsElement>("AA", false, null, value); }
        }

        /// <summary>Get or set RV (Indirect)
        /// <para>
        /// A rich text String (RV) specifying the rich text string to be associated with the field.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public Element EntryRV
        {
            get
            {
                // A direct string is wrapped as it stands; any other value is read as an indirect
                // text stream.
                if (mEntryRV == null)
                {
                    a::Atom at = DictAtom["RV"];
                    a::Atom atom = Host.Resolve(at);
                    if (atom != null)
                    {
                        if (atom is a::StringAtom) mEntryRV = new Element(at, Host);
                        else mEntryRV = GetElement<TextStreamElement>("RV", true, null);
                    }
                }
                return mEntryRV;
            }
            set
            {
                // A string is written directly. A text stream, or any other element, is written
                // indirectly (true), and null removes RV.
                if (value != null && value.Atom is a::StringAtom) mEntryRV = SetElement<Element>("RV", false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryRV = SetElement<TextStreamElement>("RV", true, null, value as TextStreamElement);
                else if (value != null) mEntryRV = SetElement<Element>("RV", true, ElementFactories.AutodetectFactory, value);
                else mEntryRV = SetElement<Element>("RV", false, null, null);
            }
        }

        #endregion
        #region ClearCache

        /// <summary>
        /// Every lazily cached entry is reset here, so the next read rebuilds it from the
        /// dictionary. Any new cached field must be added here too.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryKids = null;
            this.mEntryV = null;
            this.mEntryAP = null;
            this.mEntryAPRef = null;
            this.mEntryIF = null;
            this.mEntryOpt = null;
            this.mEntryA = null;
            this.mEntryAA = null;
            this.mEntryRV = null;
        }

        #endregion

        private static class FieldFactories
        {
            public static Element.Factory RVFactory;

            public static Element.Factory VFactory;
        }

        #endregion
    }
}
