/*
 * Presents a dictionary as a Type name, a required BBox rectangle, a Name string and nested
 * Measure and PtData elements. Child elements are created on first access and cached in fields
 * until ClearCache. Validate checks Type against Names.Viewport, reports a missing BBox and
 * recurses into each child that is present. GetRequiredEntries adds BBox to the base list.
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
	public partial class ViewportElement : Element
	{
		#region Instantiation / Destruction
		public ViewportElement() : base()
		{
		}
		public ViewportElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidAtom);
		}
		public ViewportElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidIndirectObject);
		}
		/// <summary>
		/// Indirect is changed only for the Indirect and Direct options; the new dictionary is
		/// created in relation's host.
		/// </summary>
		public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Extensibility
		public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
		public override object Clone() => Clone<ViewportElement>(this, Indirect);
		/// <summary>
		/// Appends to the list the base class has already filled, so required entries accumulate
		/// along the inheritance chain.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { Names.BBox });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case Names.Type: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.BBox: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.Name: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.Measure: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				// PtData is the only entry here mapped above PDF10.
				case Names.PtData: PDFVersion.PDF17Extension3.AssignIfGreaterThan(ref version); break;
			}

			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// An absent Type passes; a present Type other than Names.Viewport is reported.
				validation.Start(Names.Type); { var value = EntryType; switch (value) { case Names.Viewport: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.BBox); { var value = EntryBBox;
					// A missing BBox is reported, and the null-conditional call below then skips
					// child validation instead of throwing.
					if (value == null) validation.ReportMissingRequiredEntry();
					value?.Validate(validation); }
				validation.Start(Names.Name); { var value = EntryName; }
				// Children validate with the same Validation object, so their reports join this
				// run.
				validation.Start(Names.Measure); { var value = EntryMeasure; value?.Validate(validation); }
				validation.Start(Names.PtData); { var value = EntryPtData; value?.Validate(validation); }
			}
			catch (Exception x)
			{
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
		public string EntryType
		{ get { return GetName(Names.Type); } set { SetName(Names.Type, value); } }
		/// <summary>
		/// Cached BBox wrapper; the getter fills it on first read and ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryBBox;
		public RectangleElement EntryBBox
		{ get { if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(Names.BBox, false); return mEntryBBox; } set { this.mEntryBBox = SetElement<RectangleElement>(Names.BBox, false, null, value); } }
		public string EntryName
		{ get { return GetString(Names.Name); } set { SetString(Names.Name, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasureElement mEntryMeasure;
		/// <summary>
		/// Measure passes MeasureElementFactory to both GetElement and SetElement, while BBox and
		/// PtData pass no factory on set.
		/// </summary>
		public MeasureElement EntryMeasure
		{ get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(Names.Measure, false, ElementFactories.MeasureElementFactory); return mEntryMeasure; } set { this.mEntryMeasure = SetElement<Elements.MeasureElement>(Names.Measure, false, ElementFactories.MeasureElementFactory, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PointDataElement mEntryPtData;
		public PointDataElement EntryPtData
		{ get { if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(Names.PtData, false); return mEntryPtData; } set { this.mEntryPtData = SetElement<PointDataElement>(Names.PtData, false, null, value); } }
		#endregion

		#region Cache
		/// <summary>
		/// Resetting all three child fields makes the next read rebuild them from the dictionary.
		/// </summary>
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
