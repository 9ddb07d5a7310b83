/*
 * Worker contract: get a version from base options, or add an image from a URL at a page size in
 * millimetres.
 */
using System;
using WebAlvetor.TaskGarden;

namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	internal interface IGeckoWorker
	{
		Version GetXULVersion(GeckoWorker.BaseOptions options);
		void AddImageUrl(string url, double pageWidthMm, double pageHeightMm, GeckoWorker.AddImageUrlOptions options, IProgressStreamEx stream);
	}
}
