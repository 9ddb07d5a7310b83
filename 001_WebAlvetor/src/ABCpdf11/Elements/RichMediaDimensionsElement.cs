using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Member = WebAlvetor.ABCpdf11.Atoms.DictAtom.Member;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media dimensions dictionary.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaDimensionsElement : Element
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaDimensionsElement.
        /// </summary>
        public RichMediaDimensionsElement()
        {
        }

        /// <summary>
        /// Constructs an RichMediaDimensionsElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaDimensionsElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaDimensionsElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaDimensionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaDimensionsElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Clone<RichMediaDimensionsElement>(this, Indirect);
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

			// All three zoom entries share one version, and none of them is required.
			switch (entry)
			{
			case EntryDefaultKey:
				return PDFVersion.PDF17Extension3;
			case EntryMaxKey:
				return PDFVersion.PDF17Extension3;
			case EntryMinKey:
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
                    validation.Start(EntryDefaultKey);

					// The values are read but not range-checked. Neither Min being at most Max nor
					// Default lying between them is enforced. Reading a value can still raise an
					// exception, which the catch block reports.
					var entry_value = EntryDefault;
                }
                {
                    validation.Start(EntryMaxKey);

					var entry_value = EntryMax;
                }
                {
                    validation.Start(EntryMinKey);

					var entry_value = EntryMin;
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

        #region Default
        /// <summary>
        /// Gets and sets the default dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The default value of the user zoom factor of the embedded artwork, in units where 1.0 is 100 percent.
        /// 
        ///     If this key is not present, the viewer shall calculate a default value based on the size of the display area into which the artwork is scaled.
        /// </remarks>
        public double? EntryDefault {get=>GetReal(EntryDefaultKey); set=>SetReal(EntryDefaultKey, value);}
        #endregion

        #region Max
        /// <summary>
        /// Gets and sets the max dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The maximum value of the user zoom factor of the embedded artwork, in units where 1.0 is 100 percent.
        /// 
        ///     If this key is not present, a viewer may implement its own default.
        /// </remarks>
        public double? EntryMax {get=>GetReal(EntryMaxKey); set=>SetReal(EntryMaxKey, value);}
        #endregion

        #region Min
        /// <summary>
        /// Gets and sets the min dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The minimum value of the user zoom factor of the embedded artwork, in units where 1.0 is 100 percent.
        /// 
        ///     If this key is not present, a viewer may implement its own default.
        /// </remarks>
        public double? EntryMin {get=>GetReal(EntryMinKey); set=>SetReal(EntryMinKey, value);}
        #endregion

        #endregion

        /// <summary>
        /// The zoom values are not cached, so there is nothing local to reset.
        /// </summary>
        public override void ClearCache()
        {
			base.ClearCache();
		}
    }
}
