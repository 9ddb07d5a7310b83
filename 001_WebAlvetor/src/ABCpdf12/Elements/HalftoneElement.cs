namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents a Halftone dictionary.
    /// </summary>
    /// <remarks>
    /// PDF 1.2
    /// </remarks>
    public class HalftoneElement : Element
    {
        #region construction

        /// <summary>
        /// Constructs an instance where <see cref="Indirect"/> is false.
        /// </summary>
        public HalftoneElement()
        {
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
        public HalftoneElement(Atom atom, IndirectObject host) : this()
        {
            // Assign rejects anything that is not a dictionary atom.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public HalftoneElement(IndirectObject obj) : this()
        {
            // Throws when the indirect object cannot be taken as this element.
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the parameterless constructor set it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Element interface

        #region cast

        /// <summary>
        /// Assigns an atom and host object to the element.
        /// </summary>
        /// <param name="atom">Atom being assigned.</param>
        /// <param name="host">Object that contains the atom.</param>
        /// <returns>An indication of whether the assignment succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Accepted only when the assigned atom is a dictionary.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        #endregion cast

        #region clone

        /// <summary>
        /// Returns a clone of this element.
        /// </summary>
        /// <returns>Cloned object.</returns>
        /// <remarks>
        /// Returns an element of the same type whose atom has been cloned but not whose host object has been copied.
        /// </remarks>
        public override object Clone()
        {
            return Element.Clone<HalftoneElement>(this, Indirect);
        }

        #endregion

        #endregion

        #region data

        /// <summary>
        /// Returns the element entries in the collection <paramref name="entries"/> whose names must be present as required entries.
        /// </summary>
        /// <param name="entries">Collection to populate with required entry names.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1513009504), // HalftoneType
            });
        }

        /// <summary>
        /// Gets the PDF version in which the specified dictionary entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>The version in which this entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Base-class versions take priority; only Unknown falls through to the local entries.
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512978064))
            {// Type
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513009504))
            {// HalftoneType
                version = PDFVersion.PDF10;
            }
            return version;
        }

        #endregion

        #region validation

        /// <summary>
        /// Checks document integrity.
        /// </summary>
        /// <param name="validation">Container for validation data.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                #region entry
                if (!validation.Start(this)) return;
                #endregion
                #region base
                base.Validate(validation);
                ValidationContext = validation;
                #endregion
                #region Type
                validation.Start(am.bkj(1512978064));// Type
                string eType = EntryType;
                // Absent Type is allowed; only a present but different name is reported.
                if (eType != am.bkj(1513008755) && eType != null) validation.ReportIncorrectEntryValue(eType);
                #endregion
                #region HalftoneType
                validation.Start(am.bkj(1513009504));// HalftoneType
                // HalftoneType is required; only its presence is checked here, not its value.
                if (EntryHalftoneType == null) validation.ReportMissingRequiredEntry();
                #endregion
            }
            catch (Exception e)
            {
                // Exceptions are recorded against this element rather than aborting validation.
                validation.ReportException(this, e);
            }
            finally
            {
                #region cleanup
                // Cleared before Finish so no stale context remains.
                ValidationContext = null;
                validation.Finish(this);
                #endregion
            }
        }

        #endregion

        #region entries
        /// <summary>
        /// Gets or sets the 'Type' entry.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// Gets or sets the 'HalftoneType' entry.
        /// </summary>
        public int? EntryHalftoneType
        {
            get { return GetNum(am.bkj(1513009504)); }
            set { SetNum(am.bkj(1513009504), value); }
        }
        #endregion

        /// <summary>
        /// No cached entry wrappers exist here, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
