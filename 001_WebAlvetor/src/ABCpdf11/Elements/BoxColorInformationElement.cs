using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Box color information dictionary
    /// </summary>
    public class BoxColorInformationElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BoxColorInformationElement class.
        /// </summary>
        /// <remarks>
        /// Set the Atom, Host and Indirect properties in order to use this object.
        /// </remarks>
        public BoxColorInformationElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BoxColorInformationElement class for a 
        /// causal Atom in the data structure.
        /// </summary>
        /// <param name="atom">Atom from which to create new object.</param>
        /// <param name="host">An IndirectObject that hosts Atom.</param>
        public BoxColorInformationElement(Atom atom, IndirectObject host) : this()
        {
            // Construction fails at once when the atom is not a dictionary, because Assign
            // requires a DictAtom.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BoxColorInformationElement class for an 
        /// IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject from which to create new object.</param>
        public BoxColorInformationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("argument invalid");
            }
        }

        /// <summary>
        /// Initializes a new instance of the BoxColorInformationElement class for an 
        /// existing element.
        /// </summary>
        /// <param name="relation">Element from which to create new object.</param>
        /// <param name="options">Applied creation options.</param>
        public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default keeps the existing Indirect setting.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            // The new dictionary shares the host of the related element.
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
            // Copying follows the Indirect flag: indirect objects are referenced, direct ones are
            // cloned.
            return Clone<BoxColorInformationElement>(this, Indirect);
        }

        /// <summary>
        /// Get PDF version for an entry. If an entry of this name is unknown, 
        /// PDFVersion.Invalid is returned.
        /// </summary>
        /// <param name="entry">Entry name to retrieve version for.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first; the four box names are then reported as PDF 1.0
            // entries.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Invalid) return ver;

            switch (entry)
            {
                case "CropBox":
                case "BleedBox":
                case "TrimBox":
                case "ArtBox":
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
				// When Start declines, validation stops here but Finish still runs in the finally
				// block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Child box validations below run while this context is set; it is reset to null
				// afterwards whatever happens.
				ValidationContext = validation;

				validation.Start("CropBox");
				var CropBox = EntryCropBox;
				// Each box entry is optional, and a present one is validated as a box style
				// dictionary.
				if (CropBox != null) CropBox.Validate(validation);

				validation.Start("BleedBox");
				var BleedBox = EntryBleedBox;
				if (BleedBox != null) BleedBox.Validate(validation);

				validation.Start("TrimBox");
				var TrimBox = EntryTrimBox;
				if (TrimBox != null) TrimBox.Validate(validation);

				validation.Start("ArtBox");
				var ArtBox = EntryArtBox;
				if (ArtBox != null) ArtBox.Validate(validation);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Properties

		/// <summary>
		/// CropBox entry.
		/// </summary>
		/// <value>CropBox entry.</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryCropBox;
        /// <summary>
        /// Gets or sets the CropBox entry.
        /// </summary>
        /// <value>The CropBox entry.</value>
        public BoxStyleElement EntryCropBox
        {
            get
            {
                // Each box entry is read lazily as a BoxStyleElement and cached until the setter
                // or ClearCache replaces it.
                if (mEntryCropBox == null) mEntryCropBox = GetElement<BoxStyleElement>("CropBox", false, null);
                return mEntryCropBox;
            }
            set
            {
                // Writing stores the value in the dictionary and keeps the returned element as the
                // cache.
                mEntryCropBox = SetElement<BoxStyleElement>("CropBox", false, null, value);
            }
        }

        /// <summary>
        /// BleedBox entry.
        /// </summary>
        /// <value>BleedBox entry.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryBleedBox;
        /// <summary>
        /// Gets or sets the BleedBox entry.
        /// </summary>
        /// <value>The BleedBox entry.</value>
        public BoxStyleElement EntryBleedBox
        {
            get
            {
                if (mEntryBleedBox == null) mEntryBleedBox = GetElement<BoxStyleElement>("BleedBox", false, null);
                return mEntryBleedBox;
            }
            set
            {
                mEntryBleedBox = SetElement<BoxStyleElement>("BleedBox", false, null, value);
            }
        }

        /// <summary>
        /// TrimBox entry.
        /// </summary>
        /// <value>TrimBox entry.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryTrimBox;
        /// <summary>
        /// Gets or sets the TrimBox entry.
        /// </summary>
        /// <value>The TrimBox entry.</value>
        public BoxStyleElement EntryTrimBox
        {
            get
            {
                if (mEntryTrimBox == null) mEntryTrimBox = GetElement<BoxStyleElement>("TrimBox", false, null);
                return mEntryTrimBox;
            }
            set
            {
                mEntryTrimBox = SetElement<BoxStyleElement>("TrimBox", false, null, value);
            }
        }

        /// <summary>
        /// ArtBox entry.
        /// </summary>
        /// <value>ArtBox entry.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryArtBox;
        /// <summary>
        /// Gets or sets the ArtBox entry.
        /// </summary>
        /// <value>The ArtBox entry.</value>
        public BoxStyleElement EntryArtBox
        {
            get
            {
                if (mEntryArtBox == null) mEntryArtBox = GetElement<BoxStyleElement>("ArtBox", false, null);
                return mEntryArtBox;
            }
            set
            {
                mEntryArtBox = SetElement<BoxStyleElement>("ArtBox", false, null, value);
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
            // All four cached boxes are dropped so that later reads go back to the dictionary.
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
        }
        #endregion
    }
}
