using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Element for an image XObject dictionary. Each property reads or writes one dictionary entry,
	/// and reference-typed entries are cached in a protected field until ClearCache runs.
	/// </summary>
	public class ImageXObjectElement : XObjectElement {
		#region properties
		//[Name] Required. The type of XObject that this dictionary describes.
		public string EntrySubtype {
			get { return GetName(AmgT.aan[1512]); }
			set { SetName(AmgT.aan[1512], value); }
		}

		//[Integer] Required. Image width.
		public int? EntryWidth {
			get { return GetNum(AmgT.aan[1513]); }
			set { SetNum(AmgT.aan[1513], value); }
		}

		//[Integer] Required. Image height.
		public int? EntryHeight {
			get { return GetNum(AmgT.aan[1514]); }
			set { SetNum(AmgT.aan[1514], value); }
		}

		//[ColorSpace Element] Required, if the JPXDecode filter is not used. The color space in which image samples shall be
		//specified.This may be [Any ColorSpace Family] or indexed, but not a Pattern color space.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		public ColorSpaceElement EntryColorSpace {
			get {
				// The getter parses the entry only once. Later reads return the cached element
				// until the setter or ClearCache replaces it.
				if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(AmgT.aan[1515], false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			// The setter stores what SetElement returns, so the cache holds the element that is
			// actually attached to the dictionary.
			set { mEntryColorSpace = SetElement<ColorSpaceElement>(AmgT.aan[1515], false, ElementFactories.ColorSpaceFactory, value); }
		}

		//[Integer] Required for images, except image masks and those that use the JPXDecode filter.
		//The number of bits used to represent each color component. Only a single value may be specified; the number of bits is the same for all color components.
		//The value shall be 1, 2, 4, 8, or (PDF 1.5) 16. If ImageMask is true, this entry is optional, and, if specified, its value shall be 1.
		public int? EntryBitsPerComponent {
			get { return GetNum(AmgT.aan[64]); }
			set { SetNum(AmgT.aan[64], value); }
		}

		//[Name] Optional; PDF 1.1. A **name** specifying the **rendering intent** to be used when displaying the image. The value shall be
		//one of the following: AbsoluteColorimetric, RelativeColorimetric, Saturation, or Perceptual.
		//The default value is determined by current **rendering intent** in the graphics state (see Table 105)
		//Furthermore, this entry shall be ignored for image masks; they shall always be rendered according to the current
		//**fill** colour.
		public string EntryIntent {
			get { return GetName(AmgT.aan[1517]); }
			set { SetName(AmgT.aan[1517], value); }
		}

		//[Boolean] Optional. A flag indicating whether the image shall be treated as an imagemask.
		//If this flag is true, the value of BitsPerComponent shall be 1 and Mask and ColorSpace shall not be specified.
		//Unmasked areas shall be painted using the current non-stroking colour. Default value: false.
		public bool? EntryImageMask {
			get { return GetBool(AmgT.aan[1518]); }
			set { SetBool(AmgT.aan[1518], value); }
		}

		//[Array of Numbers, Other Image XObject] Optional; PDF 1.3. An image XObject defining a stencil mask for
		//painting the image, or an array of numbers specifying an explicit colour key mask (see Table 93).
		//The stencil mask shall be one bit per pixel; it may have different dimensions from the primary image.
		//The mask shall use the ImageMask key and shall not itself be masked.
		//The current non-stroking colour in the graphics state shall be ignored.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMask;
		public Element EntryMask {
			get {
				if (mEntryMask == null) {
					// The entry can hold either an array or a stream, so the atom is resolved
					// first. This lets an indirect reference be classified by what it points to.
					Atom atom = DictAtom[AmgT.aan[1519]]; var resolved = Host.Resolve(atom);
					if (resolved != null) {
						// An array becomes a list of numbers, and anything else is read as an
						// image XObject. If the entry is absent, the cache stays null and the
						// lookup runs again on the next read.
						if (resolved is ArrayAtom) mEntryMask = GetAtomicArrayElement<double>(AmgT.aan[1519], false, AtomicTypes.Numbers);
						else mEntryMask = GetElement<ImageXObjectElement>(AmgT.aan[1519], true, null);
					}
				}
				return mEntryMask;
			}
			set {
				// The setter picks the storage by the runtime type of the value. Numeric arrays
				// are stored directly, images are stored as indirect objects, other elements go
				// through autodetection, and null removes the entry.
				if (value is AtomicArrayElement<double>) mEntryMask = SetAtomicArrayElement<double>(AmgT.aan[1519], AtomicTypes.Numbers, value as AtomicArrayElement<double>, value as IList<double>);
				else if (value is ImageXObjectElement) mEntryMask = SetElement<ImageXObjectElement>(AmgT.aan[1519], true, null, value as ImageXObjectElement);
				else if (value != null) mEntryMask = SetElement<Element>(AmgT.aan[1519], true, ElementFactories.AutodetectFactory, value);
				else mEntryMask = SetElement<Element>(AmgT.aan[1519], false, null, null);
			}
		}
		//[Array] Optional. A decode array, as described in Decode Arrays. If ImageMask is true, the
		//array shall be either[0 1] or [1 0]; otherwise, the array shall have twice as many numbers as the
		//number of color components in ColorSpace. If the image uses the JPXDecode filter and ImageMask is
		//false, Decode shall be ignored.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		public IList<double> EntryDecode {
			get {
				if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(AmgT.aan[1520], false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			// The current cached array is passed in so the setter can reuse or replace it. The
			// result becomes the new cache.
			set { mEntryDecode = SetAtomicArrayElement<double>(AmgT.aan[1520], AtomicTypes.Numbers, mEntryDecode, value); }
		}

		//[Boolean] Optional. A flag indicating whether interpolation shall be performed by a conforming reader when
		//the image is scaled.
		public bool? EntryInterpolate {
			get { return GetBool(AmgT.aan[1522]); }
			set { SetBool(AmgT.aan[1522], value); }
		}

		//[Array] Optional; PDF 1.3. An array of alternate image dictionaries for this image.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AlternateImageElement> mEntryAlternates;
		public ArrayElement<AlternateImageElement> EntryAlternates {
			get {
				// The alternates array is read lazily and cached in the same way as the other
				// compound entries.
				if (mEntryAlternates == null) mEntryAlternates = GetArrayElement<AlternateImageElement>(AmgT.aan[1523], false, false, false, null);
				return mEntryAlternates;
			}
			set { mEntryAlternates = SetArrayElement<AlternateImageElement>(AmgT.aan[1523], false, false, false, null, value); }
		}

		//[Stream] Optional; PDF 1.4. A subsidiary image XObject defining a soft-mask image.
		//It shall be used as a source of mask shape or mask opacity values in the transparent imaging model.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySMask;
		public ImageXObjectElement EntrySMask {
			get {
				// The soft mask is read with the indirect flag set, in line with Validate, which
				// reports a soft mask that has no Ref.
				if (mEntrySMask == null) mEntrySMask = GetElement<ImageXObjectElement>(AmgT.aan[1525], true, null);
				return mEntrySMask;
			}
			set { mEntrySMask = SetElement<ImageXObjectElement>(AmgT.aan[1525], true, null, value); }
		}

		//[Integer] Optional for images that use the JPXDecode filter; PDF 1.5.
		//A code specifying how soft-mask information encoded with the image samples shall be used.
		public int? EntrySMaskInData {
			get { return GetNum(AmgT.aan[1527]); }
			set { SetNum(AmgT.aan[1527], value); }
		}

		//[Name] Deprecated in PDF 2.0. The name by which this image XObject is referenced in the resource dictionary.
		public string EntryName {
			get { return GetName(AmgT.aan[1528]); }
			set { SetName(AmgT.aan[1528], value); }
		}

		//[Integer] Required if the image is a structural content item; PDF 1.3.
		//The integer key of the image's entry in the structural parent tree.
		public int? EntryStructParent {
			get { return GetNum(AmgT.aan[1529]); }
			set { SetNum(AmgT.aan[1529], value); }
		}

		//[Byte string] Optional; PDF 1.3. The digital identifier of the image's parent Web Capture content set.
		public string EntryID {
			get { return GetString(AmgT.aan[1530]); }
			set { SetString(AmgT.aan[1530], value); }
		}

		//[Dictionary] Optional; PDF 1.2; deprecated in PDF 2.0. An OPI version dictionary for the image.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OpiVersionElement mEntryOPI;
		public OpiVersionElement EntryOPI {
			get {
				if (mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(AmgT.aan[1531], false, null);
				return mEntryOPI;
			}
			set { mEntryOPI = SetElement<OpiVersionElement>(AmgT.aan[1531], false, null, value); }
		}

		//[Dictionary] Optional; PDF 1.5.
		//An optional content group or membership dictionary, specifying the optional content properties for
		//this image XObject. Before processing the image, a conforming reader should determine whether to
		//render the image based on whether the image is to be visible or hidden.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;
		public Element EntryOC {
			get {
				if (mEntryOC == null) {
					Atom atom = DictAtom[AmgT.aan[1533]]; var resolved = Host.Resolve(atom);
					if (resolved != null) {
						// An OC value whose type entry equals the name in AmgT.aan[6] is read as
						// an optional content group. Any other resolved value, including one with
						// no such name, is read as a membership dictionary.
						if (resolved is DictAtom && ((DictAtom)resolved)[AmgT.aan[66]] is NameAtom && ((NameAtom)((DictAtom)resolved)[AmgT.aan[66]]).Text == AmgT.aan[6]) mEntryOC = GetElement<OptionalContentGroupElement>(AmgT.aan[1533], false, null);
						else mEntryOC = GetElement<OptionalContentMembershipElement>(AmgT.aan[1533], false, null);
					}
				}
				return mEntryOC;
			}
			set {
				// The setter keeps the concrete element type when it is known. Otherwise it falls
				// back to autodetection, and null clears the entry.
				if (value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(AmgT.aan[1533], false, null, value as OptionalContentGroupElement);
				else if (value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(AmgT.aan[1533], false, null, value as OptionalContentMembershipElement);
				else if (value != null) mEntryOC = SetElement<Element>(AmgT.aan[1533], false, ElementFactories.AutodetectFactory, value);
				else mEntryOC = SetElement<Element>(AmgT.aan[1533], false, null, null);
			}
		}

		//[Measure Dictionary] Optional; indirect reference is required for annotations and optional for PDF content.
		//A measure dictionary that shall be used to interpret scale and distance on maps and other planar
		//images. Section 8.2 "Geospatial features" describes this use. Use of this key supersedes the LPTS and
		//GEO keys.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(AmgT.aan[1538], false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}
			set { mEntryMeasure = SetElement<MeasureElement>(AmgT.aan[1538], false, ElementFactories.MeasureElementFactory, value); }
		}

		//[Dictionary] Optional.
		//A point data dictionary containing geospatial information when the image is a geospatial raster
		//image. Section 8.2 "Geospatial features" describes this use.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData;
		public PointDataElement EntryPtData {
			get {
				if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(AmgT.aan[1540], false, null);
				return mEntryPtData;
			}
			set { mEntryPtData = SetElement<PointDataElement>(AmgT.aan[1540], false, null, value); }
		}

		//[Array] Optional; PDF 1.4; meaningful only when this image is used as a soft mask.
		//An array of component values specifying the matte colour with which the image data in the
		//parent image has been preblended.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatte;
		public IList<double> EntryMatte {
			get {
				if (mEntryMatte == null) mEntryMatte = GetAtomicArrayElement<double>(AmgT.aan[1542], false, AtomicTypes.Numbers);
				return mEntryMatte;
			}
			set { mEntryMatte = SetAtomicArrayElement<double>(AmgT.aan[1542], AtomicTypes.Numbers, mEntryMatte, value); }
		}
		#endregion properties

		#region constructors
		/// <summary>
		/// Image XObjects default to indirect objects. The relation constructor below can override
		/// this.
		/// </summary>
		public ImageXObjectElement() { Indirect = true; }
		public ImageXObjectElement(Atom atom, IndirectObject host) : this() {
			// Throws if the atom cannot be bound to this element type.
			if (!Assign(atom, host)) { throw new ArgumentException(AmgT.aan[1544]); }
		}
		public ImageXObjectElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(AmgT.aan[1545]);
		}
		public ImageXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the Indirect and Direct options change the default. CreationOptions.Default
			// keeps the indirect setting from the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion constructors

		#region element services
		public override object Clone() {
			return Element.Clone<ImageXObjectElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds this class's keys to those the base class reports, so the final list is the
			// union of both.
			entries.AddRange(new string[] { AmgT.aan[1512], AmgT.aan[1513], AmgT.aan[1514], AmgT.aan[1515], AmgT.aan[64], AmgT.aan[1519], AmgT.aan[1527], AmgT.aan[1528], AmgT.aan[1529] });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// Versions defined by the base class take priority. Only keys the base class reports
			// as NotRelevant are looked up here.
			if (version != PDFVersion.NotRelevant) return version;
			if (entry == AmgT.aan[1512]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1513]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1514]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1515]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[64]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1517]) return PDFVersion.PDF11;
			if (entry == AmgT.aan[1518]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1519]) return PDFVersion.PDF13;
			if (entry == AmgT.aan[1520]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1522]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1523]) return PDFVersion.PDF13;
			if (entry == AmgT.aan[1525]) return PDFVersion.PDF14;
			if (entry == AmgT.aan[1527]) return PDFVersion.PDF15;
			// Flags are combined with bitwise OR, so one value records both the introducing
			// version and the deprecation in PDF 2.0.
			if (entry == AmgT.aan[1528]) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == AmgT.aan[1529]) return PDFVersion.PDF13;
			if (entry == AmgT.aan[1530]) return PDFVersion.PDF13;
			if (entry == AmgT.aan[1531]) return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
			if (entry == AmgT.aan[1537]) return PDFVersion.PDF14;
			if (entry == AmgT.aan[1533]) return PDFVersion.PDF15;
			// Measure and PtData belong to Extension Level 3 of PDF 1.7 rather than to a numbered
			// base version.
			if (entry == AmgT.aan[1538]) return PDFVersion.PDF17Extension3;
			if (entry == AmgT.aan[1540]) return PDFVersion.PDF17Extension3;
			if (entry == AmgT.aan[1542]) return PDFVersion.PDF14;
			return PDFVersion.NotRelevant;
		}
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be validated, for example when
				// it has already been visited. Returning early here still runs the finally block
				// and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// ValidationContext is set for the duration of the checks so that child elements
				// and the ReportNotIndirectObject calls can reach it. The finally block clears it
				// again.
				ValidationContext = validation;

				//  [Name] Required. The type of XObject that this dictionary describes.
				validation.Start(AmgT.aan[1512]);
				if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
				else if (EntrySubtype != AmgT.aan[1546]) validation.ReportIncorrectEntryValue(EntrySubtype);

				//  [Integer] Required. Image width.
				validation.Start(AmgT.aan[1513]);
				if (EntryWidth == null) validation.ReportMissingRequiredEntry();

				//  [Integer] Required. Image height.
				validation.Start(AmgT.aan[1514]);
				if (EntryHeight == null) validation.ReportMissingRequiredEntry();

				//  [ColorSpace Element] Required, if the JPXDecode filter is not used. The color space in which image samples shall be
				//  specified.This may be [Any ColorSpace Family] or indexed, but not a Pattern color space.
				validation.Start(AmgT.aan[1515]);
				var entryColorSpace = EntryColorSpace;
				if (entryColorSpace != null) entryColorSpace.Validate(validation);

				//  [Integer] Required for images, except image masks and those that use the JPXDecode filter.
				//  The number of bits used to represent each color component. Only a single value may be specified; the number of bits is the same for all color components.
				//  The value shall be 1, 2, 4, 8, or (PDF 1.5) 16. If ImageMask is true, this entry is optional, and, if specified, its value shall be 1.
				validation.Start(AmgT.aan[64]);
				var entryBitsPerComponent = EntryBitsPerComponent;

				//  [Name] Optional; PDF 1.1. A **name** specifying the **rendering intent** to be used when displaying the image. The value shall be
				//  one of the following: AbsoluteColorimetric, RelativeColorimetric, Saturation, or Perceptual.
				//  The default value is determined by current **rendering intent** in the graphics state (see Table 105)
				//  Furthermore, this entry shall be ignored for image masks; they shall always be rendered according to the current
				//  **fill** colour.
				validation.Start(AmgT.aan[1517]);
				string entryIntent = EntryIntent;
				// A null Intent is accepted because the entry is optional. A non-null value must
				// match one of the four allowed names.
				if (entryIntent != AmgT.aan[1547] && entryIntent != AmgT.aan[1548] && entryIntent != AmgT.aan[1549] && entryIntent != AmgT.aan[1550] && entryIntent != null) validation.ReportIncorrectEntryValue(entryIntent);

				//  [Boolean] Optional. A flag indicating whether the image shall be treated as an imagemask.
				//  If this flag is true, the value of BitsPerComponent shall be 1 and Mask and ColorSpace shall not be specified.
				//  Unmasked areas shall be painted using the current non-stroking colour. Default value: false.
				validation.Start(AmgT.aan[1518]);
				var entryImageMask = EntryImageMask;

				//  [Array of Numbers, Other Image XObject] Optional; PDF 1.3. An image XObject defining a stencil mask for
				//  painting the image, or an array of numbers specifying an explicit colour key mask (see Table 93).
				//  The stencil mask shall be one bit per pixel; it may have different dimensions from the primary image.
				//  The mask shall use the ImageMask key and shall not itself be masked.
				//  The current non-stroking colour in the graphics state shall be ignored.
				validation.Start(AmgT.aan[1519]);
				var entryMask = EntryMask;
				// Only the numeric-array form of Mask is walked item by item. Reading each item is
				// what surfaces any conversion problem to the validator.
				if (entryMask != null && entryMask.GetType().IsGenericType && entryMask.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) {
					var collection = entryMask as IList<double>;
					if (collection != null) { for (int i = 0, iC = collection.Count; i < iC; ++i) { var item = collection[i]; } }
				}
				// An image mask is validated recursively as an element. The preceding is-Element
				// check also excludes null.
				if (entryMask is Element && entryMask != null) ((Element)entryMask).Validate(validation);

				//  [Array] Optional. A decode array, as described in Decode Arrays. If ImageMask is true, the
				//  array shall be either[0 1] or [1 0]; otherwise, the array shall have twice as many numbers as the
				//  number of color components in ColorSpace. If the image uses the JPXDecode filter and ImageMask is
				//  false, Decode shall be ignored.
				validation.Start(AmgT.aan[1520]);
				var entryDecode = EntryDecode;
				if (entryDecode != null) {
					var count = entryDecode.Count;
					try {
						// The array's context is set only while its items are read, so any bad
						// item is reported against this entry. The finally block resets it even if
						// a read throws.
						mEntryDecode.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) { var item = entryDecode[i]; }
					}
					finally { mEntryDecode.ValidationContext = null; }
				}

				//  [Boolean] Optional. A flag indicating whether interpolation shall be performed by a conforming reader when
				//  the image is scaled.
				validation.Start(AmgT.aan[1522]);
				var entryInterpolate = EntryInterpolate;

				//  [Array] Optional; PDF 1.3. An array of alternate image dictionaries for this image.
				validation.Start(AmgT.aan[1523]);
				var entryAlternates = EntryAlternates;
				if (entryAlternates != null) {
					var count = entryAlternates.Count;
					try {
						mEntryAlternates.ValidationContext = ValidationContext;
						// Null slots in Alternates are skipped, not reported.
						for (int i = 0; i < count; ++i) { var item = entryAlternates[i]; if (item != null) item.Validate(validation); }
					}
					finally { mEntryAlternates.ValidationContext = null; }
				}

				//  [Stream] Optional; PDF 1.4. A subsidiary image XObject defining a soft-mask image.
				//  It shall be used as a source of mask shape or mask opacity values in the transparent imaging model.
				validation.Start(AmgT.aan[1525]);
				var entrySMask = EntrySMask;
				if (entrySMask != null) {
					// A soft mask without a Ref is direct, and is reported as not being an
					// indirect object before its own validation runs.
					if (entrySMask.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entrySMask.Validate(validation);
				}

				//  [Integer] Optional for images that use the JPXDecode filter; PDF 1.5.
				//  A code specifying how soft-mask information encoded with the image samples shall be used.
				validation.Start(AmgT.aan[1527]);
				var entrySMaskInData = EntrySMaskInData;

				//  [Name] Deprecated in PDF 2.0. The name by which this image XObject is referenced in the resource dictionary.
				validation.Start(AmgT.aan[1528]);
				var entryName = EntryName;

				//  [Integer] Required if the image is a structural content item; PDF 1.3.
				//  The integer key of the image's entry in the structural parent tree.
				validation.Start(AmgT.aan[1529]);
				var entryStructParent = EntryStructParent;

				//  [Byte string] Optional; PDF 1.3. The digital identifier of the image's parent Web Capture content set.
				validation.Start(AmgT.aan[1530]);
				var entryID = EntryID;

				//  [Dictionary] Optional; PDF 1.2; deprecated in PDF 2.0. An OPI version dictionary for the image.
				validation.Start(AmgT.aan[1531]);
				var entryOPI = EntryOPI;
				if (entryOPI != null) entryOPI.Validate(validation);

				//  [Metadata Stream] Optional; PDF 1.4.
				//  A metadata stream containing metadata for the image.
				validation.Start(AmgT.aan[1537]); 
				var entryMetadata = EntryMetadata; 
				if (entryMetadata != null) { 
					// Metadata must also be indirect. A direct stream is reported but is still
					// validated.
					if (entryMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); 
					entryMetadata.Validate(validation); 
				} 

				//  [Dictionary] Optional; PDF 1.5.
				//  An optional content group or membership dictionary, specifying the optional content properties for
				//  this image XObject. Before processing the image, a conforming reader should determine whether to
				//  render the image based on whether the image is to be visible or hidden.
				validation.Start(AmgT.aan[1533]);
				var entryOC = EntryOC;
				if (entryOC is Element && entryOC != null) ((Element)entryOC).Validate(validation);

				//  [Measure Dictionary] Optional; indirect reference is required for annotations and optional for PDF content.
				//  A measure dictionary that shall be used to interpret scale and distance on maps and other planar
				//  images. Section 8.2 "Geospatial features" describes this use. Use of this key supersedes the LPTS and
				//  GEO keys.
				validation.Start(AmgT.aan[1538]);
				var entryMeasure = EntryMeasure;
				if (entryMeasure != null) entryMeasure.Validate(validation);

				//  [Dictionary] Optional.
				//  A point data dictionary containing geospatial information when the image is a geospatial raster
				//  image. Section 8.2 "Geospatial features" describes this use.
				validation.Start(AmgT.aan[1540]);
				var entryPtData = EntryPtData;
				if (entryPtData != null) entryPtData.Validate(validation);

				//  [Array] Optional; PDF 1.4; meaningful only when this image is used as a soft mask.
				//  An array of component values specifying the matte colour with which the image data in the
				//  parent image has been preblended.
				validation.Start(AmgT.aan[1542]);
				var entryMatte = EntryMatte;
				if (entryMatte != null) {
					var count = entryMatte.Count;
					try {
						mEntryMatte.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i) { var item = entryMatte[i]; }
					}
					finally { mEntryMatte.ValidationContext = null; }
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryColorSpace = null;
			mEntryMask = null;
			mEntryDecode = null;
			mEntryAlternates = null;
			mEntrySMask = null;
			mEntryOPI = null;
			mEntryOC = null;
			mEntryMeasure = null;
			mEntryPtData = null;
			mEntryMatte = null;
		}
		#endregion element services
	}
}
