namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Hidden strings of the library's helper classes (messages). Their text is not in the tree:
	/// each one gives a placeholder, its own name, which is never the text.
	/// </summary>
	internal static class FESR
	{
		public const string AeY = nameof(AeY);
	}
}
