/*
 * Morphing radial gradient that, for a given ratio, returns a fixed fill built by the
 * GradientFillStyle base from this style and that ratio. The result reports RadialGradient and
 * links back to this morph style through OriginalStyle.
 */
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRadialGradientMorphFillStyle : SwfGradientMorphFillStyle {

		public SwfRadialGradientMorphFillStyle() {}

		public override SwfFillStyleType StyleType { get { return SwfFillStyleType.RadialGradient; } }

		public override ISwfFillStyle ToFillStyle( ushort ratio ) {
			return new MorphedRadialFillStyle( this, ratio );
		}

		private sealed class MorphedRadialFillStyle : GradientFillStyle, ISwfRadialGradientFillStyle {
			private SwfRadialGradientMorphFillStyle original;
			public MorphedRadialFillStyle( SwfRadialGradientMorphFillStyle source, ushort ratio ) : base( source, ratio ) {
				this.original = source;
			}
			public override SwfFillStyleType StyleType { get { return SwfFillStyleType.RadialGradient; } }
			public override ISwfMorphFillStyle OriginalStyle => this.original;
		}
	}
}
