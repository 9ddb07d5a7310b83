namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// COM result codes: a negative HRESULT is a failure.
	/// </summary>
	internal static class HResult
	{
		public static bool Failed(int hr) { return hr < 0; }
	}
}
