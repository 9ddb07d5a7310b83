/*
 * Reads and writes long-term validation data for the signatures of one Doc. ValidateLongTerm finds
 * the catalog dictionary `da`, its sub-dictionary `daDSS`, and the entry of `daDSS` keyed by a
 * hash of the signature bytes. From these it gathers certificate, OCSP and CRL byte arrays and an
 * optional time, falling back to the document-wide arrays in `da` for any list that is missing. It
 * then passes them to LongTermValidation. AddLongTermValidation works the other way:
 * LongTermValidation processes the signature's CMS data, and the gathered objects are written as
 * compressed streams and linked into the catalog before the document switches to incremental
 * saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Holds only the Doc and two settable properties; every public method reads or edits that
/// document's catalog and form fields directly.
/// </summary>
sealed class SignatureOperation
{
    public SignatureOperation(Doc doc)
    {
        // A null document is rejected here, so every later method can use `_doc` without checking
        // it.
        _doc = doc ?? throw new ArgumentNullException(am.bkj(1512673644));
    }

    Doc _doc;

    /// <summary>
    /// Receives progress messages from ValidateLongTerm. The same instance is handed to
    /// LongTermValidation, so its messages land in this builder too.
    /// </summary>
    public StringBuilder Log { get; set; } = new StringBuilder();

    /// <summary>
    /// Passed to the LongTermValidation constructor in AddLongTermValidation. Because that object
    /// is built before processDSSorDocTimestamp may set this property, a collection created during
    /// one call only reaches LongTermValidation on later calls to the same instance.
    /// </summary>
    public IEnumerable ReferenceCertificates { get; set; } = null;

    public void ValidateLongTerm(int signatureID, SignatureProperties sigProperties)
    {
        // The flag is cleared first so that every early return below leaves it false.
        sigProperties.HasValidLTVData = false;
        Catalog xstack = _doc.ObjectSoup.Catalog;
        var arrSig = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signatureID, am.bkj(1513029269)));
        var dictInfo = LongTermValidation.ComputeSHA1Hash(arrSig);
        DictAtom da = xstack.Resolve(Atom.GetItem(xstack.Atom, am.bkj(1512990760))) as DictAtom;
        if (da == null)
        {
            // doesn't look like we're validating anyway, so exit
            Log.AppendLine(am.bkj(1513036364));
            return;
        }
        List<byte[]> lstCertV = null, lstOCSPV = null, lstCRLV = null;
        DateTime? lExistingTSATime = null;
        var daDSS = xstack.Resolve(Atom.GetItem(da, am.bkj(1513012846))) as DictAtom;
        if (daDSS != null)
        {
            Log.AppendLine(am.bkj(1513036306));
            // The per-signature dictionary is looked up under the key derived from `arrSig`, the
            // same kind of key AddLongTermValidation writes into the dictionary it calls `daVRIs`.
            var daVRI = xstack.Resolve(Atom.GetItem(daDSS, dictInfo)) as DictAtom;
            if (daVRI != null)
            {
                Log.AppendLine(am.bkj(1513036797));
                // cms returns an empty list, never null, when a key is absent, so the counts
                // logged below are zero in that case.
                lstCertV = cms(xstack, daVRI, am.bkj(1513010317));
                lstOCSPV = cms(xstack, daVRI, am.bkj(1513018192));
                lstCRLV = cms(xstack, daVRI, am.bkj(1513018202));
                Log.AppendLine($@"{am.bkj(1513036712)}{(lstCertV != null ? lstCertV.Count : 0)}{am.bkj(1513036726)}{(lstOCSPV != null ? lstOCSPV.Count : 0)}{am.bkj(1513036673)}{(lstCRLV != null ? lstCRLV.Count : 0)}{am.bkj(1513036695)}");

                var so = xstack.ResolveObj(Atom.GetItem(daVRI, am.bkj(1512998790))) as StreamObject;
                if (so != null)
                {
                    Log.AppendLine(am.bkj(1513036640));
                    // This is a two-pass copy: the call with a null buffer returns the
                    // decompressed length, and the second call fills an array of exactly that
                    // size.
                    var barrTSData = new byte[so.CopyDecompressedData(null, 0, Int32.MaxValue)];
                    so.CopyDecompressedData(barrTSData, 0, Int32.MaxValue);
                    var scms = new SignedCms();
                    scms.Decode(barrTSData);
                    lExistingTSATime = TimeStampCryptography.ValidateTimestampData(scms);
                    // A DateTime.MinValue result counts as a timestamp that did not validate, so
                    // the time is cleared and the text date below may be used instead.
                    if (lExistingTSATime.HasValue && lExistingTSATime == DateTime.MinValue)
                    {
                        Log.AppendLine(am.bkj(1513036632));
                        lExistingTSATime = null;
                    }
                    else
                    {
                        Log.AppendLine($@"{am.bkj(1513036592)}{lExistingTSATime.Value}{am.bkj(1512971238)}");
                    }
                }
                var sa = xstack.Resolve(Atom.GetItem(daVRI, am.bkj(1513011918))) as StringAtom;
                if (sa != null)
                {
                    Log.AppendLine($@"{am.bkj(1513036569)}{sa.Text}{am.bkj(1512971238)}");
                    // A time from a timestamp stream takes priority, and the text date is parsed
                    // only when no stream time was obtained.
                    if (lExistingTSATime.HasValue)
                    {
                        Log.AppendLine(am.bkj(1513036020));
                    }
                    else
                    {
                        lExistingTSATime = StringAtom.StringToDate(sa.Text);
                    }
                }
            }
        }
        // Any list missing or empty at the per-signature level is taken from `da`. For example, a
        // per-signature dictionary holding certificates but no OCSP entries keeps its own
        // certificates but uses the document-wide OCSP array.
        if (lstCertV == null || lstCertV.Count == 0)
        {
            Log.AppendLine(am.bkj(1513035915));
            lstCertV = cms(xstack, da, am.bkj(1513012836));
        }
        if (lstCertV.Count == 0)
        {
            Log.AppendLine(am.bkj(1513035848));
            return;
        }
        if (lstOCSPV == null || lstOCSPV.Count == 0)
        {
            Log.AppendLine(am.bkj(1513035785));
            lstOCSPV = cms(xstack, da, am.bkj(1513012848));
        }
        if (lstCRLV == null || lstCRLV.Count == 0)
        {
            Log.AppendLine(am.bkj(1513036275));
            lstCRLV = cms(xstack, da, am.bkj(1513012812));
        }
        // Certificates alone are not enough: at least one OCSP or CRL entry is required before
        // validation is attempted.
        if (lstOCSPV.Count == 0 && lstCRLV.Count == 0)
        {
            Log.AppendLine(am.bkj(1513036196));
            return;
        }
        var lvp = new LongTermValidation(sigProperties.SigningTime);
        lvp.Log = Log;
        sigProperties.HasValidLTVData = lvp.ValidateLTV(lExistingTSATime, arrSig, lstCertV, lstOCSPV, lstCRLV, sigProperties);
    }

    /// <summary>
    /// Resolves the array stored under key `s` in `da` and returns each referenced stream's
    /// decompressed bytes, in array order. Each element is cast to RefAtom in the foreach.
    /// </summary>
    List<byte[]> cms(Catalog xstack, DictAtom da, string s)
    {
        var lst = new List<byte[]>();
        var aa = _doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(da, s)) as ArrayAtom;
        if (aa != null && da.Count > 0)
        {
            foreach (RefAtom ra in aa)
            {
                var so = xstack.ResolveObj(ra) as StreamObject;
                var barr = new byte[so.CopyDecompressedData(null, 0, Int32.MaxValue)];
                so.CopyDecompressedData(barr, 0, Int32.MaxValue);
                lst.Add(barr);
            }
        }
        return lst;
    }

    /// <summary>
    /// Stays DateTime.MinValue until HasDocumentTimestamp validates a timestamp. A later false
    /// result does not reset it.
    /// </summary>
    public DateTime DocTimestampTime => _DocTSTime;

    DateTime _DocTSTime = DateTime.MinValue;

    void ApplyDocTimestampTime(DateTime value)
    {
        _DocTSTime = value;
    }

    /// <summary>
    /// Among signed fields with the given SubFilter whose Revision is above `sigRevision`, picks
    /// the lowest revision. For example, revisions 5, 2 and 3 with `sigRevision` 1 select 2. Only
    /// that one field is validated, so if it fails the result is false even when a later one would
    /// pass.
    /// </summary>
    public bool HasDocumentTimestamp(int sigRevision)
    {
        Signature sigDocTimestamp = null;
        foreach (Field fieldSig in _doc.Form.Fields)
        {
            var sig = fieldSig as Signature;
            if (sig != null && !notsigned(sig) && sig.SubFilter == am.bkj(1512970217) && sig.Revision > sigRevision)
            {
                if (sigDocTimestamp == null || sig.Revision < sigDocTimestamp.Revision)
                {
                    sigDocTimestamp = sig;
                }
            }
        }
        if (sigDocTimestamp != null)
        {
            if (sigDocTimestamp.Validate())
            {
                ApplyDocTimestampTime(sigDocTimestamp.SigningUtcTime);
                return true;
            }
        }
        return false;
    }

    public void AddLongTermValidation(Signature signature, Uri tsaUri, Func<byte[], int, byte[]> tsaCb, SigningDelegateArgumentType tsaArg, System.Security.Cryptography.Oid tsHashAlgorithm)
    {
        if (notsigned(signature))
        {
            // An unsigned field has no CMS data to work from, so it is rejected before any
            // document changes are made.
            throw PDFException.Create(am.bkj(1513029240) + signature.Name);
        }
        var ltv = new LongTermValidation(ReferenceCertificates);
        ltv.Revocation = (RevocationPolicy)signature.DSSPolicy;
        ltv.Chains = (PartialChainPolicy)signature.VRIPolicy;
        // A timestamp source is used only if one is given. When both are supplied, `tsaUri` wins
        // over `tsaCb`.
        ltv.IncludeVRITimestamp = tsaUri != null || tsaCb != null;
        var arrCerts = X509.GetBinaryDataFromPdfString(_doc.GetInfo(signature.ID, am.bkj(1513029269)));
        TimeStampCryptography tsc = null;
        if (tsaUri != null)
        {
            tsc = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
        }
        else if (tsaCb != null)
        {
            tsc = new TimeStampCryptography(tsaCb, tsaArg, tsHashAlgorithm);
        }
        // ProcessCMS must run before CMSSigningCertificate is read below and before `ltv.DSS` is
        // filled further.
        ltv.ProcessCMS(arrCerts, tsc);
        // The caller's policy is saved here and restored in the finally block, so the temporary
        // certificate-only check never outlives this call, even when it throws.
        var st = signature.ValidationPolicy;
        var sMsg = string.Empty;
        try
        {
            signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
            if (!signature.Validate(new X509Certificate2[] { ltv.CMSSigningCertificate }, false))
            {
                // The first matching condition decides the message, so the order of these checks
                // determines which reason is reported.
                if (!signature.IsTimeValid)
                {
                    sMsg += am.bkj(1513036157);
                }
                else if (signature.IsModified)
                {
                    sMsg += am.bkj(1513029630);
                }
                else if (signature.IsTrusted)
                {
                    sMsg += am.bkj(1513029566);
                }
                else if (signature.IsSecure)
                {
                    sMsg += am.bkj(1513029526);
                }
                else
                {
                    sMsg += am.bkj(1513029451);
                }
                throw PDFException.Create(am.bkj(1513029468) + signature.Name + am.bkj(1512984653) + sMsg);
            }
        }
        catch (PDFException e)
        {
            // A non-empty `sMsg` means the exception is the one built above, so it is rethrown
            // unchanged. Any other PDFException raised by Validate is wrapped with the signature
            // name.
            if(sMsg != string.Empty)
            {
                throw;
            }
            throw PDFException.Create(am.bkj(1513029395) + signature.Name, e);
        }
        finally
        {
            signature.ValidationPolicy = st;
        }
        // Certificates already in the document's store are registered with `ltv.DSS` together with
        // their existing object IDs before BuildVRI runs.
        processDSSorDocTimestamp(ltv.DSS);
        ltv.BuildVRI(signature.SigningUtcTime);
        var xs = _doc.ObjectSoup.Catalog;
        DictAtom daDSS;
        // After this call `daDSS` is never null, because obtain creates and links a new dictionary
        // when the entry is missing.
        obtain(xs.Atom as DictAtom, am.bkj(1512990760), out daDSS);
        DictAtom daVRI;
        // Each non-null object becomes a new flate-compressed stream, and its index is mapped to
        // the new object ID. This mapping must be done before the bind calls below look IDs up
        // through GetObjectId.
        for (var index = 0; index < ltv.DSS.Count; ++index)
        {
            if (ltv.DSS.GetObject(index) != null)
            {
                var so = new StreamObject(_doc.ObjectSoup, ltv.DSS.GetObject(index));
                so.CompressFlate();
                ltv.DSS.MapToObjectId(index, so.ID);
            }
        }
        // The document-wide arrays are created only when the first non-empty list of their kind
        // appears. A store with no CRL data, for example, gets no CRL key.
        ArrayAtom daCert = null, daCRL = null, daOCSP = null;
        ArrayAtom daCertV, daOCSPV, daCRLV;
        DictAtom daVRIs = null;
        obtain(daDSS, am.bkj(1513012846), out daVRIs);
        foreach (var kvpVRI in ltv.DSS.VRI)
        {
            daVRI = new DictAtom();
            daCertV = bind(kvpVRI.Value.Cert, ltv.DSS);
            if (daCertV != null)
            {
                if (daCert == null)
                {
                    obtain(daDSS, am.bkj(1513012836), out daCert);
                }
                // The same references go both into the document-wide array and into the
                // per-signature dictionary, which holds its own indirect array.
                daCert.AddRange(daCertV);
                if (daVRIs != null)
                {
                    daVRI[am.bkj(1513010317)] = bind(daCertV);
                }
            }
            daOCSPV = bind(kvpVRI.Value.OCSP, ltv.DSS);
            if (daOCSPV != null)
            {
                if (daOCSP == null)
                {
                    obtain(daDSS, am.bkj(1513012848), out daOCSP);
                }
                daOCSP.AddRange(daOCSPV);
                if (daVRIs != null)
                {
                    daVRI[am.bkj(1513018192)] = bind(daOCSPV);
                }
            }
            daCRLV = bind(kvpVRI.Value.CRL, ltv.DSS);
            if (daCRLV != null)
            {
                if (daCRL == null)
                {
                    obtain(daDSS, am.bkj(1513012812), out daCRL);
                }
                daCRL.AddRange(daCRLV);
                if (daVRIs != null)
                {
                    daVRI[am.bkj(1513018202)] = bind(daCRLV);
                }
            }
            if (daVRIs != null)
            {
                // A timestamp stream reference is preferred, and the text date is written only
                // when there is none and TU is not DateTime.MinValue.
                if (kvpVRI.Value.TS.HasValue)
                {
                    daVRI[am.bkj(1512998790)] = new RefAtom() { ID = ltv.DSS.GetObjectId(kvpVRI.Value.TS.Value) };
                }
                else if (kvpVRI.Value.TU != DateTime.MinValue)
                {
                    daVRI[am.bkj(1513011918)] = new StringAtom(Utilities.FormatPdfDate(kvpVRI.Value.TU));
                }
                daVRIs[kvpVRI.Key] = bind(daVRI);
            }
        }
        
        AddDeveloperExtensions(_doc);
        // Incremental saving appends the new objects instead of rewriting the file, which leaves
        // the bytes covered by existing signatures as they were.
        _doc.SaveOptions.Incremental = true;
    }

    /// <summary>
    /// Reads the certificate array of the catalog's store, if there is one, and hands each
    /// non-empty referenced stream to `dss` with its object ID. Elements that are not RefAtom are
    /// skipped.
    /// </summary>
    void processDSSorDocTimestamp(DocumentSecurityStore dss)
    {
        var xstack = _doc.ObjectSoup.Catalog;
        var daDSS = xstack.Resolve(Atom.GetItem(xstack.Atom, am.bkj(1512990760))) as DictAtom;
        if (daDSS == null)
        {
            return;
        }
        var aaCertDSS = xstack.Resolve(Atom.GetItem(daDSS, am.bkj(1513012836))) as ArrayAtom;
        if (aaCertDSS == null)
        {
            return;
        }
        // A collection is created here only when ReferenceCertificates is unset. A caller-supplied
        // value of any other IEnumerable type is left as it is and gets no certificates below.
        if (aaCertDSS.Count > 0 && ReferenceCertificates == null)
        {
            ReferenceCertificates = new X509Certificate2Collection();
        }
        foreach (Atom atCert in aaCertDSS)
        {
            if (atCert is RefAtom)
            {
                var so = xstack.ResolveObj(atCert) as StreamObject;
                if (so != null)
                {
                    var length = so.CopyDecompressedData(null, 0, Int32.MaxValue);
                    if (length > 0)
                    {
                        var barr = new byte[length];
                        so.CopyDecompressedData(barr, 0, Int32.MaxValue);
                        dss.AddPreExistingCertificate(barr, so.ID);
                        (ReferenceCertificates as X509Certificate2Collection)?.Add(X509.MakeX509Certificate2(barr));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the existing dictionary under `s`, or stores a new one as an indirect object and
    /// resolves it again, so `child` is the instance the parent now refers to.
    /// </summary>
    void obtain(DictAtom parent, string s, out DictAtom child)
    {
        var xstack = _doc.ObjectSoup.Catalog;
        child = xstack.Resolve(Atom.GetItem(parent, s)) as DictAtom;
        if (child == null)
        {
            parent[s] = bind(new DictAtom());
            child = xstack.Resolve(Atom.GetItem(parent, s)) as DictAtom;
        }
    }

    void obtain(DictAtom parent, string s, out ArrayAtom child)
    {
        var xstack = _doc.ObjectSoup.Catalog;
        child = xstack.Resolve(Atom.GetItem(parent, s)) as ArrayAtom;
        if (child == null)
        {
            parent[s] = bind(new ArrayAtom());
            child = xstack.Resolve(Atom.GetItem(parent, s)) as ArrayAtom;
        }
    }

    /// <summary>
    /// Returns null for an empty list so callers can leave the key out. Local indices are
    /// translated to file object IDs through `dss.GetObjectId`.
    /// </summary>
    ArrayAtom bind(List<int> tObjIdList, DocumentSecurityStore dss)
    {
        ArrayAtom a = null;
        if (tObjIdList.Count > 0)
        {
            a = new ArrayAtom();
        }
        foreach (var iObjId in tObjIdList)
        {
            a.Add(new RefAtom { ID = dss.GetObjectId(iObjId) });
        }
        return a;
    }

    /// <summary>
    /// Wraps an atom in a new indirect object and returns a reference to it. An ID of 0 from
    /// ObjectSoup.Add is treated as failure.
    /// </summary>
    RefAtom bind(Atom atom)
    {
        var io = new WebAlvetor.ABCpdf14.Objects.IndirectObject();
        var iID = _doc.ObjectSoup.Add(io);
        io.Atom = atom;
        if (iID == 0)
        {
            throw new Exception(am.bkj(1513028793));
        }
        return new RefAtom { ID = iID };
    }

    /// <summary>
    /// Returns null rather than an empty list when no field is signed.
    /// </summary>
    private List<Signature> signedSignatures()
    {
        List<Signature> sigs = null;
        foreach (Field field in _doc.Form.Fields)
        {
            var sig = field as Signature;
            if (sig != null && !notsigned(sig))
            {
                if (sigs == null)
                {
                    sigs = new List<Signature>();
                }
                sigs.Add(sig);
            }
        }
        return sigs;
    }

    /// <summary>
    /// A signature counts as unsigned when its Contents is null, empty or whitespace.
    /// </summary>
    bool notsigned(Signature sig)
    {
        return string.IsNullOrWhiteSpace(sig.Contents);
    }

    /// <summary>
    /// Creates the catalog dictionary if it is missing, giving it an entry whose name equals its
    /// own key. The extension dictionary, holding a name and the number 2, is added only when
    /// absent, and an existing one is left as it is.
    /// </summary>
    public static void AddDeveloperExtensions(Doc doc)
    {
        var xs = doc.ObjectSoup.Catalog;
        var acro_form_dict = Atom.GetItem(xs.Atom, am.bkj(1512991526)) as DictAtom;
        if (acro_form_dict == null)
        {
            acro_form_dict = (DictAtom)Atom.SetItem(xs.Atom, am.bkj(1512991526), new DictAtom());
            Atom.SetItem(acro_form_dict, am.bkj(1512978064), new NameAtom(am.bkj(1512991526)));
        }
        var dict_extensions = Atom.GetItem(acro_form_dict, am.bkj(1513044241)) as DictAtom;
        if (dict_extensions == null)
        {
            var dict_adobe = (DictAtom)Atom.SetItem(acro_form_dict, am.bkj(1513044241), new DictAtom());
            dict_adobe[am.bkj(1513012129)] = new NameAtom(am.bkj(1513045740));
            dict_adobe[am.bkj(1513012151)] = new NumAtom(2);
        }
    }
}
