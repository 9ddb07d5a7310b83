/*
 * Pairs a PDF stream object with its bounding rectangle; both are fixed at construction.
 */
using System;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.FlashEngine
{
	internal sealed class FormXObject
	{
		private StreamObject _object;
		public StreamObject Object { get { return _object; } }
		private RefRectD _bounds;
		public RefRectD Bounds { get { return _bounds; } }
		public FormXObject(StreamObject obj, RefRectD bounds)
		{
			_object = obj;
			_bounds = bounds;
		}
	}
}
