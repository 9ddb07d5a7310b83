namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Document info paths read by the rendering code.
	/// </summary>
	internal static class Token
	{
		/// <summary>The rotation entry of a page, in degrees.</summary>
		public const string RotatePage = "/Rotate";
	}
}
