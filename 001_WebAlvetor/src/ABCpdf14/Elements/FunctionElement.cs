/*
 * Wraps a PDF function dictionary and exposes its FunctionType, Domain and Range entries. Assign
 * rejects any atom that is not a dictionary, so the constructors that wrap existing content throw
 * ArgumentException for one. Domain and Range are cached array wrappers that ClearCache drops.
 * Validate reports a missing FunctionType or Domain, while Range may be absent.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements
{
public class FunctionElement : Element
{
    #region Declarations
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryDomain;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryRange;
    #endregion

    #region Constructors
    public FunctionElement() : base()
    {
    }
    public FunctionElement(Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
    {
        if (!Assign(atom, host))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public FunctionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
    {
        if (!Assign(obj))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // CreationOptions.Default leaves Indirect as the base constructor set it; only Indirect or
        // Direct change it.
        if (options == CreationOptions.Indirect)
            Indirect = true;
        if (options == CreationOptions.Direct)
            Indirect = false;
        Create(relation.Host);
    }
    #endregion

    #region Framework
    public override bool Assign(Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
    {
        // Both checks must pass: a successful base assignment of a non-dictionary atom still
        // returns false, which the wrapping constructors turn into an ArgumentException.
        return base.Assign(atom, host) && Atom is DictAtom;
    }
    public override object Clone()
    {
        return Element.Clone<FunctionElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        // These names are added after the base class's own required names.
        entries.AddRange(new string[] { "FunctionType", "Domain", "Range" });
    }
    public override void ClearCache()
    {
        base.ClearCache();
        mEntryDomain = null;
        mEntryRange = null;
    }
    #endregion

    #region Entries
    public override PDFVersion GetEntryVersion(string entry)
    {
        // The base answer wins; all three entries handled here date from PDF 1.0.
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != PDFVersion.None)
            return version;
        switch (entry)
        {
            case "FunctionType":
            case "Domain":
            case "Range":
                return PDFVersion.PDF10;
        }
        return version;
    }
    public override void Validate(Validation validation)
    {
        try {
            if (!validation.Start(this))
                return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start("FunctionType");
            Int32? EntryFunctionType_ = EntryFunctionType;
            // FunctionType and Domain are reported when absent. Range below is optional, and only
            // its items are read.
            if (EntryFunctionType_ == null)
                validation.ReportMissingRequiredEntry();
            validation.Start("Domain");
            IList<Double> EntryDomain_ = EntryDomain;
            if (EntryDomain_ == null)
                validation.ReportMissingRequiredEntry();
            else {
                int c = EntryDomain_.Count;
                try {
                    // Every Domain number is read with the wrapper's ValidationContext set, so
                    // conversion problems are reported for this entry. The finally block clears it
                    // even when a read throws.
                    mEntryDomain.ValidationContext = ValidationContext;
                    for (int d = 0; d < c; ++d) {
                        var item = EntryDomain_[d];
                    }
                }
                finally {
                    mEntryDomain.ValidationContext = null;
                }
            }
            validation.Start("Range");
            IList<Double> EntryRange_ = EntryRange;
            if (EntryRange_ != null)
            {
                int c = EntryRange_.Count;
                try {
                    mEntryRange.ValidationContext = ValidationContext;
                    for (int d = 0; d < c; ++d) {
                        var item = EntryRange_[d];
                    }
                }
                finally {
                    mEntryRange.ValidationContext = null;
                }
            }
        }
        catch (Exception e) {
            // Exceptions become validation reports. The finally block clears ValidationContext and
            // calls Finish, even after an early return.
            validation.ReportException(this, e);
        }
        finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }
    #endregion

    #region Accessors
    public Int32? EntryFunctionType
    {
        // Read from the dictionary on every access as a nullable integer; Validate treats null as
        // a missing entry.
        get { return GetNum("FunctionType"); }
        set { SetNum("FunctionType", value); }
    }
    public IList<Double> EntryDomain
    {
        get {
            // Built on first read and reused until ClearCache; EntryRange below works the same
            // way.
            if (mEntryDomain == null)
                mEntryDomain = this.GetAtomicArrayElement<Double>("Domain", false, AtomicTypes.Numbers);
            return mEntryDomain;
        }
        set {
            // The helper gets the current wrapper and returns the one to keep cached.
            mEntryDomain = this.SetAtomicArrayElement<Double>("Domain", AtomicTypes.Numbers, mEntryDomain, value);
        }
    }
    public IList<Double> EntryRange
    {
        get {
            if (mEntryRange == null)
                mEntryRange = this.GetAtomicArrayElement<Double>("Range", false, AtomicTypes.Numbers);
            return mEntryRange;
        }
        set {
            mEntryRange = this.SetAtomicArrayElement<Double>("Range", AtomicTypes.Numbers, mEntryRange, value);
        }
    }
    #endregion
}
}
