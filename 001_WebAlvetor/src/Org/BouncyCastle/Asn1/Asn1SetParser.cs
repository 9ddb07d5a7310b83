/*
 * A convertible parser whose ReadObject returns another convertible.
 */
namespace WebAlvetor.Org.BouncyCastle.Asn1
{
    internal interface Asn1SetParser
        : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }
}
