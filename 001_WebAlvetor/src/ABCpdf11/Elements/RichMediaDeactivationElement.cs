using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Member = WebAlvetor.ABCpdf11.Atoms.DictAtom.Member;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media deactivation dictionary.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaDeactivationElement : Element
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaDeactivationElement.
        /// </summary>
        public RichMediaDeactivationElement()
        {
        }

        /// <summary>
        /// Constructs an RichMediaDeactivationElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaDeactivationElement(Atom atom, IndirectObject host) : this()
        {
			// Unlike the annotation and configuration classes, the deactivation element is not
			// forced to be indirect by default.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaDeactivationElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaDeactivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaDeactivationElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

        /// <summary>
        /// Creates a new instance of the Element as a clone of the current instance.
        /// </summary>
        /// <returns>A new Element as a clone of this instance.</returns>
        public override object Clone()
        {
            return Clone<RichMediaDeactivationElement>(this, Indirect);
        }

        #endregion

        #region Publics

        // declared version

		public override PDFVersion GetEntryVersion(string entry)
		{
			var base_version = base.GetEntryVersion(entry);

			if (base_version != PDFVersion.None)
            {
				return base_version;
            }

			// Only Type and Condition are versioned here. Other keys fall through to None unless
			// the base class knows them.
			switch (entry)
			{
			case EntryTypeKey:
				return PDFVersion.PDF17Extension3;
			case EntryConditionKey:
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

 					const string entry_value_RichMediaDeactivation = "RichMediaDeactivation";
					if (entry_value != entry_value_RichMediaDeactivation && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryConditionKey);

					var entry_value = EntryCondition;

 					const string entry_value_XD = "XD";
 					const string entry_value_PC = "PC";
 					const string entry_value_PI = "PI";
					// Condition must be one of XD, PC or PI, compared case-sensitively. An absent
					// Condition is allowed.
					if (entry_value != entry_value_XD
					&&  entry_value != entry_value_PC
					&&  entry_value != entry_value_PI
					&&  entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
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
        ///     Optional. The type of rich media deactivation represented by the dictionary. Shall be RichMediaDeactivation for a rich media deactivation dictionary.
        /// </remarks>
        public string EntryType {get=>GetName(EntryTypeKey); set=>SetName(EntryTypeKey, value);}
        #endregion

        #region Condition
        /// <summary>
        /// Gets and sets the condition dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Trigger event that causes the rich media instance to be deactivated. 
        ///     
        ///     See Table 276 for the valid values.
        /// </remarks>
        public string EntryCondition {get=>GetName(EntryConditionKey); set=>SetName(EntryConditionKey, value);}
        #endregion

        #endregion

        /// <summary>
        /// Nothing is cached locally, because both entries are read from the dictionary on each
        /// access.
        /// </summary>
        public override void ClearCache()
        {
			base.ClearCache();
		}
    }
}
