/*
 * Wraps a PDF navigator dictionary, exposing each entry as a typed property, reporting which PDF
 * version introduced each key, and checking the dictionary against its rules. Simple properties
 * read and write the dictionary directly. The four complex entries are fetched once and kept in
 * protected fields until ClearCache drops them. Validate walks the keys in a fixed order, calling
 * validation.Start before each so that any report is filed under that key, and recurses into the
 * Strings, InitialFields and Resources trees.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NavigatorElement : Element
	{
		/// <summary>
		/// These four fields cache the wrappers behind EntryStrings, EntryInitialFields,
		/// EntryResources and EntryLayout. Each is filled on the first read of its property and
		/// replaced by its setter. ClearCache resets each to null, so the next read builds it again
		/// from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryStrings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntryInitialFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLayout;

		/// <summary>
		/// New instances are indirect by default; the relation constructor can override this.
		/// </summary>
		public NavigatorElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom; Assign rejects anything but a dictionary, and that failure
		/// becomes an ArgumentException.
		/// </summary>
		public NavigatorElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Atom is not valid.");
		}

		public NavigatorElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("IndirectObject is not valid.");
		}

		/// <summary>
		/// Creates a fresh dictionary in the same host as relation. With Default neither branch
		/// runs, so the indirect setting from the parameterless constructor stands.
		/// </summary>
		public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Accepts the atom only when the base assignment succeeds and the atom is a dictionary.
		/// </summary>
		public override Boolean Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<NavigatorElement>(this, Indirect);
		}

		/// <summary>
		/// Adds the six keys this dictionary must carry, which are the same six that Validate
		/// reports as missing required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "SWF", "Name", "ID", "APIVersion", "Resources", "Layout" });
		}

		/// <summary>
		/// A version from the base class wins. Otherwise Type and Layout map to PDF20, the other
		/// listed keys map to PDF17Extension3, and any other key maps to None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			switch (entry)
			{
				case "SWF":
				case "Name":
				case "Desc":
				case "Category":
				case "ID":
				case "Version":
				case "APIVersion":
				case "LoadType":
				case "Icon":
				case "Locale":
				case "Strings":
				case "InitialFields":
				case "Resources":
					return PDFVersion.PDF17Extension3;
				case "Type":
				case "Layout":
					return PDFVersion.PDF20;
			}
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			// An exception thrown while reading entries is passed to ReportException instead of
			// escaping. The finally block clears the context and calls Finish, even on the early
			// return below.
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context stays set for the reads and nested validations below, and is cleared
				// in the finally block.
				this.ValidationContext = validation;
				validation.Start("Type");
				String t = this.EntryType;
				// An absent Type is allowed; any name other than Navigator is reported.
				switch (t)
				{
					case "Navigator":
						break;
					default:
						if (t != null)
							validation.ReportIncorrectEntryValue(t);
						break;
				}
				validation.Start("SWF");
				if (this.EntrySWF == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Name");
				if (this.EntryName == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Desc");
				// Optional text entries are read but not checked, so an exception from reading one
				// is caught below and reported under its key.
				String z0 = this.EntryDesc;
				validation.Start("Category");
				String z1 = this.EntryCategory;
				validation.Start("ID");
				if (this.EntryID == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Version");
				String z2 = this.EntryVersion;
				validation.Start("APIVersion");
				if (this.EntryAPIVersion == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("LoadType");
				String z3 = this.EntryLoadType;
				// LoadType, when present, must be View or All.
				switch (z3)
				{
					case "View":
					case "All":
						break;
					default:
						if (z3 != null)
							validation.ReportIncorrectEntryValue(z3);
						break;
				}
				validation.Start("Icon");
				String z4 = this.EntryIcon;
				validation.Start("Locale");
				String z5 = this.EntryLocale;
				validation.Start("Strings");
				NameTreeNodeElement<Element> z6 = this.EntryStrings;
				if (z6 != null)
					z6.Validate(validation);
				validation.Start("InitialFields");
				CollectionSchemaElement z7 = this.EntryInitialFields;
				if (z7 != null)
					z7.Validate(validation);
				validation.Start("Resources");
				NameTreeNodeElement<StreamElement> z8 = this.EntryResources;
				// Resources is required; when present it is also validated as a name tree of
				// streams.
				if (z8 == null)
					validation.ReportMissingRequiredEntry();
				if (z8 != null)
					z8.Validate(validation);
				validation.Start("Layout");
				IList<string> z9 = this.EntryLayout;
				if (z9 == null)
					validation.ReportMissingRequiredEntry();
				if (z9 != null)
				{
					// Each name in Layout is read with the array's ValidationContext set, and the
					// finally block clears that context even if a read throws.
					var n = z9.Count;
					string x;
					var atts_x = this.mEntryLayout;
					try
					{
						atts_x.ValidationContext = this.ValidationContext;
						for (var i = 0; i < n; i++)
						{
							x = z9[i];
						}
					}
					finally
					{
						atts_x.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public String EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public String EntrySWF { get { return GetString("SWF"); } set { SetString("SWF", value); } }
		public String EntryName { get { return GetString("Name"); } set { SetString("Name", value); } }
		public String EntryDesc { get { return GetString("Desc"); } set { SetString("Desc", value); } }
		public String EntryCategory { get { return GetString("Category"); } set { SetString("Category", value); } }
		public String EntryID { get { return GetString("ID"); } set { SetString("ID", value); } }
		public String EntryVersion { get { return GetString("Version"); } set { SetString("Version", value); } }
		public String EntryAPIVersion { get { return GetString("APIVersion"); } set { SetString("APIVersion", value); } }
		public String EntryLoadType { get { return GetName("LoadType"); } set { SetName("LoadType", value); } }
		public String EntryIcon { get { return GetString("Icon"); } set { SetString("Icon", value); } }
		public String EntryLocale { get { return GetString("Locale"); } set { SetString("Locale", value); } }

		public NameTreeNodeElement<Element> EntryStrings
		{
			get
			{
				// Read from the dictionary on first access only; the fetched tree then has its
				// ElementFactory set to null.
				if (mEntryStrings == null)
				{
					mEntryStrings = GetElement<NameTreeNodeElement<Element>>("Strings", true, null);
					if (mEntryStrings != null)
						mEntryStrings.ElementFactory = null;
				}
				return mEntryStrings;
			}
			set
			{
				// The wrapper returned by SetElement replaces the cache, so later reads see the
				// new value.
				mEntryStrings = SetElement<NameTreeNodeElement<Element>>("Strings", true, null, value);
			}
		}

		public CollectionSchemaElement EntryInitialFields
		{
			get
			{
				if (mEntryInitialFields == null)
				{
					mEntryInitialFields = GetElement<CollectionSchemaElement>("InitialFields", false, null);
				}
				return mEntryInitialFields;
			}
			set
			{
				mEntryInitialFields = SetElement<CollectionSchemaElement>("InitialFields", false, null, value);
			}
		}

		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null);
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

		public IList<string> EntryLayout
		{
			get
			{
				if (mEntryLayout == null)
				{
					// Layout is read as an array of names.
					mEntryLayout = GetAtomicArrayElement<string>("Layout", true, AtomicTypes.Names);
				}
				return mEntryLayout;
			}
			set
			{
				mEntryLayout = SetAtomicArrayElement<string>("Layout", AtomicTypes.Names, mEntryLayout, value);
			}
		}

		/// <summary>
		/// Drops all four cached wrappers so the next property read rebuilds them from the current
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryStrings = null;
			mEntryInitialFields = null;
			mEntryResources = null;
			mEntryLayout = null;
		}
	}
}
