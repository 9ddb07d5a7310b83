namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The engine's exception messages. The resources that held their text are not in the tree:
	/// each gives its own name.
	/// </summary>
	internal static class ArgumentString
	{
		public const string cannot_be_null = nameof(cannot_be_null);
		public const string cannot_be_lessthan_zero = nameof(cannot_be_lessthan_zero);
		public const string insufficient_arraylength = nameof(insufficient_arraylength);
	}

	abstract partial class SwfRenderer
	{
		private static class Strings
		{
			public const string CultureSensitiveComparison = nameof(CultureSensitiveComparison);
		}
	}
}
