/*
 * Describes what a rendering pass hands to an exporter: bitmaps, blend settings, brushes, clip
 * paths and colors. Pixel data stays in native memory behind a pointer until BitmapPixels copies
 * it on first use. Color values are fetched through a native callback and read back from that
 * callback's shared memory pool. Bitmap caches its palette and lets subclasses supply the pixels,
 * the transform and a palette source, while BlendInfo, BrushInfo and ClipRegion are fixed once
 * constructed.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Exporters {
	internal abstract class Bitmap:ILayoutContent {

		#region ivars
		private string mName;
		private int mWidth;
		private int mHeight;
		private ColorSpaceType mColorSpaceType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool mPaletteGotten { get; set; }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XColor[] mPalette { get; set; }
		private BitmapPixels mPixels;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SerializableString mSerializedString { get; set; }
		private XTransform mTransform;
		#endregion

		internal Bitmap() { ColorSpaceType=ColorSpaceType.DeviceRGB; }
		public string Name { get { return mName; } protected set { mName=value; } }
		public int Width { get { return mWidth; } protected set { mWidth=value; } }
		public int Height { get { return mHeight; } protected set { mHeight=value; } }
		public virtual ColorSpaceType ColorSpaceType { get { return mColorSpaceType; } protected set { mColorSpaceType=value; } }

		/// <summary>
		/// The palette is built on first read and cached, and a null result is cached too, because
		/// the flag rather than the array records whether the lookup ran.
		/// </summary>
		public virtual XColor[] Palette {
			get {
				if(!mPaletteGotten) {
					PaletteRGBA pal=GetPaletteRGBA();
					mPalette=(pal!=null ? pal.MakeXColors() : null);
					mPaletteGotten=true;
				}
				return mPalette;
			}
		}
		public virtual BitmapPixels Pixels { get { return mPixels; } protected set { mPixels=value; } }
		internal virtual bool PixelsHasAlpha { get { BitmapPixels pixels=Pixels; return pixels!=null && pixels.HasAlpha; } }
		public XTransform Transform { get { return mTransform; } protected set { mTransform=value; } }
		/// <summary>
		/// Stamps the layout ID into the serialized string when one exists. The return value
		/// reports whether there was a string to stamp.
		/// </summary>
		public bool AddToLayout(string layoutID) {
			if(mSerializedString!=null) { mSerializedString.Set(layoutID); }
			return mSerializedString!=null;
		}
		/// <summary>
		/// Subclasses override this to supply a palette, and the base returns null, which leaves
		/// Palette null.
		/// </summary>
		internal virtual PaletteRGBA GetPaletteRGBA() { return null; }
	}
	internal sealed class BitmapPixels {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mBuffSize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.IntPtr mBuffPtr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] mBuffer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] mFlippedBuffer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mStride;
		public bool Flip;
		public readonly bool HasAlpha;
		internal BitmapPixels() { }
		/// <summary>
		/// The pointer and size describe native memory that Buffer reads lazily. The caller must
		/// keep that memory valid until Buffer has been read.
		/// </summary>
		internal BitmapPixels(int stride,bool hasAlpha,int buffSize,System.IntPtr buffPtr) {
			mStride=stride;
			HasAlpha=hasAlpha;
			mBuffSize=buffSize;
			mBuffPtr=buffPtr;
		}
		/// <summary>
		/// Copies the native pixels once and caches them. When rows are already 4-byte aligned, a
		/// single block is read, repeating until full or until a read returns nothing. Otherwise
		/// each row is read into a padded slot: with mStride 10 and 30 bytes, there are 3 rows in a
		/// 36-byte array at offsets 0, 12 and 24, and padding bytes stay zero.
		/// </summary>
		public byte[] Buffer {
			get {
				if(mBuffer==null) {
					using(var stm= SafeUtils.NewReadPtrStream(mBuffPtr,mBuffSize)) {
						int read,total,limit,pos;
						int cookedStride=this.Stride;
						if(cookedStride==mStride) {
							mBuffer=new byte[mBuffSize];
							stm.Position=0;
							read=stm.Read(mBuffer,0,mBuffSize);
							total=read;
							while(total<mBuffSize) {
								if(read<=0) { break; }
								read=stm.Read(mBuffer,total,mBuffSize-total);
								total+=read;
							}
						} else {
							limit=mBuffSize/mStride;
							mBuffer=new byte[cookedStride*limit];
							stm.Position=0;
							pos=0;
							for(int i=0;i<limit;i++) {
								read=stm.Read(mBuffer,pos,mStride);
								for(total=read;total<mStride && read>0;total+=read) {
									read=stm.Read(mBuffer,pos+total,mStride-total);
								}
								// A short or failed read ends the copy early, leaving later rows
								// zeroed.
								if(read<=0) { break; }
								pos+=cookedStride;
							}
						}
					}
				}
				return mBuffer;
			}
		}
		/// <summary>
		/// Reverses the row order of Buffer. With 3 padded rows of 12, the source offsets are 24,
		/// 12 and 0 and the destinations are 0, 12 and 24. Only the unpadded mStride bytes of each
		/// row are copied.
		/// </summary>
		public byte[] FlippedBuffer {
			get {
				if(mFlippedBuffer==null) {
					byte[] buf=this.Buffer;
					mFlippedBuffer=new byte[buf.Length];
					int adv=Stride;
					int dest=0,src=buf.Length-adv,i,limit=buf.Length/adv;
					for(i=0;i<limit;i++) {
						System.Array.Copy(buf,src,mFlippedBuffer,dest,mStride);
						dest+=adv;
						src-=adv;
					}
				}
				return mFlippedBuffer;
			}
		}
		/// <summary>
		/// Rounds the row length up to a multiple of 4: mStride 10 gives mod 1 and returns 12, 12
		/// stays 12, and 13 gives 16.
		/// </summary>
		public int Stride { get { int mod=((mStride+3)%4); return mStride+(3-mod); } }
	}
	public sealed class BlendInfo {
		#region ivars
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mOpacity;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mShape;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mAlpha;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BlendMode mBlendingMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mSoftMaskID;
		#endregion
		#region ctors
		internal BlendInfo(double opacity,double shape,double alpha,BlendMode blendMode,int softMaskId) {
			Opacity=opacity;
			Shape=shape;
			Alpha=alpha;
			BlendingMode=blendMode;
			SoftMaskID=softMaskId;
		}
		#endregion
		public double Opacity { get { return mOpacity; } private set { mOpacity=value; } }
		public double Shape { get { return mShape; } private set { mShape=value; } }
		public double Alpha { get { return mAlpha; } private set { mAlpha=value; } }
		public BlendMode BlendingMode { get { return mBlendingMode; } private set { mBlendingMode=value; } }
		public int SoftMaskID { get { return mSoftMaskID; } private set { mSoftMaskID=value; } }
	}
	internal sealed class BrushInfo {
		#region ivars
		private BrushInfo.BrushType mTypeOfBrush;
		private PatternBitmap mPattern;
		#endregion
		#region constructors
		internal BrushInfo(BrushInfo.BrushType type=BrushType.Solid,PatternBitmap pattern=null){
			TypeOfBrush=type;
			Pattern=pattern;
		}
		#endregion
		public BrushInfo.BrushType TypeOfBrush { get { return mTypeOfBrush; } private set { mTypeOfBrush=value; } }
		public PatternBitmap Pattern { get { return mPattern; } private set { mPattern=value; } }
		public enum BrushType:byte { Solid=0, Pattern }
	}
	internal sealed class ClipRegion {
		#region ivars
		private bool mEvenOdd;
		private ClipRegion.PointType[] mPointTypes;
		private PointF[] mPoints;
		private XRect mBounds;
		#endregion
		#region constructors
		internal ClipRegion(bool evenOdd,ClipRegion.PointType[] types,PointF[] points,XRect bounds) {
			this.EvenOdd=evenOdd;
			PointTypes=types;
			Points=points;
			Bounds=bounds;
		}
		#endregion
		[System.ComponentModel.DefaultValue(true)] public bool EvenOdd { get { return mEvenOdd; } private set { mEvenOdd=value; } }
		public ClipRegion.PointType[] PointTypes { get { return mPointTypes; } private set { mPointTypes=value; } }
		public PointF[] Points { get { return mPoints; } private set { mPoints=value; } }
		public XRect Bounds { get { return mBounds; } private set { mBounds=value; } }
		[System.Flags]
		public enum PointType : byte {
			Start=0x0,
			Line=0x01,
			Bezier=0x03,
			Closed=0x80
		}
	}
	internal sealed class Color {
		#region ivars
		private ColorPurpose mPurpose;
		private ColorSpace mColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback mCallback;
		#endregion
		#region constructors
		internal Color(ManagedCallback callback,ColorSpace colorSpace,ColorPurpose purpose) {
			mCallback=callback;
			ColorSpace=colorSpace;
			Purpose=purpose;
		}
		#endregion
		/// <summary>
		/// The native call writes into the callback's shared memory pool. The lock therefore covers
		/// both the call and the read, so another thread cannot overwrite the pool in between.
		/// </summary>
		public double[] Components {
			get {
				double[] ret;
				lock(mCallback.SyncRoot) {
					mCallback.ExecuteNativeFunc(1);
					ret=MessageReader.ReadDoubleArray(mCallback.MemoryPoolPtr);
				}
				WebAlvetor.ABCpdf14.Objects.ColorSpaceType pdfColorSpace=this.ColorSpace.ColorSpaceType;
				// Only the three device spaces have their component counts checked (RGB 3, CMYK 4,
				// Gray 1). Any other color space passes through with whatever count came back.
				if(pdfColorSpace==ColorSpaceType.DeviceRGB && ret.Length!=3
					|| pdfColorSpace==ColorSpaceType.DeviceCMYK && ret.Length!=4
					|| pdfColorSpace==ColorSpaceType.DeviceGray && ret.Length!=1) {
					throw new System.InvalidOperationException("Color space "+pdfColorSpace.ToString()+" was expected, but components array has size "+ret.Length.ToString());
				}
				return ret;
			}
		}
		public TransparencyInfo Transparency {
			get {
				TransparencyInfo ret;
				lock(mCallback.SyncRoot) {
					mCallback.ExecuteNativeFunc(2);
					// Native function 2 fills the pool with a TransparencyInfo, which is
					// marshalled straight from that memory under the same lock.
					ret=(TransparencyInfo)SafeUtils.Marshal_PtrToStructure(mCallback.MemoryPoolPtr,typeof(TransparencyInfo));
				}
				return ret;
			}
		}
		public ColorPurpose Purpose { get { return mPurpose; } private set { mPurpose=value; } }
		public ColorSpace ColorSpace { get { return mColorSpace; } private set { mColorSpace=value; } }
		/// <summary>
		/// Sequential layout with Pack=1 maps the fields in declared order with no padding, so the
		/// layout must stay byte-for-byte in step with what the native side writes.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]
		public struct TransparencyInfo
		{
			public BlendMode BlendingMode;
			public double Alpha;
			public double Shape;
			public double Opacity;
		}
	}
}
