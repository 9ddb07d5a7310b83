/*
 * Mutable settings for a save operation: the measuring resolution on each axis, image display
 * smoothing, JPEG quality and a JPEG re-encode flag. The constructor sets JpegQuality to
 * InitialJpegQuality, which is -1.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class MSaveTemplateData
	{
		#region MSaveTemplateData()

		public MSaveTemplateData()
		{
			JpegQuality = InitialJpegQuality;
		}

		#endregion

		#region Member Instances

		public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
		public const int	InitialJpegQuality = -1;

		public double MeasureDpiX;
		public double MeasureDpiY;

		public RasterSmoothing ImageDisplaySmoothing;
		public int JpegQuality;

		public bool ReencodeJpeg;

		#endregion

		#region Methods

		/// <summary>
		/// Uses the same resolution for both axes.
		/// </summary>
		public void SetMeasureResolution(double dpi)
		{
			SetMeasureResolution(dpi, dpi);
		}

		public void SetMeasureResolution(double dpiX, double dpiY)
		{
			MeasureDpiX = dpiX;
			MeasureDpiY = dpiY;
		}

		#endregion
	}
}
