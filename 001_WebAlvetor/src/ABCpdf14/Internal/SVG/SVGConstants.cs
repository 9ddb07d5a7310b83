namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// Names from the SVG vocabulary that the gradient and stop readers look for.
	/// </summary>
	internal static class SVGConstants
	{
		public const string XLINK_NAMESPACE = "http://www.w3.org/1999/xlink";
		public const string ID_SIGN = "#";
		public const string PERCENT = "%";
		public const string ATTR_COLOR = "color";
		public const string SVG_STOP = "stop";
		public const string SVG_STOP_COLOR = "stop-color";
		public const string S_STOP_OPACITY = "stop-opacity";
		public const string S_OFFSET = "offset";
		public const string S_GRADIENTUNITS = "gradientUnits";
		public const string S_GRADIENT_TRANSFORM = "gradientTransform";
		public const string UserSpaceOnUse = "userSpaceOnUse";
		public const string ObjectBoundingBox = "objectBoundingBox";
	}

	/// <summary>
	/// SVG element names and keyword values.
	/// </summary>
	internal static class KW
	{
		public const string g = "g";
		public const string image = "image";
		public const string line = "line";
		public const string evenodd = "evenodd";
	}
}
