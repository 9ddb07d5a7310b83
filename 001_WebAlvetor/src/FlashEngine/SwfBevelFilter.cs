namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains properties of a bevel filter.
	/// </summary>
	internal sealed class SwfBevelFilter : SwfBorderFilter, ISwfBevelFilter
	{ 
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBevelFilter"/> class.
		/// </summary>
		public SwfBevelFilter() { }
		
		/// <summary>
		/// Gets the type code of this filter.
		/// </summary>
		public override SwfFilterType FilterType
		{
			get { return SwfFilterType.Bevel; }
		}

		#region ISwfBevelFilter Members

		SwfBitmapFilterType ISwfBevelFilter.Type
		{
			// The filter type comes from the shared filter flags, not from a field of this class.
			get { return this.FilterFlags.Type; }
		}

		Argb ISwfBevelFilter.ShadowColor
		{
			get { return this.ShadowColor; }
		}

		double ISwfBevelFilter.ShadowAlpha255
		{
			// The alpha is returned on its 0..255 scale as a double, not scaled to 0..1.
			get { return this.ShadowColor.A; }
		}

		Argb ISwfBevelFilter.HighlightColor
		{
			get { return this.HighlightColor; }
		}

		double ISwfBevelFilter.HighlightAlpha255
		{
			// As with the shadow, the highlight alpha stays on the 0..255 scale.
			get { return this.HighlightColor.A; }
		}

		/// <summary>
		/// The shadow color.
		/// </summary>
		public Argb ShadowColor;

		/// <summary>
		/// The highlight color.
		/// </summary>
		public Argb HighlightColor;
		#endregion
	}
}
