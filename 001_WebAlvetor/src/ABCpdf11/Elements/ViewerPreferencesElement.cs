using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Elements;
using WebAlvetor.ABCpdf11.Graphics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FontFile;
using WebAlvetor.ABCpdf11.Fonts;

#if true
#pragma warning disable 1591
#endif

namespace WebAlvetor.ABCpdf11.Elements
{
	public class ViewerPreferencesElement : Element
	{
		#region Declarations
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryPrintPageRange;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryEnforce;
		#endregion

		#region Constructors
		public ViewerPreferencesElement() : base()
		{
		}
		public ViewerPreferencesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.sNoAssign);
		}
		public ViewerPreferencesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.sNoAssign);
		}
		public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Object Overrides
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<ViewerPreferencesElement>(this, Indirect);
		}
		#endregion

		#region Parsing
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unspecified)
				return retVal;
			switch (entry)
			{
				case "HideToolbar":
				case "HideMenubar":
				case "HideWindowUI":
				case "CenterWindow":
				case "FitWindow":
					retVal = PDFVersion.PDF10;
					break;
				case "DisplayDocTitle":
					retVal = PDFVersion.PDF14;
					break;
				case "NonFullScreenPageMode":
					retVal = PDFVersion.PDF10;
					break;
				case "Direction":
					retVal = PDFVersion.PDF13;
					break;
				case "ViewArea":
					retVal = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case "ViewClip":
					retVal = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case "PrintArea":
					retVal = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case "PrintClip":
					retVal = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case "PrintScaling":
					retVal = PDFVersion.PDF16;
					break;
				case "Duplex":
					retVal = PDFVersion.PDF17;
					break;
				case "PickTrayByPDFSize":
					retVal = PDFVersion.PDF17;
					break;
				case "PrintPageRange":
					retVal = PDFVersion.PDF17;
					break;
				case "NumCopies":
					retVal = PDFVersion.PDF17;
					break;
				case "Enforce":
					retVal = PDFVersion.PDF17Extension3;
					break;
			}
			return retVal;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("HideToolbar");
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
				switch (EntryNonFullScreenPageMode)
				{
					case "UseNone": break;
					case "UseOutlines": break;
					case "UseThumbs": break;
					case "UseOC": break;
					default:
						if (EntryNonFullScreenPageMode != null)
							validation.ReportIncorrectEntryValue(EntryNonFullScreenPageMode);
						break;
				}
				validation.Start("Direction");
				switch (EntryDirection)
				{
					case "L2R": break;
					case "R2L": break;
					default:
						if (EntryDirection != null)
							validation.ReportIncorrectEntryValue(EntryDirection);
						break;
				}
				validation.Start("ViewArea");
				switch (EntryViewArea)
				{
					case "MediaBox": break;
					case "CropBox": break;
					case "BleedBox": break;
					case "TrimBox": break;
					case "ArtBox": break;
					default:
						if (EntryViewArea != null)
							validation.ReportIncorrectEntryValue(EntryViewArea);
						break;
				}
				validation.Start("ViewClip");
				switch (EntryViewClip)
				{
					case "MediaBox": break;
					case "CropBox": break;
					case "BleedBox": break;
					case "TrimBox": break;
					case "ArtBox": break;
					default:
						if (EntryViewClip != null)
							validation.ReportIncorrectEntryValue(EntryViewClip);
						break;
				}
				validation.Start("PrintArea");
				switch (EntryPrintArea)
				{
					case "MediaBox": break;
					case "CropBox": break;
					case "BleedBox": break;
					case "TrimBox": break;
					case "ArtBox": break;
					default:
						if (EntryPrintArea != null)
							validation.ReportIncorrectEntryValue(EntryPrintArea);
						break;
				}
				validation.Start("PrintClip");
				switch (EntryPrintClip)
				{
					case "MediaBox": break;
					case "CropBox": break;
					case "BleedBox": break;
					case "TrimBox": break;
					case "ArtBox": break;
					default:
						if (EntryPrintClip != null)
							validation.ReportIncorrectEntryValue(EntryPrintClip);
						break;
				}
				validation.Start("PrintScaling");
				switch (EntryPrintScaling)
				{
					case "None": break;
					case "AppDefault": break;
					default:
						if (EntryPrintScaling != null)
							validation.ReportIncorrectEntryValue(EntryPrintScaling);
						break;
				}
				validation.Start("Duplex");
				switch (EntryDuplex)
				{
					case "Simplex": break;
					case "DuplexFlipShortEdge": break;
					case "DuplexFlipLongEdge": break;
					default:
						if (EntryDuplex != null)
							validation.ReportIncorrectEntryValue(EntryDuplex);
						break;
				}
				validation.Start("PickTrayByPDFSize");
				_ = EntryPickTrayByPDFSize;
				validation.Start("PrintPageRange");
				IList<int> EntryPrintPageRangeA = EntryPrintPageRange;
				if (EntryPrintPageRangeA != null)
					try
					{
						mEntryPrintPageRange.ValidationContext = ValidationContext;
						int EntryPrintPageRangeC = EntryPrintPageRangeA.Count;
						for (int EntryPrintPageRangeB = 0; EntryPrintPageRangeB < EntryPrintPageRangeC; ++EntryPrintPageRangeB)
						{
							int EntryPrintPageRangeD = EntryPrintPageRangeA[EntryPrintPageRangeB];
						}
					}
					finally
					{
						mEntryPrintPageRange.ValidationContext = null;
					}
				validation.Start("NumCopies");
				_ = EntryNumCopies;
				validation.Start("Enforce");
				IList<string> EntryEnforceA = EntryEnforce;
				if (EntryEnforceA != null)
					try
					{
						mEntryEnforce.ValidationContext = ValidationContext;
						int EntryEnforceC = EntryEnforceA.Count;
						for (int EntryEnforceB = 0; EntryEnforceB < EntryEnforceC; ++EntryEnforceB)
						{
							string EntryEnforceD = EntryEnforceA[EntryEnforceB];
							switch (EntryEnforceD)
							{
								case "PrintScaling": break;
								default:
									if (EntryEnforceD != null)
										validation.ReportIncorrectEntryValue(EntryEnforceD);
									break;
							}
						}
					}
					finally
					{
						mEntryEnforce.ValidationContext = null;
					}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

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
		public IList<int> EntryPrintPageRange
		{
			get { return mEntryPrintPageRange ?? (mEntryPrintPageRange = GetAtomicArrayElement<int>("PrintPageRange", false, AtomicTypes.Numbers)); }
			set { mEntryPrintPageRange = SetAtomicArrayElement("PrintPageRange", AtomicTypes.Numbers, mEntryPrintPageRange, value); }
		}
		public int? EntryNumCopies
		{
			get { return GetNum("NumCopies"); }
			set { SetNum("NumCopies", value); }
		}
		public IList<string> EntryEnforce
		{
			get { return mEntryEnforce ?? (mEntryEnforce = GetAtomicArrayElement<string>("Enforce", false, AtomicTypes.Names)); }
			set { mEntryEnforce = SetAtomicArrayElement("Enforce", AtomicTypes.Names, mEntryEnforce, value); }
		}
		#endregion

		#region Parent Objects
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPrintPageRange = null;
			mEntryEnforce = null;
		}
		#endregion
	}
}
