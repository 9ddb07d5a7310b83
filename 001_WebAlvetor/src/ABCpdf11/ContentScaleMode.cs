namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// Content scale mode.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Content scale mode.")]
	public enum ContentScaleMode
	{
		/// <summary>
		/// Make the content the biggest and completely within the area while keeping the aspect ratio.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make the content the biggest and completely within the area while keeping the aspect ratio.")]
		ShowAll = 0,
		/// <summary>
		/// Make the content the smallest and covering the entire area while keeping the aspect ratio.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]
		NoBorder = 1,
		/// <summary>
		/// Scale the content possibly with distortion to fit the entire area.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Scale the content possibly with distortion to fit the entire area.")]
		ExactFit = 2,
		/// <summary>
		/// No scaling.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No scaling.")]
		NoScale = 3,
	} // ContentScaleMode
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
