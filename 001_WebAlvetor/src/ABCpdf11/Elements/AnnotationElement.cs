/*
 * Wraps a PDF annotation dictionary. The constructors bind or create a dictionary atom, typed
 * Entry properties read and write its keys, GetEntryVersion maps each key to the PDF version that
 * introduced it, and Validate checks the keys one by one and reports missing or wrong values.
 * Element-valued entries (Rect, P, AP, Border, C, OC, AF) are cached in protected fields after
 * their first read, while names, strings and numbers are read from the dictionary on every access.
 * ClearCache empties those fields so the next read rebuilds them from the underlying atoms.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Base wrapper for annotation dictionaries; it accepts any Subtype and checks only the keys
    /// shared by all annotations.
    /// </summary>
    public class AnnotationElement : Element
    {
        /// <summary>
        /// Backing caches for the element-valued entries, filled lazily by the matching Entry
        /// getters; the attributes hide them in the debugger so only the Entry properties show
        /// there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRect; // Required
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceElement mEntryAP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryBorder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<Double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;

        /// <summary>
        /// Annotations default to indirect objects; the other constructors chain here first, so
        /// they start from Indirect = true.
        /// </summary>
        public AnnotationElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// Binds to an existing atom; the binding is rejected with an ArgumentException when Assign
        /// fails, which includes the case where the atom is not a dictionary.
        /// </summary>
        public AnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if ( !Assign(atom, host) ) 
                throw new ArgumentException("Element invalid");
        }

        /// <summary>
        /// Same as the atom constructor, but for a whole indirect object; Assign(obj) must succeed
        /// or the constructor throws.
        /// </summary>
        public AnnotationElement(IndirectObject obj)
            : this()
        {
            if ( !Assign(obj) ) 
                throw new ArgumentException("Element invalid");
        }

        /// <summary>
        /// With CreationOptions.Default neither test matches, so Indirect stays true from the
        /// chained constructor; only Direct turns it off.
        /// </summary>
        public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            // create in the parents document 
            Create(relation.Host);
        }

        /// <summary>
        /// Succeeds only when the base binding works and the bound atom is a DictAtom, so a number
        /// or array atom yields false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        { return (base.Assign(atom, host) && Atom is DictAtom); }

        /// <summary>
        /// Passes the current Indirect flag on, so a clone is direct or indirect just like this
        /// element.
        /// </summary>
        public override object Clone()
        { return Element.Clone(this, Indirect); }

        /// <summary>
        /// Appends this type's keys after whatever the base class already added, so the list holds
        /// both sets.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            // Validate below reports a missing entry only for Subtype and Rect; the other names
            // here get no absence check in this class.
            entries.AddRange(new string[] {
                "Subtype", "Rect", "AP", "F", "P", "C"
            });
        }

        /// <summary>
        /// A version known to the base class wins. Only keys not known there fall through to the
        /// switch, and a key the switch also lacks ends with PDFVersion.None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // check in base first
            PDFVersion version = base.GetEntryVersion(entry);
            if ( version != PDFVersion.None )
                return version;
            switch (entry)
            {
                // Subtype shares the PDF 1.0 result of the Type case through fall-through.
                case "Subtype": // NOTE: another version dependant part would be the subtypes contained in this type
                case "Type": return PDFVersion.PDF10;
                case "Rect": return PDFVersion.PDF10;
                case "Contents": return PDFVersion.PDF10;
                case "P": return PDFVersion.PDF13;
                case "NM":  return PDFVersion.PDF14;
                case "M": return PDFVersion.PDF11;
                case "F": return PDFVersion.PDF11;
                // AP is the one key whose answer depends on the dictionary's contents rather than
                // on the key alone.
                case "AP": return GetAppearanceVersion(PDFVersion.PDF12);
                case "AS": return PDFVersion.PDF12;
                case "Border": return PDFVersion.PDF10;
                case "C": return PDFVersion.PDF11;
                case "StructParent": return PDFVersion.PDF13;
                case "OC": return PDFVersion.PDF15;
                case "Page": return PDFVersion.PDF10;
                case "AF": return PDFVersion.PDF20;
                case "ca": return PDFVersion.PDF20;
                case "CA": return PDFVersion.PDF20;
                case "BM": return PDFVersion.PDF20;
                case "Lang": return PDFVersion.PDF20;
            }
            return version;
        }
        /// <summary>
        /// Validation.Start(this) decides whether the body runs at all; Finish and the reset of
        /// ValidationContext run in the finally block whether or not it did, and any exception is
        /// reported through ReportException instead of propagating.
        /// </summary>
        public override void Validate(Validation validation)
        {
            string entry;
            try
            {
                if (validation.Start(this))
                {
                    base.Validate(validation);
                    // Set here so that the P check and the array loops below can report through
                    // the context; cleared again in the outer finally.
                    ValidationContext = validation;

                    #region Type - (Name) The type of PDF object that this dictionary describes; must be Annot for an annotation dictionary.
                    // Each region calls Start with the key name before its checks, and the Report
                    // calls that follow take no key name, so that call must come first.
                    validation.Start("Type");
                    entry = EntryType;
                    // A missing Type passes; only a present value other than "Annot" is reported.
                    if ( entry != null && entry != "Annot" )
                        validation.ReportIncorrectEntryValue(entry);
                    #endregion
                  
                    #region Subtype - (Name) The type of annotation that this dictionary describes;
                    validation.Start("Subtype");
                    if (EntrySubtype == null)
                        validation.ReportMissingRequiredEntry();
                    #endregion

                    #region Rect - (rectangle) The annotation rectangle, defining the location of the annotation on the page in default user space units.
                    validation.Start("Rect");
                    // Reading Rect fills the mEntryRect cache as a side effect.
                    RectangleElement entryRect = EntryRect;
                    if (entryRect == null)
                        validation.ReportMissingRequiredEntry();
                    if (entryRect != null)
                        entryRect.Validate(validation);
                    #endregion
                   
                    #region Contents - (Text string) Describes the text to be displayed on the annotation.
                    // Contents, like NM, M, F, AS, StructParent, Page, ca, CA and Lang below, is
                    // only read here; no value rule is applied, but an exception thrown while
                    // reading is still caught by the outer handler.
                    validation.Start("Contents");
                    string relatedText = EntryContents;
                    #endregion

                    #region P - (Dictionary) A reference to a page object
                    validation.Start("P");
                    PageObjectElement entryP = EntryP;
                    if ( entryP != null )
                    {
                        // P must be a reference to a page, so a direct (unreferenced) page
                        // dictionary is reported as not indirect before the page itself is
                        // validated.
                        if ( entryP.Ref == null && ValidationContext != null )
                            ValidationContext.ReportNotIndirectObject();
                        entryP.Validate(validation);
                    }
                    #endregion

                    #region NM - (Text string) Unique name that identifies the annotation among other annotations in the document
                    validation.Start("NM");
                    string entryNM = EntryNM;
                    #endregion

                    #region M - (Text string) Contains the date and time when the annotation was most recently edited
                    validation.Start("M");
                    string entryM = EntryM;
                    #endregion

                    #region F - (Integer) Flags specifying various characteristics of the annotation
                    validation.Start("F");
                    int? entryF = EntryF;
                    #endregion

                    #region AP - (Appearance) The appearance stream used to display the annotation
                    validation.Start("AP");
                    AppearanceElement entryAP = EntryAP;
                    if ( entryAP != null ) 
                        entryAP.Validate(validation);
                    #endregion

                    #region AS - (Name)
                    validation.Start("AS");
                    entry = EntryAS;
                    #endregion
                    
                    #region Border - (array)
                    validation.Start("Border");
                    // The getter fills mEntryBorder, so the field used inside the try is the same
                    // array as entryBorder.
                    ArrayElement<Element> entryBorder = EntryBorder;
                    if (entryBorder != null)
                    {
                        int c = entryBorder.Count;
                        try
                        {
                            // The array carries this element's context only while its items are
                            // checked; the finally block clears it even when an item throws.
                            mEntryBorder.ValidationContext = ValidationContext;

                            for (int i = 0; i < c; i++)
                            {
                                Element current = entryBorder[i];
                                // Null items are skipped rather than reported.
                                if ( current != null ) current.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryBorder.ValidationContext = null;
                        }
                    }
                    #endregion

                    #region C - (array)
                    validation.Start("C");
                    IList<double> entryC = EntryC;
                    if ( entryC != null )
                    {
                        int c = entryC.Count;
                        try
                        {
                            // As with Border, the EntryC read above fills mEntryC, which gets the
                            // context only for the loop.
                            mEntryC.ValidationContext = ValidationContext;

                            for ( int i = 0; i < c; i++ )
                            {
                                double current = entryC[i];
                                // Each colour component must lie in 0..1; for C = [1.2, 0, -0.1]
                                // two reports are made, with the values "1.2" and "-0.1", and 0
                                // passes.
                                if ( current < 0) validation.ReportIncorrectEntryValue(current.ToString());
                                if ( current > 1) validation.ReportIncorrectEntryValue(current.ToString());
                            }
                        }
                        finally
                        {
                            mEntryC.ValidationContext = null;
                        }
                    }
                    #endregion
                   
                    #region StructParent - (Integer)
                    validation.Start("StructParent");
                    int? entryStructParent = EntryStructParent;
                    #endregion
                  
                    #region OC - (Dictionary) An optional content group or optional content membership dictionary containing optional content properties for this widges annotation
                    validation.Start("OC");
                    // The getter decides whether OC is wrapped as a group or a membership element
                    // before Validate is called on it.
                    Element entryOC = EntryOC;
                    if ( entryOC != null && entryOC != null ) 
                        entryOC.Validate(validation);
                    #endregion

                    #region Page - (Integer)

                    validation.Start("Page");
                    int? entryPage = EntryPage;

                    #endregion
                   
                    #region AF - (Array) An associated file array.
                    validation.Start("AF");
                    ArrayElement<FileSpecificationElement> entryAF = EntryAF;
                    if (entryAF != null)
                    {
                        int c = entryAF.Count;
                        try
                        {
                            // Associated files are validated one by one under this element's
                            // context, which the finally block removes again.
                            mEntryAF.ValidationContext = ValidationContext;

                            for (int i = 0; i < c; i++)
                            {
                                FileSpecificationElement current = entryAF[i];
                                if ( current != null ) current.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryAF.ValidationContext = null;
                        }
                    }
                    #endregion

                    #region ca - (Double) The constant opacity value to be used when drawing the annotation [20]
                    validation.Start("ca");
                    double? entry_ca = Entry_ca;
                    #endregion

                    #region CA - (Double) The constant opacity value to be used when drawing the border of the annotation [20]
                    validation.Start("CA");
                    double? entryCA = EntryCA;
                    #endregion

                    #region BM - (Name)
                    validation.Start("BM");
                    entry = EntryBM;
                    // An absent BM is accepted; a present one must match one of the seventeen
                    // names below exactly, so "normal" in lower case is reported.
                    if ( entry != null )
                    {
                        switch (entry)
                        {
                            case "Compatible":
                            case "Normal":
                            case "Multiply":
                            case "Screen":
                            case "Overlay":
                            case "Darken":
                            case "Lighten":
                            case "ColorDodge":
                            case "ColorBurn":
                            case "HardLight":
                            case "SoftLight":
                            case "Difference":
                            case "Exclusion":
                            case "Hue":
                            case "Saturation":
                            case "Color":
                            case "Luminosity": break;
                            default: validation.ReportIncorrectEntryValue(entry); break;
                        }
                    }
                    #endregion

                    #region Lang - (Text string) This entry facilitates the use of natural-language specifications.
                    validation.Start("Lang");
                    string entryLang = EntryLang;
                    #endregion               
                }
            }
            catch(Exception e)
            { 
                validation.ReportException(this, e);
            }
            finally
            { 
                ValidationContext = null;
                validation.Finish(this); 
            }
        }
        
        /// <summary>
        /// Reports the version for "AP" as deprecated under PDF 2.0 only when the annotation has no
        /// appearance dictionary, is not Popup, Link or Projection, and has a rectangle with
        /// non-zero width and height. Rect elements are compared by their encoded form, so values
        /// such as 0 and 0.0 that encode the same count as a zero-size rectangle. A missing Rect
        /// returns the plain version, with no deprecation flag.
        /// </summary>
        private PDFVersion GetAppearanceVersion(PDFVersion version)
        {
            // Example: Rect [10 20 10 50] with no AP and Subtype "Square" has equal x values, so
            // the plain PDF 1.2 version is returned; Rect [10 20 110 50] would add
            // PDF20Deprecated.
            if ( EntryAP != null) return version;
            string subtype = EntrySubtype;
            if ( subtype == "Popup" || subtype == "Link" || subtype == "Projection" ) return version;
            RectangleElement entryRect = EntryRect;
            if ( entryRect == null ||
                NumAtom.Encode(entryRect.Elements[0]) == NumAtom.Encode(entryRect.Elements[2]) ||
                NumAtom.Encode(entryRect.Elements[1]) == NumAtom.Encode(entryRect.Elements[3])
                ) return version;
            return version | PDFVersion.PDF20Deprecated;
        }

        /// <summary>
        /// Name, string and number entries keep no cache; each access goes straight to the
        /// dictionary through GetName, GetString, GetNum or GetReal.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }
        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }
        /// <summary>
        /// Read once and kept in mEntryRect until a set or ClearCache replaces it; the setter
        /// stores whatever SetElement returns.
        /// </summary>
        public RectangleElement EntryRect
        {
            get
            {
                if (mEntryRect == null)
                    mEntryRect = GetElement<RectangleElement>("Rect", false, null);
                return mEntryRect;
            }
            set { mEntryRect = SetElement<RectangleElement>("Rect", false, null, value); }
        }
        public string EntryContents
        {
            get
            {
                return GetString("Contents");
            }
            set
            {
                SetString("Contents", value);
            }
        }
        /// <summary>
        /// Unlike the other element entries, P passes true as the second argument to GetElement and
        /// SetElement.
        /// </summary>
        public PageObjectElement EntryP
        {
            get
            {
                if (mEntryP == null)
                    mEntryP = GetElement<PageObjectElement>("P", true, null);
                return mEntryP;
            }
            set { mEntryP = SetElement<PageObjectElement>("P", true, null, value); }
        }
        public string EntryNM
        {
            get
            {
                return GetString("NM");
            }
            set
            {
                SetString("NM", value);
            }
        }
        public string EntryM
        {
            get
            {
                return GetString("M");
            }
            set
            {
                SetString("M", value);
            }
        }
        /// <summary>
        /// F is read as a nullable integer, so an absent key gives null rather than 0.
        /// </summary>
        public int? EntryF
        {
            get
            {
                return GetNum("F");
            }
            set
            {
                SetNum("F", value);
            }
        }

        /// <summary>
        /// GetAppearanceVersion reads this getter, so asking for the AP version can fill mEntryAP.
        /// </summary>
        public AppearanceElement EntryAP
        {
            get
            {
                if (mEntryAP == null)
                    mEntryAP = GetElement<AppearanceElement>("AP", false, null);
                return mEntryAP;
            }
            set { mEntryAP = SetElement<AppearanceElement>("AP", false, null, value); }
        }
        public string EntryAS
        {
            get
            {
                return GetName("AS");
            }
            set
            {
                SetName("AS", value);
            }
        }
        /// <summary>
        /// Items are built with the autodetect factory, so each Border item's wrapper type follows
        /// its own atom.
        /// </summary>
        public ArrayElement<Element> EntryBorder
        {
            get
            {
                if (mEntryBorder == null)
                    mEntryBorder = GetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryBorder;
            }
            set { mEntryBorder = SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        /// <summary>
        /// Exposed as IList&lt;double&gt; while the cache holds the AtomicArrayElement, which
        /// Validate needs for its ValidationContext.
        /// </summary>
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null)
                    mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                return mEntryC;
            }
            // The current cache is handed to SetAtomicArrayElement along with the new values, and
            // its result becomes the new cache.
            set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
        }
        public int? EntryStructParent
        {
            get
            {
                return GetNum("StructParent");
            }
            set
            {
                SetNum("StructParent", value);
            }
        }
        /// <summary>
        /// The wrapper type is chosen from the resolved object: a dictionary whose Type is the name
        /// "OCG" becomes a group element, and any other resolvable object, for example a dictionary
        /// with Type /OCMD or with no Type, becomes a membership element.
        /// </summary>
        public Element EntryOC
        {
            get
            {
                if (mEntryOC == null)
                {
                    Atom ocObject = DictAtom["OC"];
                    // Resolving through Host means an indirect reference is followed before its
                    // Type is inspected.
                    Atom ocResolved = Host.Resolve(ocObject);
                    // When OC is absent or resolves to null the cache stays null, so the lookup is
                    // repeated on every get.
                    if (ocResolved != null)
                    {
                        if (ocResolved is DictAtom && (ocResolved as DictAtom)["Type"] is NameAtom && ((NameAtom)(ocResolved as DictAtom)["Type"]).Text == "OCG")
                            mEntryOC = GetElement<OptionalContentGroupElement>("OC", false, null);
                        else
                            mEntryOC = GetElement<OptionalContentMembershipElement>("OC", false, null);
                    }
                }

                return mEntryOC;
            }
            set
            {
                // The runtime type picks which typed SetElement is used; any other non-null
                // element goes through the autodetect factory, and null is passed on with no
                // factory.
                if (value is OptionalContentGroupElement)
                    mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
                else
                if (value is OptionalContentMembershipElement)
                    mEntryOC = SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
                else
                    if (value != null)
                        mEntryOC = SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
                    else
                        mEntryOC = SetElement<Element>("OC", false, null, null);
            }
        }
        public int? EntryPage
        {
            get
            {
                return GetNum("Page");
            }
            set
            {
                SetNum("Page", value);
            }
        }
        /// <summary>
        /// Items are wrapped by the file-specification factory, matching the
        /// FileSpecificationElement item type Validate expects.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                    mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
        }
        /// <summary>
        /// The lowercase ca and uppercase CA are separate keys and so have separate properties;
        /// both are read as nullable reals.
        /// </summary>
        public double? Entry_ca
        {
            get
            {
                return GetReal("ca");
            }
            set
            {
                SetReal("ca", value);
            }
        }
        public double? EntryCA
        {
            get
            {
                return GetReal("CA");
            }
            set
            {
                SetReal("CA", value);
            }
        }
        public string EntryBM
        {
            get
            {
                return GetName("BM");
            }
            set
            {
                SetName("BM", value);
            }
        }
        public string EntryLang
        {
            get
            {
                return GetString("Lang");
            }
            set
            {
                SetString("Lang", value);
            }
        }

        #region Cache behaviour
        /// <summary>
        /// Every cached entry field must be dropped here together with the base cache; a field left
        /// out would keep returning a wrapper built from atoms that may no longer be in the
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryRect = null;
            mEntryP = null;
            mEntryAP = null;
            mEntryBorder = null;
            mEntryC = null;
            mEntryOC = null;
            mEntryAF = null;
        }
        #endregion 
    }
}
