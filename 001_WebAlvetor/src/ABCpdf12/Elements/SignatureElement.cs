namespace WebAlvetor.ABCpdf12.Elements;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// Typed view over a signature dictionary; created as an indirect object unless Direct is asked
/// for.
/// </summary>
public class SignatureElement : Element
{
    //@Required - (Required; inheritable) An array of byte strings, each consisting of a DER- encoded X.509 certificate. The first certificate must contain the public key of the signer. Subsequent certificates are optional and can be used for certificate chain validation.
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryCert;
    /// <summary>
    /// The true flag marks Cert as inheritable, unlike the other array entries here.
    /// </summary>
    public System.Collections.Generic.IList<string> EntryCert
    {
        get => mEntryCert ??= GetAtomicArrayElement<string>(am.bkj(1513010317), true, AtomicTypes.Strings);

        set => mEntryCert = SetAtomicArrayElement<string>(am.bkj(1513010317), AtomicTypes.Strings, mEntryCert, value);
    }

    //@Required - (Required; must be an indirect reference) An array of pairs of integers(starting byte offset, length in bytes) describing the exact byte range for the digest calculation.Multiple discontiguous byte ranges can be used to describe a digest calculation that excludes the signature value itself, which would otherwise be a circular reference.
    //It is recommended that the first byte range be mod 4, each offset appear exactly once, and the byte ranges be in increasing order, but these conventions might be required more strictly in future versions of PDF. Signing facilities are also encouraged to support the general case, which handles 0 to n integer pairs.
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryByteRange;
    /// <summary>
    /// Byte offsets are read as Int32, so an offset above Int32.MaxValue cannot be held by this
    /// view.
    /// </summary>
    public System.Collections.Generic.IList<Int32> EntryByteRange
    {
        get => mEntryByteRange ??= GetAtomicArrayElement<Int32>(am.bkj(1513020710), false, AtomicTypes.Numbers);

        set => mEntryByteRange = SetAtomicArrayElement<Int32>(am.bkj(1513020710), AtomicTypes.Numbers, mEntryByteRange, value);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<SignatureReferenceElement> mEntryReference;
    // @Optional - (Optional) PDF 1.5) An array of references to signature reference dictionaries(see Table 8.58).
    public ArrayElement<SignatureReferenceElement> EntryReference
    {
        get => mEntryReference ??= GetArrayElement<SignatureReferenceElement>(am.bkj(1513020675), false, false, false, null);

        set => mEntryReference = SetArrayElement<SignatureReferenceElement>(am.bkj(1513020675), false, false, false, null, value);
    }

    //@Optional - (Optional) An array of three integers that shall apply to the DocMDP transform method(described in “DocMDP” on page629) and that shall specify which changes to the document are permitted without invalidating the signature:
    //1	No changes to the document are permitted; any change to the document invalidates the signature.
    //2	Permitted changes are filling in forms, instantiating page templates, and signing; other changes invalidate the signature.
    //3	Permitted changes are the same as for 2, as well as annotation creation, deletion, and modification; other changes invalidate the signature.
    //This entry may appear only in the signature dictionary used for the certification signature; see “DocMDP” on page629.If this entry appears in any other signature’s dictionary, it shall be ignored when the document is being validated; if validation of that signature is attempted, it shall be considered a validation failure.
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryChanges;
    public System.Collections.Generic.IList<Int32> EntryChanges
    {
        get => mEntryChanges ??= GetAtomicArrayElement<Int32>(am.bkj(1513018082), false, AtomicTypes.Numbers);

        set => mEntryChanges = SetAtomicArrayElement<Int32>(am.bkj(1513018082), AtomicTypes.Numbers, mEntryChanges, value);
    }

    //@Optional - (Optional) The name of the person or authority signing the document. This value should be used only when it is not possible to extract the name from the signature.
    public String EntryName { get => GetString(am.bkj(1512998614)); set => SetString(am.bkj(1512998614), value); }

    //@Optional - (Optional) The time of signing. Depending on the signature handler, this may be a normal text string or a date string.date strings.
    public String EntryM { get => GetString(am.bkj(1512994750)); set => SetString(am.bkj(1512994750), value); }

    //@Optional - (Optional) The CPU host name or physical location of the signing.
    public String EntryLocation { get => GetString(am.bkj(1513020691)); set => SetString(am.bkj(1513020691), value); }

    //@Optional - (Optional) The reason for the signing, such as (I agree ...).
    public String EntryReason { get => GetString(am.bkj(1513020726)); set => SetString(am.bkj(1513020726), value); }

    //@Optional - (Optional) Information provided by the signer to enable a recipient to contact the signer to verify the signature. For example, a phone number.
    public String EntryContactInfo { get => GetString(am.bkj(1513018108)); set => SetString(am.bkj(1513018108), value); }

    //@Optional - (Optional; inheritable) The version of the encoding used for the signature value in the Contents entry. If this entry does not exist, the default value(on adherence to this document) shall be (1).
    public Int32? EntryR { get => GetNum(am.bkj(1512987189)); set => SetNum(am.bkj(1512987189), value); }

    //@Optional - (Optional; inheritable) The version of the signature dictionary format. It corresponds to the usage of the developer extensions(regardless of whether Extension level is specified); see “Developer Extensions” on page 639.If this entry does not exist, the default value is 0.
    public Int32? EntryV { get => GetNum(am.bkj(1512991402)); set => SetNum(am.bkj(1512991402), value); }

    //@Optional - (Optional, for signature type Adobe.PPKLite only; PDF 1.7) A prop build dictionary that contains additional information needed to validate the signature(see Table 8.60).
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryProp_Build;
    /// <summary>
    /// Prop_Build is kept as an untyped Element; Validate marks it seen but never checks its
    /// contents.
    /// </summary>
    public Element EntryProp_Build
    {
        get => mEntryProp_Build ??= GetElement<Element>(am.bkj(1513018050), false, null);

        set => mEntryProp_Build = SetElement<Element>(am.bkj(1513018050), false, null, value);
    }

    //@Optional - (Optional; PDF 1.7) The number of seconds since the signer was last authenticated.
    public Int32? EntryProp_AuthTime { get => GetNum(am.bkj(1513018067)); set => SetNum(am.bkj(1513018067), value); }

    //@Optional - (Optional; PDF 1.7) The method that was used to authenticate the signer.It shall be one of the following names:
    //Name	Meaning
    //PIN	PIN
    //Password	Password
    //Fingerprint	Fingerprint
    public String EntryProp_AuthType { get => GetName(am.bkj(1513018023)); set => SetName(am.bkj(1513018023), value); }

    /// <summary>
    /// Signatures default to indirect; the other constructors chain here, so only
    /// CreationOptions.Direct clears it.
    /// </summary>
    public SignatureElement() => Indirect = true;

    public SignatureElement(Atom atom, IndirectObject host) : this()
    {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    public SignatureElement(IndirectObject obj) : this()
    {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    public SignatureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }

    /// <summary>
    /// Only dictionary atoms bind; anything else makes the atom constructors throw.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host)
    {
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() => Clone<SignatureElement>(this, Indirect);

    // @Required
    // - (Required; inheritable) The type of PDF object that this dictionary describes; must be Sig for a signature dictionary.
    // @Required
    // - (Required; inheritable) The name of the security handler used to validate the signature (see Section 3.5, "Encryption," and Table 3.18 on page 126).
    // @Required
    // - (Required) A byte string, representing the value of the signature.

    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        // The required list leaves out Type, so an absent Type is never reported; only a wrong one
        // is.
        entries.AddRange(new[] { am.bkj(1513010856), am.bkj(1512994790), am.bkj(1513010317), am.bkj(1513020710) });
    }

    public override PDFVersion GetEntryVersion(String entry)
    {
        PDFVersion ver = base.GetEntryVersion(entry);
        if (ver != PDFVersion.Default) return ver;

        if (entry == am.bkj(1512978064))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513010856))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513011110))
        {
            // SubFilter is PDF 1.3, and for two particular SubFilter values it is also flagged
            // deprecated in PDF 2.0; the answer depends on the current value, not only the key.
            ver = PDFVersion.PDF13;
            String EntrySubFilter = this.EntrySubFilter;
            // The flags are combined with |=, so the 1.3 version and the deprecation both stay
            // set.
            if (EntrySubFilter == am.bkj(1512969786) || EntrySubFilter == am.bkj(1512969808)) ver |= PDFVersion.PDF20Deprecated;
        }
        else if (entry == am.bkj(1512994790))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513010317))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020710))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020675))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513018082))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512998614))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512994750))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020691))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020726))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513018108))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512987189))
            ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
        else if (entry == am.bkj(1512991402))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513018050))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513018067))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513018023))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513024244))
            ver = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
        else if (entry == am.bkj(1513024218))
            ver = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
        // Keys with no match keep the base result, which was Default at this point.
        return ver;
    }

    public override void Validate(Validation validation)
    {
        try
        {
            int i;
            if (!validation.Start(this)) return;

            base.Validate(validation);
            ValidationContext = validation;


            // @Required - (Required; inheritable) The type of PDF object that this dictionary describes; must be Sig for a signature dictionary.
            validation.Start(am.bkj(1512978064));
            String type = EntryType;
            // No missing report for Type: only a present value other than the expected name is an
            // error.
            if (type != null && type != am.bkj(1513009901)) validation.ReportIncorrectEntryValue(type);

            // @Required - (Required; inheritable) The name of the security handler used to validate the signature (see Section 3.5, "Encryption," and Table 3.18 on page 126).
            validation.Start(am.bkj(1513010856));
            if (EntryFilter == null) validation.ReportMissingRequiredEntry();

            validation.Start(am.bkj(1513011110));
            // SubFilter is read but not checked against any list.
            string subfilter = EntrySubFilter;

            // @Required - (Required) A byte string, representing the value of the signature.
            validation.Start(am.bkj(1512994790));
            if (EntryContents == null) validation.ReportMissingRequiredEntry();

            //@Required - (Required; inheritable) An array of byte strings, each consisting of a DER- encoded X.509 certificate. The first certificate must contain the public key of the signer. Subsequent certificates are optional and can be used for certificate chain validation.
            validation.Start(am.bkj(1513010317));
            System.Collections.Generic.IList<String> __EntryCert = this.EntryCert;
            if (__EntryCert != null)
            {
                int count = __EntryCert.Count;
                try
                {
                    // The certificate array is given the context only during the loop and loses it
                    // in finally.
                    mEntryCert.ValidationContext = ValidationContext;
                    for (i = 0; i < count; i++)
                    {
                        String ss = __EntryCert[i];
                    }
                }
                finally { mEntryCert.ValidationContext = null; }
            }

            //@Required - (Required; must be an indirect reference) An array of pairs of integers(starting byte offset, length in bytes) describing the exact byte range for the digest calculation.Multiple discontiguous byte ranges can be used to describe a digest calculation that excludes the signature value itself, which would otherwise be a circular reference.
            //It is recommended that the first byte range be mod 4, each offset appear exactly once, and the byte ranges be in increasing order, but these conventions might be required more strictly in future versions of PDF. Signing facilities are also encouraged to support the general case, which handles 0 to n integer pairs.
            validation.Start(am.bkj(1513020710));
            System.Collections.Generic.IList<Int32> __EntryByteRange = this.EntryByteRange;
            if (__EntryByteRange != null)
            {
                int count = __EntryByteRange.Count;
                try
                {
                    // Pair structure is not checked: an odd count or negative length passes this
                    // loop.
                    mEntryByteRange.ValidationContext = ValidationContext;
                    for (i = 0; i < count; i++)
                    {
                        Int32 ss = __EntryByteRange[i];
                    }
                }
                finally { mEntryByteRange.ValidationContext = null; }
            }

            // @Optional - (Optional) PDF 1.5) An array of references to signature reference dictionaries(see Table 8.58).
            validation.Start(am.bkj(1513020675));
            ArrayElement<SignatureReferenceElement> __EntryReference = this.EntryReference;
            if (__EntryReference != null)
            {
                int count = __EntryReference.Count;
                try
                {
                    mEntryReference.ValidationContext = ValidationContext;
                    for (i = 0; i < count; i++)
                    {
                        SignatureReferenceElement el = __EntryReference[i];
                        // Null references are skipped; each present reference dictionary validates
                        // itself.
                        if (el != null) el.Validate(validation);
                    }
                }
                finally { mEntryReference.ValidationContext = null; }
            }

            //@Optional - (Optional) An array of three integers that shall apply to the DocMDP transform method(described in “DocMDP” on page629) and that shall specify which changes to the document are permitted without invalidating the signature:
            //1	No changes to the document are permitted; any change to the document invalidates the signature.
            //2	Permitted changes are filling in forms, instantiating page templates, and signing; other changes invalidate the signature.
            //3	Permitted changes are the same as for 2, as well as annotation creation, deletion, and modification; other changes invalidate the signature.
            //This entry may appear only in the signature dictionary used for the certification signature; see “DocMDP” on page629.If this entry appears in any other signature’s dictionary, it shall be ignored when the document is being validated; if validation of that signature is attempted, it shall be considered a validation failure.
            validation.Start(am.bkj(1513018082));
            System.Collections.Generic.IList<Int32> __EntryChanges = this.EntryChanges;
            if (__EntryChanges != null)
            {
                int count = __EntryChanges.Count;
                // Any count other than 3 is reported with the expected and actual counts, and the
                // loop still reads every item.
                if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
                try
                {
                    mEntryChanges.ValidationContext = ValidationContext;
                    for (i = 0; i < count; i++)
                    {
                        Int32 ss = __EntryChanges[i];
                    }
                }
                finally { mEntryChanges.ValidationContext = null; }
            }

            //@Optional - (Optional) The name of the person or authority signing the document. This value should be used only when it is not possible to extract the name from the signature.
            validation.Start(am.bkj(1512998614));
            String EntryName = this.EntryName;

            //@Optional - (Optional) The time of signing. Depending on the signature handler, this may be a normal text string or a date string.date strings.
            validation.Start(am.bkj(1512994750));
            String EntryM = this.EntryM;

            //@Optional - (Optional) The CPU host name or physical location of the signing.
            validation.Start(am.bkj(1513020691));
            String EntryLocation = this.EntryLocation;

            //@Optional - (Optional) The reason for the signing, such as (I agree ...).
            validation.Start(am.bkj(1513020726));
            String EntryReason = this.EntryReason;

            //@Optional - (Optional) Information provided by the signer to enable a recipient to contact the signer to verify the signature. For example, a phone number.
            validation.Start(am.bkj(1513018108));
            String EntryContactInfo = this.EntryContactInfo;

            //@Optional - (Optional; inheritable) The version of the encoding used for the signature value in the Contents entry. If this entry does not exist, the default value(on adherence to this document) shall be (1).
            validation.Start(am.bkj(1512987189));
            // R and V are read without range checks, so any integer passes.
            int? r = this.EntryR;

            //@Optional - (Optional; inheritable) The version of the signature dictionary format. It corresponds to the usage of the developer extensions(regardless of whether Extension level is specified); see “Developer Extensions” on page 639.If this entry does not exist, the default value is 0.
            validation.Start(am.bkj(1512991402));
            int? v = this.EntryV;

            //@Optional - (Optional, for signature type Adobe.PPKLite only; PDF 1.7) A prop build dictionary that contains additional information needed to validate the signature(see Table 8.60).
            validation.Start(am.bkj(1513018050));
            Element EntryProp_Build = this.EntryProp_Build;
            if (EntryProp_Build != null)
            {
                // Prop_Build is only recorded as seen, so it is not later reported as unvisited,
                // yet its entries are never checked.
                if (ValidationContext != null) ValidationContext.Seen(EntryProp_Build.Ref);
                // don't validate
            }

            //@Optional - (Optional; PDF 1.7) The number of seconds since the signer was last authenticated.
            validation.Start(am.bkj(1513018067));
            Int32? EntryProp_AuthTime = this.EntryProp_AuthTime;

            //@Optional - (Optional; PDF 1.7) The method that was used to authenticate the signer.It shall be one of the following names:
            validation.Start(am.bkj(1513018023));
            String authType = EntryProp_AuthType;
            // Only three names are accepted; a null value is allowed because the entry is
            // optional.
            if (authType != null
                && authType != am.bkj(1513017995)
                && authType != am.bkj(1513017985)
                && authType != am.bkj(1513018000))
                validation.ReportIncorrectEntryValue(authType);
        }
        catch (System.Exception exc) { validation.ReportException(this, exc); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

    #region Entries
    //@Required - (Required; inheritable) The type of PDF object that this dictionary describes; must be Sig for a signature dictionary.
    public String EntryType { get => GetName(am.bkj(1512978064)); set => SetName(am.bkj(1512978064), value); }

    //@Required - (Required; inheritable) The name of the security handler used to validate the signature (The name of the preferred security handler for creating the signature. This shall be consistent with the value in the Filter entry in the signature field’s V entry. the PDF file, the value of this entry shall match.).
    public String EntryFilter { get => GetName(am.bkj(1513010856)); set => SetName(am.bkj(1513010856), value); }

    // (Optional) A name that describes the encoding of the signature value and key information in the signature dictionary.
    public String EntrySubFilter { get => GetName(am.bkj(1513011110)); set => SetName(am.bkj(1513011110), value); }

    //@Required - (Required) A byte string, representing the value of the signature.
    public String EntryContents { get => GetString(am.bkj(1512994790)); set => SetString(am.bkj(1512994790), value); }

    #endregion

    public override void ClearCache()
    {
        base.ClearCache();
        // Every cached array and element field is cleared; string and number entries read straight
        // from the dictionary.
        mEntryCert = null;
        mEntryByteRange = null;
        mEntryReference = null;
        mEntryChanges = null;
        mEntryProp_Build = null;
    }
}
