namespace WebAlvetor.Org.BouncyCastle.Bcpg.OpenPgp
{
	/// <remarks>Basic stream interface for generated PGP encrypted objects.</remarks>
    internal interface IStreamGenerator
	{
		/// <summary>
		/// Finishes the generated object; call it once all writing is done.
		/// </summary>
		void Close();
	}
}
