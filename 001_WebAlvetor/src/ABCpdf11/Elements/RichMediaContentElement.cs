using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Member = WebAlvetor.ABCpdf11.Atoms.DictAtom.Member;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Rich media content dictionary.
    /// </summary>
    /// <remarks>
    ///     Introduced in PDF 1.7.
    /// </remarks>
    public partial class RichMediaContentElement : Element
    {
        #region Construction

        /// <summary>
        /// Constructs a new RichMediaContentElement.
        /// </summary>
        public RichMediaContentElement()
        {
        }

        /// <summary>
        /// Constructs an RichMediaContentElement with a
        /// specified atom and host.
        /// </summary>
        /// <param name="atom">The atom to be assigned.</param>
        /// <param name="host">The atom's host indirect object.</param>
        public RichMediaContentElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom");
			}
        }

        /// <summary>
        /// Constructs an RichMediaContentElement with a
        /// specified indirect object.
        /// </summary>
        /// <param name="obj">The atom's host indirect object.</param>
		public RichMediaContentElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("IndirectObject");
			}
		}

        /// <summary>
        /// Constructs a new RichMediaContentElement.
        /// </summary>
        /// <param name="relation">An element to be used as a relation when creating the new element.</param>
        /// <param name="options">Creation options.</param>
        public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The content element must wrap a dictionary atom. Other atom kinds are refused.
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

        /// <summary>
        /// Creates a new instance of the Element as a clone of the current instance.
        /// </summary>
        /// <returns>A new Element as a clone of this instance.</returns>
        public override object Clone()
        {
            return Clone<RichMediaContentElement>(this, Indirect);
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

			// Type, Assets, Configurations and Views are all tied to the same extension version.
			// None of them is required.
			switch (entry)
			{
			case EntryTypeKey:
				return PDFVersion.PDF17Extension3;
			case EntryAssetsKey:
				return PDFVersion.PDF17Extension3;
			case EntryConfigurationsKey:
				return PDFVersion.PDF17Extension3;
			case EntryViewsKey:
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

 					const string entry_value_RichMediaContent = "RichMediaContent";
					// An absent Type is acceptable. A present Type must be exactly
					// RichMediaContent.
					if (entry_value != entry_value_RichMediaContent && entry_value != null) validation.ReportIncorrectEntryValue(entry_value);
                }
                {
                    validation.Start(EntryAssetsKey);

					var entry_value = EntryAssets;
					// The assets name tree validates itself recursively with the shared validation
					// object.
					if (entry_value != null) entry_value.Validate(validation);
                }
                {
                    validation.Start(EntryConfigurationsKey);

					var entry_value = EntryConfigurations;
    				if (entry_value != null)
    				{
    					int entry_value_count = entry_value.Count;

    					try
    					{
    						// Each configuration child validates against this element's context
    						// for the duration of the loop.
    						mEntryConfigurations.ValidationContext = ValidationContext;

    						for (int i = 0; i < entry_value_count; i++)
    						{
    							var child = entry_value[i];
    							// Null configurations are skipped. Each present one runs its own
    							// full Validate, including its own Start and Finish pair.
    							if (child != null) child.Validate(validation);
    						}
    					}
    					finally
    					{
    						mEntryConfigurations.ValidationContext = null;
    					}
    				}
                }
                {
                    validation.Start(EntryViewsKey);

					var entry_value = EntryViews;
    				if (entry_value != null)
    				{
    					int entry_value_count = entry_value.Count;

    					try
    					{
    						// The same pattern is used for views: set the context, validate every
    						// non-null child, and restore the context in finally.
    						mEntryViews.ValidationContext = ValidationContext;

    						for (int i = 0; i < entry_value_count; i++)
    						{
    							var child = entry_value[i];
    							if (child != null) child.Validate(validation);
    						}
    					}
    					finally
    					{
    						mEntryViews.ValidationContext = null;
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
        ///     Optional. The type of Rich Media content represented by the dictionary. Shall be RichMediaContent for a rich media content dictionary.
        /// </remarks>
        public string EntryType {get=>GetName(EntryTypeKey); set=>SetName(EntryTypeKey, value);}
        #endregion

        #region Assets

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;

        /// <summary>
        /// Gets and sets the assets dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. The name dictionary used to map keys to embedded file streams associated with the rich media annotation.
        ///
        ///     If Assets is not present and the rich media type is Version 1.0, the rich media annotation displays an empty area.
        /// </remarks>
		public NameTreeNodeElement<FileSpecificationElement> EntryAssets
        {
			get
            {
				if (mEntryAssets == null)
				{
					// A missing Assets entry leaves the field null, so the lookup is retried on
					// every read until the entry exists.
					mEntryAssets = GetElement<NameTreeNodeElement<FileSpecificationElement>>(EntryAssetsKey, false, null);

					if (mEntryAssets != null)
                    {
						// The element factory is cleared only on a wrapper freshly read from the
						// dictionary. A wrapper passed to the setter keeps its factory.
						mEntryAssets.ElementFactory = null;
                    }
				}

				return mEntryAssets;
			}
			set => mEntryAssets = SetElement<NameTreeNodeElement<FileSpecificationElement>>(EntryAssetsKey, false, null, value);
		}
        #endregion

        #region Configurations

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;

        /// <summary>
        /// Gets and sets the configurations dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Array of rich media configuration dictionaries. They shall all be of type RichMediaConfig.
        ///
        ///     If Configuration is not present and the rich media type is Version 1.0, the rich media annotation displays an empty area.
        /// </remarks>
        public ArrayElement<RichMediaConfigElement> EntryConfigurations
        {
            get => mEntryConfigurations ??= GetArrayElement<RichMediaConfigElement>(EntryConfigurationsKey, true, false, false, null);
			set => mEntryConfigurations = SetArrayElement<RichMediaConfigElement>(EntryConfigurationsKey, true, false, false, null, value);
        }
        #endregion

        #region Views

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DViewElement> mEntryViews;

        /// <summary>
        /// Gets and sets the views dictionary entry.
        /// </summary>
        /// <remarks>
        ///     Optional. Array of 3D view dictionaries.
        /// </remarks>
        public ArrayElement<D3DViewElement> EntryViews
        {
            get => mEntryViews ??= GetArrayElement<D3DViewElement>(EntryViewsKey, true, false, false, null);
			set => mEntryViews = SetArrayElement<D3DViewElement>(EntryViewsKey, true, false, false, null, value);
        }
        #endregion

        #endregion

        public override void ClearCache()
        {
			base.ClearCache();

			// All three cached wrappers are dropped so that later reads reflect the current
			// dictionary.
			mEntryAssets = null;
			mEntryConfigurations = null;
			mEntryViews = null;
		}
    }
}
