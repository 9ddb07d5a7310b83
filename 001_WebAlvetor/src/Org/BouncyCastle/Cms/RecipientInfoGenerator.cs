/*
 * Builds a RecipientInfo from a key parameter and a SecureRandom source.
 */
using WebAlvetor.Org.BouncyCastle.Asn1.Cms;

namespace WebAlvetor.Org.BouncyCastle.Cms
{
	 internal interface RecipientInfoGenerator
	{
		RecipientInfo Generate(WebAlvetor.Org.BouncyCastle.Crypto.Parameters.KeyParameter key, WebAlvetor.Org.BouncyCastle.Security.SecureRandom random);
	}
}
