namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains the properties of an aliased bitmap fill style with a tile matrix.
	/// </summary>
	internal sealed class SwfAliasedBitmapTileFillStyle : SwfBitmapFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAliasedBitmapTileFillStyle"/> class.
		/// </summary>
		public SwfAliasedBitmapTileFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// The type code is the only thing that sets this class apart from the other bitmap
			// fill styles; the character and matrix come from the base class.
			get { return SwfFillStyleType.AliasedBitmapTile; }
		}
	}
}
