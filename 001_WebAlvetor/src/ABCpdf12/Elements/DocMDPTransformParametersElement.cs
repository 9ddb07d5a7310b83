using System;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Defines transform parameters specific to the DocMDP signature transform method.
    /// </summary>
    public class DocMDPTransformParametersElement : TransformParametersElement
    {
        /// <summary>
        /// Default constructor- creates unassigned element.
        /// </summary>
        public DocMDPTransformParametersElement() : base()
        {
        }

        /// <summary>
        /// New <see cref="DocMDPTransformParametersElement"/> object.
        /// </summary>
        /// <param name="atom">Atom containing data</param>
        /// <param name="host">The host or null</param>
        /// <exception cref="System.ArgumentException">Atom is not contained inside host.</exception>
        public DocMDPTransformParametersElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign returns false instead of throwing, so the constructor turns that failure into
            // an ArgumentException and never leaves a half-assigned element.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdnVBdL5s53"));
            }
        }

        /// <summary>
        /// Constructor suitable to initialize a DocMDP transform parameters dictionary and assign it to an <see cref="Objects.IndirectObject" />.
        /// </summary>
        /// <param name="obj">Host object </param>
        /// <exception cref="System.ArgumentException">Indirect markup is not suitable.</exception>
        public DocMDPTransformParametersElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            // This path has the same rule: a host that Assign refuses makes construction fail
            // rather than produce an unassigned element.
            if (!Assign(obj))
            {
                throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdNdedw/43c"));
            }
        }

        /// <summary>
        /// New <see cref="DocMDPTransformParametersElement"/> object.
        /// </summary>
        /// <param name="relation">Element of which host will be used</param>
        /// <param name="options">Creation options</param>
        public DocMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect unchanged, so only an explicit Indirect or Direct option
            // overrides the setting inherited from the base constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the same host as relation, so relation must already
            // be assigned.
            Create(relation.Host);
        }

        #region Convenience


		/// <summary>
		/// Creates a clone of this <see cref="DocMDPTransformParametersElement"/>.
		/// </summary>
		/// <returns>Clone.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Clone(this, Indirect);
		}

        #endregion

        #region Version

        /// <summary>
        /// Returns the entry version.
        /// </summary>
        /// <param name="entry">Entry.</param>
        /// <returns>Version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class take priority, and a non-zero base answer is
            // returned unchanged.
            PDFVersion v = base.GetEntryVersion(entry);
            // Zero means the base class does not know the entry, so this class's own table is
            // checked next.
            if (v != 0) return v;
            if (entry == iv("G3FVBwgFSCQSHk57")) return PDFVersion.PDF10;
            if (entry == iv("G3FVBwgFSCQSGk1Q")) return PDFVersion.PDF10;
            if (entry == iv("G3FVBwgFSCQSHk5zZw==")) return PDFVersion.PDF10;
            // For an unknown entry, v is still zero here.
            return v;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Validation state.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false this element is skipped, but the finally block still
                // runs Finish, so each Start is paired with a Finish.
                if (!validation.Start(this)) return;

                #region Uber
                base.Validate(validation);
                #endregion

                #region Recursion
                // Child checks report through ValidationContext, and the finally block clears it
                // even if a check throws.
                ValidationContext = validation;
                #endregion

				#region Type
				validation.Start(iv("G3FVBwgFSCQSHk57"));
                string e_entry_type = EntryType;
                // A missing Type entry is allowed; only a present value other than the one
                // accepted value is reported.
                if (e_entry_type != iv("G3FVBwgFSCQSHk5B") && e_entry_type != null)
                {
                    validation.ReportIncorrectEntryValue(e_entry_type);
                }
				#endregion

				#region P
				validation.Start(iv("G3FVBwgFSCQSGk1Q"));
                // An absent P uses the boundary value itself, so the null case passes both range
                // checks.
                int? e_entry_p = EntryP;
				{
					int value = 1;
					// Values below 1 are reported.
					if ((e_entry_p ?? value) < value) validation.ReportIncorrectEntryValue(e_entry_p.ToString());
				}
				{
					int value = 3;
					// Values above 3 are reported, so only 1 to 3 inclusive are accepted.
					if ((e_entry_p ?? value) > value) validation.ReportIncorrectEntryValue(e_entry_p.ToString());
				}
				#endregion

				#region V
				validation.Start(iv("G3FVBwgFSCQSHk5zZw=="));
                // A missing V is allowed; a present value must be one of the two accepted names.
                string e_entry = EntryV;
                if (e_entry != iv("G3FVBwgFSCQSHk5w") && e_entry != iv("G3FVBwgFSGP8FmE=") && e_entry != null)
                {
                    validation.ReportIncorrectEntryValue(e_entry);
                }
				#endregion
			}
			catch (System.Exception x)
            {
                // Any exception from an entry accessor becomes a validation report instead of
                // ending the whole validation run.
                validation.ReportException(this, x);
            }
            finally
            {
                // The context is cleared before Finish so that it does not stay attached to this
                // element after validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion Validation

        #region Entries

        /// <summary>
        /// P entry.
        /// </summary>
        /// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
        public int? EntryP
        {
            // A nullable int lets the getter report an absent entry as null rather than as zero.
            get { return GetNum(iv("G3FVBwgFSCQSGk1Q")); }
            set { SetNum(iv("G3FVBwgFSCQSGk1Q"), value); }
        }

        /// <summary>
        /// V entry.
        /// </summary>
        /// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
        public string EntryV
        {
            get { return GetName(iv("G3FVBwgFSCQSHk5zZw==")); }
            set { SetName(iv("G3FVBwgFSCQSHk5zZw=="), value); }
        }


        #endregion

        #region Debug

        /// <summary>
		/// Resets the element.
		/// </summary>
		public override void ClearCache()
        {
            base.ClearCache();
        }

        #endregion

    }
}
