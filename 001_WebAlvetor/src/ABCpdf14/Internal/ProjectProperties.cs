namespace WebAlvetor.ABCpdf14.Internal
{
    internal static class ProjectProperties
    {
	    public const string kProductVersionMajor = "14";
	    public const string kProductVersionMinor = "1";
	    public const string kProductVersionBuild = "0";
	    public const string kProductVersionRevision = "1";
	    /// <summary>
	    /// Nothing derives this value or kABCpdfVersion from the parts above, so each one is edited
	    /// by hand.
	    /// </summary>
	    public const string kProductVersion = "14.1.0.1";

	    public const string kProductCopyright = "© 2026 WebAlvetor";
	    public const string kProductName = "ABCpdf .NET";
	    public const string kProductFileNamePrefix = "ABCpdf";
	    public const string kProductRootNamespace = "ABCpdf";
	    public const int kABCpdfVersion = 14101;
	}
}
