namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains properties of a blur filter.
	/// </summary>
	internal sealed class SwfBlurFilter : ISwfBlurFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBlurFilter"/> class.
		/// </summary>
		public SwfBlurFilter()
		{}

		/// <summary>
		/// Gets the type code of this filter.
		/// </summary>
		public SwfFilterType FilterType
		{
			get { return SwfFilterType.Blur; }
		}

		#region ISwfBlurFilter Members

		double ISwfBlurFilter.BlurX
		{
			// The 16.16 fixed value is given out as a double, for example 0x00018000 gives 1.5.
			get { return this.BlurX.Float; }
		}

		double ISwfBlurFilter.BlurY
		{
			get { return this.BlurY.Float; }
		}

		int ISwfBlurFilter.Quality
		{
			// The quality reported is the filter's pass count.
			get { return this.FilterFlags.PassCount; }
		}

		/// <summary>
		/// The horizontal blur size in 16.16 format (0.0..255.0, inclusive).
		/// </summary>
		public Fixed32 BlurX;
		
		/// <summary>
		/// The vertical blur size in 16.16 format (0.0..255.0, inclusive).
		/// </summary>
		public Fixed32 BlurY;

		/// <summary>
		/// Flags that describes the filter's properties.
		/// </summary>
		public SwfFilterFlags FilterFlags;
		#endregion
	}
}
