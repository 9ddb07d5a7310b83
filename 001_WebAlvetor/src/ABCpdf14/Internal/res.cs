namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The file extensions (without the dot) and media types under which exporters embed images.
	/// </summary>
	internal static class res
	{
		public const string png = "png";
		public const string jpg = "jpg";
		public const string tif = "tif";
		public const string wdp = "wdp";
		public const string imagepng = "image/png";
		public const string imagejpeg = "image/jpeg";
		public const string imagetiff = "image/tiff";
		public const string imagewmp = "image/vnd.ms-photo";
	}
}
