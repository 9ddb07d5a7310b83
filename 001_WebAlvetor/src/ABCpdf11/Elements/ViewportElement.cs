/*
 * Wraps a PDF viewport dictionary, giving typed access to its Type, BBox, Name, Measure and PtData
 * entries and checking them against a Validation. The BBox and PtData elements are fetched lazily
 * and cached in protected fields, which ClearCache empties so later reads go back to the
 * dictionary. Validation walks the entries in a fixed order, calling validation.Start with each
 * key before reading it so reports are attributed to that key, and recursing into nested elements.
 */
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

namespace WebAlvetor.ABCpdf11.Elements
{
	public class ViewportElement : Element
	{
		#region Declarations
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData;
		#endregion

		#region Constructors
		public ViewportElement() : base()
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, for example when it is not a
		/// dictionary.
		/// </summary>
		public ViewportElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.sNoAssign);
		}
		public ViewportElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.sNoAssign);
		}
		/// <summary>
		/// CreationOptions.Default leaves Indirect as the base constructor set it; only Indirect or
		/// Direct override it. The new object is created in the same host as relation.
		/// </summary>
		public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// base.Assign runs first; the result is true only if it succeeds and the atom is a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<ViewportElement>(this, Indirect);
		}
		#endregion

		#region Parsing
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// BBox is appended after whatever the base class added, so the list holds both.
			entries.AddRange(new[] { "BBox" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence; keys not listed here return what
			// the base gave, which is Unspecified.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unspecified)
				return retVal;
			switch (entry)
			{
				case "Type":
				case "BBox":
				case "Name":
				case "Measure":
					retVal = PDFVersion.PDF10;
					break;
				case "PtData":
					retVal = PDFVersion.PDF17Extension3;
					break;
			}
			return retVal;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still passes through the finally block, so ValidationContext is
				// cleared and Finish is called on every path.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				switch (EntryType)
				{
					case "Viewport": break;
					default:
						// An absent Type is allowed; only a present value other than Viewport is
						// reported.
						if (EntryType != null)
							validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("BBox");
				RectangleElement EntryBBoxA = EntryBBox;
				// A missing BBox is reported, but validation carries on with the remaining
				// entries.
				if (EntryBBoxA == null)
					validation.ReportMissingRequiredEntry();
				if (EntryBBoxA != null)
				{
					EntryBBoxA.Validate(validation);
				}
				validation.Start("Name");
				_ = EntryName;
				validation.Start("Measure");
				MeasureElement EntryMeasureA = EntryMeasure;
				if (EntryMeasureA != null)
				{
					EntryMeasureA.Validate(validation);
				}
				validation.Start("PtData");
				PointDataElement EntryPtDataA = EntryPtData;
				if (EntryPtDataA != null)
				{
					EntryPtDataA.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Any exception from reading or validating an entry is recorded against this
				// element instead of reaching the caller.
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
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		public RectangleElement EntryBBox
		{
			get { return mEntryBBox ?? (mEntryBBox = GetElement<RectangleElement>("BBox", false, null)); }
			set { mEntryBBox = SetElement("BBox", false, null, value); }
		}
		public string EntryName
		{
			get { return GetString("Name"); }
			set { SetString("Name", value); }
		}
		public MeasureElement EntryMeasure
		{
			// This getter does not check mEntryMeasure first; each read calls GetElement through
			// the Measure factory and stores the result in the field.
			get { return mEntryMeasure = GetElement("Measure", false, ElementFactories.MeasureElementFactory); }
			set { mEntryMeasure = SetElement("Measure", false, ElementFactories.MeasureElementFactory, value); }
		}
		public PointDataElement EntryPtData
		{
			get { return mEntryPtData ?? (mEntryPtData = GetElement<PointDataElement>("PtData", false, null)); }
			set { mEntryPtData = SetElement("PtData", false, null, value); }
		}
		#endregion

		#region Parent Objects
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBBox = null;
			mEntryMeasure = null;
			mEntryPtData = null;
		}
		#endregion
	}
}
