/*
 * Keeps certificates, CRLs, OCSP responses and timestamps as byte arrays in one list and records
 * their list indices per string key in VRIEntry records. Certificates are deduplicated by SHA-1
 * hash, so several keys can share one slot, while CRL, OCSP and timestamp data always get a new
 * slot. A separate map ties each slot index to an integer id through MapToObjectId and
 * GetObjectId.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal;

sealed class DocumentSecurityStore {
    List<byte[]> _objects = new List<byte[]>();
    /// <summary>
    /// Despite its name, this is keyed by slot index with the id as the value, and GetObjectId
    /// throws KeyNotFoundException for an index that was never mapped.
    /// </summary>
    Dictionary<int, int> _mapObjectIdToObjectIndex = new Dictionary<int, int>();
    Dictionary<string, int> _mapHashToObjectIndex = new Dictionary<string, int>();
    public Dictionary<string, VRIEntry> VRI = new Dictionary<string, VRIEntry>();

    public DocumentSecurityStore() { }

    public int Count => _objects.Count;

    public byte[] GetObject(int idx) {
        return _objects[idx];
    }

    public void MapToObjectId(int idx, int id) {
        _mapObjectIdToObjectIndex[idx] = id;
    }

    public int GetObjectId(int idx) {
        return _mapObjectIdToObjectIndex[idx];
    }

    public void AddPreExistingCertificate(byte[] cert, int id) {
        var hash = LongTermValidation.ComputeSHA1Hash(cert);
        if (_mapHashToObjectIndex.ContainsKey(hash)) {
            MapToObjectId(_mapHashToObjectIndex[hash], id);
            return;
        }

        // A certificate not seen before gets a null slot, so GetObject returns null for it, but
        // its hash is recorded so a later call with the same bytes maps to this slot.
        _objects.Add(null);
        _mapHashToObjectIndex[hash] = _objects.Count-1;
        MapToObjectId(_mapHashToObjectIndex[hash], id);
    }

    public void AddCertificate(string vriKey, byte[] cert) {
        try {
            var hash = LongTermValidation.ComputeSHA1Hash(cert);
            var idx = -1;
            // A repeated certificate reuses its existing index, so each key lists the same slot;
            // any failure, hashing included, is rethrown wrapped.
            if (_mapHashToObjectIndex.ContainsKey(hash))
                idx = _mapHashToObjectIndex[hash];
            else {
                _objects.Add(cert);
                idx = _objects.Count-1;
                _mapHashToObjectIndex[hash] = idx;
            }

            CreateVRIEntryIfNecessary(vriKey);
            VRI[vriKey].Cert.Add(idx);
        } catch (Exception e) {
            throw new Exception(AMS.LR(17224), e);
        }
    }
    public void AddCRL(string vriKey, byte[] crl) {
        _objects.Add(crl);
        CreateVRIEntryIfNecessary(vriKey);
        VRI[vriKey].CRL.Add(_objects.Count-1);
    }

    public void AddOCSP(string vriKey, byte[] ocsp) {
        _objects.Add(ocsp);
        CreateVRIEntryIfNecessary(vriKey);
        VRI[vriKey].OCSP.Add(_objects.Count-1);
    }

    public void AddTS(string vriKey, byte[] ts) {
        _objects.Add(ts);
        CreateVRIEntryIfNecessary(vriKey);
        // A key holds one timestamp, so a second call replaces the index and leaves the earlier
        // data in the list.
        VRI[vriKey].TS = _objects.Count-1;
    }


    public void SetTU(string vriKey) {
        CreateVRIEntryIfNecessary(vriKey);
        VRI[vriKey].TU = DateTime.UtcNow;
    }

    void CreateVRIEntryIfNecessary(string vriKey) {
        if (!VRI.ContainsKey(vriKey))
            VRI[vriKey] = new VRIEntry();
    }

    public sealed class VRIEntry {
        public DateTime TU;
        public int? TS;
        public List<int> OCSP = new List<int>();
        public List<int> Cert = new List<int>();
        public List<int> CRL = new List<int>();

        public VRIEntry () { }
    } 
}
