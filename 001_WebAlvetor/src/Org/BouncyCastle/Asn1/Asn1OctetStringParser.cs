/*
 * A convertible parser that hands out its octet content as a Stream.
 */
namespace WebAlvetor.Org.BouncyCastle.Asn1
{
    internal interface Asn1OctetStringParser
        : IAsn1Convertible
    {
        System.IO.Stream GetOctetStream();
    }
}
