/*
 * Collects the byte blobs for a PDF Document Security Store: certificates, CRL and OCSP responses
 * and timestamps, all appended to one list whose indexes serve as local IDs. Certificates are
 * deduplicated by SHA-1 hash of their bytes, while each VRI entry, keyed by signature hash,
 * records only the list indexes of its blobs. MapToObjectId and GetObjectId link each local index
 * to a PDF object number.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;


namespace WebAlvetor.ABCpdf14.Internal;

sealed class DocumentSecurityStore
    {
    /// <summary>
    /// Global table - tightly packed list of object arrays
    /// </summary>
    List<byte[]> m_objects = new List<byte[]>();
    /// <summary>
    /// Map of Global table entries to PDF object IDs
    /// </summary>
    Dictionary<int, int> m_objectMap = new Dictionary<int, int>();
    /// <summary>
    /// Map of sha1 hash to Global table entries
    /// </summary>
    Dictionary<string, int> m_certHashToObjMap = new Dictionary<string, int>();

    public Dictionary<string, VRIEntry> VRI = new Dictionary<string, VRIEntry>();

    public DocumentSecurityStore()
        {

        }


    #region Public Methods

    public int Count => m_objects.Count;
    public byte[] GetObject(int i) => m_objects[i];

    public void MapToObjectId(int localIdx, int soID)
        {
        m_objectMap[localIdx] = soID;
        }
    public int GetObjectId(int localIdx)
        {
        return m_objectMap[localIdx];
        }

    /// <summary>
    /// Registers a certificate that is already a PDF object: a certificate not seen before gets a
    /// null slot in m_objects, reserving an index without storing the bytes. Either way, its index
    /// is mapped to existingObjectId.
    /// </summary>
    public void AddPreExistingCertificate(byte[] cert, int existingObjectId)
        {
        var certSha1 = LongTermValidation.ComputeSHA1Hash(cert);

        if (m_certHashToObjMap.ContainsKey(certSha1))
            {
            MapToObjectId(m_certHashToObjMap[certSha1], existingObjectId);
            return;
            }

        m_objects.Add(null!);
        m_certHashToObjMap[certSha1] = m_objects.Count - 1;

        MapToObjectId(m_certHashToObjMap[certSha1], existingObjectId);
        }

    /// <summary>
    /// Reuses the existing index when the same certificate bytes were added before, so two
    /// signatures sharing a certificate both point at one entry. Any failure is rethrown wrapped,
    /// with the original as the inner exception.
    /// </summary>
    public void AddCertificate(string sigHash, byte[] cert)
        {
        try
            {
            //If already added, don't add again
            var certSha1 = LongTermValidation.ComputeSHA1Hash(cert);
            int globalTableIdx = -1;
            if (m_certHashToObjMap.ContainsKey(certSha1))
                {
                globalTableIdx = m_certHashToObjMap[certSha1];
                }
            else
                {
                m_objects.Add(cert);
                globalTableIdx = m_objects.Count - 1;
                m_certHashToObjMap[certSha1] = globalTableIdx;
                }

            CheckAndAdd(sigHash);
            VRI[sigHash].Cert.Add(globalTableIdx);
            }
        catch (Exception e)
            {
            throw new Exception("Failure to add certificate to VRI of PDF document", e);
            }
        }

    /// <summary>
    /// Unlike certificates, CRL, OCSP and timestamp blobs are appended on every call, with no
    /// duplicate check.
    /// </summary>
    public void AddCRL(string sigHash, byte[] crlResponse)
        {
        m_objects.Add(crlResponse);

        CheckAndAdd(sigHash);
        VRI[sigHash].CRL.Add(m_objects.Count - 1);
        }

    public void AddOCSP(string sigHash, byte[] ocspResp)
        {
        //LTV https://standards.globalspec.com/std/1978855/ETSI%20TS%20102%20778-4
        m_objects.Add(ocspResp);

        CheckAndAdd(sigHash);
        VRI[sigHash].OCSP.Add(m_objects.Count - 1);
        }

    /// <summary>
    /// A VRI entry holds a single timestamp index, so a second call for the same signature hash
    /// replaces the first one.
    /// </summary>
    public void AddTS(string sigHash, byte[] vriTStamp)
        {
        m_objects.Add(vriTStamp);

        CheckAndAdd(sigHash);
        VRI[sigHash].TS = m_objects.Count - 1;
        }

    public void SetTU(string sigHash)
        {
        CheckAndAdd(sigHash);
        VRI[sigHash].TU = DateTime.UtcNow;
        }

    #endregion


    #region Private Methods

    void CheckAndAdd(string sigHash)
        {
        if (!VRI.ContainsKey(sigHash))
            VRI[sigHash] = new VRIEntry();
        }

    #endregion

    #region Nested Classes

    public sealed class VRIEntry
        {
        public DateTime TU;
        public int? TS;
        public List<int> OCSP = new List<int>();
        public List<int> Cert = new List<int>();
        public List<int> CRL = new List<int>();
        }

    #endregion
    }
