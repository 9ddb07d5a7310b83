namespace WebAlvetor.ABCpdf14.Elements
{
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Type 5 halftone element; any extra dictionary key is allowed, since each may hold a
    /// halftone.
    /// </summary>
    public class Type5HalftoneElement : HalftoneElement
    {
        /// <summary>
        /// Creates a new Type5HalftoneElement.
        /// </summary>
        public Type5HalftoneElement() : base()
        { 
            // AnyEntryOK lets keys beyond the named ones pass validation; Validate audits each of
            // them as a halftone.
            AnyEntryOK = true;
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        public Type5HalftoneElement(Atom atom, IndirectObject host): this()
        {
            // Assign failure throws; unlike the shading and function types, there is no stream
            // requirement here.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="obj">An existing IndirectObject.</param>
        public Type5HalftoneElement(IndirectObject obj): this()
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
        public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        { 
            // Default leaves Indirect at the base class setting, because this constructor chain
            // does not set it.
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
            Clone<Type5HalftoneElement>(this, Indirect);
        

#region Entry

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The type and name keys are versioned below but not required.
            entries.AddRange(new string[]{am.bkj(1513009504),am.bkj(1513016875),am.bkj(1513008786)});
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
            // Base versions win; otherwise the four named keys all map to PDF 1.0 and any other
            // key returns the default.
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
            else if (entry == am.bkj(1513008786))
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

                validation.Start(am.bkj(1512978064));
                String subType=EntryType;
                // A missing type key is accepted; only a present value other than the expected
                // name is reported.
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
                if (halftoneType!=default && halftoneType!=5)
                {
                    validation.ReportIncorrectEntryValue(halftoneType.ToString());
                }
                validation.Start(am.bkj(1513015457));
                // The name is read only under its own validation scope; no rule is checked for it.
                String halftoneName=EntryHalftoneName;
                validation.Start(am.bkj(1513008786));
                HalftoneElement defaultV=EntryDefault;
                if (defaultV==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (defaultV!=null)
                {
                    defaultV.Validate(validation);
                }
                // Every key other than the four named ones is treated as a halftone, and items the
                // factory cannot build are skipped.
                foreach (KeyValuePair<String, Atom>kvp0 in DictAtom)
                {
                    validation.Start(kvp0.Key);
                    String key=kvp0.Key;
                    if (key != am.bkj(1512978064) && key != am.bkj(1513009504) && key != am.bkj(1513015457) && key != am.bkj(1513008786))
                    {
                        // Value is interpreted with the current host, so indirect references
                        // resolve within this document.
                        HalftoneElement el=Element.FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, kvp0.Value, Host, kvp0.Key);
                        if (el!=null)
                        {
                            el.Validate(validation);
                        }
                    }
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
        /// Gets or sets the value of the Default entry.
        /// </summary>
        public HalftoneElement EntryDefault
        {
            get
            {
                if (mEntryDefault==null)
                {
                    // The default halftone is created once through the autodetect factory and
                    // cached until ClearCache.
                    mEntryDefault=GetElement<HalftoneElement>(am.bkj(1513008786), false, ElementFactories.AutodetectFactory);
                }
                return mEntryDefault;
            }
            set => mEntryDefault=SetElement<HalftoneElement>(am.bkj(1513008786), false, ElementFactories.AutodetectFactory, value);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        protected HalftoneElement mEntryDefault = null;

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
            mEntryDefault = null;
        }

#endregion

    }
}
