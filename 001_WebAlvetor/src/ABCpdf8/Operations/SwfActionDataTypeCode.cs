using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	/// SWF action data type code.
	/// </summary>
	[DescriptionAttribute("SWF action data type code.")]
	[CategoryAttribute("Settings")]
	public enum SwfActionDataTypeCode
	{
		/// <summary>
		/// The undefined type.
		/// </summary>
		[DescriptionAttribute("The undefined type.")]
		[CategoryAttribute("Settings")]
		Undefined = 0,
		/// <summary>
		/// The null type.
		/// </summary>
		[DescriptionAttribute("The null type.")]
		[CategoryAttribute("Settings")]
		Null = 1
	}
}
