/*
 * Wraps a PDF dictionary for a 3D navigator and exposes each entry as a typed property that reads
 * and writes the dictionary through the base Element getters and setters. Text and name entries go
 * to the dictionary on every access. The four compound entries (two name trees, a collection
 * schema and a name array) are wrapped once and cached in protected fields until ClearCache drops
 * them. GetRequiredEntries and GetEntryVersion report which keys must be present and which PDF
 * version each key belongs to. Validate walks each key in a fixed order and calls validation.Start
 * with the key before checking it, so each report is tied to that key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents PDF 3D navigator dictionary as defined in PDF 3D.
    /// </summary>
    public class NavigatorElement : Element
    {
        #region properties

        //name
        //? type = 'Navigator'
        public string EntryType { get { return GetName(PDFNames.TYPE); } set { SetName(PDFNames.TYPE, value); } }

        //text string
        //! required
        public string EntrySWF { get { return GetString(PDFNames.SWF); } set { SetString(PDFNames.SWF, value); } }

        //text string
        //! required
        public string EntryName { get { return GetString(PDFNames.NAME); } set { SetString(PDFNames.NAME, value); } }

        //text string, may be empty
        public string EntryDesc { get { return GetString(PDFNames.DESC); } set { SetString(PDFNames.DESC, value); } }

        //text string, may be empty
        public string EntryCategory { get { return GetString(PDFNames.CATEGORY); } set { SetString(PDFNames.CATEGORY, value); } }

        //text string
        //! required
        public string EntryID { get { return GetString(PDFNames.ID); } set { SetString(PDFNames.ID, value); } }

        //text string
        public string EntryVersion { get { return GetString(PDFNames.VERSION); } set { SetString(PDFNames.VERSION, value); } }

        //text string
        //! required
        public string EntryAPIVersion { get { return GetString(PDFNames.APIVERSION); } set { SetString(PDFNames.APIVERSION, value); } }

        //name
        //| 'On3DActivation', 'StartIf3DActivated'
        public string EntryLoadType { get { return GetName(PDFNames.LOADTYPE); } set { SetName(PDFNames.LOADTYPE, value); } }

        //text string
        public string EntryIcon { get { return GetString(PDFNames.ICON); } set { SetString(PDFNames.ICON, value); } }

        //text string
        public string EntryLocale { get { return GetString(PDFNames.LOCALE); } set { SetString(PDFNames.LOCALE, value); } }

        //-----

        //Name tree of text strings
        public NameTreeNodeElement<Element> EntryStrings
        {
            // The Strings name tree is wrapped on first read. A null cache means it was never read
            // or was cleared by ClearCache, so a missing entry is looked up again on each access.
            get
            {
                if (mEntryStrings == null)
                {
                    mEntryStrings = GetElement<NameTreeNodeElement<Element>>(PDFNames.STRINGS, true, null);
                    // Clears the ElementFactory of the tree just obtained; the null check is
                    // needed because the entry may be absent.
                    if (mEntryStrings != null) mEntryStrings.ElementFactory = null;
                }
                return mEntryStrings;
            }
            set
            {
                // The cache takes the wrapper that SetElement returns, which keeps it in step with
                // the assignment.
                mEntryStrings = SetElement<NameTreeNodeElement<Element>>(PDFNames.STRINGS, true, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryStrings;

        //Collection Schema
        public CollectionSchemaElement EntryInitialFields
        {
            get
            {
                if (mEntryInitialFields == null)
                {
                    // Unlike the two name trees, the schema is fetched with false as the second
                    // argument and its factory is left untouched.
                    mEntryInitialFields = GetElement<CollectionSchemaElement>(PDFNames.INITIALFIELDS, false, null);
                }
                return mEntryInitialFields;
            }
            set
            {
                mEntryInitialFields = SetElement<CollectionSchemaElement>(PDFNames.INITIALFIELDS, false, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected CollectionSchemaElement mEntryInitialFields;

        //Name tree of streams
        //! required
        public NameTreeNodeElement<StreamElement> EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    // Same lazy pattern as EntryStrings: the Resources tree is read once, its
                    // ElementFactory is cleared, and it stays cached until ClearCache.
                    mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(PDFNames.RESOURCES, true, null);
                    if (mEntryResources != null) mEntryResources.ElementFactory = null;
                }
                return mEntryResources;
            }
            set
            {
                mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(PDFNames.RESOURCES, true, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StreamElement> mEntryResources;

        //array of names
        //! required
        public IList<string> EntryLayout
        {
            get
            {
                // The entry is wrapped as an array of names, and Validate later sets a
                // ValidationContext on this cached AtomicArrayElement field.
                if (mEntryLayout == null) mEntryLayout = GetAtomicArrayElement<string>(PDFNames.LAYOUT, true, AtomicTypes.Names);
                return mEntryLayout;
            }
            set
            {
                // The current cached wrapper is passed in along with the new value, and the
                // returned wrapper replaces the cache.
                mEntryLayout = SetAtomicArrayElement<string>(PDFNames.LAYOUT, AtomicTypes.Names, mEntryLayout, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryLayout;

        #endregion

        #region constructors

        public NavigatorElement()
        {
            // New navigator dictionaries default to indirect objects; the options constructor can
            // still switch this off.
            Indirect = true;
        }

        public NavigatorElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails, and the constructor throws, when base assignment fails or the atom is
            // not a dictionary (see the Assign override).
            if (!Assign(atom, host)) throw new ArgumentException(AtomErrorMessage);
        }

        public NavigatorElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ObjectErrorMessage);
        }

        /// <summary>
        /// With CreationOptions.Default neither branch runs, so the indirect setting from the
        /// parameterless constructor stands. The new dictionary is created in the same host as
        /// relation, which must not be null.
        /// </summary>
        public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
	        if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Accepts the atom only if the base class takes it and it is a dictionary, so arrays
            // and scalars are rejected.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }

        public override object Clone()
        {
            // Clones with the same indirect setting as this instance.
            return Element.Clone<NavigatorElement>(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the six keys that the properties mark as required to whatever the base class
            // requires.
            entries.AddRange(new string[] { PDFNames.SWF, PDFNames.NAME, PDFNames.ID, PDFNames.APIVERSION, PDFNames.RESOURCES, PDFNames.LAYOUT });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; only keys it doesn't know fall through to
            // the switch.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            switch (entry)
            {
                // Type and Layout map to PDF 2.0, and the other navigator keys map to
                // PDF17Extension3. Any other key yields PDFVersion.None.
                case PDFNames.TYPE: return PDFVersion.PDF20;
                case PDFNames.LAYOUT: return PDFVersion.PDF20;
                case PDFNames.SWF:
                case PDFNames.NAME:
                case PDFNames.DESC:
                case PDFNames.CATEGORY:
                case PDFNames.ID:
                case PDFNames.VERSION:
                case PDFNames.APIVERSION:
                case PDFNames.LOADTYPE:
                case PDFNames.ICON:
                case PDFNames.LOCALE:
                case PDFNames.STRINGS:
                case PDFNames.INITIALFIELDS:
                case PDFNames.RESOURCES:
                    return PDFVersion.PDF17Extension3;
            }
            return PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines this element, Validate returns early, but the finally block
                // still clears the context and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set after base validation and cleared in the finally block, so it
                // lasts only for this call.
                ValidationContext = validation;

                validation.Start(PDFNames.TYPE);
                // An absent Type is accepted; only a value other than Navigator is reported.
                switch (EntryType)
                {
                    case @"Navigator":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
                }

                validation.Start(PDFNames.SWF);
                if (EntrySWF == null) validation.ReportMissingRequiredEntry();

                //! Required
                validation.Start(PDFNames.NAME); if (EntryName == null) validation.ReportMissingRequiredEntry();

                //text string
                validation.Start(PDFNames.DESC);
                // Optional text entries are only read here, so the one possible failure is an
                // exception from the getter, which the outer catch reports against this element.
                string desc = EntryDesc;

                //text string
                validation.Start(PDFNames.CATEGORY);
                string category = EntryCategory;

                //text string
                //! required
                validation.Start(PDFNames.ID); if (EntryID == null) validation.ReportMissingRequiredEntry();

                //text string
                validation.Start(PDFNames.VERSION);
                string version = EntryVersion;

                //text string
                //! required
                validation.Start(PDFNames.APIVERSION); if (EntryAPIVersion == null) validation.ReportMissingRequiredEntry();

                //name
                validation.Start(PDFNames.LOADTYPE);
                // LoadType may be absent or one of two names; any other value is reported.
                switch (EntryLoadType)
                {
                    case @"On3DActivation":
                    case @"StartIf3DActivated":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryLoadType); break;
                }

                //text string
                validation.Start(PDFNames.ICON);
                string icon = EntryIcon;

                //text string
                validation.Start(PDFNames.LOCALE);
                string locale = EntryLocale;

                //name tree of any
                validation.Start(PDFNames.STRINGS);
                // Each nested element validates itself under the key just started, and absent
                // optional entries are skipped.
                if (EntryStrings != null) EntryStrings.Validate(validation);

                //dictionary
                validation.Start(PDFNames.INITIALFIELDS);
                if (EntryInitialFields != null) EntryInitialFields.Validate(validation);

                //name tree of streams
                //! required
                validation.Start(PDFNames.RESOURCES);
                // Read once into a local, so the missing-entry report and the nested validation
                // see the same value.
                NameTreeNodeElement<StreamElement> resources = EntryResources;
                if (resources == null) validation.ReportMissingRequiredEntry();
                if (resources != null) resources.Validate(validation);

                //array of names
                //! required
                validation.Start(PDFNames.LAYOUT);
                IList<string> layout = EntryLayout;
                if (layout == null) validation.ReportMissingRequiredEntry();
                if (layout != null)
                {
                    int count = layout.Count;
                    try
                    {
                        // The context goes on the cached field rather than on the IList view, and
                        // the finally block removes it even if reading an item throws.
                        mEntryLayout.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            // Each item is read while the context is set, but the names are not
                            // compared against any list.
                            string item = layout[i];
                        }
                    }
                    finally
                    {
                        mEntryLayout.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during validation is reported against this navigator instead of
                // reaching the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();

            // Dropping the four cached wrappers makes the next property access rebuild them from
            // the current dictionary.
            mEntryStrings = null;
            mEntryInitialFields = null;
            mEntryResources = null;
            mEntryLayout = null;
        }
    }
}
