using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// An image that an exporter renders once and embeds in its output, with its size in points.
	/// </summary>
	internal interface IEmbeddedImage : IDisposable
	{
		double Width { get; }
		double Height { get; }
		void SetView(double a, double b, double c, double d);
		void Embed(in RenderImage.EncodeParam param);
	}
}
