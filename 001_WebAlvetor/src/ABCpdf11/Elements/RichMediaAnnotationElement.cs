using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Section = WebAlvetor.ABCpdf11.Atoms.DictAtom.Section;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media annotation.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaAnnotationElement : AnnotationElement
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaAnnotationElement.
        /// </summary>
        public RichMediaAnnotationElement()
        {
            // Annotations created with the parameterless constructor default to indirect objects.
            // The relation constructor can still override this with an explicit Indirect or Direct
            // option.
            Indirect = true;
        }

        /// <summary>
        /// Constructs an RichMediaAnnotationElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaAnnotationElement(Atom atom, IndirectObject host) : this()
        {
			// Assign rejects atoms this element cannot wrap. Throwing here stops a
			// half-initialised element from escaping the constructor.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaAnnotationElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaAnnotationElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the indirect flag as the parameterless constructor set it. Only the
            // explicit options change it before Create runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;

			// Create uses the relation's host, so the relation must not be null. The indirect flag
			// must be settled before this call, because Create depends on it.
			Create(relation.Host);
        }
        #endregion

        #region Operations

        /// <summary>
        /// Creates a new instance of the Element as a clone of the current instance.
        /// </summary>
        /// <returns>A new Element as a clone of this instance.</returns>
        public override object Clone()
        {
            return Clone<RichMediaAnnotationElement>(this, Indirect);
        }

        #endregion

        #region Publics

        // required entry

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first and Subtype and the content key are appended after them.
			// Duplicates are not filtered.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				Section.Subtype,
				EntryRichMediaContentKey,
			});
		}

		// declared version

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins. The switch below only covers keys the base
			// class reports as None.
			var base_version = base.GetEntryVersion(entry);

			if (base_version != PDFVersion.None)
            {
				return base_version;
            }

			switch (entry)
			{
			case Section.Subtype:
				return PDFVersion.PDF17Extension3;
			case EntryRichMediaSettingsKey:
				return PDFVersion.PDF17Extension3;
			case EntryRichMediaContentKey:
				return PDFVersion.PDF17Extension3;
			}

			return PDFVersion.None;
		}

		// validation

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the try block is left early, but the finally block
				// still calls Finish.
				if (!validation.Start(this))
                {
					return;
                }

				base.Validate(validation);

				// ValidationContext is set only for the entry checks. The finally block clears it,
				// so it never outlives this call, even when an exception is thrown.
				ValidationContext = validation;

                {
                    validation.Start(Section.Subtype);

					var entry_value = EntrySubtype;

					// A missing Subtype is reported as missing and is not also reported as an
					// incorrect value, because the check below skips null.
					if (entry_value == null) validation.ReportMissingRequiredEntry();

 					const string entry_value_RichMedia = "RichMedia";
					if (entry_value != entry_value_RichMedia && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryRichMediaSettingsKey);

					var entry_value = EntryRichMediaSettings;
					// The settings element validates itself. This recurses into the child with the
					// same validation object.
					if (entry_value != null) entry_value.Validate(validation);
                }
                {
                    validation.Start(EntryRichMediaContentKey);

					var entry_value = EntryRichMediaContent;

					// The content entry is required. When it is present, its nested dictionary is
					// validated recursively.
					if (entry_value == null) validation.ReportMissingRequiredEntry();
					if (entry_value != null) entry_value.Validate(validation);
                }
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;

				validation.Finish(this);
			}
		}
        #endregion

        // properties
        #region Entries

        #region RichMediaSettings

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaSettingsElement mEntryRichMediaSettings;

        /// <summary>
        /// Gets and sets the rich media activation dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Rich media activation dictionary; see "Table 268 - Entries of the rich media activation dictionary" for more information.
        /// </remarks>
		public RichMediaSettingsElement EntryRichMediaSettings
        {
            // The wrapper is cached on first read, and the setter replaces the cache. ClearCache
            // must reset this field, otherwise a stale wrapper survives changes to the atom.
            get => mEntryRichMediaSettings ??= GetElement<RichMediaSettingsElement>(EntryRichMediaSettingsKey, false, null);
			set => mEntryRichMediaSettings = SetElement<RichMediaSettingsElement>(EntryRichMediaSettingsKey, false, null, value);
		}
        #endregion

        #region RichMediaContent

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaContentElement mEntryRichMediaContent;

        /// <summary>
        /// Gets and sets the rich media content dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Required. Rich media content dictionary; see "Table 270 - Entries of the rich media content dictionary" for more information.
        /// </remarks>
        public RichMediaContentElement EntryRichMediaContent
        {
            get => mEntryRichMediaContent ??= GetElement<RichMediaContentElement>(EntryRichMediaContentKey, false, null);
            set => mEntryRichMediaContent = SetElement<RichMediaContentElement>(EntryRichMediaContentKey, false, null, value);
		}
        #endregion

        #endregion

        public override void ClearCache()
        {
			base.ClearCache();

			// Every cached entry wrapper must be dropped here so that the next read rebuilds it
			// from the underlying dictionary.
			mEntryRichMediaSettings = null;
			mEntryRichMediaContent = null;
		}
    }
}
