namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// PDF user properties attributes.
    /// </summary>
    public class UserPropertiesAttributesElement : AttributesElement
    {
        #region Object Model

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public UserPropertiesAttributesElement() : base() { }

        /// <summary>
        /// Instantiates the object from an atom (primarily used for internal purposes).
        /// </summary>
		/// <param name="atom">interal atom</param>
        /// <param name="host">host document</param>
        public UserPropertiesAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // The constructor throws when the atom cannot be bound, rather than returning an
            // unbound object.
            if (!this.Assign(atom, host)) { throw new ArgumentException(StringTable.Get(1512992882)); }
        }

        /// <summary>
        /// Instantiates the object from an indirect dictionary in a given document.
        /// </summary>
        /// <param name="obj">indirect dictionary object</param>
        public UserPropertiesAttributesElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(StringTable.Get(1512992830)); }
        }

        /// <summary>
        /// Instantiates the object in a given document.
        /// </summary>
        /// <param name="relation">object with host document information</param>
        public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit option changes Indirect. Default keeps the base value.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Creates an unbound copy of the object.
        /// </summary>
        /// <returns>clone</returns>
        public override object Clone()
        {
            // The clone is unbound and keeps the Indirect setting.
            return Element.Clone<UserPropertiesAttributesElement>(this, this.Indirect);
        }

        #endregion

        #region Entries

        internal override void GetRequiredEntries(List<string> entries)
		{
			// The owner entry and the property array entry are required in addition to the base
			// entries.
			base.GetRequiredEntries(entries);

			entries.AddRange(new[] {
				StringTable.Get(1512994265),
				StringTable.Get(1512964928),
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
            // A version from the base mapping takes precedence.
            if (rc != PDFVersion.None) return rc;

            if (entry == StringTable.Get(1512994265)) return PDFVersion.PDF10;
            if (entry == StringTable.Get(1512964928)) return PDFVersion.PDF10;

            // Names unknown to both levels yield None.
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
                // On false the method returns, and the finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(StringTable.Get(1512994265));
                string owner = this.EntryO;
                if (owner == null) validation.ReportMissingRequiredEntry();
                // Exactly one owner value is accepted. A null owner is excluded because it was
                // already reported as missing.
                if (owner != StringTable.Get(1513009527) && owner != null) validation.ReportIncorrectEntryValue(owner);
                validation.Start(StringTable.Get(1512964928));
                // Reading the property caches mEntryP, which the loop below dereferences.
                ArrayElement<UserPropertyElement> properties = this.EntryP;
                // A missing array is reported, and the following null check then skips the loop.
                if (properties == null) validation.ReportMissingRequiredEntry();
                if(properties != null)
                {
                    int count = properties.Count;
                    try
                    {
                        // Properties share this context only during the loop. The finally block
                        // always resets it.
                        this.mEntryP.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            UserPropertyElement property = properties[i];
                            // Null slots are skipped silently.
                            if(property != null)
                            {
                                property.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryP.ValidationContext = null;
                    }
                }
            }
            catch(Exception ex)
            {
                // The failure is reported against this element and is not propagated.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Array of user properties.
        /// </summary>
        public ArrayElement<UserPropertyElement> EntryP {
            // The array is cached after the first read until ClearCache.
            get { if(this.mEntryP == null) this.mEntryP = this.GetArrayElement<UserPropertyElement>(StringTable.Get(1512964928), false, false, false, null); return this.mEntryP; }
            set { this.mEntryP = this.SetArrayElement<UserPropertyElement>(StringTable.Get(1512964928), false, false, false, null, value); }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Array of user properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<UserPropertyElement> mEntryP;

        /// <summary>
        /// Clears internal cache objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached array is dropped along with the base cache.
            this.mEntryP = null;
        }
        #endregion
    }
}
