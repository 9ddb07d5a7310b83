namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The document info keys under which the save options are kept (object 0). Incremental is
	/// kept under "Incremented", the key the engine reads.
	/// </summary>
	internal static class XMarkedContent
	{
		public const string Remap = "Remap";
		public const string Linearize = "Linearize";
		public const string Incremental = "Incremented";
		public const string CompressObjects = "CompressObjects";
		public const string CompressObjectsThreshold = "CompressObjectsThreshold";
		public const string IDUpdate = "IDUpdate";
		public const string IDConstant = "IDConstant";
		public const string IDHexadecimal = "IDHexadecimal";
		public const string SaveQuality = "SaveQuality";
	}
}
