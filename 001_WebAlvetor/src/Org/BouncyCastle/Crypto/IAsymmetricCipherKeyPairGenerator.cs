using WebAlvetor.Org.BouncyCastle.Security;

namespace WebAlvetor.Org.BouncyCastle.Crypto
{
    /**
    * interface that a public/private key pair generator should conform to.
    */
     internal interface IAsymmetricCipherKeyPairGenerator
    {
        /**
        * intialise the key pair generator.
        *
        * @param the random byte source to be used when generating keys.
        */

		void Init(KeyGenerationParameters parameters);

        /**
        * return an AsymmetricCipherKeyPair containing the generated keys.
        *
        * @return an AsymmetricCipherKeyPair containing the generated keys.
        */
        AsymmetricCipherKeyPair GenerateKeyPair();
    }
}
