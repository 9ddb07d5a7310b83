using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
	///  Implements PDF Spec "File Attachment Annotations" in figure 128
	/// </summary>
    public class FileAttachmentAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		///  Pdf Entry constructor, sets the inherited Indirect flag "true".
		/// </summary>
        public FileAttachmentAnnotationElement()
		{
			// the required FS entry must be
			// an indirect reference to a FileSpecification.
			Indirect = true;
		}

		/// <summary>
		///  Constructor taking the element Atom and it's containing Host object
		/// </summary>
		/// <param name="atom">The atom of file attachment annotation element, must inherit from DictAtom.</param>
		/// <param name="host">The IndirectObject host containing the given Atom.</param>
        public FileAttachmentAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// assign up parent
			if (!Assign(atom, host))
				throw new ArgumentException(AtomicStrings.badAtomInitialiser);
		}

        /// <summary>
        /// Constructor taking the Atom containing IndirectObject.
        /// </summary>
        /// <param name="obj">the IndirectObject wrapper for the element Atom.</param>
        public FileAttachmentAnnotationElement(IndirectObject obj) : this()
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
        public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options change the flag, so Default keeps whatever the
			// parameterless constructor set, which here is indirect.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Clone the FileAttachmentAnnotationElement to an independent duplicate copy.
        /// </summary>
        /// <returns>The cloned file attachement annotation element.</returns>
		public override System.Object Clone()
		{
			// The clone keeps the current Indirect flag, so a direct annotation clones as direct.
			return Clone(this, Indirect);
		}

		/// <summary>
		///  Adds required Entries (Subtype, FS) and chains back to base entries
		/// </summary>
		/// <param name="entries">List of required entries to collect additions.</param>
        internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first, so the list holds inherited required entries before
			// Subtype and FS.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]{ AtomicStrings.Subtype, AtomicStrings.FS});
		}

        /// <summary>
        /// Get the minimum PDF version required for the entry or the greatest of element nested entry version.
        /// </summary>
        /// <param name="entry">the required entry for the version query.</param>
        /// <returns>The minimum PDF version required for the entry or the greatest of element nested entry version. Return <see cref="PDFVersion.Legacy"/> if this method not implemented for the respecitive entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; only entries it reports as Legacy are looked
			// up here.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Legacy)
				return version;

			if (entry == AtomicStrings.Subtype) return PDFVersion.PDF10;
			if (entry == AtomicStrings.FS) return PDFVersion.PDF10;
			if (entry == AtomicStrings.Name) return PDFVersion.PDF10;
			// IT is the only entry of this annotation that needs a later version than PDF 1.0.
			if (entry == AtomicStrings.IT) return PDFVersion.PDF16;

			// Legacy means this class has no version for the entry, not that the entry is invalid.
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
				// A false Start ends validation of this element early, but the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// The context is set after base validation, so entry getters read below report
				// against this element and not the base pass.
				ValidationContext = validation;

				// check required Subtype entry
				validation.Start(AtomicStrings.Subtype);
				{
					string val = EntrySubtype;
					if (val == null)
						validation.ReportMissingRequiredEntry();
					// A present Subtype is accepted only when it equals FileAttachment; a missing
					// one is reported once, as missing rather than incorrect.
					if (val != AtomicStrings.FileAttachment && val != null)
						validation.ReportIncorrectEntryValue(val);
				}
				// check required entry FS
				validation.Start(AtomicStrings.FS);
				{
					FileSpecificationElement val = EntryFS;
					if (val == null)
						validation.ReportMissingRequiredEntry();
					if (val != null)
						val.Validate(validation);
				}

				// check optional Name entry
				validation.Start(AtomicStrings.Name);
				// Reading the entry under the started context lets the getter report a wrongly
				// typed value; the result itself is not needed.
				_ = EntryName;

				// check optional entry IT
				validation.Start(AtomicStrings.IT);
				_ = EntryIT;
			}
			catch (Exception ex)
			{
				// Any exception is reported against this element instead of escaping, so
				// validation of other elements goes on.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish so later reads outside validation do not
				// report into this run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        /// <summary>
        /// Required FileSpecification entry for the associated file.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryFS;
        /// <summary>
        /// Required FileSpecification entry for the associated file.
        /// </summary>
		public FileSpecificationElement EntryFS
		{
            get
            {
                // The element is built once and cached; ClearCache must reset the field when the
                // dictionary changes underneath.
                if (mEntryFS == null)
                    mEntryFS = GetElement(AtomicStrings.FS, false, ElementFactories.FileSpecificationFactory) as FileSpecificationElement;
                return mEntryFS;
            }
            set
            {
                // The cache takes what SetElement returns, so a later get returns that element
                // without a fresh lookup.
                mEntryFS = SetElement(AtomicStrings.FS, false, ElementFactories.FileSpecificationFactory, value) as FileSpecificationElement;
            }
		}

        /// <summary>
        /// Optional entry specifying the icon to be associated. Must be one of the names: Graph, Pushpin, Paperclip or Tag.
        /// </summary>
		public string EntryName
		{
            get
            {
                return GetName(AtomicStrings.Name);
            }
            set
            {
                SetName(AtomicStrings.Name, value);
            }
        }

        /// <summary>
        /// Optional entry specifying the intent of the annotation.
        /// </summary>
		public override string EntryIT
		{
            get
            {
                return GetName(AtomicStrings.IT);
            }
            set
            {
                SetName(AtomicStrings.IT, value);
            }
        }

        /// <summary>
		///  Clear current objects found of this type in the elements element collection cache.
		///  These objects will then be rebuilt to correspond to the revised structure.
		/// </summary>
        public override void ClearCache()
		{
			base.ClearCache();
            // Only FS is cached by this class; Name and IT are read from the dictionary on every
            // access.
            mEntryFS = null;
		}
	}
}
