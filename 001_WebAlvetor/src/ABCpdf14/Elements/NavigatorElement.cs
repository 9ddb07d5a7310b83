/*
 * Wraps a PDF dictionary that describes a navigator, with typed accessors for its entries, the
 * list of required keys, the PDF version each key belongs to, and validation. An element is either
 * bound to an existing atom or indirect object, and binding fails unless the atom is a dictionary,
 * or it is created new in the host of a related element. Strings, InitialFields, Resources and
 * Layout are read on first access into protected cache fields, and ClearCache empties them so the
 * next access reads the dictionary again. Validate starts a scope for each key before reading that
 * key's entry, while ValidationContext points at the running validation.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf14.Elements
{
	#region NavigatorElement
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class NavigatorElement : Element
	{
        /// <summary>
        /// Cache for the Strings name tree. It stays null until EntryStrings finds the entry, and
        /// ClearCache sets it back to null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryStrings;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntryInitialFields;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLayout;

        #region Constructors
		/// <summary>
		/// New navigators default to indirect objects. The relation constructor can change this
		/// through CreationOptions.
		/// </summary>
		public NavigatorElement() : base()
		{
			Indirect = true;
		}

		/// <summary>
		/// Binds to an existing atom in its host. Throws ArgumentException when Assign returns
		/// false, for example when the atom is not a dictionary.
		/// </summary>
		public NavigatorElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		public NavigatorElement(Objects.IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		/// <summary>
		/// Indirect and Direct force the setting, and Default keeps the indirect default from the
		/// parameterless constructor. The new object is created in the same host as relation, so a
		/// null relation throws NullReferenceException.
		/// </summary>
		public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

        /// <summary>
        /// The dictionary check runs only after the base assignment succeeds, because &amp;&amp;
        /// short-circuits. A non-dictionary atom makes Assign return false.
        /// </summary>
        public override bool Assign(Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <inherit/>
        public override object Clone()
        {
            // The clone keeps this element's current Indirect setting.
            return Element.Clone<NavigatorElement>(this, Indirect);
        }  
		#region Validation

		/// <inherit/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2000:DisposeObjectsBeforeLosingScope")]
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			// The base class's required keys are added first, then the six navigator keys. These
			// include Resources and Layout, which Validate also treats as mandatory.
			base.GetRequiredEntries(entries);
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
            entries.AddRange(new string[] {EPDF.SWF, EPDF.Name, EPDF.ID, EPDF.APIVersion, EPDF.Resources, EPDF.Layout});
			#pragma warning restore SYSLIB0013
		}
		/// <inherit/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence. Only keys for which the base
			// returns None are classified here.
			PDFVersion version =base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
			// Type and Layout map to PDF 2.0, and the remaining navigator keys below map to
			// PDF17Extension3.
			if(entry == EPDF.Type || entry == EPDF.Layout)
                return PDFVersion.PDF20;
			if(entry == EPDF.SWF || entry == EPDF.Name || entry == EPDF.Desc || 
				entry == EPDF.Category || entry == EPDF.ID || entry == EPDF.Version || 
				entry == EPDF.APIVersion || entry == EPDF.LoadType || entry == EPDF.Icon ||
				entry == EPDF.Locale || entry == EPDF.Strings || entry == EPDF.InitialFields || 
				entry == EPDF.Resources)
                return PDFVersion.PDF17Extension3;
			#pragma warning restore SYSLIB0013
			// Keys this class does not know report None.
			return PDFVersion.None;
		}

		/// <inherit/>
		public override void Validate(Validation validation)
		{
			try{
				// If Start refuses this element, the early return still runs the finally block, so
				// ValidationContext is cleared and Finish is called.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after the base validation, so the entry getters below read
				// under this validation. The finally block clears it again.
				ValidationContext = validation;
				validation.Start(EPDF.Type);
				{
                    string val;
                    #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                    // The Type entry is optional. An absent value or the navigator type name
                    // passes, and any other name is reported as incorrect.
                    switch (val = EntryType)
                    #pragma warning restore SYSLIB0013
                    {
                        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                        case EPDF.TypeNavigator:
                        #pragma warning restore SYSLIB0013
                        case null:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryType);
                            break;
                    }
                }
				validation.Start(EPDF.SWF);
				// SWF, Name, ID and APIVersion are required strings. A null read is reported as a
				// missing entry under the scope just started.
				if(EntrySWF == null)
                    validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.Name);
				if(EntryName == null)
                    validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.Desc);
				// Optional entries are read and discarded so that their getters run under their
				// own key's scope. No value check is applied to them.
				_ = EntryDesc;
				validation.Start(EPDF.Category);				
				_ = EntryCategory;
				validation.Start(EPDF.ID);
				if(EntryID == null)
                    validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.Version);
				_ = EntryVersion;
				validation.Start(EPDF.APIVersion);
				if(EntryAPIVersion == null)
                    validation.ReportMissingRequiredEntry();
				validation.Start(EPDF.LoadType);
				{
                    string val;
                    #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                    // LoadType may be absent or one of the two load-type constants. Any other name
                    // is reported.
                    switch (val = EntryLoadType)
                    #pragma warning restore SYSLIB0013
                    {
                        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                        case EPDF.LoadTypeStart:
                        case EPDF.LoadTypeDynamic:
                        #pragma warning restore SYSLIB0013
                        case null:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryLoadType);
                            break;
                    }
                }
				validation.Start(EPDF.Icon);
				_ = EntryIcon;
				validation.Start(EPDF.Locale);
				_ = EntryLocale;
				validation.Start(EPDF.Strings);
                NameTreeNodeElement<Element> strings = EntryStrings;
                // Strings and InitialFields are optional, so their nested validation runs only
                // when they are present.
                strings?.Validate(validation);
                validation.Start(EPDF.InitialFields);
                CollectionSchemaElement initialFields = EntryInitialFields;
                initialFields?.Validate(validation);
                validation.Start(EPDF.Resources);
                NameTreeNodeElement<StreamElement> resources = EntryResources;
                // Resources is required. A missing tree is reported, and a present tree is
                // validated recursively.
                if(resources == null)
	                validation.ReportMissingRequiredEntry();
                resources?.Validate(validation);	
				validation.Start(EPDF.Layout);	
                System.Collections.Generic.IList<string> layout = EntryLayout;
                if(layout == null)
                    validation.ReportMissingRequiredEntry();
                // EntryLayout has just filled mEntryLayout, so the cache field is non-null here.
                // Its context is set so that each item read reports into this validation, and it
                // is reset in finally even if a read throws.
                if(layout != null)
                {
                    int count = layout.Count;
                    try
                    {
                        mEntryLayout.ValidationContext = ValidationContext;
                        for(int i=0; i<count; i++)
                        {
                            // Each element is indexed only to run its conversion under the
                            // validation context. The value itself is discarded.
                            _ = layout[i];
                        }
                    }
                    finally
                    {
                        mEntryLayout.ValidationContext = null;
                    }
                }
			}
			catch(Exception e){validation.ReportException(this, e);}
			finally{ValidationContext = null; validation.Finish(this);}
		}
		#endregion Validation

		#region Helper Methods
        #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
        /// <summary>
        /// Name-valued entry, read with GetName and written with SetName, unlike the string-valued
        /// entries below.
        /// </summary>
        public string EntryType
		{
			get{return GetName(EPDF.Type);}
			set{SetName(EPDF.Type, value);}
		}
        public string EntrySWF
		{
			get{return GetString(EPDF.SWF);}
			set{SetString(EPDF.SWF, value);}
		}
        public string EntryName
		{
			get{return GetString(EPDF.Name);}
			set{SetString(EPDF.Name, value);}
		}
        public string EntryDesc
		{
			get{return GetString(EPDF.Desc);}
			set{SetString(EPDF.Desc, value);}
		}
        public string EntryCategory
		{
			get{return GetString(EPDF.Category);}
			set{SetString(EPDF.Category, value);}
		}
        public string EntryID
		{
			get{return GetString(EPDF.ID);}
			set{SetString(EPDF.ID, value);}
		}
        public string EntryVersion
		{
			get{return GetString(EPDF.Version);}
			set{SetString(EPDF.Version, value);}
		}
        public string EntryAPIVersion
		{
			get{return GetString(EPDF.APIVersion);}
			set{SetString(EPDF.APIVersion, value);}
		}
        public string EntryLoadType
		{
			get{return GetName(EPDF.LoadType);}
			set{SetName(EPDF.LoadType, value);}
		}
        public string EntryIcon
		{
			get{return GetString(EPDF.Icon);}
			set{SetString(EPDF.Icon, value);}
		}
        public string EntryLocale
		{
			get{return GetString(EPDF.Locale);}
			set{SetString(EPDF.Locale, value);}
		}
        public NameTreeNodeElement<Element> EntryStrings
		{
			// Reads the Strings tree on first access and sets its ElementFactory to null. Only a
			// non-null result is cached, so an absent entry is looked up again on every access.
			get{if(mEntryStrings == null){mEntryStrings = GetElement<NameTreeNodeElement<Element>>(EPDF.Strings, true); if(mEntryStrings != null) mEntryStrings.ElementFactory = null;} return mEntryStrings;}
			// The setter stores whatever SetElement returns, so the cache stays in step with the
			// dictionary.
			set{mEntryStrings = SetElement<NameTreeNodeElement<Element>>(EPDF.Strings, true, null, value);}
		}
        public CollectionSchemaElement EntryInitialFields
		{
			// InitialFields is fetched with the flag set to false, unlike the two name trees, and
			// no factory is reset on it.
			get{if(mEntryInitialFields == null)mEntryInitialFields = GetElement<CollectionSchemaElement>(EPDF.InitialFields, false); return mEntryInitialFields;}
			set{mEntryInitialFields = SetElement<CollectionSchemaElement>(EPDF.InitialFields, false, null, value);}
		}
        public NameTreeNodeElement<StreamElement> EntryResources
		{
			// Same lazy pattern as Strings: cache a non-null tree and clear its ElementFactory.
			get{if(mEntryResources == null){mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(EPDF.Resources, true); if(mEntryResources != null) mEntryResources.ElementFactory = null;} return mEntryResources;}
			set{mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(EPDF.Resources, true, null, value);}
		}
        public System.Collections.Generic.IList<string> EntryLayout
		{
			// Layout is read as an array of names and cached on first access.
			get{if(mEntryLayout == null) mEntryLayout = GetAtomicArrayElement<string>(EPDF.Layout, true, AtomicTypes.Names); return mEntryLayout;}
			// The current cache is passed in so that SetAtomicArrayElement can work from the
			// existing array before the cache is replaced.
			set{mEntryLayout = SetAtomicArrayElement<string>(EPDF.Layout, AtomicTypes.Names, mEntryLayout, value);}
		}
        #pragma warning restore SYSLIB0013
        #endregion Helper Methods

        /// <inherit/>
        public override void ClearCache()
        {
            // Clears the base class's caches first, then all four cached entries, so the next
            // getter call reads the dictionary again.
            base.ClearCache();
            mEntryStrings = null;
            mEntryInitialFields = null;
            mEntryResources = null;
            mEntryLayout = null;
		}
	}
	#endregion NavigatorElement
}
