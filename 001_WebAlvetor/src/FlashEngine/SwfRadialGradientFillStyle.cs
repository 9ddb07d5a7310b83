/*
 * Gradient fill style that differs from its base only by reporting RadialGradient and carrying the
 * radial marker interface.
 */
using System.Drawing.Drawing2D;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRadialGradientFillStyle : SwfGradientFillStyle, ISwfRadialGradientFillStyle {
		public SwfRadialGradientFillStyle() {}

		public override SwfFillStyleType StyleType { get { return SwfFillStyleType.RadialGradient; } }
	}
}
