namespace WebAlvetor.ABCpdf14.Internal
{

	#pragma warning disable 1591

	/// <summary>
	/// The version of MS Office to use.
	/// </summary>
	internal enum MSOfficeAppType
	{
		/// <summary>
		/// Values are fixed integers passed across the boundary, so existing ones must not be
		/// renumbered.
		/// </summary>
		None = 0,
		Word = 1,
		Excel = 2,
		PowerPoint = 3,
		InfoPath = 4,
		OneNote = 5,
		Publisher = 6,
		Project = 7,
		Visio = 8,
		Outlook = 9,
		/// <summary>
		/// MaxValue is an upper bound, not an application, and leaves gaps above Outlook.
		/// </summary>
		MaxValue = 12
	}
}
