using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Member = WebAlvetor.ABCpdf11.Atoms.DictAtom.Member;
using Section = WebAlvetor.ABCpdf11.Atoms.DictAtom.Section;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Configuration dictionary for either a 3D or media rich media asset.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaConfigElement : Element
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaConfigElement.
        /// </summary>
        public RichMediaConfigElement()
        {
            // Like the annotation, a configuration defaults to indirect, unlike the command,
            // content and other elements in these files.
            Indirect = true;
        }

        /// <summary>
        /// Constructs an RichMediaConfigElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaConfigElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaConfigElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaConfigElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaConfigElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// A configuration must wrap a dictionary atom. The constructors throw otherwise.
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

        /// <summary>
        /// Creates a new instance of the Element as a clone of the current instance.
        /// </summary>
        /// <returns>A new Element as a clone of this instance.</returns>
        public override object Clone()
        {
            return Clone<RichMediaConfigElement>(this, Indirect);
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

			// All four keys report the same extension version, and no key here is listed as
			// required.
			switch (entry)
			{
			case EntryTypeKey:
				return PDFVersion.PDF17Extension3;
			case Section.Subtype:
				return PDFVersion.PDF17Extension3;
			case EntryNameKey:
				return PDFVersion.PDF17Extension3;
			case EntryInstancesKey:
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

 					// Type is optional. Only a present value other than RichMediaConfig is
 					// reported.
 					const string entry_value_RichMediaConfig = "RichMediaConfig";
					if (entry_value != entry_value_RichMediaConfig && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(Section.Subtype);

					var entry_value = EntrySubtype;

 					const string entry_value_3D = "3D";
 					const string entry_value_Unknown = "Unknown";
 					const string entry_value_Video = "Video";
 					const string entry_value_Sound = "Sound";
					// Subtype accepts exactly 3D, Unknown, Video or Sound, compared
					// case-sensitively. An absent Subtype is not an error.
					if (entry_value != entry_value_3D
					&&  entry_value != entry_value_Unknown
					&&  entry_value != entry_value_Video
					&&  entry_value != entry_value_Sound
					&&  entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryNameKey);

					var entry_value = EntryName;
					// Name is not validated as a value. It is only recorded as seen through its
					// reference.
					if (ValidationContext != null && entry_value != null) ValidationContext.Seen(entry_value.Ref);
                }
                {
                    validation.Start(EntryInstancesKey);

					var entry_value = EntryInstances;
    				if (entry_value != null)
    				{
    					// The count is read once before the loop, so the loop walks the array as
    					// it was when validation began.
    					int entry_value_count = entry_value.Count;

    					try
    					{
    						// Each instance validates against this element's context. The field is
    						// used because the getter above has already filled it.
    						mEntryInstances.ValidationContext = ValidationContext;

    						for (int i = 0; i < entry_value_count; i++)
    						{
    							var child = entry_value[i];
    							// Null slots in the array are skipped silently rather than
    							// reported.
    							if (child != null) child.Validate(validation);
    						}
    					}
    					finally
    					{
    						// The context is cleared even when a child throws, so the array never
    						// keeps a stale context.
    						mEntryInstances.ValidationContext = null;
    					}
    				}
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
        ///     Optional. The type of rich media configuration represented by the dictionary. Shall be RichMediaConfig for a rich media configuration dictionary.
        /// </remarks>
        public string EntryType {get=>GetName(EntryTypeKey); set=>SetName(EntryTypeKey, value);}
        #endregion

        #region Subtype
        /// <summary>
        /// Gets and sets the subtype dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The subtype of the rich media asset for which the dictionary is being defined. Shall be 3D for a 3D artwork or Video or Sound for a media rich media asset.
        /// </remarks>
        public string EntrySubtype {get=>GetName(Section.Subtype); set=>SetName(Section.Subtype, value);}
        #endregion

        #region Name

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryName;

        /// <summary>
        /// Gets and sets the name dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The string identifying the named configuration. If this key is not present the configuration shall be the default configuration.
        /// </remarks>
        public Element EntryName
        {
            get => mEntryName ??= GetElement<Element>(EntryNameKey, false, null);
			set => mEntryName = SetElement<Element>(EntryNameKey, false, null, value);
        }
        #endregion

        #region Instances

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaInstanceElement> mEntryInstances;

        /// <summary>
        /// Gets and sets the instances dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Array of up to two rich media instance dictionaries. If two instances are present they shall be of type RichMediaInstance and RichMediaPosterInstance, respectively.
        ///
        ///     If one instance is present and it is of type RichMediaPosterInstance, a disabled control shall be displayed until the equivalent RichMediaInstance object is added to the configuration with a presentation-based scripting command.
        /// </remarks>
        public ArrayElement<RichMediaInstanceElement> EntryInstances
        {
            // Array entries are read and written with the same flags, so the getter and setter
            // agree on how the array is stored.
            get => mEntryInstances ??= GetArrayElement<RichMediaInstanceElement>(EntryInstancesKey, true, false, false, null);
			set => mEntryInstances = SetArrayElement<RichMediaInstanceElement>(EntryInstancesKey, true, false, false, null, value);
        }
        #endregion

        #endregion

        public override void ClearCache()
        {
			base.ClearCache();

			// Type and Subtype are read live, so only Name and Instances need resetting.
			mEntryName = null;
			mEntryInstances = null;
		}
    }
}
