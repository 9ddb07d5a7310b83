namespace WebAlvetor.ABCpdf14.Elements
{
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Type 6 halftone element; unlike type 5, the constructor keeps the base settings for Indirect
    /// and AnyEntryOK.
    /// </summary>
    public class Type6HalftoneElement : HalftoneElement
    {
        /// <summary>
        /// Creates a new Type6HalftoneElement.
        /// </summary>
        public Type6HalftoneElement() : base()
        { 
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        public Type6HalftoneElement(Atom atom, IndirectObject host): this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="obj">An existing IndirectObject.</param>
        public Type6HalftoneElement(IndirectObject obj): this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a directly or indirectly inserted Element with an IndirectObject host.
        /// </summary>
        /// <param name="relation">An existing Element, the host of whose IndirectObject shall be used to create this one.</param>
        ///<param name="options">A CreationOption enumeration specifying whether the Element should be Indirect (a separate object) or Direct (stored in-line). The defaut is Indirect.</param>
        public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        { 
            if (options == CreationOptions.Indirect)
            { 
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            { 
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Performs a deep copy of the Element.
        /// </summary>
        /// <returns>A deep copy of the Element.</returns>
        public override object Clone() =>
            Clone<Type6HalftoneElement>(this, Indirect);
        

#region Entry

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Width and height are required along with the halftone type; the transfer function is
            // optional.
            entries.AddRange(new string[]{am.bkj(1513009504),am.bkj(1512975010),am.bkj(1512975038)});
        }

        /// <summary>
        /// Returns the version in which a specific entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>A PDFVersion indicating when the tested entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != default)
            {
                return vers;
            }
            // Base versions win; otherwise the six known keys map to PDF 1.0.
            if (entry == am.bkj(1512978064))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513009504))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513015457))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512975010))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512975038))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513015476))
            {
                vers = PDFVersion.PDF10;
            }
            return vers;
        }

        /// <summary>
        /// Audits an Element and its sub-Elements for errors.
        /// </summary>
        /// <param name="validation">A Validation object to collect the result.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                ValidationContext = validation;

                Element transferFunc;
                validation.Start(am.bkj(1512978064));
                String subType=EntryType;
                // An absent type key is accepted; only a wrong present value is reported.
                if (subType != am.bkj(1513008755) && subType != null)
                {
                    validation.ReportIncorrectEntryValue(subType);
                }
                validation.Start(am.bkj(1513009504));
                Nullable<Int32> halftoneType=EntryHalftoneType;
                if (halftoneType==default)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (halftoneType!=default && halftoneType!=6)
                {
                    validation.ReportIncorrectEntryValue(halftoneType.ToString());
                }
                validation.Start(am.bkj(1513015457));
                String halftoneName=EntryHalftoneName;
                validation.Start(am.bkj(1512975010));
                if (!EntryWidth.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512975038));
                if (!EntryHeight.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513015476));
                transferFunc = EntryTransferFunction;
                // When the entry is a name, only the one expected name is accepted.
                if (transferFunc !=null && transferFunc.Atom is NameAtom)
                {
                    String nameValue=((NameAtom)transferFunc.Atom).Text;
                    if (nameValue != am.bkj(1512983572) && nameValue != null)
                    {
                        validation.ReportIncorrectEntryValue(nameValue);
                    }
                }
                // Both name and function values get audited; a null entry is skipped.
                if (transferFunc != null && transferFunc != null)
                {
                    transferFunc.Validate(validation);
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


#endregion

#region Properties

        /// <summary>
        /// Gets or sets the value of the HalftoneName entry.
        /// </summary>
        public String EntryHalftoneName
        {
            get => GetString(am.bkj(1513015457));
            set => SetString(am.bkj(1513015457), value);
        }

        /// <summary>
        /// Gets or sets the value of the Width entry.
        /// </summary>
        public Nullable<Int32> EntryWidth
        {
            get => GetNum(am.bkj(1512975010));
            set => SetNum(am.bkj(1512975010), value);
        }

        /// <summary>
        /// Gets or sets the value of the Height entry.
        /// </summary>
        public Nullable<Int32> EntryHeight
        {
            get => GetNum(am.bkj(1512975038));
            set => SetNum(am.bkj(1512975038), value);
        }

        /// <summary>
        /// Gets or sets the value of the TransferFunction entry.
        /// </summary>
        public Element EntryTransferFunction
        {
            get
            {
                if (mEntryTransferFunction==null)
                {
                    // The raw atom is kept for the name case, so the element refers to the stored
                    // atom rather than the resolved value.
                    Atom atom=DictAtom[am.bkj(1513015476)];
                    Atom value=Host.Resolve(atom);
                    // If nothing resolves, the cache stays null and each read tries again.
                    if (value != null)
                    {
                        if (value is NameAtom)
                        {
                            mEntryTransferFunction = new Element(atom, Host);
                        }
                        else
                        {
                            mEntryTransferFunction = GetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                return mEntryTransferFunction;
            }
            set
            {
                // Names are checked first, so a name value is stored as a plain element and never
                // built as a function.
                if (value != null && value.Atom is NameAtom)
                {
                    mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is FunctionElement)
                {
                    mEntryTransferFunction = SetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
                }
                else if (value != default)
                {
                    mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // A null value takes this branch, which clears the entry and the cached
                    // element.
                    mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, null, default);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        protected Element mEntryTransferFunction = null;

#endregion

#region Helper
#endregion

#region Cache

        /// <summary>
        /// Clears any cached values.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached transfer function is dropped so the next read resolves the dictionary
            // again.
            mEntryTransferFunction = null;
        }

#endregion

    }
}
