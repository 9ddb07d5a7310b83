namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents an icon fit dictionary.
    /// </summary>
    /// <remarks>
    /// PDF 1.3
    /// </remarks>
    public class IconFitElement : Element
    {
        #region construction

        /// <summary>
        /// Constructs an instance where <see cref="Indirect"/> is false.
        /// </summary>
        public IconFitElement()
        {
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
		public IconFitElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom cannot be assigned to the host.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public IconFitElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Created in the same document as relation.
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
            return Element.Clone<IconFitElement>(this, Indirect);
        }

        #endregion

        #endregion

        #region data

        /// <summary>
        /// Gets the PDF version in which the specified dictionary entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>The version in which this entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Base-class versions take priority over the local entries.
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1513008706))
            {// SW
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512988249))
            {// S
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512987307))
            {// A
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513008731))
            {// FB
                // FB is the only entry here dated after PDF 1.0.
                version = PDFVersion.PDF15;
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
                #region SW
                validation.Start(am.bkj(1513008706));// SW
                string eSW = EntrySW;
                // SW may be absent or one of four names; any other name is reported.
                if (eSW != am.bkj(1512987307) && eSW != am.bkj(1512982751) && eSW != am.bkj(1512988249) && eSW != am.bkj(1512993842) && eSW != null) validation.ReportIncorrectEntryValue(eSW);
                #endregion
                #region S
                validation.Start(am.bkj(1512988249));// S
                string eS = EntryS;
                // S may be absent or one of two names.
                if (eS != am.bkj(1512987307) && eS != am.bkj(1512964928) && eS != null) validation.ReportIncorrectEntryValue(eS);
                #endregion
                #region A
                validation.Start(am.bkj(1512987307));// A
                IList<double> eA = EntryA;
                if (eA != null)
                {
                    int count = eA.Count;
                    // A must hold exactly two numbers; a wrong count is reported but the items are
                    // still read.
                    if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                    try
                    {
                        // The array shares this element's context while its items are read, and is
                        // cleared in finally.
                        mEntryA.ValidationContext = ValidationContext;
                        for (int a = 0; a < count; ++a)
                        {
                            var entry = eA[a];
                        }
                    }
                    finally
                    {
                        mEntryA.ValidationContext = null;
                    }
                }
                #endregion
                #region FB
                validation.Start(am.bkj(1513008731));// FB
                // FB is only read; a failing read is caught and reported below.
                var eFB = EntryFB;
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
                ValidationContext = null;
                validation.Finish(this);
                #endregion
            }
        }

        #endregion

        #region entries

        /// <summary>
        /// Gets or sets the 'SW' entry.
        /// </summary>
        public string EntrySW
        {
            get { return GetName(am.bkj(1513008706)); }
            set { SetName(am.bkj(1513008706), value); }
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
        protected AtomicArrayElement<double> mEntryA;
        /// <summary>
        /// Gets or sets the 'A' entry.
        /// </summary>
        public IList<double> EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    mEntryA = GetAtomicArrayElement<double>(am.bkj(1512987307), false, AtomicTypes.Numbers);
                }
                return mEntryA;
            }
            set
            {
                // The current cached wrapper is passed in so the setter can reuse or replace it.
                mEntryA = SetAtomicArrayElement<double>(am.bkj(1512987307), AtomicTypes.Numbers, mEntryA, value);
            }
        }

        /// <summary>
        /// Gets or sets the 'FB' entry.
        /// </summary>
        public bool? EntryFB
        {
            get { return GetBool(am.bkj(1513008731)); }
            set { SetBool(am.bkj(1513008731), value); }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();

            // Drops the cached A wrapper so the next read rebuilds it from the dictionary.
            mEntryA = null;
        }
    }
}
