using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Box style dictionary
    /// </summary>
    public class BoxStyleElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BoxStyleElement class.
        /// </summary>
        /// <remarks>
        /// Set the Atom, Host and Indirect properties in order to use this object.
        /// </remarks>
        public BoxStyleElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BoxStyleElement class for a causal 
        /// Atom in the data structure.
        /// </summary>
        /// <param name="atom">Atom from which to create new object.</param>
        /// <param name="host">An IndirectObject that hosts Atom.</param>
        public BoxStyleElement(Atom atom, IndirectObject host) : this()
        {
            // An atom that is not a dictionary makes Assign fail, and construction throws an
            // ArgumentException.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BoxStyleElement class for an IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject from which to create new object.</param>
        public BoxStyleElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BoxStyleElement class for an existing 
        /// element.
        /// </summary>
        /// <param name="relation">Element from which to create new object.</param>
        /// <param name="options">Applied creation options.</param>
        public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit options set Indirect; Default leaves it as it is.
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
            // The Indirect flag selects whether the copy references the atoms or duplicates them.
            return Clone<BoxStyleElement>(this, Indirect);
        }

        /// <summary>
        /// Get PDF version for an entry. If an entry of this name is unknown, 
        /// PDFVersion.Invalid is returned.
        /// </summary>
        /// <param name="entry">Entry name to retrieve version for.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base class entries win; C, W, S and D are then reported as PDF 1.0.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Invalid) return ver;

            switch (entry)
            {
                case "C":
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
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation and always cleared in the finally
				// block.
				ValidationContext = validation;

				validation.Start("C");
				var C = EntryC;
				if (C != null)
				{
					int count = C.Count;
					// A wrong length is reported, but the components are still range-checked; for
					// example 2 entries give a count error and both values are still checked.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						// mEntryC is the cache filled by the EntryC read above, so it is not null
						// here.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i += 1)
						{
							var item = C[i];
							// Each component must lie in the range 0 to 1; for example 1.2 and
							// -0.1 are both reported.
							if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally { mEntryC.ValidationContext = null; }
				}

				validation.Start("W");
				// W is read so that read errors surface under W; its value is not range-checked.
				var W = EntryW;

				validation.Start("S");
				var S = EntryS;
				// Only solid S and dashed D styles are allowed here, and an absent S passes.
				if ((S != "S") && (S != "D") && (S != null))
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
						// The D array shares this element's context during the loop, and the
						// finally block clears it even when an item throws.
						mEntryD.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i += 1)
						{
							var item = D[i];
							// Null entries in D are skipped.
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
		/// C entry.
		/// </summary>
		/// <value>C entry.</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        /// <summary>
        /// Gets or sets the associated mutable list for the read-only list.
        /// </summary>
        /// <value>The mutable list.</value>
        public IList<double> EntryC
        {
            get
            {
                // The C numbers are fetched once and cached as a mutable list that is backed by
                // the array entry.
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                return mEntryC;
            }
            set
            {
                // The current cache is passed to the setter so the returned element can replace
                // it.
                mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value);
            }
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
                // Lazy fetch; the result stays cached until the setter or ClearCache runs.
                if (mEntryD == null) mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryD;
            }
            set
            {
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
            // Both cached arrays are dropped so that the next access reads the dictionary again.
            mEntryC = null;
            mEntryD = null;
        }
        #endregion
    }
}
