namespace WebAlvetor.Org.BouncyCastle.Bcpg
{
    /// <remarks>Base interface for a PGP key.</remarks>
    internal interface IBcpgKey
    {
	    /// <summary>
	    /// Names the encoding format of the key.
	    /// </summary>
	    string Format { get; }
    }
}
