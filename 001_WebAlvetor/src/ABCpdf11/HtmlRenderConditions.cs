using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The HTML rendering conditions.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The HTML rendering conditions.")]
	[Flags]
	public enum HtmlRenderConditions
	{
		/// <summary>
		/// Never performs the action.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Never performs the action.")]
		Never = 0,
		/// <summary>
		/// Always performs the action.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Always performs the action.")]
		Always = -1,
		/// <summary>
		/// Performs the action when the default conditions are met.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Performs the action when the default conditions are met.")]
		Default = unchecked((int)0x80000000),
		/// <summary>
		/// Performs the action when some filter is disabled.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Performs the action when some filter is disabled.")]
		OnFiltersDisabled = 1,
		/// <summary>
		/// Performs the action when only partial content is available.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Performs the action when only partial content is available.")]
		OnPartialContent = 2,
		/// <summary>
		/// Performs the action when vector-output coercion has failed.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Performs the action when vector-output coercion has failed.")]
		OnVectorCoercionFailed = 4,
	} // HtmlRenderConditions
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
