/*
 * Builds and reads signed license strings. A license is serialized by Encode (format 1: order ref,
 * licensee, type, expiry for trials only, extra info), signed with RSA, and written as two base64
 * halves joined by a separator: magic header plus length-prefixed license bytes, then
 * length-prefixed signature. ReadLicenseString reverses this, chooses the certificate by the
 * decoded type and checks the signature. Validate then applies the expiry rules. The certificates
 * are parsed from base64 resources on first use and kept in static fields.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.TaskGarden.Product {
    sealed class LicenseManager {
        static readonly string kPublicCertificate = SR.PublicCertificate;
        static readonly string kTrialCertWithPrivateKey = SR.ManagerCertificate;
        static readonly string kMagicHeader = SR.MagicId;
        static readonly string kLicSeparator = SR.Pipe;

        static X509Certificate2 _pubCert;
        static X509Certificate2 _trialCert;

        static X509Certificate2 PublicCertificate {
            get {
                if (_pubCert == null) {
                    _pubCert = new X509Certificate2(Convert.FromBase64String(kPublicCertificate));
                }
                return _pubCert;
            }
        }

        /// <summary>
        /// This certificate carries a private key, which MakeTrialLicense uses for signing;
        /// ReadLicenseString checks trial licenses against its public key.
        /// </summary>
        static X509Certificate2 TrialCertificate {
            get {
                if (_trialCert == null) {
                    _trialCert = new X509Certificate2(Convert.FromBase64String(kTrialCertWithPrivateKey));
                }
                return _trialCert;
            }
        }

        public static LicenseManager Instance = new LicenseManager();

        public LicenseManager() {
        }

        /// <summary>
        /// A Standard license passes only with no expiry, a Trial only with an expiry still in the
        /// future, and every other type or a null license fails.
        /// </summary>
        public bool Validate(License l) {
            if (l == null) {
                return false;
            }

            switch (l.Type) {
                case LicenseType.Standard:
                    if (l.Expiry == null) {
                        return true;
                    }
                    break;

                case LicenseType.Trial:
                    if (l.Expiry == null) {
                        return false;
                    }
                    // Compared against local time: an expiry one hour ahead gives a positive span
                    // and true, yesterday's expiry gives false.
                    return ((l.Expiry.Value - DateTime.Now).TotalMilliseconds > 0);
            }
            return false;
        }

        /// <summary>
        /// Splits on every comma character, dropping empty entries, and for the first entry
        /// starting with the SR.Desc prefix (ignoring case) returns it minus its first four
        /// characters; null if no entry matches.
        /// </summary>
        static string ExtractDescriptionFromAddInfo(string addInfo) {
            string[] split = addInfo.Split(SR.Comma.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in split) {
                if (s.StartsWith(SR.Desc, StringComparison.OrdinalIgnoreCase)) {
                    return s.Substring(4);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads fields in the same order Encode writes them. Any format number but 1 throws
        /// InvalidLicenseException, and a truncated stream throws from the reader, so both reach
        /// the catch in ReadLicenseString.
        /// </summary>
        static License Decode(byte[] bytes) {
            using (MemoryStream ms = new MemoryStream(bytes)) {
                using (BinaryReader br = new BinaryReader(ms)) {
                    int fmt = br.ReadInt32();
                    if (fmt == 1) {
                        string orderRef = br.ReadString();
                        string licensee = br.ReadString();
                        LicenseType type = (LicenseType)br.ReadInt32();
                        DateTime? expiry = null;
                        if (type == LicenseType.Trial) {
                            // FromBinary reverses the ToBinary value written by Encode, keeping
                            // the DateTime's kind.
                            expiry = DateTime.FromBinary(br.ReadInt64());
                        }
                        string addInfo = br.ReadString();
                        License lic = new License(orderRef, licensee, type, expiry);
                        string desc = ExtractDescriptionFromAddInfo(addInfo);
                        if (!string.IsNullOrEmpty(desc)) {
                            lic.Description = desc;
                        }
                        return lic;
                    } else {
                        throw new InvalidLicenseException();
                    }
                }
            }
        }

        /// <summary>
        /// Trial licenses get an empty order ref, the SR.Trial licensee and no extra info.
        /// </summary>
        public string MakeTrialLicense(DateTime expiry) {
            return MakeLicenseString(new License(string.Empty, SR.Trial, LicenseType.Trial, expiry), TrialCertificate, null);
        }
        
        /// <summary>
        /// Strips outer brackets, spaces and CRLF pairs, so a license pasted with wrapping or
        /// brackets still splits and base64-decodes.
        /// </summary>
        static string CleanLicenseString(string license) {
            return license.Trim().TrimStart('[').TrimEnd(']').Replace(SR.Space, string.Empty).Replace(SR.CrLf, string.Empty);
        }
        
        /// <summary>
        /// Returns null for anything unreadable: not exactly one separator, bad base64, wrong magic
        /// header, truncated data, unknown type or a failed signature, since every exception is
        /// caught.
        /// </summary>
        public License ReadLicenseString(string license) {
            try {
                license = CleanLicenseString(license);
                string[] parts = license.Split(new string[] { kLicSeparator }, StringSplitOptions.None);
                if (parts.Length != 2) {
                    return null;
                }
                byte[] licBytes = null;
                byte[] sigBytes = null;
                using (MemoryBinaryReader licReader = new MemoryBinaryReader(parts[0])) {
                    using (MemoryBinaryReader sigReader = new MemoryBinaryReader(parts[1])) {
                        if (licReader.Reader.ReadString() != kMagicHeader) {
                            return null;
                        }
                        licBytes = licReader.Reader.ReadBytes(licReader.Reader.ReadInt32());
                        sigBytes = sigReader.Reader.ReadBytes(sigReader.Reader.ReadInt32());
                    }
                }
                // The license bytes are decoded before the signature check because the type in
                // them decides which certificate's key checks the signature.
                License lic = Decode(licBytes);
                RSA pubRsa;
                switch (lic.Type) {
                    case LicenseType.Trial:
                        pubRsa = RSACertificateExtensions.GetRSAPublicKey(TrialCertificate);
                        break;

                    case LicenseType.Standard:
                        pubRsa = RSACertificateExtensions.GetRSAPublicKey(PublicCertificate);

                        break;
                    default:
                        throw new InvalidLicenseException();
                }

                // SHA1 with PKCS#1 padding matches the SignData call in MakeLicenseString; any
                // other pairing makes every check fail.
                if (!pubRsa.VerifyData(licBytes, sigBytes, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1)) {
                    return null;
                }
                return lic;
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Decodes base64 in its constructor, so bad input throws FormatException there; Dispose
        /// closes reader and stream.
        /// </summary>
        sealed class MemoryBinaryReader : IDisposable {
            MemoryStream stream;
            BinaryReader reader;

            public MemoryBinaryReader(string base64) {
                stream = new MemoryStream(Convert.FromBase64String(base64));
                reader = new BinaryReader(stream);
            }

            public BinaryReader Reader {
                get {
                    return reader;
                }
            }

            public void Dispose() {
                reader.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Writes into a fixed 10000-byte buffer that cannot grow, so longer content throws
        /// NotSupportedException; the result is a copy trimmed to the bytes written. A trial
        /// license must have an expiry, or Expiry.Value throws. Null extra info is written as an
        /// empty string so Decode always finds one.
        /// </summary>
        public static byte[] Encode(License lic, string addInfo) {
            byte[] bytes = new byte[10000];
            using (MemoryStream ms = new MemoryStream(bytes, true)) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    bw.Write(1);
                    bw.Write(lic.OrderRef);
                    bw.Write(lic.Licensee);
                    bw.Write((int)lic.Type);
                    if (lic.Type == LicenseType.Trial) {
                        bw.Write((Int64)(lic.Expiry.Value.ToBinary()));
                    }
                    if (addInfo != null) {
                        bw.Write(addInfo);
                    } else {
                        bw.Write(string.Empty);
                    }
                    byte[] rgb = new byte[ms.Position];
                    Array.Copy(bytes, rgb, ms.Position);
                    return rgb;
                }
            }
        }

        /// <summary>
        /// Needs a certificate with a private key. Each half is written to its own fixed buffer,
        /// and only the first ms.Position bytes of each are base64-encoded.
        /// </summary>
        static string MakeLicenseString(License lic, X509Certificate2 cert, string addInfo) {
            RSA priv = RSACertificateExtensions.GetRSAPrivateKey(cert);
            byte[] licBytes = Encode(lic, addInfo);
            byte[] sigBytes = priv.SignData(licBytes, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);

            StringBuilder sb = new StringBuilder();
            byte[] bytes = new byte[10000];
            using (MemoryStream ms = new MemoryStream(bytes, true)) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    bw.Write(kMagicHeader);
                    bw.Write(licBytes.Length);
                    bw.Write(licBytes);
                    sb.Append(System.Convert.ToBase64String(bytes, 0, (int)ms.Position));
                }
            }
            sb.Append(kLicSeparator);
            bytes = new byte[10000];
            using (MemoryStream ms = new MemoryStream(bytes, true)) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    bw.Write(sigBytes.Length);
                    bw.Write(sigBytes);
                    sb.Append(System.Convert.ToBase64String(bytes, 0, (int)ms.Position));
                }
            }
            return sb.ToString();
        }

    }
}
