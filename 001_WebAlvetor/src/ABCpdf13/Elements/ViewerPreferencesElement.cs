/*
 * Presents a dictionary atom as typed viewer-preference entries: flags, names, a list of page
 * numbers, a copy count and a list of names. Each entry is read and written through the base
 * Element's Get/Set helpers under a Names key. GetEntryVersion asks the base class first and then
 * maps each known entry to a PDFVersion value. Validate visits the entries in a fixed order and
 * reports any name outside the allowed set. The two array entries are cached in fields that the
 * setters replace and ClearCache drops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Interactive;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class ViewerPreferencesElement : Element
	{
		#region Instantiation / Destruction
		public ViewerPreferencesElement() : base()
		{
		}
		/// <summary>
		/// Wraps an existing atom stored in host and throws ArgumentException when Assign refuses
		/// it, for example when the atom is not a dictionary.
		/// </summary>
		public ViewerPreferencesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidAtom);
		}
		/// <summary>
		/// Wraps a whole indirect object; a false result from Assign(obj) becomes an
		/// ArgumentException.
		/// </summary>
		public ViewerPreferencesElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidIndirectObject);
		}
		/// <summary>
		/// Creates a new dictionary in relation's host. CreationOptions.Default changes nothing, so
		/// Indirect keeps the value the parameterless constructor left. relation must not be null,
		/// because its Host is read.
		/// </summary>
		public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Extensibility
		/// <summary>
		/// The &amp;&amp; short-circuits, so the dictionary test runs only after base.Assign
		/// succeeds; a non-dictionary atom makes the call return false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
		/// <summary>
		/// The copy is made with the current Indirect setting.
		/// </summary>
		public override object Clone() => Clone<ViewerPreferencesElement>(this, Indirect);
		/// <summary>
		/// A non-None answer from the base class is returned as is. Otherwise the switch raises the
		/// None starting value for known entries, and unknown entries stay None. For example,
		/// DisplayDocTitle gives PDF14 and Enforce gives PDF17Extension3.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case Names.HideToolbar: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.HideMenubar: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.HideWindowUI: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.FitWindow: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.CenterWindow: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.DisplayDocTitle: PDFVersion.PDF14.AssignIfGreaterThan(ref version); break;
				case Names.NonFullScreenPageMode: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.Direction: PDFVersion.PDF13.AssignIfGreaterThan(ref version); break;
				// The OR packs a version and the PDF20Deprecated flag into one value, shared by
				// the four area and clip entries.
				case Names.ViewArea: (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated).AssignIfGreaterThan(ref version); break;
				case Names.ViewClip: (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated).AssignIfGreaterThan(ref version); break;
				case Names.PrintArea: (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated).AssignIfGreaterThan(ref version); break;
				case Names.PrintClip: (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated).AssignIfGreaterThan(ref version); break;
				case Names.PrintScaling: PDFVersion.PDF16.AssignIfGreaterThan(ref version); break;
				case Names.Duplex: PDFVersion.PDF17.AssignIfGreaterThan(ref version); break;
				case Names.PickTrayByPDFSize: PDFVersion.PDF17.AssignIfGreaterThan(ref version); break;
				case Names.PrintPageRange: PDFVersion.PDF17.AssignIfGreaterThan(ref version); break;
				case Names.NumCopies: PDFVersion.PDF17.AssignIfGreaterThan(ref version); break;
				case Names.Enforce: PDFVersion.PDF17Extension3.AssignIfGreaterThan(ref version); break;
			}

			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here on a false Start still runs the finally block, so Finish(this) is
				// called once Start(this) has been called.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after the base checks and is cleared in finally, even
				// when an exception was caught.
				ValidationContext = validation;
				// Start(name) selects the entry that later reports refer to. For boolean entries
				// the getter is read and the value discarded, with no further check.
				validation.Start(Names.HideToolbar); { var value = EntryHideToolbar; }
				validation.Start(Names.HideMenubar); { var value = EntryHideMenubar; }
				validation.Start(Names.HideWindowUI); { var value = EntryHideWindowUI; }
				validation.Start(Names.FitWindow); { var value = EntryFitWindow; }
				validation.Start(Names.CenterWindow); { var value = EntryCenterWindow; }
				validation.Start(Names.DisplayDocTitle); { var value = EntryDisplayDocTitle; }
				// A null value means the entry is absent and is not reported. A present name
				// outside the four listed page modes goes to ReportIncorrectEntryValue.
				validation.Start(Names.NonFullScreenPageMode); { var value = EntryNonFullScreenPageMode; switch (value) { case Names.UseNone: case Names.UseOutlines: case Names.UseThumbnails: case Names.UseOC: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.Direction); { var value = EntryDirection; switch (value) { case Names.L2R: case Names.R2L: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				// The four area and clip entries accept the same five page-boundary names.
				validation.Start(Names.ViewArea); { var value = EntryViewArea; switch (value) { case PageBoundaries.MediaBox: case PageBoundaries.BleedBox: case PageBoundaries.CropBox: case PageBoundaries.TrimBox: case PageBoundaries.ArtBox: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.ViewClip); { var value = EntryViewClip; switch (value) { case PageBoundaries.MediaBox: case PageBoundaries.BleedBox: case PageBoundaries.CropBox: case PageBoundaries.TrimBox: case PageBoundaries.ArtBox: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.PrintArea); { var value = EntryPrintArea; switch (value) { case PageBoundaries.MediaBox: case PageBoundaries.BleedBox: case PageBoundaries.CropBox: case PageBoundaries.TrimBox: case PageBoundaries.ArtBox: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.PrintClip); { var value = EntryPrintClip; switch (value) { case PageBoundaries.MediaBox: case PageBoundaries.BleedBox: case PageBoundaries.CropBox: case PageBoundaries.TrimBox: case PageBoundaries.ArtBox: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.PrintScaling); { var value = EntryPrintScaling; switch (value) { case Names.None: case Names.AppDefault: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.Duplex); { var value = EntryDuplex; switch (value) { case Names.Simplex: case Names.DuplexFlipShortEdge: case Names.DuplexFlipLongEdge: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.PickTrayByPDFSize); { var value = EntryPickTrayByPDFSize; }
				// list is the cached mEntryPrintPageRange, so the field is non-null inside this
				// block. It carries the validation context only while the items are read, and
				// finally detaches it even if an item read throws. Items are not range-checked.
				validation.Start(Names.PrintPageRange); { var list = EntryPrintPageRange; if (list != null) { try { mEntryPrintPageRange.ValidationContext = ValidationContext; var n=list.Count; for (int i = 0; i < n; i++) { var value = list[i]; } } finally { mEntryPrintPageRange.ValidationContext = null; } } }
				validation.Start(Names.NumCopies); { var value = EntryNumCopies; }
				// Each Enforce item must be Names.PrintScaling; a null item is skipped and every
				// other item is reported.
				validation.Start(Names.Enforce); { var list = EntryEnforce; if (list != null) { try { mEntryEnforce.ValidationContext = ValidationContext; var n = list.Count; for (int i = 0; i < n; i++) {
							var value = list[i];
							switch (value)
							{
								case Names.PrintScaling:
									break;
								default:
									if (value != null) validation.ReportIncorrectEntryValue(value);
									break;
							}
						} } finally { mEntryEnforce.ValidationContext = null; } } }
			}
			catch (Exception x)
			{
				// Any exception during validation is recorded against this element instead of
				// escaping to the caller.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Typed Entries
		/// <summary>
		/// Validate treats a null from these nullable getters as an absent entry.
		/// </summary>
		public bool? EntryHideToolbar
		{ get { return GetBool(Names.HideToolbar); } set { SetBool(Names.HideToolbar, value); } }
		public bool? EntryHideMenubar
		{ get { return GetBool(Names.HideMenubar); } set { SetBool(Names.HideMenubar, value); } }
		public bool? EntryHideWindowUI
		{ get { return GetBool(Names.HideWindowUI); } set { SetBool(Names.HideWindowUI, value); } }
		public bool? EntryFitWindow
		{ get { return GetBool(Names.FitWindow); } set { SetBool(Names.FitWindow, value); } }
		public bool? EntryCenterWindow
		{ get { return GetBool(Names.CenterWindow); } set { SetBool(Names.CenterWindow, value); } }
		public bool? EntryDisplayDocTitle
		{ get { return GetBool(Names.DisplayDocTitle); } set { SetBool(Names.DisplayDocTitle, value); } }
		public string EntryNonFullScreenPageMode
		{ get { return GetName(Names.NonFullScreenPageMode); } set { SetName(Names.NonFullScreenPageMode, value); } }
		public string EntryDirection
		{ get { return GetName(Names.Direction); } set { SetName(Names.Direction, value); } }
		public string EntryViewArea
		{ get { return GetName(Names.ViewArea); } set { SetName(Names.ViewArea, value); } }
		public string EntryViewClip
		{ get { return GetName(Names.ViewClip); } set { SetName(Names.ViewClip, value); } }
		public string EntryPrintArea
		{ get { return GetName(Names.PrintArea); } set { SetName(Names.PrintArea, value); } }
		public string EntryPrintClip
		{ get { return GetName(Names.PrintClip); } set { SetName(Names.PrintClip, value); } }
		public string EntryPrintScaling
		{ get { return GetName(Names.PrintScaling); } set { SetName(Names.PrintScaling, value); } }
		public string EntryDuplex
		{ get { return GetName(Names.Duplex); } set { SetName(Names.Duplex, value); } }
		public bool? EntryPickTrayByPDFSize
		{ get { return GetBool(Names.PickTrayByPDFSize); } set { SetBool(Names.PickTrayByPDFSize, value); } }
		/// <summary>
		/// Lazily built wrapper for the PrintPageRange array, replaced by the setter's return value
		/// and dropped by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryPrintPageRange;
		/// <summary>
		/// If GetAtomicArrayElement returns null the field stays null, so each later read retries
		/// the lookup.
		/// </summary>
		public IList<int> EntryPrintPageRange
		{ get { if (mEntryPrintPageRange == null) mEntryPrintPageRange = GetAtomicArrayElement<int>(Names.PrintPageRange, false, AtomicTypes.Numbers); return mEntryPrintPageRange; } set { this.mEntryPrintPageRange = SetAtomicArrayElement<int>(Names.PrintPageRange, AtomicTypes.Numbers, this.mEntryPrintPageRange, value); } }
		public int? EntryNumCopies
		{ get { return GetNum(Names.NumCopies); } set { SetNum(Names.NumCopies, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryEnforce;
		public IList<string> EntryEnforce
		{ get { if (mEntryEnforce == null) mEntryEnforce = GetAtomicArrayElement<string>(Names.Enforce, false, AtomicTypes.Names); return mEntryEnforce; } set { this.mEntryEnforce = SetAtomicArrayElement<string>(Names.Enforce, AtomicTypes.Names, this.mEntryEnforce, value); } }
		#endregion

		#region Cache
		/// <summary>
		/// Base state is cleared first, then the two array wrappers, so the next getter call builds
		/// them again from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPrintPageRange = null;
			mEntryEnforce = null;
		}
		#endregion
	}
}
