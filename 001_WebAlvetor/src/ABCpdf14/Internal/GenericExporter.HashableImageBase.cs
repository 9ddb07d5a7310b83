/*
 * Holds how an exported image is placed: its transform, alpha, blend mode and bounds. It converts
 * that data to and from a "|"-separated info string and builds content hashes from pixel bytes and
 * the transform. CreateMatrix combines an image transform with the page transform, and CreateInfo
 * writes the six matrix terms, alpha and blend mode. DecodeInfo reads these back and recomputes
 * the bounds from mImage's size, so mImage must be set first. HashableImageObject takes the alpha
 * and blend mode from a bitmap and its Style before writing the info.
 */
using System;
using System.Globalization;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal abstract class HashableImageBase : HashableObject, IDisposable
	{
		public readonly uint Id;

		#region Private Properties
		/// <summary>
		/// Starts fully opaque until CreateInfo(bitmap) or DecodeInfo sets it.
		/// </summary>
		protected double mAlpha = 1.0;
		protected bool mIsMask;
		protected string mName;
		protected BlendMode mBlendMode;
		protected IEmbeddedImage mImage;
		protected MatrixD mPageTransform;
		protected MatrixD mMatrix;
		protected RectD mRect;
		protected ImageCache mCache;
		protected BitmapProxy mBitmapProxy;
		#endregion

		public double RectX
		{
			get { return mRect.X; }
		}

		public double RectY
		{
			get { return mRect.Y; }
		}

		public double RectWidth 
		{
			get { return mRect.Width; }
		}

		public double RectHeight
		{
			get { return mRect.Height; }
		}

		public MatrixD Matrix
		{
			get
			{
				return mMatrix;
			}
		}

		public IEmbeddedImage Image
		{
			get { return mImage; }
		}

		public string Name
		{
			get { return mName; }
		}

		public double Alpha
		{
			get { return mAlpha; }
		}

		public bool IsMask
		{
			get { return mIsMask; }
		}

		protected HashableImageBase(MatrixD pageTransform, uint id, ImageCache cache)
		{
			mPageTransform = pageTransform;
			Id = id;
			mCache = cache;
		}

		/// <summary>
		/// The page transform is post-multiplied only when it is not the identity.
		/// </summary>
		protected void CreateMatrix(MatrixD matrix)
		{
			mMatrix = matrix.Clone();
			if (!mPageTransform.IsIdentity)
			{
				mMatrix.PostMultiply(mPageTransform);
			}
		}
		protected void CreateMatrix(XTransform matrix)
		{
			mMatrix = new MatrixD(matrix.mTrans, matrix);
			if (!mPageTransform.IsIdentity)
			{
				mMatrix.PostMultiply(mPageTransform);
			}
		}

		/// <summary>
		/// The invariant culture keeps "." as the decimal separator, so DecodeInfo can parse the
		/// text the same way on any machine; an alpha of 0.5 is written as "0.5".
		/// </summary>
		public string CreateInfo()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}",
				mMatrix.Matrix00,
				mMatrix.Matrix01,
				mMatrix.Matrix10,
				mMatrix.Matrix11,
				mMatrix.Matrix20,
				mMatrix.Matrix21,
				mAlpha,
				mBlendMode.ToString()
				)
				;
		}

		public void Dispose()
		{
			if (mBitmapProxy != null)
			{
				mBitmapProxy.Dispose();
			}
		}

		public void DecodeInfo(string inInfo)
		{
			// With a limit of 9, any extra "|" leaves a ninth piece, so only exactly eight fields
			// pass the check.
			string[] infoFields = inInfo.Split(new char[] { '|' }, 9);
			if (infoFields.Length != 8)
			{
				throw new ArgumentException("Image info must contain 8 fields");
			}
			mMatrix = new MatrixD(
				TextUtils.ParseDouble(infoFields[0]),
				TextUtils.ParseDouble(infoFields[1]),
				TextUtils.ParseDouble(infoFields[2]),
				TextUtils.ParseDouble(infoFields[3]),
				TextUtils.ParseDouble(infoFields[4]),
				TextUtils.ParseDouble(infoFields[5])
				);
			// The bounds come from mapping the image rectangle 0,0,Width,Height through the
			// decoded matrix.
			mMatrix.GetRectBounds(0, 0, mImage.Width, mImage.Height, out mRect.X, out mRect.Y, out mRect.Width, out mRect.Height);
			mAlpha = TextUtils.ParseDouble(infoFields[6]);
			mBlendMode = (BlendMode)Enum.Parse(typeof(BlendMode), infoFields[7]);
		}

		/// <summary>
		/// Converts the bitmap to a supported color space if needed and returns the result through
		/// res. The hash is built from the bitmap's pixel buffer and transform.
		/// </summary>
		public static string MakeBitmapHash(ImageBitmap bitmap, 
			ProxyObjects.ColorSpaces supportedCSs,
			out BitmapProxy.ConvertResult res
			)
		{
			res = BitmapProxy.ConvertIfNeeded(supportedCSs, bitmap.ColorSpace, bitmap);
			return MakeHash(bitmap.Pixels.Buffer, new MatrixD(bitmap.Transform.mTrans, bitmap.Transform));
		}

		/// <summary>
		/// Hashes the bytes, then hashes that digest joined with the four linear matrix terms. The
		/// translation terms are left out, so the same pixels drawn with the same scale and
		/// rotation at different positions give one hash.
		/// </summary>
		protected static string MakeHash(byte[] buff, MatrixD matrix)
		{
			string tmp = MakeHash(buff);
			return MakeHash(string.Format(
				"{0}|{1}|{2}|{3}|{4}",
				tmp,
				TextUtils.MakeString(matrix.Matrix00),
				TextUtils.MakeString(matrix.Matrix01),
				TextUtils.MakeString(matrix.Matrix10),
				TextUtils.MakeString(matrix.Matrix11)
				)
				);
		}
	}

	internal sealed partial class HashableImageObject<ProxyFactoryT, PathT> : HashableImageBase where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		#region Private Instance Properties
		
		private Style<ProxyFactoryT, PathT> mStyle;

		#endregion

		public Style<ProxyFactoryT, PathT> Style
		{
			get
			{
				return mStyle;
			}
		}

		public HashableImageObject(Style<ProxyFactoryT, PathT> style, MatrixD pageTransform, uint id, ImageCache cache) : base(pageTransform, id, cache)
		{
			mStyle = style;
		}

		/// <summary>
		/// Fills the matrix, alpha and blend mode from the bitmap and the style before writing the
		/// info string.
		/// </summary>
		public string CreateInfo(ImageBitmap bitmap)
		{
			CreateMatrix(bitmap.Transform);
			mAlpha = bitmap.Alpha;
			mBlendMode = mStyle.Transparency.BlendingMode;
			return CreateInfo();
		}
	}
}
