namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains the properties of an anti-aliased bitmap fill style.
	/// </summary>
	internal sealed class SwfAntiAliasedBitmapFillStyle : SwfBitmapFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAntiAliasedBitmapFillStyle"/> class.
		/// </summary>
		public SwfAntiAliasedBitmapFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// The type code is the only thing that sets this class apart from the other bitmap
			// fill styles; the character and matrix come from the base class.
			get { return SwfFillStyleType.AntiAliasedBitmap; }
		}
	}
}
