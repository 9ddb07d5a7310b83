using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///  Define a pagination override for a print_page_range by specifying the placement of a scaled
	///  and/or rotated page within the destination page.
	/// </summary>
	public class FixedPrintElement : Element
    {
        /// <summary>
        /// Pdf Entry constructor, sets the inherited Indirect flag "false".
        /// </summary>
        public FixedPrintElement()
        {
        }
        /// <summary>
        /// Constructor taking the element Atom and it's containing Host object
        /// </summary>
        /// <param name="atom">The atom of fixed print element, must inherit from DictAtom.</param>
        /// <param name="host">The IndirectObject host containing the given Atom.</param>
        public FixedPrintElement(Atom atom, IndirectObject host) : this()
        {
            // assign up parent
            if (!Assign(atom, host))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// Constructor taking the Atom containing IndirectObject.
        /// </summary>
        /// <param name="obj">the IndirectObject wrapper for the element Atom.</param>
        public FixedPrintElement(IndirectObject obj) : this()
        {
            // assign up parent
            if (!Assign(obj))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// An Element constructor which creates a blank Element and adds it to the document of this element.
        /// </summary>
        /// <param name="relation">an Element from a document of which the new created blank element will be part.</param>
        /// <param name="options">The new element is directly added to document if <see cref="CreationOptions.Indirect"/> option is passed. Otherwise, the element is added as an indirect element.</param>
        public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the flag; Default keeps the direct setting from the
            // parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an existing Atom and host to the Element.
        /// Can only assign a Dict atom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
          // Only dictionary atoms are accepted, after base assignment succeeds.
          return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Clone the FixedPrintElement to an independent duplicate copy.
        /// </summary>
        /// <returns>The cloned FixedPrintElement element.</returns>
        public override System.Object Clone()
        {
            return Clone(this, Indirect);
        }
        /// <summary>
        ///  Add the required specification entries and chains back to parent to gather any requirement.
        /// </summary>
        /// <param name="entries">List of required entries to collect additions.</param>
        internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

            // Type is the only entry this class adds; Matrix, H and V are optional.
            entries.AddRange(new string[] { AtomicStrings.Type });
		}

        /// <summary>
        /// Get the minimum PDF version required for the entry or the greatest of element nested entry version.
        /// </summary>
        /// <param name="entry">the required entry for the version query.</param>
        /// <returns>The minimum PDF version required for the entry or the greatest of element nested entry version. Return <see cref="PDFVersion.Legacy"/> if this method not implemented for the respecitive entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version from the base class takes precedence over the table below.
			if (version != PDFVersion.Legacy)
				return version;

			// Every entry known here is accepted from PDF 1.0.
			if (entry == AtomicStrings.Type) return PDFVersion.PDF10;
			if (entry == AtomicStrings.Matrix) return PDFVersion.PDF10;
			if (entry == AtomicStrings.H) return PDFVersion.PDF10;
			if (entry == AtomicStrings.V) return PDFVersion.PDF10;

			return PDFVersion.Legacy;
		}

        /// <summary>
        /// Collect the detected PDF standarad validation errors/warnings for the validator to generate a collective report.
        /// </summary>
        /// <param name="validation">The validation reporter to capture the possible validation error or warning on this element.</param>
        public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// check required Type entry
				validation.Start(AtomicStrings.Type);
				{
                    string val = EntryType;
					// A missing Type is reported as missing; a present one must equal
					// FixedPrint.
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != "FixedPrint" && val != null) 
						validation.ReportIncorrectEntryValue(val);
				}

				// check Matrix entry
				validation.Start(AtomicStrings.Matrix);
				{
					MatrixElement val = EntryMatrix;
					// A present Matrix is validated as a nested element; a missing one is not
					// reported.
					if (val != null) val.Validate(validation);
				}

				// check H entry
				validation.Start(AtomicStrings.H);
                // H and V are read only so their getters can report a non-numeric value against
                // the started entry.
                _ = EntryH;

				// check V entry
				validation.Start(AtomicStrings.V);
                _ = EntryV;
            }
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish on every path, including an early return
				// from Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		///  Required Type entry.
		/// </summary>
		public string EntryType
		{
            get
            {
                return GetName(AtomicStrings.Type);
            }
            set
            {
                SetName(AtomicStrings.Type, value);
            }
		}

       /// <summary>
       ///  Optional Matrix entry to transform the placement of the scaled and/or rotated page.
       /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MatrixElement mEntryMatrix;
        /// <summary>
        ///  Optional Matrix entry to transform the placement of the scaled and/or rotated page.
        /// </summary>
        public MatrixElement EntryMatrix
		{
            get
            {
                // The matrix is cached once read; ClearCache resets it so a later get reloads it.
                if (mEntryMatrix == null)
                    mEntryMatrix = GetElement<MatrixElement>(AtomicStrings.Matrix, false, null);
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetElement<MatrixElement>(AtomicStrings.Matrix, false, null, value);
            }
		}

        /// <summary>
        /// Translation of the H value. 
        /// </summary>
        public double? EntryH
		{
            get
            {
                return GetReal(AtomicStrings.H);
            }
            set
            {
                SetReal(AtomicStrings.H, value);
            }
		}
        /// <summary>
        /// Translation of the V value.
        /// </summary>
		public double? EntryV
		{
            get
            {
                return GetReal(AtomicStrings.V);
            }
            set
            {
                SetReal(AtomicStrings.V, value);
            }
		}
		
        /// <summary>
		///  Clear current objects found of this type in the elements element collection cache.
		///  These objects will then be rebuilt to correspond to the revised structure.
		/// </summary>
        public override void ClearCache()
		{
			base.ClearCache();
			// Only Matrix is cached; Type, H and V are read from the dictionary each time.
			mEntryMatrix = null;
		}
	}
}
