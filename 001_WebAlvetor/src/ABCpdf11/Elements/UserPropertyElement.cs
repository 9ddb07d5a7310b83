namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// PDF user property.
    /// </summary>
    public class UserPropertyElement : Element
    {
        #region Object Model

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public UserPropertyElement() : base() { }

        /// <summary>
        /// Instantiates the object from an atom (primarily used for internal purposes).
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
        public UserPropertyElement(Atom atom, IndirectObject host) : this()
        {
            // Construction throws when the atom is not a bindable dictionary.
            if (!this.Assign(atom, host)) { throw new ArgumentException(StringTable.Get(1512992882)); }
        }

        /// <summary>
        /// Instantiates the object from an indirect dictionary in a given document.
        /// </summary>
        /// <param name="obj">indirect dictionary object</param>
        public UserPropertyElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(StringTable.Get(1512992830)); }
        }

        /// <summary>
        /// Instantiates the object in a given document.
        /// </summary>
        /// <param name="relation">object with host document information</param>
        public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the base Indirect value in place.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Assigns object to an atom.
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
		/// <returns>assign success</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Creates an unbound copy of the object.
        /// </summary>
        /// <returns>clone</returns>
        public override object Clone()
        {
            // The unbound copy keeps the Indirect setting.
            return Element.Clone<UserPropertyElement>(this, this.Indirect);
        }

        #endregion

        #region Entries

        internal override void GetRequiredEntries(List<string> entries)
		{
			// The name entry and the value entry are required on top of the base entries.
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				StringTable.Get(1512993842),
				StringTable.Get(1512991402),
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
            // The base mapping takes precedence over the table below.
            if (rc != PDFVersion.None) return rc;

            if (entry == StringTable.Get(1512993842)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512991402)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512980394)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512991810)) return PDFVersion.PDF10;

            // None means the name is unknown to both levels.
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
                // On false the method returns early, and Finish still runs in the finally block.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(StringTable.Get(1512993842));
                if (this.EntryN == null) validation.ReportMissingRequiredEntry();
                validation.Start(StringTable.Get(1512991402));
                // The value may be any element type, so it is not validated recursively here.
                Element value = this.EntryV;
                if(value == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // The value is only marked as seen, so its object counts as visited without being
                // validated. The context check guards against a cleared context.
                if((value != null) && (this.ValidationContext != null))
                {
                    this.ValidationContext.Seen(value.Ref);
                }

                validation.Start(StringTable.Get(1512980394));
                // The formatted value is read only so that read errors surface under this entry.
                _ = this.EntryF;
                validation.Start(StringTable.Get(1512991810));
                // The hidden flag is read for the same reason, to surface read errors under this
                // entry.
                _ = this.EntryH;
            }
            catch(Exception ex)
            {
                // The exception is reported and not rethrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Property name.
        /// </summary>
        public string EntryN {
            get { return this.GetString(StringTable.Get(1512993842)); }
            set { this.SetString(StringTable.Get(1512993842), value); }
        }

        /// <summary>
        /// Property value.
        /// </summary>
        public Element EntryV {
            // The value is cached on first read and created with a null factory.
            get { if(this.mEntryV == null) this.mEntryV = this.GetElement<Element>(StringTable.Get(1512991402), false, null); return this.mEntryV; }
            set { this.mEntryV = this.SetElement<Element>(StringTable.Get(1512991402), false, null, value); }
        }

        /// <summary>
        /// Formatted value of the property.
        /// </summary>
        public string EntryF {
            get { return this.GetString(StringTable.Get(1512980394)); }
            set { this.SetString(StringTable.Get(1512980394), value); }
        }

        /// <summary>
        /// Flag indicating whether the property should be hidden to the user. If true, the property value shall not be visible to the user, 
		/// but the property‐selection user interface in a conforming reader shall still be able to select the property.
        /// </summary>
        public bool? EntryH {
            get { return this.GetBool(StringTable.Get(1512991810)); }
            set { this.SetBool(StringTable.Get(1512991810), value); }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Property value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryV;

        /// <summary>
        /// Clears internal cache objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing the cache forces the next read of the value to come from the atom.
            this.mEntryV = null;
        }
        #endregion
    }
}
