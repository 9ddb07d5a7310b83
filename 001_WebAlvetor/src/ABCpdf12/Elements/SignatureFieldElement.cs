namespace WebAlvetor.ABCpdf12.Elements;

using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// Typed view over a signature form field, adding Lock and SV to the base field entries.
/// </summary>
public class SignatureFieldElement : FieldElement
{
    /// <summary>
    /// Signature fields default to indirect; only CreationOptions.Direct reverses this.
    /// </summary>
    public SignatureFieldElement() => Indirect = true; 

    public SignatureFieldElement(Atom atom, IndirectObject host) : this()
    {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    public SignatureFieldElement(IndirectObject obj) : this()
    {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }
    public SignatureFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }

    public override object Clone() => Clone<SignatureFieldElement>(this, Indirect); 

    public override PDFVersion GetEntryVersion(String entry)
    {
        PDFVersion ver = base.GetEntryVersion(entry);
        // Base field versions take priority; Lock and SV are PDF 1.5 here.
        if (ver != PDFVersion.Default) return ver;

        if (entry == am.bkj(1513017958))
            ver = PDFVersion.PDF15;
        else if (entry == am.bkj(1513010072))
            ver = PDFVersion.PDF15;
        return ver;
    }
    
    public override void Validate(Validation validation)
    {
        try
        {
            if (!validation.Start(this)) return;

            base.Validate(validation);
            ValidationContext = validation;

            // @Optional - (Optional; PDF 1.5) A signature field lock dictionary that can be used to lock a set of fields after a signature field is signed.When this entry is absent, no additional fields are locked by this signature.Table 8.66 shows the entries in the signature field lock dictionary.
            validation.Start(am.bkj(1513017958));
            SignatureFieldLockElement EntryLock = this.EntryLock;
            if (EntryLock != null)
            {
                // Lock must be an indirect object; a direct one is reported but still validated
                // below.
                if (EntryLock.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                // Validation continues after the indirect report, so faults inside a direct lock
                // are still listed.
                EntryLock.Validate(validation);
            }


            // @Optional - (Optional; PDF 1.5) A collection of property/value pairs prescribing constraints on fields that are required to be signed.The dictionary is also used during signature generation to define metadata for a new signature. If the collection is present, but does not contain any suggested or required properties/values, it is treated as if the dictionary did not exist. Any field names identified for a signature value (V) dictionary’s Reference entry take precedence over what this dictionary declares, but this dictionary shall act as a constraint on LockDocument. Table 8.84 shows the entries in the seed value dictionary.
            validation.Start(am.bkj(1513010072));
            SignatureFieldSeedValueElement EntrySV = this.EntrySV;
            if (EntrySV != null)
            {
                // The same indirect rule holds for SV; the report only happens while a context is
                // set.
                if (EntrySV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                EntrySV.Validate(validation);
            }
        }
        catch (System.Exception exc) { validation.ReportException(this, exc); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

    #region Entries

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SignatureFieldLockElement mEntryLock;
    // @Optional - (Optional; PDF 1.5) A signature field lock dictionary that can be used to lock a set of fields after a signature field is signed.When this entry is absent, no additional fields are locked by this signature.Table 8.66 shows the entries in the signature field lock dictionary.
    public SignatureFieldLockElement EntryLock
    {
        // The true flag passed for Lock and SV is the same one Cert uses for inheritance, so these
        // read through parent fields as well.
        get => mEntryLock ??= GetElement<SignatureFieldLockElement>(am.bkj(1513017958), true, null);

        set => mEntryLock = SetElement<SignatureFieldLockElement>(am.bkj(1513017958), true, null, value);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SignatureFieldSeedValueElement mEntrySV;
    // @Optional - (Optional; PDF 1.5) A collection of property/value pairs prescribing constraints on fields that are required to be signed.The dictionary is also used during signature generation to define metadata for a new signature. If the collection is present, but does not contain any suggested or required properties/values, it is treated as if the dictionary did not exist. Any field names identified for a signature value (V) dictionary’s Reference entry take precedence over what this dictionary declares, but this dictionary shall act as a constraint on LockDocument. Table 8.84 shows the entries in the seed value dictionary.
    public SignatureFieldSeedValueElement EntrySV
    {
        get => mEntrySV ??= GetElement<SignatureFieldSeedValueElement>(am.bkj(1513010072), true, null);

        set => mEntrySV = SetElement<SignatureFieldSeedValueElement>(am.bkj(1513010072), true, null, value);
    }

    #endregion

    public override void ClearCache()
    {
        base.ClearCache();
        // Both cached dictionaries are cleared after the base cache so they are re-read from the
        // field.
        mEntryLock = null;
        mEntrySV = null;
    }
}
