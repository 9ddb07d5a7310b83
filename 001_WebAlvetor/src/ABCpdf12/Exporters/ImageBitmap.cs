/*
 * Describes one image from native code as a Bitmap, with its colour space, alpha, mask flags, and
 * stencil brush and blend settings. The two constructors only store values. Filters, palette, raw
 * bytes and pixels are fetched on demand by running a numbered native function under the
 * callback's SyncRoot and decoding the reply from its memory pool. RawData, Pixels and the base
 * palette are cached. CheckColorSpaceType drops all three whenever the colour space reports a
 * different type than the one recorded at the last check, so the next read fetches again.
 */
using System;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class ImageBitmap : Bitmap
	{
		private ColorSpace mColorSpace;
		private Boolean mHasEmbeddedAlpha;
		private double mAlpha;
		private Int32 mSoftMaskID;
		private Boolean mIsMask;
		private BrushInfo mStencilFillBrush;
		private BlendInfo mStencilBlendInfo;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ManagedCallback mCallback;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Byte[] mRawData;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private BitmapPixels mPixels;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf12.Objects.ColorSpaceType mColorSpaceType;

		internal ImageBitmap(XTransform transform, Int32 width, Int32 height, String name, Boolean hasEmbeddedTransparency, Boolean mask, double alpha, ColorSpace colorspace, Int32 ID, SerializableString soup, ManagedCallback callback)
		{
			this.Transform = transform;
			this.Width = width;
			this.Height = height;
			this.Name = name;
			setHasEmbeddedAlpha(hasEmbeddedTransparency);
			setIsMask(mask);
			setAlpha(alpha);
			setColorSpace(colorspace);
			setSoftMaskID(ID);
			this.mSerializedString = soup;
			mCallback = callback;
		}

		/// <summary>
		/// Used for stencil-style images: the mask argument is stored as HasEmbeddedAlpha and
		/// isStencilMask as IsMask, and the brush set here is what makes StencilFill true.
		/// </summary>
		internal ImageBitmap(XTransform transform, Int32 width, Int32 height, String name, Boolean mask, Boolean isStencilMask, BlendInfo blendInfo, BrushInfo brush, double alpha, ColorSpace colorspace, Int32 ID, SerializableString soup, ManagedCallback callback)
		{
			this.Transform = transform;
			this.Width = width;
			this.Height = height;
			this.Name = name;
			setHasEmbeddedAlpha(mask);
			setIsMask(isStencilMask);
			setStencilBlendInfo(blendInfo);
			setStencilFillBrush(brush);
			setAlpha(alpha);
			setColorSpace(colorspace);
			setSoftMaskID(ID);
			this.mSerializedString = soup;
			mCallback = callback;
		}

		public ColorSpace ColorSpace
		{
			get
			{
				return mColorSpace;
			}
		}

		private void setColorSpace(ColorSpace value)
		{
			mColorSpace = value;
		}

		/// <summary>
		/// Not cached: every read runs a native call.
		/// </summary>
		public String[] Filters
		{
			get
			{
				String[] filters = null;
				lock (mCallback.SyncRoot)
				{
					mCallback.ExecuteNativeFunc(1);
					filters = MessageReader.ReadStringAnsiArray(mCallback.MemoryPoolPtr);
				}
				return filters;
			}
		}

		/// <summary>
		/// Returns null when no reply is found.
		/// </summary>
		internal override PaletteRGBA GetPaletteRGBA()
		{
			PaletteRGBA paletteRGBA = null;
			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(2);
				MessageReader messageReader = MessageReader.ReadMessageReader(mCallback.MemoryPoolPtr);
				if (messageReader != null)
				{
					paletteRGBA = messageReader.ReadPalette();
				}
			}
			return paletteRGBA;
		}

		public override XColor[] Palette
		{
			get
			{
				// Run first so that a changed colour space clears the cached palette fields before
				// the base getter reads them.
				CheckColorSpaceType();
				return base.Palette;
			}
		}

		public Byte[] RawData
		{
			get
			{
				CheckColorSpaceType();
				// Fetched once and reused until CheckColorSpaceType clears it.
				if (mRawData == null)
				{
					lock (mCallback.SyncRoot)
					{
						mCallback.ExecuteNativeFunc(3);
						mRawData = MessageReader.ReadByteArray(mCallback.MemoryPoolPtr);
					}
				}
				return mRawData;
			}
		}

		/// <summary>
		/// Resets only the palette cache, so the next Palette read fetches again; cached raw data
		/// and pixels are kept.
		/// </summary>
		public void DisableScanMasking()
		{
			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(5);
				base.mPaletteGotten = false;
				base.mPalette = null;
			}
		}

		/// <summary>
		/// Delegates to ColorSpace, which must be non-null.
		/// </summary>
		public override WebAlvetor.ABCpdf12.Objects.ColorSpaceType ColorSpaceType
		{
			get
			{
				return ColorSpace.ColorSpaceType;
			}
		}

		public override BitmapPixels Pixels
		{
			get
			{
				CheckColorSpaceType();
				if (mPixels == null)
				{
					lock (mCallback.SyncRoot)
					{
						mCallback.ExecuteNativeFunc(4);
						mPixels = MessageReader.ReadMessageReader(mCallback.MemoryPoolPtr).ReadScanInfo();
					}
				}
				return mPixels;
			}
		}

		private void CheckColorSpaceType()
		{
			// mColorSpaceType starts at the enum's zero value. The first call either records the
			// real type or finds it equal, and either way the caches are still empty, so nothing
			// is lost.
			WebAlvetor.ABCpdf12.Objects.ColorSpaceType bst = ColorSpaceType;
			if (mColorSpaceType != bst)
			{
				mRawData = null;
				mPixels = null;
				mColorSpaceType = bst;
				mPaletteGotten = false;
				mPalette = null;
			}
		}

		public Boolean HasEmbeddedAlpha
		{
			get
			{
				return mHasEmbeddedAlpha;
			}
		}

		private void setHasEmbeddedAlpha(Boolean value)
		{
			mHasEmbeddedAlpha = value;
		}

		public double Alpha
		{
			get
			{
				return mAlpha;
			}
		}

		private void setAlpha(double value)
		{
			mAlpha = value;
		}

		public Int32 SoftMaskID
		{
			get
			{
				return mSoftMaskID;
			}
		}

		private void setSoftMaskID(Int32 value)
		{
			mSoftMaskID = value;
		}

		public Boolean IsMask
		{
			get
			{
				return mIsMask;
			}
		}

		private void setIsMask(Boolean value)
		{
			mIsMask = value;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal BrushInfo StencilFillBrush
		{
			get
			{
				return mStencilFillBrush;
			}
		}

		private void setStencilFillBrush(BrushInfo value)
		{
			mStencilFillBrush = value;
		}

		/// <summary>
		/// True only for instances built by the second constructor with a non-null brush; the first
		/// constructor never sets one.
		/// </summary>
		public Boolean StencilFill
		{
			get
			{
				return StencilFillBrush != null;
			}
		}

		/// <summary>
		/// Null when there is no stencil brush, otherwise the brush's Pattern.
		/// </summary>
		public PatternBitmap StencilFillPattern
		{
			get
			{
				if (StencilFillBrush == null)
				{
					return null;
				}
				return StencilFillBrush.Pattern;
			}
		}

		public BlendInfo StencilBlendInfo
		{
			get
			{
				return mStencilBlendInfo;
			}
		}

		private void setStencilBlendInfo(BlendInfo value)
		{
			mStencilBlendInfo = value;
		}
	}
}
