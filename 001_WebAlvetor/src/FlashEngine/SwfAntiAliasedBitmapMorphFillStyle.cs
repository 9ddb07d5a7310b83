namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Builds an ISwfBitmapFillStyle value from an original style in a Shape.
	/// </summary>
	internal sealed class SwfAntiAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAntiAliasedBitmapMorphFillStyle"/> class.
		/// </summary>
		public SwfAntiAliasedBitmapMorphFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// The type code is shared with the static anti-aliased style, so morphing and static
			// bitmaps are smoothed the same way.
			get { return SwfFillStyleType.AntiAliasedBitmap; }
		}

		/// <summary>
		/// Builds an interpolated style.
		/// </summary>
		/// <param name="ratio">The current ratio. (0..65535)</param>
		/// <returns>An object implementing ISwfFillStyle and ISwfMorphFillStyle.</returns>
		public override ISwfFillStyle ToFillStyle(ushort ratio)
		{
			// Every call builds a new Ratio, so one morph style can yield many interpolated styles
			// at different ratios without them sharing state.
			return new Ratio(this, ratio);
		}

		private sealed class Ratio : BitmapFillStyle
		{
			/// <summary>
			/// The owning morph style is kept so that OriginalStyle can return it and the
			/// interpolated fill can be traced back to its source.
			/// </summary>
			private SwfAntiAliasedBitmapMorphFillStyle _morph;

			public Ratio(SwfAntiAliasedBitmapMorphFillStyle morph, ushort ratio)
			: base(morph, ratio)
			{
				this._morph = morph;
			}

			public override SwfFillStyleType StyleType
			{
				// This must match the outer class's type code, or an interpolated fill would be
				// drawn differently from its static form.
				get { return SwfFillStyleType.AntiAliasedBitmap; }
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
