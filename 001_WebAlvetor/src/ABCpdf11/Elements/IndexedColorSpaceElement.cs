using System;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;


namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Element for an indexed colour space, which is stored as an array rather than a dictionary.
	/// Entries are addressed by array position: base space at 1, hival at 2 and lookup at 3.
	/// </summary>
	public class IndexedColorSpaceElement : ColorSpaceElement {
		#region properties
		//[ColorSpace Element] Required. An array element specifying the base color space.
		//This may be any device or CIE-based color space, but not a Pattern space or another indexed
		//space.
		public ColorSpaceElement EntryBaseColorSpace {
			// Index 0 holds the family name, so the base colour space is at position 1. None of
			// the positional entries is cached, so each read parses the array again.
			get { return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value); }
		}

		//[Integer] Required. The maximum value for an index into the color table. The value shall be an integer between 0 and 255.
		public int? EntryHiVal {
			get { return GetNum(ArrayAtom, 2); }
			set { SetNum(ArrayAtom, 2, value); }
		}

		//[byte string or Stream] Required. The color table, m * (hival + 1) bytes long, where m is the number of
		//color components in the base color space. Each entry holds the components of one color, in the order
		//required by the base color space; each component value shall be an unsigned integer expressed in 8 bits.
		public Element EntryLookup {
			// The lookup can be a byte string or a stream, and the factory decides which element
			// type to build.
			get { return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory); }
			set { SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value); }
		}
		#endregion properties

		#region constructors
		public IndexedColorSpaceElement() { }
		public IndexedColorSpaceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) { throw new ArgumentException(AmgT.aan[1544]); }
		}
		public IndexedColorSpaceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(AmgT.aan[1545]);
		}
		public IndexedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion constructors
		#region element services
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.NotRelevant) return version;
			// Every entry not handled by the base class is treated as available since PDF 1.0.
			return PDFVersion.PDF10;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				//  [ColorSpace Element] Required. An array element specifying the base color space.
				//  This may be any device or CIE-based color space, but not a Pattern space or another indexed
				//  space.
				validation.Start(AmgT.aan[238]);
				var entryBaseColorSpace = EntryBaseColorSpace;
				if (entryBaseColorSpace == null) validation.ReportMissingRequiredEntry();
				if (entryBaseColorSpace != null) entryBaseColorSpace.Validate(validation);

				//  [Integer] Required. The maximum value for an index into the color table. The value shall be an integer between 0 and 255.
				validation.Start(AmgT.aan[696]);
				int? entryHiVal = EntryHiVal;
				if (entryHiVal == null) validation.ReportMissingRequiredEntry();
				// Hival must fall in the inclusive range 0 to 255. For example, a hival of 255
				// allows 256 table entries, which with a base space of 3 components means a lookup
				// of 3 * 256 = 768 bytes. The lookup length itself is not compared with hival
				// here.
				if (entryHiVal != null && (entryHiVal < 0 || entryHiVal > 255)) validation.ReportIncorrectEntryValue(AmgT.aan[696]);

				//  [byte string or Stream] Required. The color table, m * (hival + 1) bytes long, where m is the number of
				//  color components in the base color space. Each entry holds the components of one color, in the order
				//  required by the base color space; each component value shall be an unsigned integer expressed in 8 bits.
				validation.Start(AmgT.aan[697]);
				var entryLookup = EntryLookup;
				if (entryLookup == null) validation.ReportMissingRequiredEntry();
				if (entryLookup != null) entryLookup.Validate(validation);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion element services
	}
}
