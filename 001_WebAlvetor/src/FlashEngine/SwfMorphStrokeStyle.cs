/*
 * Morph stroke style that resolves to a fixed stroke at a given ratio: width and fill are
 * interpolated, while flags and miter limit are the same in both states.
 */
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMorphStrokeStyle : SwfMorphLineStyle
	{
        public override bool IsStroke => true;

        /// <summary>
        /// Builds a new MorphedStrokeStyle on each call; FillStyle is resolved at the same ratio
        /// and must be set.
        /// </summary>
        public override ISwfLineStyle ToLineStyle(ushort ratio)
        {
            return new MorphedStrokeStyle { Width = this.Width.Interpolate(ratio), StrokeFlags = this.StrokeFlags, MiterLimit = this.MiterLimit, FillStyle = this.FillStyle.ToFillStyle(ratio) };
        }

        public SwfStrokeFlags StrokeFlags;

		public UFixed16 MiterLimit;

		public SwfMorphFillStyle FillStyle;

		/// <summary>
		/// Resolved stroke that, as a LineStyle, returns itself when asked to morph and reports its
		/// miter limit as a float.
		/// </summary>
		private sealed class MorphedStrokeStyle : LineStyle, ISwfStrokeStyle, ISwfLineStyle, ISwfMorphLineStyle
		{
			public override bool IsStroke => true;

            public SwfStrokeFlags StrokeFlags;

			public UFixed16 MiterLimit;

			public ISwfFillStyle FillStyle;

			SwfStrokeFlags ISwfStrokeStyle.StrokeFlags => StrokeFlags;

			float ISwfStrokeStyle.MiterLimit => MiterLimit.Float;

			ISwfFillStyle ISwfStrokeStyle.FillStyle => FillStyle;
		}
	}
}
