/*
 * A convertible parser exposing its tag number and a parser for a given tag and explicitness.
 */
namespace WebAlvetor.Org.BouncyCastle.Asn1
{
    internal interface Asn1TaggedObjectParser
        : IAsn1Convertible
    {
        int TagNo { get; }
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }
}
