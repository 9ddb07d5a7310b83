/*
 * Presents a watermark annotation, extending AnnotationElement with a required Subtype and an
 * optional FixedPrint child. Its parameterless constructor marks it indirect, and it keeps the
 * inherited Assign without adding a dictionary check of its own. Validate runs the base annotation
 * checks first, then requires Subtype to equal Names.Watermark and recurses into FixedPrint.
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
	public partial class WatermarkAnnotationElement : AnnotationElement
	{
		#region Instantiation / Destruction
		/// <summary>
		/// Indirect starts as true; the relation constructor keeps it unless options is Direct.
		/// </summary>
		public WatermarkAnnotationElement() : base() { Indirect = true; }
		public WatermarkAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidAtom);
		}
		public WatermarkAnnotationElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(WebAlvetor.ABCpdf13.Strings.InvalidIndirectObject);
		}
		public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Extensibility
		public override object Clone() => Clone<WatermarkAnnotationElement>(this, Indirect);
		/// <summary>
		/// Adds Subtype to the required list built by AnnotationElement.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { Names.Subtype });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
				case Names.Subtype: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
				case Names.FixedPrint: PDFVersion.PDF10.AssignIfGreaterThan(ref version); break;
			}

			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				// Base annotation checks run before this type's own entries.
				base.Validate(validation);
				ValidationContext = validation;
				// A missing Subtype gets only the missing-entry report, because the switch's
				// default ignores null. A present value other than Names.Watermark is reported as
				// incorrect.
				validation.Start(Names.Subtype); { var value = EntrySubtype; if (value == null) validation.ReportMissingRequiredEntry(); switch (value) { case Names.Watermark: break; default: if (value != null) validation.ReportIncorrectEntryValue(value); break; } }
				validation.Start(Names.FixedPrint); { var value = EntryFixedPrint; value?.Validate(validation); }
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
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FixedPrintElement mEntryFixedPrint;
		/// <summary>
		/// The getter caches the FixedPrint child on first read; the setter replaces the cache with
		/// SetElement's result.
		/// </summary>
		public FixedPrintElement EntryFixedPrint
		{ get { if (mEntryFixedPrint == null) mEntryFixedPrint = GetElement<FixedPrintElement>(Names.FixedPrint, false); return mEntryFixedPrint; } set { this.mEntryFixedPrint = SetElement<FixedPrintElement>(Names.FixedPrint, false, null, value); } }
		#endregion

		#region Cache
		/// <summary>
		/// Only the FixedPrint cache is added to the base clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFixedPrint = null;
		}
		#endregion
	}
}
