/*
 * A solid fill whose colour morphs by ratio. ToFillStyle returns a new ConcreteFillStyle on each
 * call. That object keeps a link to this source style and to the ratio it was made from, readable
 * through OriginalStyle and Ratio.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfSolidMorphFillStyle : SwfMorphFillStyle
	{
		sealed class ConcreteFillStyle : SwfFillStyle, ISwfSolidFillStyle, ISwfFillStyle, ISwfMorphFillStyle
		{
			private SwfSolidMorphFillStyle style;
			private ushort interpolationValue;

			public ConcreteFillStyle(SwfSolidMorphFillStyle style, ushort interpolationValue)
			{
				this.style = style;
				this.interpolationValue = interpolationValue;
				// The colour is computed once, here, by interpolating the source's Color at this
				// ratio.
				this.Color = style.Color.Interpolate(interpolationValue);
			}

			public override SwfFillStyleType StyleType
			{
				get
				{
					return SwfFillStyleType.Solid;
				}
			}

			public override ISwfMorphFillStyle OriginalStyle
			{
				get
				{
					return style;
				}
			}

			public override ushort Ratio
			{
				get
				{
					return interpolationValue;
				}
			}

			public Argb Color;

			Argb ISwfSolidFillStyle.Color => Color;
		}

		public SwfSolidMorphFillStyle()
		{
		}

		public override SwfFillStyleType StyleType
		{
			get
			{
				return SwfFillStyleType.Solid;
			}
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio)
		{
			return new ConcreteFillStyle(this, ratio);
		}

		public RatioColor Color;
	}
}
