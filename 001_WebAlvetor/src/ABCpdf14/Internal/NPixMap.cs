/*
 * Wraps a stream object that holds a pixel map and exposes its image properties and edits. Simple
 * properties go through the stream's typed get_Prop and set_Prop calls, keyed by an ObjectMethod
 * value and an integer argument. Transformations build a selector string of semicolon-prefixed
 * codes and pass it with the object's ID to NDoc.GetInfo. Any non-empty reply is raised as a
 * PDFException. The compression methods apply the same rule to the string returned by
 * get_PropString. Equality, hashing and deletion all forward to the wrapped stream object.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;

using VBool = System.SByte;

namespace WebAlvetor.ABCpdf14.Internal
{
  /// <summary>
  /// The stream object is the only state, so copies of this struct wrap the same object.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct NPixMap : INOwnedPtr, INPtr
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    NStreamObject streamObject;
    //NPtr
    public Boolean IsNull { get { return streamObject.IsNull; } }
    //NOwnedPtr
    internal NPixMap(NIndirectObject obj) : this(new NStreamObject(obj)) { }
    //NObject
    public NIndirectObject Obj { get { return streamObject.Obj; } }
    public NStreamObject StreamObj { get { return streamObject; } }
    //object
    public override Boolean Equals(Object obj) { return obj is NPixMap && (this == (NPixMap)obj); }
    public override Int32 GetHashCode() { return streamObject.GetHashCode(); }
    public static Boolean operator==(NPixMap v0, NPixMap v1) { return v0.streamObject == v1.streamObject; }
    public static Boolean operator!=(NPixMap v0, NPixMap v1) { return v0.streamObject != v1.streamObject; }
    internal NPixMap(NStreamObject streamObj) { streamObject = streamObj; }
    public void Delete() { streamObject.Delete(); }

    /// <summary>
    /// Clones the underlying indirect object and checks that the copy has the same type as the
    /// source.
    /// </summary>
    public NPixMap Clone()
    {
      var obj = Obj;
      var clone = obj.Clone();
      // A clone of a different type is deleted before the InvalidCastException, so it does not
      // leak; a null clone is wrapped and returned without a check.
      if (!clone.IsNull && (clone.TypeEx.Type != obj.TypeEx.Type)) { clone.Delete(); throw new InvalidCastException(); }
      return new NPixMap(clone);
    }

    public Int32 ID { get { return streamObject.ID; } }
    public Int32 Gen { get { return streamObject.Gen; } }

    /// <summary>
    /// Each dimension and format property passes 0 as the method argument, and the value comes
    /// straight from the stream object.
    /// </summary>
    public Int32 Width { get { return streamObject.get_PropInt32(ObjectMethod.Width, 0); } }
    public Int32 Height { get { return streamObject.get_PropInt32(ObjectMethod.Height, 0); } }
    public Int32 Components { get { return streamObject.get_PropInt32(ObjectMethod.Components, 0); } }
    public Int32 BitsPerComponent { get { return streamObject.get_PropInt32(ObjectMethod.BitsPerComponent, 0); } }
    public Int32 ColorSpaceType { get { return streamObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0); } }
    public Int32 ColorSpaceID { get { return streamObject.get_PropInt32(ObjectMethod.ColorSpace, 0); } }
    public void SetColorSpaceID(Int32 value) { streamObject.set_PropInt32(ObjectMethod.ColorSpace, 0, value); }
    public Boolean AutoFix { get { return streamObject.get_PropBool(ObjectMethod.AutoFix, 0); } }
    public void SetAutoFix(Boolean value) { streamObject.set_PropBool(ObjectMethod.AutoFix, 0, value); }
    public Boolean ImageMask { get { return streamObject.get_PropBool(ObjectMethod.ImageMask, 0); } }
    /// <summary>
    /// Tolerance is scaled to 0–65535 and rounded, for example 0.01 × 65535 + 0.5 = 655.85, which
    /// becomes 655. The cutoff sits just below the point where 32768.5 × 65535 + 0.5 = 2147483648
    /// would pass Int32.MaxValue, so larger tolerances are clamped instead of overflowing the cast.
    /// </summary>
    public Boolean RgbIsReallyGrayscale(double tolerance) { return streamObject.get_PropBool(ObjectMethod.RgbIsReallyGrayscale, tolerance >= 32768.49998474098 ? Int32.MaxValue : (Int32)(tolerance * (Int32)UInt16.MaxValue + .5D)); }
    public Boolean GrayscaleOrRgbIsReallyBlackAndWhite(double tolerance) { return streamObject.get_PropBool(ObjectMethod.GrayscaleOrRgbIsReallyBlackAndWhite, tolerance >= 32768.49998474098 ? Int32.MaxValue : (Int32)(tolerance * (Int32)UInt16.MaxValue + .5D)); }
    /// <summary>
    /// Convert.ToInt32 rounds to the nearest even integer (2.5 becomes 2) and throws
    /// OverflowException outside the Int32 range.
    /// </summary>
    public void SetAlpha(double alpha) { streamObject.set_PropInt32(ObjectMethod.Alpha, 0, Convert.ToInt32(alpha)); }
    public void SetChromakey(string chromakey) { streamObject.set_PropString(ObjectMethod.Chromakey, 0, chromakey); }
    public void ToGrayscale() { streamObject.set_PropInt32(ObjectMethod.Grayscale, 0, 0); }

    /// <summary>
    /// A null or empty reply from GetInfo means success; any other text is the error message.
    /// </summary>
    public void InvokeSelector(NDoc doc, String selector)
    {
      var info = doc.GetInfo(ID, selector, null);
      if (!String.IsNullOrEmpty(info))
        throw PDFException.Create(info);
    }

    /// <summary>
    /// Unlike InvokeSelector, any text that GetInfo returns here is not turned into an exception;
    /// the result is the stream's own Decompress.
    /// </summary>
    public bool Decompress(NDoc doc, int width, int height)
    {
      var i = CultureInfo.InvariantCulture;
      // For example, a width of 640 and a height of 480 give ";pw640;ph480"; the invariant culture
      // keeps digits free of locale grouping.
      var selector = ";pw" + width.ToString(i) + ";ph" + height.ToString(i);
      doc.GetInfo(ID, selector, null);
      return streamObject.Decompress();
    }

    public void Realize(NDoc doc) { InvokeSelector(doc, ";rz"); }

    public void Vectorize(NDoc doc, bool isScannedImage)
    {
      // Image masks are rejected before any selector is sent.
      if (ImageMask) throw PDFException.Create("PDF image can't be treated as a scanned image.");
      string vec = ";vz" + (isScannedImage ? "T" : "F");
      InvokeSelector(doc, vec);
    }
    public void Resample(NDoc doc, int value) { var selector = ";sp" + value.ToString(CultureInfo.InvariantCulture); InvokeSelector(doc, selector); }
    public void Resize(NDoc doc, int width, int height, int interpolation, Boolean allowDepthChange = false)
    {
      var i = CultureInfo.InvariantCulture;
      // For example, 100, 50, interpolation 1 and allowDepthChange false give
      // ";pz100;ph50;ph1;phF".
      var selector = ";pz" + width.ToString(i) + ";ph" + height.ToString(i) + ";ph" + interpolation.ToString(i) + ";ph" + (allowDepthChange ? "T" : "F");
      InvokeSelector(doc, selector);
    }
    /// <summary>
    /// For example, 16 colors with dither on gives ";rn16;phT;ph" followed by info; a null info
    /// throws NullReferenceException before the call.
    /// </summary>
    public void ReduceColors(NDoc doc, String info, int numColors, bool dither) { var i = CultureInfo.InvariantCulture; var s = ";rn" + numColors.ToString(i) + ";ph" + (dither ? "T" : "F") + ";ph" + info.ToString(i); InvokeSelector(doc, s); }
    public void Reorder(NDoc doc, int[] inSrcChannels, int[] inDstChannels)
    {
      var i = CultureInfo.InvariantCulture;
      var builder = new System.Text.StringBuilder(";ro");
      builder.Append('[');
      // Channel lists become bracketed comma lists, so [0,1,2] and [2,1,0] give
      // ";ro[0,1,2][2,1,0]"; an empty array gives "[]", and a null array throws.
      for (var j = 0; j < inSrcChannels.Length; j++) { if (j > 0) builder.Append(','); builder.Append(inSrcChannels[j].ToString(i)); }
      builder.Append(']');
      builder.Append('[');
      for (var j = 0; j < inDstChannels.Length; j++) { if (j > 0) builder.Append(','); builder.Append(inDstChannels[j].ToString(i)); }
      builder.Append(']');
      InvokeSelector(doc, builder.ToString());
    }
    //compress
    public void CompressJpeg(int quality)
    {
      // Quality goes through as the method argument, and a non-empty reply string is the error.
      var info = streamObject.get_PropString(ObjectMethod.CompressJPEG, quality);
      if (!String.IsNullOrEmpty(info))
        throw PDFException.Create(info);
    }
    public void CompressCcitt()
    {
      var info = streamObject.get_PropString(ObjectMethod.CompressCCITT, 0);
      if (!String.IsNullOrEmpty(info))
        throw PDFException.Create(info);
    }
    public void CompressJpx(int quality)
    {
      var info = streamObject.get_PropString(ObjectMethod.CompressJPEG2000, quality);
      if (!String.IsNullOrEmpty(info))
        throw PDFException.Create(info);
    }
    public void CompressJbig2() { var info = streamObject.get_PropString(ObjectMethod.CompressJBIG2, 0); if (!String.IsNullOrEmpty(info)) throw PDFException.Create(info); }
    /// <summary>
    /// The rotations and flips each send a fixed selector and raise any reply as a PDFException.
    /// </summary>
    public void Rotate90(NDoc doc) { InvokeSelector(doc, ";r9"); }
    public void Rotate270(NDoc doc) { InvokeSelector(doc, ";rt"); }
    public void FlipX(NDoc doc) { InvokeSelector(doc, ";fx"); }
    public void FlipY(NDoc doc) { InvokeSelector(doc, ";fy"); }
  }
}
