namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// PDF URI action.
    /// </summary>
    public class UriActionElement : ActionElement
    {
        #region Object Model

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public UriActionElement() : base() { }

        /// <summary>
        /// Instantiates the object from an atom (primarily used for internal purposes).
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
        public UriActionElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the atom cannot be bound, so the constructor throws
            // instead of handing back an unbound wrapper.
            if (!this.Assign(atom, host)) { throw new ArgumentException(StringTable.Get(1512992882)); }
        }

        /// <summary>
        /// Instantiates the object from an indirect dictionary in a given document.
        /// </summary>
        /// <param name="obj">indirect dictionary object</param>
        public UriActionElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(StringTable.Get(1512992830)); }
        }

        /// <summary>
        /// Instantiates the object in a given document.
        /// </summary>
        /// <param name="relation">object with host document information</param>
        public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default leaves Indirect as the base constructor set it. Only an
            // explicit Indirect or Direct option overrides it.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // relation must be non-null, because the new object is created in relation's host
            // document.
            this.Create(relation.Host);
        }

        /// <summary>
        /// Creates an unbound copy of the object.
        /// </summary>
        /// <returns>clone</returns>
        public override object Clone()
        {
            // The clone keeps this object's current Indirect setting.
            return Element.Clone<UriActionElement>(this, this.Indirect);
        }

        #endregion

        #region Entries

        internal override void GetRequiredEntries(List<string> entries)
		{
			// Base required entries come first, and this type's two required entries are appended
			// after them.
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				StringTable.Get(1512988249),
				StringTable.Get(1512993118),
			});
		}

		/// <summary>
        /// Use this to override mapping from entry names to required version of PDF.
        /// </summary>
        /// <param name="entry">entry name</param>
        /// <returns>version</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion rc = base.GetEntryVersion(entry);
            // The base mapping takes precedence. Only entries the base does not know fall through
            // to this type's own table.
            if (rc != PDFVersion.None) return rc;

            if (entry == StringTable.Get(1512988249)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512993118)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1513017111)) return PDFVersion.PDF10;

            // Reaching here means the entry is unknown to both the base and this type, so rc is
            // None.
            return rc;
        }

        /// <summary>
        /// Validation.
        /// </summary>
        /// <param name="validation">validation context</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false for an element that is already validated or recursive. The
                // finally block still calls Finish, which keeps the validation stack balanced.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // This is set after base validation, and the finally block clears it, so it never
                // outlives this call.
                this.ValidationContext = validation;

                validation.Start(StringTable.Get(1512988249));
                string subtype = this.EntryS;
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // A null subtype has already been reported as missing, so it is excluded here to
                // avoid reporting it twice.
                if (subtype != StringTable.Get(1512993118) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
                validation.Start(StringTable.Get(1512993118));
                if (this.EntryURI == null) validation.ReportMissingRequiredEntry();
                validation.Start(StringTable.Get(1513017111));
                // The value is read only so that any read error is raised under the current entry
                // name and reported by the catch block.
                _ = this.EntryIsMap;
            }
            catch(Exception ex)
            {
                // Exceptions are reported rather than rethrown, so one malformed element does not
                // stop validation of the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// The URI to be resolved, encoded in 7-bit ASCII.
        /// </summary>
        public string EntryURI {
            get { return this.GetString(StringTable.Get(1512993118)); }
            set { this.SetString(StringTable.Get(1512993118), value); }
        }

        /// <summary>
        /// A flag specifying whether to track the mouse position when the URI is resolved (PDF 1.2). 
		/// Default value: false. See 8.6.4.8, "URI Actions"
        /// </summary>
        public bool? EntryIsMap {
            get { return this.GetBool(StringTable.Get(1513017111)); }
            set { this.SetBool(StringTable.Get(1513017111), value); }
        }

        #endregion

        #region Cache
        /// <summary>
        /// Clears internal cache objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
