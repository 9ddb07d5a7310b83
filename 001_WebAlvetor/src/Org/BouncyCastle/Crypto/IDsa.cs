using WebAlvetor.Org.BouncyCastle.Math;

namespace WebAlvetor.Org.BouncyCastle.Crypto
{
    /// <remarks> The base interface for implementations of DSA. </remarks>
	internal interface IDsa
	{
        /**
        * return the name of the algorithm in use
        */
		string AlgorithmName { get; }

		/// <summary>
		/// Call this first; forSigning picks signing with a private key or verifying with a public
		/// one.
		/// </summary>
		void Init(bool forSigning, ICipherParameters parameters);

		BigInteger[] GenerateSignature(byte[] message);

		bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
	}
}
