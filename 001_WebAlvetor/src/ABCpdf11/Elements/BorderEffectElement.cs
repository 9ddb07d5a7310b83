using System;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Border effect dictionary
    /// </summary>
    public class BorderEffectElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BorderEffectElement class.
        /// </summary>
        /// <remarks>
        /// Set the Atom, Host and Indirect properties in order to use this object.
        /// </remarks>
        public BorderEffectElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BorderEffectElement class for a causal 
        /// Atom in the data structure.
        /// </summary>
        /// <param name="atom">Atom from which to create new object.</param>
        /// <param name="host">An IndirectObject that hosts Atom.</param>
        public BorderEffectElement(Atom atom, IndirectObject host) : this()
        {
            // Assign rejects any atom that is not a dictionary, so a wrong-kind atom fails
            // construction here rather than failing later on entry access.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BorderEffectElement class for an IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject from which to create new object.</param>
        public BorderEffectElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BorderEffectElement class for an existing 
        /// element.
        /// </summary>
        /// <param name="relation">Element from which to create new object.</param>
        /// <param name="options">Applied creation options.</param>
        public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default leaves
            // Indirect as it already stands.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            // The new dictionary is created in the same host as the related element, so both
            // belong to one document.
            Create(relation.Host);
        }

        #endregion

		#region Methods

		/// <summary>
		/// Set this Element from an Atom and host IndirectObject.
		/// </summary>
		/// <param name="atom">Atom from which to assign the object.</param>
		/// <param name="host">An IndirectObject that hosts Atom.</param>
		/// <returns>True if Element created successfully.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
        {
            // Establish a container class (dictionary, stream etc) for us to build onto
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        /// <summary>
        /// Create a duplicate object. The new Element will contain either new Atoms or 
        /// a reference to original Atoms as is appropriate. Direct objects are cloned, 
        /// but indirect objects are referenced.
        /// </summary>
        public override object Clone()
        {
            // The current Indirect flag decides whether the copy shares the underlying atoms or
            // gets cloned ones.
            return Clone<BorderEffectElement>(this, Indirect);
        }

        /// <summary>
        /// Get PDF version for an entry. If an entry of this name is unknown, 
        /// PDFVersion.Invalid is returned.
        /// </summary>
        /// <param name="entry">Entry name to retrieve version for.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class take priority, so this switch only covers entries
            // specific to a border effect.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Invalid) return ver;

            switch (entry)
            {
                case "S":
                case "I":
                    return PDFVersion.PDF10;
            }

            return PDFVersion.Invalid;
        }

        /// <summary>
        /// Validate Element.
        /// </summary>
        /// <param name="validation">Validator object</param>
        public override void Validate(Validation validation)
        {
			try
			{
				// When Start returns false nothing is validated, and the finally block still calls
				// Finish to balance the Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after base validation, and the finally block
				// always clears it, so no context outlives this call.
				ValidationContext = validation;

				validation.Start("S");
				var S = EntryS;
				// A missing S entry is allowed; only a name other than S or C is reported.
				if ((S != "S") && (S != "C") && (S != null))
				{
					validation.ReportIncorrectEntryValue(S);
				}

				validation.Start("I");
				var I = EntryI;
				if (I < 0 && I.HasValue)
				{
					validation.ReportIncorrectEntryValue(I.ToString());
				}

				if (I > 2 && I.HasValue)
				{
					validation.ReportIncorrectEntryValue(I.ToString());
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Properties

		/// <summary>
		/// S entry.
		/// </summary>
		/// <value>S entry.</value>
		public string EntryS
        {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }

        /// <summary>
        /// I entry.
        /// </summary>
        /// <value>I entry.</value>
        public double? EntryI
        {
            get { return GetReal("I"); }
            set { SetReal("I", value); }
        }
        #endregion

		#region Cache Management

		/// <summary>
		/// Clear the cache from which the value has been retrieved.
		/// </summary>
		/// <remarks>
		/// As a rule, values retrieved from composite structures are cached to maintain 
		/// efficiency.  Call ClearCache() to free up memory or when the data contained 
		/// in the cache has been made obsolete by external actions.
		/// </remarks>
		public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
