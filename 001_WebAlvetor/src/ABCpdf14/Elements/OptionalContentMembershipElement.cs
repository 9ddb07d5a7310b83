/*
 * Wraps a dictionary atom as a typed element with four entries: a type name, an array of group
 * elements, a name restricted to a fixed set of values, and an array of elements of any kind. The
 * two array properties cache their ArrayElement wrappers in fields that ClearCache resets.
 * Validate checks the type value, then validates each non-null item of both arrays in turn,
 * lending this element's ValidationContext to each array wrapper only while its own loop runs.
 * Constructors either adopt an atom or indirect object, throwing when Assign rejects it, or create
 * a new dictionary in a related element's host.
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
    /// Specialization of <see cref="Element"/> for OCMDs.
    /// </summary>
    public class OptionalContentMembershipElement : Element
    {
        /// <summary>
        /// RESERVED.
        /// </summary>
        public OptionalContentMembershipElement()
            : base()
        {
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public OptionalContentMembershipElement(Atom atom, IndirectObject host)
            : this()
        {
            // Throws when Assign rejects the atom, which includes every atom that is not a
            // dictionary.
            if (this.Assign(atom, host)) return;
            throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="obj"></param>
        public OptionalContentMembershipElement(IndirectObject obj)
            : this()
        {
            // A rejected indirect object also ends in ArgumentException, so a constructed instance
            // has always been assigned successfully.
            if (this.Assign(obj)) return;
            throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The parameterless constructor here sets no Indirect value, so with any option other
            // than Indirect or Direct the base class setting is kept. This differs from the group
            // element, which defaults to indirect.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        // Methods
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only when base.Assign succeeds, and it inspects this.Atom
            // after that call.
            return ((base.Assign(atom, host) && (this.Atom is DictAtom)));
        }

        public override object Clone()
        {
            return Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the key read by EntryType is required. The array and name entries are optional,
            // and Validate matches this by reporting no missing entry for them.
            entries.AddRange(new string[]
                {
                    am.bkj(1512978064)
                });
        }

        // Methods
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The key read by EntryVE reports PDF16, and the other keys report PDF10. For example,
            // if the base returns None for that key, the result is PDF16.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            // A key not listed leaves v at None, which is then returned unchanged.
            if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006201)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964928)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006196)) v = PDFVersion.PDF16;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // The context is set before the array loops below, because those loops copy it
                // onto the array wrappers.
                this.ValidationContext = validation;

                validation.Start(am.bkj(1512978064));
                String __typeValidationVal = this.EntryType;
                // A missing type gets one missing-entry report. A present value that differs from
                // the single allowed value is reported as incorrect, and null skips that
                // comparison.
                if (__typeValidationVal == null) validation.ReportMissingRequiredEntry();
                /* static values */
                if (__typeValidationVal != am.bkj(1513012385) && __typeValidationVal != null)
                    validation.ReportIncorrectEntryValue(__typeValidationVal);

                validation.Start(am.bkj(1513006201));
                ArrayElement<OptionalContentGroupElement> __OCGsValidationVal = this.EntryOCGs;
                if (__OCGsValidationVal != null)
                {
                    // Count is read once before the loop, so the loop visits indexes 0 to Count-1
                    // as they stood at the start.
                    int __OCGsCount = __OCGsValidationVal.Count;
                    try
                    {
                        // The context is set on the field rather than the local. Both hold the
                        // same object, because the EntryOCGs getter just stored its wrapper in
                        // mEntryOCGs before returning it.
                        this.mEntryOCGs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < __OCGsCount; i++)
                        {
                            OptionalContentGroupElement __OCGsWriteableVal = __OCGsValidationVal[i];
                            // Null items are skipped without a report; each other item runs its
                            // own Validate with the shared Validation.
                            if (__OCGsWriteableVal != null)
                                __OCGsWriteableVal.Validate(validation);

                        }
                    }
                    finally
                    {
                        // Cleared in finally, so an item that throws does not leave the array
                        // wrapper holding the context. The exception then reaches the outer catch.
                        this.mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512964928));
                String __pValidationVal = this.EntryP;
                // A null value is accepted, and any other value must equal one of four accepted
                // names. For example, a value matching none of them produces exactly one
                // ReportIncorrectEntryValue call carrying that value.
                if (__pValidationVal != am.bkj(1513006157) && __pValidationVal != am.bkj(1513006169) && __pValidationVal != am.bkj(1513006165) && __pValidationVal != am.bkj(1513006118) && __pValidationVal != null)
                    validation.ReportIncorrectEntryValue(__pValidationVal);

                validation.Start(am.bkj(1513006196));
                // Items are typed only as Element, and because Validate is virtual each item runs
                // the override of its runtime type.
                ArrayElement<Element> __VEValidationVal = this.EntryVE;
                if (__VEValidationVal != null)
                {
                    int __VECount = __VEValidationVal.Count;
                    try
                    {
                        // As with EntryOCGs, the field and the local are the same wrapper, because
                        // the getter stored it before returning.
                        this.mEntryVE.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < __VECount; i++)
                        {
                            Element __VEWriteableVal = __VEValidationVal[i];
                            if (__VEWriteableVal != null)
                                __VEWriteableVal.Validate(validation);

                        }
                    }
                    finally
                    {
                        // The reset mirrors the EntryOCGs loop, so neither array wrapper keeps the
                        // context after validation.
                        this.mEntryVE.ValidationContext = null;
                    }
                }

            }
            catch (Exception __validationException)
            {
                // An exception here skips the remaining checks and is reported against this
                // element rather than thrown to the caller.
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
        /// Gets or sets the value of the /Type entry.
        /// type: String, version: PDF1.0
        /// </summary>
        public string EntryType   
        {
           get 
            {   
                return this.GetName(am.bkj(1512978064));   
            }
           set 
            {   
                this.SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /OCGs entry.
        /// type: OptionalContentGroupElement, array of instances, version: PDF1.0
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
           get 
            {   
                // The getter passes false, true, true and no factory, and the setter passes the
                // same arguments. Keep the two identical so that a value set and a value read back
                // are wrapped the same way.
                if (this.mEntryOCGs == null) 
                    this.mEntryOCGs = this.GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, true, true, null);
                return this.mEntryOCGs;
            }
           set 
            {   
                this.mEntryOCGs = this.SetArrayElement(am.bkj(1513006201), false, true, true, null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /P entry.
        /// type: Name, version: PDF1.0
        /// </summary>
        public string EntryP   
        {
           get 
            {   
                return this.GetName(am.bkj(1512964928));   
            }
           set 
            {   
                this.SetName(am.bkj(1512964928), value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /VE entry.
        /// type: WebAlvetor.ABCpdf14.Elements.Element, array of instances, version: PDF1.6
        /// </summary>
        public ArrayElement<Element> EntryVE
        {
           get 
            {   
                // Passes ElementFactories.AutodetectFactory, so item types are not fixed to one
                // subclass. EntryOCGs instead passes a null factory for its
                // OptionalContentGroupElement items.
                if (this.mEntryVE == null) 
                    this.mEntryVE = this.GetArrayElement<Element>(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory);
                return this.mEntryVE;
            }
           set 
            {   
                this.mEntryVE = this.SetArrayElement(am.bkj(1513006196), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// RESERVED
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both array caches are reset, so the next getter call builds new wrappers through
            // GetArrayElement.
            this.mEntryOCGs = null;
            this.mEntryVE = null;
        }

        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        /// <summary>
        /// Cache for EntryVE; the Validate loop also sets and clears ValidationContext through this
        /// field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryVE;
        private static class Factories
        {
            public static Element.Factory Default;
        }
    }

}
