namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	/// <summary>Marks text of the Gecko glue that is shown or looked up as it stands.</summary>
	internal static class Lt
	{
		public static string _(string text)
		{
			return text;
		}
	}
}
