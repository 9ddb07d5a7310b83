using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Struct class describing a PDF collection field.
    /// </summary>
    public class CollectionFieldElement : Element
    {

        /// <summary>
        /// Creates a new CollectionFieldElement.
        /// </summary>
        public CollectionFieldElement()
            : base()
        {
        }

        /// <summary>
        /// Creates a CollectionFieldElement from an existing 'atom'.
        /// </summary>
        /// <param name="atom">Source atom.</param>
        /// <param name="host">Host indirect object.</param>
        public CollectionFieldElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates a CollectionFieldElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">Existing object.</param>
        public CollectionFieldElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new CollectionFieldElement and initializes it with a 'relation'.
        /// </summary>
        /// <param name="relation">An element located in the same document or XRef stream.</param>
        /// <param name="options">Indirect or direct object.</param>
        public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                && (this.Atom is DictAtom);
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype and N are required on top of the base class list, matching the missing-entry
            // checks in Validate.
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512993842) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // Every entry of a field needs only the base version unless the base class says
            // otherwise.
            if (ver != PDFVersion.None) return ver;
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512993842)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512994265)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512991402)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512994373)) return PDFVersion.PDF10;
            return ver;
        }
        

        /// <summary>
        /// Checks this element satisfies PDF specifications.
        /// </summary>
        /// <param name="validation">The context used for validating.</param>
        /// <remarks>This method is intended for diagnostic purposes. Most users will just use Doc.Validate.</remarks>
        /// <seealso cref="Doc.Validate()"/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var type = EntryType;
                if (type != am.bkj(1512991834) && type != null)
                {
                    validation.ReportIncorrectEntryValue(type);
                }
                validation.Start(am.bkj(1512964490));
                var subtype = EntrySubtype;
                // A missing Subtype is reported as missing and then skips the value check, because
                // null is accepted there.
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // Subtype must be one of five named values or one of the single letters D, F, N or
                // S.
                if (subtype != am.bkj(1512991788) && subtype != am.bkj(1512991803) && subtype != am.bkj(1512991798) && subtype != am.bkj(1512991744) && subtype != am.bkj(1512991767) && subtype != "D" && subtype != "F" && subtype != "N" && subtype != "S" && subtype != null)
                {
                    validation.ReportIncorrectEntryValue(subtype);
                }
                validation.Start(am.bkj(1512993842));
                var n = EntryN;
                // N is required; only its presence is checked, not its content.
                if (n == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512994265));
                // O, V and E are only read so that an unreadable value is caught and reported;
                // their values are not checked.
                var o = EntryO;
                validation.Start(am.bkj(1512991402));
                var v = EntryV;
                validation.Start(am.bkj(1512994373));
                var e = EntryE;
            }
            catch (Exception e)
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
        /// Gets or sets the 'Type' entry (Optional).
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        /// <summary>
        /// Gets or sets the 'Subtype' entry (Required).
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName(am.bkj(1512964490)); }
            set { SetName(am.bkj(1512964490), value); }
        }
        /// <summary>
        /// Gets or sets the 'N' entry (Required).
        /// </summary>
        public string EntryN
        {
            get { return GetString(am.bkj(1512993842)); }
            set { SetString(am.bkj(1512993842), value); }
        }
        /// <summary>
        /// Gets or sets the 'O' entry (Optional).
        /// </summary>
        public int? EntryO
        {
            get { return GetNum(am.bkj(1512994265)); }
            set { SetNum(am.bkj(1512994265), value); }
        }
        /// <summary>
        /// Gets or sets the 'V' entry (Optional).
        /// </summary>
        public bool? EntryV
        {
            get { return GetBool(am.bkj(1512991402)); }
            set { SetBool(am.bkj(1512991402), value); }
        }
        /// <summary>
        /// Gets or sets the 'E' entry (Optional).
        /// </summary>
        public bool? EntryE
        {
            get { return GetBool(am.bkj(1512994373)); }
            set { SetBool(am.bkj(1512994373), value); }
        }

        /// <summary>
        /// Clear the cached values of all descendant elements.
        /// If you update an element via the API, any other variables you have containing
        /// elements that are descendants of the updated element are likely to be stale.
        /// </summary>
        public override void ClearCache()
        {
            // The field caches no child elements, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
