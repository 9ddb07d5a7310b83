using System;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// CalGray (16) Color Space Element.
	/// </summary>
	public class CalGrayColorSpaceElement : ColorSpaceElement {
		#region Constructor
		/// <summary>
		/// Create CalGray (16) Color Space Element.
		/// </summary>
		public CalGrayColorSpaceElement() {
		}
		/// <summary>
		/// Create CalGray (16) Color Space Element from the passed Atom.
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The defining PDF document.</param>
		public CalGrayColorSpaceElement(Atom atom, IndirectObject host)
			: this() {
				if (!Assign(atom,host))
					throw new ArgumentException("am.bkj(1512992882)");
		}
		/// <summary>
		/// Create CalGray (16) Color Space Element from the passed IndirectObject.
		/// </summary>
		/// <param name="obj">The object to create the element from.</param>
		public CalGrayColorSpaceElement(IndirectObject obj)
			: this() {
				if (!Assign(obj))
					throw new ArgumentException("am.bkj(1512992830)");
		}
		/// <summary>
		/// Create CalGray (16) Color Space Element based on the specificied relation.
		/// </summary>
		/// <param name="relation">The parent element.</param>
		/// <param name="options">Direct or Indirect Create Option.</param>
		public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				if (options == CreationOptions.Indirect)
					Indirect = true;
				if (options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
		}
		/// <summary>
		/// Base versions take priority; any other entry of this colour space is reported as
		/// introduced in PDF 1.1.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			return PDFVersion.PDF11;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// The attributes dictionary is required; a missing one is reported and a present
				// one is validated in full.
				validation.Start("am.bkj(1512991627)");
				CalGrayColorSpaceAttributesElement Attributes = EntryAttributes;
				if (Attributes == null)
					validation.ReportMissingRequiredEntry();
				if (Attributes != null)
					Attributes.Validate(validation);
			
			}
			catch (Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Access to the Attributes entry.
		/// </summary>
		public CalGrayColorSpaceAttributesElement EntryAttributes {
			// The attributes sit at index 1 of the colour space array, after the family name, not
			// under a dictionary key.
			get			{return GetElement<CalGrayColorSpaceAttributesElement>(1,false,null);}
			set			{SetElement<CalGrayColorSpaceAttributesElement>(1,false,null,value);}
		}
		#endregion
	}
}
