using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// FieldType Enumeration.
	/// </summary>
	[DescriptionAttribute("FieldType Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum FieldType
	{
		/// <summary>
		/// Pushbutton Type.
		/// </summary>
		[DescriptionAttribute("Pushbutton Type.")]
		[CategoryAttribute("Settings")]
		Pushbutton = 0,
		/// <summary>
		/// Checkbox Type.
		/// </summary>
		[DescriptionAttribute("Checkbox Type.")]
		[CategoryAttribute("Settings")]
		Checkbox = 1,
		/// <summary>
		/// Radio Type.
		/// </summary>
		[DescriptionAttribute("Radio Type.")]
		[CategoryAttribute("Settings")]
		Radio = 2,
		/// <summary>
		/// Text Type.
		/// </summary>
		[DescriptionAttribute("Text Type.")]
		[CategoryAttribute("Settings")]
		Text = 3,
		/// <summary>
		/// List Type.
		/// </summary>
		[DescriptionAttribute("List Type.")]
		[CategoryAttribute("Settings")]
		List = 4,
		/// <summary>
		/// Combo Type.
		/// </summary>
		[DescriptionAttribute("Combo Type.")]
		[CategoryAttribute("Settings")]
		Combo = 5,
		/// <summary>
		/// Signature Type.
		/// </summary>
		[DescriptionAttribute("Signature Type.")]
		[CategoryAttribute("Settings")]
		Signature = 6,
		/// <summary>
		/// Unknown Type.
		/// </summary>
		[DescriptionAttribute("Unknown Type.")]
		[CategoryAttribute("Settings")]
		Unknown = 7
	}
}
