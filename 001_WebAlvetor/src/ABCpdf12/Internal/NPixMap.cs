/*
 * Presents an image stream object as a pixel map. The struct holds one NStreamObject and reads or
 * writes image properties through its indexed property accessors. Heavier operations are sent as
 * text selectors such as "%rotate90" or "%resize:w,h,dpi" to NDoc.GetInfo with this object's ID; a
 * non-empty reply is thrown as a PDFException. The compression methods use the same error rule,
 * but read a string property instead of calling GetInfo. Identity, equality, hashing and deletion
 * all defer to the wrapped stream object.
 */
using System;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf12.Internal;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal
{
 [System.Runtime.InteropServices.StructLayout
 (System.Runtime.InteropServices.LayoutKind.Auto)]
 internal struct NPixMap : INOwnedPtr, INPtr
 {

  /// <summary>
  /// This stream object is the sole state. Every property, selector and compression call reaches
  /// the image through it.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable
  (System.Diagnostics.DebuggerBrowsableState.Never)]
  private NStreamObject m_so;

  /// <summary>
  /// Views the indirect object as a stream object first. Clone builds its result through this path.
  /// </summary>
  internal
  NPixMap(
   NIndirectObject io
   )
   : this(new NStreamObject(io))
  {
  }

  internal
  NPixMap(
   NStreamObject so
   )
  {
   m_so = so;
  }

  public
  bool IsNull
  {
   get
   {
    return m_so.IsNull;
   }
  }

  public
  NIndirectObject Obj
  {
   get
   {
    return m_so.Obj;
   }
  }

  public
  NStreamObject StreamObj
  {
   get
   {
    return m_so;
   }
  }

  public override
  bool Equals(
   object o
   )
  {
   return o is NPixMap && this == (NPixMap)o;
  }

  public override
  int GetHashCode()
  {
   return m_so.GetHashCode();
  }

  public static
  bool operator ==(
   NPixMap a,
   NPixMap b
   )
  {
   return a.m_so == b.m_so;
  }

  public static
  bool operator !=(
   NPixMap a,
   NPixMap b
   )
  {
   return a.m_so != b.m_so;
  }

  public
  void Delete()
  {
   m_so.Delete();
  }

  public
  NPixMap Clone()
  {
   NIndirectObject ioOld = Obj;
   NIndirectObject ioNew = ioOld.Clone();
   // A null clone skips the type check and comes back wrapped, so callers should test IsNull. A
   // clone of a different object type is deleted before the throw, so it is not left in the
   // document.
   if (!ioNew.IsNull && ioNew.Type != ioOld.Type)
   {
    ioNew.Delete();
    throw new InvalidCastException();
   }
   return new NPixMap(ioNew);
  }

  public
  int ID
  {
   get
   {
    return m_so.ID;
   }
  }

  public
  int Gen
  {
   get
   {
    return m_so.Gen;
   }
  }

  public
  int Width
  {
   get
   {
    // Each image property here is an indexed stream-object property read with index 0.
    return m_so.get_PropInt32(ObjectMethod.Width, 0);
   }
  }
  public
  int Height
  {
   get
   {
    return m_so.get_PropInt32(ObjectMethod.Height, 0);
   }
  }

  public
  int Components
  {
   get
   {
    return m_so.get_PropInt32(ObjectMethod.Components, 0);
   }
  }
  public
  int BitsPerComponent
  {
   get
   {
    return m_so.get_PropInt32(ObjectMethod.BitsPerComponent, 0);
   }
  }

  public
  int ColorSpaceType
  {
   get
   {
    return m_so.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
   }
  }

  public
  int ColorSpaceID
  {
   get
   {
    // Reads the ColorSpace property, which is the same property SetColorSpaceID writes.
    return m_so.get_PropInt32(ObjectMethod.ColorSpace, 0);
   }
  }

  public
  void
  SetColorSpaceID(
   int nClr
   )
  {
   m_so.set_PropInt32(ObjectMethod.ColorSpace, 0, nClr);
  }

  public
  bool AutoFix
  {
   get
   {
    return m_so.get_PropBool(ObjectMethod.AutoFix, 0);
   }
  }
  public
  void
  SetAutoFix(
   bool on
   )
  {
   m_so.set_PropBool(ObjectMethod.AutoFix, 0, on);
  }

  public
  bool ImageMask
  {
   get
   {
    return m_so.get_PropBool(ObjectMethod.ImageMask, 0);
   }
  }

  public
  bool RgbIsReallyGrayscale(
   double threshold
   )
  {
   // The threshold is scaled by 65535 and rounded half up. For example, 0.1 gives 6553.5 + 0.5,
   // which truncates to 6554. Values at or above the cutoff map to Int32.MaxValue, which keeps the
   // cast within the int range.
   return m_so.get_PropBool(ObjectMethod.RgbIsReallyGrayscale,
    threshold >= 32768.49998474098 ? Int32.MaxValue : (int)(threshold * 65535.0 + 0.5));
  }

  public
  bool GrayscaleIsReallyBlackAndWhite(
   double threshold
   )
  {
   // Uses the same threshold scaling as RgbIsReallyGrayscale, so both accept the same range of
   // inputs.
   return m_so.get_PropBool(ObjectMethod.GrayscaleIsReallyBlackAndWhite,
    threshold >= 32768.49998474098 ? Int32.MaxValue : (int)(threshold * 65535.0 + 0.5));
  }

  public
  void SetAlpha(
   double alpha
   )
  {
   // Convert.ToInt32 rounds to the nearest integer with ties to even: 126.5 becomes 126 and 127.5
   // becomes 128. Values outside the int range throw OverflowException.
   m_so.set_PropInt32(ObjectMethod.Alpha, 0, Convert.ToInt32(alpha));
  }

  public
  void SetChromakey(
   string chroma
   )
  {
   m_so.set_PropString(ObjectMethod.Chromakey, 0, chroma);
  }

  public
  void
  ToGrayscale()
  {
   // The conversion is requested through a property write. The written 0 is the only value passed.
   m_so.set_PropInt32(ObjectMethod.Grayscale, 0, 0);
  }

  public
  void InvokeSelector(
   NDoc doc,
   string selector
   )
  {
   // GetInfo serves as a command channel here. An empty or null reply means success; any other
   // text becomes the exception message.
   string s = doc.GetInfo(this.ID, selector);
   if (!String.IsNullOrEmpty(s))
   {
    throw PDFException.Create(s);
   }
  }

  public
  bool
  Decompress(
   NDoc doc,
   int nMask,
   int nLevel
   )
  {
   IFormatProvider ifp = NumberFormatInfo.InvariantInfo;
   // For nMask 1 and nLevel 2 this builds "%maskfilter:1,2". Unlike InvokeSelector, the reply is
   // discarded, and only the stream's Decompress result is returned.
   string sel = "%maskfilter:" + nMask.ToString(ifp) + "," + nLevel.ToString(ifp);
   doc.GetInfo(this.ID, sel);
   return m_so.Decompress();
  }

  public
  void
  Realize(
   NDoc doc
   )
  {
   InvokeSelector(doc, "%realize");
  }

  public
  void
  Vectorize(
   NDoc doc,
   bool preserveShading
   )
  {
   // The mask check runs before any selector is sent, so a mask leaves the document unchanged.
   if (ImageMask)
   {
    throw PDFException.Create("vectorise not supported on masks");
   }

   string s = "%vectorise:" + (preserveShading ? "true" : "false");
   InvokeSelector(doc, s);
  }

  public
  void
  Resample(
   NDoc doc,
   int dpiThreshold
   )
  {
   string s = "%resample:" + dpiThreshold.ToString(NumberFormatInfo.InvariantInfo);
   InvokeSelector(doc, s);
  }

  public
  void
  Resize(
   NDoc doc,
   int width,
   int height,
   int dpiThreshold
   )
  {
   IFormatProvider ifp = NumberFormatInfo.InvariantInfo;
   // For width 200, height 100 and dpiThreshold 0 this sends "%resize:200,100,0". The invariant
   // culture keeps digits and minus signs independent of the thread culture.
   String sel = "%resize:" + width.ToString(ifp) + "," + height.ToString(ifp) + "," + dpiThreshold.ToString(ifp);
   InvokeSelector(doc, sel);
  }

  public
  void ReduceColors(
   NDoc doc,
   string method,
   int numColors,
   bool keepGrayscale
  )
  {
   IFormatProvider ifp = NumberFormatInfo.InvariantInfo;
   // For 16 colors with keepGrayscale set, the selector starts "%reducecolors:16,true,". The
   // method text is then appended as given.
   String sel = "%reducecolors:" + numColors.ToString(ifp) + "," + (keepGrayscale ? "true" : "false") + "," + method.ToString(ifp);
   InvokeSelector(doc, sel);
  }

  public
  void
  Reorder(
   NDoc doc,
   int[] order,
   int[] removeBeforeOrderBy
   )
  {
   IFormatProvider ifp = NumberFormatInfo.InvariantInfo;
   // Each array becomes a bracketed, comma-separated list. For example, order {2,0,1} and
   // removeBeforeOrderBy {3} give "%reorder[2,0,1][3]". Empty arrays give "[]".
   StringBuilder sb = new StringBuilder("%reorder");
   sb.Append('[');
   for (int i = 0; i < order.Length; ++i)
   {
    if (i != 0) sb.Append(',');
    sb.Append(order[i].ToString(ifp));
   }
   sb.Append(']');
   sb.Append('[');
   for (int i = 0; i < removeBeforeOrderBy.Length; ++i)
   {
    if (i != 0) sb.Append(',');
    sb.Append(removeBeforeOrderBy[i].ToString(ifp));
   }
   sb.Append(']');
   InvokeSelector(doc, sb.ToString());
  }

  public
  void
  CompressJpeg(int q)
  {
   // The quality value is passed as the property index. A non-empty returned string is an error
   // message.
   string s = m_so.get_PropString(ObjectMethod.CompressJPEG, q);
   if (!String.IsNullOrEmpty(s))
   {
    throw PDFException.Create(s);
   }
  }

  public
  void
  CompressCcitt()
  {
   // The CCITT and JBIG2 variants take no quality and pass index 0.
   string s = m_so.get_PropString(ObjectMethod.CompressCCITT, 0);
   if (!String.IsNullOrEmpty(s))
   {
    throw PDFException.Create(s);
   }
  }

  public
  void
  CompressJpx(
   int q
   )
  {
   string s = m_so.get_PropString(ObjectMethod.CompressJPEG2000, q);
   if (!String.IsNullOrEmpty(s))
   {
    throw PDFException.Create(s);
   }
  }

  public
  void
  CompressJbig2()
  {
   string s = m_so.get_PropString(ObjectMethod.CompressJBIG2, 0);
   if (!String.IsNullOrEmpty(s))
   {
    throw PDFException.Create(s);
   }
  }

  public
  void
  Rotate90(
   NDoc doc
   )
  {
   // The rotations and flips below send fixed selectors with no parameters and share
   // InvokeSelector's error rule.
   InvokeSelector(doc, "%rotate90");
  }

  public
  void
  Rotate270(
   NDoc doc
   )
  {
   InvokeSelector(doc, "%rotate270");
  }

  public
  void
  FlipX(
   NDoc doc
   )
  {
   InvokeSelector(doc, "%flipx");
  }

  public
  void
  FlipY(
   NDoc doc
   )
  {
   InvokeSelector(doc, "%flipy");
  }

 }
}
