using System;

namespace WebAlvetor.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Basic Interface for ASN.1 Convertable Parser Objects.
    /// </summary>
    internal interface IAsn1Convertible
    {
        /// <summary>
        /// Return the contained ASN.1 Object.
        /// </summary>
        /// <returns>The ASN.1 Object contained within this Convertable.</returns>
        Asn1Object ToAsn1Object();
    }
}
