/*
 * Wraps an image held by the native engine as a Bitmap. Size, color space, alpha and mask settings
 * are fixed at construction. Filters, palette, raw bytes, scan pixels and the has-alpha flag are
 * fetched on demand through the ManagedCallback: each fetch runs a numbered native function under
 * cb.SyncRoot and reads the reply from cb.MemoryPoolPtr. Raw data, pixels and alpha are cached,
 * and CheckColorSpace drops those caches and the palette cache whenever the color space type
 * differs from the one they were read under.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class ImageBitmap: Bitmap
	{
		//Constructors
		internal ImageBitmap(XTransform transform, int width, int height, string name,
			bool hasEmbeddedAlpha, bool isMask, double alpha, ColorSpace colorSpace, int softmaskId,
			SerializableString serializedString, ManagedCallback callback)
		{
			// Leaves StencilFillBrush and StencilBlendInfo null, so StencilFill is false for
			// images made here.
			Transform = transform;
			Width = width;
			Height = height;
			Name = name;
			HasEmbeddedAlpha = hasEmbeddedAlpha;
			IsMask = isMask;
			Alpha = alpha;
			ColorSpace = colorSpace;
			SoftMaskID = softmaskId;
			mSerializedString = serializedString;
			cb = callback;
		}

		internal ImageBitmap(XTransform transform, int width, int height, string name,
			bool hasEmbeddedAlpha, bool isMask, BlendInfo stencilBlendInfo, BrushInfo stencilFill, double alpha, ColorSpace colorSpace, int softmaskId,
			SerializableString serializedString, ManagedCallback callback)
		{
			// A non-null stencilFill makes StencilFill true and exposes its pattern through
			// StencilFillPattern.
			Transform = transform;
			Width = width;
			Height = height;
			Name = name;
			HasEmbeddedAlpha = hasEmbeddedAlpha;
			IsMask = isMask;
			StencilBlendInfo = stencilBlendInfo;
			StencilFillBrush = stencilFill;
			Alpha = alpha;
			ColorSpace = colorSpace;
			SoftMaskID = softmaskId;
			mSerializedString = serializedString;
			cb = callback;
		}


		//Public properties
		public string[] Filters
		{
			get
			{
				string[] rtn;
				// The native call leaves its result in the shared memory pool, so the lock keeps
				// the call and the read together and another caller on the same callback can't
				// overwrite the pool in between.
				lock (cb.SyncRoot)
				{
					cb.ExecuteNativeFunc((int)ImageBitmapFuncs.GetFilters);
					rtn = MessageReader.ReadStringAnsiArray(cb.MemoryPoolPtr);
				}
				return rtn;
			}
		}
		internal override PaletteRGBA GetPaletteRGBA()
		{
			PaletteRGBA rtn = null;
			lock (cb.SyncRoot)
			{
				cb.ExecuteNativeFunc((int)ImageBitmapFuncs.GetPalette);
				MessageReader? mr = MessageReader.ReadMessageReader(cb.MemoryPoolPtr);
				// A null reader means no palette came back, and the method then returns null
				// instead of throwing.
				if (mr.HasValue)
				{
					rtn = mr.Value.ReadPalette();
				}
			}
			return rtn;
		}
		public override XColor[] Palette
		{
			get
			{
				// Runs first so a color space change resets the inherited palette fields before
				// the base getter is used.
				CheckColorSpace();

				return base.Palette;
			}
		}
		public byte[] RawData
		{
			get
			{
				CheckColorSpace();

				// Fetched once and kept until CheckColorSpace clears it.
				if (mRawData == null)
				{
					lock (cb.SyncRoot)
					{
						cb.ExecuteNativeFunc((int)ImageBitmapFuncs.GetRawData);
						mRawData = MessageReader.ReadByteArray(cb.MemoryPoolPtr);
					}
				}
				return mRawData;
			}
		}
		public void DisableScanMasking()
		{
			lock (cb.SyncRoot)
			{
				cb.ExecuteNativeFunc((int)ImageBitmapFuncs.DisableScanMasking);
				mPaletteGotten = false;
				mPalette = null;
			}
		}

		/// <summary>
		/// Read from the ColorSpace object on every call, which is why the caches are checked
		/// against mColorSpaceType.
		/// </summary>
		public override ColorSpaceType ColorSpaceType => ColorSpace.ColorSpaceType;

		public override BitmapPixels Pixels
		{
			get
			{
				CheckColorSpace();

				if (mScanInfo == null)
				{
					lock (cb.SyncRoot)
					{
						cb.ExecuteNativeFunc((int)ImageBitmapFuncs.GetScanInfo);
						MessageReader? mr = MessageReader.ReadMessageReader(cb.MemoryPoolPtr);
						if (mr.HasValue)
						{
							mScanInfo = mr.Value.ReadScanInfo();
						}
						else
						{
							throw new RenderDeserializeException(Message.Get(Msg.ImageDataNullErrorMsg));
						}
					}
				}
				return mScanInfo;
			}
		}
		internal override bool PixelsHasAlpha
		{
			get
			{
				// CheckColorSpace may clear mScanInfo, so it is tested again after the call; with
				// no scan info cached, the answer comes from mAlpha or from a native GetHasAlpha
				// call whose result is then cached.
				if(mScanInfo != null)
				{
					CheckColorSpace();
					if (mScanInfo != null)
					{
						return mScanInfo.HasAlpha;
					}
				}
				if(mAlpha != null)
				{
					return mAlpha.Value;
				}
				lock (cb.SyncRoot)
				{
					cb.ExecuteNativeFunc((int)ImageBitmapFuncs.GetHasAlpha);
					MessageReader? mr = MessageReader.ReadMessageReader(cb.MemoryPoolPtr);
					if (mr.HasValue)
					{
						return (mAlpha = mr.Value.ReadBoolean()).Value;
					}
					else
					{
						throw new RenderDeserializeException(Message.Get(Msg.ImageDataNullErrorMsg));
					}
				}
			}
		}

		//Private methods
		private void CheckColorSpace()
		{
			// mColorSpaceType starts at the enum default, so the first call resets nothing when
			// the type equals that default; the caches are empty then anyway.
			ColorSpaceType newColorSpaceType = ColorSpaceType;
			if (mColorSpaceType != newColorSpaceType)
			{
				mRawData = null;
				mScanInfo = null;
				mAlpha = null;
				mColorSpaceType = newColorSpaceType;

				mPaletteGotten = false;
				mPalette = null;
			}
		}

		//Public/Private properties
		public bool StencilFill => StencilFillBrush != null;
		public PatternBitmap StencilFillPattern => StencilFillBrush == null ? null : StencilFillBrush.Pattern;

		//Public variables
		public readonly ColorSpace ColorSpace;
		public readonly bool HasEmbeddedAlpha;
		public readonly double Alpha;
		public readonly int SoftMaskID;
		public readonly bool IsMask;

		//Internal variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly BrushInfo StencilFillBrush;
		public readonly BlendInfo StencilBlendInfo;

		//Private variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback cb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] mRawData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BitmapPixels mScanInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? mAlpha;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceType mColorSpaceType;
	}
}
