/*
 * Wraps a PDF viewer preferences dictionary and exposes each key as a typed Entry property that
 * reads and writes the dictionary through the base Element helpers. The two array entries,
 * PrintPageRange and Enforce, are cached in fields after they are first read, and ClearCache drops
 * them again. When the base class reports no version for a key, GetEntryVersion maps it to the PDF
 * version that introduced it. Validate walks the keys in a fixed order and reports to the supplied
 * Validation any value outside the allowed name sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12;

#pragma warning disable 1591 // disable warnings on XML comments not being present

namespace WebAlvetor.ABCpdf12.Elements
{
    [AtomType(PDFTypes.ViewerPreferences)]
	public class ViewerPreferencesElement : Element
	{
		public ViewerPreferencesElement() : base()
		{}

		/// <summary>
		/// Wraps an existing atom held by a host. A failed Assign, including one whose atom is not
		/// a dictionary, ends construction with an ArgumentException.
		/// </summary>
		public ViewerPreferencesElement(Atom atom, IndirectObject host) : this()
		{
		    if (Assign(atom, host) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_a1uX7_vMKn8_O7x1P()));
		}

		/// <summary>
		/// Takes the atom from an indirect object and otherwise behaves like the atom and host
		/// constructor, throwing ArgumentException when Assign rejects it.
		/// </summary>
		public ViewerPreferencesElement(IndirectObject obj) : this()
		{
		    if (Assign(obj) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_OYu6k_B0n4f_GYF90()));
		}

		/// <summary>
		/// Builds a new element in the same host as relation. Default leaves Indirect as the base
		/// constructor set it, and only the Indirect and Direct options force a value. A null
		/// relation fails at relation.Host.
		/// </summary>
		public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// Both conditions must hold: the base assignment must succeed and the assigned atom must
		/// be a dictionary. The &amp;&amp; skips the type test when the base call fails.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override Object Clone()
		{
			return Clone<ViewerPreferencesElement>(this, Indirect);
		}

		/// <summary>
		/// The base class answer takes priority, so the switch only sees keys the base reports as
		/// Unknown. Example: with an Unknown base answer, "Duplex" yields PDF17, while an unlisted
		/// key such as "Foo" falls through and returns Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			switch (entry)
			{
				case "HideToolbar":
				case "HideMenubar":
				case "HideWindowUI":
				case "FitWindow":
				case "CenterWindow":
					return PDFVersion.PDF10;
				case "DisplayDocTitle":
					return PDFVersion.PDF14;
				case "NonFullScreenPageMode":
					return PDFVersion.PDF10;
				case "Direction":
					return PDFVersion.PDF13;
				case "ViewArea":
				case "ViewClip":
				case "PrintArea":
				case "PrintClip":
					// Two flags combined: the key was introduced in 1.4 and is marked deprecated
					// in 2.0.
					return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
				case "PrintScaling":
					return PDFVersion.PDF16;
				case "Duplex":
					return PDFVersion.PDF17;
				case "PickTrayByPDFSize":
					return PDFVersion.PDF17;
				case "PrintPageRange":
					return PDFVersion.PDF17;
				case "NumCopies":
					return PDFVersion.PDF17;
				case "Enforce":
					return PDFVersion.PDF17Extension3;
			}
			return version;
		}

		/// <summary>
		/// Each validation.Start(key) comes before that key is read, so the reports that follow
		/// concern that key. An exception is passed to ReportException instead of escaping. The
		/// finally block clears ValidationContext and calls Finish, and it also runs after the
		/// early return when Start(this) returns false.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false)
					return;
				base.Validate(validation);
				// Set only after the base checks and reset in finally, so every entry read below
				// happens with this validation attached.
				ValidationContext = validation;
				
				validation.Start("HideToolbar");
                // The value is discarded; for the plain boolean entries, reading the property
                // while the context is set is the whole check.
                _ = EntryHideToolbar;
				
				validation.Start("HideMenubar");
                _ = EntryHideMenubar;
				
				validation.Start("HideWindowUI");
                _ = EntryHideWindowUI;
				
				validation.Start("FitWindow");
                _ = EntryFitWindow;
				
				validation.Start("CenterWindow");
                _ = EntryCenterWindow;
				
				validation.Start("DisplayDocTitle");
                _ = EntryDisplayDocTitle;
				
				validation.Start("NonFullScreenPageMode");
                // An absent entry (null) passes. Any other name outside the four listed is
                // reported; for example, "FullScreen" is flagged.
                switch (EntryNonFullScreenPageMode)
                {
                    case "UseNone":
                    case "UseOutlines":
                    case "UseThumbs":
                    case "UseOC":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryNonFullScreenPageMode); break;
                }
                
				validation.Start("Direction");
                switch (EntryDirection)
                {
                    case "L2R":
                    case "R2L":
                    case null: break;
					default: validation.ReportIncorrectEntryValue(EntryDirection); break;
                }
                
				validation.Start("ViewArea");
                // ViewArea, ViewClip, PrintArea and PrintClip all accept the same five page box
                // names, or absence.
                string ViewArea = EntryViewArea;
                switch (ViewArea)
                {
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(ViewArea); break;
                }
                
				validation.Start("ViewClip");
                string ViewClip = EntryViewClip;
                switch (ViewClip)
                {
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(ViewClip); break;
                }
                
				validation.Start("PrintArea");
                string PrintArea = EntryPrintArea;
                switch (PrintArea)
                {
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(PrintArea); break;
                }
                
				validation.Start("PrintClip");
                string PrintClip = EntryPrintClip;
                switch (PrintClip)
                {
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(PrintClip); break;
                }
                
				validation.Start("PrintScaling");
                // Apart from absence, only None and AppDefault are accepted.
                switch (EntryPrintScaling)
                {
                    case "None":
                    case "AppDefault":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryPrintScaling); break;
                }
                
                validation.Start("Duplex");
                string Duplex = EntryDuplex;
                switch (Duplex)
                {
                    case "Simplex":
                    case "DuplexFlipShortEdge":
                    case "DuplexFlipLongEdge":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(Duplex); break;
                }
                
				validation.Start("PickTrayByPDFSize");
                _ = EntryPickTrayByPDFSize;
                
				validation.Start("PrintPageRange");
                // The getter has just filled mEntryPrintPageRange, so the field is non-null inside
                // this branch. The array element holds the context only while its items are
                // indexed, and finally detaches it even if an item read throws.
                IList<int> PrintPageRange = EntryPrintPageRange;
                if (PrintPageRange != null)
                {
                    int _PrintPageRange_Count = PrintPageRange.Count;
				    try
				    {
                        mEntryPrintPageRange.ValidationContext = ValidationContext;
                        for (int PrintPageRange_n = 0; PrintPageRange_n < _PrintPageRange_Count; ++PrintPageRange_n)
                            _ = PrintPageRange[PrintPageRange_n];
					}
					finally
					{
                        mEntryPrintPageRange.ValidationContext = null;
					}
                }
                
				validation.Start("NumCopies");
                _ = EntryNumCopies;
                
				validation.Start("Enforce");
                IList<string> Enforce = EntryEnforce;
                if (Enforce != null)
                {
                    int _Enforce_Count = Enforce.Count;
				    try
				    {
                        mEntryEnforce.ValidationContext = ValidationContext;
                        // Each item must be the name PrintScaling or null. For example, an array
                        // holding PrintScaling and Duplex gets a single report, for "Duplex".
                        for (int Enforce_n = 0; Enforce_n < _Enforce_Count; ++Enforce_n)
                        {
                            string Enforce_value = Enforce[Enforce_n];
                            switch (Enforce_value)
                            {
                                case "PrintScaling":
                                case null: break;
                                default: validation.ReportIncorrectEntryValue(Enforce_value); break;
                            }
                        }
					}
					finally
					{
                        mEntryEnforce.ValidationContext = null;
					}
                }
				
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

		//========================================================================
		#region Entries

		public bool? EntryHideToolbar
		{
			get { return GetBool("HideToolbar"); }
			set { SetBool("HideToolbar", value); }
		}

		public bool? EntryHideMenubar
		{
			get { return GetBool("HideMenubar"); }
			set { SetBool("HideMenubar", value); }
		}

		public bool? EntryHideWindowUI
		{
			get { return GetBool("HideWindowUI"); }
			set { SetBool("HideWindowUI", value); }
		}

		public bool? EntryFitWindow
		{
			get { return GetBool("FitWindow"); }
			set { SetBool("FitWindow", value); }
		}

		public bool? EntryCenterWindow
		{
			get { return GetBool("CenterWindow"); }
			set { SetBool("CenterWindow", value); }
		}

		public bool? EntryDisplayDocTitle
		{
			get { return GetBool("DisplayDocTitle"); }
			set { SetBool("DisplayDocTitle", value); }
		}

		public string EntryNonFullScreenPageMode
		{
			get { return GetName("NonFullScreenPageMode"); }
			set { SetName("NonFullScreenPageMode", value); }
		}

		public string EntryDirection
		{
			get { return GetName("Direction"); }
			set { SetName("Direction", value); }
		}

		public string EntryViewArea
		{
			get { return GetName("ViewArea"); }
			set { SetName("ViewArea", value); }
		}

		public string EntryViewClip
		{
			get { return GetName("ViewClip"); }
			set { SetName("ViewClip", value); }
		}

		public string EntryPrintArea
		{
			get { return GetName("PrintArea"); }
			set { SetName("PrintArea", value); }
		}

		public string EntryPrintClip
		{
			get { return GetName("PrintClip"); }
			set { SetName("PrintClip", value); }
		}

		public string EntryPrintScaling
		{
			get { return GetName("PrintScaling"); }
			set { SetName("PrintScaling", value); }
		}

		public string EntryDuplex
		{
			get { return GetName("Duplex"); }
			set { SetName("Duplex", value); }
		}

		public bool? EntryPickTrayByPDFSize
		{
			get { return GetBool("PickTrayByPDFSize"); }
			set { SetBool("PickTrayByPDFSize", value); }
		}

		/// <summary>
		/// Cache for EntryPrintPageRange. Because ??= also stores a null lookup result, an absent
		/// array is looked up again on every access until one is found.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryPrintPageRange = null;
		public IList<int> EntryPrintPageRange
		{
			get { return mEntryPrintPageRange ??= GetAtomicArrayElement<int>("PrintPageRange", false, AtomicTypes.Numbers); }
			// The setter passes the current cached element to the helper and keeps whatever the
			// helper returns as the new cache.
			set { mEntryPrintPageRange = SetAtomicArrayElement<int>("PrintPageRange", AtomicTypes.Numbers, mEntryPrintPageRange, value); }
		}

		public int? EntryNumCopies
		{
			get { return GetNum("NumCopies"); }
			set { SetNum("NumCopies", value); }
		}

		/// <summary>
		/// Cache for EntryEnforce, with the same caching as PrintPageRange but holding name atoms.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryEnforce = null;
		public IList<string> EntryEnforce
		{
			get { return mEntryEnforce ??= GetAtomicArrayElement<string>("Enforce", false, AtomicTypes.Names); }
			set { mEntryEnforce = SetAtomicArrayElement<string>("Enforce", AtomicTypes.Names, mEntryEnforce, value); }
		}
		
		#endregion
		//========================================================================

		public override void ClearCache()
		{
			// Drops both cached arrays after clearing the base cache, so the next access rebuilds
			// them from the dictionary.
			base.ClearCache();
			mEntryPrintPageRange = null;
			mEntryEnforce = null;
		}
	}
}
