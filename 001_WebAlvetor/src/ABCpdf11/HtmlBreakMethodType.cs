using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The page break logic for HTML.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The page break logic for HTML.")]
	[Flags]
	public enum HtmlBreakMethodType
	{
		/// <summary>
		/// Uses the cumulative cohesion of all objects occupying each horizontal line.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the cumulative cohesion of all objects occupying each horizontal line.")]
		CumulativeCohesion = 0,
		/// <summary>
		/// Uses the maximum cohesion among objects occupying each horizontal line.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the maximum cohesion among objects occupying each horizontal line.")]
		MaximumCohesion = 1,
		/// <summary>
		/// Optimizes the break position globally around a candidate position.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Optimizes the break position globally around a candidate position.")]
		GlobalOptimum = 0,
		/// <summary>
		/// Optimizes the break position locally around a candidate position.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Optimizes the break position locally around a candidate position.")]
		LocalOptimum = 8,
		/// <summary>
		/// No optimization.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No optimization.")]
		NoOptimization = 16,
	} // HtmlBreakMethodType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
