/*
 * Contract for types that return their content as a string.
 */
using WebAlvetor.Org.BouncyCastle.Utilities;

namespace WebAlvetor.Org.BouncyCastle.Asn1
{
    internal interface IAsn1String
    {
        string GetString();
    }
}
