/*
 * Hashes the bytes to be timestamped and passes the digest to a TimeStampCryptography, which is
 * built either for a timestamp service URL or for an external signing delegate, and returns the
 * timestamp signature it produces. The caller calls NumBytesToAllocate first and GetTimestampData
 * after it, because NumBytesToAllocate stores the byte budget that GetTimestampForHash checks the
 * result against. That budget field starts at zero, so a timestamp requested before
 * NumBytesToAllocate fails the size check. Each failure is raised as an Exception that wraps its
 * cause.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

namespace WebAlvetor.ABCpdf14.Internal
{
    class DocTimeStamper
    {
        public int SignatureSizeMultiplier//based on cert key-size
        { get; set; } = 0;

        public System.Uri TimestampServiceUrl
        { get; set; } = null;
        public System.Security.Cryptography.Oid TimestampHashAlgorithm
        { get; set; } = null;  //e.g. OID for SHA512. Null is SHA256

        public Func<byte[], int, byte[]> ExternalSigningDelegate//delegate for external sign, parameters are data,hashingmethod, result is signature
        { get; set; } = null;
        public SigningDelegateArgumentType ExternalSignerArgumentType;

        public int MaxSignatureLength { get; set; } = 0;

        /// <summary>
        /// Holds the byte budget from the last NumBytesToAllocate call and stays zero until that
        /// call is made.
        /// </summary>
        private int kMinSignatureBufferSizeTSA = 0;

        public byte[] GetTimestampData(byte[] data)
        {
            try
            {
                return GetTimestampForHash(SigningCertHash(data));
            }
            catch
            {
                throw;
            }
        }

        private byte[] SigningCertHash(byte[] data)
        {
            try
            {
                // The digest algorithm comes from TimestampHashAlgorithm as it is at this point,
                // which is before GetTimestampForHash fills in its SHA-256 default.
                using (HashAlgorithm hashAlgo = CryptographicMessageSigner.GetHashAlgorithm(TimestampHashAlgorithm))
                {
                    return hashAlgo.ComputeHash(data);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Could not hash signing message", e);
            }
        }

        private byte[] GetTimestampForHash(byte[] computedHash)
        {
            if (TimestampHashAlgorithm == null)
            { TimestampHashAlgorithm = new Oid("2.16.840.1.101.3.4.2.1"); } // "SHA-256"

            TimeStampCryptography timeStampCrypto;

            byte[] timestampSignature;
            try
            {
                // A service URL takes precedence, so the delegate is used only when no URL is set.
                // With neither one set, the call throws, and the catch below wraps that error too.
                if (TimestampServiceUrl != null)
                {
                    timeStampCrypto = new TimeStampCryptography(TimestampServiceUrl, TimestampHashAlgorithm);
                }
                else
                if (ExternalSigningDelegate!=null)
                {
                    timeStampCrypto = new TimeStampCryptography(ExternalSigningDelegate, ExternalSignerArgumentType, TimestampHashAlgorithm);
                }
                else
                {
                    throw new Exception("Cannot create TimeStampCryptography. No signing callback provided");
                }
                timestampSignature = timeStampCrypto.TimeStampDigest(computedHash);
            }
            catch (Exception e)
            {
                // The wrapper message names the URL when one is set, which matches the branch
                // taken above.
                if (TimestampServiceUrl!=null)
                {
                    throw new Exception($"Error generating timestamp from TSA ({TimestampServiceUrl})", e);
                }
                else
                {
                    throw new Exception("Error generating timestamp with external method", e);
                }
            }
            
            if (timestampSignature == null || timestampSignature.Length == 0)
            {
                throw new Exception("Timestamp signature is null or empty");
            }

            // The result must fit the space reserved by NumBytesToAllocate, for example 3686 bytes
            // when the multiplier is 4.
            if (timestampSignature.Length > kMinSignatureBufferSizeTSA)
            {
                var mess = $"Timestamp signature length {timestampSignature.Length} exceeds buffer size)";
                
                if (TimestampServiceUrl != null)
                {
                    throw new Exception(mess + ". Check 'Required output size' is sufficient");
                }
                else
                {
                    throw new Exception(mess + ". Check the maximum signature length is sufficient");
                }
            }
            return timestampSignature;
        }

        /// <summary>
        /// Computes the byte budget reserved for the timestamp and stores it for the later length
        /// check. A positive MaxSignatureLength is used as it is. Otherwise the size grows with
        /// SignatureSizeMultiplier using integer arithmetic: for 4, 2048*4/10 = 819, then 2048 +
        /// 819*2 = 3686, and for 0 the budget is 2048.
        /// </summary>
        public int NumBytesToAllocate()
        {
            if (MaxSignatureLength > 0)
            {
                kMinSignatureBufferSizeTSA = MaxSignatureLength;
            }
            else
            {
                //based on certificate key length
                kMinSignatureBufferSizeTSA = (2048 * SignatureSizeMultiplier / 10);
                kMinSignatureBufferSizeTSA = 2048 + (kMinSignatureBufferSizeTSA*2);
            }
            return kMinSignatureBufferSizeTSA;
        }
    }
}
