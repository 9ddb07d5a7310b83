using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Class that represents a launch action
	/// </summary>
	public class LaunchActionElement : ActionElement
	{

		/// <summary>
		/// Creates an uninitialized LaunchAction
		/// </summary>
		public LaunchActionElement() : base()
		{
		}

		/// <summary>
		/// Creates a LaunchAction by wrapping an atom
		/// </summary>
		/// <param name="atom">The PDF atom</param>
		/// <param name="host">ObjectHost for definition</param>
		public LaunchActionElement(Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign reports false when the atom cannot back this element; throwing here means a
			// constructed instance is always bound to data.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Creates a LaunchAction embedded in an IndirectObject
		/// </summary>
		/// <param name="obj">IndirectObject containing atom</param>
		public LaunchActionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a LaunchAction with default values
		/// </summary>
		/// <param name="relation">An element related to this one</param>
		/// <param name="options">Optional CreationOptions (Direct, Indirect, or Default). Default: Default</param>
		public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct changes placement; Default leaves whatever the
			// base constructor chose.
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a copy of this LaunchAction
		/// </summary>
		/// <returns>The copy</returns>
		public override object Clone()
		{
			return Clone<LaunchActionElement>(this, Indirect);
		}

		/// <summary>
		/// Adds the keys of the entries this action requires
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These two keys go after the base action's required keys, so the list keeps the base
			// entries first.
			entries.AddRange(new string[] {am.bkj(1512988249), am.bkj(1512980394)});
		}

		/// <summary>
		/// Gets the version range for a particular PDF dictionary entry
		/// </summary>
		/// <param name="entry">The PDF dictionary key</param>
		/// <returns>The version range</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class entries win; a zero result means the key is not known above this class
			// and falls through to this list.
			PDFVersion pdfv = base.GetEntryVersion(entry);
			if (pdfv != 0) return pdfv;
			if ((entry == am.bkj(1512988249))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1512980394))) return PDFVersion.PDF10;
			// These three platform entries carry the deprecated flag together with PDF 1.0, so
			// they are valid from 1.0 and reported as deprecated for PDF 2.0.
			if ((entry == am.bkj(1513009007))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1512980408))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1512980406))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1513011178))) return PDFVersion.PDF12;
			// An unknown key returns the base result, which is zero here.
			return pdfv;
		}

		/// <summary>
		/// Validates this action and its entries
		/// </summary>
		/// <param name="validation">The validation in progress</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Key Required
				validation.Start(am.bkj(1512988249));
				string entry = EntryS;
				if (entry == null) validation.ReportMissingRequiredEntry();
				// A present value other than the one expected for this action type is reported,
				// while a missing value is reported only once, as missing.
				if (entry != am.bkj(1512993127) && entry != null) validation.ReportIncorrectEntryValue((string) entry);
				// Key No_Default_Value
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement entry2 = EntryF;
				if (entry2 != null) entry2.Validate(validation);
				// Key No_Default_Value
				validation.Start(am.bkj(1513009007));
				Element entry3 = EntryWin;
				if (entry3 != null) entry3.Validate(validation);
				// Key No_Default_Value
				validation.Start(am.bkj(1512980408));
				Element entry4 = EntryMac;
				// The Mac and Unix entries are only marked as seen, not validated, so their
				// contents are never checked here.
				if (entry4 != null && ValidationContext != null) ValidationContext.Seen(entry4.Ref);
				// Key No_Default_Value
				validation.Start(am.bkj(1512980406));
				Element entry5 = EntryUnix;
				if (entry5 != null && ValidationContext != null) ValidationContext.Seen(entry5.Ref);
				// Key No_Default_Value
				validation.Start(am.bkj(1513011178));
				// Reading the value is the only check; a value of the wrong type would surface
				// through the catch below.
				bool? entry6 = EntryNewWindow;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the file specification of the application to launch
		/// </summary>
		public FileSpecificationElement EntryF
		{
			// The element is cached after the first read; ClearCache must reset the field or stale
			// data is returned after the dictionary changes.
			get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory); return mEntryF; }
			// The setter stores what SetElement returns, so the cache holds the element actually
			// written to the dictionary.
			set { mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		/// <summary>
		/// Gets or sets the Windows-specific launch parameters
		/// </summary>
		public Element EntryWin
		{
			get { if (mEntryWin == null) mEntryWin = GetElement<Element>(am.bkj(1513009007), false, null); return mEntryWin; }
			set { mEntryWin = SetElement<Element>(am.bkj(1513009007), false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWin;

		/// <summary>
		/// Gets or sets the Mac-specific launch parameters
		/// </summary>
		public Element EntryMac
		{
			get { if (mEntryMac == null) mEntryMac = GetElement<Element>(am.bkj(1512980408), false, null); return mEntryMac; }
			set { mEntryMac = SetElement<Element>(am.bkj(1512980408), false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMac;

		/// <summary>
		/// Gets or sets the Unix-specific launch parameters
		/// </summary>
		public Element EntryUnix
		{
			get { if (mEntryUnix == null) mEntryUnix = GetElement<Element>(am.bkj(1512980406), false, null); return mEntryUnix; }
			set { mEntryUnix = SetElement<Element>(am.bkj(1512980406), false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryUnix;

		/// <summary>
		/// Gets or sets whether the target is opened in a new window
		/// </summary>
		public bool? EntryNewWindow
		{
			get { return GetBool(am.bkj(1513011178)); }
			set { SetBool(am.bkj(1513011178), value); }
		}

		/// <summary>
		/// Clears all cached data for this object
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry field must be cleared here; a new cached entry left out would
			// survive a cache clear.
			base.ClearCache();
			mEntryF = null;
			mEntryWin = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
