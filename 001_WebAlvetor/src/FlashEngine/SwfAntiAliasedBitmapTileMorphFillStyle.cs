namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Builds an ISwfBitmapFillStyle value from an original style in a Shape.
	/// </summary>
	internal sealed class SwfAntiAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAntiAliasedBitmapTileMorphFillStyle"/> class.
		/// </summary>
		public SwfAntiAliasedBitmapTileMorphFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// The type code is shared with the static anti-aliased tile style, so morphing and
			// static bitmaps are tiled and smoothed the same way.
			get { return SwfFillStyleType.AntiAliasedBitmapTile; }
		}

		/// <summary>
		/// Builds an interpolated style.
		/// </summary>
		/// <param name="ratio">The current ratio. (0..65535)</param>
		/// <returns>An object implementing ISwfFillStyle and ISwfMorphFillStyle.</returns>
		public override ISwfFillStyle ToFillStyle(ushort ratio)
		{
			// The style's character and matrix are read when Ratio is built, so changes made to
			// this object later do not reach a style already returned.
			return new Ratio(this, ratio);
		}

		private sealed class Ratio : BitmapFillStyle
		{
			/// <summary>
			/// The owning morph style is kept so that OriginalStyle can return it and the
			/// interpolated fill can be traced back to its source.
			/// </summary>
			private SwfAntiAliasedBitmapTileMorphFillStyle _morph;

			public Ratio(SwfAntiAliasedBitmapTileMorphFillStyle morph, ushort ratio)
			: base(morph, ratio)
			{
				this._morph = morph;
			}

			public override SwfFillStyleType StyleType
			{
				// This must stay the same as the outer StyleType so that interpolated and static
				// fills are rendered alike.
				get { return SwfFillStyleType.AntiAliasedBitmapTile; }
			}

			/// <summary>
			/// Gets the original object from which this style was derived.
			/// </summary>
			public override ISwfMorphFillStyle OriginalStyle
			{
				get { return this._morph; }
			}
		}
	}
}
