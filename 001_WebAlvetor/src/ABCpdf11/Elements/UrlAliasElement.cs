namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// PDF Url alias.
    /// </summary>
    public class UrlAliasElement : Element
    {
        #region Object Model

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public UrlAliasElement() : base() { }

        /// <summary>
        /// Instantiates the object from an atom (primarily used for internal purposes).
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
        public UrlAliasElement(Atom atom, IndirectObject host) : this()
        {
            // Binding fails unless the atom resolves to a dictionary, because Assign below also
            // requires a DictAtom.
            if (!this.Assign(atom, host)) { throw new ArgumentException(StringTable.Get(1512992882)); }
        }

        /// <summary>
        /// Instantiates the object from an indirect dictionary in a given document.
        /// </summary>
        /// <param name="obj">indirect dictionary object</param>
        public UrlAliasElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(StringTable.Get(1512992830)); }
        }

        /// <summary>
        /// Instantiates the object in a given document.
        /// </summary>
        /// <param name="relation">object with host document information</param>
        public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default the Indirect flag is left as the base class set it.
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
            // Binding only succeeds when the underlying atom is a dictionary. An array or scalar
            // is rejected even if base binding succeeds.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Creates an unbound copy of the object.
        /// </summary>
        /// <returns>clone</returns>
        public override object Clone()
        {
            // The clone is unbound and keeps the current Indirect setting.
            return Element.Clone<UrlAliasElement>(this, this.Indirect);
        }

        #endregion

        #region Entries

        internal override void GetRequiredEntries(List<string> entries)
		{
			// The base list is filled first, and only one entry of this type is required.
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				StringTable.Get(1512994349),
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
            // A version known to the base mapping wins over this type's table.
            if (rc != PDFVersion.None) return rc;

            if (entry == StringTable.Get(1512994349)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512994742)) return PDFVersion.PDF10;

            // None here means the entry is unknown to this type and to its base.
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
                // On false the method returns early, but the finally block still calls Finish so
                // Start and Finish stay paired.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(StringTable.Get(1512994349));
                // Only presence is checked here, not the content of the string.
                if (this.EntryU == null) validation.ReportMissingRequiredEntry();
                validation.Start(StringTable.Get(1512994742));
                // Reading the property fills the mEntryC cache. The code below relies on that
                // cache being non-null whenever aliases is non-null.
                ArrayElement<Element> aliases = this.EntryC;
                if(aliases != null)
                {
                    int count = aliases.Count;
                    try
                    {
                        // Each item shares this validation context only for the duration of the
                        // loop. The finally block clears it even if an item throws.
                        this.mEntryC.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            Element item = aliases[i];
                            // Null slots are skipped rather than reported.
                            if(item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // The context is cleared so the cached array does not keep a reference to
                        // a finished validation.
                        this.mEntryC.ValidationContext = null;
                    }
                }
            }
            catch(Exception ex)
            {
                // The exception is recorded against this element, and validation of the caller
                // continues.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// The Unicode name of the URL to be aliased.
        /// </summary>
        public string EntryU {
            get { return this.GetString(StringTable.Get(1512994349)); }
            set { this.SetString(StringTable.Get(1512994349), value); }
        }

        /// <summary>
        /// An array of two strings indicating the regular expression and corresponding replacement string that map an alias URL to an actual URL. 
		/// The first element contains the search pattern expressed as a regular expression. 
		/// The second element contains the replacement pattern of an alias URL mapping to an absolute URL.
        /// </summary>
        public ArrayElement<Element> EntryC {
            // The array is created once and cached. ClearCache drops it so the next read
            // re-fetches from the atom.
            get { if(this.mEntryC == null) this.mEntryC = this.GetArrayElement<Element>(StringTable.Get(1512994742), false, false, false, ElementFactories.AutodetectFactory); return this.mEntryC; }
            // The setter replaces the cache with the array actually stored, so a following get
            // returns that instance.
            set { this.mEntryC = this.SetArrayElement<Element>(StringTable.Get(1512994742), false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion

        #region Cache

        /// <summary>
        /// An array of two strings indicating the regular expression and corresponding replacement string that map an alias URL to an actual URL. 
		/// The first element contains the search pattern expressed as a regular expression. 
		/// The second element contains the replacement pattern of an alias URL mapping to an absolute URL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryC;

        /// <summary>
        /// Clears internal cache objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cache must be cleared together with the base cache, or the getter would return a
            // stale array.
            this.mEntryC = null;
        }
        #endregion
    }
}
