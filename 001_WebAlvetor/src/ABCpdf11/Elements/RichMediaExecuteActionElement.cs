using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Section = WebAlvetor.ABCpdf11.Atoms.DictAtom.Section;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media execute action.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaExecuteActionElement : ActionElement
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaExecuteActionElement.
        /// </summary>
        public RichMediaExecuteActionElement()
        {
        }

        /// <summary>
        /// Constructs an RichMediaExecuteActionElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaExecuteActionElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaExecuteActionElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaExecuteActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaExecuteActionElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;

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
            return Clone<RichMediaExecuteActionElement>(this, Indirect);
        }

        #endregion

        #region Publics

        // required entry

		internal override void GetRequiredEntries(List<string> entries)
		{
			// S, TA and CMD are required. TI is optional and is only checked when it is present.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				Section.S,
				EntryTAKey,
				EntryCMDKey,
			});
		}

		// declared version

		public override PDFVersion GetEntryVersion(string entry)
		{
			var base_version = base.GetEntryVersion(entry);

			if (base_version != PDFVersion.None)
            {
				return base_version;
            }

			switch (entry)
			{
			case Section.S:
				return PDFVersion.PDF17Extension3;
			case EntryTAKey:
				return PDFVersion.PDF17Extension3;
			case EntryTIKey:
				return PDFVersion.PDF17Extension3;
			case EntryCMDKey:
				return PDFVersion.PDF17Extension3;
			}

			return PDFVersion.None;
		}

		// validation

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
                {
					return;
                }

				base.Validate(validation);

				ValidationContext = validation;

                {
                    validation.Start(Section.S);

					var entry_value = EntryS;

					// S is required and must equal RichMediaExecute. When it is missing, only the
					// missing entry is reported.
					if (entry_value == null) validation.ReportMissingRequiredEntry();

 					const string entry_value_RichMediaExecute = "RichMediaExecute";
					if (entry_value != entry_value_RichMediaExecute && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryTAKey);

					var entry_value = EntryTA;

					if (entry_value == null) validation.ReportMissingRequiredEntry();
					if (entry_value != null)
					{
						// TA must be an indirect reference. A direct dictionary without a Ref is
						// reported, and its contents are still validated.
						if (entry_value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

						entry_value.Validate(validation);
					}
                }
                {
                    validation.Start(EntryTIKey);

					var entry_value = EntryTI;
					if (entry_value != null)
					{
						// TI follows the same rule as TA: when present, it must be indirect and is
						// validated in depth.
						if (entry_value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();

						entry_value.Validate(validation);
					}
                }
                {
                    validation.Start(EntryCMDKey);

					var entry_value = EntryCMD;

					// CMD is required. It may be direct, because no Ref check is made.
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

        #region TA

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaAnnotationElement mEntryTA;

        /// <summary>
        /// Gets and sets the ta dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Required. Indirect reference to the annotation where the action is to be executed.
        ///
        ///     If there is no associated annotation on a page, the document structure should be used to retrieve thumbnail artwork or other representation of the annotation to display the annotation. If TA has a value of NULL, then TI shall be an Instance.
        /// </remarks>
        public RichMediaAnnotationElement EntryTA
        {
            // TA and TI are read and written with a flag that CMD does not use. That flag matches
            // the indirect-reference requirement enforced in Validate.
            get => mEntryTA ??= GetElement<RichMediaAnnotationElement>(EntryTAKey, true, null);
			set => mEntryTA = SetElement<RichMediaAnnotationElement>(EntryTAKey, true, null, value);
        }
        #endregion

        #region TI

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryTI;

        /// <summary>
        /// Gets and sets the ti dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Sets the active Instance of the Rich Media content, and thus determine the behavior of the tool. See Table 266 "Entry of the rich media instance dictionary".
        /// </remarks>
        public RichMediaInstanceElement EntryTI
        {
            get => mEntryTI ??= GetElement<RichMediaInstanceElement>(EntryTIKey, true, null);
			set => mEntryTI = SetElement<RichMediaInstanceElement>(EntryTIKey, true, null, value);
        }
        #endregion

        #region CMD

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaCommandElement mEntryCMD;

        /// <summary>
        /// Gets and sets the cmd dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Required. Rich media command dictionary. See Table 272 - Entries of the rich media command dictionary.
        /// </remarks>
        public RichMediaCommandElement EntryCMD
        {
            get => mEntryCMD ??= GetElement<RichMediaCommandElement>(EntryCMDKey, false, null);
            set => mEntryCMD = SetElement<RichMediaCommandElement>(EntryCMDKey, false, null, value);
        }
        #endregion

        #endregion

        public override void ClearCache()
        {
			base.ClearCache();

			// All three cached targets are cleared so that later reads follow the current
			// dictionary.
			mEntryTA = null;
			mEntryTI = null;
			mEntryCMD = null;
		}
    }
}
