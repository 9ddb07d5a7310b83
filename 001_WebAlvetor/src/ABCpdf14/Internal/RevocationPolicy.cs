/*
 * Choice of certificate revocation check: none, OCSP, CRL, or one then the other.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	internal enum RevocationPolicy
	{
		None,
		Ocsp,
		Crl,
		OcspThenCrl,
		CrlThenOcsp,
	}
}
