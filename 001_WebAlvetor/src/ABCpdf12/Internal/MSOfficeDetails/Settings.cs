namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails {
	/// <summary>
	/// Settings controlling how Microsoft Office documents are imported.
	/// New instances take their values from the static defaults.
	/// </summary>
	internal sealed class Settings : ISettings {
	    /// <summary>
		/// Prefer launching the application through DCOM.
		/// </summary>
		public static bool PreferDCOMLaunch = false;

	    /// <summary>
		/// Use CommandUris to resolve MSOffice links to other files.
		/// </summary>
		public static bool UseCommandUris = true;

	    /// <summary>
		/// Diagnostic mode enabled
		/// </summary>
		public static bool IsDiagnosticMode = false;

	    /// <summary>
		/// Force ROT launching.
		/// </summary>
		public static bool ForceRotLaunching = false;

		/// <summary>
		/// Each instance copies the static defaults when constructed; later changes to the statics
		/// do not affect existing instances.
		/// </summary>
		private bool	prefDCOMLaunch = PreferDCOMLaunch;
		private bool	usePowerPointHyperlink = UseCommandUris;
		private bool	isDiagnosticMode = IsDiagnosticMode;
		private bool	forceRotLaunching = ForceRotLaunching;

		bool ISettings.PreferDCOMLaunch { get { return prefDCOMLaunch; } set { prefDCOMLaunch = value; } }
		bool ISettings.UseCommandUris { get { return usePowerPointHyperlink; } set { usePowerPointHyperlink = value; } }
		bool ISettings.IsDiagnosticMode { get { return isDiagnosticMode; } set { isDiagnosticMode = value; } }
		bool ISettings.ForceRotLaunching { get { return forceRotLaunching; } set { forceRotLaunching = value; } }
	}
}
