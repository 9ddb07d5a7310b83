/*
 * Wraps one native PDF document handle, held as a raw pointer in a value type, and forwards each
 * property and method to a C export in ABCpdf13-32.dll or ABCpdf13-64.dll. Each wrapper checks
 * Product.Uses32Bit at call time and calls the matching import, so a process binds only the
 * library that fits its bitness, because P/Invoke resolves an import on its first call. Typed info
 * helpers convert between text and ints, doubles, bools and dates around the native GetInfo and
 * SetInfo exports. Sub-objects such as rectangles, colours, transforms and text styles come back
 * as new wrappers around pointers that the native document returns. Delegate types at the end let
 * native code call back into managed code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ABCpdf13.Internal.Gecko;
using WebAlvetor.ABCpdf13.Internal.ManagedResource;
using WebAlvetor.ABCpdf13.Internal.MSHtml;

#nullable disable
namespace WebAlvetor.ABCpdf13.Internal
{
  [StructLayout(LayoutKind.Auto)]
  [SecuritySafeCritical]
  internal partial struct NDoc : INOwnedPtr, INPtr
  {
    /// <summary>
    /// The native document pointer. IntPtr.Zero means no document, as IsNull reports. The debugger
    /// attribute hides the raw value in debugger views. Equals, GetHashCode and == all compare only
    /// this value, so two NDoc copies that hold the same pointer count as the same document.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;

    /// <summary>
    /// Wraps an existing native pointer and registers it with ManagedInvoke.AddRef. Delete calls
    /// ManagedInvoke.DecRef on the same value, so pointers that come through this constructor get
    /// both halves of that bookkeeping.
    /// </summary>
    private NDoc(IntPtr p)
    {
      this.ptr = p;
      ManagedInvoke.AddRef(this.ptr);
    }

    /// <summary>
    /// Stores the pointer as given. Unlike the private constructor, it makes no
    /// ManagedInvoke.AddRef call.
    /// </summary>
    internal NDoc(bool ownPtr, IntPtr p) => this.ptr = p;

    /// <summary>
    /// Static, so it needs no NDoc instance. The data pointer goes to the native RenderFreeData
    /// export with the process-wide ManagedInvoke.Data as owner, not a document pointer.
    /// </summary>
    public static void RenderFreeData(IntPtr data)
    {
      // Every wrapper in this struct repeats this test. The 32 and 64 imports name the same entry
      // point and differ only in the DLL, so the branch just picks the library that matches the
      // running process.
      if (Product.Uses32Bit)
        NDoc.NativeMethods.RenderFreeData32(ManagedInvoke.Data, data);
      else
        NDoc.NativeMethods.RenderFreeData64(ManagedInvoke.Data, data);
    }

    /// <summary>
    /// Static lookup of a character's bidirectional class, done natively with ManagedInvoke.Data as
    /// owner. The argument is a uint code point, so a character above U+FFFF, such as 0x1F600, is
    /// passed whole rather than as two UTF-16 surrogates.
    /// </summary>
    public static UnicodeBidiClass GetUnicodeBidiClass(uint ch)
    {
      return !Product.Uses32Bit ? NDoc.NativeMethods.GetUnicodeBidiClass64(ManagedInvoke.Data, ch) : NDoc.NativeMethods.GetUnicodeBidiClass32(ManagedInvoke.Data, ch);
    }

    /// <summary>
    /// Compares only with IntPtr.Zero. Delete does not reset ptr, so after Delete this still
    /// reports false for that copy and for every other copy of the struct.
    /// </summary>
    public bool IsNull => this.ptr == IntPtr.Zero;

    internal IntPtr P => this.ptr;

    /// <summary>
    /// Value equality on the pointer. A boxed NDoc with the same ptr is equal. Null or any object
    /// of another type is not.
    /// </summary>
    public override bool Equals(object obj) => obj is NDoc nDoc && this == nDoc;

    /// <summary>
    /// Matches == because both use only ptr, so equal NDoc values give equal hash codes and can
    /// serve as dictionary keys.
    /// </summary>
    public override int GetHashCode() => this.ptr.GetHashCode();

    public static bool operator ==(NDoc v0, NDoc v1) => v0.ptr == v1.ptr;

    /// <summary>
    /// Destroys the native document first and only then calls ManagedInvoke.DecRef with the same
    /// pointer value. The struct is copied by value, so any other copy still holds that pointer
    /// value after this returns.
    /// </summary>
    public void Delete()
    {
      if (Product.Uses32Bit)
        NDoc.NativeMethods.Delete32(this.ptr);
      else
        NDoc.NativeMethods.Delete64(this.ptr);
      ManagedInvoke.DecRef(this.ptr);
    }

    /// <summary>
    /// Read-only. It queries info item id 0 with a fixed type argument and parses the text as a
    /// 64-bit integer through GetInfoInt64. EpsMaxLen below takes the same path with a different
    /// type argument.
    /// </summary>
    public long PdfMaxLen => this.GetInfoInt64(0, am.aze(806719706));

    public long EpsMaxLen => this.GetInfoInt64(0, am.aze(806719722));

    /// <summary>
    /// The getter and setter use the same type argument, am.aze(806719738), with id 0, so they
    /// address one native setting. The value is stored as one of the two fixed strings that
    /// SetInfoBool writes, and it reads back true only for the first of them.
    /// </summary>
    public bool SaveAppend
    {
      get => this.GetInfoBool(0, am.aze(806719738));
      set => this.SetInfoBool(0, am.aze(806719738), value);
    }

    /// <summary>
    /// Reads go through GetInfoInt with no validator, which parses the info text. Writes go through
    /// the native SetInfoInt export, so the int-to-text step for writes happens on the native side.
    /// </summary>
    public int SaveCompression
    {
      get => this.GetInfoInt(0, am.aze(806719629), (ManagedResourceManager.InvokeDelegate) null);
      set => this.SetInfoInt(0, am.aze(806719629), value);
    }

    /// <summary>
    /// Passes a managed callback to the native document. P/Invoke turns the delegate into a
    /// function pointer that does not keep the delegate alive. If native code calls it after this
    /// method returns, the caller must hold a reference to host for that whole time, or the garbage
    /// collector may reclaim it.
    /// </summary>
    public void SetHost(NDoc.HtmlCallback host)
    {
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetHost32(this.ptr, host);
      else
        NDoc.NativeMethods.SetHost64(this.ptr, host);
    }

    /// <summary>
    /// The same delegate lifetime rule applies as for SetHost. The callback receives a parameter
    /// source, a size, a list, a count and an extra pointer, which is the same group of values
    /// UpdateHtmlParams sends to native code.
    /// </summary>
    public void SetHtmlEmbedCallback(NDoc.HtmlEmbedCallback callback)
    {
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetHtmlEmbedCallback32(this.ptr, callback);
      else
        NDoc.NativeMethods.SetHtmlEmbedCallback64(this.ptr, callback);
    }

    /// <summary>
    /// Each array travels with its own count: removeList with removeCount and paramList with
    /// paramCount. The marshaller passes the whole array, and the native side gets only the count,
    /// so callers must keep each count within its array's length. paramSize goes with the raw
    /// parameters pointer.
    /// </summary>
    public void UpdateHtmlParams(
      string baseUrl,
      IntPtr parameters,
      int[] removeList,
      int removeCount,
      int paramSize,
      HtmlParameterStruct[] paramList,
      int paramCount,
      IntPtr extraParam)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.UpdateHtmlParams32(this.ptr, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
      else
        NDoc.NativeMethods.UpdateHtmlParams64(this.ptr, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
    }

    /// <summary>
    /// Reads map to native get_Page and writes to put_Page. These are separate from the
    /// get_PageNumber and put_PageNumber exports declared below, so a page ID and a page number
    /// should not be assumed to be the same value.
    /// </summary>
    public int Page
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetPage32(this.ptr) : NDoc.NativeMethods.GetPage64(this.ptr);
      set
      {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutPage32(this.ptr, value);
        else
          NDoc.NativeMethods.PutPage64(this.ptr, value);
      }
    }

    /// <summary>
    /// NDoc keeps no font field. Each get or set first fetches a fresh NTextStyle wrapper from the
    /// native document, and the setter's only write is the Font assignment on that wrapper.
    /// </summary>
    public int Font
    {
      get => this.TextStyle.Font;
      set
      {
        NTextStyle textStyle = this.TextStyle;
        textStyle.Font = value;
      }
    }

    /// <summary>
    /// Reads NTextStyle.SizeInt but writes NTextStyle.Size, two different members. The int value
    /// passed in is what Size receives on write.
    /// </summary>
    public int FontSize
    {
      get => this.TextStyle.SizeInt;
      set
      {
        NTextStyle textStyle = this.TextStyle;
        textStyle.Size = value;
      }
    }

    /// <summary>
    /// A double held by the native document and read or written directly through get_Width and
    /// put_Width, with no conversion on either side.
    /// </summary>
    public double Width
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetWidth32(this.ptr) : NDoc.NativeMethods.GetWidth64(this.ptr);
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutWidth32(this.ptr, value);
        else
          NDoc.NativeMethods.PutWidth64(this.ptr, value);
      }
    }

    /// <summary>
    /// Horizontal position lives on the text style. This property and VPos below use the same
    /// fetch-then-set pattern as Font, and each access costs one native call to get the style
    /// pointer.
    /// </summary>
    public double HPos
    {
      get => this.TextStyle.HPos;
      set
      {
        NTextStyle textStyle = this.TextStyle;
        textStyle.HPos = value;
      }
    }

    public double VPos
    {
      get => this.TextStyle.VPos;
      set
      {
        NTextStyle textStyle = this.TextStyle;
        textStyle.VPos = value;
      }
    }

    /// <summary>
    /// Each read wraps the pointer from get_Color in a new NColor built with the (false, pointer)
    /// constructor form. The setter sends only value.P, the pointer that the given NColor holds, to
    /// put_Color.
    /// </summary>
    public NColor Color
    {
      get
      {
        return new NColor(false, Product.Uses32Bit ? NDoc.NativeMethods.GetColor32(this.ptr) : NDoc.NativeMethods.GetColor64(this.ptr));
      }
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutColor32(this.ptr, value.P);
        else
          NDoc.NativeMethods.PutColor64(this.ptr, value.P);
      }
    }

    /// <summary>
    /// Read-only here. To move the position, use SetPos, which sends a point and a rectangle
    /// together.
    /// </summary>
    public NPoint Pos
    {
      get => new NPoint(false, Product.Uses32Bit ? NDoc.NativeMethods.GetPos32(this.ptr) : NDoc.NativeMethods.GetPos64(this.ptr));
    }

    /// <summary>
    /// Only the P values of the two wrappers reach native code, so both pos and rect must hold
    /// valid native pointers for the duration of the call.
    /// </summary>
    public void SetPos(NPoint pos, NRect rect)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.PutPos32(this.ptr, pos.P, rect.P);
      else
        NDoc.NativeMethods.PutPos64(this.ptr, pos.P, rect.P);
    }

    /// <summary>
    /// Same pattern as Color: every read makes a new NRect over the pointer that get_Rect returns,
    /// and writes send value.P to put_Rect.
    /// </summary>
    public NRect Rect
    {
      get
      {
        return new NRect(false, Product.Uses32Bit ? NDoc.NativeMethods.GetRect32(this.ptr) : NDoc.NativeMethods.GetRect64(this.ptr));
      }
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutRect32(this.ptr, value.P);
        else
          NDoc.NativeMethods.PutRect64(this.ptr, value.P);
      }
    }

    /// <summary>
    /// Follows the Rect pattern with the get_MediaBox and put_MediaBox exports. CropBox below
    /// offers only a setter in managed code.
    /// </summary>
    public NRect MediaBox
    {
      get
      {
        return new NRect(false, Product.Uses32Bit ? NDoc.NativeMethods.GetMediaBox32(this.ptr) : NDoc.NativeMethods.GetMediaBox64(this.ptr));
      }
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutMediaBox32(this.ptr, value.P);
        else
          NDoc.NativeMethods.PutMediaBox64(this.ptr, value.P);
      }
    }

    public NRect CropBox
    {
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutCropBox32(this.ptr, value.P);
        else
          NDoc.NativeMethods.PutCropBox64(this.ptr, value.P);
      }
    }

    /// <summary>
    /// Each read calls get_RenderOpts and returns a new NRenderOpts wrapper over the pointer that
    /// comes back, so two reads give two separate wrapper values.
    /// </summary>
    public NRenderOpts RenderOpts
    {
      get
      {
        return new NRenderOpts(false, Product.Uses32Bit ? NDoc.NativeMethods.GetRenderOpts32(this.ptr) : NDoc.NativeMethods.GetRenderOpts64(this.ptr));
      }
    }

    /// <summary>
    /// Font, FontSize, HPos and VPos all go through this getter. Each access makes one native call
    /// and one new NTextStyle wrapper.
    /// </summary>
    public NTextStyle TextStyle
    {
      get
      {
        return new NTextStyle(false, Product.Uses32Bit ? NDoc.NativeMethods.GetTextStyle32(this.ptr) : NDoc.NativeMethods.GetTextStyle64(this.ptr));
      }
    }

    /// <summary>
    /// Read and write follow the sub-object pattern: reads wrap get_Transform's pointer, and writes
    /// send value.P to put_Transform.
    /// </summary>
    public NTransform Transform
    {
      get
      {
        return new NTransform(false, Product.Uses32Bit ? NDoc.NativeMethods.GetTransform32(this.ptr) : NDoc.NativeMethods.GetTransform64(this.ptr));
      }
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutTransform32(this.ptr, value.P);
        else
          NDoc.NativeMethods.PutTransform64(this.ptr, value.P);
      }
    }

    /// <summary>
    /// Plain int round trip to get_Layer and put_Layer. A separate get_LayerCount import is
    /// declared below.
    /// </summary>
    public int Layer
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetLayer32(this.ptr) : NDoc.NativeMethods.GetLayer64(this.ptr);
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutLayer32(this.ptr, value);
        else
          NDoc.NativeMethods.PutLayer64(this.ptr, value);
      }
    }

    /// <summary>
    /// Builds a DocAddMSHtml helper with a null ManagedDelegate and the paging, width and cache
    /// options. isHtml selects AddHtml, which treats urlOrHtml as markup, or AddUrl, which treats
    /// it as an address. Failures are not thrown here. CreateException runs after the add, its
    /// result goes to the caller through outExc, and the add's int result is returned.
    /// </summary>
    public int AddImageUrlHtml(
      string urlOrHtml,
      bool isHtml,
      bool paged,
      int width,
      bool disableCache,
      out Exception outExc)
    {
      DocAddMSHtml docAddMsHtml = new DocAddMSHtml(this, (ManagedDelegate) null, paged, width, disableCache);
      int num = isHtml ? docAddMsHtml.AddHtml(urlOrHtml) : docAddMsHtml.AddUrl(urlOrHtml);
      outExc = docAddMsHtml.CreateException();
      return num;
    }

    /// <summary>
    /// Convenience overload. It forwards to the five-argument AddImageDoc with false and
    /// IntPtr.Zero for the state, so no state object is shared between calls.
    /// </summary>
    public int AddImageDoc(NDoc srcDoc, int page, NRect rect)
    {
      return this.AddImageDoc(srcDoc, page, rect, false, IntPtr.Zero);
    }

    /// <summary>
    /// Passes a state pointer, of the kind the five-argument AddImageDoc accepts and the native
    /// AddImageDocStateCreate export returns, to the native AddImageDocStateDestroy export.
    /// </summary>
    public void AddImageDocStateDestroy(IntPtr state)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.AddImageDocStateDestroy32(this.ptr, state);
      else
        NDoc.NativeMethods.AddImageDocStateDestroy64(this.ptr, state);
    }

    /// <summary>
    /// Fetches the info text for id and type, optionally through a validator callback, and parses
    /// it with Utilities.TryParseInt32. The method does not check the parse's success flag, so the
    /// caller gets whatever the parser stores when the text is missing or not a number.
    /// </summary>
    public int GetInfoInt(int id, string type, ManagedResourceManager.InvokeDelegate validator = null)
    {
      int result;
      Utilities.TryParseInt32(this.GetInfo(id, type, validator), out result);
      return result;
    }

    /// <summary>
    /// Same pattern as GetInfoInt, but with a 64-bit parse and always a null validator. PdfMaxLen
    /// and EpsMaxLen read through this method.
    /// </summary>
    public long GetInfoInt64(int id, string type)
    {
      long result;
      Utilities.TryParseInt64(this.GetInfo(id, type, (ManagedResourceManager.InvokeDelegate) null), out result);
      return result;
    }

    /// <summary>
    /// Parses with the invariant culture and these styles, so '.' is always the decimal point and
    /// ',' a group separator whatever the thread's culture. For example, " -1,234.5e2 " gives
    /// -1234.5 × 100 = -123450. Hex, currency symbols and parentheses fail. On failure
    /// double.TryParse leaves 0, which is returned like a real value.
    /// </summary>
    public double GetInfoDouble(int id, string type)
    {
      double result;
      double.TryParse(this.GetInfo(id, type, (ManagedResourceManager.InvokeDelegate) null), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, (IFormatProvider) NumberFormatInfo.InvariantInfo, out result);
      return result;
    }

    /// <summary>
    /// Returns true only when the info text equals, exactly and case-sensitively, the string that
    /// SetInfoBool writes for true. Any other text, including the false string or a null result,
    /// gives false.
    /// </summary>
    public bool GetInfoBool(int id, string type)
    {
      return this.GetInfo(id, type, (ManagedResourceManager.InvokeDelegate) null) == am.aze(806420034);
    }

    /// <summary>
    /// Three-way decode of the info text as an integer. Text that does not parse, or parses below
    /// zero, gives null. 0 gives false, and any positive value gives true. For example, "-1" →
    /// null, "0" → false, "2" → true, "abc" → null.
    /// </summary>
    public bool? GetInfoOptBool(int id, string type)
    {
      int result;
      return !Utilities.TryParseInt32(this.GetInfo(id, type, (ManagedResourceManager.InvokeDelegate) null), out result) || result < 0 ? new bool?() : new bool?(result > 0);
    }

    /// <summary>
    /// Shorthand for the three-argument overload with allowLocal set to false.
    /// </summary>
    public DateTime GetInfoDate(int id, string type) => this.GetInfoDate(id, type, false);

    /// <summary>
    /// No parsing happens here. The raw info text and the allowLocal flag go straight to
    /// Utilities.ParsePdfDate, which decides the result for empty or malformed text.
    /// </summary>
    public DateTime GetInfoDate(int id, string type, bool allowLocal)
    {
      return Utilities.ParsePdfDate(this.GetInfo(id, type, (ManagedResourceManager.InvokeDelegate) null), allowLocal);
    }

    public void DeleteItem(int id)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.DeleteItem32(this.ptr, id);
      else
        NDoc.NativeMethods.DeleteItem64(this.ptr, id);
    }

    /// <summary>
    /// Runs the native conformance step with a managed conformer callback. Failure text comes back
    /// as a BSTR in outErr instead of as an exception, so callers must check outErr.
    /// </summary>
    public void MakeConformant(ManagedResourceManager.InvokeDelegate conformer, out string outErr)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.MakeConformant32(this.ptr, conformer, out outErr);
      else
        NDoc.NativeMethods.MakeConformant64(this.ptr, conformer, out outErr);
    }

    /// <summary>
    /// XPath.DemandWrite takes the path by ref and runs before anything native, so native Save
    /// receives the path as DemandWrite leaves it. The IntPtr-handle overload of the import is
    /// chosen, and IntPtr.Zero is passed as the handle.
    /// </summary>
    public void Save(string path, ManagedResourceManager.InvokeDelegate conformer, out string outErr)
    {
      XPath.DemandWrite(ref path);
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.Save32(this.ptr, path, IntPtr.Zero, conformer, out outErr);
      else
        NDoc.NativeMethods.Save64(this.ptr, path, IntPtr.Zero, conformer, out outErr);
    }

    /// <summary>
    /// remapIdList may be null, in which case its count goes as 0. The native buffer pointer is
    /// wrapped in an NMem only after the call returns. outLen is 64-bit, so lengths beyond
    /// int.MaxValue can be reported.
    /// </summary>
    public void GetData(
      ManagedResourceManager.InvokeDelegate conformer,
      int[] remapIdList,
      out NMem outData,
      out long outLen,
      out string outErr)
    {
      IntPtr num = IntPtr.Zero;
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.GetData32(this.ptr, conformer, remapIdList, remapIdList == null ? 0 : remapIdList.Length, out num, out outLen, out outErr);
      else
        NDoc.NativeMethods.GetData64(this.ptr, conformer, remapIdList, remapIdList == null ? 0 : remapIdList.Length, out num, out outLen, out outErr);
      outData = new NMem(num);
    }

    /// <summary>
    /// Sends a UTF-16 string with an explicit len for object id and remapId, and passes hex,
    /// noBreak and noRandom through unchanged. As in GetData, the returned buffer is wrapped in
    /// NMem, but the length here is an int.
    /// </summary>
    public void ConvertTextToData(
      int id,
      int remapId,
      string str,
      int len,
      bool hex,
      bool noBreak,
      bool noRandom,
      out NMem outData,
      out int outLen,
      out string outErr)
    {
      IntPtr num = IntPtr.Zero;
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ConvertTextToData32(this.ptr, id, remapId, str, len, hex, noBreak, noRandom, out num, out outLen, out outErr);
      else
        NDoc.NativeMethods.ConvertTextToData64(this.ptr, id, remapId, str, len, hex, noBreak, noRandom, out num, out outLen, out outErr);
      outData = new NMem(num);
    }

    /// <summary>
    /// Byte-array twin of ConvertTextToData. The text arrives as bytes and is passed as a pointer
    /// to the array for the call, with the same options and outputs.
    /// </summary>
    public void ConvertATextToData(
      int id,
      int remapId,
      byte[] str,
      int len,
      bool hex,
      bool noBreak,
      bool noRandom,
      out NMem outData,
      out int outLen,
      out string outErr)
    {
      IntPtr num = IntPtr.Zero;
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ConvertATextToData32(this.ptr, id, remapId, str, len, hex, noBreak, noRandom, out num, out outLen, out outErr);
      else
        NDoc.NativeMethods.ConvertATextToData64(this.ptr, id, remapId, str, len, hex, noBreak, noRandom, out num, out outLen, out outErr);
      outData = new NMem(num);
    }

    /// <summary>
    /// Defaults for the full overload: the starting revision comes from XUtils.SkipRevsToStart(0),
    /// and no validator is used.
    /// </summary>
    public void ReadPath(string path, string pw, int flags, out string outErr)
    {
      this.ReadPath(path, pw, flags, XUtils.SkipRevsToStart(0), (ManagedResourceManager.InvokeDelegate) null, out outErr);
    }

    /// <summary>
    /// Same defaults as the short ReadPath. A negative len is allowed and is resolved by the full
    /// byte[] overload.
    /// </summary>
    public void ReadData(byte[] data, int len, string pw, int flags, out string outErr)
    {
      this.ReadData(data, len, pw, flags, XUtils.SkipRevsToStart(0), (ManagedResourceManager.InvokeDelegate) null, out outErr);
    }

    /// <summary>
    /// XPath.DemandRead may rewrite path through its ref parameter before native code sees it. Read
    /// failures are reported through outErr, not thrown.
    /// </summary>
    public void ReadPath(
      string path,
      string pw,
      int flags,
      int startAtRevision,
      ManagedResourceManager.InvokeDelegate validator,
      out string outErr)
    {
      XPath.DemandRead(ref path);
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ReadPath32(this.ptr, path, pw, flags, startAtRevision, validator, out outErr);
      else
        NDoc.NativeMethods.ReadPath64(this.ptr, path, pw, flags, startAtRevision, validator, out outErr);
    }

    /// <summary>
    /// The array is passed to native code as a pointer to its elements, valid only for the duration
    /// of the call, so native code cannot keep it afterwards.
    /// </summary>
    public void ReadData(
      byte[] data,
      int len,
      string pw,
      int flags,
      int startAtRevision,
      ManagedResourceManager.InvokeDelegate validator,
      out string outErr)
    {
      // A negative len means the whole array. For a 500-byte array with len -1, 500 is sent. For a
      // null array, 0 is sent. A len of 0 or more passes unchanged and is widened to long for the
      // import.
      if (len < 0)
        len = data == null ? 0 : data.Length;
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ReadData32(this.ptr, data, (long) len, pw, flags, startAtRevision, validator, out outErr);
      else
        NDoc.NativeMethods.ReadData64(this.ptr, data, (long) len, pw, flags, startAtRevision, validator, out outErr);
    }

    /// <summary>
    /// Same native entry point as the byte[] overload, but over caller-managed memory. len is not
    /// adjusted here, so the caller supplies the exact byte count and keeps the memory valid for
    /// the call.
    /// </summary>
    public void ReadData(
      IntPtr data,
      long len,
      string pw,
      int flags,
      int startAtRevision,
      ManagedResourceManager.InvokeDelegate validator,
      out string outErr)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ReadData32(this.ptr, data, len, pw, flags, startAtRevision, validator, out outErr);
      else
        NDoc.NativeMethods.ReadData64(this.ptr, data, len, pw, flags, startAtRevision, validator, out outErr);
    }

    /// <summary>
    /// data is passed by ref, so the native call can write a different pointer value back into the
    /// caller's variable. The caller should read data again after the call. pos and len are 64-bit
    /// values.
    /// </summary>
    public void ReadDataAdopt(
      ref IntPtr data,
      long pos,
      long len,
      string pw,
      int flags,
      int startAtRevision,
      ManagedResourceManager.InvokeDelegate validator,
      out string outErr)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.ReadDataAdopt32(this.ptr, ref data, pos, len, pw, flags, startAtRevision, validator, out outErr);
      else
        NDoc.NativeMethods.ReadDataAdopt64(this.ptr, ref data, pos, len, pw, flags, startAtRevision, validator, out outErr);
    }

    /// <summary>
    /// Sends the text with its length, or 0 for null. The length is counted in UTF-16 code units,
    /// so "é" counts 1 and a character above U+FFFF counts 2.
    /// </summary>
    public void SetInfo(int id, string type, string info)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfo32(this.ptr, id, type, info, info == null ? 0 : info.Length);
      else
        NDoc.NativeMethods.SetInfo64(this.ptr, id, type, info, info == null ? 0 : info.Length);
    }

    /// <summary>
    /// Uses the char[] overload of the same NDoc_SetInfo export. len comes from the caller instead
    /// of from the array, so a larger buffer can be sent with only its first len characters
    /// counted.
    /// </summary>
    public void SetInfoArr(int id, string type, char[] info, int len)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfo32(this.ptr, id, type, info, len);
      else
        NDoc.NativeMethods.SetInfo64(this.ptr, id, type, info, len);
    }

    /// <summary>
    /// Third view of NDoc_SetInfo, through the StringBuilder overload. The builder's current
    /// Length, or 0 for null, is sent as the count.
    /// </summary>
    public void SetInfoBuilder(int id, string type, StringBuilder info)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfo32(this.ptr, id, type, info, info == null ? 0 : info.Length);
      else
        NDoc.NativeMethods.SetInfo64(this.ptr, id, type, info, info == null ? 0 : info.Length);
    }

    /// <summary>
    /// Watch the naming: NativeMethods.SetInfoInt32 and SetInfoInt64 are the 32-bit and 64-bit DLL
    /// imports of NDoc_SetInfoInt and both take an int. A 64-bit value goes through
    /// NDoc.SetInfoInt64, which calls SetInfoLong32 or SetInfoLong64, bound to NDoc_SetInfoInt64.
    /// </summary>
    public void SetInfoInt(int id, string type, int info)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfoInt32(this.ptr, id, type, info);
      else
        NDoc.NativeMethods.SetInfoInt64(this.ptr, id, type, info);
    }

    /// <summary>
    /// The long crosses as a native 64-bit integer, so a value such as 5000000000 arrives whole
    /// instead of being truncated as it would be through SetInfoInt.
    /// </summary>
    public void SetInfoInt64(int id, string type, long info)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfoLong32(this.ptr, id, type, info);
      else
        NDoc.NativeMethods.SetInfoLong64(this.ptr, id, type, info);
    }

    /// <summary>
    /// The double crosses as a native double, so no culture-dependent formatting happens in managed
    /// code. Compare GetInfoDouble, which reads values back as text under the invariant culture.
    /// </summary>
    public void SetInfoDouble(int id, string type, double info)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.SetInfoDouble32(this.ptr, id, type, info);
      else
        NDoc.NativeMethods.SetInfoDouble64(this.ptr, id, type, info);
    }

    /// <summary>
    /// Stores one of two fixed strings chosen by info through SetInfo. GetInfoBool recognises only
    /// the first of them as true.
    /// </summary>
    public void SetInfoBool(int id, string type, bool info)
    {
      this.SetInfo(id, type, info ? am.aze(806420034) : am.aze(806413196));
    }

    /// <summary>
    /// Three states map to three fixed strings: one reserved for null, then the same true and false
    /// strings that SetInfoBool uses.
    /// </summary>
    public void SetInfoOptBool(int id, string type, bool? info)
    {
      this.SetInfo(id, type, !info.HasValue ? am.aze(806719650) : (info.Value ? am.aze(806420034) : am.aze(806413196)));
    }

    /// <summary>
    /// Formats through Utilities.FormatPdfDate and stores the result as plain text with SetInfo.
    /// GetInfoDate reads it back through Utilities.ParsePdfDate.
    /// </summary>
    public void SetInfoDate(int id, string type, DateTime info)
    {
      this.SetInfo(id, type, Utilities.FormatPdfDate(info));
    }

    public void Clear()
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.Clear32(this.ptr);
      else
        NDoc.NativeMethods.Clear64(this.ptr);
    }

    /// <summary>
    /// Method-style accessor. Each call returns a new NEncryption wrapper over the pointer that
    /// get_Encryption gives back.
    /// </summary>
    public NEncryption get_Encryption()
    {
      return new NEncryption(false, Product.Uses32Bit ? NDoc.NativeMethods.GetEncryption32(this.ptr) : NDoc.NativeMethods.GetEncryption64(this.ptr));
    }

    /// <summary>
    /// Only docToAdd's pointer crosses to native code. The managed docToAdd value is neither
    /// deleted nor changed here.
    /// </summary>
    public void Append(NDoc docToAdd)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.Append32(this.ptr, docToAdd.ptr);
      else
        NDoc.NativeMethods.Append64(this.ptr, docToAdd.ptr);
    }

    /// <summary>
    /// Write-only in managed code, although a native get_Options import is declared. The string is
    /// passed as UTF-16 and interpreted natively. Units below follows the same pattern.
    /// </summary>
    public string Options
    {
      set
      {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutOptions32(this.ptr, value);
        else
          NDoc.NativeMethods.PutOptions64(this.ptr, value);
      }
    }

    public string Units
    {
      set
      {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutUnits32(this.ptr, value);
        else
          NDoc.NativeMethods.PutUnits64(this.ptr, value);
      }
    }

    /// <summary>
    /// The bool uses default P/Invoke marshalling, a 4-byte Win32 BOOL, because the get and put
    /// imports specify no MarshalAs.
    /// </summary>
    public bool TopDown
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetTopDown32(this.ptr) : NDoc.NativeMethods.GetTopDown64(this.ptr);
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutTopDown32(this.ptr, value);
        else
          NDoc.NativeMethods.PutTopDown64(this.ptr, value);
      }
    }

    /// <summary>
    /// Method-style accessor like get_Encryption. Each call makes a new NSoup wrapper over the
    /// returned pointer.
    /// </summary>
    public NSoup get_Soup()
    {
      return new NSoup(false, Product.Uses32Bit ? NDoc.NativeMethods.GetSoup32(this.ptr) : NDoc.NativeMethods.GetSoup64(this.ptr));
    }

    /// <summary>
    /// Plain int round trip to get_ColorSpace and put_ColorSpace. Converting the int to a colour
    /// space happens natively.
    /// </summary>
    public int ColorSpace
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetColorSpace32(this.ptr) : NDoc.NativeMethods.GetColorSpace64(this.ptr);
      set
      {
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutColorSpace32(this.ptr, value);
        else
          NDoc.NativeMethods.PutColorSpace64(this.ptr, value);
      }
    }

    /// <summary>
    /// No get_FontStore import exists. The getter calls put_FontStore with a zero store and a zero
    /// callback and wraps the pointer it returns. SetFontStore uses the other put_FontStore
    /// overload.
    /// </summary>
    public NFontStore FontStore
    {
      get
      {
        return new NFontStore(false, Product.Uses32Bit ? NDoc.NativeMethods.PutFontStore32(this.ptr, IntPtr.Zero, IntPtr.Zero) : NDoc.NativeMethods.PutFontStore64(this.ptr, IntPtr.Zero, IntPtr.Zero));
      }
    }

    /// <summary>
    /// store.P is copied into a local that is passed by ref, so any pointer the native call writes
    /// back lands in num and is not stored into store. The export's return value is discarded.
    /// addFont is marshalled as a function pointer and follows the lifetime rule noted at SetHost.
    /// </summary>
    public void SetFontStore(NFontStore store, GeckoWorker.ReturnString addFont)
    {
      IntPtr num = store.P;
      if (Product.Uses32Bit)
        NDoc.NativeMethods.PutFontStore32(this.ptr, ref num, addFont);
      else
        NDoc.NativeMethods.PutFontStore64(this.ptr, ref num, addFont);
    }

    /// <summary>
    /// The whole array goes across with index and count beside it, rather than being sliced here.
    /// The aggressive flag passes through unchanged.
    /// </summary>
    public void RemapPagesIntArray(int[] pages, int index, int count, bool aggressive)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.RemapPagesIntArray32(this.ptr, pages, index, count, aggressive);
      else
        NDoc.NativeMethods.RemapPagesIntArray64(this.ptr, pages, index, count, aggressive);
    }

    public void MakeFieldsUnique(string token)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.MakeFieldsUnique32(this.ptr, token);
      else
        NDoc.NativeMethods.MakeFieldsUnique64(this.ptr, token);
    }

    /// <summary>
    /// As in Save, XPath.DemandWrite runs on the path before native code sees it. adjustOpts and
    /// the prepare callback pass through, and errors come back in outErr.
    /// </summary>
    public void RenderSave(string path, bool adjustOpts, ManagedDelegate prepare, out string outErr)
    {
      XPath.DemandWrite(ref path);
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.RenderSave32(this.ptr, path, adjustOpts, prepare, out outErr);
      else
        NDoc.NativeMethods.RenderSave64(this.ptr, path, adjustOpts, prepare, out outErr);
    }

    /// <summary>
    /// Hands back raw pointers, outData with outLen and outRef, without wrapping them, unlike
    /// GetData, which wraps its buffer in NMem. inData and inLen are passed as a pinned array with
    /// an explicit length.
    /// </summary>
    public void RenderGetData(
      string path,
      bool adjustOpts,
      byte[] inData,
      int inLen,
      out IntPtr outData,
      out int outLen,
      out IntPtr outRef,
      out string outErr)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.RenderGetData32(this.ptr, path, adjustOpts, inData, inLen, out outData, out outLen, out outRef, out outErr);
      else
        NDoc.NativeMethods.RenderGetData64(this.ptr, path, adjustOpts, inData, inLen, out outData, out outLen, out outRef, out outErr);
    }

    /// <summary>
    /// Native code writes into memory that the caller owns at scan0, described by pixelFormat,
    /// width, height and stride. Rows lie stride bytes apart, so 200 rows at stride 800 span 800 ×
    /// 200 = 160000 bytes, and the buffer must cover that.
    /// </summary>
    public void RenderGetBitmap(
      int pixelFormat,
      int width,
      int height,
      int stride,
      IntPtr scan0,
      out string outErr)
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit)
        NDoc.NativeMethods.RenderGetBitmap32(this.ptr, pixelFormat, width, height, stride, scan0, out outErr);
      else
        NDoc.NativeMethods.RenderGetBitmap64(this.ptr, pixelFormat, width, height, stride, scan0, out outErr);
    }

    /// <summary>
    /// Returns a raw pointer and an unsigned 64-bit length with no wrapper. Nothing in this method
    /// frees that memory.
    /// </summary>
    public void GetUnderlyingStreamData(out IntPtr outData, out ulong outLen)
    {
      if (Product.Uses32Bit)
        NDoc.NativeMethods.GetUnderlyingStreamData32(this.ptr, out outData, out outLen);
      else
        NDoc.NativeMethods.GetUnderlyingStreamData64(this.ptr, out outData, out outLen);
    }

    /// <summary>
    /// Maps to exports named GetPatternID and PutPatternID, not the get_ and put_ style used by the
    /// other properties, which matters when matching these to the DLL's export names.
    /// </summary>
    public int PatternID
    {
      get => Product.Uses32Bit ? NDoc.NativeMethods.GetPatternID32(this.ptr) : NDoc.NativeMethods.GetPatternID64(this.ptr);
      set
      {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
          NDoc.NativeMethods.PutPatternID32(this.ptr, value);
        else
          NDoc.NativeMethods.PutPatternID64(this.ptr, value);
      }
    }

    /// <summary>
    /// A plain holder with public fields and no behaviour. Points come either as a double array
    /// with a separate Count or as an IList&lt;double&gt;, together with a Text string.
    /// </summary>
    private sealed class PolyData
    {
      public double[] Points;
      public int Count;
      public string Text;
      public IList<double> PointList;

      public PolyData()
      {
      }
    }

    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the runtime's per-call stack walk for unmanaged-code
    /// permission under .NET Framework code access security. Every import below uses Cdecl, UTF-16
    /// strings, ExactSpelling (no A or W suffix search) and SetLastError, so
    /// Marshal.GetLastWin32Error reflects the native call. Each entry point is declared twice, one
    /// per DLL, with a 32 or 64 suffix on the managed name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
      /// <summary>
      /// func is a GFunc delegate. The marshaller passes a function pointer that stays valid only
      /// while the delegate object is reachable from managed code.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GenericCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericCallback32(GFunc func, IntPtr data);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GenericCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericCallback64(GFunc func, IntPtr data);

      /// <summary>
      /// Here func is already a raw function pointer. Each string is paired with an explicit
      /// length, so native code is told how many UTF-16 units to read.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GenericStrCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericStrCallback32(
        IntPtr func,
        int id,
        IntPtr data,
        string str1,
        int len1,
        string str2,
        int len2);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GenericStrCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericStrCallback64(
        IntPtr func,
        int id,
        IntPtr data,
        string str1,
        int len1,
        string str2,
        int len2);

      /// <summary>
      /// The byte array is pinned for the call, and offset and length tell native code which part
      /// to use.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GenericDataCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericDataCallback32(IntPtr func, IntPtr data, byte[] bytes, int offset, int length);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GenericDataCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GenericDataCallback64(IntPtr func, IntPtr data, byte[] bytes, int offset, int length);

      /// <summary>
      /// Pixel data arrives as a raw pointer described by format, width, height and stride, the
      /// same layout values that RenderGetBitmap takes.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_BitmapCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr BitmapCallback32(
        IntPtr func,
        int format,
        int width,
        int height,
        int stride,
        IntPtr bits);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_BitmapCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr BitmapCallback64(
        IntPtr func,
        int format,
        int width,
        int height,
        int stride,
        IntPtr bits);

      /// <summary>
      /// UnicodeBidiClass comes back as the enum's underlying integer. A value with no named member
      /// still converts without error.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern UnicodeBidiClass GetUnicodeBidiClass32(IntPtr owner, uint ch);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern UnicodeBidiClass GetUnicodeBidiClass64(IntPtr owner, uint ch);

      /// <summary>
      /// owner is the process-wide ManagedInvoke.Data pointer in the static RenderFreeData wrapper,
      /// not a document.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_RenderFreeData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderFreeData32(IntPtr owner, IntPtr data);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_RenderFreeData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderFreeData64(IntPtr owner, IntPtr data);

      /// <summary>
      /// The input is a managed array with offset and length. The output is a native pointer and an
      /// int length, and the int return value is passed back as is.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_DecompressFlate", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int DecompressFlate32(IntPtr doc, byte[] data, int offset, int length, int flags, out IntPtr outData, out int outLen);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_DecompressFlate", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int DecompressFlate64(IntPtr doc, byte[] data, int offset, int length, int flags, out IntPtr outData, out int outLen);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_New", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr New32(IntPtr owner);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_New", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr New64(IntPtr owner);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Delete32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Delete64(IntPtr doc);

      /// <summary>
      /// The HtmlCallback delegate becomes a function pointer. Its own parameters are converted as
      /// declared on the delegate type: LPWStr for the name and IDispatch for the page object.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetHost", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetHost32(IntPtr doc, NDoc.HtmlCallback host);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetHost", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetHost64(IntPtr doc, NDoc.HtmlCallback host);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetHtmlEmbedCallback32(IntPtr doc, NDoc.HtmlEmbedCallback callback);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetHtmlEmbedCallback64(IntPtr doc, NDoc.HtmlEmbedCallback callback);

      /// <summary>
      /// HtmlParameterStruct[] is marshalled by the default rules for that struct type. removeCount
      /// and paramCount travel separately from their arrays.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_UpdateHtmlParams", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void UpdateHtmlParams32(
        IntPtr doc,
        string baseUrl,
        IntPtr parameters,
        int[] removeList,
        int removeCount,
        int paramSize,
        HtmlParameterStruct[] paramList,
        int paramCount,
        IntPtr extraParam);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_UpdateHtmlParams", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void UpdateHtmlParams64(
        IntPtr doc,
        string baseUrl,
        IntPtr parameters,
        int[] removeList,
        int removeCount,
        int paramSize,
        HtmlParameterStruct[] paramList,
        int paramCount,
        IntPtr extraParam);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Page", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPage32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Page", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPage64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Page", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPage32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Page", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPage64(IntPtr doc, int value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Width", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern double GetWidth32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Width", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern double GetWidth64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Width", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutWidth32(IntPtr doc, double value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Width", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutWidth64(IntPtr doc, double value);

      /// <summary>
      /// Sub-object getters such as this return bare IntPtr values. Wrapping into NColor, NPoint,
      /// NRect and similar happens in the NDoc properties.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Color", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetColor32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Color", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetColor64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Color", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutColor32(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Color", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutColor64(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Pos", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetPos32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Pos", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetPos64(IntPtr doc);

      /// <summary>
      /// Two pointers go in one call, so the point and the rectangle reach native code together.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Pos", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPos32(IntPtr doc, IntPtr pos, IntPtr rect);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Pos", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPos64(IntPtr doc, IntPtr pos, IntPtr rect);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Rect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetRect32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Rect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetRect64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Rect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutRect32(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Rect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutRect64(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_MediaBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetMediaBox32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_MediaBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetMediaBox64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_MediaBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutMediaBox32(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_MediaBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutMediaBox64(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_CropBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetCropBox32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_CropBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetCropBox64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_CropBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutCropBox32(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_CropBox", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutCropBox64(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_RenderOpts", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetRenderOpts32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_RenderOpts", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetRenderOpts64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_TextStyle", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetTextStyle32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_TextStyle", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetTextStyle64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Transform", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetTransform32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Transform", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetTransform64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Transform", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutTransform32(IntPtr doc, IntPtr value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Transform", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutTransform64(IntPtr doc, IntPtr value);

      /// <summary>
      /// With MarshalAs BStr on the return value, the marshaller copies the BSTR into a managed
      /// string and then frees it with SysFreeString, so the native side must allocate it with
      /// SysAllocString.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetLicense32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_License", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetLicense64(IntPtr doc);

      /// <summary>
      /// Returns a plain int rather than a pointer, like get_Outline below.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Root", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetRoot32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Root", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetRoot64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Outline", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetOutline32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Outline", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetOutline64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Layer", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetLayer32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Layer", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetLayer64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Layer", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutLayer32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Layer", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutLayer64(IntPtr doc, int value);

      /// <summary>
      /// Count companion to get_Layer and put_Layer, returned as an int.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_LayerCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetLayerCount32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_LayerCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetLayerCount64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddPage", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPage32(IntPtr doc, int page);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddPage", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPage64(IntPtr doc, int page);

      /// <summary>
      /// context is an opaque pointer. flag crosses as a 4-byte BOOL because no MarshalAs is given.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddFont", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddFont32(IntPtr doc, IntPtr context, string name, string options, bool flag);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddFont", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddFont64(IntPtr doc, IntPtr context, string name, string options, bool flag);

      /// <summary>
      /// The text goes with an explicit length in UTF-16 code units rather than relying on the
      /// string's terminator.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddText32(IntPtr doc, string text, int length);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddText64(IntPtr doc, string text, int length);

      /// <summary>
      /// Like AddText, with an extra chainId int passed through.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddHtml", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddHtml32(IntPtr doc, string html, int length, int chainId);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddHtml", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddHtml64(IntPtr doc, string html, int length, int chainId);

      /// <summary>
      /// position is ref, so the int is copied in and copied back after the call, and native code
      /// can update it. addItem is an NAtom.AddItem delegate marshalled as a function pointer.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_MeasureText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern double MeasureText32(
        IntPtr doc,
        IntPtr style,
        string text,
        int length,
        double value1,
        double value2,
        double value3,
        bool flag1,
        bool flag2,
        double value4,
        bool flag3,
        int option1,
        int option2,
        int option3,
        ref int position,
        NAtom.AddItem addItem);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_MeasureText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern double MeasureText64(
        IntPtr doc,
        IntPtr style,
        string text,
        int length,
        double value1,
        double value2,
        double value3,
        bool flag1,
        bool flag2,
        double value4,
        bool flag3,
        int option1,
        int option2,
        int option3,
        ref int position,
        NAtom.AddItem addItem);

      /// <summary>
      /// Fit variants of text and HTML take the same (doc, text, length) shape as AddText.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_FitText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FitText32(IntPtr doc, string text, int length);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_FitText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FitText64(IntPtr doc, string text, int length);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_FitHtml", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FitHtml32(IntPtr doc, string html, int length);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_FitHtml", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FitHtml64(IntPtr doc, string html, int length);

      /// <summary>
      /// Takes two callback-and-context pairs, writeStream with streamContext and writeString with
      /// stringContext. The context pointers pass through untouched, and WriteStringDelegate's last
      /// parameter has room to receive such a context back.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_FormatString", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FormatString32(
        IntPtr doc,
        string format,
        int length,
        IntPtr obj,
        string text,
        bool flag1,
        bool flag2,
        bool flag3,
        bool flag4,
        IntPtr data,
        double value1,
        int option,
        double value2,
        double value3,
        double value4,
        double value5,
        NIndirectObject.WriteStreamDelegate writeStream,
        IntPtr streamContext,
        NDoc.WriteStringDelegate writeString,
        IntPtr stringContext);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_FormatString", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FormatString64(
        IntPtr doc,
        string format,
        int length,
        IntPtr obj,
        string text,
        bool flag1,
        bool flag2,
        bool flag3,
        bool flag4,
        IntPtr data,
        double value1,
        int option,
        double value2,
        double value3,
        double value4,
        double value5,
        NIndirectObject.WriteStreamDelegate writeStream,
        IntPtr streamContext,
        NDoc.WriteStringDelegate writeString,
        IntPtr stringContext);

      /// <summary>
      /// Both endpoints go as four doubles, and the int result comes back unchanged.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddLine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddLine32(IntPtr doc, double x1, double y1, double x2, double y2);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddLine", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddLine64(IntPtr doc, double x1, double y1, double x2, double y2);

      /// <summary>
      /// The out string is a BSTR. The native side allocates the error text, and the marshaller
      /// copies it and then frees it.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageData32(
        IntPtr doc,
        byte[] data,
        int length,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageData64(
        IntPtr doc,
        byte[] data,
        int length,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// AddImagePath and AddImageFile below have identical managed signatures but bind different
      /// entry points, so swapping the two calls changes which export runs.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImagePath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImagePath32(
        IntPtr doc,
        string path,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImagePath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImagePath64(
        IntPtr doc,
        string path,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageFile", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageFile32(
        IntPtr doc,
        string path,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageFile", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageFile64(
        IntPtr doc,
        string path,
        int frame,
        bool flag,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Takes three callbacks: an invoker, a download delegate and an operation callback. Each is
      /// marshalled as a function pointer that depends on its delegate staying reachable.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageUrl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageUrl32(
        IntPtr doc,
        string url,
        string text,
        int option1,
        int option2,
        int option3,
        ManagedResourceManager.InvokeDelegate invoker,
        DocAddMSHtml.DownloadResourceDelegate download,
        OperationCallbackDelegate callback,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageUrl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageUrl64(
        IntPtr doc,
        string url,
        string text,
        int option1,
        int option2,
        int option3,
        ManagedResourceManager.InvokeDelegate invoker,
        DocAddMSHtml.DownloadResourceDelegate download,
        OperationCallbackDelegate callback,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// The content travels as a byte array with an explicit length, together with two doubles, an
      /// option, a managed callback and an opaque context pointer.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageUrlGecko", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageUrlGecko32(
        IntPtr doc,
        double value1,
        double value2,
        byte[] data,
        int length,
        int option,
        ManagedDelegate callback,
        IntPtr context,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageUrlGecko", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageUrlGecko64(
        IntPtr doc,
        double value1,
        double value2,
        byte[] data,
        int length,
        int option,
        ManagedDelegate callback,
        IntPtr context,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// AddImageID, AddImageCopy and AddImageToChain all take just one int id and return an int.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageID32(IntPtr doc, int id);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageID64(IntPtr doc, int id);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageCopy", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageCopy32(IntPtr doc, int id);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageCopy", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageCopy64(IntPtr doc, int id);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageToChain", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageToChain32(IntPtr doc, int id);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageToChain", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageToChain64(IntPtr doc, int id);

      /// <summary>
      /// The three bool flags each cross as a 4-byte BOOL, and error text comes back as a BSTR.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageObj", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageObj32(
        IntPtr doc,
        IntPtr obj,
        bool flag1,
        bool flag2,
        bool flag3,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageObj", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageObj64(
        IntPtr doc,
        IntPtr obj,
        bool flag1,
        bool flag2,
        bool flag3,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// state is IntPtr.Zero when called through the three-argument managed AddImageDoc.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageDoc", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageDoc32(IntPtr doc, IntPtr srcDoc, int page, IntPtr rect, bool flag, IntPtr state);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageDoc", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageDoc64(IntPtr doc, IntPtr srcDoc, int page, IntPtr rect, bool flag, IntPtr state);

      /// <summary>
      /// Returns the kind of state pointer that AddImageDoc takes and that AddImageDocStateDestroy
      /// receives.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageDocStateCreate", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr AddImageDocStateCreate32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageDocStateCreate", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr AddImageDocStateCreate64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void AddImageDocStateDestroy32(IntPtr doc, IntPtr state);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void AddImageDocStateDestroy64(IntPtr doc, IntPtr state);

      /// <summary>
      /// map is ref, so native code can replace the caller's pointer, and the int return comes back
      /// alongside it.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageDocStateGetMap32(IntPtr doc, IntPtr state, ref IntPtr map);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddImageDocStateGetMap64(IntPtr doc, IntPtr state, ref IntPtr map);

      /// <summary>
      /// Returns the info text as a BSTR-backed string. Apart from GetInfoInt, the typed getters in
      /// this struct pass a null validator to GetInfo.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetInfo32(
        IntPtr doc,
        int id,
        string type,
        ManagedResourceManager.InvokeDelegate validator);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetInfo64(
        IntPtr doc,
        int id,
        string type,
        ManagedResourceManager.InvokeDelegate validator);

      /// <summary>
      /// Two radii and a flag, with an int result. FillRect below takes the same radii without the
      /// flag.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_FrameRect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FrameRect32(IntPtr doc, double radiusX, double radiusY, bool flag);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_FrameRect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FrameRect64(IntPtr doc, double radiusX, double radiusY, bool flag);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_FillRect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FillRect32(IntPtr doc, double radiusX, double radiusY);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_FillRect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int FillRect64(IntPtr doc, double radiusX, double radiusY);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_DeleteItem", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void DeleteItem32(IntPtr doc, int id);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_DeleteItem", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void DeleteItem64(IntPtr doc, int id);

      /// <summary>
      /// The conformer delegate is marshalled for the duration of the call, and any error text
      /// returns as a BSTR.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_MakeConformant", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void MakeConformant32(
        IntPtr doc,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_MakeConformant", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void MakeConformant64(
        IntPtr doc,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// First view of NDoc_Save, with a raw IntPtr handle and no return value. This is the
      /// overload the managed Save calls.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Save32(
        IntPtr doc,
        string path,
        IntPtr handle,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Save64(
        IntPtr doc,
        string path,
        IntPtr handle,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Second view of the same NDoc_Save entry point, with the handle typed as SafeFileHandle and
      /// a long return. The marshaller adds a reference to the SafeHandle for the duration of the
      /// call, so it cannot be closed while the call runs.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern long Save32(
        IntPtr doc,
        string path,
        SafeFileHandle handle,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern long Save64(
        IntPtr doc,
        string path,
        SafeFileHandle handle,
        ManagedResourceManager.InvokeDelegate conformer,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// remapIdCount is passed separately from the array. The managed GetData sends 0 when the
      /// list is null.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void GetData32(
        IntPtr doc,
        ManagedResourceManager.InvokeDelegate conformer,
        int[] remapIdList,
        int remapIdCount,
        out IntPtr outData,
        out long outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void GetData64(
        IntPtr doc,
        ManagedResourceManager.InvokeDelegate conformer,
        int[] remapIdList,
        int remapIdCount,
        out IntPtr outData,
        out long outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// The text goes as a UTF-16 string with an explicit len. The output pointer and int length
      /// come back by out.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ConvertTextToData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ConvertTextToData32(
        IntPtr doc,
        int id,
        int remapId,
        string str,
        int len,
        bool hex,
        bool noBreak,
        bool noRandom,
        out IntPtr outData,
        out int outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ConvertTextToData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ConvertTextToData64(
        IntPtr doc,
        int id,
        int remapId,
        string str,
        int len,
        bool hex,
        bool noBreak,
        bool noRandom,
        out IntPtr outData,
        out int outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Byte-array form of the conversion, matching the managed ConvertATextToData.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ConvertATextToData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ConvertATextToData32(
        IntPtr doc,
        int id,
        int remapId,
        byte[] str,
        int len,
        bool hex,
        bool noBreak,
        bool noRandom,
        out IntPtr outData,
        out int outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ConvertATextToData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ConvertATextToData64(
        IntPtr doc,
        int id,
        int remapId,
        byte[] str,
        int len,
        bool hex,
        bool noBreak,
        bool noRandom,
        out IntPtr outData,
        out int outLen,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// path and pw are UTF-16 strings, and startAtRevision and validator pass through unchanged.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ReadPath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadPath32(
        IntPtr doc,
        string path,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ReadPath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadPath64(
        IntPtr doc,
        string path,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Two imports share NDoc_ReadData: this one takes a managed byte array, pinned for the call,
      /// and the one below takes a raw IntPtr. Both take len as a long.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadData32(
        IntPtr doc,
        byte[] data,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadData64(
        IntPtr doc,
        byte[] data,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadData32(
        IntPtr doc,
        IntPtr data,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadData64(
        IntPtr doc,
        IntPtr data,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// ref data allows native code to write a new pointer value back. pos and len are both
      /// 64-bit.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ReadDataAdopt", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadDataAdopt32(
        IntPtr doc,
        ref IntPtr data,
        long pos,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ReadDataAdopt", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void ReadDataAdopt64(
        IntPtr doc,
        ref IntPtr data,
        long pos,
        long len,
        string pw,
        int flags,
        int startAtRevision,
        ManagedResourceManager.InvokeDelegate validator,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Like AddFont, with three BOOL flags instead of one.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_EmbedFont", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int EmbedFont32(IntPtr doc, IntPtr context, string name, string options, bool flag1, bool flag2, bool flag3);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_EmbedFont", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int EmbedFont64(IntPtr doc, IntPtr context, string name, string options, bool flag1, bool flag2, bool flag3);

      /// <summary>
      /// Three managed views of NDoc_SetInfo follow, taking a string, a char[] and a StringBuilder.
      /// Each sends UTF-16 text with an explicit length.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo32(IntPtr doc, int id, string type, string info, int len);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo64(IntPtr doc, int id, string type, string info, int len);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo32(IntPtr doc, int id, string type, char[] info, int len);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo64(IntPtr doc, int id, string type, char[] info, int len);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo32(IntPtr doc, int id, string type, StringBuilder info, int len);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfo64(IntPtr doc, int id, string type, StringBuilder info, int len);

      /// <summary>
      /// Despite the suffix, both SetInfoInt32 and SetInfoInt64 bind NDoc_SetInfoInt and take a
      /// 32-bit int. The suffix names the DLL, not the value width.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfoInt", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoInt32(IntPtr doc, int id, string type, int info);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfoInt", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoInt64(IntPtr doc, int id, string type, int info);

      /// <summary>
      /// SetInfoLong32 and SetInfoLong64 bind NDoc_SetInfoInt64 and take a 64-bit long.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfoInt64", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoLong32(IntPtr doc, int id, string type, long info);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfoInt64", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoLong64(IntPtr doc, int id, string type, long info);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_SetInfoDouble", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoDouble32(IntPtr doc, int id, string type, double info);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_SetInfoDouble", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void SetInfoDouble64(IntPtr doc, int id, string type, double info);

      /// <summary>
      /// open crosses as a 4-byte BOOL, and the int result comes back unchanged.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddBookmark", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddBookmark32(IntPtr doc, string path, bool open);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddBookmark", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddBookmark64(IntPtr doc, string path, bool open);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddObject", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddObject32(IntPtr doc, string text);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddObject", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddObject64(IntPtr doc, string text);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Flatten", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int Flatten32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Flatten", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int Flatten64(IntPtr doc, int value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Clear", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Clear32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Clear", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Clear64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddGrid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddGrid32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddGrid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddGrid64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_PageNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageNumber32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_PageNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageNumber64(IntPtr doc);

      /// <summary>
      /// Unlike most put_ exports here, put_PageNumber returns an int.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_PageNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int PutPageNumber32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_PageNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int PutPageNumber64(IntPtr doc, int value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_PageCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageCount32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_PageCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageCount64(IntPtr doc);

      /// <summary>
      /// GetPageByNumber and GetPageNumberByID below are the two directions between a page number
      /// and an id.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetPageByNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageByNumber32(IntPtr doc, int number);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetPageByNumber", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageByNumber64(IntPtr doc, int number);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetPageNumberByID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageNumberByID32(IntPtr doc, int id);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetPageNumberByID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPageNumberByID64(IntPtr doc, int id);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Encryption", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetEncryption32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Encryption", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetEncryption64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_Append", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Append32(IntPtr doc, IntPtr docToAdd);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_Append", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void Append64(IntPtr doc, IntPtr docToAdd);

      /// <summary>
      /// Six doubles for the angles, centre and radii, plus a filled BOOL.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddArc", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddArc32(
        IntPtr doc,
        double startAngle,
        double endAngle,
        double centerX,
        double centerY,
        double radiusX,
        double radiusY,
        bool filled);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddArc", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddArc64(
        IntPtr doc,
        double startAngle,
        double endAngle,
        double centerX,
        double centerY,
        double radiusX,
        double radiusY,
        bool filled);

      /// <summary>
      /// BSTR return, so the marshaller frees the native string after copying it.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Options", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetOptions32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Options", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetOptions64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Options", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutOptions32(IntPtr doc, string value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Options", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutOptions64(IntPtr doc, string value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Units", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetUnits32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Units", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string GetUnits64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_Units", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutUnits32(IntPtr doc, string value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_Units", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutUnits64(IntPtr doc, string value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_TopDown", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern bool GetTopDown32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_TopDown", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern bool GetTopDown64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_TopDown", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutTopDown32(IntPtr doc, bool value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_TopDown", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutTopDown64(IntPtr doc, bool value);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_Soup", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetSoup32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_Soup", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr GetSoup64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetColorSpace32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetColorSpace64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutColorSpace32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutColorSpace64(IntPtr doc, int value);

      /// <summary>
      /// Two views of NDoc_put_FontStore. This raw-pointer form is what the FontStore getter calls
      /// with zeros. The ref form below, with a GeckoWorker.ReturnString callback, is what
      /// SetFontStore calls.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr PutFontStore32(IntPtr doc, IntPtr store, IntPtr addFont);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr PutFontStore64(IntPtr doc, IntPtr store, IntPtr addFont);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr PutFontStore32(IntPtr doc, ref IntPtr store, GeckoWorker.ReturnString addFont);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr PutFontStore64(IntPtr doc, ref IntPtr store, GeckoWorker.ReturnString addFont);

      /// <summary>
      /// Error text comes back as a BSTR, and the int result comes back unchanged.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddColorSpaceFile", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddColorSpaceFile32(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddColorSpaceFile", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddColorSpaceFile64(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddColorSpaceSpot", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddColorSpaceSpot32(IntPtr doc, string name, string color);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddColorSpaceSpot", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddColorSpaceSpot64(IntPtr doc, string name, string color);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddOval", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddOval32(IntPtr doc, bool filled);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddOval", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddOval64(IntPtr doc, bool filled);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddPie", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPie32(IntPtr doc, double startAngle, double endAngle, bool filled);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddPie", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPie64(IntPtr doc, double startAngle, double endAngle, bool filled);

      /// <summary>
      /// The array is pinned, and index and count are passed beside it rather than used to slice
      /// the array.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddPolyDoubleArray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPolyDoubleArray32(
        IntPtr doc,
        double[] points,
        int index,
        int count,
        bool filled);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddPolyDoubleArray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPolyDoubleArray64(
        IntPtr doc,
        double[] points,
        int index,
        int count,
        bool filled);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_RemapPagesIntArray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RemapPagesIntArray32(IntPtr doc, int[] pages, int index, int count, bool aggressive);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_RemapPagesIntArray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RemapPagesIntArray64(IntPtr doc, int[] pages, int index, int count, bool aggressive);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_MakeFieldsUnique", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void MakeFieldsUnique32(IntPtr doc, string token);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_MakeFieldsUnique", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void MakeFieldsUnique64(IntPtr doc, string token);

      /// <summary>
      /// prepare is a ManagedDelegate marshalled as a function pointer for the call.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_RenderSave", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderSave32(
        IntPtr doc,
        string path,
        bool adjustOpts,
        ManagedDelegate prepare,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_RenderSave", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderSave64(
        IntPtr doc,
        string path,
        bool adjustOpts,
        ManagedDelegate prepare,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Output pointers come back raw. The managed RenderGetData returns them unwrapped.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_RenderGetData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderGetData32(
        IntPtr doc,
        string path,
        bool adjustOpts,
        byte[] inData,
        int inLen,
        out IntPtr outData,
        out int outLen,
        out IntPtr outRef,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_RenderGetData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderGetData64(
        IntPtr doc,
        string path,
        bool adjustOpts,
        byte[] inData,
        int inLen,
        out IntPtr outData,
        out int outLen,
        out IntPtr outRef,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_RenderGetBitmap", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderGetBitmap32(
        IntPtr doc,
        int pixelFormat,
        int width,
        int height,
        int stride,
        IntPtr scan0,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_RenderGetBitmap", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void RenderGetBitmap64(
        IntPtr doc,
        int pixelFormat,
        int width,
        int height,
        int stride,
        IntPtr scan0,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// The length is an unsigned 64-bit value, so it maps to ulong rather than long.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void GetUnderlyingStreamData32(IntPtr doc, out IntPtr outData, out ulong outLen);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void GetUnderlyingStreamData64(IntPtr doc, out IntPtr outData, out ulong outLen);

      /// <summary>
      /// Generic dispatcher: id, method and option ints plus an args string, with a BSTR result and
      /// a BSTR error out. InvokeStaticMethod below has the same shape.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_InvokeMethod", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string InvokeMethod32(
        IntPtr doc,
        int id,
        int method,
        int option,
        string args,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_InvokeMethod", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string InvokeMethod64(
        IntPtr doc,
        int id,
        int method,
        int option,
        string args,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_InvokeStaticMethod", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string InvokeStaticMethod32(
        IntPtr doc,
        int id,
        int method,
        int option,
        string args,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_InvokeStaticMethod", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern string InvokeStaticMethod64(
        IntPtr doc,
        int id,
        int method,
        int option,
        string args,
        [MarshalAs(UnmanagedType.BStr)] out string outErr);

      /// <summary>
      /// Returns a raw pointer, with failure text as a BSTR out.
      /// </summary>
      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_CreatePageRender", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr CreatePageRender32(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_CreatePageRender", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern IntPtr CreatePageRender64(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_AddPattern", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPattern32(IntPtr doc, IntPtr pattern, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_AddPattern", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int AddPattern64(IntPtr doc, IntPtr pattern, [MarshalAs(UnmanagedType.BStr)] out string outErr);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_GetPatternID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPatternID32(IntPtr doc);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_GetPatternID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern int GetPatternID64(IntPtr doc);

      [DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_PutPatternID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPatternID32(IntPtr doc, int value);

      [DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_PutPatternID", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
      public static extern void PutPatternID64(IntPtr doc, int value);
    }

    /// <summary>
    /// The only member starts at 1, so default(ContentStreamType), which is 0, matches no named
    /// member.
    /// </summary>
    public enum ContentStreamType
    {
      SwfVector = 1,
    }

    /// <summary>
    /// Native-to-managed callback. Lists arrive as pointer-and-count pairs for int32, double,
    /// string and pointer values. The result and error text both cross as BSTRs, so the marshaller
    /// allocates them for native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string GetContentStreamDelegate(
      NDoc.ContentStreamType type,
      IntPtr pDoc,
      int pageId,
      IntPtr pStreamObj,
      IntPtr pDictObj,
      IntPtr pRect,
      IntPtr pTransform,
      IntPtr int32List,
      int int32Count,
      IntPtr doubleList,
      int doubleCount,
      IntPtr stringList,
      int stringCount,
      IntPtr ptrList,
      int ptrCount,
      [MarshalAs(UnmanagedType.BStr)] out string outErr);

    /// <summary>
    /// Native code calls this with the name as a UTF-16 string and the page as a COM IDispatch
    /// object, which reaches managed code as an object.
    /// </summary>
    public delegate void HtmlCallback(
      [MarshalAs(UnmanagedType.LPWStr)] string name,
      [MarshalAs(UnmanagedType.IDispatch)] object page);

    /// <summary>
    /// Its source, size, list, count and extra parameters line up with the arguments that
    /// UpdateHtmlParams sends to native code. Strings arrive as UTF-16.
    /// </summary>
    public delegate void HtmlEmbedCallback(
      [MarshalAs(UnmanagedType.LPWStr)] string url,
      [MarshalAs(UnmanagedType.LPWStr)] string baseUrl,
      int embedType,
      bool caseSensitive,
      IntPtr paramSource,
      int paramSize,
      IntPtr paramList,
      int paramCount,
      IntPtr extraParam);

    /// <summary>
    /// Receives a raw text pointer with its length, an int and the context pointer that was passed
    /// to NDoc_FormatString as stringContext.
    /// </summary>
    public delegate void WriteStringDelegate(IntPtr s, int len, int v, IntPtr context);
  }
}
