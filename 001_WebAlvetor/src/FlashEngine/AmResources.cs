using System.Globalization;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Hidden strings of the engine (action names, reader messages). Their text is not in the tree:
	/// each one gives a placeholder, its key, which is never the text.
	/// </summary>
	internal static class AmResources
	{
		public static string gsi(int key)
		{
			return key.ToString(CultureInfo.InvariantCulture);
		}

		public static string LinkIllFormattedMessage
		{
			get { return nameof(LinkIllFormattedMessage); }
		}
	}
}
