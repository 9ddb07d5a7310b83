using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    ///<summary >Transform parameters dictionary (FieldMDP)</summary >
	public class FieldMDPTransformParametersElement: TransformParametersElement
	{
        #region Construction, destruction and cloning

        ///<summary >Default constructor.</summary >
		public FieldMDPTransformParametersElement(): base()
		{
		}
        /// <summary >Constructor, initializes with an <see cref="Atom"/> .</summary >
        /// <remarks ><para >This constructs a managed element from an unmanaged atom. If the atom already has an indirect parent, the same parent should be passed in the second argument. If the indirect parent is not known, or the atom has no parent, provide <c >null</c> for the indirect parent.</para ></remarks >
        /// <param name="atom">An <see cref="Atom"/> .</param >
        /// <param name="host">The <see cref="IndirectObject"/> containing the <see cref="Atom"/> , or <c >null</c> if not known</param >
        /// <exception cref="ArgumentException">The <see cref="Atom"/> passed was not valid for this class.</exception >
        public FieldMDPTransformParametersElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Messages.GetString("System.Global.FailedUnmanaged"));
		}

        /// <summary >Constructor, initializes with an indirect object that can be promoted to a native element.</summary >
        /// <remarks >The object will be internally discarded. It is up to you to ensure that all other references to this object are removed in order to avoid memory leaks.</remarks >
        /// <param name="obj">An <see cref="IndirectObject"/> .</param >
        /// <seealso cref="Element.IsPromotableFieldAtom"/>
        /// <exception cref="ArgumentException">The <see cref="IndirectObject"/> passed was not valid for this class.</exception >
        public FieldMDPTransformParametersElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Messages.GetString("System.Global.FailedInIndirect"));
		}

        public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Default keeps the setting inherited from the base constructor. The element is
            // created in the same host as relation, so relation must not be null.
            Create(relation.Host);
        }

        ///<summary >Makes a clone of the element with a new parent atom independent of the original</summary >
        public override object Clone()
        {
            return Clone<FieldMDPTransformParametersElement>(this, Indirect);
        }

        #endregion

		#region Native Only

		internal override void GetRequiredEntries(List<string> entries)
        {
            // base entries
            base.GetRequiredEntries(entries);
            // These are appended after the base class's required entries.
            entries.AddRange(new string[] {
			    "Action",
				"Fields" });
        }

        ///<inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base table takes precedence. PDF00 from it means the key is looked up in this
            // table.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.PDF00)
                return ver;

            switch (entry)
            {
				case "Type":
					return PDFVersion.PDF10;
				case "Action":
					return PDFVersion.PDF10;
				case "Fields":
					return PDFVersion.PDF10;
				case "V":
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
                // When Start returns false the early return still runs the finally block, so
                // Finish is called and the context is cleared.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Type");
                string entry_Type = EntryType;
                // Type may be absent. Only a present value other than TransformParams is reported.
                if (entry_Type != "TransformParams")
                {
                    // can be null
                    if (entry_Type != null)
                    {
                        validation.ReportIncorrectEntryValue(entry_Type);
                    }
                }

                validation.Start("Action");
                string entry_Action = EntryAction;
                // A missing Action is reported once as missing. The default branch below skips
                // null, so it is not reported a second time as an incorrect value.
                if (entry_Action == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                switch (entry_Action)
                {
                    case "All":
                    case "Include":
                    case "Exclude":
                        break;
                    default:
                        if (entry_Action != null)
                        {
                            validation.ReportIncorrectEntryValue(entry_Action);
                        }
                        break;
                }

                validation.Start("Fields");
                var entry_Fields = EntryFields;
                if (entry_Fields != null)
                {
                    int fieldsCount = entry_Fields.Count;
                    try
                    {
                        // The array carries the context only while its items are read, and the
                        // finally block clears it even if reading throws.
                        mEntryFields.ValidationContext = ValidationContext;
                        for (int i = 0; i < fieldsCount; i++)
                        {
                            string tempStr = entry_Fields[i];
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }

                validation.Start("V");
                string entry_V = EntryV;
                // V is a name, so it is compared as text. Only 1.2 and 1.3 pass, and an absent V
                // is accepted.
                switch (entry_V)
                {
                    case "1.2":
                    case "1.3":
                        break;
                    default:
                        if (entry_V != null)
                        {
                            validation.ReportIncorrectEntryValue(entry_V);
                        }
                        break;
                }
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

        /// <summary >Gets or sets the value of the required Action entry, which represents the action to be taken with the fields listed in Fields.</summary >
        /// <remarks >Valid values of Action are as follows:
        /// • All – Lock all the fields in the document.  
        /// • Include – Lock only the fields specified in Fields.  
        /// • Exclude – Lock all fields except those specified in Fields.</remarks >
        public string EntryAction
        {
            get { return GetName(EntryName.Action); }
            set { SetName(EntryName.Action, value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryFields = null;
        /// <summary >Gets or sets the value of the optional Fields entry, which represents an array of text strings containing field names.</summary >
        /// <remarks >The field names specify the fields to include in or exclude from the transform, depending on the value of Action. Field names are defined in 12.7.3.2, “Field Names.” If Action is All, field names are not needed and Fields shall be ignored.</remarks >
        public IList<string> EntryFields
        {
            get
            {
                if (mEntryFields == null)
					mEntryFields = GetAtomicArrayElement<string>(EntryName.Fields , false, AtomicTypes.Strings);
                return mEntryFields;
            }
            set
            {
				mEntryFields = SetAtomicArrayElement<string>(EntryName.Fields , AtomicTypes.Strings, mEntryFields, value);
            }
        }

        /// <summary >The version of the signature reference dictionary that specifies the transform method.</summary >
        /// <remarks >Valid values are 1.2 and 1.3.</remarks >
        public string EntryV
        {
            get { return GetName(EntryName.V); }
            set { SetName(EntryName.V, value);}
        }

        #endregion

        ///<summary >Clears the cached entry values.</summary >
        public override void ClearCache()
        {
            // Fields is the only entry cached here. Action and V are read from the dictionary on
            // every get.
            base.ClearCache();
            mEntryFields = null;
        }
    }
}
