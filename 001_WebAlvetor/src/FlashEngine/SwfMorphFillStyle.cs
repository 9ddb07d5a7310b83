/*
 * Abstract morph fill style that reports its fill type and resolves to a concrete fill style at a
 * given ratio.
 */
namespace WebAlvetor.FlashEngine
{
	internal abstract class SwfMorphFillStyle : ISwfMorphFillStyle
	{
		protected SwfMorphFillStyle() { }

		public abstract SwfFillStyleType StyleType { get; }

		public abstract ISwfFillStyle ToFillStyle(ushort ratio);
	}
}
