using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    ///<summary >Represents a PDF form field.</summary >
	/// <remarks >Note that some fields can both be contained in another field and represent their own widget annotation. In such instances the <see cref="FieldElement"/> and its associated <see cref="WidgetAnnotationElement"/> should share a common <see cref="IndirectObject"/>.</remarks >
	public class FieldElement: Element
    {
        #region Construction, destruction and cloning

        ///<summary >Default constructor.</summary >
        ///<remarks >Creates an indirect <see cref="FieldElement"/> that requires initialization.</remarks >
        ///<seealso cref="Create(Atoms.IndirectObject)"/>
        public FieldElement(): base()
        {
            // set default 
            Indirect = true;
        }

        /// <summary >Constructor, initializes with an <see cref="Atom"/> .</summary >
        /// <remarks ><para >This constructs a managed element from an unmanaged atom. If the atom already has an indirect parent, the same parent should be passed in the second argument. If the indirect parent is not known, or the atom has no parent, provide <c >null</c> for the indirect parent.</para ></remarks >
        /// <param name="atom">An <see cref="Atom"/> .</param >
        /// <param name="host">The <see cref="IndirectObject"/> containing the <see cref="Atom"/> , or <c >null</c> if not known</param >
        /// <exception cref="ArgumentException">The <see cref="Atom"/> passed was not valid for this class.</exception >
        public FieldElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Messages.GetString("System.Global.FailedUnmanaged"));
		}

        /// <summary >Constructor, initializes with an indirect object that can be promoted to a native element.</summary >
        /// <remarks >The object will be internally discarded. It is up to you to ensure that all other references to this object are removed in order to avoid memory leaks.</remarks >
        /// <param name="obj">An <see cref="IndirectObject"/> .</param >
        /// <seealso cref="Element.IsPromotableFieldAtom"/>
        /// <exception cref="ArgumentException">The <see cref="IndirectObject"/> passed was not valid for this class.</exception >
        public FieldElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Messages.GetString("System.Global.FailedInIndirect"));
		}

        /// <summary>
        /// Default keeps the indirect setting from the parameterless constructor. The new object is
        /// created in the same host as relation, so relation must not be null.
        /// </summary>
        public FieldElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary >Attempts to assign an atom and parent to an uninitialized <see cref="FieldElement"/> .</summary >
        /// <returns><c >true</c> if the <see cref="IndirectObject"/> was successfully assigned, and <c >false</c> otherwise.</returns >
        /// <param name="atom"></param >
        /// <param name="host"></param >
        public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed and the atom must be a dictionary. Any other atom
			// type makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        ///<summary >Makes a clone of the element with a new parent atom independent of the original</summary >
        public override object Clone()
        {
            return Clone<FieldElement>(this, Indirect);
        }

        #endregion

		#region Native Only

		internal override void GetRequiredEntries(List<string> entries)
        {
            // base entries
            base.GetRequiredEntries(entries);
            // These are appended after the base class's required entries.
            entries.AddRange(new string[] {
                "FT",
                "Parent",
				"Kids",
				"DA"});
		}

		///<inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base table is checked first, then the widget's, then this one. PDF00 means "not
            // known here", so the next lookup is tried. A merged field and widget share one
            // dictionary, so widget keys such as Rect get their version from the widget.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.PDF00)
                return ver;
            // check in W dict
            WidgetAnnotationElement w = WidgetAnnotationElement;
            if (w != null)
            {
                ver = w.GetEntryVersion(entry);
                if (ver != PDFVersion.PDF00)
                    return ver;
			}

            switch (entry)
            {
				case "FT":
				case "Parent":
				case "Kids":
				case "T":
					return PDFVersion.PDF10;
				case "TU":
					return PDFVersion.PDF13;
				case "TM":
					return PDFVersion.PDF13;
				case "Ff":
					return PDFVersion.PDF10;
				case "V":
					return PDFVersion.PDF10;
				case "DV":
					return PDFVersion.PDF10;
				case "AA":
					return PDFVersion.PDF12;
				case "DA":
					return PDFVersion.PDF10;
				case "Q":
					return PDFVersion.PDF10;
				case "DS":
					return PDFVersion.PDF15;
				case "RV":
					return PDFVersion.PDF15;
				case "Opt":
					return PDFVersion.PDF14;
				case "MaxLen":
					return PDFVersion.PDF10;
				default:
					return PDFVersion.PDF00;
            }
        }

        /// <summary >Validates that the object adheres to the PDF standard.</summary >
        /// <param name="validation">"The <see cref="Validation"/> context"</param >
        /// <remarks >Will throw an exception if problems are found.</remarks >
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false the element is skipped. The early return still runs the
                // finally block, so Finish is called and ValidationContext is cleared.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                // This is set after base.Validate and cleared in finally, so only the entry checks
                // below see it.
                ValidationContext = validation;

                // widget element?
                WidgetAnnotationElement wrootelement = WidgetAnnotationElement;
                if (wrootelement != null)
                {
                    wrootelement.Validate(validation);
                }

                // entries
                validation.Start("FT");
                string entry_FT = EntryFT;
                switch (entry_FT)
                {
                    case "Btn":
                    case "Ch":
                    case "Tx":
                    case "Sig":
                        break;
                    default:
                        // An absent FT is accepted because it may be inherited from a parent. Only
                        // a present value outside the four field types is reported.
                        if (entry_FT != null)
                        {
                            validation.ReportIncorrectEntryValue(entry_FT);
                        }
                        break;
                }

                validation.Start("Parent");
                // The parent is validated recursively, and Start decides whether an element
                // already seen is checked again.
                FieldElement entry_Parent = EntryParent;
                if (entry_Parent != null)
                {
                    entry_Parent.Validate(validation);
                }

                validation.Start("Kids");
                var entry_Kids = EntryKids;
                if (entry_Kids != null)
                {
                    int kidsCount = entry_Kids.Count;
                    try
                    {
                        // The array carries the context only while its items are read. The finally
                        // block clears it even if a child throws. The EntryKids getter above
                        // filled mEntryKids, so it is not null here.
                        mEntryKids.ValidationContext = ValidationContext;
                        for (int i = 0; i < kidsCount; i++)
                        {
                            FieldElement entry_Kids_i = entry_Kids[i];
                            if (entry_Kids_i != null)
                            {
                                entry_Kids_i.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryKids.ValidationContext = null;
                    }
                }

                validation.Start("T");
                string entry_T = EntryT;

                validation.Start("TU");
                string entry_TU = EntryTU;

                validation.Start("TM");
                string entry_TM = EntryTM;

                validation.Start("Ff");
                Int32? entry_Ff = EntryFf;

                validation.Start("V");
                Element entry_V = EntryV;
                // name
                if ((entry_V != null) && (entry_V.Atom is NameAtom))
                {
                    // check for null values
                    string vname = ((NameAtom)entry_V.Atom).Text;
                }
                // list or string?
                if ((entry_V != null) && ((entry_V.GetType()).IsGenericType) && ((entry_V.GetType().GetGenericTypeDefinition()) == typeof(AtomicArrayElement<>)))
                {
                    IList<string> vlist = (IList<string>)entry_V;
                    if (vlist != null)
                    {
                        int vlistCount = vlist.Count;
                        for (int i = 0; i < vlistCount; i++)
                        {
                            // check for null values
                            string v = vlist[i];
                        }
                    }
                }
                // other objects
                if (entry_V != null)
                {
                    entry_V.Validate(validation);
                }

                validation.Start("DV");
                Element entry_DV = EntryDV;
                // name
                if ((entry_DV != null) && (entry_DV.Atom is NameAtom))
                {
                    // check for null values
                    string vname = ((NameAtom)entry_DV.Atom).Text;
                }
                // list or string?
                if ((entry_DV != null) && ((entry_DV.GetType()).IsGenericType) && ((entry_DV.GetType().GetGenericTypeDefinition()) == typeof(AtomicArrayElement<>)))
                {
                    IList<string> vlist = (IList<string>)entry_DV;
                    if (vlist != null)
                    {
                        int vlistCount = vlist.Count;
                        for (int i = 0; i < vlistCount; i++)
                        {
                            // check for null values
                            string v = vlist[i];
                        }
                    }
                }
                // other objects
                if (entry_DV != null)
                {
                    entry_DV.Validate(validation);
                }

                validation.Start("AA");
                FormFieldAdditionalActionsElement entry_AA = EntryAA;
                if (entry_AA != null)
                {
                    entry_AA.Validate(validation);
                }

                validation.Start("DA");
                string entry_DA = EntryDA;

                validation.Start("Q");
                Int32? entry_Q = EntryQ;
                // An absent Q is not reported, because a lifted comparison with null is false. A
                // value of 3 or -1 is reported, while 0, 1 and 2 pass.
                if ((entry_Q < 0) || (entry_Q > 2))
                {
                    validation.ReportIncorrectEntryValue(entry_Q.ToString());
                }

                validation.Start("DS");
                string entry_DS = EntryDS;

                validation.Start("RV");
                Element entry_RV = EntryRV;
                if ((entry_RV != null) && (entry_RV.Atom is StringAtom))
                {
                    // check for null values
                    string t = ((StringAtom)entry_RV.Atom).Text;
                }
                if (entry_RV != null)
                {
                    entry_RV.Validate(validation);
                }

                validation.Start("Opt");
                var entry_Opt = EntryOpt;
                if (entry_Opt != null)
                {
                    int optCount = entry_Opt.Count;
                    try
                    {
                        // The array carries the context only while its items are read, and it is
                        // cleared in finally. Opt items may be null and are skipped.
                        mEntryOpt.ValidationContext = ValidationContext;
                        for (int i = 0; i < optCount; i++)
                        {
                            Element entry_Opt_i = entry_Opt[i];
                            entry_Opt_i?.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryOpt.ValidationContext = null;
                    }
                }

                validation.Start("MaxLen");
                Int32? entry_MaxLen = EntryMaxLen;
            }
            catch (System.Exception ex)
            {
                // An exception thrown during the checks is passed to the validation as a report
                // and does not propagate.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        /// <summary >Widget wrapper if the <see cref="FieldElement"/> is a widget. Null if not.</summary >
        public WidgetAnnotationElement WidgetAnnotationElement
        {
            get
            {
                return GetWidgetElement();
            }
        }

        /// <summary >Gets or sets the value of the required FT entry, which holds the attribute type.</summary >
        public string EntryFT
        {
            get { return GetName(EntryName.FT); }
            set { SetName(EntryName.FT, value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FieldElement mEntryParent = null;
        /// <summary >Gets or sets a reference to the field dictionary’s parent in the field hierarchy.</summary >
        public FieldElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
					mEntryParent = GetElement<FieldElement>(EntryName.Parent , inheritable: false , ElementFactories.FieldElementFromAtom );
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement<FieldElement>(EntryName.Parent , inheritable: false , ElementFactories.FieldElementFromAtom , value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryKids = null;
        /// <summary >Gets or sets an array of the children of this node or an array of references to the field dictionaries that are immediate children of this node.</summary >
        /// <remarks >Any children that are terminal fields (the children that represent widget annotations and thus form the tree’s leaves) shall be a merged field–widget annotation but may also have another PDF or logical structure parent (where the latter is not part of the inteactive form’s document hierarchy).</remarks >
        public ArrayElement<FieldElement> EntryKids
        {
            get
            {
                if (mEntryKids == null)
					mEntryKids = GetArrayElement<FieldElement>(EntryName.Kids , inheritable: true , optional: false, directSize: false , ElementFactories.FieldElementFromAtom );
                return mEntryKids;
            }
            set
            {
				mEntryKids = SetArrayElement<FieldElement>(EntryName.Kids , inheritable: true , optional: false, directSize: false , ElementFactories.FieldElementFromAtom , value);
            }
        }

        /// <summary >Gets or sets the value of the T entry.</summary >
        /// <remarks >T shall be required if a field dictionary has a parent (in PDF 1.2 or newer; see Parent) and one or more siblings. In PDF 1.2 or newer, T shall be required for terminal fields unless they are children of parents that have more than one child.</remarks >
        public string EntryT
        {
            get { return GetString(EntryName.T); }
            set { SetString(EntryName.T, value);}
        }

        /// <summary >Gets or sets the value of the TU entry.</summary >
        public string EntryTU
        {
            get { return GetString(EntryName.TU); }
            set { SetString(EntryName.TU, value);}
        }

        /// <summary >Gets or sets the value of the TM entry.</summary >
        public string EntryTM
        {
            get { return GetString(EntryName.TM); }
            set { SetString(EntryName.TM, value);}
        }

        /// <summary >Gets or sets the value of the optional Ff entry, which indicates specifies a set of flags.</summary >
        public Int32? EntryFf
        {
            get { return GetNum(EntryName.Ff); }
            set { SetNum(EntryName.Ff, value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryV = null;
        /// <summary >Gets or sets the value of the optional V entry, which holds the field’s value.</summary >
        /// <remarks ><para >The format of this value is different for particular types of fields. For button fields, see "Field Value" in Chapter 8, page 605 for further discussion.</para ><para >For text and choice fields, the convention is different according to signature -- see additional information.</para ></remarks >
        public Element EntryV
        {
            get
            {
                // The raw atom is resolved through Host so that an indirect reference is
                // classified by the object it points to. A name is wrapped unresolved as a plain
                // Element. An array or a single string both go through the string-list reader. A
                // null object or a missing entry leaves the cache null, so every later get repeats
                // this lookup.
                if (mEntryV == null)
                {
                    var atm = DictAtom[EntryName.V];
                    var res = Host.Resolve(atm);
                    if (res != null)
                    {
                        if (res is NameAtom)
                        {
                            mEntryV = new Element(atm, Host);
                        }
                        else if (res is ArrayAtom || res is StringAtom)
                        {
                            mEntryV = GetAtomicArrayElement<string>(EntryName.V, inheritable: true, AtomicTypes.Strings);
                        }
                        else if (res is NullAtom)
                        {
                            mEntryV = null;
                        }
                        else
                        {
                            // signature?
                            if ((res is DictAtom resdict) && ((resdict[EntryName.ByteRange] != null) || (resdict[EntryName.Cert] != null) || (resdict[EntryName.Contents] != null)))
                            {
                                mEntryV = GetElement<SignatureElement>(EntryName.V);
                            }
                            else
                            {
                                mEntryV = GetElement<StreamElement>(EntryName.V);
                            }
                        }
                    }
                }
                return mEntryV;
            }
            set
            {
                // The branches are tested in this order, and a value matching more than one takes
                // the first. A name atom wins over every element type, and an explicit null atom
                // is stored as given rather than removing V. Only a null argument removes the
                // entry.
                if ((value != null) && (value.Atom is NameAtom))
                {
                    mEntryV = SetElement<Element>(EntryName.V, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else if (value is AtomicArrayElement<string>)
                {
                    mEntryV = SetAtomicArrayElement<string>(EntryName.V, AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
                }
                else if ((value != null) && (value.Atom is NullAtom))
                {
                    mEntryV = SetElement<Element>(EntryName.V, inheritable: true, factory: null, value);
                }
                else if (value is SignatureElement)
                {
                    mEntryV = SetElement<SignatureElement>(EntryName.V, inheritable: true, factory: null, value as SignatureElement);
                }
                else if (value is StreamElement)
                {
                    mEntryV = SetElement<StreamElement>(EntryName.V, inheritable: true, factory: null, value as StreamElement);
                }
                else if (value != null)
                {
                    mEntryV = SetElement<Element>(EntryName.V, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // A null value removes V from the dictionary and resets the cache.
                    mEntryV = SetElement<Element>(EntryName.V, inheritable: true, null, null);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDV = null;
        /// <summary >Gets or sets the value of the optional DV entry, which holds the field’s default value.</summary >
        public Element EntryDV
        {
            get
            {
                // This mirrors the V getter, so both entries are classified by the same rules.
                if (mEntryDV == null)
                {
                    var atm = DictAtom[EntryName.DV];
                    var res = Host.Resolve(atm);
                    if (res != null)
                    {
                        if (res is NameAtom)
                        {
                            mEntryDV = new Element(atm, Host);
                        }
                        else if (res is ArrayAtom || res is StringAtom)
                        {
                            mEntryDV = GetAtomicArrayElement<string>(EntryName.DV, inheritable: true, AtomicTypes.Strings);
                        }
                        else if (res is NullAtom)
                        {
                            mEntryDV = null;
                        }
                        else
                        {
                            // signature?
                            if ((res is DictAtom resdict) && ((resdict[EntryName.ByteRange] != null) || (resdict[EntryName.Cert] != null) || (resdict[EntryName.Contents] != null)))
                            {
                                mEntryDV = GetElement<SignatureElement>(EntryName.DV);
                            }
                            else
                            {
                                mEntryDV = GetElement<StreamElement>(EntryName.DV);
                            }
                        }
                    }
                }
                return mEntryDV;
            }
            set
            {
                // This uses the same branch order as the V setter, and the same rules apply to DV.
                if ((value != null) && (value.Atom is NameAtom))
                {
                    mEntryDV = SetElement<Element>(EntryName.DV, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else if (value is AtomicArrayElement<string>)
                {
                    mEntryDV = SetAtomicArrayElement<string>(EntryName.DV, AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
                }
                else if ((value != null) && (value.Atom is NullAtom))
                {
                    mEntryDV = SetElement<Element>(EntryName.DV, inheritable: true, factory: null, value);
                }
                else if (value is SignatureElement)
                {
                    mEntryDV = SetElement<SignatureElement>(EntryName.DV, inheritable: true, factory: null, value as SignatureElement);
                }
                else if (value is StreamElement)
                {
                    mEntryDV = SetElement<StreamElement>(EntryName.DV, inheritable: true, factory: null, value as StreamElement);
                }
                else if (value != null)
                {
                    mEntryDV = SetElement<Element>(EntryName.DV, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryDV = SetElement<Element>(EntryName.DV, inheritable: true, null, null);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormFieldAdditionalActionsElement mEntryAA = null;
        /// <summary >Gets or sets the value of the optional AA entry, which represents an additional-actions dictionary defining the field’s behavior in response to various trigger events.</summary >
        /// <remarks >This entry can be present both for the terminal field and for another field in a hierarchy in order to override or augment actions defined there.</remarks >
        public FormFieldAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null)
                    mEntryAA = GetElement<FormFieldAdditionalActionsElement>(EntryName.AA, inheritable: false, factory: null);
                FormFieldAdditionalActionsElement ifaa = mEntryAA;
                if (ifaa != null)
                {
                    // Only a field that is also a widget, or that has an Owner, is limited to
                    // these trigger keys. A new set is assigned on every get.
                    if ((WidgetAnnotationElement != null) || (Owner != null))
                        ifaa.SomeEntriesOK = new HashSet<string>(new string[] { EntryName.E, EntryName.X, EntryName.D, EntryName.U, EntryName.Fo, EntryName.Bl, EntryName.PO, EntryName.PC, EntryName.PV, EntryName.PI });
                }
                return ifaa;
            }
            set
            {
                mEntryAA = SetElement<FormFieldAdditionalActionsElement>(EntryName.AA, inheritable: false, factory: null, value);
            }
        }

        /// <summary >Gets or sets the value of the optional DA entry, which holds the default appearance string that shall be used in formatting the text.</summary >
        public string EntryDA
        {
            get { return GetString(EntryName.DA); }
            set { SetString(EntryName.DA, value);}
        }

        /// <summary >Gets or sets the value of the optional Q entry, which holds the variable text alignment.</summary >
        /// <remarks >If 0 (the default), the text is left-justified. If 1, the text is centered; if 2, the text is right-justified.</remarks >
        public Int32? EntryQ
        {
            get { return GetNum(EntryName.Q); }
            set { SetNum(EntryName.Q, value);}
        }

        /// <summary >Gets or sets the value of the optional DS entry, which holds the default style string to allow use of rich text.</summary >
        public string EntryDS
        {
            get { return GetString(EntryName.DS); }
            set { SetString(EntryName.DS, value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryRV = null;
        /// <summary >Gets or sets the value of the optional RV entry, which holds a rich text string.</summary >
        /// <remarks >The value of this entry shall be interpreted as a stream object whose data consists of rich text markup that shall determine the value of the V entry for display purposes. Rich text strings in PDF 1.7 shall be based on Extensible Rich Text (XFA Forms Architecture semantics) [XFA2.1]; however, not all possible formatting styles allowed by that model need necessarily be supported by any given PDF interactive form viewer application. The RV entry shall always be present as part of a field dictionary with both an FT entry and a Ff entry whose Rich Text flag is set. For more information, see 8.6.3, “Rich Text Strings.”</remarks >
        public Element EntryRV
        {
            get
            {
                if (mEntryRV == null)
                {
                    // A string is kept as a plain Element around the unresolved atom. Anything
                    // else present is read as a text stream.
                    var atm = DictAtom[EntryName.RV];
                    var res = Host.Resolve(atm);
                    if (res != null)
                    {
                        if (res is StringAtom)
                        {
                            mEntryRV = new Element(atm, Host);
                        }
                        else
                        {
                            mEntryRV = GetElement<TextStreamElement>(EntryName.RV);
                        }
                    }
                }
                return mEntryRV;
            }
            set
            {
                // A string atom is checked before the TextStreamElement type. A null value removes
                // RV.
                if ((value != null) && (value.Atom is StringAtom))
                {
                    mEntryRV = SetElement<Element>(EntryName.RV, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else if (value is TextStreamElement)
                {
                    mEntryRV = SetElement<TextStreamElement>(EntryName.RV, inheritable: true, factory: null, value as TextStreamElement);
                }
                else if (value != null)
                {
                    mEntryRV = SetElement<Element>(EntryName.RV, inheritable: true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryRV = SetElement<Element>(EntryName.RV, inheritable: false, null, null);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOpt = null;
        /// <summary >Gets or sets the value of the optional Opt entry, which specifies the export value of the field and a (usually user-friendly) name to display as the field’s choice.</summary >
        public ArrayElement<Element> EntryOpt
        {
            get
            {
                if (mEntryOpt == null)
					mEntryOpt = GetArrayElement<Element>(EntryName.Opt , inheritable: false, optional: false, directSize: false, null );
                return mEntryOpt;
            }
            set
            {
                mEntryOpt = SetArrayElement<Element>(EntryName.Opt , inheritable: false, optional: false, directSize: false, null , value);
            }
        }

        /// <summary >Gets or sets the value of the optional MaxLen entry, which specifies the maximum length of the field’s text (text fields only).</summary >
        public Int32? EntryMaxLen
        {
            get { return GetNum(EntryName.MaxLen); }
            set { SetNum(EntryName.MaxLen, value);}
        }

        #endregion

        ///<summary >Clears the cached entry values.</summary >
        public override void ClearCache()
        {
            // Only entries backed by these fields are cached. Scalar entries such as FT, T, Ff and
            // Q are read from the dictionary on every get, so they need no reset.
            base.ClearCache();
            mEntryParent = null;
            mEntryKids = null;
            mEntryV = null;
            mEntryDV = null;
            mEntryAA = null;
            mEntryRV = null;
            mEntryOpt = null;
        }
    }
}
