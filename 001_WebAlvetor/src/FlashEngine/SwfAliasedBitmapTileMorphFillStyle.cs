namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Builds an ISwfBitmapFillStyle value from an original style in a Shape.
	/// </summary>
	internal sealed class SwfAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAliasedBitmapTileMorphFillStyle"/> class.
		/// </summary>
		public SwfAliasedBitmapTileMorphFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// The type code is shared with the static tile style, so a renderer tiles morphing and
			// static bitmaps the same way.
			get { return SwfFillStyleType.AliasedBitmapTile; }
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
			private SwfAliasedBitmapTileMorphFillStyle _morph;

			public Ratio(SwfAliasedBitmapTileMorphFillStyle morph, ushort ratio)
				: base(morph, ratio)
			{
				this._morph = morph;
			}

			public override SwfFillStyleType StyleType
			{
				// This must stay the same as the outer StyleType so that interpolated and static
				// tile fills are rendered alike.
				get { return SwfFillStyleType.AliasedBitmapTile; }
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
