/*
 * A morphing line style with start and end colour and width. ToLineStyle interpolates both at the
 * given ratio into a nested static LineStyle, creating a new object on every call.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfSimpleMorphLineStyle : SwfMorphLineStyle
	{
		sealed class LineStyle : SwfMorphLineStyle.LineStyle, ISwfSimpleLineStyle, ISwfLineStyle, ISwfMorphLineStyle
		{
			public override bool IsStroke
			{
				get
				{
					return false;
				}
			}

			public Argb Color;

			Argb ISwfSimpleLineStyle.Color => Color;
		}

		public SwfSimpleMorphLineStyle()
		{
		}

		public override bool IsStroke
		{
			get
			{
				return false;
			}
		}

		public override ISwfLineStyle ToLineStyle(ushort ratio)
		{
			return new SwfSimpleMorphLineStyle.LineStyle()
			{
				Width = this.Width.Interpolate(ratio),
				Color = this.Color.Interpolate(ratio)
			};
		}

		public RatioColor Color;
	}
}
