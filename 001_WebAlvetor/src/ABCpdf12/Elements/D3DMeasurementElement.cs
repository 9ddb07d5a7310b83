using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Element that represents a 3D measurement dictionary
	/// </summary>
	public class D3DMeasurementElement: Element {

		#region generated-constructors-initialisation_element
		
		/// <summary>
		/// Constructor for a new instance
		/// </summary>
		public D3DMeasurementElement() : base() {
			
		}
		
		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DMeasurementElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992882)); // "Changing atom type"
		}

		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DMeasurementElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992830)); // "Changing type"
		}
		/// <summary>
		/// Constructor for new element
		/// </summary>
		public D3DMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region generated-assign-new
		
		/// <summary>
		/// Assign existing atom and host
		/// </summary>
		///
		public override bool Assign(Atom atom, IndirectObject host) {
			// A non-dictionary atom is rejected even when the base class accepts it. The
			// constructors turn this false into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region generated-clone-element
		
		/// <summary>
		/// Clone an element
		/// </summary>
		///
		public override object Clone() {
			return Clone<D3DMeasurementElement>(this, Indirect);
		}
		#endregion
		#region generated-entries-require
		
		internal override void GetRequiredEntries(List<string> entries) {
 			base.GetRequiredEntries(entries);
			// Subtype is the only required entry at this level. Subclasses add their own names
			// after calling this method.
			entries.AddRange(new string[]{WebAlvetor.ABCpdf12.am.bkj(1512964490)});
		}
		#endregion
		#region generated-entry-version
		
		/// <summary>
		/// Version entry was introduced to PDF
		/// </summary>
		///
		public override PDFVersion GetEntryVersion(string entry) {
			// Type, Subtype and TRL fall back to PDF17Extension3 only when the base class reports
			// None for them.
			var baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None)
				return baseVersion;
			switch (entry) {
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512978064): // Type
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512964490): // Subtype
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998362): // TRL
				return PDFVersion.PDF17Extension3;
			default:
				return baseVersion;
			}
		}
		#endregion
		#region generated-validation
		
		/// <summary>
		/// Validate element
		/// </summary>
		///
		public override void Validate(Validation validation) {
			try {
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512978064)); // Type
			var entryType = EntryType;
			// A missing Type passes, but any Type other than Measure is reported.
			if (entryType != WebAlvetor.ABCpdf12.am.bkj(1512998765) && entryType != null) // Measure
				validation.ReportIncorrectEntryValue(entryType);
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512964490)); // Subtype
			var entrySubtype = EntrySubtype;
			if (entrySubtype == null)
				validation.ReportMissingRequiredEntry();
			// TRL is only read, so a conversion failure is caught and reported below under TRL.
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998362)); // TRL
			var entryTRL = EntryTRL;
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region generated-entry-properties
		
		/// <summary>
		/// Get or set the Type entry
		/// </summary>
		public string EntryType
		{
			get {
				return GetName(WebAlvetor.ABCpdf12.am.bkj(1512978064)); // "Type"
			}
			set {
				SetName(WebAlvetor.ABCpdf12.am.bkj(1512978064), value); // "Type"
			}
		}
		/// <summary>
		/// Get or set the Subtype entry
		/// </summary>
		public string EntrySubtype
		{
			get {
				return GetName(WebAlvetor.ABCpdf12.am.bkj(1512964490)); // "Subtype"
			}
			set {
				SetName(WebAlvetor.ABCpdf12.am.bkj(1512964490), value); // "Subtype"
			}
		}
		/// <summary>
		/// Get or set the TRL entry
		/// </summary>
		public string EntryTRL
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512998362)); // "TRL"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512998362), value); // "TRL"
			}
		}
		#endregion
		#region generated-clear-cache
		
		/// <summary>
		/// Clear indirect element cache
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
