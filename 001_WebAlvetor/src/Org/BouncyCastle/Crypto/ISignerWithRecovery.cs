namespace WebAlvetor.Org.BouncyCastle.Crypto
{
	/// <summary>Signer with message recovery.</summary>
	internal interface ISignerWithRecovery
		: ISigner
	{
		/// <summary>Returns true if the signer has received the full message.</summary>
		bool HasFullMessage();

		/// <summary>Returns a reference to what message was recoverable (if any).</summary>
		/// <returns>The full/partial recoverable message content, or null.</returns>
		byte[] GetRecoveredMessage();
	}
}
