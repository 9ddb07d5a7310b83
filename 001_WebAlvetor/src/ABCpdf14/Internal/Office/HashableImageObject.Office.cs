using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class HashableImageObject<ProxyFactoryT, PathT>
	{
		/// <summary>
		/// Takes the image for the bitmap from the cache by its hash, or draws it and has makeImage embed it;
		/// once an image is attached, later calls only give the placement info.
		/// </summary>
		public string AddBitmap(ImageBitmap bitmap, string imageHash, in BitmapProxy.ConvertResult proxyData, ImageCache.CreateMethod makeImage)
		{
			if (mImage != null)
				return CreateInfo(bitmap);
			mName = bitmap.Name;
			mIsMask = bitmap.IsMask;
			CreateMatrix(bitmap.Transform);
			Hash = imageHash;
			mImage = mCache.Get(imageHash);
			if (mImage == null)
			{
				var factory = new ProxyFactoryT();
				mBitmapProxy = new BitmapProxy(factory.NewImageInput(BitmapProxy.GetImageInputParam(bitmap, in proxyData)));
				var render = factory.DrawImage(mBitmapProxy.Bitmap, new RectD(0, 0, mBitmapProxy.Bitmap.PixelWidth, mBitmapProxy.Bitmap.PixelHeight));
				render.SetStyle(Style);
				render.Matrix = mMatrix.Clone();
				if (mIsMask)
					render.MakeTransparent();
				mImage = makeImage(render, imageHash);
				mCache.Add(imageHash, mImage);
			}
			mAlpha = bitmap.Alpha;
			mBlendMode = Style.Transparency.BlendingMode;
			return CreateInfo();
		}

		/// <summary>
		/// Draws the path at 96 dpi as a mask image, shared through the cache by a hash of the drawn pixels.
		/// Gives null when an image is attached already (the caller needs no new one).
		/// </summary>
		public string AddPath(ProxyOptions options, PathObject path, ImageCache.CreateMethod makeImage)
		{
			if (mImage != null)
				return null;
			var tessellation = path.GenerateTessellation(new PathObject.TessellationSettings(PathObject.GeometryType.Lines, PathObject.TessellationFlags.UseVertexFlags, 0));
			mName = Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
			var factory = new ProxyFactoryT();
			var proxy = new GeometryProxy<ProxyFactoryT, PathT>(tessellation, null);
			factory.SetFillRule(proxy.Geometry, tessellation.EvenOdd ? MediaFillRule.EvenOdd : MediaFillRule.Nonzero);
			mIsMask = true;
			RenderImageClipped<PathT> rasterized = null;
			try
			{
				using (var drawing = factory.DrawGeometry(path.Alpha, path.Fill, Style.Fill, path.Stroke, Style.Stroke, path.StrokeInfo, proxy.Geometry))
				{
					var offset = drawing.Offset;
					var matrix = new MatrixD(1, 0, 0, 1, -offset.X, -offset.Y);
					if (path.StrokeInfo != null && !path.StrokeInfo.LineMatrix.IsIdentity)
						matrix.PostMultiply(path.StrokeInfo.LineMatrix.mTrans, path.StrokeInfo.LineMatrix);
					CreateMatrix(matrix);
					rasterized = drawing.Render(options, 96);
				}
				Hash = MakeHash(rasterized.GetDataForHash(), mMatrix);
				mImage = mCache.Get(Hash);
				if (mImage == null)
				{
					var bitmap = rasterized.ToDrawing();
					bitmap.SetStyle(Style);
					bitmap.Matrix = mMatrix.Clone();
					bitmap.MakeTransparent();
					mImage = makeImage(bitmap, Hash);
					mCache.Add(Hash, mImage);
				}
			}
			finally
			{
				if (rasterized != null)
					rasterized.Dispose();
			}
			mBlendMode = Style.Transparency.BlendingMode;
			return CreateInfo();
		}
	}
}
