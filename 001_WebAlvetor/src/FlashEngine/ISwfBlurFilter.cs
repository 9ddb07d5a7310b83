namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBlurFilter : ISwfFilter
	{
		double BlurX ///The blur factor for the x axis, as found in the SWF file.
		{
			get;
		}
		
		double BlurY ///The blur factor for the y axis, as found in the SWF file.
		{
			get;
		}
		
		/// <summary>
		/// Quality is an integer count, unlike the double-valued blur factors above.
		/// </summary>
		int Quality
		{
			get;
		}
	}
}
