namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains properties of a border filter.
	/// </summary>
	internal abstract class SwfBorderFilter : SwfColoredFilter, ISwfBorderFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfBorderFilter"/> class.
		/// </summary>
		protected SwfBorderFilter()
		{}

		#region ISwfBorderFilter Members

		double ISwfBorderFilter.Angle
		{
			// Both values are stored in 16.16 fixed point and given out as doubles.
			get { return this.Angle.Float; }
		}

		double ISwfBorderFilter.Distance
		{
			get { return this.Distance.Float; }
		}

		/// <summary>
		/// The angle of the filter shadow in radians.
		/// </summary>
		public Fixed32 Angle;
		
		/// <summary>
		/// The distance of the filter shadow in pixels.
		/// </summary>
		public Fixed32 Distance;
		#endregion
	}
}
