namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Builds an ISwfBitmapFillStyle value from an original style in a Shape.
	/// </summary>
	internal sealed class SwfAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfAliasedBitmapMorphFillStyle"/> class.
		/// </summary>
		public SwfAliasedBitmapMorphFillStyle() { }

		/// <summary>
		/// Gets the type code of this style.
		/// </summary>
		public override SwfFillStyleType StyleType
		{
			// A plain morph style and each Ratio it builds report the same type code, so a
			// renderer treats the interpolated fill like the static aliased bitmap fill.
			get { return SwfFillStyleType.AliasedBitmap; }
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
			/// The owning morph style is kept so that OriginalStyle can return it and callers can
			/// tell which shape style an interpolated fill came from.
			/// </summary>
			private SwfAliasedBitmapMorphFillStyle _morph;

			public Ratio(SwfAliasedBitmapMorphFillStyle morph, ushort ratio)
			: base(morph, ratio)
			{
				this._morph = morph;
			}

			public override SwfFillStyleType StyleType
			{
				// This must match the outer class's type code, or an interpolated fill would be
				// drawn differently from its static form.
				get { return SwfFillStyleType.AliasedBitmap; }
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
