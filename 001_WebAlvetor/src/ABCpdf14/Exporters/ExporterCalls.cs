namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// Numbers of the native functions an ImageBitmap runs through its callback.
	/// </summary>
	internal enum ImageBitmapFuncs
	{
		GetFilters = 1,
		GetPalette = 2,
		GetRawData = 3,
		GetScanInfo = 4,
		DisableScanMasking = 5,
		GetHasAlpha = 6
	}

	/// <summary>
	/// Numbers of the native functions a PageInfo runs through its callback.
	/// </summary>
	internal enum PageInfoFuncs
	{
		Update = 1
	}

	internal enum Msg
	{
		ImageDataNullErrorMsg,
		InvalidIndexMsg,
		InvalidPaletteLengthMsg,
		UpdateSafetyMsg
	}

	/// <summary>
	/// Texts of the exporters' error messages.
	/// </summary>
	internal static class Message
	{
		public static string Get(Msg msg)
		{
			switch (msg)
			{
				case Msg.ImageDataNullErrorMsg: return "The image data is null.";
				case Msg.InvalidIndexMsg: return "The index is out of range.";
				case Msg.InvalidPaletteLengthMsg: return "Invalid number of palette components: ";
				default: return "There is no shared memory to pass the page information in.";
			}
		}
	}
}
