/*
 * Wraps an image stream's dictionary as a typed element, with one property per dictionary entry
 * and a rule check for the whole image. Plain values (numbers, names, booleans) are read and
 * written straight through the dictionary on each call. Nested objects are created on first access
 * and cached in the protected fields, and ClearCache drops those caches. Validate runs only after
 * construction, reads every entry through the properties, reports problems to the passed
 * Validation, and always ends with Finish. GetEntryVersion and GetRequiredEntries extend the base
 * class lists by chaining to it first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// Image XObjects are objects that specify all the data fo an image.
/// </summary>

public class ImageXObjectElement : XObjectElement
{
    #region construction

    /// <summary>
    /// Default constructor.
    /// </summary>

    public ImageXObjectElement() : base()
    {
        // A new image starts as an indirect object. Only the constructor taking a relation can
        // change this afterwards, and only when it is passed Direct.
        Indirect = true; // indirect by default
    }

    /// <summary>
    /// Initializes a new element based on an underlying atom object.
    /// </summary>
    /// <param name="atom">An atom.</param>
    /// <param name="host">The host IndirectObject.</param>

    public ImageXObjectElement(Atom atom, IndirectObject host) : this()
    {
        // Assign reports failure by returning false. That failure is turned into an
        // ArgumentException, so no half-bound element is handed back to the caller.
        if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Initializes a new element based on an indirect object.
    /// </summary>
    /// <param name="obj">An indirect object.</param>

    public ImageXObjectElement(IndirectObject obj) : this()
    {
        if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Initializes a new element that's not based on a particular Atom.
    /// </summary>
    /// <param name="relation">Any element in the object model.  This element helps to specify the underlying object model and any required parent.</param>
    /// <param name="options">Specifies the type of object that will underly this element.</param>

    public ImageXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // With CreationOptions.Default neither branch runs, so Indirect keeps the true set by the
        // parameterless constructor.
        if(options == CreationOptions.Indirect) Indirect = true;
        if(options == CreationOptions.Direct) Indirect = false;
        // The new object is created in the same host as relation, so relation must not be null.
        Create(relation.Host);
    }

    /// <summary>
    /// Clones the object with everything referred to being copied.
    /// </summary>
    /// <returns>A cloned object.</returns>

    public override object Clone()
    {
        // The clone keeps this element's current Indirect setting, so a direct image clones as a
        // direct image.
        return Clone<ImageXObjectElement>(this, Indirect);
    }
    #endregion

    #region Element

    internal override void GetRequiredEntries(List<string> entries)
    {
        // The base entries are added first. The nine keys added here are the ones used by
        // EntrySubtype, EntryWidth, EntryHeight, EntryColorSpace, EntryBitsPerComponent,
        // EntryMask, EntrySMaskInData, EntryName and EntryStructParent.
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] 
			{
                am.bkj(1512964490),
                am.bkj(1512975010),
                am.bkj(1512975038),
                am.bkj(1512977562),
                am.bkj(1512974987),
                am.bkj(1512975231),
                am.bkj(1513008720),
                am.bkj(1512998614),
                am.bkj(1512994313),
			});
    }

    /// <summary>
    /// Returns the PDFVersion in which a specified entry was introduced.  This method is used to perform
    /// version checking before the file is written.  Some PDFs may be authored for release in a particular
    /// version of PDF, and you want to know that some features are not supported in that version of PDF.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>The PDFVersion in which the item was introduced.</returns>

    public override PDFVersion GetEntryVersion(string entry)
    {
        // The base class is asked first, so its answer for an inherited key wins over the checks
        // below.
        PDFVersion ver = base.GetEntryVersion(entry);
        if(ver != PDFVersion.Undefined) return ver;

        if(entry == am.bkj(1512964490)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512975010)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512975038)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512977562)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512974987)) return PDFVersion.PDF10;
        if(entry == am.bkj(1513008678)) return PDFVersion.PDF11;
        if(entry == am.bkj(1512975215)) return PDFVersion.PDF10;
        if(entry == am.bkj(1512975231)) return PDFVersion.PDF13;
        if(entry == am.bkj(1513008691)) return PDFVersion.PDF10;
        if(entry == am.bkj(1513008669)) return PDFVersion.PDF10;
        if(entry == am.bkj(1513008652)) return PDFVersion.PDF13;
        if(entry == am.bkj(1512975174)) return PDFVersion.PDF14;
        if(entry == am.bkj(1513008720)) return PDFVersion.PDF15;
        // PDFVersion is combined as flags here, so one value carries both the version that
        // introduced the entry and a deprecation marker.
        if(entry == am.bkj(1512998614)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
        if(entry == am.bkj(1512994313)) return PDFVersion.PDF13;
        if(entry == am.bkj(1512997238)) return PDFVersion.PDF13;
        if(entry == am.bkj(1513007999)) return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
        if(entry == am.bkj(1512990833)) return PDFVersion.PDF14;
        if(entry == am.bkj(1512994458)) return PDFVersion.PDF15;
        if(entry == am.bkj(1513008052)) return PDFVersion.PDF17Extension3;
        if(entry == am.bkj(1513012436)) return PDFVersion.PDF17Extension3;
        if(entry == am.bkj(1512975151)) return PDFVersion.PDF14;

        // A key matching none of the checks, including a misspelled one, gives Undefined rather
        // than an exception.
        return PDFVersion.Undefined;
    }

    /// <summary>
    /// The validation method called to perform standards conformance testing.
    /// 
    /// <note type="caution">
    /// While you may derive from any element class and override any method here, it is
    /// only generally safe to add new functionality (such as new methods and properties)
    /// and overriding the 'Validate' method.  The other methods are used internally by 
    /// the library so changing the functionality will likely break library functionality.
    /// </note>
    /// </summary>
    /// <param name="validation">The current validation state.</param>

    public override void Validate(Validation validation)
    {
        // Any exception thrown while reading entries is caught below and passed to ReportException
        // instead of leaving this method. The finally block runs even after the early return, so
        // Finish is still called for this element.
        try
        {   
			if(!validation.Start(this)) return;
            base.Validate(validation);
			// This is set only after the base check. The array sections and the indirect-object
			// checks below read it, and the finally block resets it to null.
			ValidationContext = validation;

			// Subtype = Image

            validation.Start(am.bkj(1512964490));
            string subtype = EntrySubtype;
            // A missing value is reported only as missing. The next line skips null, so the same
            // value is never also reported as incorrect.
            if(subtype == null) validation.ReportMissingRequiredEntry();
			if(subtype != am.bkj(1512994465) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
            
 			// Width

			validation.Start(am.bkj(1512975010));
            // Width and Height are only checked for being present; their range is not checked.
            int? width = EntryWidth; if(width == null) validation.ReportMissingRequiredEntry();
            
 			// Height

			validation.Start(am.bkj(1512975038));
            int? height = EntryHeight; if(height == null) validation.ReportMissingRequiredEntry();
            
 			// ColorSpace = ColorSpace

			validation.Start(am.bkj(1512977562));
            ColorSpaceElement colorSpace = EntryColorSpace;
            // The color space runs its own Validate against the same Validation object.
            if(colorSpace != null) colorSpace.Validate(validation);
            
 			// Intent = RelativeColorimetric | AbsoluteColorimetric | Perceptual | Saturation

			validation.Start(am.bkj(1513008678));
            string intent = EntryIntent;
			// Intent may be absent. Any value other than the four allowed names is reported with
			// the value itself.
			if(intent != am.bkj(1513008859) && intent != am.bkj(1513008806) && intent != am.bkj(1512994644) && intent != am.bkj(1513008781) && intent != null) validation.ReportIncorrectEntryValue(intent);
            
 			// ImageMask

			validation.Start(am.bkj(1512975215));
			// This value is only read here. It matters further down, where it decides whether
			// BitsPerComponent may be absent or must be 1.
			bool? imageMask = EntryImageMask;
            
 			// Mask = array | stream 

			validation.Start(am.bkj(1512975231));
            Element mask = EntryMask;
			// EntryMask returns an AtomicArrayElement<double> when the entry resolves to an array,
			// and an ImageXObjectElement otherwise. Checking the generic type definition picks out
			// the array case.
			if(mask != null && mask.GetType().IsGenericType && mask.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
            {
                IList<double> maskArr = mask as IList<double>;
                // Every element of the array is read and the value thrown away, so each item is
                // fetched at least once while validating.
                if(maskArr != null) { int c=maskArr.Count; for(int n=0;n<c;n++) { _ = maskArr[n]; }}
            }
            // Both kinds of mask, array or image, are then validated through the element's own
            // Validate.
            if(mask != null && mask != null) { mask.Validate(validation); }
            
 			// Decode = double array 

			validation.Start(am.bkj(1513008691));
            // If this is not null, the getter has just cached the same object in mEntryDecode.
            // That is why mEntryDecode can be used on the next lines without a null check.
            IList<double> decode = EntryDecode;
			if(decode != null)
			{
                // The array is given the current validation context only while its items are read.
                // The finally block clears it again, even if reading an item throws.
                int c=decode.Count; try
                {	mEntryDecode.ValidationContext = ValidationContext;		
                    for(int n=0;n<c;n++) { _ = decode[n]; }
                }
                finally
                {
                    mEntryDecode.ValidationContext = null;	
                }
            }
            
 			// Interpolate

			validation.Start(am.bkj(1513008669));
			bool? interpolate = EntryInterpolate;
            
 			// Alternates = AlternateImages 

			validation.Start(am.bkj(1513008652));
            // Alternates that are null are skipped, and the rest are validated one by one under
            // the array's borrowed context.
            ArrayElement<AlternateImageElement> alternates = EntryAlternates;
			if(alternates != null)
			{
                int c=alternates.Count; try
                {	mEntryAlternates.ValidationContext = ValidationContext;		
                    for(int n=0;n<c;n++) {
                        AlternateImageElement alternate = alternates[n]; if(alternate != null) alternate.Validate(validation);
                    }
                }
                finally
                {
                    mEntryAlternates.ValidationContext = null;	
                }
            }
            
 			// SMask = Image

			validation.Start(am.bkj(1512975174));
            ImageXObjectElement sMask = EntrySMask;
			if(sMask != null)
			{
				// The soft mask has to be stored as an indirect object; an element with no Ref is
				// reported here. It is still validated after that.
				if(sMask.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				sMask.Validate(validation);
			}
            
 			// SMaskInData

			validation.Start(am.bkj(1513008720));
			// SMaskInData, Name, StructParent and ID are only read; no value rule is checked for
			// them.
			int? sMaskInData = EntrySMaskInData;
            
 			// Name = any 

			validation.Start(am.bkj(1512998614));
			string name = EntryName;
            
 			// StructParent = any [as integer] 

			validation.Start(am.bkj(1512994313));
			int? structParent = EntryStructParent;
            
 			// ID = any 

			validation.Start(am.bkj(1512997238));
			string id = EntryID;
            
 			// OPI = OpiVersion 

			validation.Start(am.bkj(1513007999));
            OpiVersionElement opi = EntryOPI;
            if(opi != null) opi.Validate(validation);
            
 			// Metadata = Metadata 

			validation.Start(am.bkj(1512990833));
            MetadataStreamElement metadata = EntryMetadata;
			if(metadata != null)
			{
				// Metadata follows the same rule as the soft mask: it must be indirect and is
				// validated either way.
				if(metadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				metadata.Validate(validation);
			}
            
 			// OC = content

			validation.Start(am.bkj(1512994458));
            Element oc = EntryOC;
            // Whether this is a group or a membership element depends on how EntryOC resolved it;
            // each kind validates itself.
            if(oc != null && oc != null) { oc.Validate(validation); }
            
 			// Measure = any 

			validation.Start(am.bkj(1513008052));
            MeasureElement measure = EntryMeasure;
			if(measure != null) measure.Validate(validation);
            
 			// PtData = any 

			validation.Start(am.bkj(1513012436));
            PointDataElement ptData = EntryPtData;
            if(ptData != null) ptData.Validate(validation);
            
 			// Matte

			validation.Start(am.bkj(1512975151));
            IList<double> matte = EntryMatte;
			if(matte != null)
			{
                int c=matte.Count; try
                {	mEntryMatte.ValidationContext = ValidationContext;		
                    for(int n=0;n<c;n++) { _ = matte[n]; }
                }
                finally
                {
                    mEntryMatte.ValidationContext = null;	
                }
            }
            
 			// BitsPerComponent

			validation.Start(am.bkj(1512974987));
            int? bitsPerComponent = EntryBitsPerComponent;
			// The compression is taken from the underlying stream object. If the object is not a
			// StreamObject the cast gives null, and the exception that follows is reported by the
			// catch block.
			CompressionType compression = (StreamElement.Object as StreamObject).Compression;
			// BitsPerComponent may be left out only when ImageMask is true or the data is JPX.
			if(bitsPerComponent == null && imageMask != true && compression != CompressionType.Jpx) validation.ReportMissingRequiredEntry();

			switch(compression)
			{
				case CompressionType.Ccitt:
				case CompressionType.Jbig2:
				{
					// CCITT and JBIG2 data need exactly 1 bit per component. A value of 4 is
					// reported as "4"; a missing value is reported as "0", which comes from
					// GetValueOrDefault.
					if(bitsPerComponent != 1) validation.ReportIncorrectEntryValue(bitsPerComponent.GetValueOrDefault().ToString());
					break;
				}
				default:
				{
					// Every other compression, Jpeg and RunLength included, reaches this branch.
					// An image mask may leave BitsPerComponent out, but a value that is given must
					// be 1.
					if(imageMask == true)
					{
						// With any other compression, an ImageMask image also requires 1 bit per
						// component.
						if(bitsPerComponent != null && bitsPerComponent != 1) validation.ReportIncorrectEntryValue(bitsPerComponent.GetValueOrDefault().ToString());
					}
					break;
				}
			}
            
			// This runs after the switch, so a JPEG image mask can be reported twice. With a value
			// of 1 it fails both the 8-bit rule here and passes the mask rule; with 8 it fails the
			// mask rule above.
			if(compression == CompressionType.Jpeg)
			{
				if(bitsPerComponent != 8)
            		validation.ReportIncorrectEntryValue(bitsPerComponent.GetValueOrDefault().ToString());
			}

			// Run-length data also needs 8. For example, a value of 16 is reported as "16".
			if(compression == CompressionType.RunLength)
			{
            	if(bitsPerComponent != 8) validation.ReportIncorrectEntryValue(bitsPerComponent.GetValueOrDefault().ToString());
			}

            return;
		}
		catch(Exception e)
		{
			// The exception is recorded against this element. Validation of its parent then goes
			// on normally.
			validation.ReportException(this, e);
		}
		finally
		{
			// The context is cleared before Finish, so no later access through this element uses a
			// validation that has already ended.
			ValidationContext = null;
			validation.Finish(this);
		}
    }

    #endregion
    #region ImageXObjectElement

    #region Initialization Factories
    /// <summary>
    /// These fields cache the child elements built by the lazy getters below. A null field means
    /// the child has not been built yet, or ClearCache has been called.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected ColorSpaceElement mEntryColorSpace; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected Element mEntryMask; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected AtomicArrayElement<double> mEntryDecode; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected ArrayElement<AlternateImageElement> mEntryAlternates; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected ImageXObjectElement mEntrySMask; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected OpiVersionElement mEntryOPI; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected Element mEntryOC; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected MeasureElement mEntryMeasure; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected PointDataElement mEntryPtData; 
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]			protected AtomicArrayElement<double> mEntryMatte;
    #endregion

    #region Properties
 	/// <summary>
 	/// Simple entries are read from and written to the dictionary on every call and are never
 	/// cached, so ClearCache has nothing to reset for them.
 	/// </summary>
 	public string EntrySubtype {
		get { return GetName(am.bkj(1512964490)); }
		set { SetName(am.bkj(1512964490), value); }
	}
 	public int? EntryWidth {
		get { return GetNum(am.bkj(1512975010)); }
		set { SetNum(am.bkj(1512975010), value); }
	}
 	public int? EntryHeight {
		get { return GetNum(am.bkj(1512975038)); }
		set { SetNum(am.bkj(1512975038), value); }
	}
 	public ColorSpaceElement EntryColorSpace {
		get
		{
			// The element is built once from the dictionary entry and kept. The setter stores
			// whatever SetElement returns, so the cache always matches what was written.
			if(mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
			return mEntryColorSpace;
		}
		set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value); }
	}
 	public int? EntryBitsPerComponent {
		get { return GetNum(am.bkj(1512974987)); }
		set { SetNum(am.bkj(1512974987), value); }
	}
 	public string EntryIntent {
		get { return GetName(am.bkj(1513008678)); }
		set { SetName(am.bkj(1513008678), value); }
	}
 	public bool? EntryImageMask {
		get { return GetBool(am.bkj(1512975215)); }
		set { SetBool(am.bkj(1512975215), value); }
	}
 	public Element EntryMask {
		get
		{ 
			// The entry is resolved before its type is checked, so a reference to an array counts
			// as an array. If the entry is absent, r is null and the cache stays null, so the next
			// call tries again.
			if(mEntryMask == null) { Atom atom = DictAtom[am.bkj(1512975231)], r = Host.Resolve(atom); if(r != null) { if(r is ArrayAtom) mEntryMask = GetAtomicArrayElement<double>(am.bkj(1512975231), false, AtomicTypes.Numbers);  else mEntryMask = GetElement<ImageXObjectElement>(am.bkj(1512975231), true, null);}}
			return mEntryMask;
		}
		set 	
		{
			// An array value is stored as a number array, an image as an indirect image element,
			// and any other element goes through the autodetect factory. Null clears the entry.
			if(value is AtomicArrayElement<double>) mEntryMask = SetAtomicArrayElement<double>(am.bkj(1512975231), AtomicTypes.Numbers, value as AtomicArrayElement<double>, value as IList<double>);
			else if(value is ImageXObjectElement) mEntryMask = SetElement<ImageXObjectElement>(am.bkj(1512975231), true, null, value as ImageXObjectElement);
			else if(value != null) mEntryMask = SetElement<Element>(am.bkj(1512975231), true, ElementFactories.AutodetectFactory, value);
			else mEntryMask = SetElement<Element>(am.bkj(1512975231), false, null, null);
		}
	}
 	public IList<double> EntryDecode {
		get
		{
			if(mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
			return mEntryDecode;
		}
		// The cached array is passed back in, which lets SetAtomicArrayElement work with the
		// existing element while writing the new list.
		set { mEntryDecode = SetAtomicArrayElement<double>(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value); }
	}
 	public bool? EntryInterpolate {
		get { return GetBool(am.bkj(1513008669)); }
		set { SetBool(am.bkj(1513008669), value); }
	}
 	public ArrayElement<AlternateImageElement> EntryAlternates {
		get
		{
			// The three false flags and the null factory are passed unchanged to GetArrayElement
			// and to SetArrayElement in the setter.
			if(mEntryAlternates == null) mEntryAlternates = GetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null);
			return mEntryAlternates;
		}
		set { mEntryAlternates = SetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null, value); }
	}
 	public ImageXObjectElement EntrySMask {
		get
		{
			// The true argument matches the check in Validate that the soft mask must be indirect.
			if(mEntrySMask == null) mEntrySMask = GetElement<ImageXObjectElement>(am.bkj(1512975174), true, null);
			return mEntrySMask;
		}
		set { mEntrySMask = SetElement<ImageXObjectElement>(am.bkj(1512975174), true, null, value); }
	}
 	public int? EntrySMaskInData {
		get { return GetNum(am.bkj(1513008720)); }
		set { SetNum(am.bkj(1513008720), value); }
	}
 	public string EntryName {
		get { return GetName(am.bkj(1512998614)); }
		set { SetName(am.bkj(1512998614), value); }
	}
 	public int? EntryStructParent {
		get { return GetNum(am.bkj(1512994313)); }
		set { SetNum(am.bkj(1512994313), value); }
	}
 	public string EntryID {
		get { return GetString(am.bkj(1512997238)); }
		set { SetString(am.bkj(1512997238), value); }
	}
 	public OpiVersionElement EntryOPI {
		get
		{
			if(mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(am.bkj(1513007999), false, null);
			return mEntryOPI;
		}
		set { mEntryOPI = SetElement<OpiVersionElement>(am.bkj(1513007999), false, null, value); }
	}
 	public Element EntryOC {
		get
		{ 
			// If the resolved dictionary has a name under the tested key and that name equals the
			// tested value, the entry becomes an OptionalContentGroupElement. Any other
			// dictionary, or any other atom, becomes an OptionalContentMembershipElement.
			if(mEntryOC == null) { Atom atom = DictAtom[am.bkj(1512994458)], r = Host.Resolve(atom); if(r != null) { if(r is DictAtom && (r as DictAtom)[am.bkj(1512978064)] is NameAtom && ((r as DictAtom)[am.bkj(1512978064)] as NameAtom).Text == am.bkj(1512993940))mEntryOC = GetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null);  else mEntryOC = GetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null);}}
			return mEntryOC;
		}
		set 	
		{
			// The setter keeps the value's own type when it is a group or a membership element,
			// and otherwise falls back to autodetection.
			if(value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null, value as OptionalContentGroupElement);
			else if(value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null, value as OptionalContentMembershipElement);
			else if(value != null) mEntryOC = SetElement<Element>(am.bkj(1512994458), false, ElementFactories.AutodetectFactory, value);
			else mEntryOC = SetElement<Element>(am.bkj(1512994458), false, null, null);
		}
	}
 	public MeasureElement EntryMeasure {
		get
		{
			if(mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory);
			return mEntryMeasure;
		}
		set { mEntryMeasure = SetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory, value); }
	}
 	public PointDataElement EntryPtData {
		get
		{
			if(mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(am.bkj(1513012436), false, null);
			return mEntryPtData;
		}
		set { mEntryPtData = SetElement<PointDataElement>(am.bkj(1513012436), false, null, value); }
	}
 	public IList<double> EntryMatte {
		get
		{
			if(mEntryMatte == null) mEntryMatte = GetAtomicArrayElement<double>(am.bkj(1512975151), false, AtomicTypes.Numbers);
			return mEntryMatte;
		}
		set { mEntryMatte = SetAtomicArrayElement<double>(am.bkj(1512975151), AtomicTypes.Numbers, mEntryMatte, value); }
	}
    #endregion

	/// <summary>
	/// Clears atom cache in an element and all its child elements.
	/// </summary>

    public override void ClearCache()
    {
        // After this, each cached child is rebuilt from its atoms on its next access.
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
    #endregion
}
}
