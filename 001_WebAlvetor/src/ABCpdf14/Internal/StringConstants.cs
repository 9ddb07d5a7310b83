namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Parameter names the array cache gives its argument exceptions.
	/// </summary>
	internal static class StringConstants
	{
		public const string IndexOutOfRange = "index";
	}
}
