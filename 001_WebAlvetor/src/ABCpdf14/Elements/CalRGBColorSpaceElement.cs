using System;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// CalRGB (17) Color Space Element.
	/// </summary>
	public class CalRGBColorSpaceElement : ColorSpaceElement {
		#region Constructor
		/// <summary>
		/// Create CalRGB (17) Color Space Element.
		/// </summary>
		public CalRGBColorSpaceElement() {
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Element from the passed Atom.
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The defining PDF document.</param>
		public CalRGBColorSpaceElement(Atom atom, IndirectObject host)
			: this() {
				if (!Assign(atom,host))
					throw new ArgumentException("am.bkj(1512992882)");
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Element from the passed IndirectObject.
		/// </summary>
		/// <param name="obj">The object to create the element from.</param>
		public CalRGBColorSpaceElement(IndirectObject obj)
			: this() {
				if (!Assign(obj))
					throw new ArgumentException("am.bkj(1512992830)");
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Element based on the specificied relation.
		/// </summary>
		/// <param name="relation">The parent element.</param>
		/// <param name="options">Direct or Indirect Create Option.</param>
		public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				if (options == CreationOptions.Indirect)
					Indirect = true;
				if (options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
		}
		/// <summary>
		/// Entries the base does not version are reported as PDF 1.0 here, unlike CalGray, which
		/// reports 1.1.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			return PDFVersion.PDF10;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// The attributes dictionary is required; when present its own Validate checks
				// every entry.
				validation.Start("am.bkj(1512991627)");
				CalRGBColorSpaceAttributesElement Attributes = EntryAttributes;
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
		public CalRGBColorSpaceAttributesElement EntryAttributes {
			// Index 1 of the colour space array holds the attributes dictionary.
			get			{return GetElement<CalRGBColorSpaceAttributesElement>(1,false,null);}
			set			{SetElement<CalRGBColorSpaceAttributesElement>(1,false,null,value);}
		}
		#endregion
	}
}
