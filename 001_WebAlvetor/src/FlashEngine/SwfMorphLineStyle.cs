/*
 * Abstract morph line style that resolves to a concrete line style at a given ratio.
 */
namespace WebAlvetor.FlashEngine
{
	internal abstract class SwfMorphLineStyle : ISwfMorphLineStyle
	{
		protected SwfMorphLineStyle() { }

		public abstract bool IsStroke { get; }

		public abstract ISwfLineStyle ToLineStyle(ushort ratio);

		/// <summary>
		/// Resolved line style that also serves as its own morph style: ToLineStyle ignores the
		/// ratio and returns the same object.
		/// </summary>
		protected abstract class LineStyle : ISwfLineStyle, ISwfMorphLineStyle
		{
			protected LineStyle() { }

			double ISwfLineStyle.Width => this.Width;

			public abstract bool IsStroke { get; }

			ISwfLineStyle ISwfMorphLineStyle.ToLineStyle(ushort ratio)
			{
				return(ISwfLineStyle)this;
			}

			public double Width;
		}

		/// <summary>
		/// Width pair for the two morph states, interpolated by ratio in ToLineStyle, as
		/// SwfMorphStrokeStyle does.
		/// </summary>
		public RatioUShort Width;
	}
}
