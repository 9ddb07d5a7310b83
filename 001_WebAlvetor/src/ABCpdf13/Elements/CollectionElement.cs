using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.PdfWrite;
using WebAlvetor.ABCpdf13.Operators;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed wrapper over a portfolio (collection) dictionary, including the navigator, folders,
	/// colours and split entries.
	/// </summary>
	public class CollectionElement : Element
	{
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
		public CollectionElement() : base()
		{
		}

		public CollectionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<CollectionElement>(this, this.Indirect);
		}

		/// <summary>
		/// Navigator and Folders are optional, so nothing is added to the base list of required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
		}

		/// <summary>
		/// The base class answers first; the older entries map to PDF 1.0 and the navigator-related
		/// ones to PDF 1.7 extension level 3.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// note: calling function relies on having nothing to fall through to here.
			if (entry == "Type") 
				return PDFVersion.PDF10; 
			if (entry == "Schema") 
				return PDFVersion.PDF10; 
			if (entry == "D") 
				return PDFVersion.PDF10; 
			if (entry == "Sort") 
				return PDFVersion.PDF10; 
			if (entry == "View") 
				return PDFVersion.PDF10; 
			if (entry == "Navigator") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "Resources") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "Colors") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "Folders") 
				return PDFVersion.PDF17Extension3; 
			if (entry == "Split") 
				return PDFVersion.PDF17Extension3; 
			return version;
		}

		/// <summary>
		/// Validates this dictionary and recurses into each present child dictionary; exceptions
		/// are reported rather than thrown, and Finish always runs.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start("Type");
string a;
				
string entryType = this.EntryType;
switch (entryType)
{
case "Collection": break;
// A missing Type is accepted; only a present value other than Collection is reported.
default: if (entryType!=null)validation.ReportIncorrectEntryValue(entryType); break;
}
				validation.Start("Schema");
CollectionSchemaElement entrySchema = this.EntrySchema;
if (entrySchema != null) entrySchema.Validate(validation);
				validation.Start("D");
// D is read so any read failure is reported under the D entry; its value is not otherwise checked.
string d = this.EntryD;
				validation.Start("Sort");
CollectionSortElement entrySort = this.EntrySort;
if (entrySort != null) entrySort.Validate(validation);
				validation.Start("View");
a = this.EntryView;
switch (a)
{
case "D": break;
case "T": break;
case "H": break;
case "C": break;
// Only D, T, H and C are accepted; an absent View is not reported.
default: if (a!=null)validation.ReportIncorrectEntryValue(a); break;
}
				validation.Start("Navigator");
NavigatorElement entryNavigator = this.EntryNavigator;
if (entryNavigator != null)
{
// Navigator must be an indirect object; a direct one (no Ref) is reported but still validated.
if (entryNavigator.Ref == null && this.ValidationContext!=null){this.ValidationContext.ReportNotIndirectObject();}
entryNavigator.Validate(validation); 
}
				validation.Start("Resources");
NameTreeNodeElement<StreamElement> entryResources = this.EntryResources;
if (entryResources != null) entryResources.Validate(validation);
				validation.Start("Colors");
CollectionColorsElement entryColors = this.EntryColors;
if (entryColors != null) entryColors.Validate(validation);
				validation.Start("Folders");
FolderElement entryFolders = this.EntryFolders;
if (entryFolders != null)
{
// Folders follows the same rule as Navigator: a direct object is reported, then validated anyway.
if (entryFolders.Ref == null && this.ValidationContext!=null){this.ValidationContext.ReportNotIndirectObject();}
entryFolders.Validate(validation); 
}
				validation.Start("Split");
CollectionSplitElement entrySplit = this.EntrySplit;
if (entrySplit != null) entrySplit.Validate(validation);
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// - V10/0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name
		///
		/// (Required)
		/// The type of PDF object that this dictionary describes; must be Collection for a collection dictionary.
		/// </summary>
		public string EntryType
		{
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}
        /// <summary>
        /// - V10/<see cref="PDFVersion.PDF10"/>?  <see cref="CollectionSchemaElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/>
        ///
        /// (Optional)
        /// A collection schema dictionary defining the fields for this collection.
        ///
        /// This entry shall not be present if the Data entry is present (i.e the Collection Item is stored in an
        /// embedded file's stream dictionary).
        /// </summary>
        public CollectionSchemaElement EntrySchema
		{
			get
			{
				if (this.mEntrySchema == null)
					this.mEntrySchema = this.GetElement<CollectionSchemaElement>("Schema", false); 
				return this.mEntrySchema;
			}
			set
			{
				this.mEntrySchema = this.SetElement<CollectionSchemaElement>("Schema", false, null, value);
			}
		}
		/// <summary>
		/// - V10/0?  <see cref="Atoms.TextAtom"/> Corresponding Type: Text String
		///
		/// (Optional)
		/// Used only if this collection is serialized in XML instead of in PDF. This field specifies the document element name for the collection
		/// item if the Subtype of the embedded file item is XML; if no such name is supplied, the document element name is Item.The value of this string shall consist only of
		/// characters that are valid in XML element names; for example, the string may not contain spaces.
		/// </summary>
		public string EntryD
		{
			get { return this.GetString("D"); }
			set { this.SetString("D", value); }
		}
        /// <summary>
        /// - V10/0?  <see cref="CollectionSortElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/>
        /// (Optional)
        /// A collection sort dictionary specifying the field(s) on which to sort the file attachment collection. If this key is not present, sorting is determined by the conforming reader, but must be by one of the fields defined in this collection for the initial view.
        /// </summary>
		public CollectionSortElement EntrySort
		{
			get
			{
				if (this.mEntrySort == null)
					this.mEntrySort = this.GetElement<CollectionSortElement>("Sort", false); 
				return this.mEntrySort;
			}
			set
			{
				this.mEntrySort = this.SetElement<CollectionSortElement>("Sort", false, null, value);
			}
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name Default Value: H
		///
		/// (Optional)
		/// The collection, if any, that shall be presented first to the user when this document is opened is specified here. The choices are:
		/// D – Detail
		/// T – Tile
		/// H – Hidden
		/// C – Cover sheet
		/// The default view is Hidden.
		/// </summary>
		public string EntryView
		{
			get { return this.GetName("View"); }
			set { this.SetName("View", value); }
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="NavigatorElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/> Corresponding WriteAtom Count: 1 IsIndirect: true
		///
		/// (Required; must be an indirect object)
		/// The navigator is a means of presenting the file attachment collection item as an interactive document or presentation
		/// </summary>
		public NavigatorElement EntryNavigator
		{
			get
			{
				if (this.mEntryNavigator == null)
					this.mEntryNavigator = this.GetElement<NavigatorElement>("Navigator", true); 
				return this.mEntryNavigator;
			}
			set
			{
				this.mEntryNavigator = this.SetElement<NavigatorElement>("Navigator", true, null, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="NameTreeNodeElement{StreamElement}"/> Corresponding Type: Dictionary/<see cref="DictAtom"/> Corresponding WriteAtom Count: 1 IsIndirect: true
		///
		/// (Optional, if absent or the value is null it assumes an empty Name Tree, that is, a minimal Name Tree containing a single empty Kid)
		/// A Name Tree of resources accessed by the navigator as required to present each collection item.
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				if (this.mEntryResources == null)
				{
					this.mEntryResources = this.GetElement<NameTreeNodeElement<StreamElement>>("Resources", true);
					// The factory is cleared only on a freshly read, non-null tree.
					if (this.mEntryResources != null)
						this.mEntryResources.ElementFactory = null;
				}
				return this.mEntryResources;
			}
			set
			{
				this.mEntryResources = this.SetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="CollectionColorsElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/> IsCollection: true
		///
		/// (Optional, if absent or the value is null it assumes a Type of Default)
		/// A Collection Colors Dictionary containing the colors to use with the navigator.
		/// </summary>
		public CollectionColorsElement EntryColors
		{
			get
			{
				if (this.mEntryColors == null)
					this.mEntryColors = this.GetElement<CollectionColorsElement>("Colors", false); 
				return this.mEntryColors;
			}
			set
			{
				this.mEntryColors = this.SetElement<CollectionColorsElement>("Colors", false, null, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="FolderElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/> Corresponding WriteAtom Count: 1 IsIndirect: true
		///
		/// (Required; must be an indirect object)
		/// A Folder object that encapsulates the name space for files for this collection. In general, this name space is arbitrary,
		/// and a complete directory structure and necessary operations are provided so that the Navigator can present the user
		/// with an idea of which items are in which folders.An exception can be made if each file to be referenced in the collection
		/// (that is, one per file specification dictionary in the collection item directory) has just a single path component. In that case,
		/// the Folder object can be omitted because the name of the item may be used as a complete file specification. The
		/// assumption is that each file can stand on its own and is not interrelated (linked) with other files.
		/// </summary>
		public FolderElement EntryFolders
		{
			get
			{
				if (this.mEntryFolders == null)
					this.mEntryFolders = this.GetElement<FolderElement>("Folders", true); 
				return this.mEntryFolders;
			}
			set
			{
				this.mEntryFolders = this.SetElement<FolderElement>("Folders", true, null, value);
			}
		}

		/// <summary>
		/// - V17Extension3/PDFVersion.PDF17Extension3?  <see cref="CollectionSplitElement"/> Corresponding Type: Dictionary/<see cref="DictAtom"/>
		///
		/// (Optional, if absent or the value is null it assumes the document is not split)
		/// A dictionary describing document split and collection rules for this collection.
		/// </summary>
		public CollectionSplitElement EntrySplit
		{
			get
			{
				if (this.mEntrySplit == null)
					this.mEntrySplit = this.GetElement<CollectionSplitElement>("Split", false); 
				return this.mEntrySplit;
			}
			set
			{
				this.mEntrySplit = this.SetElement<CollectionSplitElement>("Split", false, null, value);
			}
		}
		/// <summary>
		/// Drops every cached child wrapper so later reads reflect the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
					this.mEntrySchema = null;
		this.mEntrySort = null;
		this.mEntryNavigator = null;
		this.mEntryResources = null;
		this.mEntryColors = null;
		this.mEntryFolders = null;
		this.mEntrySplit = null;

		}
	}
}
