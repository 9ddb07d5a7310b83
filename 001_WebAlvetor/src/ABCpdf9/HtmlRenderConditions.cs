using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The conditions necessary to perform an action in HTML rendering.
	/// </summary>
	[DescriptionAttribute("The HTML rendering conditions.")]
	[CategoryAttribute("Settings")]
	[Flags]
	public enum HtmlRenderConditions
	{
		/// <summary>
		/// Never performs the action.
		/// </summary>
		[DescriptionAttribute("Never performs the action.")]
		[CategoryAttribute("Settings")]
		Never = 0,
		/// <summary>
		/// Always performs the action.
		/// </summary>
		[DescriptionAttribute("Always performs the action.")]
		[CategoryAttribute("Settings")]
		Always = -1,
		/// <summary>
		/// Performs the action when the default conditions are met.
		/// </summary>
		[DescriptionAttribute("Performs the action when the default conditions are met.")]
		[CategoryAttribute("Settings")]
		Default = -2147483648,
		/// <summary>
		/// Performs the action when some filter is disabled.
		/// </summary>
		[DescriptionAttribute("Performs the action when some filter is disabled.")]
		[CategoryAttribute("Settings")]
		OnFiltersDisabled = 1,
		/// <summary>
		/// Performs the action when only partial content is available.
		/// </summary>
		[DescriptionAttribute("Performs the action when only partial content is available.")]
		[CategoryAttribute("Settings")]
		OnPartialContent = 2,
		/// <summary>
		/// Performs the action when vector-output coercion has failed.
		/// </summary>
		[DescriptionAttribute("Performs the action when vector-output coercion has failed.")]
		[CategoryAttribute("Settings")]
		OnVectorCoercionFailed = 4
	}
}
