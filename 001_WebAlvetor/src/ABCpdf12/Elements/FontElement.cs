namespace WebAlvetor.ABCpdf12.Elements {
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// A font object defines a font for use in the PDF document.
    /// </summary>
    public class FontElement : Element {
        #region Ctors

        /// <summary>
        /// Creates a new indirect FontElement.
        /// </summary>
        public FontElement() {
            // Font objects created with this constructor default to indirect.
            Indirect = true;
        }

        /// <summary>
        /// Creates a new FontElement instance that encapsulates
        /// the PDF font dictionary object specified by the indirect atom.
        /// </summary>
        /// <param name="atom">The indirect atom containing the hidden font dictionary object.</param>
        /// <param name="host">The indirect object that contains the specified atom.</param>
        public FontElement(Atom atom, IndirectObject host) : this() {
            // Throws when the atom does not resolve to a dictionary, because Assign checks for a
            // dictionary atom.
            if (!Assign(atom, host))
                throw new System.ArgumentException(Atom.GetFromTable(1512992882));
        }

        /// <summary>
        /// Creates a new FontElement instance that encapsulates
        /// the PDF font dictionary object specified by the indirect object.
        /// </summary>
        /// <param name="obj">The indirect IndirectObject containing the font dictionary.</param>
        public FontElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new System.ArgumentException(Atom.GetFromTable(1512992830));
        }

        /// <summary>
        /// Creates a new FontElement instance.
        /// </summary>
        /// <param name="relation">The element that determines the indirect status of instance (unless overridden).</param>
        /// <param name="options">Optional. A value that specifies the indirect status of the object.</param>
        public FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create runs after the Direct or Indirect option has been applied, so the chosen
            // status takes effect.
            Create(relation.Host);
        }
        #endregion

        #region Assign

        override public bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion

        #region Clone

        override public object Clone() {
            return Clone<FontElement>(this, Indirect);
        }
        #endregion

        #region Standard Interface

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only Type is required at this level; all other font keys come from the base list.
            entries.AddRange(new string[] { Atom.GetFromTable(1512978064) });
        }

        override public PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.NONE) return version;
            // Only Type gets a version here; any other unknown entry stays NONE.
            if (entry == Atom.GetFromTable(1512978064)) version = PDFVersion.PDF10;
            return version;

        }

        /// <summary>
        /// Only the Type entry is checked; a missing value and a wrong value are reported
        /// separately, never both.
        /// </summary>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(Atom.GetFromTable(1512978064));
                string type = EntryType;
                if (type == null) validation.ReportMissingRequiredEntry();
                if (type != Atom.GetFromTable(1512967825) && type != null) validation.ReportIncorrectEntryValue(type);
            } catch (System.Exception exp) {
                validation.ReportException(this, exp);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Entries

        public string EntryType {
            get { return GetName(Atom.GetFromTable(1512978064)); }
            set { SetName(Atom.GetFromTable(1512978064), value); }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// There are no cached entry wrappers in this class, so only the base cache is cleared.
        /// </summary>
        override public void ClearCache() {
            base.ClearCache();
        }
        #endregion
    }

}
