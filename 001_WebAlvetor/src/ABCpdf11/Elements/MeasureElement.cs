using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Encapsulates an Measure Dictionary.
    /// </summary>
    public class MeasureElement : Element
    {

        #region ## Internal Classes

        #endregion

        #region ## Internal Variables

        #endregion

        #region ## Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureElement"/> class.
        /// </summary>
        public MeasureElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MeasureElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureElement"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MeasureElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureElement"/> class.
        /// </summary>
        /// <param name="relation">The Relation.</param>
        /// <param name="options">Indirectness to use for Element. Default uses the default for the derived type. </param>
        public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region ## Element Members

        /// <summary>
        /// Assigns the atom to the element.
        /// </summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The host to use.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Deep-clones the element.
        /// </summary>
        /// <returns>Cloned Element.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Gets the PDFVersion of the entry.
        /// </summary>
        /// <param name="entry">The Dictionary entry.</param>
        /// <returns>The PDF version in which the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            // Both entries report the oldest version, so they never raise a document's required
            // version.
            if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1512964490)) result = PDFVersion.PDF10;
            return result;
        }

        /// <summary>
        /// Checks the validity of the element.
        /// </summary>
        /// <param name="validation">The Validation environment.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var entry_Type = this.EntryType;
                // Type is optional, so only a present value that differs from the expected name is
                // reported.
                if (entry_Type != null && entry_Type != am.bkj(1513008052)) validation.ReportIncorrectEntryValue(entry_Type);
                validation.Start(am.bkj(1512964490));
                var entry_Subtype = this.EntrySubtype;
                // Subtype is listed as required but only a wrong value is reported here; a missing
                // subtype passes this check.
                if (entry_Subtype != null && entry_Subtype != am.bkj(1513010065) && entry_Subtype != am.bkj(1512998134)) validation.ReportIncorrectEntryValue(entry_Subtype);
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

        #endregion

        #region ## Entry Properties

        /// <summary>
        /// Gets or sets the EntryType Entry of the <see cref="MeasureElement"/> dictionary. [Optional]. The type of measurement; shall be Measure for this dictionary.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// Gets or sets the EntrySubtype Entry of the <see cref="MeasureElement"/> dictionary. [Required]. The subtype of this measurement dictionary.
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName(am.bkj(1512964490)); }
            set { SetName(am.bkj(1512964490), value); }
        }

        #endregion

        #region ## Cache Methods

        /// <summary>
        /// Clears all the internal batched up changes. Forces changes to be applied to atoms.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached entries at this level, so only the base cache is cleared.
            base.ClearCache();
        }

        #endregion
    }
}
