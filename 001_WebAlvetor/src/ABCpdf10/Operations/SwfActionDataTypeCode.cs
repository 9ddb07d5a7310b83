namespace WebAlvetor.ABCpdf10.Operations
{
// ------------------------------------------------------------------------
	/// <summary>
	/// SWF action data type code.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("SWF action data type code.")]
	public enum SwfActionDataTypeCode
	{
		/// <summary>
		/// The undefined type.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The undefined type.")]
		Undefined = 0,
		/// <summary>
		/// The null type.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The null type.")]
		Null = 1,
	} // SwfActionDataTypeCode
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf10.Operations
