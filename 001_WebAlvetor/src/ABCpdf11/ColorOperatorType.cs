namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// Color operator types.
	/// </summary>
	public enum ColorOperatorType
	{
		/// <summary>
		/// Not a color operator.
		/// </summary>
		None = 0,
		/// <summary>
		/// Gray-based color operator.
		/// </summary>
		DeviceGray = 1,
		/// <summary>
		/// RGB-based color operator.
		/// </summary>
		DeviceRGB = 3,
		/// <summary>
		/// CMYK-based color operator.
		/// </summary>
		DeviceCMYK = 4,
		/// <summary>
		/// Some other sort of color operator.
		/// </summary>
		ColorSpace = 4096,
	} // ColorOperatorType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
