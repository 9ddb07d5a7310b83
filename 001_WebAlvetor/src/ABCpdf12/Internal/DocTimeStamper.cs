using System;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf12.Internal;
/// <summary>
/// An object used to time stamp the contents of a pdf
/// </summary>
internal class DocTimeStamper {
    /// <summary>
    /// Initializes a new instance of the DocTimeStamper class
    /// </summary>
    public DocTimeStamper() {}

    /// <summary>
    /// The "long" version of the SignatureSize property
    /// </summary>
    public int SignatureSizeMultiplier { get; set; }

    /// <summary>
    /// The URI to an RFC 3161 compliant TSA used to timestamp the contents of this pdf
    /// </summary>
    public System.Uri TimestampServiceUrl { get; set; }
    /// <summary>
    /// The "long" version of the TimestampHashAlgorithm property
    /// </summary>
    public Oid TimestampHashAlgorithm { get; set; }
    
    /// <summary>
    /// A reference to the external library delegate used to sign the contents of the pdf
    /// </summary>
    public Func<byte[],int,byte[]> ExternalSigningDelegate { get; set; }
    /// <summary>
    /// The argument type for the external signer, necessary for determining if the data passed to the signer is a digest or message.
    /// Needs to be set in order to determine the "TU" value in the DSS subcatalog.
    /// </summary>
    public SigningDelegateArgumentType ExternalSignerArgumentType;

    /// <summary>
    /// <see cref="DocSigner.MaxSignatureLength"/>
    /// </summary>
    public int MaxSignatureLength { get; set; } = 0;
    
    // Internal Workings //
    /// <summary>
    /// Gets the timestamp data from an RFC 3161 timestamp server.
    /// </summary>
    /// <param name="hashedData">The data to timestamp</param>
    /// <returns>The received timestamp in byte array format</returns>
    /// <remarks>
    /// This method will
    /// 1) Hash the data
    /// 2) Obtain a time stamp from the timestamp server
    /// </remarks>
    public byte[] GetTimestampData(byte[] hashedData) {
        // The data is hashed again with the timestamp algorithm before it is sent to the server or
        // the delegate.
        try {
            byte[] timestampDigest = HashForTSQ(hashedData);
            return GetTimestamp(timestampDigest);
        } catch { throw; }
    }
    /// <summary>
    /// Hash the given data using the <see cref="TimestampHashAlgorithm"/>. This data should be hashed again
    /// </summary>
    private byte[] HashForTSQ(byte[] hashedData) {
        try {
            using (HashAlgorithm ha = CryptographicMessageSigner.GetHashAlgorithm(TimestampHashAlgorithm)) {
                return ha.ComputeHash(hashedData);
            }
        } catch (Exception e) { throw new Exception(AMS.LR(2262), e); }
    }
    /// <summary>
    /// Obtain a timestamp from an RFC 3161 timestamp server.
    /// </summary>
    /// <param name="digest">The digest of data (hashed data) to be signed. Should be a hash of a hash</param>
    /// <returns>The received timestamp in byte array format</returns>
    private byte[] GetTimestamp(byte[] digest) {
        // With no algorithm set, the default OID is stored back on this object for later calls.
        if (TimestampHashAlgorithm == null)
            TimestampHashAlgorithm = new Oid(AMS.LR(2340));

        byte[] result;
        try {
            TimeStampCryptography tsc;
            
            // A service URL takes precedence over the external signing delegate.
            if (TimestampServiceUrl != null)
                tsc = new TimeStampCryptography(TimestampServiceUrl, TimestampHashAlgorithm);
            else if (ExternalSigningDelegate != null)
                tsc = new TimeStampCryptography(ExternalSigningDelegate, ExternalSignerArgumentType, TimestampHashAlgorithm);
            else
                throw new Exception(AMS.LR(5719));
                
            result = tsc.TimeStampDigest(digest);
        } catch (Exception e) {
            if (TimestampServiceUrl != null) {
                throw new Exception($@"{AMS.LR(2253)}{TimestampServiceUrl}{AMS.LR(16157)}", e);
            }
            throw new Exception(AMS.LR(2216), e);
        }
        if (result == null || result.Length == 0) 
            throw new Exception(AMS.LR(2167));
        // The timestamp must fit in the space reserved by NumBytesToAllocate, so that method must
        // be called first; until then the limit is zero and every timestamp is rejected.
        if (result.Length > NumberOfAllocatedTimestampBytes) {
            var error = $@"{AMS.LR(13501)}{result.Length}{AMS.LR(16157)}";
            //If we're using a delegate we want to reference the delegate in the error
            if (TimestampServiceUrl != null)
                throw new Exception(error + AMS.LR(7934));
            throw new Exception(error + AMS.LR(7505));
        }
        return result;
    }
    /// <summary>
    /// Determines how many bytes to allocate for a timestamp
    /// </summary>
    public int NumBytesToAllocate()
    {
        // An explicit MaxSignatureLength overrides the computed size.
        if (MaxSignatureLength > 0) NumberOfAllocatedTimestampBytes = MaxSignatureLength;
        else
        {
            // With a multiplier of 10 this gives 2048 + 2048*2 = 6144 bytes; the division is
            // integer division, so it rounds down.
            NumberOfAllocatedTimestampBytes = (2048 * SignatureSizeMultiplier) / 10; 
            NumberOfAllocatedTimestampBytes = 2048 + (NumberOfAllocatedTimestampBytes * 2);
        }
        return NumberOfAllocatedTimestampBytes;
    }
    int NumberOfAllocatedTimestampBytes;
}
