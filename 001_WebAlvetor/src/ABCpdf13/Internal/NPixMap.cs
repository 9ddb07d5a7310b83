/*
 * Presents a PDF image stream object as a pixel map and sends each operation to native code along
 * one of two paths. Simple properties and compression use the wrapped NStreamObject's typed
 * property calls, keyed by ObjectMethod. Image transforms instead build a selector string and pass
 * it to NDoc.GetInfo with this object's ID, so they need a live NDoc. Most of these calls treat a
 * non-empty reply as error text and rethrow it as a PDFException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf13.Internal {
[StructLayout(LayoutKind.Auto)]
internal struct NPixMap: INOwnedPtr, INPtr {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private NStreamObject stream;

	internal NPixMap(NIndirectObject obj): this(new NStreamObject(obj)) {}
	internal NPixMap(NStreamObject streamObj) { stream=streamObj; }
	public bool IsNull { get { return stream.IsNull; } }
	public NIndirectObject Obj { get { return stream.Obj; } }
	public NStreamObject StreamObj { get { return stream; } }

	public override bool Equals(object obj) { return obj is NPixMap && this==((NPixMap)obj); }
	public override int GetHashCode() { return stream.GetHashCode(); }
	public static bool operator==(NPixMap v0, NPixMap v1) { return v0.stream==v1.stream; }
	public static bool operator!=(NPixMap v0, NPixMap v1) { return v0.stream!=v1.stream; }

	public void Delete() { stream.Delete(); }
	public NPixMap Clone() {
		NIndirectObject obj=Obj;
		NIndirectObject newObj=obj.Clone();
		// A non-null clone whose type differs from the source is deleted before the throw, so no
		// stray copy is left behind. A null clone passes through and yields a null NPixMap.
		if (!newObj.IsNull && newObj.TypeEx.Type!=obj.TypeEx.Type) { newObj.Delete(); throw new InvalidCastException(); }
		return new NPixMap(newObj);
	}

	public int ID { get { return stream.ID; } }
	public int Gen { get { return stream.Gen; } }

	/// <summary>
	/// Each of these properties reads an integer from the stream by ObjectMethod selector, with a
	/// zero argument.
	/// </summary>
	public int Width { get { return stream.get_PropInt32        (ObjectMethod.Width,               0); } }
	public int Height { get { return stream.get_PropInt32        (ObjectMethod.Height,              0); } }
	public int Components { get { return stream.get_PropInt32   (ObjectMethod.Components,          0); } }
	public int BitsPerComponent { get { return stream.get_PropInt32 (ObjectMethod.BitsPerComponent, 0); } }
	public int ColorSpaceType { get { return stream.get_PropInt32(ObjectMethod.ColorSpaceType,     0); } }
	public int ColorSpaceID { get { return stream.get_PropInt32  (ObjectMethod.ColorSpace,          0); } }
	public void SetColorSpaceID(int value) { stream.set_PropInt32(ObjectMethod.ColorSpace, 0, value); }
	public bool AutoFix { get { return stream.get_PropBool(ObjectMethod.AutoFix,                    0); } }
	public void SetAutoFix(bool value) { stream.set_PropBool(ObjectMethod.AutoFix, 0, value); }
	public bool ImageMask { get { return stream.get_PropBool(ObjectMethod.ImageMask,                0); } }

	/// <summary>
	/// Tolerance is scaled to units of 65535 and rounded; for example, 0.5 gives 0.5*65535+0.5 =
	/// 32768.0, which is passed as 32768. At or above the threshold, Int32.MaxValue is passed
	/// instead, which keeps the int cast in range.
	/// </summary>
	public bool RgbIsReallyGrayscale(double tolerance) { return stream.get_PropBool(ObjectMethod.RgbIsReallyGrayscale,
		tolerance>=32768.49998474098 ? Int32.MaxValue : (int)(tolerance*65535.0+0.5)); }
	public bool GrayscaleOrRgbIsReallyBlackAndWhite(double tolerance) { return stream.get_PropBool(ObjectMethod.GrayscaleOrRgbIsReallyBlackAndWhite,
		tolerance>=32768.49998474098 ? Int32.MaxValue : (int)(tolerance*65535.0+0.5)); }

	/// <summary>
	/// Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes 2 and 3.5
	/// becomes 4.
	/// </summary>
	public void SetAlpha(double alpha) { stream.set_PropInt32(ObjectMethod.Alpha, 0, Convert.ToInt32(alpha)); }
	public void SetChromakey(string chromakey) { stream.set_PropString(ObjectMethod.Chromakey, 0, chromakey); }
	public void ToGrayscale() { stream.set_PropInt32(ObjectMethod.Grayscale, 0, 0); }

	/// <summary>
	/// Success is a null or empty reply; any other text becomes the exception message.
	/// </summary>
	public void InvokeSelector(NDoc doc, string selector) { string r = doc.GetInfo(ID, selector, null); if (!string.IsNullOrEmpty(r)) { throw PDFException.Create(r); } }

	/// <summary>
	/// The GetInfo reply is not checked here, and the result is whatever stream.Decompress reports.
	/// Invariant formatting keeps the digits the same under any thread culture.
	/// </summary>
	public bool Decompress(NDoc doc, int width, int height) {
		System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
		string selector="\x2Chstm.decompress["+width.ToString(format)+",,"+height.ToString(format);
		doc.GetInfo(ID, selector, null);
		return stream.Decompress();
		}
	public void Realize(NDoc doc) { InvokeSelector(doc, "\x2Chstm.realize"); }
	public void Vectorize(NDoc doc, bool isScannedImage) {
		// Image masks are rejected before any selector is sent.
		if (ImageMask) { throw PDFException.Create("can't vectorize image masks"); }
		string selector="\x2Chstm.vectorize["+(isScannedImage ? "1" : "0");
		InvokeSelector(doc, selector);
		}
	public void Resample(NDoc doc, int value) {
		string selector="\x2Chstm.resample["+value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		InvokeSelector(doc, selector);
		}
	public void Resize(NDoc doc, int width, int height, int interpolation, bool allowDepthChange=false) {
		System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
		// Arguments are joined by double commas. For example, Resize(doc, 100, 50, 2, true)
		// produces a selector ending in resize[100,,50,,2,,1.
		string selector="\x2Chstm.resize["+
			width.ToString(format)+",,"+height.ToString(format)+",,"+interpolation.ToString(format)+",,"+
			(allowDepthChange ? "1" : "0");
		InvokeSelector(doc, selector);
		}
	public void ReduceColors(NDoc doc, string info, int numColors, bool dither) {
		System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
		// The info text is appended as given after the count and dither flag. For example, 16
		// colours with dither gives reducecolors[16,,1,, followed by info.
		string selector="\x2Chstm.reducecolors["+numColors.ToString(format)+",,"+(dither ? "1" : "0")+",,"+info.ToString(format);
		InvokeSelector(doc, selector);
		}
	public void Reorder(NDoc doc, int[] inSrcChannels, int[] inDstChannels) {
		System.Globalization.NumberFormatInfo format=System.Globalization.NumberFormatInfo.InvariantInfo;
		// Each channel array becomes a bracketed list with single commas. Source {0,1,2} and
		// destination {2,1,0} give reorder[0,1,2][2,1,0], and empty arrays give [][].
		StringBuilder sb = new StringBuilder("\x2Chstm.reorder");
		sb.Append('[');
		for (int i=0; i<inSrcChannels.Length; i++) {
			if (i!=0) { sb.Append(','); }
			sb.Append(inSrcChannels[i].ToString(format));
			}
		sb.Append(']');
		sb.Append('[');
		for (int i=0; i<inDstChannels.Length; i++) {
			if (i!=0) { sb.Append(','); }
			sb.Append(inDstChannels[i].ToString(format));
			}
		sb.Append(']');
		InvokeSelector(doc, sb.ToString());
		}

	/// <summary>
	/// Compression reuses the string property channel, passing quality as the argument (zero for
	/// CCITT and JBIG2) and throwing on a non-empty reply.
	/// </summary>
	public void CompressJpeg(int quality) {	string r = stream.get_PropString(ObjectMethod.CompressJPEG,      quality); if (!string.IsNullOrEmpty(r)) { throw PDFException.Create(r); } }
	public void CompressCcitt() {			string r = stream.get_PropString(ObjectMethod.CompressCCITT,     0       ); if (!string.IsNullOrEmpty(r)) { throw PDFException.Create(r); } }
	public void CompressJpx(int quality) {	string r = stream.get_PropString(ObjectMethod.CompressJPEG2000,  quality); if (!string.IsNullOrEmpty(r)) { throw PDFException.Create(r); } }
	public void CompressJbig2() {			string r = stream.get_PropString(ObjectMethod.CompressJBIG2,     0       ); if (!string.IsNullOrEmpty(r)) { throw PDFException.Create(r); } }

	/// <summary>
	/// Orientation changes take no arguments and go through InvokeSelector, so they also throw on a
	/// non-empty reply.
	/// </summary>
	public void Rotate90(NDoc doc)  { InvokeSelector(doc, "\x2Chstm.rotate90");  }
	public void Rotate270(NDoc doc) { InvokeSelector(doc, "\x2Chstm.rotate270"); }
	public void FlipX(NDoc doc)     { InvokeSelector(doc, "\x2Chstm.flipX");     }
	public void FlipY(NDoc doc)     { InvokeSelector(doc, "\x2Chstm.flipY");     }
	}
}
