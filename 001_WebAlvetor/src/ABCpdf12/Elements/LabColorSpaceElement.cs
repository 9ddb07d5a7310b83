using System;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Class that represents a /Lab color space
	/// </summary>
	public class LabColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Creates an uninitialized Lab Color Space
		/// </summary>
		public LabColorSpaceElement() : base()
		{
		}

		/// <summary>
		/// Creates a LabColorSpace by wrapping an atom
		/// </summary>
		/// <param name="atom">The PDF atom</param>
		/// <param name="host">ObjectHost for definition</param>
		public LabColorSpaceElement(Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign reports false when the atom cannot back this element; throwing here means a
			// constructed instance is always bound to data.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Creates a LabColorSpace embedded in an IndirectObject
		/// </summary>
		/// <param name="obj">IndirectObject containing atom</param>
		public LabColorSpaceElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a LabColorSpace with default values
		/// </summary>
		/// <param name="relation">An element related to this one</param>
		/// <param name="options">Optional CreationOptions (Direct, Indirect, or Default). Default: Default</param>
		public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct changes placement; Default leaves whatever the
			// base constructor chose.
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Gets the version range for a particular PDF dictionary entry
		/// </summary>
		/// <param name="entry">The PDF dictionary key</param>
		/// <returns>The version range</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class entries win; a zero result means the key is not known above this class,
			// and every other key is then treated as PDF 1.0.
			PDFVersion pdfv = base.GetEntryVersion(entry);
			if (pdfv != 0) return pdfv;
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// Validates this color space and its entries
		/// </summary>
		/// <param name="validation">The validation in progress</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element needs no further checks here, so validation
				// stops before touching the context; the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the base call cannot leave its own context in place;
				// the finally block clears it even when an entry throws.
				ValidationContext = validation;
				// Key Required
				validation.Start(am.bkj(1512991627));
				LabColorSpaceAttributesElement entry = EntryAttributes;
				if (entry == null) validation.ReportMissingRequiredEntry();
				if (entry != null) entry.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the attributes of the color space (required)
		/// </summary>
		public LabColorSpaceAttributesElement EntryAttributes
		{
			// The attributes are addressed by position 1 rather than by key, so this reads the
			// second item of the colour space.
			get { return GetElement<LabColorSpaceAttributesElement>(1, false, null); }
			set { SetElement<LabColorSpaceAttributesElement>(1, false, null, value); }
		}
	}
}
