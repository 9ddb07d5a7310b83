/*
 * Wraps a PDF collection dictionary and gives typed access to its entries: Type, Schema, D, Sort,
 * View, Navigator, Resources, Colors, Folders and Split. The dictionary-valued entries are read
 * once into protected fields as typed element wrappers, while the name and string entries are read
 * from the dictionary on each access. Validate checks each entry in turn and hands the nested
 * Schema, Sort, Navigator, Resources, Colors, Folders and Split elements their own Validate call
 * with the same Validation object, so problems in the whole subtree are reported together.
 * ClearCache drops the cached wrappers so that later reads go back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// PDF collection entry
	/// </summary>
	public partial class CollectionElement : Element
	{
		/// <summary>
		/// Cached wrappers for the dictionary-valued entries; each is null until its getter finds
		/// the entry, and ClearCache resets all seven.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntrySchema;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSortElement mEntrySort;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigatorElement mEntryNavigator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionColorsElement mEntryColors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryFolders;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSplitElement mEntrySplit;

		/// <summary>
		/// Default construction
		/// </summary>
		public CollectionElement()
		{
		}
		/// <summary>
		/// Atom and host construction
		/// </summary>
		/// <param name="atom">Atom source</param>
		/// <param name="host">Owning pdf document</param>
		public CollectionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails unless the base binding succeeds and the atom is a dictionary, and then
			// this constructor throws.
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.AtomConstructorArgument"));
		}
		/// <summary>
		/// PDF object construction
		/// </summary>
		/// <param name="obj">Object source</param>
		public CollectionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.ObjectConstructorArgument"));
		}
		/// <summary>
		/// Construct entry for relation
		/// </summary>
		public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as it was; Create places the new dictionary in the
			// relation's Host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Construct from Atom and host
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host</param>
		/// <returns>This element</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}
		/// <summary>
		/// Clone this element
		/// </summary>
		/// <returns>A clone of this Element</returns>
		public override object Clone()
		{
			// The clone keeps whether this element is indirect.
			return Clone<CollectionElement>(this, Indirect);
		}
		/// <summary>
		/// Get list of required entries
		/// </summary>
		/// <param name="entries">Required entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This type adds no required entries of its own; Navigator and Folders are optional.
			entries.AddRange(new string[]{});
		}
		/// <summary>
		/// Get entry version information
		/// </summary>
		/// <param name="entry">Entry name</param>
		/// <returns>Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An answer the base class knows wins. Entries not listed fall through with
			// the base result.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			// For example, with the base returning None, "View" maps to PDF10 and "Split" to
			// PDF17Extension3; any other name keeps the base result.
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Schema": return PDFVersion.PDF10;
				case "D": return PDFVersion.PDF10;
				case "Sort": return PDFVersion.PDF10;
				case "View": return PDFVersion.PDF10;
				case "Navigator": return PDFVersion.PDF17Extension3;
				case "Resources": return PDFVersion.PDF17Extension3;
				case "Colors": return PDFVersion.PDF17Extension3;
				case "Folders": return PDFVersion.PDF17Extension3;
				case "Split": return PDFVersion.PDF17Extension3;
			}
			return version;
		}
		/// <summary>
		/// Validate this element
		/// </summary>
		/// <param name="validation">Validation</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block runs on this early return as well, so Finish always pairs with
				// the Start attempt.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string EntryTypeVal = EntryType;
				// An absent Type is allowed; any other name except Collection is reported.
				if (EntryTypeVal != "Collection" &&
					EntryTypeVal != null)
					validation.ReportIncorrectEntryValue(EntryTypeVal);
				validation.Start("Schema");
				CollectionSchemaElement EntrySchemaVal = EntrySchema;
				if (EntrySchemaVal != null)
					EntrySchemaVal.Validate(validation);
				// D is read but not checked further; only an exception thrown while reading it
				// would be reported.
				validation.Start("D");
				string EntryDVal = EntryD;
				validation.Start("Sort");
				CollectionSortElement EntrySortVal = EntrySort;
				if (EntrySortVal != null)
					EntrySortVal.Validate(validation);
				validation.Start("View");
				string EntryViewVal = EntryView;
				// View is accepted only when absent or one of the names D, T, C or H; for example,
				// a View of "X" is reported as an incorrect value.
				if (EntryViewVal != "D" &&
					EntryViewVal != "T" &&
					EntryViewVal != "C" &&
					EntryViewVal != "H" &&
					EntryViewVal != null)
					validation.ReportIncorrectEntryValue(EntryViewVal);
				validation.Start("Navigator");
				NavigatorElement EntryNavigatorVal = EntryNavigator;
				if (EntryNavigatorVal != null)
				{
					// A Navigator stored directly in the dictionary (no Ref) is reported as not
					// indirect, yet it is still validated below, so its own problems are reported
					// as well.
					if (EntryNavigatorVal.Ref == null &&
						ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					EntryNavigatorVal.Validate(validation);
				}
				validation.Start("Resources");
				NameTreeNodeElement<StreamElement> EntryResourcesVal = EntryResources;
				if (EntryResourcesVal != null)
					EntryResourcesVal.Validate(validation);
				validation.Start("Colors");
				CollectionColorsElement EntryColorsVal = EntryColors;
				if (EntryColorsVal != null)
					EntryColorsVal.Validate(validation);
				validation.Start("Folders");
				FolderElement EntryFoldersVal = EntryFolders;
				if (EntryFoldersVal != null)
				{
					// Folders follows the same rule as Navigator: a direct dictionary is reported,
					// then validated anyway.
					if (EntryFoldersVal.Ref == null &&
						ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					EntryFoldersVal.Validate(validation);
				}
				validation.Start("Split");
				CollectionSplitElement EntrySplitVal = EntrySplit;
				if (EntrySplitVal != null)
					EntrySplitVal.Validate(validation);
			}
			catch (Exception exception)
			{
				// An exception from any entry stops the checks that follow and is reported against
				// this collection.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Type value
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Schema value
		/// </summary>
		public CollectionSchemaElement EntrySchema
		{
			get
			{
				// A null result is not cached, so each get retries the lookup while Schema is
				// absent.
				if (mEntrySchema == null)
					mEntrySchema = GetElement<CollectionSchemaElement>("Schema", false, null);
				return mEntrySchema;
			}
			set
			{
				mEntrySchema = SetElement<CollectionSchemaElement>("Schema", false, null, value);
			}
		}
		/// <summary>
		/// D value
		/// </summary>
		public string EntryD
		{
			get
			{
				// String and name entries have no cache field; each get reads the dictionary, so
				// they never go stale after ClearCache.
				return GetString("D");
			}
			set
			{
				SetString("D", value);
			}
		}
		/// <summary>
		/// Sort value
		/// </summary>
		public CollectionSortElement EntrySort
		{
			get
			{
				if (mEntrySort == null)
					mEntrySort = GetElement<CollectionSortElement>("Sort", false, null);
				return mEntrySort;
			}
			set
			{
				mEntrySort = SetElement<CollectionSortElement>("Sort", false, null, value);
			}
		}
		/// <summary>
		/// View value
		/// </summary>
		public string EntryView
		{
			get
			{
				return GetName("View");
			}
			set
			{
				SetName("View", value);
			}
		}
		/// <summary>
		/// Navigator value
		/// </summary>
		public NavigatorElement EntryNavigator
		{
			get
			{
				// Navigator, Resources and Folders are fetched with true where the other element
				// entries pass false.
				if (mEntryNavigator == null)
					mEntryNavigator = GetElement<NavigatorElement>("Navigator", true, null);
				return mEntryNavigator;
			}
			set
			{
				mEntryNavigator = SetElement<NavigatorElement>("Navigator", true, null, value);
			}
		}
		/// <summary>
		/// Resources value
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null);
					// ElementFactory is cleared only when the getter fetches the tree; a node
					// cached through the setter keeps whatever factory it has.
					if (mEntryResources != null)
						mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set
			{
				mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null, value);
			}
		}
		/// <summary>
		/// Colors value
		/// </summary>
		public CollectionColorsElement EntryColors
		{
			get
			{
				if (mEntryColors == null)
					mEntryColors = GetElement<CollectionColorsElement>("Colors", false, null);
				return mEntryColors;
			}
			set
			{
				mEntryColors = SetElement<CollectionColorsElement>("Colors", false, null, value);
			}
		}
		/// <summary>
		/// Folders value
		/// </summary>
		public FolderElement EntryFolders
		{
			get
			{
				if (mEntryFolders == null)
					mEntryFolders = GetElement<FolderElement>("Folders", true, null);
				return mEntryFolders;
			}
			set
			{
				mEntryFolders = SetElement<FolderElement>("Folders", true, null, value);
			}
		}
		/// <summary>
		/// Split value
		/// </summary>
		public CollectionSplitElement EntrySplit
		{
			get
			{
				if (mEntrySplit == null)
					mEntrySplit = GetElement<CollectionSplitElement>("Split", false, null);
				return mEntrySplit;
			}
			set
			{
				mEntrySplit = SetElement<CollectionSplitElement>("Split", false, null, value);
			}
		}
		/// <summary>
		/// Clear cached values
		/// </summary>
		public override void ClearCache()
		{
			// After this, the next get of any element entry reads the dictionary again and builds
			// a new wrapper.
			base.ClearCache();
			mEntrySchema = null;
			mEntrySort = null;
			mEntryNavigator = null;
			mEntryResources = null;
			mEntryColors = null;
			mEntryFolders = null;
			mEntrySplit = null;
		}
	}
}
