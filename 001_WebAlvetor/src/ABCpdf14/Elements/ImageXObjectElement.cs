/*
 * Wraps a PDF image XObject dictionary as typed properties and checks it against the image rules.
 * Each Entry property reads or writes one dictionary key through the base Element helpers.
 * Element-valued properties cache their wrapper in an mEntry field until a setter replaces it or
 * ClearCache resets it. GetRequiredEntries and GetEntryVersion report this class's keys and the
 * PDF version each key needs. Validate walks the keys in a fixed order, calling
 * validation.Start(key) before each so that later reports attach to that key. While it runs,
 * ValidationContext is set so getters and cached arrays can report through it.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    
    public class ImageXObjectElement : XObjectElement
    {
        /// <summary>
        /// Cached colour-space wrapper. The first read of EntryColorSpace fills it, the setter
        /// replaces it with whatever SetElement returns, and ClearCache sets it back to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryColorSpace;
        
        /// <summary>
        /// Holds either a numeric array element or an image element, whichever form the key
        /// resolved to; see EntryMask for how the form is chosen.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMask;
        
        /// <summary>
        /// Validate sets this field's ValidationContext directly, so it relies on EntryDecode
        /// having been read just before, which fills the field whenever the key exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<AlternateImageElement> mEntryAlternates;
        
        /// <summary>
        /// Cached soft-mask image wrapper; Validate reports it when it has no Ref, yet still
        /// validates it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntrySMask;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OpiVersionElement mEntryOPI;
        
        /// <summary>
        /// Holds either an optional-content group or a membership element, depending on the
        /// resolved dictionary; see EntryOC.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData;
        
        /// <summary>
        /// Like the Decode cache, Validate sets this field's ValidationContext right after reading
        /// EntryMatte, which fills the field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatte;
        
        /// <summary>
        /// Every other constructor chains here, so an image starts out indirect unless
        /// CreationOptions.Direct later turns that off.
        /// </summary>
        public ImageXObjectElement() : 
                base()
        {
            this.Indirect = true;
        }
        /// <summary>
        /// Wraps an existing atom. A failed Assign throws instead of returning a half-built
        /// element.
        /// </summary>
        public ImageXObjectElement(Atom atom, IndirectObject host) : 
                this()
        {
            if ((this.Assign(atom, host) == false))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Wraps a whole indirect object. Here too a failed Assign throws.
        /// </summary>
        public ImageXObjectElement(IndirectObject obj) : 
                this()
        {
            if ((this.Assign(obj) == false))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// With Default options the Indirect value set by the parameterless constructor (true)
        /// stays. Indirect is settled before Create runs, so Create sees the chosen mode. The
        /// relation only supplies the host, and it is dereferenced, so it must be non-null.
        /// </summary>
        public ImageXObjectElement(Element relation, CreationOptions options = (CreationOptions.Default)) : 
                this()
        {
            if ((options == CreationOptions.Indirect))
            {
                this.Indirect = true;
            }
            if ((options == CreationOptions.Direct))
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }
        /// <summary>
        /// Passes the current Indirect flag, so the copy keeps the same direct or indirect mode as
        /// this element.
        /// </summary>
        public override object Clone()
        {
            return WebAlvetor.ABCpdf14.Elements.Element.Clone<ImageXObjectElement>(this, this.Indirect);
        }
        /// <summary>
        /// Appends, after the base class's keys, the nine keys used by EntrySubtype, EntryWidth,
        /// EntryHeight, EntryColorSpace, EntryBitsPerComponent, EntryMask, EntrySMaskInData,
        /// EntryName and EntryStructParent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                        am.bkj(1512964490),
                        am.bkj(1512975010),
                        am.bkj(1512975038),
                        am.bkj(1512977562),
                        am.bkj(1512974987),
                        am.bkj(1512975231),
                        am.bkj(1513008720),
                        am.bkj(1512998614),
                        am.bkj(1512994313)});
        }
        /// <summary>
        /// Switches first on key length and then on the first character, so each key costs at most
        /// one string comparison. For example, a 7-character key starting with 'S' that equals the
        /// EntrySubtype key yields PDF10. A key with the same length and letter but other text
        /// falls through, and a null or unknown key returns default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retVal = base.GetEntryVersion(entry);
            // Any non-default answer from the base class overrides this class's own table.
            if ((retVal != default(PDFVersion)))
            {
                return retVal;
            }
            if ((entry != null))
            {
                int len_ = entry.Length;
                switch (len_)
                {
                    case 7:
                        switch (entry[0])
                        {
                            case 'M':
                                // The keys used by EntryMeasure and EntryPtData both map to the
                                // PDF 1.7 extension level rather than a plain version.
                                if ((entry == am.bkj(1513008052)))
                                {
                                    retVal = PDFVersion.PDF17Extension3;
                                }
                                break;
                            case 'S':
                                if ((entry == am.bkj(1512964490)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;
                    case 5:
                        switch (entry[0])
                        {
                            case 'M':
                                if ((entry == am.bkj(1512975151)))
                                {
                                    retVal = PDFVersion.PDF14;
                                }
                                break;
                            case 'S':
                                if ((entry == am.bkj(1512975174)))
                                {
                                    retVal = PDFVersion.PDF14;
                                }
                                break;
                            case 'W':
                                if ((entry == am.bkj(1512975010)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;
                    case 6:
                        switch (entry[0])
                        {
                            case 'D':
                                if ((entry == am.bkj(1513008691)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                            case 'H':
                                if ((entry == am.bkj(1512975038)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                            case 'I':
                                if ((entry == am.bkj(1513008678)))
                                {
                                    retVal = PDFVersion.PDF11;
                                }
                                break;
                            case 'P':
                                if ((entry == am.bkj(1513012436)))
                                {
                                    retVal = PDFVersion.PDF17Extension3;
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (entry[0])
                        {
                            case 'A':
                                if ((entry == am.bkj(1513008652)))
                                {
                                    retVal = PDFVersion.PDF13;
                                }
                                break;
                            case 'C':
                                if ((entry == am.bkj(1512977562)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;
                    case 4:
                        switch (entry[0])
                        {
                            case 'M':
                                if ((entry == am.bkj(1512975231)))
                                {
                                    retVal = PDFVersion.PDF13;
                                }
                                break;
                            case 'N':
                                if ((entry == am.bkj(1512998614)))
                                {
                                    // The bitwise or adds the deprecation flag to the base
                                    // version, so PDFVersion is treated as a flags value here.
                                    retVal = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                                }
                                break;
                        }
                        break;
                    case 11:
                        switch (entry[0])
                        {
                            case 'I':
                                if ((entry == am.bkj(1513008669)))
                                {
                                    retVal = PDFVersion.PDF10;
                                }
                                break;
                            case 'S':
                                if ((entry == am.bkj(1513008720)))
                                {
                                    retVal = PDFVersion.PDF15;
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (entry[0])
                        {
                            case 'I':
                                if ((entry == am.bkj(1512997238)))
                                {
                                    retVal = PDFVersion.PDF13;
                                }
                                break;
                            case 'O':
                                if ((entry == am.bkj(1512994458)))
                                {
                                    retVal = PDFVersion.PDF15;
                                }
                                break;
                        }
                        break;
                    // Lengths with only one candidate key skip the first-character switch and
                    // compare the string directly.
                    case 16:
                        if ((entry == am.bkj(1512974987)))
                        {
                            retVal = PDFVersion.PDF10;
                        }
                        break;
                    case 9:
                        if ((entry == am.bkj(1512975215)))
                        {
                            retVal = PDFVersion.PDF10;
                        }
                        break;
                    case 12:
                        if ((entry == am.bkj(1512994313)))
                        {
                            retVal = PDFVersion.PDF13;
                        }
                        break;
                    case 3:
                        if ((entry == am.bkj(1513007999)))
                        {
                            // The key used by EntryOPI also carries the deprecation flag, on top
                            // of PDF12.
                            retVal = PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
                        }
                        break;
                    case 8:
                        if ((entry == am.bkj(1512990833)))
                        {
                            retVal = PDFVersion.PDF14;
                        }
                        break;
                }
            }
            return retVal;
        }
        public override void Validate(Validation validation)
        {
            // Any exception from a getter or a nested Validate is caught and reported rather than
            // thrown. The finally block clears the context and calls Finish on every path,
            // including the early return below.
            try
            {
                // When Start(this) declines, the method returns at once, but the finally block
                // still pairs this call with Finish.
                if ((validation.Start(this) == false))
                {
                    return;
                }
                // The base checks run before this class sets its own ValidationContext.
                base.Validate(validation);
                this.ValidationContext = validation;
                // The Report calls that follow take no key, so each Start(key) names the entry
                // they refer to.
                validation.Start(am.bkj(1512964490));
                string subtype = this.EntrySubtype;
                // An absent subtype gets only the missing-entry report; the value check below also
                // requires non-null, so one fault never yields two reports.
                if ((subtype == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (((subtype != am.bkj(1512994465))
                            && (subtype != null)))
                {
                    validation.ReportIncorrectEntryValue(subtype);
                }
                validation.Start(am.bkj(1512975010));
                // Width and height are checked only for presence, not for range.
                int? width = this.EntryWidth;
                if ((width == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512975038));
                int? height = this.EntryHeight;
                if ((height == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512977562));
                // The colour space is optional here and is validated only when present.
                ColorSpaceElement colorSpace = this.EntryColorSpace;
                if ((colorSpace != null))
                {
                    colorSpace.Validate(validation);
                }
                validation.Start(am.bkj(1513008678));
                string intent = this.EntryIntent;
                // Only four fixed names, or no value at all, pass this check; any other name is
                // reported as it stands.
                if (((intent != am.bkj(1513008859))
                            && ((intent != am.bkj(1513008806))
                            && ((intent != am.bkj(1512994644))
                            && ((intent != am.bkj(1513008781))
                            && (intent != null))))))
                {
                    validation.ReportIncorrectEntryValue(intent);
                }
                validation.Start(am.bkj(1512975215));
                // The getter may report a wrongly typed value through the active context; the
                // value decides below whether BitsPerComponent may be left out.
                bool? imageMask = this.EntryImageMask;
                validation.Start(am.bkj(1512975231));
                Element mask = this.EntryMask;
                if (((mask != null)
                            && ((mask.GetType().IsGenericType == true)
                            && (mask.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)))))
                {
                    IList<double> maskValues = ((IList<double>)(mask));
                    if ((maskValues != null))
                    {
                        int maskCount = maskValues.Count;
                        for (int index = 0; (index < maskCount); index = (index + 1))
                        {
                            _ = maskValues[index];
                        }
                    }
                }
                // The mask is validated whether it resolved to a numeric array or to an image
                // element.
                if ((mask != null))
                {
                    mask.Validate(validation);
                }
                validation.Start(am.bkj(1513008691));
                // Reading EntryDecode fills mEntryDecode, which is what allows its
                // ValidationContext to be set below.
                IList<double> decode = this.EntryDecode;
                if ((decode != null))
                {
                    int decodeCount = decode.Count;
                    try
                    {
                        this.mEntryDecode.ValidationContext = this.ValidationContext;
                        for (int index = 0; (index < decodeCount); index = (index + 1))
                        {
                            _ = decode[index];
                        }
                    }
                    finally
                    {
                        // The context is reset in finally so the cached array doesn't keep
                        // reporting into a validation that has finished.
                        this.mEntryDecode.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513008669));
                // Only the getter runs here, so any report comes from reading the value.
                _ = this.EntryInterpolate;
                validation.Start(am.bkj(1513008652));
                // Null items in the alternates array are skipped; every other item is validated in
                // order.
                ArrayElement<AlternateImageElement> alternates = this.EntryAlternates;
                if ((alternates != null))
                {
                    int alternatesCount = alternates.Count;
                    try
                    {
                        this.mEntryAlternates.ValidationContext = this.ValidationContext;
                        for (int index = 0; (index < alternatesCount); index = (index + 1))
                        {
                            AlternateImageElement alternate = alternates[index];
                            if ((alternate != null))
                            {
                                alternate.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryAlternates.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512975174));
                ImageXObjectElement softMask = this.EntrySMask;
                if ((softMask != null))
                {
                    // A soft mask with no Ref is reported as not indirect, but validation of its
                    // content still goes on.
                    if (((softMask.Ref == null)
                                && (this.ValidationContext != null)))
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    softMask.Validate(validation);
                }
                validation.Start(am.bkj(1513008720));
                // As with Interpolate, these four entries are only read, never compared against
                // allowed values.
                _ = this.EntrySMaskInData;
                validation.Start(am.bkj(1512998614));
                _ = this.EntryName;
                validation.Start(am.bkj(1512994313));
                _ = this.EntryStructParent;
                validation.Start(am.bkj(1512997238));
                _ = this.EntryID;
                validation.Start(am.bkj(1513007999));
                OpiVersionElement opi = this.EntryOPI;
                if ((opi != null))
                {
                    opi.Validate(validation);
                }
                validation.Start(am.bkj(1512990833));
                MetadataStreamElement metadata = this.EntryMetadata;
                if ((metadata != null))
                {
                    // Metadata follows the same rule as the soft mask: a missing Ref is reported,
                    // then the stream is validated anyway.
                    if (((metadata.Ref == null)
                                && (this.ValidationContext != null)))
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    metadata.Validate(validation);
                }
                validation.Start(am.bkj(1512994458));
                // The optional-content entry is validated whichever of the two element types
                // EntryOC chose.
                Element optionalContent = this.EntryOC;
                if ((optionalContent != null))
                {
                    optionalContent.Validate(validation);
                }
                validation.Start(am.bkj(1513008052));
                MeasureElement measure = this.EntryMeasure;
                if ((measure != null))
                {
                    measure.Validate(validation);
                }
                validation.Start(am.bkj(1513012436));
                PointDataElement pointData = this.EntryPtData;
                if ((pointData != null))
                {
                    pointData.Validate(validation);
                }
                validation.Start(am.bkj(1512975151));
                IList<double> matte = this.EntryMatte;
                if ((matte != null))
                {
                    int matteCount = matte.Count;
                    try
                    {
                        this.mEntryMatte.ValidationContext = this.ValidationContext;
                        for (int index = 0; (index < matteCount); index = (index + 1))
                        {
                            _ = matte[index];
                        }
                    }
                    finally
                    {
                        this.mEntryMatte.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512974987));
                // The stream's compression type decides which bit depths are allowed in the checks
                // below.
                int? bitsPerComponent = this.EntryBitsPerComponent;
                WebAlvetor.ABCpdf14.Objects.CompressionType compression = (this.StreamElement.Object as WebAlvetor.ABCpdf14.Objects.StreamObject).Compression;
                // BitsPerComponent may be left out only when ImageMask is true or the data is
                // JPX-compressed.
                if (((bitsPerComponent == null)
                            && ((imageMask != true)
                            && (compression != WebAlvetor.ABCpdf14.Objects.CompressionType.Jpx))))
                {
                    validation.ReportMissingRequiredEntry();
                }
                // For CCITT, JBIG2 or ImageMask images the only valid depth is 1. A missing value
                // counts as 0 for CCITT and JBIG2, so it is reported as "0".
                if (((compression == WebAlvetor.ABCpdf14.Objects.CompressionType.Ccitt)
                            || ((compression == WebAlvetor.ABCpdf14.Objects.CompressionType.Jbig2)
                            || ((imageMask == true) && (bitsPerComponent != null)))))
                {
                    // Example: CCITT data with BitsPerComponent 1 passes, while CCITT data with no
                    // value reads as 0 and reports "0".
                    if (((bitsPerComponent ?? 0)
                                != 1))
                    {
                        validation.ReportIncorrectEntryValue((bitsPerComponent ?? 0).ToString());
                    }
                }
                // Run-length and JPEG data require a depth of 8. An absent value there yields both
                // the missing-entry report above and an incorrect-value report of "0".
                if (((compression == WebAlvetor.ABCpdf14.Objects.CompressionType.RunLength)
                            || (compression == WebAlvetor.ABCpdf14.Objects.CompressionType.Jpeg)))
                {
                    if (((bitsPerComponent ?? 0)
                                != 8))
                    {
                        validation.ReportIncorrectEntryValue((bitsPerComponent ?? 0).ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is recorded against this element, and the remaining entries are
                // left unchecked.
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is cleared before Finish, so no getter called later reports into
                // this validation.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Name, number, boolean and string entries like this one go straight to the dictionary on
        /// every access and are never cached, unlike the element-valued entries.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return this.GetName(am.bkj(1512964490));
            }
            set
            {
                this.SetName(am.bkj(1512964490), value);
            }
        }
        public int? EntryWidth
        {
            get
            {
                return this.GetNum(am.bkj(1512975010));
            }
            set
            {
                this.SetNum(am.bkj(1512975010), value);
            }
        }
        public int? EntryHeight
        {
            get
            {
                return this.GetNum(am.bkj(1512975038));
            }
            set
            {
                this.SetNum(am.bkj(1512975038), value);
            }
        }
        /// <summary>
        /// Lazy cache: the wrapper is built once through the colour-space factory and reused until
        /// the setter or ClearCache replaces it.
        /// </summary>
        public ColorSpaceElement EntryColorSpace
        {
            get
            {
                if ((this.mEntryColorSpace == null))
                {
                    this.mEntryColorSpace = this.GetElement<ColorSpaceElement>(am.bkj(1512977562), false, Factories.mEntryColorSpace);
                }
                return this.mEntryColorSpace;
            }
            set
            {
                this.mEntryColorSpace = this.SetElement<ColorSpaceElement>(am.bkj(1512977562), false, Factories.mEntryColorSpace, value);
            }
        }
        public int? EntryBitsPerComponent
        {
            get
            {
                return this.GetNum(am.bkj(1512974987));
            }
            set
            {
                this.SetNum(am.bkj(1512974987), value);
            }
        }
        public string EntryIntent
        {
            get
            {
                return this.GetName(am.bkj(1513008678));
            }
            set
            {
                this.SetName(am.bkj(1513008678), value);
            }
        }
        public bool? EntryImageMask
        {
            get
            {
                return this.GetBool(am.bkj(1512975215));
            }
            set
            {
                this.SetBool(am.bkj(1512975215), value);
            }
        }
        /// <summary>
        /// The raw atom is resolved through Host, so an indirect reference is judged by the type of
        /// its target. An array becomes a numeric array element, and anything else becomes an image
        /// element. A missing key leaves the field null, so the next read tries again.
        /// </summary>
        public Element EntryMask
        {
            get
            {
                if ((this.mEntryMask == null))
                {
                    Atom tmp = this.DictAtom[am.bkj(1512975231)];
                    Atom fin = this.Host.Resolve(tmp);
                    if ((fin != null))
                    {
                        if ((fin is ArrayAtom))
                        {
                            this.mEntryMask = this.GetAtomicArrayElement<double>(am.bkj(1512975231), false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers);
                        }
                        else
                        {
                            this.mEntryMask = this.GetElement<ImageXObjectElement>(am.bkj(1512975231), true, null);
                        }
                    }
                }
                return this.mEntryMask;
            }
            // Dispatches on the runtime type. A numeric array is passed both as the existing
            // element and as the values. An image element is stored as an image. Any other
            // non-null value goes through the autodetect factory. Null is passed on with no
            // factory, and the returned result is cached.
            set
            {
                if ((value is AtomicArrayElement<double>))
                {
                    this.mEntryMask = this.SetAtomicArrayElement<double>(am.bkj(1512975231), WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers, (value as AtomicArrayElement<double>), ((IList<double>)(value)));
                }
                else
                {
                    if ((value is ImageXObjectElement))
                    {
                        this.mEntryMask = this.SetElement<ImageXObjectElement>(am.bkj(1512975231), true, null, (value as ImageXObjectElement));
                    }
                    else
                    {
                        if ((value != null))
                        {
                            this.mEntryMask = this.SetElement<Element>(am.bkj(1512975231), true, Factories.mEntryMask, value);
                        }
                        else
                        {
                            this.mEntryMask = this.SetElement<Element>(am.bkj(1512975231), false, null, null);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The setter passes the current cached element as well as the new values, and caches
        /// whatever SetAtomicArrayElement returns.
        /// </summary>
        public IList<double> EntryDecode
        {
            get
            {
                if ((this.mEntryDecode == null))
                {
                    this.mEntryDecode = this.GetAtomicArrayElement<double>(am.bkj(1513008691), false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers);
                }
                return this.mEntryDecode;
            }
            set
            {
                this.mEntryDecode = this.SetAtomicArrayElement<double>(am.bkj(1513008691), WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers, this.mEntryDecode, value);
            }
        }
        public bool? EntryInterpolate
        {
            get
            {
                return this.GetBool(am.bkj(1513008669));
            }
            set
            {
                this.SetBool(am.bkj(1513008669), value);
            }
        }
        /// <summary>
        /// Lazy cache for the alternates array; it is built without a factory and reused until it
        /// is replaced or ClearCache runs.
        /// </summary>
        public ArrayElement<AlternateImageElement> EntryAlternates
        {
            get
            {
                if ((this.mEntryAlternates == null))
                {
                    this.mEntryAlternates = this.GetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null);
                }
                return this.mEntryAlternates;
            }
            set
            {
                this.mEntryAlternates = this.SetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null, value);
            }
        }
        /// <summary>
        /// Lazy cache for the soft-mask image, which Validate expects to be an indirect object.
        /// </summary>
        public ImageXObjectElement EntrySMask
        {
            get
            {
                if ((this.mEntrySMask == null))
                {
                    this.mEntrySMask = this.GetElement<ImageXObjectElement>(am.bkj(1512975174), true, null);
                }
                return this.mEntrySMask;
            }
            set
            {
                this.mEntrySMask = this.SetElement<ImageXObjectElement>(am.bkj(1512975174), true, null, value);
            }
        }
        public int? EntrySMaskInData
        {
            get
            {
                return this.GetNum(am.bkj(1513008720));
            }
            set
            {
                this.SetNum(am.bkj(1513008720), value);
            }
        }
        public string EntryName
        {
            get
            {
                return this.GetName(am.bkj(1512998614));
            }
            set
            {
                this.SetName(am.bkj(1512998614), value);
            }
        }
        public int? EntryStructParent
        {
            get
            {
                return this.GetNum(am.bkj(1512994313));
            }
            set
            {
                this.SetNum(am.bkj(1512994313), value);
            }
        }
        /// <summary>
        /// Read and written as a string rather than a name, unlike Subtype, Intent and Name.
        /// </summary>
        public string EntryID
        {
            get
            {
                return this.GetString(am.bkj(1512997238));
            }
            set
            {
                this.SetString(am.bkj(1512997238), value);
            }
        }
        public OpiVersionElement EntryOPI
        {
            get
            {
                if ((this.mEntryOPI == null))
                {
                    this.mEntryOPI = this.GetElement<OpiVersionElement>(am.bkj(1513007999), false, null);
                }
                return this.mEntryOPI;
            }
            set
            {
                this.mEntryOPI = this.SetElement<OpiVersionElement>(am.bkj(1513007999), false, null, value);
            }
        }
        /// <summary>
        /// Chooses the wrapper from the resolved value. A dictionary whose entry under one fixed
        /// key is a name with one fixed text becomes a group element, and any other value becomes a
        /// membership element. A missing key leaves the cache empty.
        /// </summary>
        public Element EntryOC
        {
            get
            {
                if ((this.mEntryOC == null))
                {
                    Atom tmp = this.DictAtom[am.bkj(1512994458)];
                    Atom fin = this.Host.Resolve(tmp);
                    if ((fin != null))
                    {
                        if (((fin is DictAtom)
                                    && (((DictAtom)(fin))[am.bkj(1512978064)] is NameAtom)
                                    && (((NameAtom)(((DictAtom)(fin))[am.bkj(1512978064)])).Text == am.bkj(1512993940))))
                        {
                            this.mEntryOC = this.GetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null);
                        }
                        else
                        {
                            this.mEntryOC = this.GetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null);
                        }
                    }
                }
                return this.mEntryOC;
            }
            // Keeps the caller's concrete type when it is a group or membership element. Other
            // non-null values fall back to the autodetect factory.
            set
            {
                if ((value is OptionalContentGroupElement))
                {
                    this.mEntryOC = this.SetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null, (value as OptionalContentGroupElement));
                }
                else
                {
                    if ((value is OptionalContentMembershipElement))
                    {
                        this.mEntryOC = this.SetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null, (value as OptionalContentMembershipElement));
                    }
                    else
                    {
                        if ((value != null))
                        {
                            this.mEntryOC = this.SetElement<Element>(am.bkj(1512994458), false, Factories.mEntryOC, value);
                        }
                        else
                        {
                            this.mEntryOC = this.SetElement<Element>(am.bkj(1512994458), false, null, null);
                        }
                    }
                }
            }
        }
        public MeasureElement EntryMeasure
        {
            get
            {
                if ((this.mEntryMeasure == null))
                {
                    this.mEntryMeasure = this.GetElement<MeasureElement>(am.bkj(1513008052), false, Factories.mEntryMeasure);
                }
                return this.mEntryMeasure;
            }
            set
            {
                this.mEntryMeasure = this.SetElement<MeasureElement>(am.bkj(1513008052), false, Factories.mEntryMeasure, value);
            }
        }
        public PointDataElement EntryPtData
        {
            get
            {
                if ((this.mEntryPtData == null))
                {
                    this.mEntryPtData = this.GetElement<PointDataElement>(am.bkj(1513012436), false, null);
                }
                return this.mEntryPtData;
            }
            set
            {
                this.mEntryPtData = this.SetElement<PointDataElement>(am.bkj(1513012436), false, null, value);
            }
        }
        public IList<double> EntryMatte
        {
            get
            {
                if ((this.mEntryMatte == null))
                {
                    this.mEntryMatte = this.GetAtomicArrayElement<double>(am.bkj(1512975151), false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers);
                }
                return this.mEntryMatte;
            }
            set
            {
                this.mEntryMatte = this.SetAtomicArrayElement<double>(am.bkj(1512975151), WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers, this.mEntryMatte, value);
            }
        }
        /// <summary>
        /// Resets all ten cached wrappers, so the next read of each property wraps the current
        /// dictionary value again instead of reusing an earlier object.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryColorSpace = null;
            this.mEntryMask = null;
            this.mEntryDecode = null;
            this.mEntryAlternates = null;
            this.mEntrySMask = null;
            this.mEntryOPI = null;
            this.mEntryOC = null;
            this.mEntryMeasure = null;
            this.mEntryPtData = null;
            this.mEntryMatte = null;
        }
        /// <summary>
        /// Mask and OC use the autodetect factory only in their setters' fallback branch; their
        /// getters pick a concrete type themselves.
        /// </summary>
        private class Factories
        {
            public static Element.Factory mEntryColorSpace = ElementFactories.ColorSpaceFactory;
            public static Element.Factory mEntryMask = ElementFactories.AutodetectFactory;
            public static Element.Factory mEntryOC = ElementFactories.AutodetectFactory;
            public static Element.Factory mEntryMeasure = ElementFactories.MeasureElementFactory;
        }
    }
}
