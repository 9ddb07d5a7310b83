using WebAlvetor.Org.BouncyCastle.Math;

namespace WebAlvetor.Org.BouncyCastle.Crypto
{
	/**
     * A basic Diffie-Hellman style key agreement. A key agreement object
     * does not create its own public/private keypair, but rather
     * requires some source of public/private key parameters. This
     * interface serves as the basic interface to such a key agreement.
	 */
	 internal interface IBasicAgreement
	{
		void Init(ICipherParameters parameters);
		/// <summary>
		/// Combines the private key given to Init with the peer's public key to give the shared
		/// secret.
		/// </summary>
		BigInteger CalculateAgreement(ICipherParameters pubKey);
	}
}
