/*
 * Base class for hashable image entries. It keeps an image's instance ID, page transform, final
 * draw matrix, page-space rectangle, alpha and blend mode. Subclasses call CreateMatrix to combine
 * a draw transform with the page transform. CreateInfo packs the matrix, alpha and blend mode into
 * a '|'-separated string, and DecodeInfo restores them and rebuilds the rectangle from the image's
 * size.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Writing;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf12.Internal {
	internal abstract class HashableImageBase : HashableObject, IDisposable {

		protected HashableImageBase( MatrixD pageTransform, uint instanceID, ImageCache cache ) { 
			mPageTransform = pageTransform;
			mId = instanceID;
			mCache = cache;
		}

		public double RectX { get { return mRect.X; } }
		public double RectY { get { return mRect.Y; } }
		public double RectWidth { get { return mRect.Width; } }
		public double RectHeight { get { return mRect.Height; } }
		public MatrixD Matrix { get { return mMatrix; } }
		public uint Id { get { return mId; } }
		public IEmbeddedImage Image { get { return mImage; } }
		public string Name { get { return mName; } }
		public double Alpha { get { return mAlpha; } }
		public bool IsMask { get { return mIsMask; } }

		/// <summary>
		/// Only the bitmap proxy is released; the cache and image are left as they are.
		/// </summary>
		public void Dispose() {
			if( mBitmapProxy != null ) mBitmapProxy.Dispose();
		}

		/// <summary>
		/// Starts from drawTransform.Clone() and post-multiplies the page transform unless that
		/// transform is the identity.
		/// </summary>
		protected void CreateMatrix( MatrixD drawTransform ) {
			mMatrix = drawTransform.Clone();
			if( !mPageTransform.IsIdentity ) { 
				mMatrix.PostMultiply( mPageTransform );
			}
		}

		protected void CreateMatrix( XTransform drawTransform ) { 
			mMatrix = new MatrixD( drawTransform.mTrans, drawTransform );
			if( !mPageTransform.IsIdentity ) { 
				mMatrix.PostMultiply( mPageTransform );
			}
		}

		/// <summary>
		/// Writes six matrix entries and alpha with the invariant culture and up to 19 decimals,
		/// then the blend mode name, all joined by '|'. Matrix 2,0,0,3,10,20 with alpha 0.5 gives
		/// '2|0|0|3|10|20|0.5|' followed by the mode name.
		/// </summary>
		public string CreateInfo() { 
			return string.Format( NumberFormatInfo.InvariantInfo, "{0:0.###################}|{1:0.###################}|{2:0.###################}|{3:0.###################}|{4:0.###################}|{5:0.###################}|{6:0.###################}|{7}", mMatrix.Matrix00, mMatrix.Matrix01, mMatrix.Matrix10, mMatrix.Matrix11, mMatrix.Matrix20, mMatrix.Matrix21, mAlpha, mBlendMode.ToString() );
		}

		/// <summary>
		/// The text must have exactly eight fields; splitting stops at nine so that extra
		/// separators are caught. mImage must already be set, because the rectangle is rebuilt from
		/// its width and height. An unknown mode name makes Enum.Parse throw.
		/// </summary>
		public void DecodeInfo( string text ) {
			string[] bits = text.Split( new char[]{ '|' }, 9 );
			if( bits.Length != 8 ) throw new ArgumentException( "HashableImageBase.DecodeInfo:Badly formed Info string:" );
			mMatrix = new MatrixD( TextUtils.ParseDouble( bits[0] ), TextUtils.ParseDouble( bits[1] ), TextUtils.ParseDouble( bits[2] ), TextUtils.ParseDouble( bits[3] ), TextUtils.ParseDouble( bits[4] ), TextUtils.ParseDouble( bits[5] ) );
			mMatrix.GetRectBounds( 0, 0, mImage.Width, mImage.Height, out mRect.X, out mRect.Y, out mRect.Width, out mRect.Height );
			mAlpha = TextUtils.ParseDouble( bits[6] );
			mBlendMode = (BlendMode)Enum.Parse( typeof( BlendMode ), bits[7] );
		}

		protected uint mId;

		protected bool mIsMask;

		protected string mName;

		protected BlendMode mBlendMode;

		/// <summary>
		/// Fully opaque until a subclass or DecodeInfo sets another value.
		/// </summary>
		protected double mAlpha = 1.0;

		protected IEmbeddedImage mImage;

		protected MatrixD mPageTransform;

		protected MatrixD mMatrix;

		protected RectD mRect;

		protected ImageCache mCache;

		protected BitmapProxy mBitmapProxy;
	}
}
