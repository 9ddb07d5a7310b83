using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The alignment of clipped content.
	/// </summary>
	[DescriptionAttribute("Content alignment.")]
	[CategoryAttribute("Settings")]
	[FlagsAttribute()]
	public enum ContentAlign
	{
		/// <summary>
		/// Center.
		/// </summary>
		[DescriptionAttribute("Center.")]
		[CategoryAttribute("Settings")]
		Center = 0,
		/// <summary>
		/// Left.
		/// </summary>
		[DescriptionAttribute("Left.")]
		[CategoryAttribute("Settings")]
		Left = 1,
		/// <summary>
		/// Right.
		/// </summary>
		[DescriptionAttribute("Right.")]
		[CategoryAttribute("Settings")]
		Right = 2,
		/// <summary>
		/// Top.
		/// </summary>
		[DescriptionAttribute("Top.")]
		[CategoryAttribute("Settings")]
		Top = 4,
		/// <summary>
		/// Bottom.
		/// </summary>
		[DescriptionAttribute("Bottom.")]
		[CategoryAttribute("Settings")]
		Bottom = 8
	}
}
