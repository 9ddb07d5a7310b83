/*
 * Represents a watermark annotation, adding a Subtype check and an optional FixedPrint element on
 * top of the annotation handling of AnnotationElement. New instances default to indirect objects.
 * Validation runs the base annotation checks first, then requires Subtype to be Watermark and
 * recurses into FixedPrint; the FixedPrint element is cached until ClearCache runs.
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
	public class WatermarkAnnotationElement : AnnotationElement
	{
		#region Declarations
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FixedPrintElement mEntryFixedPrint;
		#endregion

		#region Constructors
		public WatermarkAnnotationElement() : base()
		{
			// Every constructor chains here, so Indirect starts true and CreationOptions.Default
			// keeps it that way; only CreationOptions.Direct turns it off.
			Indirect = true;
		}
		public WatermarkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.sNoAssign);
		}
		/// <summary>
		/// Throws ArgumentException when Assign, inherited from AnnotationElement, rejects the
		/// object.
		/// </summary>
		public WatermarkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.sNoAssign);
		}
        public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Object Overrides
		public override object Clone()
		{
			return Clone<WatermarkAnnotationElement>(this, Indirect);
		}
		#endregion

		#region Parsing
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { "Subtype" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.Unspecified)
				return retVal;
			switch (entry)
			{
				case "Subtype":
					retVal = PDFVersion.PDF10;
					break;
				case "FixedPrint":
					retVal = PDFVersion.PDF10;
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
				validation.Start("Subtype");
				string EntrySubtype = this.EntrySubtype;
				// A null Subtype is reported as missing; the switch then falls to default, where
				// the null check stops a second report. A value such as Text is reported as
				// incorrect.
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry();
				switch (EntrySubtype)
				{
					case "Watermark": break;
					default:
						if (EntrySubtype != null)
							validation.ReportIncorrectEntryValue(EntrySubtype);
						break;
				}
				validation.Start("FixedPrint");
				FixedPrintElement EntryFixedPrintA = EntryFixedPrint;
				if (EntryFixedPrintA != null)
				{
					EntryFixedPrintA.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Exceptions thrown while validating are reported against this annotation rather
				// than thrown.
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
		public FixedPrintElement EntryFixedPrint
		{
			// The FixedPrint element is read once and kept in mEntryFixedPrint; the setter
			// replaces the cached value with what SetElement returns.
			get { return mEntryFixedPrint ?? (mEntryFixedPrint = GetElement<FixedPrintElement>("FixedPrint", false, null)); }
			set { mEntryFixedPrint = SetElement("FixedPrint", false, null, value); }
		}
		#endregion

		#region Parent Objects
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached FixedPrint makes the next read go back to the dictionary.
			mEntryFixedPrint = null;
		}
		#endregion
	}
}
