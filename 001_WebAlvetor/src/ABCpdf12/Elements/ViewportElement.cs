/*
 * Wraps a PDF viewport dictionary: a BBox rectangle plus an optional name, measure and point data.
 * The three sub-element entries are cached in fields after they are first read, and ClearCache
 * releases them. GetRequiredEntries marks BBox as mandatory. Validate checks the Type name,
 * reports a missing BBox and validates each sub-element that is present.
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
    [AtomType(PDFTypes.Viewport)]
	public class ViewportElement : Element
	{
		public ViewportElement() : base()
		{}

		/// <summary>
		/// Throws ArgumentException when Assign fails, including when the atom is not a dictionary.
		/// </summary>
		public ViewportElement(Atom atom, IndirectObject host) : this()
		{
		    if (Assign(atom, host) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_a1uX7_vMKn8_O7x1P()));
		}

		public ViewportElement(IndirectObject obj) : this()
		{
		    if (Assign(obj) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_OYu6k_B0n4f_GYF90()));
		}

		/// <summary>
		/// Creates a new element in relation's host. Default keeps the Indirect setting from the
		/// base constructor.
		/// </summary>
		public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

		public override Object Clone()
		{
			return Clone<ViewportElement>(this, Indirect);
		}

		/// <summary>
		/// Appends to the base list, so the base class's required entries come first and BBox last.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new []{"BBox"});
		}

		/// <summary>
		/// The base answer wins. Of the keys listed here, only PtData needs more than PDF 1.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			switch (entry)
			{
				case "Type":
				case "BBox":
				case "Name":
				case "Measure":
					return PDFVersion.PDF10;
				case "PtData":
					return PDFVersion.PDF17Extension3;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start("Type");
                // Type is optional, but when present it must be exactly the name Viewport.
                string strType = EntryType;
                switch (strType)
                {
					case "Viewport":
	                case null: break;
					default: validation.ReportIncorrectEntryValue(EntryType); break;
                }
                
				validation.Start("BBox");
                RectangleElement BBox = EntryBBox;
                // A missing BBox is reported and its validation is skipped. A BBox that is present
                // is validated within the same Validation pass.
                if (BBox == null)
					validation.ReportMissingRequiredEntry();
				if (BBox != null)
					BBox.Validate(validation);
				
				validation.Start("Name");
                _ = EntryName;
				
				validation.Start("Measure");
                MeasureElement Measure = EntryMeasure;
                if (Measure != null)
                    Measure.Validate(validation);
                
				validation.Start("PtData");
                PointDataElement PtData = EntryPtData;
                if (PtData != null)
                    PtData.Validate(validation);
				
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

		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox = null;
		public RectangleElement EntryBBox
		{
			get { return mEntryBBox ??= GetElement<RectangleElement>("BBox"); }
			set { mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
		}

		public string EntryName
		{
			get { return GetString("Name"); }
			set { SetString("Name", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		public MeasureElement EntryMeasure
		{
			// Unlike BBox and PtData, Measure is read and written through MeasureElementFactory
			// instead of the default element creation.
			get { return mEntryMeasure ??= GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory); }
			set { mEntryMeasure = SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData = null;
		public PointDataElement EntryPtData
		{
			get { return mEntryPtData ??= GetElement<PointDataElement>("PtData"); }
			set { mEntryPtData = SetElement<PointDataElement>("PtData", false, null, value); }
		}
		
		#endregion
		//========================================================================
		public override void ClearCache()
		{
			// Resets the three cached sub-elements so later reads go back to the dictionary.
			base.ClearCache();
			mEntryBBox = null;
			mEntryMeasure = null;
			mEntryPtData = null;
		}
	}
}
