using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// Content alignment.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Content alignment.")]
	[Flags]
	public enum ContentAlign
	{
		/// <summary>
		/// Center.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Center.")]
		Center = 0,
		/// <summary>
		/// Left.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Left.")]
		Left = 1,
		/// <summary>
		/// Right.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Right.")]
		Right = 2,
		/// <summary>
		/// Top.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Top.")]
		Top = 4,
		/// <summary>
		/// Bottom.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Bottom.")]
		Bottom = 8,
	} // ContentAlign
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
