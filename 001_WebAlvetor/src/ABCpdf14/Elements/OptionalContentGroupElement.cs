/*
 * Wraps a dictionary atom as a typed element that is indirect by default and exposes its entries
 * through properties that read and write that dictionary. Constructors either adopt an existing
 * atom or indirect object, throwing ArgumentException when Assign rejects it, or create a new
 * dictionary in the host of a related element. EntryIntent and EntryUsage cache their wrapper
 * objects in fields, so ClearCache must drop them before the next read if the underlying
 * dictionary may have changed. Validate walks the entries in a fixed order: it checks the type
 * value and the presence of the name, then hands the usage element to that element's own Validate.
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
    /// Specialization of <see cref="Element"/> for OCGs.
    /// </summary>
    public class OptionalContentGroupElement : Element
    {
        /// <summary>
        /// RESERVED.
        /// </summary>
        public OptionalContentGroupElement()
            : base()
        {
            // Every other constructor chains here, so each instance starts indirect. The relation
            // constructor changes this only for the Indirect or Direct options, so with any other
            // option it stays true.
            this.Indirect = true;
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public OptionalContentGroupElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails unless the base accepts the atom and the atom is a dictionary, so a
            // non-dictionary atom always ends in ArgumentException rather than in a half-usable
            // element.
            if (this.Assign(atom, host)) return;
            throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="obj"></param>
        public OptionalContentGroupElement(IndirectObject obj)
            : this()
        {
            // If Assign rejects the indirect object, the constructor throws and no instance is
            // returned to the caller.
            if (this.Assign(obj)) return;
            throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the two explicit options change Indirect; any other value keeps the setting
            // from the parameterless constructor. The element is then created in relation.Host, so
            // a null relation throws NullReferenceException before anything is created.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        // Methods
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only after base.Assign succeeds, because &&
            // short-circuits, and it inspects this.Atom after that call.
            return ((base.Assign(atom, host) && (this.Atom is DictAtom)));
        }

        public override object Clone()
        {
            // The copy is requested with this element's own Indirect flag.
            return Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are added first, then the keys read by EntryType and EntryName.
            // Validate also reports these two keys as missing when they are absent.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
                {
                    am.bkj(1512978064), am.bkj(1512998614)
                });
        }

        // Methods
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base answer other than None is returned unchanged. Every key listed below
            // maps to PDF10.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            // A key not listed here leaves v at None, so an unknown key returns None whenever the
            // base also returned None.
            if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512998614)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008678)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006189)) v = PDFVersion.PDF10;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once, but the finally
                // block still clears ValidationContext and calls Finish, so Start and Finish stay
                // paired.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // ValidationContext is set only after base.Validate has returned, and it is reset
                // in finally, so the property reads below run with it set.
                this.ValidationContext = validation;

                // Keep each key's checks after its own Start call, because the report calls carry
                // no key argument.
                validation.Start(am.bkj(1512978064));
                String __typeValidationVal = this.EntryType;
                // A null value gets one missing-entry report, and the following comparison skips
                // null, so an absent entry is reported once, not twice. Any present value other
                // than the single allowed one is reported as incorrect.
                if (__typeValidationVal == null) validation.ReportMissingRequiredEntry();
                /* static values */
                if (__typeValidationVal != am.bkj(1512993940) && __typeValidationVal != null)
                    validation.ReportIncorrectEntryValue(__typeValidationVal);

                validation.Start(am.bkj(1512998614));
                // Only presence is checked for this entry; its content is never compared with any
                // value.
                if (this.EntryName == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkj(1513006189));
                // The usage entry is optional: when it is absent nothing is reported, and when it
                // is present it validates itself with the same Validation object.
                OptionalContentUsageElement __usageValidationVal = this.EntryUsage;
                if (__usageValidationVal != null)
                    __usageValidationVal.Validate(validation);



            }
            catch (Exception __validationException)
            {
                // An exception from any check above is reported against this element instead of
                // propagating, and the checks after the failing one are skipped.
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
                // The type entry is read with GetName, while EntryName uses GetString, so the two
                // properties use different accessors.
                return this.GetName(am.bkj(1512978064));   
            }
           set 
            {   
                this.SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Name entry.
        /// type: String, version: PDF1.0
        /// </summary>
        public string EntryName   
        {
           get 
            {   
                return this.GetString(am.bkj(1512998614));   
            }
           set 
            {   
                this.SetString(am.bkj(1512998614), value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Intent entry.
        /// type: String or Array of Strings, version: PDF1.0
        /// </summary>
        public IList<string> EntryIntent
        {
            get
            {
                // The wrapper is built on first read and cached. Later reads return the same
                // object until ClearCache or the setter replaces it.
                if (this.mEntryIntent == null)
                    this.mEntryIntent = this.GetAtomicArrayElement<string>(am.bkj(1513008678), true, AtomicTypes.Names);
                return this.mEntryIntent;
            }
            set
            {
                // The setter stores whatever SetAtomicArrayElement returns and passes in the
                // currently cached wrapper together with the new value.
                this.mEntryIntent = this.SetAtomicArrayElement(am.bkj(1513008678), AtomicTypes.Names, this.mEntryIntent, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Usage entry.
        /// type: OptionalContentUsageElement, version: PDF1.0
        /// </summary>
        public OptionalContentUsageElement EntryUsage
        {
            get
            {
                // This getter uses the same lazy caching as EntryIntent. A null result leaves the
                // field null, so the next read calls GetElement again.
                if (this.mEntryUsage == null)
                       this.mEntryUsage = this.GetElement<OptionalContentUsageElement>(am.bkj(1513006189), false, null);
                return this.mEntryUsage;
            }
            set
            {
                this.mEntryUsage = this.SetElement(am.bkj(1513006189), false, null, value);
            }
        }

        /// <summary>
        /// RESERVED
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached wrappers are dropped, so the next getter call builds them again through
            // GetAtomicArrayElement and GetElement.
            this.mEntryIntent = null;
            this.mEntryUsage = null;
        }

        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryIntent;
        /// <summary>
        /// Cache fields are filled lazily by the two getters or by their setters; null means the
        /// wrapper has not been built since the last reset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentUsageElement mEntryUsage;
    }
}
