using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Member = WebAlvetor.ABCpdf11.Atoms.DictAtom.Member;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media command.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaCommandElement : Element
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaCommandElement.
        /// </summary>
        public RichMediaCommandElement()
        {
        }

        /// <summary>
        /// Constructs an RichMediaCommandElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaCommandElement(Atom atom, IndirectObject host) : this()
        {
			// Assign is overridden below to accept only dictionary atoms, so any other atom makes
			// this constructor throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaCommandElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaCommandElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaCommandElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;

			Create(relation.Host);
        }
        #endregion

        #region Operations

        /// <summary>
        /// Assigns a specified atom and its host indirect object to this element.
        /// </summary>
        /// <remarks>
        /// Overrides Element.Assign.
        /// </remarks>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The host indirect object.</param>
        /// <returns>
        /// <c>true</c> if the atom was valid for this kind of element; otherwise <c>false</c>.
        /// </returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so Atom is set before the type test. Non-dictionary
			// atoms are rejected even when the base assignment succeeds.
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

        /// <summary>
        /// Creates a new instance of the Element as a clone of the current instance.
        /// </summary>
        /// <returns>A new Element as a clone of this instance.</returns>
        public override object Clone()
        {
            return Clone<RichMediaCommandElement>(this, Indirect);
        }

        #endregion

        #region Publics

        // required entry

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Only C is required. Type and A are optional, and Validate treats them the same way.
			entries.AddRange(new string[]
			{
				EntryCKey,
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
			case EntryTypeKey:
				return PDFVersion.PDF17Extension3;
			case EntryCKey:
				return PDFVersion.PDF17Extension3;
			case EntryAKey:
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
                    validation.Start(EntryTypeKey);

					var entry_value = EntryType;

 					const string entry_value_RichMediaCommand = "RichMediaCommand";
					// Type is optional, so null passes. Any other value except RichMediaCommand is
					// reported.
					if (entry_value != entry_value_RichMediaCommand && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryCKey);

					var entry_value = EntryC;

					// C is required, but its text is not checked against any list of commands.
					if (entry_value == null) validation.ReportMissingRequiredEntry();
                }
                {
                    validation.Start(EntryAKey);

					var entry_value = EntryA;
					// The arguments are not validated in depth. They are only marked as seen,
					// using their reference, so that the validator accounts for the object. An
					// argument without a Ref passes a null reference to Seen.
					if (ValidationContext != null && entry_value != null) ValidationContext.Seen(entry_value.Ref);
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

        #region Type
        /// <summary>
        /// Gets and sets the type dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The type of Rich Media command represented by the dictionary. Shall be RichMediaCommand for a rich media command dictionary.
        /// </remarks>
		public string EntryType {get=>GetName(EntryTypeKey); set=>SetName(EntryTypeKey, value);}
        #endregion

		#region C
		/// <summary>
		/// Gets and sets the c dictionary entry.
		/// </summary>
		/// <remarks>
        ///     Required. The rich media command (see above) to be invoked.
		/// </remarks>
		public string EntryC {get=>GetString(EntryCKey); set=>SetString(EntryCKey, value);}
		#endregion

        #region A

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryA;

        /// <summary>
        /// Gets and sets the a dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. An array of the arguments associated with the rich media command, if any. Each argument must be a PDF string object.
        /// </remarks>
        public Element EntryA
        {
            // The arguments are read as a generic Element because their form is not constrained
            // here.
            get => mEntryA ??= GetElement<Element>(EntryAKey, false, null);
			set => mEntryA = SetElement<Element>(EntryAKey, false, null, value);
        }
        #endregion

        #endregion

        public override void ClearCache()
        {
			base.ClearCache();

			// Only A is cached. Type and C are read from the dictionary on every access.
			mEntryA = null;
		}
    }
}
