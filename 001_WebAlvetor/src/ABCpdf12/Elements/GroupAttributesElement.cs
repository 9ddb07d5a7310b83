namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents a Group Attributes dictionary.
    /// </summary>
    /// <remarks>
    /// PDF 1.4
    /// </remarks>
    public class GroupAttributesElement : Element
    {
        #region construction

        /// <summary>
        /// Constructs an instance where <see cref="Indirect"/> is false.
        /// </summary>
        public GroupAttributesElement()
        {
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
        public GroupAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Assign rejects anything that is not a dictionary atom, so a wrong-kind atom fails
            // here rather than on first entry access.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public GroupAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default sets neither branch, leaving Indirect at the value the parameterless
            // constructor gave it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create must follow the Indirect choice, because that flag decides how the new atom
            // is attached to the relation's host.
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
            // Base assignment runs first; the element is accepted only when the resulting atom is
            // a dictionary.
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
            // Only the atom is cloned; the clone keeps this element's Indirect setting.
            return Element.Clone<GroupAttributesElement>(this, Indirect);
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
            // Base required entries come first so a subclass list only extends them.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512988249), // S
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
            // A version known to the base class wins; the entries below are checked only when the
            // base reports Unknown.
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512978064))
            {// Type
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512988249))
            {// S
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512966154))
            {// CS
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512993850))
            {// I
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512981740))
            {// K
                version = PDFVersion.PDF10;
            }
            // Names not matched here stay Unknown.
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
                // A false Start means this element is not to be checked this time, and the finally
                // block still calls Finish.
                if (!validation.Start(this)) return;
                #endregion
                #region base
                base.Validate(validation);
                // Set after base validation, so the base class sees no context of this element;
                // cleared in finally.
                ValidationContext = validation;
                #endregion
                #region Type
                validation.Start(am.bkj(1512978064));// Type
                string eType = EntryType;
                // Absent Type is allowed; only a present but different name is reported.
                if (eType != am.bkj(1513012268) && eType != null) validation.ReportIncorrectEntryValue(eType);
                #endregion
                #region S
                validation.Start(am.bkj(1512988249));// S
                string eS = EntryS;
                // S is required, so absence is reported before its value is compared.
                if (eS == null) validation.ReportMissingRequiredEntry();
                else if (eS != am.bkj(1513009223) && eS != null) validation.ReportIncorrectEntryValue(eS);
                #endregion
                #region CS
                validation.Start(am.bkj(1512966154));// CS
                var eCS = EntryCS;
                // CS is optional; it is validated only when present.
                if (eCS != null) eCS.Validate(validation);
                #endregion
                #region I
                validation.Start(am.bkj(1512993850));// I
                var eI = EntryI;
                #endregion
                #region K
                validation.Start(am.bkj(1512981740));// K
                var eK = EntryK;
                #endregion
            }
            catch (Exception e)
            {
                // Any exception is recorded against this element instead of stopping validation of
                // the rest of the document.
                validation.ReportException(this, e);
            }
            finally
            {
                #region cleanup
                // Clearing the context before Finish keeps a stale context from leaking into later
                // validation.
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
        /// Gets or sets the 'S' entry.
        /// </summary>
        public string EntryS
        {
            get { return GetName(am.bkj(1512988249)); }
            set { SetName(am.bkj(1512988249), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryCS;
        /// <summary>
        /// Gets or sets the 'CS' entry.
        /// </summary>
        public ColorSpaceElement EntryCS
        {
            get
            {
                if (mEntryCS == null)
                {
                    // The colour space wrapper is cached; ClearCache must drop it after the
                    // underlying dictionary changes.
                    mEntryCS = GetElement<ColorSpaceElement>(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryCS;
            }
            set
            {
                // The cache is replaced with whatever SetElement returns, so it matches the stored
                // entry.
                mEntryCS = SetElement<ColorSpaceElement>(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory, value);
            }
        }

        /// <summary>
        /// Gets or sets the 'I' entry.
        /// </summary>
        public bool? EntryI
        {
            get { return GetBool(am.bkj(1512993850)); }
            set { SetBool(am.bkj(1512993850), value); }
        }

        /// <summary>
        /// Gets or sets the 'K' entry.
        /// </summary>
        public bool? EntryK
        {
            get { return GetBool(am.bkj(1512981740)); }
            set { SetBool(am.bkj(1512981740), value); }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();

            // Without this reset the getter would keep returning a wrapper for a replaced or
            // removed CS entry.
            mEntryCS = null;
        }
    }
}
