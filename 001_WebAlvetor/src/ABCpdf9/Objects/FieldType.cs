using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// Represents Field Types.
	/// </summary>
	[Category("Settings"), 
	Description("FieldType Enumeration.")]
	public enum FieldType
	{
		/// <summary>
		/// Pushbutton
		/// </summary>
		[Category("Settings"), 
		Description("Pushbutton Type.")]
		Pushbutton,

		/// <summary>
		/// Checkbox
		/// </summary>
		[Category("Settings"), 
		Description("Checkbox Type.")]
		Checkbox,

		/// <summary>
		/// Radio
		/// </summary>
		[Category("Settings"), 
		Description("Radio Type.")]
		Radio,

		/// <summary>
		/// Text
		/// </summary>
		[Category("Settings"), 
		Description("Text Type.")]
		Text,

		/// <summary>
		/// List
		/// </summary>
		[Category("Settings"), 
		Description("List Type.")]
		List,

		/// <summary>
		/// Combo
		/// </summary>
		[Category("Settings"), 
		Description("Combo Type.")]
		Combo,

		/// <summary>
		/// Signature
		/// </summary>
		[Category("Settings"), 
		Description("Signature Type.")]
		Signature,

		/// <summary>
		/// Unknown
		/// </summary>
		[Category("Settings"), 
		Description("Unknown Type.")]
		Unknown
	}
}
