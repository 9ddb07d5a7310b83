/*
 * Wraps a PDF file specification dictionary and gives typed get and set access to its entries.
 * Scalar entries such as F, UF and Desc are read and written through the Get/Set helpers on every
 * access. Array and sub-dictionary entries are wrapped once and cached in the protected fields
 * until ClearCache drops them. GetEntryVersion maps each entry name to the PDF version flags that
 * introduce or retire it. Validate walks the entries in a fixed order and reports bad values,
 * wrong counts and non-indirect references to the supplied Validation object.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements
{
/// <summary>
/// Each override here calls the FileSpecificationElement version first and then adds to its result,
/// so base behaviour always runs before the entries handled here.
/// </summary>
public class FullFileSpecificationElement : FileSpecificationElement
{
    #region Declarations
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<String> mEntryID;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected EmbeddedFileSetElement mEntryEF;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RelatedFileSetElement mEntryRF;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CollectionItemElement mEntryCI;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ImageXObjectElement mEntryThumb;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected EncryptedPayloadElement mEntryEP;
    #endregion

    #region Constructors
    public FullFileSpecificationElement() : base()
    {
        // Every other constructor chains here, so a new file specification is indirect unless the
        // relation constructor is passed CreationOptions.Direct.
        Indirect = true;
    }
    public FullFileSpecificationElement(Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
    {
        // A false return from Assign becomes an ArgumentException, so any instance built this way
        // has been assigned.
        if (!Assign(atom, host))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public FullFileSpecificationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
    {
        if (!Assign(obj))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // CreationOptions.Default leaves Indirect at the true set by this(). The object is created
        // on relation.Host, so relation must not be null.
        if (options == CreationOptions.Indirect)
            Indirect = true;
        if (options == CreationOptions.Direct)
            Indirect = false;
        Create(relation.Host);
    }
    #endregion

    #region Framework
    public override object Clone()
    {
        // Hands the current Indirect setting to the shared generic clone helper.
        return Element.Clone<FullFileSpecificationElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        // These names are appended after the base class's names, so the caller's list ends up
        // holding both sets.
        entries.AddRange(new string[] { "F", "UF", "EF", "EP" });
    }
    public override void ClearCache()
    {
        base.ClearCache();
        // Dropping the wrappers makes the next getter call rebuild them from the underlying
        // dictionary instead of returning objects that no longer match it.
        mEntryID = null;
        mEntryEF = null;
        mEntryRF = null;
        mEntryCI = null;
        mEntryThumb = null;
        mEntryEP = null;
    }
    #endregion

    #region Entries
    public override PDFVersion GetEntryVersion(string entry)
    {
        // An answer from the base class wins; only entries it reports as PDFVersion.None are
        // looked up here.
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != PDFVersion.None)
            return version;
        // For example, "UF" gives PDF17, "EP" gives PDF20 and "Thumb" gives the PDF17Extension3
        // flag.
        switch (entry)
        {
            case "Type":
            case "FS":
            case "F":
                return PDFVersion.PDF10;
            case "UF":
                return PDFVersion.PDF17;
            case "DOS":
            case "Mac":
            case "Unix":
                // The flags combine: the entry is introduced in PDF 1.0, marked obsolescent in 1.7
                // and deprecated in 2.0.
                return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            case "ID":
                return PDFVersion.PDF10;
            case "V":
                return PDFVersion.PDF12;
            case "EF":
                return PDFVersion.PDF13;
            case "RF":
                return PDFVersion.PDF13;
            case "Desc":
                return PDFVersion.PDF16;
            case "CI":
                return PDFVersion.PDF17;
            case "Thumb":
                return PDFVersion.PDF17Extension3;
            case "EP":
                return PDFVersion.PDF20;
            case "AFRelationship":
                return PDFVersion.PDF20;
        }
        // Unlisted entries fall through as PDFVersion.None.
        return version;
    }
    public override void Validate(Validation validation)
    {
        try {
            // When Start declines this element, the early return still passes through finally, so
            // Finish is called and ValidationContext is cleared on every path.
            if (!validation.Start(this))
                return;
            base.Validate(validation);
            // This is set only after base.Validate has run, and it is cleared in finally. The CI
            // and Thumb checks and the array item reads report through it.
            ValidationContext = validation;
            // Each Start(name) marks the entry that the following reads and reports belong to.
            // Most entries are only read, which runs their getters without any further check.
            validation.Start("Type");
            string EntryType_ = EntryType;
            // A missing Type is accepted; only a present value other than Filespec is reported.
            if (EntryType_ != "Filespec" && EntryType_ != null)
                validation.ReportIncorrectEntryValue(EntryType_);
            validation.Start("FS");
            Object EntryFS_ = EntryFS;
            validation.Start("F");
            String EntryF_ = EntryF;
            validation.Start("UF");
            String EntryUF_ = EntryUF;
            validation.Start("DOS");
            String EntryDOS_ = EntryDOS;
            validation.Start("Mac");
            String EntryMac_ = EntryMac;
            validation.Start("Unix");
            String EntryUnix_ = EntryUnix;
            validation.Start("ID");
            IList<String> EntryID_ = EntryID;
            if (EntryID_ != null)
            {
                int c = EntryID_.Count;
                // ID must hold exactly two strings. With three items,
                // ReportIncorrectNumberOfEntries(2, 3) is called, and the items are still read.
                if (c != 2)
                    validation.ReportIncorrectNumberOfEntries(2, c);
                try {
                    // mEntryID is the same wrapper that EntryID just returned, so setting its
                    // context makes each item read report to this validation. The finally block
                    // clears it even if a read throws.
                    mEntryID.ValidationContext = ValidationContext;
                    for (int d = 0; d < c; ++d) {
                        var item = EntryID_[d];
                    }
                }
                finally {
                    mEntryID.ValidationContext = null;
                }
            }
            validation.Start("V");
            Boolean? EntryV_ = EntryV;
            validation.Start("EF");
            EmbeddedFileSetElement EntryEF_ = EntryEF;
            if (EntryEF_ != null)
                EntryEF_.Validate(validation);
            validation.Start("RF");
            RelatedFileSetElement EntryRF_ = EntryRF;
            if (EntryRF_ != null)
                EntryRF_.Validate(validation);
            validation.Start("Desc");
            String EntryDesc_ = EntryDesc;
            validation.Start("CI");
            CollectionItemElement EntryCI_ = EntryCI;
            if (EntryCI_ != null)
            {
                // CI must be an indirect reference. A null Ref is reported, and the dictionary is
                // still validated afterwards.
                if (EntryCI_.Ref == null && ValidationContext != null)
                    ValidationContext.ReportNotIndirectObject();
                EntryCI_.Validate(validation);
            }
            validation.Start("Thumb");
            ImageXObjectElement EntryThumb_ = EntryThumb;
            if (EntryThumb_ != null)
            {
                // Thumb has the same indirect requirement as CI.
                if (EntryThumb_.Ref == null && ValidationContext != null)
                    ValidationContext.ReportNotIndirectObject();
                EntryThumb_.Validate(validation);
            }
            validation.Start("EP");
            EncryptedPayloadElement EntryEP_ = EntryEP;
            if (EntryEP_ != null)
                EntryEP_.Validate(validation);
            validation.Start("AFRelationship");
            String EntryAFRelationship_ = EntryAFRelationship;
            if (EntryAFRelationship_ != null)
            {
                // Only these seven names are accepted. Any other value, such as "Other", is
                // reported as incorrect, while an absent entry is not checked.
                switch (EntryAFRelationship_)
                {
                    case "Source":
                    case "Data":
                    case "Alternative":
                    case "Supplement":
                    case "EncryptedPayload":
                    case "FormData":
                    case "Unspecified":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryAFRelationship_);
                        break;
                }
            }
        }
        catch (Exception e) {
            // Any exception raised while reading or checking entries is recorded against this
            // element instead of propagating to the caller.
            validation.ReportException(this, e);
        }
        finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }
    #endregion

    #region Accessors
    /// <summary>
    /// Type, FS and AFRelationship are name entries, and F, UF, DOS, Mac, Unix and Desc are
    /// strings. Each of these accessors reads or writes the dictionary directly with no caching.
    /// </summary>
    public String EntryType
    {
        get { return GetName("Type"); }
        set { SetName("Type", value); }
    }
    public String EntryFS
    {
        get { return GetName("FS"); }
        set { SetName("FS", value); }
    }
    public String EntryF
    {
        get { return GetString("F"); }
        set { SetString("F", value); }
    }
    public String EntryUF
    {
        get { return GetString("UF"); }
        set { SetString("UF", value); }
    }
    public String EntryDOS
    {
        get { return GetString("DOS"); }
        set { SetString("DOS", value); }
    }
    public String EntryMac
    {
        get { return GetString("Mac"); }
        set { SetString("Mac", value); }
    }
    public String EntryUnix
    {
        get { return GetString("Unix"); }
        set { SetString("Unix", value); }
    }
    public IList<String> EntryID
    {
        get {
            // The wrapper is built on first read and reused until ClearCache. If the helper
            // returns null, the field stays null and the next read asks again.
            if (mEntryID == null)
                mEntryID = this.GetAtomicArrayElement<String>("ID", false, AtomicTypes.Strings);
            return mEntryID;
        }
        set {
            // The helper receives the current wrapper and returns the one to cache, which keeps
            // the field in step with the written value.
            mEntryID = this.SetAtomicArrayElement<String>("ID", AtomicTypes.Strings, mEntryID, value);
        }
    }
    public Boolean? EntryV
    {
        get { return GetBool("V"); }
        set { SetBool("V", value); }
    }
    public EmbeddedFileSetElement EntryEF
    {
        get {
            if (mEntryEF == null)
                mEntryEF = this.GetElement<EmbeddedFileSetElement>("EF", false, null);
            return mEntryEF;
        }
        set {
            mEntryEF = this.SetElement<EmbeddedFileSetElement>("EF", false, null, value);
        }
    }
    public RelatedFileSetElement EntryRF
    {
        get {
            if (mEntryRF == null)
                mEntryRF = this.GetElement<RelatedFileSetElement>("RF", false, null);
            return mEntryRF;
        }
        set {
            mEntryRF = this.SetElement<RelatedFileSetElement>("RF", false, null, value);
        }
    }
    public String EntryDesc
    {
        get { return GetString("Desc"); }
        set { SetString("Desc", value); }
    }
    public CollectionItemElement EntryCI
    {
        get {
            if (mEntryCI == null)
                mEntryCI = this.GetElement<CollectionItemElement>("CI", true, null);
            return mEntryCI;
        }
        set {
            mEntryCI = this.SetElement<CollectionItemElement>("CI", true, null, value);
        }
    }
    public ImageXObjectElement EntryThumb
    {
        get {
            if (mEntryThumb == null)
                mEntryThumb = this.GetElement<ImageXObjectElement>("Thumb", true, null);
            return mEntryThumb;
        }
        set {
            mEntryThumb = this.SetElement<ImageXObjectElement>("Thumb", true, null, value);
        }
    }
    public EncryptedPayloadElement EntryEP
    {
        get {
            if (mEntryEP == null)
                mEntryEP = this.GetElement<EncryptedPayloadElement>("EP", false, null);
            return mEntryEP;
        }
        set {
            mEntryEP = this.SetElement<EncryptedPayloadElement>("EP", false, null, value);
        }
    }
    public String EntryAFRelationship
    {
        get { return GetName("AFRelationship"); }
        set { SetName("AFRelationship", value); }
    }
    #endregion
}
}
