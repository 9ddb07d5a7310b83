/*
 * Wraps a bitmap or a vector path as a cacheable embedded image, keyed by a hash so that identical
 * content is created once per ImageCache. For bitmaps, CreateHash must run first to build the
 * bitmap proxy and the hash. AddBitmap then looks that hash up and only renders, and calls the
 * supplied CreateMethod, on a miss. A path goes through AddPath alone, which rasterizes first and
 * hashes the rasterized data. Both leave the image in the base class and return the base
 * CreateInfo string, except that AddPath returns null when an image is already attached.
 */
using System;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class HashableImageObject<ProxyFactoryT, PathT> : HashableImageBase 
        where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new() {
        Style<ProxyFactoryT, PathT> mStyle;
        
        public HashableImageObject(Style<ProxyFactoryT, PathT> aStyle, MatrixD aMatrix, uint aId, ImageCache aCache)
            : base(aMatrix, aId, aCache) {
            mStyle = aStyle;
        }

        public Style<ProxyFactoryT, PathT> Style => mStyle;

        /// <summary>
        /// Must run before AddBitmap, which reads both the bitmap proxy and the Hash set here.
        /// </summary>
        public void CreateHash(Exporters.ImageBitmap aBitmap, bool aIs32) {
            var factory = new ProxyFactoryT();
            mBitmapProxy = new ProxyObjects.BitmapProxy(factory.NewImageInput(ProxyObjects.BitmapProxy.GetImageInputParam(aBitmap, aIs32)));
            // The transform is copied with its translation, but CreateHashForImage reads only the
            // four linear terms.
            Hash = CreateHashForImage(aBitmap.Pixels.Buffer, new MatrixD(aBitmap.Transform.mTrans, aBitmap.Transform));
        }

        /// <summary>
        /// Hashes the pixel bytes, then hashes that digest joined by spaces with the four linear
        /// matrix terms. Translation is left out, so the same pixels placed at (0,0) and at
        /// (100,50) get the same key and share one cache entry, while a scale or rotation change
        /// gives a new key.
        /// </summary>
        string CreateHashForImage(byte[] aData, MatrixD aTransform) {
            string dataHash = MakeHash(aData);
            return MakeHash(string.Format("{0} {1} {2} {3} {4}", dataHash,
                TextUtils.MakeString(aTransform.Matrix00), TextUtils.MakeString(aTransform.Matrix01),
                TextUtils.MakeString(aTransform.Matrix10), TextUtils.MakeString(aTransform.Matrix11)));
        }

        public string AddBitmap(Exporters.ImageBitmap aBitmap, ImageCache.CreateMethod aCreateMethod) {
            // An image that is already attached is reused, and only the placement, alpha and blend
            // mode from this bitmap are recomputed.
            if (mImage != null) {
                return CreateInfo(aBitmap);
            }
            mName = aBitmap.Name;
            mIsMask = aBitmap.IsMask;
            CreateMatrix(aBitmap.Transform);
            // Get returns null on a miss, and the Add below runs only after a miss, so the cache's
            // Add never sees a duplicate key here.
            mImage = mCache.Get(Hash);
            if (mImage is null) {
                var factory = new ProxyFactoryT();
                // The render covers the whole bitmap, from (0,0) to its pixel width and height.
                var render = factory.DrawImage(mBitmapProxy.Bitmap, new RectD(0, 0, mBitmapProxy.Bitmap.PixelWidth, mBitmapProxy.Bitmap.PixelHeight));
                render.SetStyle(mStyle);
                render.Matrix = mMatrix.Clone();
                if (mIsMask) {
                    render.MakeTransparent();
                }
                mImage = aCreateMethod(render, Hash);
                mCache.Add(Hash, mImage);
            }
            mAlpha = aBitmap.Alpha;
            mBlendMode = mStyle.Transparency.BlendingMode;
            return CreateInfo();
        }
        public string CreateInfo(Exporters.ImageBitmap aBitmap) {
            CreateMatrix(aBitmap.Transform);
            mAlpha = aBitmap.Alpha;
            mBlendMode = mStyle.Transparency.BlendingMode;
            return CreateInfo();
        }

        public string AddPath(ProxyObjects.ProxyOptions aOptions, Exporters.PathObject aPath, ImageCache.CreateMethod aCreateMethod) {
            // Unlike AddBitmap, a repeat call returns null instead of info, so the caller can drop
            // the path.
            if (mImage is object) {
                return null; // let caller know they don't need this image
            }
            // The path is tessellated into lines with vertex flags, and the tessellation's
            // even-odd flag chooses the fill rule set on the geometry.
            var settings = new Exporters.PathObject.TessellationSettings(Exporters.PathObject.GeometryType.Lines, Exporters.PathObject.TessellationFlags.UseVertexFlags, 0);
            var tess = aPath.GenerateTessellation(settings);
            mName = $"{mId}";
            var factory = new ProxyFactoryT();
            var proxy = new ProxyObjects.GeometryProxy<ProxyFactoryT, PathT>(tess, null);
            var fillRule = proxy.Geometry;
            factory.SetFillRule(fillRule, tess.EvenOdd ? MediaFillRule.EvenOdd : MediaFillRule.Nonzero);
            // Paths are always treated as masks, so the MakeTransparent step below always runs.
            mIsMask = true;

            RenderImageClipped<PathT>? rasterized = null;
            try {
                {
                    // The inner block ends the using-scope of drawing before the rasterized result
                    // is hashed and converted.
                    using var drawing = factory.DrawGeometry(aPath.Alpha, aPath.Fill, mStyle.Fill, aPath.Stroke, mStyle.Stroke, aPath.StrokeInfo, proxy.Geometry);
                    var offset = drawing.Offset;
                    // Shifts by the negative drawing offset so the geometry's origin lines up with
                    // the raster, and a non-identity stroke line matrix is applied after that
                    // shift.
                    var translatedMatrix = new MatrixD(1, 0, 0, 1, -offset.X, -offset.Y);
                    if (aPath.StrokeInfo is object && !aPath.StrokeInfo.LineMatrix.IsIdentity) {
                        translatedMatrix.PostMultiply(aPath.StrokeInfo.LineMatrix.mTrans, aPath.StrokeInfo.LineMatrix);
                    }
                    CreateMatrix(translatedMatrix);
                    rasterized = drawing.Render(aOptions, 96);
                }
                // Unlike the bitmap case, the hash comes from the rasterized bytes and is set only
                // here, once the path has been rendered.
                var data = rasterized.GetDataForHash();
                Hash = CreateHashForImage(data, mMatrix);
                mImage = mCache.Get(Hash);
                if (mImage is null) {
                    var bitmap = rasterized.ToDrawing();
                    bitmap.SetStyle(mStyle);
                    bitmap.Matrix = mMatrix.Clone();
                    if (mIsMask) {
                        bitmap.MakeTransparent();
                    }
                    mImage = aCreateMethod(bitmap, Hash);
                    mCache.Add(Hash, mImage);
                }
            }
            finally {
                // Runs on success and on failure, so the rasterized data is released even when
                // image creation throws.
                rasterized?.Dispose();
            }
            // Only the blend mode is refreshed here; alpha is not taken from the path.
            mBlendMode = mStyle.Transparency.BlendingMode;
            return CreateInfo();
        }
    }
}
