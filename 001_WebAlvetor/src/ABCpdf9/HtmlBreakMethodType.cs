using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The HTML break logic to use
	/// </summary>
	[DescriptionAttribute("The page break logic for HTML.")]
	[CategoryAttribute("Settings")]
	[FlagsAttribute()]
	public enum HtmlBreakMethodType
	{
		/// <summary>
		/// Uses the cumulative cohesion of all objects occupying each horizontal line.
		/// </summary>
		[DescriptionAttribute("Uses the cumulative cohesion of all objects occupying each horizontal line.")]
		[CategoryAttribute("Settings")]
		CumulativeCohesion = 0,
		/// <summary>
		/// Uses the maximum cohesion among objects occupying each horizontal line.
		/// </summary>
		[DescriptionAttribute("Uses the maximum cohesion among objects occupying each horizontal line.")]
		[CategoryAttribute("Settings")]
		MaximumCohesion = 1,
		/// <summary>
		/// Optimizes the break position globally around a candidate position.
		/// </summary>
		[DescriptionAttribute("Optimizes the break position globally around a candidate position.")]
		[CategoryAttribute("Settings")]
		GlobalOptimum = 0,
		/// <summary>
		/// Optimizes the break position locally around a candidate position.
		/// </summary>
		[DescriptionAttribute("Optimizes the break position locally around a candidate position.")]
		[CategoryAttribute("Settings")]
		LocalOptimum = 8,
		/// <summary>
		/// No optimization.
		/// </summary>
		[DescriptionAttribute("No optimization.")]
		[CategoryAttribute("Settings")]
		NoOptimization = 16
	}
}
