namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// Specifies the rendering intent.
	/// </summary>
	public enum RenderingIntent
	{
		/// <summary>
		/// The remaining intents take 1, 2 and 3 implicitly, in declaration order.
		/// </summary>
		Perceptual = 0,
		RelativeColorimetric,
		Saturation,
		AbsoluteColorimetric
	}
}
