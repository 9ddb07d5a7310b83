namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Dictionary element - NavigatorElement.
    /// </summary>
    public class NavigatorElement : Element
    {
        /// <summary>
        /// Cached reference to value of Strings entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryStrings;

        /// <summary>
        /// Cached reference to value of InitialFields entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSchemaElement mEntryInitialFields;

        /// <summary>
        /// Cached reference to value of Resources entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryResources;

        /// <summary>
        /// Cached reference to value of Layout entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLayout;

        /// <summary>
        /// Create a NavigatorElement and mark it for indirect creation
        /// </summary>
        public NavigatorElement()
        {
            // Navigator dictionaries default to indirect objects; the relation constructor can
            // still override this to direct.
            this.Indirect = true;
        }

        /// <summary>
        /// Create a Element from an atom and a host
        /// </summary>
        /// <param name="atom">Underlying atom</param>
        /// <param name="host">Owning host</param>
        public NavigatorElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the atom is not a dictionary, so a wrapper is never built around a
            // non-dictionary value.
            if (!this.Assign(atom, host)) { throw new ArgumentException("Could not assign atom to element"); }
        }

        /// <summary>
        /// Create a Element from an indirect object
        /// </summary>
        /// <param name="obj">The indirect object to work from</param>
        public NavigatorElement(IndirectObject obj)
            : this()
        {
            // Assign fails when the object does not resolve to a dictionary, and construction then
            // throws rather than returning an unusable element.
            if (!this.Assign(obj)) { throw new ArgumentException("Could not assign indirect object to element"); }
        }

        /// <summary>
        /// Create a NavigatorElement, based on relation parameter options
        /// </summary>
        /// <param name="relation">Element from which new element is created</param>
        /// <param name="options">[Optional] If CreationOptions.Indirect or CreationOptions.Direct is specified, wrapping type is overridden. Any other value is ignored.</param>
        public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the wrapping; any other option keeps the indirect
            // default set by the parameterless constructor.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // The new dictionary is created in the document that owns the relation, so both belong
            // to the same host.
            this.Create(relation.Host);
        }

        /// <summary>
        /// Validity checks for this/sub objects (Optimising / Analysis).
        /// </summary>
        /// <param name="atom">Underlying atom.</param>
        /// <param name="host">Owning PDF.</param>
        /// <returns>True if operation succeeded.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, so Atom is set before the dictionary check; a
            // non-dictionary atom makes the whole assignment report failure.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Deep copy of NavigatorElement.
        /// </summary>
        /// <returns>Copy of instance.</returns>
        public override object Clone()
        {
            // The copy keeps the same indirect or direct wrapping as this instance.
            return Element.Clone<NavigatorElement>(this, this.Indirect);
        }

        /// <summary>
        /// Validation does not read this list; the same six entries are checked separately in
        /// Validate, so a change to one needs the same change in the other.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { ElementNames.SWF, ElementNames.Name, ElementNames.ID, ElementNames.APIVersion, ElementNames.Resources, ElementNames.Layout });
        }

        /// <summary>
        /// Returns the PDFVersion for the specified entry.
        /// </summary>
        /// <param name="entry">Entry of interest.</param>
        /// <returns>Entry version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class knows take precedence; only entries it reports as None fall
            // through to the navigator table.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) { return version; }
            switch (entry)
            {
                // Type and Layout date from PDF 2.0, and every other navigator entry dates from
                // the 1.7 extension level 3.
                case ElementNames.Type: return PDFVersion.PDF20;
                case ElementNames.SWF: return PDFVersion.PDF17Extension3;
                case ElementNames.Name: return PDFVersion.PDF17Extension3;
                case ElementNames.Desc: return PDFVersion.PDF17Extension3;
                case ElementNames.Category: return PDFVersion.PDF17Extension3;
                case ElementNames.ID: return PDFVersion.PDF17Extension3;
                case ElementNames.Version: return PDFVersion.PDF17Extension3;
                case ElementNames.APIVersion: return PDFVersion.PDF17Extension3;
                case ElementNames.LoadType: return PDFVersion.PDF17Extension3;
                case ElementNames.Icon: return PDFVersion.PDF17Extension3;
                case ElementNames.Locale: return PDFVersion.PDF17Extension3;
                case ElementNames.Strings: return PDFVersion.PDF17Extension3;
                case ElementNames.InitialFields: return PDFVersion.PDF17Extension3;
                case ElementNames.Resources: return PDFVersion.PDF17Extension3;
                case ElementNames.Layout: return PDFVersion.PDF20;
            }
            // Unknown keys report None, which callers can take to mean the entry is not defined
            // for this dictionary.
            return PDFVersion.None;
        }

        /// <summary>
        /// Validity checks for this/sub objects (Optimising / Analysis).
        /// </summary>
        /// <param name="validation">Validation state for this analysis pass.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element is already being validated or was
                // validated before, which stops cycles between shared objects.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is set after base validation so the entry getters below can report
                // problems against this pass; finally always clears it.
                this.ValidationContext = validation;

                validation.Start(ElementNames.Type);
                switch (this.EntryType)
                {
                    case ElementNames.Nav: break;
                    // A missing Type is allowed; only a Type that is present and not Nav is
                    // reported.
                    default: if (this.EntryType != null) { validation.ReportIncorrectEntryValue(this.EntryType); } break;
                }

                validation.Start(ElementNames.SWF); if (this.EntrySWF == null) { validation.ReportMissingRequiredEntry(); }

                validation.Start(ElementNames.Name); if (this.EntryName == null) { validation.ReportMissingRequiredEntry(); }

                // Entries that need no value check are still read, so the getter can report a
                // value of the wrong type through the active context.
                validation.Start(ElementNames.Desc); { string entry = this.EntryDesc; }

                validation.Start(ElementNames.Category); { string entry = this.EntryCategory; }

                validation.Start(ElementNames.ID); if (this.EntryID == null) { validation.ReportMissingRequiredEntry(); }

                validation.Start(ElementNames.Version); { string entry = this.EntryVersion; }

                validation.Start(ElementNames.APIVersion); if (this.EntryAPIVersion == null) { validation.ReportMissingRequiredEntry(); }

                // LoadType is optional, but when present it must be Require or ASAP.
                validation.Start(ElementNames.LoadType); { string entry = this.EntryLoadType;
                    switch (entry)
                    {
                        case ElementNames.Require: break;
                        case ElementNames.ASAP: break;
                        default: if (entry != null) { validation.ReportIncorrectEntryValue(entry); } break;
                    }
                }

                validation.Start(ElementNames.Icon); { string entry = this.EntryIcon; }

                validation.Start(ElementNames.Locale); { string entry = this.EntryLocale; }

                validation.Start(ElementNames.Strings); if (this.EntryStrings != null) { this.EntryStrings.Validate(validation); }

                validation.Start(ElementNames.InitialFields); if (this.EntryInitialFields != null) { this.EntryInitialFields.Validate(validation); }

                validation.Start(ElementNames.Resources);
                {
                    NameTreeNodeElement<StreamElement> entry = this.EntryResources;
                    // Resources is required, and a present tree is also validated recursively.
                    if (entry == null) { validation.ReportMissingRequiredEntry(); }
                    if (entry != null) { entry.Validate(validation); }
                }

                validation.Start(ElementNames.Layout);
                {
                    IList<string> entry = this.EntryLayout;
                    // Layout is required; each item is read so that names of the wrong type are
                    // reported while the array has the validation context.
                    if (entry == null) { validation.ReportMissingRequiredEntry(); }
                    if (entry != null)
                    {
                        int count = entry.Count;
                        try
                        {
                            // The array gets this element's context only for the loop, and finally
                            // clears it even if reading an item throws.
                            this.mEntryLayout.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i += 1)
                            {
                                string value = entry[i];
                            }
                        }
                        finally { this.mEntryLayout.ValidationContext = null; }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception in any entry check is recorded against this element rather than
                // escaping, so one bad dictionary does not stop the whole analysis.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared and Finish is called on every path, including the early
                // return when Start refuses the element.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Underlying value of entry Type - &lt;see cref="string"/>.
        /// </summary>
        public string EntryType
        {
            // Type is stored as a PDF name, not a string; LoadType is also a name, while the other
            // text entries use strings.
            get { return this.GetName(ElementNames.Type); }
            set { this.SetName(ElementNames.Type, value); }
        }

        /// <summary>
        /// Underlying value of entry SWF - &lt;see cref="string"/>.
        /// </summary>
        public string EntrySWF
        {
            get { return this.GetString(ElementNames.SWF); }
            set { this.SetString(ElementNames.SWF, value); }
        }

        /// <summary>
        /// Underlying value of entry Name - &lt;see cref="string"/>.
        /// </summary>
        public string EntryName
        {
            get { return this.GetString(ElementNames.Name); }
            set { this.SetString(ElementNames.Name, value); }
        }

        /// <summary>
        /// Underlying value of entry Desc - &lt;see cref="string"/>.
        /// </summary>
        public string EntryDesc
        {
            get { return this.GetString(ElementNames.Desc); }
            set { this.SetString(ElementNames.Desc, value); }
        }

        /// <summary>
        /// Underlying value of entry Category - &lt;see cref="string"/>.
        /// </summary>
        public string EntryCategory
        {
            get { return this.GetString(ElementNames.Category); }
            set { this.SetString(ElementNames.Category, value); }
        }

        /// <summary>
        /// Underlying value of entry ID - &lt;see cref="string"/>.
        /// </summary>
        public string EntryID
        {
            get { return this.GetString(ElementNames.ID); }
            set { this.SetString(ElementNames.ID, value); }
        }

        /// <summary>
        /// Underlying value of entry Version - &lt;see cref="string"/>.
        /// </summary>
        public string EntryVersion
        {
            get { return this.GetString(ElementNames.Version); }
            set { this.SetString(ElementNames.Version, value); }
        }

        /// <summary>
        /// Underlying value of entry APIVersion - &lt;see cref="string"/>.
        /// </summary>
        public string EntryAPIVersion
        {
            get { return this.GetString(ElementNames.APIVersion); }
            set { this.SetString(ElementNames.APIVersion, value); }
        }

        /// <summary>
        /// Underlying value of entry loadType - &lt;see cref="string"/>.
        /// </summary>
        public string EntryLoadType
        {
            get { return this.GetName(ElementNames.LoadType); }
            set { this.SetName(ElementNames.LoadType, value); }
        }

        /// <summary>
        /// Underlying value of entry Icon - &lt;see cref="string"/>.
        /// </summary>
        public string EntryIcon
        {
            get { return this.GetString(ElementNames.Icon); }
            set { this.SetString(ElementNames.Icon, value); }
        }

        /// <summary>
        /// Underlying value of entry Locale - &lt;see cref="string"/>.
        /// </summary>
        public string EntryLocale
        {
            get { return this.GetString(ElementNames.Locale); }
            set { this.SetString(ElementNames.Locale, value); }
        }

        /// <summary>
        /// Underlying value of entry Strings - &lt;see cref="NameTreeNodeElement{Element}"/>.
        /// </summary>
        public NameTreeNodeElement<Element> EntryStrings
        {
            get
            {
                // The cached tree has its ElementFactory cleared, so its leaves are built by the
                // tree's own default handling instead of an inherited factory.
                if (this.mEntryStrings == null) { this.mEntryStrings = this.GetElement<NameTreeNodeElement<Element>>(ElementNames.Strings, true, null); if (this.mEntryStrings != null) { this.mEntryStrings.ElementFactory = null; } }
                return this.mEntryStrings;
            }
            // The setter refreshes the cache from what SetElement stores, so the getter then
            // returns the stored wrapper.
            set { this.mEntryStrings = this.SetElement<NameTreeNodeElement<Element>>(ElementNames.Strings, true, null, value); }
        }

        /// <summary>
        /// Underlying value of entry InitialFields - &lt;see cref="CollectionSchemaElement"/>.
        /// </summary>
        public CollectionSchemaElement EntryInitialFields
        {
            get
            {
                // InitialFields is read with the flag set to false, unlike the name-tree entries,
                // which pass true.
                if (this.mEntryInitialFields == null) { this.mEntryInitialFields = this.GetElement<CollectionSchemaElement>(ElementNames.InitialFields, false, null); }
                return this.mEntryInitialFields;
            }
            set { this.mEntryInitialFields = this.SetElement<CollectionSchemaElement>(ElementNames.InitialFields, false, null, value); }
        }

        /// <summary>
        /// Underlying value of entry Resources - &lt;see cref="NameTreeNodeElement{StreamElement}"/>.
        /// </summary>
        public NameTreeNodeElement<StreamElement> EntryResources
        {
            get
            {
                if (this.mEntryResources == null) { this.mEntryResources = this.GetElement<NameTreeNodeElement<StreamElement>>(ElementNames.Resources, true, null); if (this.mEntryResources != null) { this.mEntryResources.ElementFactory = null; } }
                return this.mEntryResources;
            }
            set { this.mEntryResources = this.SetElement<NameTreeNodeElement<StreamElement>>(ElementNames.Resources, true, null, value); }
        }

        /// <summary>
        /// Underlying value of entry Layout - &lt;see cref="IList{string}"/>.
        /// </summary>
        public IList<string> EntryLayout
        {
            get
            {
                // Layout is read as an array of PDF names, and the wrapper is cached until
                // ClearCache.
                if (this.mEntryLayout == null) { this.mEntryLayout = this.GetAtomicArrayElement<string>(ElementNames.Layout, true, AtomicTypes.Names); }
                return this.mEntryLayout;
            }
            // The current cached wrapper is passed in so SetAtomicArrayElement can reuse or
            // replace it.
            set { this.mEntryLayout = this.SetAtomicArrayElement<string>(ElementNames.Layout, AtomicTypes.Names, this.mEntryLayout, value); }
        }

        /// <summary>
        /// Reset casched values.
        /// </summary>
        public override void ClearCache()
        {
            // Each cached wrapper must be dropped here; a stale cache would keep returning objects
            // for entries that changed underneath.
            base.ClearCache();
            this.mEntryStrings = null;
            this.mEntryInitialFields = null;
            this.mEntryResources = null;
            this.mEntryLayout = null;
        }
    }
}
