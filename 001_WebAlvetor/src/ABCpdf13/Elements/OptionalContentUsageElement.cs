/*
 * Exposes two optional-content usage dictionaries as typed elements over an underlying dictionary
 * atom. OptionalContentUsageCreatorElement reads its two string entries directly from the
 * dictionary on every access. OptionalContentUsageElement caches each of its eight
 * sub-dictionaries in a field the first time it is read, and ClearCache drops those cached
 * wrappers. Validate in both classes follows the same protocol: it opens the element with
 * validation.Start, checks each key in a fixed order after announcing it with Start, and always
 * closes with Finish. Any exception raised during validation is reported to the Validation object
 * instead of being thrown.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Resources;
	using WebAlvetor.ABCpdf13.Tokens;

	using ASType = WebAlvetor.ABCpdf13.ObjectSoup.ObjectSoup.tp;
	using AT = WebAlvetor.ABCpdf13.Atoms.Atom;
	using ST = WebAlvetor.ABCpdf13.ObjectSoup.ObjectSoup.st;
	using AW = WebAlvetor.ABCpdf13.Atoms.AtomWrapper;
	using VType = PDFVersion;
	using WebAlvetor.ABCpdf13.ObjectSoup;
	
	/// <summary>
	/// Provides access to the optional content usage creator element.
	/// </summary>
	public class OptionalContentUsageCreatorElement : Element
	{
		#region **Constructors**

		/// <summary>
		/// AnyEntryOK is set only in this class, not in OptionalContentUsageElement. Every other
		/// constructor chains here through : this(), so the flag is already set before Assign or
		/// Create runs.
		/// </summary>
		public OptionalContentUsageCreatorElement()
		{
            AnyEntryOK = true;
		}
		/// <summary>
		/// Binds to an existing atom inside host. If Assign returns false, for example because the
		/// atom is not a dictionary, the constructor throws ArgumentException, so callers never
		/// receive an unbound instance.
		/// </summary>
		public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Same contract as the atom constructor, but it binds to a whole indirect object.
		/// </summary>
		public OptionalContentUsageCreatorElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Only the Indirect and Direct options change the Indirect flag; Default keeps whatever
		/// value the parameterless constructor left. The new dictionary is created in
		/// relation.Host, so it lives in the same host as relation, and a null relation throws when
		/// Host is read.
		/// </summary>
		public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Succeeds only when the base binding succeeds and the bound Atom is a DictAtom. Because
		/// of the &amp;&amp; order, Atom is examined after base.Assign has run.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Passes the current Indirect value, so the copy stays indirect or direct to match the
		/// source.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<OptionalContentUsageCreatorElement>(this, Indirect);
		}

		#endregion

		#region ++GetRequiredEntries ++GetEntryVersion ++Validate ++ClearCache

		/// <summary>
		/// Appends this dictionary's two required keys after whatever the base class lists, so the
		/// base entries come first in the list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1513011538), am.bkj(1512964490) });	// "Creator", "Subtype"
		}

		/// <summary>
		/// The base class gets the first say. The switch runs only when the base returns
		/// PDFUnknown, and a key it does not list falls through and still returns PDFUnknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFUnknown)
				return version;

			switch (entry)
			{
// Key              Type                        Summary     # Table
                #region
				//                Creator         text string  Optional (Req for this appl dict), but advisable.##9.7.4.1    #  (PDF 1.6) The name of the application that created this particular optional content element.
            case am.bkj(1513011538): //"Creator":
                version = PDFVersion.PDF10;
                break;
                #endregion
                #region
//                Subtype         name            Req.        8.11.4.3    #  (PDF 1.6) A name of the design intent of the application that created this optional content element. This is an application-specific name
			case am.bkj(1512964490): //"Subtype":
                version = PDFVersion.PDF10;
                break;
                #endregion
                }
            return version;
		}

		/// <summary>
		/// If validation.Start(this) returns false, the early return still passes through finally,
		/// so Finish is called for every Start. ValidationContext is set after base.Validate and is
		/// cleared in finally, so nested calls made between those points see this validation.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				// Required

				validation.Start(am.bkj(1513011538)); // "Creator"
				// Only presence is checked: a null from GetString or GetName is reported as a
				// missing required entry, and the value itself is not inspected.
				string str = EntryCreator;
				if (str == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1512964490)); // "Subtype"
				str = EntrySubtype;
				if (str == null)
					validation.ReportMissingRequiredEntry();
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Nothing is cached in this class, so clearing defers entirely to the base.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion

		#region **Public**
		/// <summary>
		/// Not cached: every get reads the dictionary again, and every set writes straight through.
		/// EntryCreator is read as a text string, while EntrySubtype is read as a name.
		/// </summary>
		public string EntryCreator { get { return GetString(am.bkj(1513011538)); } set { SetString(am.bkj(1513011538), value); } } // Creator
		public string EntrySubtype { get { return GetName(am.bkj(1512964490)); } set { SetName(am.bkj(1512964490), value); } } // Subtype	

        #endregion
    }

	/// <summary>
	/// Provides access to the optional content usage element.
	/// </summary>
	public class OptionalContentUsageElement : Element
	{
		#region **Variables**

		/// <summary>
		/// Lazily filled caches for the sub-dictionary wrappers. Null means either not read yet,
		/// cleared by ClearCache, or absent from the dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageCreatorElement mEntryCreatorInfo;						// CreatorInfo
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageLanguageElement mEntryLanguage;							// Language
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageExportElement mEntryExport;								// Export
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageZoomElement mEntryZoom;									// Zoom
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePrintElement mEntryPrint;								// Print
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageViewElement mEntryView;									// View
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsageUserElement mEntryUser;									// User
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePageElement mEntryPageElement;							// PageElement 
		#endregion

		#region **Constructors**

		/// <summary>
		/// Unlike the creator element, this leaves AnyEntryOK and Indirect at their base defaults.
		/// </summary>
		public OptionalContentUsageElement()
		{
		}
		public OptionalContentUsageElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}
		public OptionalContentUsageElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}
		public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<OptionalContentUsageElement>(this, Indirect);
		}

		#endregion

        #region ++GetEntryVersion ++Validate ++ClearCache

        /// <summary>
        /// Every key listed here maps to PDF10; for example, "Zoom" skips the base case, matches
        /// its case and returns PDF10. Any other key returns the base result.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFUnknown)
                return version;
            
            switch (entry)
            {
// Key              Type                        Summary     # Table
//                  # Table Text                 Indirect objects are allowed here to define inheritance
//                  #                               4.58    # A set of dictionaries, each of which contains entries that describe the content design intent 
                #region
            case am.bkj(1513006093): //"CreatorInfo":
                version = PDFVersion.PDF10;
                break;
                #endregion
                #region
//                Language            Dictionary  8.11.4.3    # The natural language that the content represents
			case am.bkj(1513006561): //"Language":
                version = PDFVersion.PDF10;
                break;
// Export           Dictionary      8.11.4.4    # Details to be used in managing exporting content
			case am.bkj(1513006576): //"Export":
                version = PDFVersion.PDF10;
                break;
                #endregion
                #region
// Zoom             Dictionary      8.11.4.5    # Used to set the zoom range in which the content is visible
			case am.bkj(1513006541): //"Zoom":
                version = PDFVersion.PDF10;
                break;
// Print            Dictionary      8.11.4.6    # Used to control printing of the content
			case am.bkj(1513006551): //"Print":
                version = PDFVersion.PDF10;
                break;
                #endregion
                #region
// View             Dictionary      8.11.4.7    # Used in defining when to view certain optional content
			case am.bkj(1512991901): //"View":
                version = PDFVersion.PDF10;
                break;
// User             Dictionary      8.11.4.8    # Pertain to content based on user/group membership, as specified in the User dictionary
			case am.bkj(1513006552): //"User":
                version = PDFVersion.PDF10;
                break;
                #endregion
                #region
// PageElement      Dictionary      8.11.4.9    # Specifies that the content is a page element
			case am.bkj(1513006099): //"PageElement":
                version = PDFVersion.PDF10;
                break;
                #endregion
            }

            return version;
        }

        /// <summary>
        /// No entry is required here and this class does not override GetRequiredEntries. An absent
        /// sub-dictionary is therefore silently skipped, and a present one validates itself under
        /// the key just announced with Start.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

				// Start is called before each getter, so a problem found while reading or
				// validating that entry is attributed to that key.
				validation.Start(am.bkj(1513006093)); // "CreatorInfo"
                OptionalContentUsageCreatorElement element = EntryCreatorInfo;
                if (element != null)
                    element.Validate(validation);

				validation.Start(am.bkj(1513006561)); // "Language"
                OptionalContentUsageLanguageElement element2 = EntryLanguage;
                if (element2 != null)
                    element2.Validate(validation);

				validation.Start(am.bkj(1513006576)); // "Export"
                OptionalContentUsageExportElement element3 = EntryExport;
                if (element3 != null)
                    element3.Validate(validation);

				validation.Start(am.bkj(1513006541)); // "Zoom"
                OptionalContentUsageZoomElement element4 = EntryZoom;
                if (element4 != null)
                    element4.Validate(validation);

				validation.Start(am.bkj(1513006551)); // "Print"
                OptionalContentUsagePrintElement element5 = EntryPrint;
                if (element5 != null)
                    element5.Validate(validation);

				validation.Start(am.bkj(1512991901)); // "View"
                OptionalContentUsageViewElement element6 = EntryView;
                if (element6 != null)
                    element6.Validate(validation);

				validation.Start(am.bkj(1513006552)); // "User"
                OptionalContentUsageUserElement element7 = EntryUser;
                if (element7 != null)
                    element7.Validate(validation);

				validation.Start(am.bkj(1513006099)); // "PageElement"
                OptionalContentUsagePageElement element8 = EntryPageElement;
                if (element8 != null)
                    element8.Validate(validation);
            }
            catch (Exception e)
            {
                // Reporting instead of rethrowing means that one broken sub-dictionary stops the
                // remaining entries of this element from being checked, while the caller's
                // validation run continues.
                validation.ReportException(this, e);
            }
            finally
            {
				ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Every cache field must be nulled here so that the next getter re-reads the dictionary. A
        /// new cached entry added to this class also needs a line here, or it would keep a stale
        /// wrapper.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryCreatorInfo = null;
            mEntryLanguage = null;
            mEntryExport = null;
            mEntryZoom = null;
            mEntryPrint = null;
            mEntryView = null;
            mEntryUser = null;
            mEntryPageElement = null;
        }
        #endregion

        #region **Public**
		/// <summary>
		/// The getter calls GetElement only while the field is null. Because a missing entry yields
		/// null, an absent key is looked up again on each access. The setter stores what SetElement
		/// returns, which keeps the cache in step with the dictionary.
		/// </summary>
		public OptionalContentUsageCreatorElement EntryCreatorInfo { get { if (mEntryCreatorInfo == null) mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>(am.bkj(1513006093), false, null); return mEntryCreatorInfo; } set { mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>(am.bkj(1513006093), false, null, value); } } // CreatorInfo
		public OptionalContentUsageLanguageElement EntryLanguage { get { if (mEntryLanguage == null) mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>(am.bkj(1513006561), false, null); return mEntryLanguage; } set { mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>(am.bkj(1513006561), false, null, value); } } // Language
		public OptionalContentUsageExportElement EntryExport { get { if (mEntryExport == null) mEntryExport = GetElement<OptionalContentUsageExportElement>(am.bkj(1513006576), false, null); return mEntryExport; } set { mEntryExport = SetElement<OptionalContentUsageExportElement>(am.bkj(1513006576), false, null, value); } } // Export
		public OptionalContentUsageZoomElement EntryZoom { get { if (mEntryZoom == null) mEntryZoom = GetElement<OptionalContentUsageZoomElement>(am.bkj(1513006541), false, null); return mEntryZoom; } set { mEntryZoom = SetElement<OptionalContentUsageZoomElement>(am.bkj(1513006541), false, null, value); } } // Zoom
		public OptionalContentUsagePrintElement EntryPrint { get { if (mEntryPrint == null) mEntryPrint = GetElement<OptionalContentUsagePrintElement>(am.bkj(1513006551), false, null); return mEntryPrint; } set { mEntryPrint = SetElement<OptionalContentUsagePrintElement>(am.bkj(1513006551), false, null, value); } } // Print
		public OptionalContentUsageViewElement EntryView { get { if (mEntryView == null) mEntryView = GetElement<OptionalContentUsageViewElement>(am.bkj(1512991901), false, null); return mEntryView; } set { mEntryView = SetElement<OptionalContentUsageViewElement>(am.bkj(1512991901), false, null, value); } } // View
		public OptionalContentUsageUserElement EntryUser { get { if (mEntryUser == null) mEntryUser = GetElement<OptionalContentUsageUserElement>(am.bkj(1513006552), false, null); return mEntryUser; } set { mEntryUser = SetElement<OptionalContentUsageUserElement>(am.bkj(1513006552), false, null, value); } } // User
		public OptionalContentUsagePageElement EntryPageElement { get { if (mEntryPageElement == null) mEntryPageElement = GetElement<OptionalContentUsagePageElement>(am.bkj(1513006099), false, null); return mEntryPageElement; } set { mEntryPageElement = SetElement<OptionalContentUsagePageElement>(am.bkj(1513006099), false, null, value); } } // PageElement
		#endregion
    }
}
