using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// SWF action data type code.
	/// </summary>
	[Category("Settings"), 
	Description("SWF action data type code.")]
	public enum SwfActionDataTypeCode
	{
		/// <summary>
		/// The undefined type.
		/// </summary>
		[Category("Settings"), 
		Description("The undefined type.")]
		Undefined = 0x00,

		/// <summary>
		/// The null type. 
		/// </summary>
		[Category("Settings"), 
		Description("The null type.")]
		Null = 0x01,
	}
}
