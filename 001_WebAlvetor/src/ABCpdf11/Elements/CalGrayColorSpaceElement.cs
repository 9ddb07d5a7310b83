using System;
using System.Linq;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Reads and checks a calibrated gray colour-space array whose item at index 1 holds the
	/// attributes dictionary.
	/// </summary>
	public class CalGrayColorSpaceElement : ColorSpaceElement
	{
		/***********************************************************************************************/
		#region Constructors & Overrides

		/// <seealso cref="T:WebAlvetor.ABCpdf11.Elements.CalGrayColorSpaceElement" />
		public CalGrayColorSpaceElement()
			: base() { }

		/// <summary>
		/// Create element from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalGrayColorSpaceElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

		/// <summary>
		/// Create element from an object.
		/// </summary>
		/// <param name="obj"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalGrayColorSpaceElement(IndirectObject obj)
			: this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

		/// <summary>
		/// Create a direct or indirect element from scratch.
		/// <para>By default the element will share the indirectness of the relation on which it is based.</para>
		/// </summary>
		/// <param name="relation"></param>
		public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option overrides the default indirectness before
			// Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetEntryVersion(System.String)" />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Any entry the base class does not know is treated as needing PDF 1.1.
			if (version != PDFVersion.PDFNone) return version;
			return PDFVersion.PDF11;
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Validate(WebAlvetor.ABCpdf11.Validation)" />
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips validation, and the finally block still calls Finish and
				// clears the context.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// CalGray differs from other colorspaces
				// only 1 extra element (so far) that is dedicated to the attributes
				validation.Start(am.bkj(1512991627));
				// The attributes are required; when missing, the missing entry is reported and
				// nothing further is checked.
				CalGrayColorSpaceAttributesElement attributes = EntryAttributes;
				if (attributes == null) validation.ReportMissingRequiredEntry();
				// Attribute validation runs under the same Validation object so its reports nest
				// under this colour space.
				if (attributes != null) attributes.Validate(validation);
			}
			catch (Exception exception) { validation.ReportException(this, exception); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		/***********************************************************************************************/
		#region Public

		/// <summary>
		/// Gets or sets the attributes element.
		/// </summary>
		public CalGrayColorSpaceAttributesElement EntryAttributes
		{
			// Index 1 is the array slot after the family name; reads and writes use that position.
			get { return GetElement<CalGrayColorSpaceAttributesElement>(1, false, null); }
			set { SetElement<CalGrayColorSpaceAttributesElement>(1, false, null, value); }
		}

		#endregion
		/***********************************************************************************************/
	}
}
