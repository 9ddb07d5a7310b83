/*
 * Wraps a dictionary atom as a typed element with two required entries, one read as a string and
 * one as a name. Every constructor chains to the parameterless one, so AnyEntryOK is set on every
 * instance. Validate only reports each of the two entries when it is absent and compares neither
 * with any value. No wrapper objects are cached, so ClearCache has nothing of its own to reset.
 */
using WebAlvetor.ABCpdf14.Operations;
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Specialization of <see cref="Element"/> for CreatorElement.
    /// </summary>
    public class OptionalContentUsageCreatorElement : Element
    {
        /// <summary>
        /// RESERVED.
        /// </summary>
        public OptionalContentUsageCreatorElement()
            : base()
        {
            // Every other constructor chains here with this(), so AnyEntryOK is set however the
            // instance is built.
            this.AnyEntryOK = true;
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host)
            : this()
        {
            // Throws when Assign rejects the atom, including every non-dictionary atom.
            if (this.Assign(atom, host)) return;
            throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="obj"></param>
        public OptionalContentUsageCreatorElement(IndirectObject obj)
            : this()
        {
            // A rejected indirect object also ends in ArgumentException.
            if (this.Assign(obj)) return;
            throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// RESERVED.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change the flag. Any other option keeps the
            // base class setting, and the element is then created in relation.Host.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        // Methods
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check is evaluated only when base.Assign succeeds.
            return ((base.Assign(atom, host) && (this.Atom is DictAtom)));
        }

        public override object Clone()
        {
            return Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both keys read by the two properties are required, matching the two missing-entry
            // checks in Validate.
            entries.AddRange(new string[]
                {
                    am.bkj(1513011538), am.bkj(1512964490)
                });
        }

        // Methods
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base answer other than None is returned unchanged. Both keys listed here map to
            // PDF10.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            // Keys other than these two leave v at None.
            if (entry == am.bkj(1513011538)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964490)) v = PDFVersion.PDF10;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs finally, so Finish is always paired with Start.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                this.ValidationContext = validation;

                validation.Start(am.bkj(1513011538));
                String __creatorValidationVal = this.EntryCreator;
                // Only absence is reported; any present string is accepted unchanged.
                if (__creatorValidationVal == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkj(1512964490));
                String __subtypeValidationVal = this.EntrySubtype;
                // The subtype is checked for presence only, with no list of allowed names.
                if (__subtypeValidationVal == null) validation.ReportMissingRequiredEntry();

            }
            catch (Exception __validationException)
            {
                // Exceptions from either property read are reported against this element instead
                // of being thrown.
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
        /// Gets or sets the value of the /Creator entry.
        /// type: String, version: PDF1.0
        /// </summary>
        public string EntryCreator   
        {
           get 
            {   
                // Read with GetString, while EntrySubtype uses GetName.
                return this.GetString(am.bkj(1513011538));   
            }
           set 
            {   
                this.SetString(am.bkj(1513011538), value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the /Subtype entry.
        /// type: Name, version: PDF1.0
        /// </summary>
        public string EntrySubtype   
        {
           get 
            {   
                return this.GetName(am.bkj(1512964490));   
            }
           set 
            {   
                this.SetName(am.bkj(1512964490), value);
            }
        }

        /// <summary>
        /// RESERVED
        /// </summary>
        public override void ClearCache()
        {
            // Nothing is reset locally, because both properties call GetString or GetName on every
            // access instead of caching.
            base.ClearCache();
        }

    }
}
