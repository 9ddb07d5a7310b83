using System;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>
	///PDF Lab Colour Space Element
	///</summary>
	public class LabColorSpaceElement : ColorSpaceElement {
#pragma warning disable 1591
		#region 'Constructors'
		/// <summary>
		/// Parameterless constructor leaves the element unbound; the other constructors chain here
		/// before binding or creating an object.
		/// </summary>
		public LabColorSpaceElement() {
		}
		public LabColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			// Assign returning false means the atom cannot back this element type, so construction
			// fails rather than producing an unbound wrapper.
			if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
		}
		public LabColorSpaceElement(Objects.IndirectObject obj)
			: this() {
			if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
		}
		public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default leaves Indirect untouched, so only an explicit Indirect or Direct option
			// overrides the inherited setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region 'Entry Properties'
		#region 'Properties'
		#region 'A'
		/// <summary>
		/// PDF entry A; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the element.
		/// </remarks>
		public LabColorSpaceAttributesElement EntryAttributes {
			get {
				// The entry is read by index 1 rather than by key, so it is the second item of the
				// colour space array.
				return GetElement<LabColorSpaceAttributesElement>(1, false, null);
			}
			set {
				SetElement<LabColorSpaceAttributesElement>(1, false, null, value);
			}
		}
		#endregion
		#endregion
		#endregion
		#region 'Version'
		/// <summary>
		/// Gets the required PDF version.
		/// </summary>
		/// <param name="entry">Required entry name.</param>
		/// <returns>Required PDF version.</returns>
		/// <remarks>
		/// PDF files are versioned using a major.minor scheme that <i>usually</i> 
		/// associates new features with the version in which the minor 
		/// number increments. Within ABCpdf PDF versions are bitflags, 
		/// which are defined in PDFVersion.
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-zero base version wins; an entry the base does not know still reports PDF 1.0
			// here rather than zero.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
			else return PDFVersion.PDF10;
		}
		#endregion
		#region 'Validate'
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element is not to be validated now, so nothing
				// is checked; the finally block still calls Finish.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				// ValidationContext is set only for the duration of this call and cleared in
				// finally, even when an exception is reported.
				ValidationContext = validation;
				validation.Start(am.bkj(1512991627));
				LabColorSpaceAttributesElement EntryA = EntryAttributes;
				// The attributes entry is required: absence is reported, and it is validated only
				// when present.
				if (EntryA == null) validation.ReportMissingRequiredEntry();
				if (EntryA != null) EntryA.Validate(validation);
			} catch (Exception error) {
				validation.ReportException(this, error);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
#pragma warning restore 1591
	}
}
