/*
 * Wraps a dictionary atom as a typed element whose required entries are an array of group elements
 * and a single config element, with an optional array of further config elements. Each of the
 * three properties caches its wrapper in a field that ClearCache resets. Validate reports a
 * missing group array or config, then validates the config and each non-null array item with the
 * same Validation, lending ValidationContext to each array wrapper only while its items are
 * checked. Constructors either adopt an existing dictionary, throwing ArgumentException when
 * Assign rejects it, or create one in a related element's host.
 */
using WebAlvetor.ABCpdf14.Operations;
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Specialization of <see cref="Element"/> for OCProperties.
    /// </summary>
    public class OptionalContentPropertiesElement : Element
    {
        /// <summary>
        /// RESERVED.
        /// </summary>
        public OptionalContentPropertiesElement()
            : base()
        {
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public OptionalContentPropertiesElement(Atom atom, IndirectObject host)
            : this()
        {
            // Throws when Assign rejects the atom, including any atom that is not a dictionary.
            if (this.Assign(atom, host)) return;
            throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="obj"></param>
        public OptionalContentPropertiesElement(IndirectObject obj)
            : this()
        {
            // A rejected indirect object also ends in ArgumentException, so no unassigned instance
            // escapes the constructor.
            if (this.Assign(obj)) return;
            throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change the flag. Any other option leaves the
            // base class setting, because the parameterless constructor here sets none.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        // Methods
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only after base.Assign has succeeded.
            return ((base.Assign(atom, host) && (this.Atom is DictAtom)));
        }

        public override object Clone()
        {
            return Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two keys are required here, matching the two missing-entry checks in Validate. The
            // key read by EntryConfigs stays optional.
            entries.AddRange(new string[2]
                                 {
                                     am.bkj(1513006201), am.bkj(1512994389)
                                 });
        }

        // Methods
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base answer other than None is returned unchanged. All keys listed here map to
            // PDF10.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            // A key not listed leaves v at None, so unknown keys return None.
            if (entry == am.bkj(1513006201)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006131)) v = PDFVersion.PDF10;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A declined Start still reaches the finally block, which calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // The context is set before the array loops, which copy it onto each array
                // wrapper.
                this.ValidationContext = validation;

                validation.Start(am.bkj(1513006201));
                ArrayElement<OptionalContentGroupElement> __OCGsValidationVal = this.EntryOCGs;
                // Absence is reported here, and the null check that follows skips the loop, so a
                // missing array yields exactly one report.
                if (__OCGsValidationVal == null) validation.ReportMissingRequiredEntry();
                if (__OCGsValidationVal != null)
                {
                    // Count is read once, so the loop covers the items present when it began.
                    int __OCGsCount = __OCGsValidationVal.Count;
                    try
                    {
                        // The field and the local are the same wrapper, because the EntryOCGs
                        // getter stored it in mEntryOCGs before returning it.
                        this.mEntryOCGs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < __OCGsCount; i++)
                        {
                            OptionalContentGroupElement __OCGsWriteableVal = __OCGsValidationVal[i];
                            // Null items are skipped without any report.
                            if (__OCGsWriteableVal != null)
                                __OCGsWriteableVal.Validate(validation);

                        }
                    }
                    finally
                    {
                        // Cleared in finally, so a throwing item cannot leave the wrapper holding
                        // the context.
                        this.mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512994389));
                OptionalContentConfigElement __DValidationVal = this.EntryD;
                // A missing config is reported once, and a present config validates itself. The
                // two checks are separate ifs, so exactly one of them applies.
                if (__DValidationVal == null) validation.ReportMissingRequiredEntry();
                if (__DValidationVal != null) __DValidationVal.Validate(validation);

                validation.Start(am.bkj(1513006131));
                // This array is optional: absence produces no report, and present items are
                // validated the same way as the group array.
                ArrayElement<OptionalContentConfigElement> __ConfigsValidationVal = this.EntryConfigs;
                if (__ConfigsValidationVal != null)
                {
                    int __ConfigsCount = __ConfigsValidationVal.Count;
                    try
                    {
                        // The field and the local are the same wrapper here too, because the
                        // getter cached it before returning it.
                        this.mEntryConfigs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < __ConfigsCount; i++)
                        {
                            OptionalContentConfigElement __ConfigsWriteableVal = __ConfigsValidationVal[i];
                            if (__ConfigsWriteableVal != null)
                                __ConfigsWriteableVal.Validate(validation);

                        }
                    }
                    finally
                    {
                        // This reset mirrors the group array loop, so no array wrapper keeps the
                        // context after validation.
                        this.mEntryConfigs.ValidationContext = null;
                    }
                }

            }
            catch (Exception __validationException)
            {
                // An exception from any check skips the remaining entries and is reported against
                // this element.
                validation.ReportException(this, __validationException);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        // Properties
        /// <summary>
        /// Gets or sets the value of the /OCGs entry.
        /// type: OptionalContentGroupElement, array of instances, version: PDF1.0
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
           get 
            {   
                // Passes true, false, false, while the membership element's EntryOCGs passes
                // false, true, true. The setter repeats these exact flags, and the two must stay
                // in step.
                if (this.mEntryOCGs == null) 
                    this.mEntryOCGs = this.GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), true, false, false, null);
                return this.mEntryOCGs;
            }
           set 
            {   
                this.mEntryOCGs = this.SetArrayElement(am.bkj(1513006201), true, false, false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /D entry.
        /// type: OptionalContentConfigElement, version: PDF1.0
        /// </summary>
        public OptionalContentConfigElement EntryD
        {
            get
            {
                // The config element is built once and cached. A null result leaves the field
                // null, so the next read tries GetElement again.
                if (this.mEntryD == null)
                       this.mEntryD = this.GetElement<OptionalContentConfigElement>(am.bkj(1512994389), false, null);
                return this.mEntryD;
            }
            set
            {
                this.mEntryD = this.SetElement(am.bkj(1512994389), false, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Configs entry.
        /// type: OptionalContentConfigElement, array of instances, version: PDF1.0
        /// </summary>
        public ArrayElement<OptionalContentConfigElement> EntryConfigs
        {
           get 
            {   
                // Uses the same flags as EntryOCGs except for the first, which is false here. The
                // getter and the setter agree.
                if (this.mEntryConfigs == null) 
                    this.mEntryConfigs = this.GetArrayElement<OptionalContentConfigElement>(am.bkj(1513006131), false, false, false, null);
                return this.mEntryConfigs;
            }
           set 
            {   
                this.mEntryConfigs = this.SetArrayElement(am.bkj(1513006131), false, false, false, null, value);
            }
        }

        /// <summary>
        /// RESERVED
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All three caches are reset together, so the next reads build fresh wrappers instead
            // of returning ones built before the reset.
            this.mEntryOCGs = null;
            this.mEntryD = null;
            this.mEntryConfigs = null;
        }

        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentConfigElement mEntryD;
        /// <summary>
        /// Cache for EntryConfigs, also used by Validate to set and clear the array's
        /// ValidationContext.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;
    }
}
