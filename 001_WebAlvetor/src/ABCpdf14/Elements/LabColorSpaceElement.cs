using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The Lab Colour Space Element.
	/// </summary>
	public class LabColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Standard Constructor.
		/// </summary>
		public LabColorSpaceElement()
		{
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="atom">Source underlying atom.</param>
		/// <param name="host">Host object.</param>
		public LabColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">Source object.</param>
		public LabColorSpaceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">Relation.</param>
		/// <param name="options">Creation options.</param>
		public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With Default, Indirect keeps whatever value the element already had.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			
			if (options == CreationOptions.Direct)
				Indirect = false;
			
			Create(relation.Host);
		}

		/// <summary>
		/// Version Required.
		/// </summary>
		/// <param name="entry">PDF entry name.</param>
		/// <returns>Version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion r = base.GetEntryVersion(entry);
			// A nonzero result from the base class wins. Otherwise every entry, named or not, is
			// reported as needing PDF 1.0, so this method never returns zero.
			if (r != 0)
				return r;
			
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// Element validation.
		/// </summary>
		/// <param name="validation">Validation handler.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set only after the base validation. It is cleared in the finally block, so it
				// never outlives this call, even on an early return or an exception.
				ValidationContext = validation;
				validation.Start(am.bkj(1512991627));
				LabColorSpaceAttributesElement entryAttributes = EntryAttributes;
				// The attributes at array index 1 are required. A missing value is reported but
				// does not stop validation, and a present one is validated in depth.
				if (entryAttributes == null)
					validation.ReportMissingRequiredEntry();
				if (entryAttributes != null)
					entryAttributes.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// This entry contains an additional array of parameters that define the Lab colour space in greater detail.
		/// </summary>
		public LabColorSpaceAttributesElement EntryAttributes { get { return GetElement<LabColorSpaceAttributesElement>(1, false, null); } set { SetElement(1, false, null, value); } }
	}
}
