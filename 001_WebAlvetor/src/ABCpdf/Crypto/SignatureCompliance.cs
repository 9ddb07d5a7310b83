namespace WebAlvetor.ABCpdf.Crypto
{
	/// <summary>
	/// The signature standard a CMS signer conforms to; the PAdES values match Signature.PadesLevel,
	/// which is cast to it.
	/// </summary>
	internal enum SignatureCompliance
	{
		None = 0,
		PAdES_B_B = 1,
		PAdES_B_T = 2,
		PAdES_B_LT = 3,
		PAdES_B_LTA = 4,
		ISO_PDF_32000_2008 = -1,
	}
}
