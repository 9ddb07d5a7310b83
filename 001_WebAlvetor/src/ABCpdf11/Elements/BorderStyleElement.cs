using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Border style dictionary
    /// </summary>
    public class BorderStyleElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BorderStyleElement class.
        /// </summary>
        /// <remarks>
        /// Set the Atom, Host and Indirect properties in order to use this object.
        /// </remarks>
        public BorderStyleElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BorderStyleElement class for a causal 
        /// Atom in the data structure.
        /// </summary>
        /// <param name="atom">Atom from which to create new object.</param>
        /// <param name="host">An IndirectObject that hosts Atom.</param>
        public BorderStyleElement(Atom atom, IndirectObject host) : this()
        {
            // A host atom that is not a dictionary makes Assign return false, and the constructor
            // throws instead of building an unusable element.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BorderStyleElement class for an 
        /// IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject from which to create new object.</param>
        public BorderStyleElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BorderStyleElement class for an existing 
        /// element.
        /// </summary>
        /// <param name="relation">Element from which to create new object.</param>
        /// <param name="options">Applied creation options.</param>
        public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the Indirect flag unchanged; only the explicit options override it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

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
            // Whether the copy references or duplicates the atoms follows the current Indirect
            // flag.
            return Clone<BorderStyleElement>(this, Indirect);
        }

        /// <summary>
        /// Get PDF version for an entry. If an entry of this name is unknown, 
        /// PDFVersion.Invalid is returned.
        /// </summary>
        /// <param name="entry">Entry name to retrieve version for.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base entries are looked up first; the switch below only lists border style entries.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Invalid) return ver;

            switch (entry)
            {
                case "Type":
                case "W":
                case "S":
                case "D":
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
				// Returning early here still runs the finally block, so Finish is always paired
				// with Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				var Type = EntryType;
				// Type is optional, and when present it may only be Border.
				if (Type != "Border" && Type != null)
				{
					validation.ReportIncorrectEntryValue(Type);
				}

				validation.Start("W");
				// W is read so that a read failure is reported under the W entry, but no range
				// check is applied to its value.
				var W = EntryW;

				validation.Start("S");
				var S = EntryS;
				if (S != "S" && S != "D" && S != "B" && S != "I" && S != "U" && S != null)
				{
					validation.ReportIncorrectEntryValue(S);
				}

				validation.Start("D");
				var D = EntryD;
				if (D != null)
				{
					int count = D.Count;
					try
					{
						// The cached array gets the context for the length of the loop and always
						// loses it in the finally block, even if an item throws.
						mEntryD.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i += 1)
						{
							var item = D[i];
							// Null items in the D array are skipped rather than reported.
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryD.ValidationContext = null; }
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Properties

		/// <summary>
		/// Type entry.
		/// </summary>
		/// <value>Type entry.</value>
		public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// W entry.
        /// </summary>
        /// <value>W entry.</value>
        public double? EntryW
        {
            get { return GetReal("W"); }
            set { SetReal("W", value); }
        }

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
        /// D entry.
        /// </summary>
        /// <value>D entry.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;
        /// <summary>
        /// Gets or sets the associated mutable list for the read-only list.
        /// </summary>
        /// <value>The mutable list.</value>
        public ArrayElement<Element> EntryD
        {
            get
            {
                // The array is fetched once and cached; ClearCache drops it so that the next read
                // picks up changes in the dictionary.
                if (mEntryD == null) mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryD;
            }
            set
            {
                // The setter writes through to the dictionary and replaces the cache with the
                // array it returns.
                mEntryD = SetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory, value);
            }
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
            // The cached D array is cleared along with the base cache so it cannot go stale.
            mEntryD = null;
        }
        #endregion
    }
}
