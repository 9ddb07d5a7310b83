/*
 * Single-method contract that returns a computed digest as a byte array.
 */
namespace WebAlvetor.Org.BouncyCastle.Cms
{
    internal interface IDigestCalculator
    {
        byte[] GetDigest();
    }
}
