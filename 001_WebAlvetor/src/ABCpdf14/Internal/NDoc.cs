/*
 * Wraps one native document object of the ABCpdf14 engine in a value type that holds nothing but
 * its pointer, and forwards each property and method to a DllImport entry point in the nested
 * Methods class. Every member tests Product.Uses32Bit and calls either the 32-bit or the 64-bit
 * library; both bindings name the same NDoc_ entry, so the two paths differ only in which DLL is
 * loaded. Pointers the engine hands back are wrapped in borrowed handles built with false, and
 * byte buffers come back as NMem. Typed info readers parse the text GetInfo returns, while the
 * bool, optional-bool and date writers format text for SetInfo. New takes a managed reference that
 * Delete gives back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf14;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Security.Cryptography;
using System.Security;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
using WebAlvetor.ABCpdf14.Operations;
using Microsoft.Win32.SafeHandles;

#pragma warning disable 0108
namespace WebAlvetor.ABCpdf14.Internal
{
    using WebAlvetor.ABCpdf14;
    [StructLayout(LayoutKind.Auto), SecuritySafeCritical()]
    internal partial struct NDoc : INOwnedPtr, INPtr
    {
        /// <summary>
        /// The native document this handle forwards to. Every instance call passes it as the first
        /// native argument, and Equals, == and GetHashCode look at it alone, so two NDoc values
        /// holding the same address count as the same document.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr p;

        /// <summary>
        /// Stores the pointer without calling ManagedInvoke.AddRef, so a value made here adds no
        /// reference of its own. GetContentStream builds one this way to borrow the engine's
        /// document for the length of a single callback.
        /// </summary>
        internal NDoc(bool ownPtr, IntPtr p)
        {
            this.p = p;
        }
        /// <summary>
        /// Private constructor through which New builds its handles: it stores the fresh pointer
        /// and then counts a reference with ManagedInvoke.
        /// </summary>
        private NDoc(IntPtr a)
        {
            p = a;
            // The reference taken here is the one ManagedInvoke.DecRef in Delete gives back; a
            // handle from the internal constructor never passes through this step.
            ManagedInvoke.AddRef(p);
        }

        /// <summary>
        /// Static because it acts on the shared ManagedInvoke.Data context rather than on a
        /// document, so it can be called without an NDoc. The pointer goes unchanged to the
        /// engine's NDoc_RenderFreeData, the entry in this struct that frees render data.
        /// </summary>
        public static void RenderFreeData(IntPtr data)
        {
            // The same bitness test is repeated in each member below. The chosen library has to
            // match the process, since a 64-bit process cannot load a 32-bit DLL and the reverse
            // also fails.
            if (Product.Uses32Bit)
            {
                Methods.RenderFreeData_32(ManagedInvoke.Data, data);
                return;
            }
            Methods.RenderFreeData_64(ManagedInvoke.Data, data);
        }

        /// <summary>
        /// Asks the engine for the bidirectional class of one character. ch is a uint, so a whole
        /// code point above the 16-bit range fits, not just a UTF-16 unit; like RenderFreeData this
        /// needs only ManagedInvoke.Data.
        /// </summary>
        public static UnicodeBidiClass GetUnicodeBidiClass(uint ch)
        {
            // Here the 64-bit branch is tested first; the order of the test does not change which
            // entry runs for a given process.
            if (!Product.Uses32Bit)
                return Methods.GetUnicodeBidiClass_64(ManagedInvoke.Data, ch);
            return Methods.GetUnicodeBidiClass_32(ManagedInvoke.Data, ch);
        }

        /// <summary>
        /// True for a default NDoc, whose pointer field starts as IntPtr.Zero.
        /// </summary>
        public bool IsNull { get { return p == IntPtr.Zero; } }

        /// <summary>
        /// Gives the raw pointer to other wrappers in the assembly so they can pass this document
        /// to their own native calls.
        /// </summary>
        internal IntPtr P { get { return p; } }

        /// <summary>
        /// Only a boxed NDoc can be equal; any other object, and null, fails the is test and gives
        /// false before any cast is made.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is NDoc && this == (NDoc)obj;
        }

        /// <summary>
        /// Hashes the pointer, so handles that == calls equal always land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return p.GetHashCode();
        }

        /// <summary>
        /// Compares addresses only, so a borrowed handle and a counted handle over the same native
        /// document are equal.
        /// </summary>
        public static bool operator ==(NDoc v0, NDoc v1)
        {
            return v0.p == v1.p;
        }
        public static bool operator !=(NDoc v0, NDoc v1) { return !(v0 == v1); }

        /// <summary>
        /// Tells the engine to delete the document and then drops the managed reference. The field
        /// is not cleared, so IsNull stays false on this value after Delete returns.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                Methods.Delete_32(p);
            else
                Methods.Delete_64(p);
            // Runs after the native delete, so the managed count drops only once the engine call
            // has returned.
            ManagedInvoke.DecRef(p);
        }

        /// <summary>
        /// Read with id 0 through GetInfoInt64, the same id SaveAppend and SaveCompression use; the
        /// key is held in EncodedText and the engine's text is parsed as a 64-bit number.
        /// </summary>
        public long PdfMaxLen
        {
            get { return GetInfoInt64(0, EncodedText.Get(1512792231)); }
        }

        /// <summary>
        /// Read the same way as PdfMaxLen with id 0 and another encoded key, so the engine reports
        /// the value as text that is parsed as a 64-bit number.
        /// </summary>
        public long EpsMaxLen
        {
            get { return GetInfoInt64(0, EncodedText.Get(1512792247)); }
        }

        /// <summary>
        /// Stored as text through SetInfoBool and read back by GetInfoBool, which compares with the
        /// same encoded true string, so a value written here reads back unchanged.
        /// </summary>
        public bool SaveAppend
        {
            get { return GetInfoBool(0, EncodedText.Get(1512792199)); }
            set { SetInfoBool(0, EncodedText.Get(1512792199), value); }
        }

        /// <summary>
        /// Read as text and parsed by GetInfoInt with no validator, but written through SetInfoInt,
        /// which has its own typed entry point, so the number goes to the engine as an int and
        /// comes back as a string.
        /// </summary>
        public int SaveCompression
        {
            get { return GetInfoInt(0, EncodedText.Get(1512792212), null); }
            set { SetInfoInt(0, EncodedText.Get(1512792212), value); }
        }

        /// <summary>
        /// Registers a delegate the engine calls with a name and an IDispatch page object. The
        /// engine keeps only a function pointer, so the caller must keep the delegate reachable for
        /// as long as callbacks can arrive.
        /// </summary>
        public void SetHost(NDoc.HtmlCallback host)
        {
            if (Product.Uses32Bit)
            {
                Methods.SetHost_32(p, host);
                return;
            }
            Methods.SetHost_64(p, host);
        }

        /// <summary>
        /// Registers the embed callback, which receives URLs and raw parameter blocks. As with
        /// SetHost, only a function pointer crosses to the engine, so the delegate has to be kept
        /// reachable by the caller.
        /// </summary>
        public void SetHtmlEmbedCallback(NDoc.HtmlEmbedCallback callback)
        {
            if (Product.Uses32Bit)
            {
                Methods.SetHTMLEmbedCallback_32(p, callback);
                return;
            }
            Methods.SetHTMLEmbedCallback_64(p, callback);
        }

        /// <summary>
        /// The counts are passed as given rather than read from the array lengths, so the caller
        /// keeps removeCount and paramCount in step with removeList and paramList. paramSize
        /// travels with the parameters pointer, and extraParam goes through untouched.
        /// </summary>
        public void UpdateHtmlParams(string baseUrl, IntPtr parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, IntPtr extraParam)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.UpdateHtmlParams_32(p, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
                return;
            }
            Methods.UpdateHtmlParams_64(p, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
        }

        /// <summary>
        /// An int held by the engine. The getter calls straight into the engine, while the setter
        /// runs NativeInvoke.NI first.
        /// </summary>
        public int Page
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_page_64(p);
                return Methods.get_page_32(p);
            }
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                {
                    Methods.put_page_32(p, value);
                    return;
                }
                Methods.put_page_64(p, value);
            }
        }

        /// <summary>
        /// Stored on the document's text style rather than on the document: both accessors go
        /// through TextStyle.
        /// </summary>
        public int Font
        {
            get { return TextStyle.Font; }
            // Each set fetches a fresh NTextStyle wrapper over the engine's style pointer and
            // assigns on that wrapper; no put call is made on the document itself.
            set
            {
                NTextStyle style = TextStyle;
                style.Font = value;
            }
        }

        /// <summary>
        /// The getter reads SizeInt while the setter writes Size, so an int assigned here goes into
        /// the style's Size and reads back through its int form.
        /// </summary>
        public int FontSize
        {
            get { return TextStyle.SizeInt; }
            set
            {
                NTextStyle style = TextStyle;
                style.Size = value;
            }
        }

        /// <summary>
        /// A double kept by the engine. Unlike the Page setter, this setter calls the engine
        /// without NativeInvoke.NI first.
        /// </summary>
        public double Width
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_width_64(p);
                return Methods.get_width_32(p);
            }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_width_32(p, value);
                    return;
                }
                Methods.put_width_64(p, value);
            }
        }

        /// <summary>
        /// Horizontal position held on the text style, read and written through a fresh TextStyle
        /// wrapper just as Font is.
        /// </summary>
        public double HPos
        {
            get { return TextStyle.HPos; }
            set
            {
                NTextStyle style = TextStyle;
                style.HPos = value;
            }
        }

        /// <summary>
        /// Vertical position held on the text style, handled the same way as HPos.
        /// </summary>
        public double VPos
        {
            get { return TextStyle.VPos; }
            set
            {
                NTextStyle style = TextStyle;
                style.VPos = value;
            }
        }

        /// <summary>
        /// The getter returns a borrowed NColor over the pointer the engine hands back, built with
        /// false like the other wrappers here; the setter passes the given color's pointer to
        /// NDoc_put_Color.
        /// </summary>
        public NColor Color
        {
            get { return new NColor(false, Product.Uses32Bit ? Methods.get_Color_32(p) : Methods.get_Color_64(p)); }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_Color_32(p, value.P);
                    return;
                }
                Methods.put_Color_64(p, value.P);
            }
        }

        /// <summary>
        /// Read-only here; writing a position goes through SetPos, which needs a rectangle as well
        /// as a point.
        /// </summary>
        public NPoint Pos
        {
            get { return new NPoint(false, Product.Uses32Bit ? Methods.get_Pos_32(p) : Methods.get_Pos_64(p)); }
        }

        /// <summary>
        /// Sends a point and a rectangle together to NDoc_put_Pos, each as the pointer its wrapper
        /// holds.
        /// </summary>
        public void SetPos(NPoint pos, NRect rect)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.put_Pos_32(p, pos.P, rect.P);
                return;
            }
            Methods.put_Pos_64(p, pos.P, rect.P);
        }

        /// <summary>
        /// The getter wraps the engine's rectangle pointer as a borrowed NRect; the setter hands
        /// over the pointer of the rectangle given.
        /// </summary>
        public NRect Rect
        {
            get { return new NRect(false, Product.Uses32Bit ? Methods.get_Rect_32(p) : Methods.get_Rect_64(p)); }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_Rect_32(p, value.P);
                    return;
                }
                Methods.put_Rect_64(p, value.P);
            }
        }

        /// <summary>
        /// Same pattern as Rect but bound to the media box entries of the engine.
        /// </summary>
        public NRect MediaBox
        {
            get { return new NRect(false, Product.Uses32Bit ? Methods.get_MediaBox_32(p) : Methods.get_MediaBox_64(p)); }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_MediaBox_32(p, value.P);
                    return;
                }
                Methods.put_MediaBox_64(p, value.P);
            }
        }

        /// <summary>
        /// Write-only here: the rectangle's pointer goes to NDoc_put_CropBox.
        /// </summary>
        public NRect CropBox
        {
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_CropBox_32(p, value.P);
                    return;
                }
                Methods.put_CropBox_64(p, value.P);
            }
        }

        /// <summary>
        /// Each read returns a new borrowed wrapper over the engine's render options for this
        /// document; there is no setter.
        /// </summary>
        public NRenderOpts RenderOpts
        {
            get { return new NRenderOpts(false, Product.Uses32Bit ? Methods.get_RenderOpts_32(p) : Methods.get_RenderOpts_64(p)); }
        }

        /// <summary>
        /// Returns a new borrowed wrapper on each read, over the style pointer the engine reports;
        /// Font, FontSize, HPos and VPos all work through it.
        /// </summary>
        public NTextStyle TextStyle
        {
            get { return new NTextStyle(false, Product.Uses32Bit ? Methods.get_TextStyle_32(p) : Methods.get_TextStyle_64(p)); }
        }

        /// <summary>
        /// The getter wraps the engine's transform as a borrowed NTransform; the setter passes the
        /// given transform's pointer to NDoc_put_Transform.
        /// </summary>
        public NTransform Transform
        {
            get { return new NTransform(false, Product.Uses32Bit ? Methods.get_Transform_32(p) : Methods.get_Transform_64(p)); }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_Transform_32(p, value.P);
                    return;
                }
                Methods.put_Transform_64(p, value.P);
            }
        }

        /// <summary>
        /// An int layer value held by the engine, read and written without NativeInvoke.NI.
        /// </summary>
        public int Layer
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_Layer_64(p);
                return Methods.get_Layer_32(p);
            }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_Layer_32(p, value);
                    return;
                }
                Methods.put_Layer_64(p, value);
            }
        }

        /// <summary>
        /// Goes through DocAddMSHtml rather than a single engine call. isHtml picks AddHtml or
        /// AddUrl on the same adder, and the error the adder recorded is handed out through outExc
        /// instead of being thrown, so the caller gets both the id and the error.
        /// </summary>
        public int AddImageUrlHtml(string urlOrHtml, bool isHtml, bool paged, int width, bool disableCache, out Exception outExc)
        {
            DocAddMSHtml adder = new DocAddMSHtml(this, null, paged, width, disableCache);
            int id = isHtml ? adder.AddHtml(urlOrHtml) : adder.AddUrl(urlOrHtml);
            // Taken after the add so that it covers the add just made.
            outExc = adder.CreateException();
            return id;
        }

        /// <summary>
        /// Short form with aggressive false and no shared state (IntPtr.Zero) for the full
        /// AddImageDoc below.
        /// </summary>
        public int AddImageDoc(NDoc srcDoc, int page, NRect rect)
        {
            return AddImageDoc(srcDoc, page, rect, false, IntPtr.Zero);
        }

        /// <summary>
        /// Hands a state pointer, such as one from AddImageDocStateCreate, back to the engine's
        /// destroy entry; nothing on the managed side tracks the state.
        /// </summary>
        public void AddImageDocStateDestroy(IntPtr state)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.AddImageDocStateDestroy_32(p, state);
                return;
            }
            Methods.AddImageDocStateDestroy_64(p, state);
        }

        /// <summary>
        /// Parses the GetInfo text with Utilities.TryParseInt32 and does not look at whether the
        /// parse worked, so text that is not a number gives whatever the parser left in value; for
        /// "12" it gives 12.
        /// </summary>
        public int GetInfoInt(int id, string type, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator = null)
        {
            int value;
            Utilities.TryParseInt32(GetInfo(id, type, validator), out value);
            return value;
        }

        /// <summary>
        /// Same as GetInfoInt but 64-bit, so a value such as "5000000000" fits; PdfMaxLen and
        /// EpsMaxLen read through it.
        /// </summary>
        public long GetInfoInt64(int id, string type)
        {
            long value;
            Utilities.TryParseInt64(GetInfo(id, type, null), out value);
            return value;
        }

        /// <summary>
        /// Uses the invariant culture, so '.' is the decimal point whatever the thread culture.
        /// AllowThousands lets "1,234.5" parse as 1234.5 and Float allows an exponent, so "1e3"
        /// gives 1000; a failed parse leaves 0, as double.TryParse sets its out value to 0.
        /// </summary>
        public double GetInfoDouble(int id, string type)
        {
            double value;
            double.TryParse(GetInfo(id, type, null), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value);
            return value;
        }

        /// <summary>
        /// True only when the text equals the encoded true string exactly, by ordinal comparison;
        /// any other text, and null, gives false.
        /// </summary>
        public bool GetInfoBool(int id, string type)
        {
            return GetInfo(id, type, null) == EncodedText.Get(1512979699);
        }

        /// <summary>
        /// Reads three states from one integer: text that does not parse, or a negative number,
        /// gives null, 0 gives false and any positive number true. For example "-1" gives null, "0"
        /// false and "3" true.
        /// </summary>
        public bool? GetInfoOptBool(int id, string type)
        {
            int value;
            if (!Utilities.TryParseInt32(GetInfo(id, type, null), out value) || value < 0)
                return null;
            return value > 0;
        }

        /// <summary>
        /// Short form with allowLocal false.
        /// </summary>
        public DateTime GetInfoDate(int id, string type)
        {
            return GetInfoDate(id, type, false);
        }

        /// <summary>
        /// Hands the GetInfo text to Utilities.ParsePdfDate along with allowLocal.
        /// </summary>
        public DateTime GetInfoDate(int id, string type, bool allowLocal)
        {
            return Utilities.ParsePdfDate(GetInfo(id, type, null), allowLocal);
        }

        /// <summary>
        /// Removes the item with this id through the engine; NativeInvoke.NI runs first, as for the
        /// other changes to content.
        /// </summary>
        public void DeleteItem(int id)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.DeleteItem_32(p, id);
                return;
            }
            Methods.DeleteItem_64(p, id);
        }

        /// <summary>
        /// Runs the engine's conformance pass with a managed conformer the engine can call back;
        /// errors come back as text in outErr.
        /// </summary>
        public void MakeConformant(WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out string outErr)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.MakeConformant_32(p, conformer, out outErr);
                return;
            }
            Methods.MakeConformant_64(p, conformer, out outErr);
        }

        /// <summary>
        /// XPath.DemandWrite runs before any engine call, then the engine saves with IntPtr.Zero in
        /// the options slot.
        /// </summary>
        public void Save(string path, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out string outErr)
        {
            // Passed by ref, so the path the engine receives is the one DemandWrite leaves behind.
            XPath.DemandWrite(ref path);
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.Save_32(p, path, IntPtr.Zero, conformer, out outErr);
                return;
            }
            Methods.Save_64(p, path, IntPtr.Zero, conformer, out outErr);
        }

        /// <summary>
        /// Writes the document into an engine buffer handed back as NMem with a 64-bit length, so
        /// results over 2 GB can be described. remapIdList may be null, in which case a count of 0
        /// is sent.
        /// </summary>
        public void GetData(WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, int[] remapIdList, out NMem outData, out long outLen, out string outErr)
        {
            IntPtr data = IntPtr.Zero;
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                Methods.GetData_32(p, conformer, remapIdList, remapIdList == null ? 0 : remapIdList.Length, out data, out outLen, out outErr);
            else
                Methods.GetData_64(p, conformer, remapIdList, remapIdList == null ? 0 : remapIdList.Length, out data, out outLen, out outErr);
            // Wrapped in NMem the same way DecompressFlate wraps its buffer, even when the pointer
            // is IntPtr.Zero.
            outData = new NMem(data);
        }

        /// <summary>
        /// len is sent as given, not taken from str, so it may cover only part of the text. hex,
        /// noBreak and noRandom are forwarded unchanged, and the result comes back as an NMem with
        /// its length and any error text.
        /// </summary>
        public void ConvertTextToData(int id, int remapId, string str, int len, bool hex, bool noBreak, bool noRandom, out NMem outData, out int outLen, out string outErr)
        {
            IntPtr data = IntPtr.Zero;
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                Methods.ConvertTextToData_32(p, id, remapId, str, len, hex, noBreak, noRandom, out data, out outLen, out outErr);
            else
                Methods.ConvertTextToData_64(p, id, remapId, str, len, hex, noBreak, noRandom, out data, out outLen, out outErr);
            outData = new NMem(data);
        }

        /// <summary>
        /// Byte-array twin of ConvertTextToData for text already held as bytes; the same flags and
        /// output handling apply.
        /// </summary>
        public void ConvertATextToData(int id, int remapId, byte[] str, int len, bool hex, bool noBreak, bool noRandom, out NMem outData, out int outLen, out string outErr)
        {
            IntPtr data = IntPtr.Zero;
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                Methods.ConvertATextToData_32(p, id, remapId, str, len, hex, noBreak, noRandom, out data, out outLen, out outErr);
            else
                Methods.ConvertATextToData_64(p, id, remapId, str, len, hex, noBreak, noRandom, out data, out outLen, out outErr);
            outData = new NMem(data);
        }

        /// <summary>
        /// Short form that starts at the revision XUtils.SkipRevsToStart(0) gives and passes no
        /// validator.
        /// </summary>
        public void ReadPath(string path, string pw, int flags, out string outErr)
        {
            ReadPath(path, pw, flags, XUtils.SkipRevsToStart(0), null, out outErr);
        }

        /// <summary>
        /// Short form of the byte-array ReadData with the same start revision and no validator; a
        /// negative len still means the whole array.
        /// </summary>
        public void ReadData(byte[] data, int len, string pw, int flags, out string outErr)
        {
            ReadData(data, len, pw, flags, XUtils.SkipRevsToStart(0), null, out outErr);
        }

        /// <summary>
        /// DemandRead runs first and may rewrite path through ref; the password, flags and start
        /// revision then go straight to the engine, with failures reported in outErr.
        /// </summary>
        public void ReadPath(string path, string pw, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            XPath.DemandRead(ref path);
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.ReadPath_32(p, path, pw, flags, startAtRevision, validator, out outErr);
                return;
            }
            Methods.ReadPath_64(p, path, pw, flags, startAtRevision, validator, out outErr);
        }

        public void ReadData(byte[] data, int len, string pw, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            // A negative len means the whole array: for data of 500 bytes and len -1 the engine
            // gets 500, and with data null it gets 0. A non-negative len is passed as given and
            // widened to long.
            if (len < 0)
                len = data == null ? 0 : data.Length;
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.ReadData_32(p, data, (long)len, pw, flags, startAtRevision, validator, out outErr);
                return;
            }
            Methods.ReadData_64(p, data, (long)len, pw, flags, startAtRevision, validator, out outErr);
        }

        /// <summary>
        /// Reads from unmanaged memory with a length that is already 64-bit; the block has to stay
        /// valid and hold at least len bytes while the call runs.
        /// </summary>
        public void ReadData(IntPtr data, long len, string pw, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.ReadData_32(p, data, len, pw, flags, startAtRevision, validator, out outErr);
                return;
            }
            Methods.ReadData_64(p, data, len, pw, flags, startAtRevision, validator, out outErr);
        }

        /// <summary>
        /// data is passed by ref, so after the call the caller's variable holds whatever pointer
        /// the engine wrote back; pos and len go with it as 64-bit values.
        /// </summary>
        public void ReadDataAdopt(ref IntPtr data, long pos, long len, string pw, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.ReadDataAdopt_32(p, ref data, pos, len, pw, flags, startAtRevision, validator, out outErr);
                return;
            }
            Methods.ReadDataAdopt_64(p, ref data, pos, len, pw, flags, startAtRevision, validator, out outErr);
        }

        /// <summary>
        /// Sends the text with its length, and a null info sends length 0. NDoc_SetInfo is bound
        /// three times, for string, char[] and StringBuilder; SetInfoArr and SetInfoBuilder use the
        /// other two bindings.
        /// </summary>
        public void SetInfo(int id, string type, string info)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfo_32(p, id, type, info, info == null ? 0 : info.Length);
                return;
            }
            Methods.SetInfo_64(p, id, type, info, info == null ? 0 : info.Length);
        }

        /// <summary>
        /// len is the number of chars the engine reads from info; it is passed as given and not
        /// compared with the array length.
        /// </summary>
        public void SetInfoArr(int id, string type, char[] info, int len)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfo_32(p, id, type, info, len);
                return;
            }
            Methods.SetInfo_64(p, id, type, info, len);
        }

        /// <summary>
        /// A null builder sends length 0; otherwise the builder's current Length is sent with it.
        /// </summary>
        public void SetInfoBuilder(int id, string type, StringBuilder info)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfo_32(p, id, type, info, info == null ? 0 : info.Length);
                return;
            }
            Methods.SetInfo_64(p, id, type, info, info == null ? 0 : info.Length);
        }

        /// <summary>
        /// Has its own typed entry point, so the number is not turned into text on the managed side
        /// before it reaches the engine.
        /// </summary>
        public void SetInfoInt(int id, string type, int info)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfoInt_32(p, id, type, info);
                return;
            }
            Methods.SetInfoInt_64(p, id, type, info);
        }

        /// <summary>
        /// Typed 64-bit entry point, the writing partner of GetInfoInt64.
        /// </summary>
        public void SetInfoInt64(int id, string type, long info)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfoInt64_32(p, id, type, info);
                return;
            }
            Methods.SetInfoInt64_64(p, id, type, info);
        }

        /// <summary>
        /// Typed double entry point; values read back through GetInfoDouble are parsed from the
        /// engine's text with the invariant culture.
        /// </summary>
        public void SetInfoDouble(int id, string type, double info)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.SetInfoDouble_32(p, id, type, info);
                return;
            }
            Methods.SetInfoDouble_64(p, id, type, info);
        }

        /// <summary>
        /// Writes one of two encoded strings; the true text is the one GetInfoBool compares
        /// against, so a bool written here reads back unchanged.
        /// </summary>
        public void SetInfoBool(int id, string type, bool info)
        {
            SetInfo(id, type, info ? EncodedText.Get(1512979699) : EncodedText.Get(1512972553));
        }

        /// <summary>
        /// A null info picks a third encoded string beside the two SetInfoBool uses, so null, true
        /// and false are written as three different texts.
        /// </summary>
        public void SetInfoOptBool(int id, string type, bool? info)
        {
            SetInfo(id, type, !info.HasValue ? EncodedText.Get(1512792191) : info.Value ? EncodedText.Get(1512979699) : EncodedText.Get(1512972553));
        }

        /// <summary>
        /// Formats the date with Utilities.FormatPdfDate and stores it as text; GetInfoDate reads
        /// it back through Utilities.ParsePdfDate.
        /// </summary>
        public void SetInfoDate(int id, string type, DateTime info)
        {
            SetInfo(id, type, Utilities.FormatPdfDate(info));
        }

        /// <summary>
        /// Clears the document through the engine; this handle keeps the same pointer afterwards.
        /// </summary>
        public void Clear()
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.Clear_32(p);
                return;
            }
            Methods.Clear_64(p);
        }

        /// <summary>
        /// Returns a borrowed NEncryption over the pointer the engine reports for this document.
        /// </summary>
        public NEncryption get_Encryption()
        {
            return new NEncryption(false, Product.Uses32Bit ? Methods.get_Encryption_32(p) : Methods.get_Encryption_64(p));
        }

        /// <summary>
        /// Passes both native pointers to NDoc_Append, so the other document's content is added to
        /// this one by the engine.
        /// </summary>
        public void Append(NDoc docToAdd)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.Append_32(p, docToAdd.p);
                return;
            }
            Methods.Append_64(p, docToAdd.p);
        }

        /// <summary>
        /// Write-only: the option text goes to NDoc_put_Options after NativeInvoke.NI.
        /// </summary>
        public string Options
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                {
                    Methods.put_Options_32(p, value);
                    return;
                }
                Methods.put_Options_64(p, value);
            }
        }

        /// <summary>
        /// Write-only: the units text goes to NDoc_put_Units after NativeInvoke.NI.
        /// </summary>
        public string Units
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                {
                    Methods.put_Units_32(p, value);
                    return;
                }
                Methods.put_Units_64(p, value);
            }
        }

        /// <summary>
        /// Read and written without NativeInvoke.NI; the bool crosses as the default 4-byte BOOL of
        /// the binding.
        /// </summary>
        public bool TopDown
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_TopDown_64(p);
                return Methods.get_TopDown_32(p);
            }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_TopDown_32(p, value);
                    return;
                }
                Methods.put_TopDown_64(p, value);
            }
        }

        /// <summary>
        /// Returns a borrowed NSoup over the document's object soup.
        /// </summary>
        public NSoup get_Soup()
        {
            return new NSoup(false, Product.Uses32Bit ? Methods.get_Soup_32(p) : Methods.get_Soup_64(p));
        }

        /// <summary>
        /// An int held by the engine, read and written without NativeInvoke.NI.
        /// </summary>
        public int ColorSpace
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_ColorSpace_64(p);
                return Methods.get_ColorSpace_32(p);
            }
            set
            {
                if (Product.Uses32Bit)
                {
                    Methods.put_ColorSpace_32(p, value);
                    return;
                }
                Methods.put_ColorSpace_64(p, value);
            }
        }

        /// <summary>
        /// No get entry exists for the store: the getter calls the IntPtr overload of put_FontStore
        /// with IntPtr.Zero for both store arguments and wraps the pointer it returns as a borrowed
        /// NFontStore.
        /// </summary>
        public NFontStore FontStore
        {
            get { return new NFontStore(false, Product.Uses32Bit ? Methods.put_FontStore_32(p, IntPtr.Zero, IntPtr.Zero) : Methods.put_FontStore_64(p, IntPtr.Zero, IntPtr.Zero)); }
        }

        /// <summary>
        /// Copies the store pointer to a local because the ref overload of put_FontStore may write
        /// to it; the value written back is not read afterwards. addFont is a delegate the engine
        /// can call, so it must stay reachable while the engine may use it.
        /// </summary>
        public void SetFontStore(NFontStore store, WebAlvetor.ABCpdf14.Internal.Gecko.GeckoWorker.ReturnString addFont)
        {
            IntPtr storePtr = store.P;
            if (Product.Uses32Bit)
            {
                Methods.put_FontStore_32(p, ref storePtr, addFont);
                return;
            }
            Methods.put_FontStore_64(p, ref storePtr, addFont);
        }

        /// <summary>
        /// Forwards the whole pages array together with index, count and the aggressive flag; none
        /// of them is checked against the array here.
        /// </summary>
        public void RemapPagesIntArray(int[] pages, int index, int count, bool aggressive)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.RemapPagesIntArray_32(p, pages, index, count, aggressive);
                return;
            }
            Methods.RemapPagesIntArray_64(p, pages, index, count, aggressive);
        }

        /// <summary>
        /// Hands the token text to the engine's NDoc_MakeFieldsUnique after NativeInvoke.NI.
        /// </summary>
        public void MakeFieldsUnique(string token)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.MakeFieldsUnique_32(p, token);
                return;
            }
            Methods.MakeFieldsUnique_64(p, token);
        }

        /// <summary>
        /// DemandWrite checks and may rewrite path first; prepare is a managed delegate the engine
        /// can call while it renders and saves.
        /// </summary>
        public void RenderSave(string path, bool adjustOpts, ManagedDelegate prepare, out string outErr)
        {
            XPath.DemandWrite(ref path);
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.RenderSave_32(p, path, adjustOpts, prepare, out outErr);
                return;
            }
            Methods.RenderSave_64(p, path, adjustOpts, prepare, out outErr);
        }

        /// <summary>
        /// Returns raw pointers, not NMem: outData with outLen plus a further outRef. The caller
        /// has to release them, and RenderFreeData is the engine entry in this struct that frees
        /// render data.
        /// </summary>
        public void RenderGetData(string path, bool adjustOpts, byte[] inData, int inLen, out IntPtr outData, out int outLen, out IntPtr outRef, out string outErr)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.RenderGetData_32(p, path, adjustOpts, inData, inLen, out outData, out outLen, out outRef, out outErr);
                return;
            }
            Methods.RenderGetData_64(p, path, adjustOpts, inData, inLen, out outData, out outLen, out outRef, out outErr);
        }

        /// <summary>
        /// The engine draws into memory the caller provides at scan0, laid out by pixelFormat,
        /// width, height and stride. For a 100 × 50 bitmap with a stride of 400 bytes the block
        /// must hold at least 50 × 400 = 20,000 bytes.
        /// </summary>
        public void RenderGetBitmap(int pixelFormat, int width, int height, int stride, IntPtr scan0, out string outErr)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
            {
                Methods.RenderGetBitmap_32(p, pixelFormat, width, height, stride, scan0, out outErr);
                return;
            }
            Methods.RenderGetBitmap_64(p, pixelFormat, width, height, stride, scan0, out outErr);
        }

        /// <summary>
        /// Returns the pointer and a 64-bit unsigned length exactly as the engine gives them,
        /// without NativeInvoke.NI and without wrapping.
        /// </summary>
        public void GetUnderlyingStreamData(out IntPtr outData, out ulong outLen)
        {
            if (Product.Uses32Bit)
            {
                Methods.GetUnderlyingStreamData_32(p, out outData, out outLen);
                return;
            }
            Methods.GetUnderlyingStreamData_64(p, out outData, out outLen);
        }

        /// <summary>
        /// Called back by the engine for content it asks the managed side to make: a Flash movie
        /// drawn into a page (SwfVector). The engine's document, objects, rectangle and transform
        /// are borrowed for the call, with no references taken; the lists are read into arrays.
        /// </summary>
        public static string GetContentStream(ContentStreamType type, IntPtr pDoc, int pageId, IntPtr pStreamObj, IntPtr pDictObj, IntPtr pRect, IntPtr pTransform, IntPtr int32List, int int32Count, IntPtr doubleList, int doubleCount, IntPtr stringList, int stringCount, IntPtr ptrList, int ptrCount, out string outErr)
        {
            // Set first, so outErr is assigned on every path, including the throw below.
            outErr = null;
            // Only SwfVector is handled; any other type throws ArgumentOutOfRangeException naming
            // the type argument.
            if (type != ContentStreamType.SwfVector)
                throw new ArgumentOutOfRangeException(nameof(type));
            // A negative count becomes an empty array through Math.Max, so a count of -1 reads
            // nothing from the engine.
            int[] ints = new int[Math.Max(int32Count, 0)];
            double[] doubles = new double[Math.Max(doubleCount, 0)];
            string[] strings = new string[Math.Max(stringCount, 0)];
            IntPtr[] ptrs = new IntPtr[Math.Max(ptrCount, 0)];
            // Each copy is skipped for an empty array, so a list pointer with a zero count is
            // never read.
            if (ints.Length > 0) Marshal.Copy(int32List, ints, 0, ints.Length);
            if (doubles.Length > 0) Marshal.Copy(doubleList, doubles, 0, doubles.Length);
            if (ptrs.Length > 0) Marshal.Copy(ptrList, ptrs, 0, ptrs.Length);
            // The string list is an array of pointers to UTF-16 strings: entry i sits at byte i ×
            // IntPtr.Size, so in a 64-bit process the third pointer is at byte 16. A zero entry
            // gives a null string.
            for (int i = 0; i < strings.Length; i++)
                strings[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(stringList, i * IntPtr.Size));
            // The borrowed handle takes no reference and goes into a ReincarnatedDoc that the
            // using block disposes before the method returns.
            using (ReincarnatedDoc doc = ReincarnatedDoc.Create(new NDoc(false, pDoc)))
            {
                // A zero pointer becomes a null argument; an object that the factory does not make
                // as a StreamObject also gives null through the as cast.
                StreamObject streamObj = pStreamObj == IntPtr.Zero ? null : IndirectObjectFactory.Create(new NIndirectObject(false, pStreamObj), doc.ObjectSoup) as StreamObject;
                IndirectObject dictObj = pDictObj == IntPtr.Zero ? null : IndirectObjectFactory.Create(new NIndirectObject(false, pDictObj), doc.ObjectSoup);
                // The rectangle and transform wrappers take doc as well and are null when their
                // pointers are zero.
                XRect rect = pRect == IntPtr.Zero ? null : new XRect(new NRect(false, pRect), null, doc);
                XTransform transform = pTransform == IntPtr.Zero ? null : new XTransform(new NTransform(false, pTransform), doc);
                // The result is returned from inside the using block, so doc is disposed only
                // after SwfUtils has produced the content text and any error.
                return SwfUtils.GetContentStream(doc, pageId, streamObj, dictObj, rect, transform, ints, doubles, strings, ptrs, out outErr);
            }
        }

        /// <summary>
        /// Creates a native document with ManagedInvoke.Data and wraps it through the private
        /// constructor, which counts the reference that Delete later gives back.
        /// </summary>
        public static NDoc New()
        {
            return new NDoc(Product.Uses32Bit ? Methods.New_32(ManagedInvoke.Data) : Methods.New_64(ManagedInvoke.Data));
        }

        /// <summary>
        /// Static forwarder that hands a function and a request pointer to the engine's generic
        /// callback entry and returns its pointer result.
        /// </summary>
        public static IntPtr GenericCallback(GFunc func, IntPtr req)
        {
            return Product.Uses32Bit ? Methods.GenericCallback_32(func, req) : Methods.GenericCallback_64(func, req);
        }

        /// <summary>
        /// Low-level form behind the typed overloads below. They pass 1 in objectType for one
        /// string and 2 for two; in the two-string form the slots named file and line carry the
        /// second string and its length.
        /// </summary>
        public static IntPtr GenericStrCallback(IntPtr stream, int objectType, IntPtr pObj, string nameTyped, int nameTypedInt32, string file, int line)
        {
            return Product.Uses32Bit ? Methods.GenericStrCallback_32(stream, objectType, pObj, nameTyped, nameTypedInt32, file, line) : Methods.GenericStrCallback_64(stream, objectType, pObj, nameTyped, nameTypedInt32, file, line);
        }

        /// <summary>
        /// Hands text to a native callback: the function, its data and the text with its length.
        /// </summary>
        public static IntPtr GenericStrCallback(GStrFunc func, IntPtr data, string text)
        {
            // A null text sends length 0; the second string slot is null with length 0.
            int length = text == null ? 0 : text.Length;
            return GenericStrCallback(func.P, 1, data, text, length, null, 0);
        }

        /// <summary>
        /// Each length is taken from its own string, so text1 "ab" and text2 null send lengths 2
        /// and 0.
        /// </summary>
        public static IntPtr GenericStrCallback(GStr2Func func, IntPtr data, string text1, string text2)
        {
            return GenericStrCallback(func.P, 2, data, text1, text1 == null ? 0 : text1.Length, text2, text2 == null ? 0 : text2.Length);
        }

        /// <summary>
        /// Forwards to the five-argument overload below, with the function pointer from func in the
        /// first slot.
        /// </summary>
        public static IntPtr GenericDataCallback(GDataFunc func, IntPtr data, byte[] buffer, int offset, int length)
        {
            return GenericDataCallback(func.P, data, buffer, offset, length);
        }

        /// <summary>
        /// The byte array is pinned by the marshaler only for the length of the call.
        /// </summary>
        public static IntPtr GenericDataCallback(IntPtr pObj, IntPtr stream, byte[] data, int len, int wasError)
        {
            return Product.Uses32Bit ? Methods.GenericDataCallback_32(pObj, stream, data, len, wasError) : Methods.GenericDataCallback_64(pObj, stream, data, len, wasError);
        }

        /// <summary>
        /// Forwards the bitmap description and its pixel pointer unchanged to the engine's bitmap
        /// callback entry.
        /// </summary>
        public static IntPtr BitmapCallback(IntPtr data0, int width, int height, int stride, int format, IntPtr scan0)
        {
            return Product.Uses32Bit ? Methods.BitmapCallback_32(data0, width, height, stride, format, scan0) : Methods.BitmapCallback_64(data0, width, height, stride, format, scan0);
        }

        /// <summary>
        /// Ownership of the engine buffer moves into the NMem wrapper.
        /// </summary>
        public static int DecompressFlate(byte[] str, int len, int type, int predictor, out NMem outResult, out int outLen)
        {
            IntPtr mem;
            // type and predictor are forwarded as given; the int the engine returns is passed back
            // unchanged, and outLen holds the byte count of the output.
            int result = Product.Uses32Bit ? Methods.DecompressFlate_32(ManagedInvoke.Data, str, len, type, predictor, out mem, out outLen) : Methods.DecompressFlate_64(ManagedInvoke.Data, str, len, type, predictor, out mem, out outLen);
            outResult = new NMem(mem);
            return result;
        }

        /// <summary>
        /// Dispatches by numeric id with two ints and a string, using ManagedInvoke.Data instead of
        /// a document; InvokeMethod is the per-document form. Errors come back as text in err.
        /// </summary>
        public static string InvokeStaticMethod(int id, int intValue0, int intValue1, string strValue, out string err)
        {
            return Product.Uses32Bit ? Methods.InvokeStaticMethod_32(ManagedInvoke.Data, id, intValue0, intValue1, strValue, out err) : Methods.InvokeStaticMethod_64(ManagedInvoke.Data, id, intValue0, intValue1, strValue, out err);
        }

        /// <summary>
        /// Comes back as a BSTR, which the marshaler turns into a string and frees.
        /// </summary>
        public string License
        {
            get { return Product.Uses32Bit ? Methods.get_License_32(p) : Methods.get_License_64(p); }
        }

        /// <summary>
        /// An int the engine reports for the document root.
        /// </summary>
        public int Root
        {
            get { return Product.Uses32Bit ? Methods.get_Root_32(p) : Methods.get_Root_64(p); }
        }

        /// <summary>
        /// An int the engine reports for the outline.
        /// </summary>
        public int Outline
        {
            get { return Product.Uses32Bit ? Methods.get_Outline_32(p) : Methods.get_Outline_64(p); }
        }

        /// <summary>
        /// Count reported by the engine, read without NativeInvoke.NI.
        /// </summary>
        public int LayerCount
        {
            get { return Product.Uses32Bit ? Methods.get_LayerCount_32(p) : Methods.get_LayerCount_64(p); }
        }

        /// <summary>
        /// Count reported by the engine, read without NativeInvoke.NI.
        /// </summary>
        public int PageCount
        {
            get { return Product.Uses32Bit ? Methods.get_PageCount_32(p) : Methods.get_PageCount_64(p); }
        }

        /// <summary>
        /// The setter runs NativeInvoke.NI and discards the int that put_PageNumber returns.
        /// </summary>
        public int PageNumber
        {
            get { return Product.Uses32Bit ? Methods.get_PageNumber_32(p) : Methods.get_PageNumber_64(p); }
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    Methods.put_PageNumber_32(p, value);
                else
                    Methods.put_PageNumber_64(p, value);
            }
        }

        /// <summary>
        /// Asks the engine for the page that goes with a page number and returns its int result.
        /// </summary>
        public int GetPageByNumber(int pageNumber)
        {
            return Product.Uses32Bit ? Methods.GetPageByNumber_32(p, pageNumber) : Methods.GetPageByNumber_64(p, pageNumber);
        }

        /// <summary>
        /// Inverse lookup of GetPageByNumber: from an id to its page number.
        /// </summary>
        public int GetPageNumberByID(int id)
        {
            return Product.Uses32Bit ? Methods.GetPageNumberByID_32(p, id) : Methods.GetPageNumberByID_64(p, id);
        }

        /// <summary>
        /// Adds a page with the given flags and returns the int the engine gives back.
        /// </summary>
        public int AddPage(int flags)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddPage_32(p, flags) : Methods.AddPage_64(p, flags);
        }

        /// <summary>
        /// Without a font object, IntPtr.Zero is sent and the engine resolves the font from its names.
        /// </summary>
        public int AddFont(string xui, string xef, bool keepLiga)
        {
            return AddFont(new NFont(IntPtr.Zero), xui, xef, keepLiga);
        }

        /// <summary>
        /// font.P may be IntPtr.Zero, as the short form sends; xui, xef and keepLiga go through
        /// unchanged, with keepLiga as a 4-byte BOOL.
        /// </summary>
        public int AddFont(NFont font, string xui, string xef, bool keepLiga)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddFont_32(p, font.P, xui, xef, keepLiga) : Methods.AddFont_64(p, font.P, xui, xef, keepLiga);
        }

        /// <summary>
        /// Like the short AddFont, sends a zero font pointer so the engine works from xui and xef
        /// alone.
        /// </summary>
        public int EmbedFont(string xui, string xef, bool embedOpenType, bool embedOpenTypeContents, bool allowTTC)
        {
            return EmbedFont(new NFont(IntPtr.Zero), xui, xef, embedOpenType, embedOpenTypeContents, allowTTC);
        }

        /// <summary>
        /// The three bools go through as 4-byte BOOLs alongside the font pointer and its names.
        /// </summary>
        public int EmbedFont(NFont font, string xui, string xef, bool embedOpenType, bool embedOpenTypeContents, bool allowTTC)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.EmbedFont_32(p, font.P, xui, xef, embedOpenType, embedOpenTypeContents, allowTTC) : Methods.EmbedFont_64(p, font.P, xui, xef, embedOpenType, embedOpenTypeContents, allowTTC);
        }

        /// <summary>
        /// Adds the text with the given flags and returns the engine's int result.
        /// </summary>
        public int AddText(string text, int flags)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddText_32(p, text, flags) : Methods.AddText_64(p, text, flags);
        }

        /// <summary>
        /// The styled form of AddText goes to the engine's HTML entry point.
        /// </summary>
        public int AddTextStyled(string html, int flags, int internalFlags)
        {
            // internalFlags is passed only on this path; FitTextStyled goes to NDoc_FitHtml
            // without it.
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddHtml_32(p, html, flags, internalFlags) : Methods.AddHtml_64(p, html, flags, internalFlags);
        }

        /// <summary>
        /// Plain-text fit, the partner of FitTextStyled, which goes to the HTML entry instead.
        /// </summary>
        public int FitText(string text, int flags)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.FitText_32(p, text, flags) : Methods.FitText_64(p, text, flags);
        }

        /// <summary>
        /// Styled fit sent to NDoc_FitHtml with only the flags.
        /// </summary>
        public int FitTextStyled(string html, int flags)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.FitHtml_32(p, html, flags) : Methods.FitHtml_64(p, html, flags);
        }

        /// <summary>
        /// Lays out text in the rectangle x, y, width, height with the font and style given, and
        /// hands the output to the two writers; the text is sent with its length. Both delegates
        /// must stay reachable until this call returns.
        /// </summary>
        public int FormatString(string text, NFont font, string name, bool flag1, bool flag2, bool flag3, bool flag4, NTextStyle style, double size, int mode, double x, double y, double width, double height, NIndirectObject.WriteStreamDelegate writeStream, IntPtr streamData, WriteStringDelegate writeString, IntPtr stringData)
        {
            NativeInvoke.NI();
            // A null text sends length 0.
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit
                ? Methods.FormatString_32(p, text, length, font.P, name, flag1, flag2, flag3, flag4, style.P, size, mode, x, y, width, height, writeStream, streamData, writeString, stringData)
                : Methods.FormatString_64(p, text, length, font.P, name, flag1, flag2, flag3, flag4, style.P, size, mode, x, y, width, height, writeStream, streamData, writeString, stringData);
        }

        /// <summary>
        /// Measures text in a font object with the engine's own measurer: lines receives the count
        /// of lines and outVals, when given, the values the engine hands back for the text.
        /// valsName names those values for the caller; the engine call has no slot for it.
        /// </summary>
        public static double MeasureText(NIndirectObject font, string text, ref MeasureTextParams par, string valsName, out int lines, IList<double> outVals)
        {
            NativeInvoke.NI();
            // lines is passed by ref and starts at 0, so the engine sees 0 on entry.
            lines = 0;
            // When outVals is given, the callback reads count doubles from the engine's list as
            // 8-byte values: count 3 appends the values at offsets 0, 8 and 16. Without outVals no
            // callback is passed.
            NAtom.AddItem add = outVals == null ? null : (IntPtr list, int count) => { for (int i = 0; i < count; i++) outVals.Add(BitConverter.Int64BitsToDouble(Marshal.ReadInt64(list, i * 8))); };
            int length = text == null ? 0 : text.Length;
            // Called with ManagedInvoke.Data rather than a document pointer, so this static form
            // needs no NDoc instance.
            double result = Product.Uses32Bit ? Methods.MeasureText_32(ManagedInvoke.Data, font.P, text, length, ref par, ref lines, add) : Methods.MeasureText_64(ManagedInvoke.Data, font.P, text, length, ref par, ref lines, add);
            // Keeps the delegate alive until the native call has returned; otherwise the collector
            // could reclaim it while the engine still holds its function pointer.
            GC.KeepAlive(add);
            return result;
        }

        /// <summary>
        /// Instance form of the measure call: len goes apart from text, so it can cover part of it,
        /// and outWidthChars is both read and written through ref.
        /// </summary>
        public double MeasureText(NFont font, string text, int len, ref MeasureTextParams par, ref int outWidthChars, NAtom.AddItem add)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.MeasureText_32(p, font.P, text, len, ref par, ref outWidthChars, add) : Methods.MeasureText_64(p, font.P, text, len, ref par, ref outWidthChars, add);
        }

        /// <summary>
        /// Adds a line between two points and returns the engine's int result.
        /// </summary>
        public int AddLine(double x1, double y1, double x2, double y2)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddLine_32(p, x1, y1, x2, y2) : Methods.AddLine_64(p, x1, y1, x2, y2);
        }

        /// <summary>
        /// len is forwarded with the array and not checked against its length; container comes back
        /// as a BSTR string.
        /// </summary>
        public int AddImageData(byte[] data, int len, int flags, bool masked, out string container)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageData_32(p, data, len, flags, masked, out container) : Methods.AddImageData_64(p, data, len, flags, masked, out container);
        }

        /// <summary>
        /// Same shape as AddImageData, with a path in place of the bytes.
        /// </summary>
        public int AddImagePath(string path, int flags, bool masked, out string container)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImagePath_32(p, path, flags, masked, out container) : Methods.AddImagePath_64(p, path, flags, masked, out container);
        }

        /// <summary>
        /// Same shape as AddImagePath, bound to the file entry.
        /// </summary>
        public int AddImageFile(string file, int flags, bool masked, out string container)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageFile_32(p, file, flags, masked, out container) : Methods.AddImageFile_64(p, file, flags, masked, out container);
        }

        /// <summary>
        /// isHtml is an int here, not a bool, and urlOrHtml carries either a URL or markup beside
        /// url. Three delegates go to the engine for callbacks during the load, so each must stay
        /// reachable until the call returns.
        /// </summary>
        public int AddImageUrl(string url, string urlOrHtml, int isHtml, int flags, int responseFlags, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate addHtmlImageCallback, DocAddMSHtml.DownloadResourceDelegate downloadResourceCallback, OperationCallbackDelegate operationCallback, out string err)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit
                ? Methods.AddImageUrl_32(p, url, urlOrHtml, isHtml, flags, responseFlags, addHtmlImageCallback, downloadResourceCallback, operationCallback, out err)
                : Methods.AddImageUrl_64(p, url, urlOrHtml, isHtml, flags, responseFlags, addHtmlImageCallback, downloadResourceCallback, operationCallback, out err);
        }

        /// <summary>
        /// screenData and processOperation go with the page size; state is an opaque pointer
        /// forwarded unchanged and any error returns in err.
        /// </summary>
        public int AddImageUrlGecko(double width, double height, byte[] screenData, int flags, int geckoFlags, ManagedDelegate processOperation, IntPtr state, out string err)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit
                ? Methods.AddImageUrlGecko_32(p, width, height, screenData, flags, geckoFlags, processOperation, state, out err)
                : Methods.AddImageUrlGecko_64(p, width, height, screenData, flags, geckoFlags, processOperation, state, out err);
        }

        /// <summary>
        /// Adds by the id of an existing image and returns the engine's int result.
        /// </summary>
        public int AddImageID(int id)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageID_32(p, id) : Methods.AddImageID_64(p, id);
        }

        /// <summary>
        /// Same shape as AddImageID, bound to the copy entry.
        /// </summary>
        public int AddImageCopy(int id)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageCopy_32(p, id) : Methods.AddImageCopy_64(p, id);
        }

        /// <summary>
        /// Takes the id of a source image and returns the engine's int result.
        /// </summary>
        public int AddImageToChain(int nSrcId)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageToChain_32(p, nSrcId) : Methods.AddImageToChain_64(p, nSrcId);
        }

        /// <summary>
        /// Passes the image's pointer with the masked, decoded and throwOnErr flags; container
        /// comes back as a BSTR string.
        /// </summary>
        public int AddImageObj(NImage image, bool masked, bool decoded, bool throwOnErr, out string container)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageObj_32(p, image.P, masked, decoded, throwOnErr, out container) : Methods.AddImageObj_64(p, image.P, masked, decoded, throwOnErr, out container);
        }

        /// <summary>
        /// Passes both documents' pointers with the source page, the bounds rectangle, the
        /// aggressive flag and an optional state pointer, which is IntPtr.Zero in the short form.
        /// </summary>
        public int AddImageDoc(NDoc srcDoc, int srcPage, NRect bounds, bool aggressive, IntPtr state)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddImageDoc_32(p, srcDoc.p, srcPage, bounds.P, aggressive, state) : Methods.AddImageDoc_64(p, srcDoc.p, srcPage, bounds.P, aggressive, state);
        }

        /// <summary>
        /// Returns a raw state pointer; AddImageDocStateDestroy is the matching release in this
        /// struct.
        /// </summary>
        public IntPtr AddImageDocStateCreate()
        {
            return Product.Uses32Bit ? Methods.AddImageDocStateCreate_32(p) : Methods.AddImageDocStateCreate_64(p);
        }

        /// <summary>
        /// outMap goes in by ref, so its value reaches the engine and the engine may replace it.
        /// </summary>
        public int AddImageDocStateGetMap(IntPtr state, ref IntPtr outMap)
        {
            return Product.Uses32Bit ? Methods.AddImageDocStateGetMap_32(p, state, ref outMap) : Methods.AddImageDocStateGetMap_64(p, state, ref outMap);
        }

        /// <summary>
        /// Passes the pattern pointer as given; errors come back as text in err.
        /// </summary>
        public int AddPattern(IntPtr pattern, out string err)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddPattern_32(p, pattern, out err) : Methods.AddPattern_64(p, pattern, out err);
        }

        /// <summary>
        /// The typed info readers above all end here. The engine returns a BSTR, which the
        /// marshaler converts and frees; validator, when given, is a delegate the engine may call.
        /// </summary>
        public string GetInfo(int id, string type, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator = null)
        {
            return Product.Uses32Bit ? Methods.GetInfo_32(p, id, type, validator) : Methods.GetInfo_64(p, id, type, validator);
        }

        /// <summary>
        /// Passes the two doubles and the text flag to the engine and returns its int result.
        /// </summary>
        public int FrameRect(double firstChar, double lastChar, bool text)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.FrameRect_32(p, firstChar, lastChar, text) : Methods.FrameRect_64(p, firstChar, lastChar, text);
        }

        /// <summary>
        /// Same pair of doubles as FrameRect, without the text flag.
        /// </summary>
        public int FillRect(double firstChar, double lastChar)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.FillRect_32(p, firstChar, lastChar) : Methods.FillRect_64(p, firstChar, lastChar);
        }

        /// <summary>
        /// Adds a bookmark with its open flag and returns the engine's int result.
        /// </summary>
        public int AddBookmark(string name, bool open)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddBookmark_32(p, name, open) : Methods.AddBookmark_64(p, name, open);
        }

        /// <summary>
        /// Sends the object's text to the engine and returns the int it gives back.
        /// </summary>
        public int AddObject(string obj)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddObject_32(p, obj) : Methods.AddObject_64(p, obj);
        }

        /// <summary>
        /// Runs the engine's flatten with the given flags and returns its int result.
        /// </summary>
        public int Flatten(int flags)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.Flatten_32(p, flags) : Methods.Flatten_64(p, flags);
        }

        /// <summary>
        /// Takes no arguments beyond the document; the engine returns an int.
        /// </summary>
        public int AddGrid()
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddGrid_32(p) : Methods.AddGrid_64(p);
        }

        /// <summary>
        /// The position, size, angles and extent flag go to the engine unchanged.
        /// </summary>
        public int AddArc(double x, double y, double w, double h, double startAngle, double arcAngle, bool extent)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddArc_32(p, x, y, w, h, startAngle, arcAngle, extent) : Methods.AddArc_64(p, x, y, w, h, startAngle, arcAngle, extent);
        }

        /// <summary>
        /// Adds a color space from a file path; errors come back as text in err.
        /// </summary>
        public int AddColorSpaceFile(string path, out string err)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddColorSpaceFile_32(p, path, out err) : Methods.AddColorSpaceFile_64(p, path, out err);
        }

        /// <summary>
        /// Passes the two names unchanged and returns the engine's int result.
        /// </summary>
        public int AddColorSpaceSpot(string profName, string assigned)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddColorSpaceSpot_32(p, profName, assigned) : Methods.AddColorSpaceSpot_64(p, profName, assigned);
        }

        /// <summary>
        /// Sends the single flag to the engine and returns its int result.
        /// </summary>
        public int AddOval(bool big)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddOval_32(p, big) : Methods.AddOval_64(p, big);
        }

        /// <summary>
        /// The two angles and the transform flag go to the engine unchanged.
        /// </summary>
        public int AddPie(double startAngle, double arcAngle, bool transform)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddPie_32(p, startAngle, arcAngle, transform) : Methods.AddPie_64(p, startAngle, arcAngle, transform);
        }

        /// <summary>
        /// quadsLen is forwarded with the array and not compared with its length.
        /// </summary>
        public int AddPolyDoubleArray(double[] quads, int quadsLen, int flags, bool forceClosed)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.AddPolyDoubleArray_32(p, quads, quadsLen, flags, forceClosed) : Methods.AddPolyDoubleArray_64(p, quads, quadsLen, flags, forceClosed);
        }

        /// <summary>
        /// Per-document form of InvokeStaticMethod: the same id, two ints and a string, sent with
        /// this document's pointer.
        /// </summary>
        public string InvokeMethod(int id, int intValue0, int intValue1, string strValue, out string err)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.InvokeMethod_32(p, id, intValue0, intValue1, strValue, out err) : Methods.InvokeMethod_64(p, id, intValue0, intValue1, strValue, out err);
        }

        /// <summary>
        /// Wraps the engine's render pointer with the single-argument NRender constructor; errors
        /// come back in err.
        /// </summary>
        public NRender CreatePageRender(out string err)
        {
            NativeInvoke.NI();
            return new NRender(Product.Uses32Bit ? Methods.CreatePageRender_32(p, out err) : Methods.CreatePageRender_64(p, out err));
        }

        /// <summary>
        /// Binds the same NDoc_Save entry with a null path and a SafeFileHandle in the options
        /// slot. The marshaler keeps the handle open for the call, and the engine's Int64 result is
        /// returned.
        /// </summary>
        [SecuritySafeCritical]
        public long Save(SafeFileHandle fileHandle, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out string outErr)
        {
            NativeInvoke.NI();
            return Product.Uses32Bit ? Methods.Save_32(p, null, fileHandle, conformer, out outErr) : Methods.Save_64(p, null, fileHandle, conformer, out outErr);
        }

        /// <summary>
        /// Read and written through the GetPatternID and PutPatternID entries; only the setter runs
        /// NativeInvoke.NI.
        /// </summary>
        public int PatternID
        {
            get
            {
                if (!Product.Uses32Bit)
                    return Methods.get_PatternID_64(p);
                return Methods.get_PatternID_32(p);
            }
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                {
                    Methods.put_PatternID_32(p, value);
                    return;
                }
                Methods.put_PatternID_64(p, value);
            }
        }

        /// <summary>
        /// Holds the DllImports of NDoc; each entry appears twice, once per library, with the same
        /// EntryPoint, Unicode strings and Cdecl calling. SuppressUnmanagedCodeSecurity skips the
        /// security stack walk on each call.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class Methods
        {
            /// <summary>
            /// The delegate is marshaled as a function pointer, valid only while the delegate
            /// object stays reachable.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GenericCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericCallback_32(GFunc func, System.IntPtr req);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GenericCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericCallback_64(GFunc func, System.IntPtr req);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GenericStrCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericStrCallback_32(System.IntPtr stream, int objectType, System.IntPtr pObj, string nameTyped, int nameTypedInt32, string file, int line);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GenericStrCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericStrCallback_64(System.IntPtr stream, int objectType, System.IntPtr pObj, string nameTyped, int nameTypedInt32, string file, int line);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GenericDataCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericDataCallback_32(System.IntPtr pObj, System.IntPtr stream, byte[] data, int len, int wasError);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GenericDataCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr GenericDataCallback_64(System.IntPtr pObj, System.IntPtr stream, byte[] data, int len, int wasError);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_BitmapCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr BitmapCallback_32(IntPtr data0, int width, int height, int stride, int format, IntPtr scan0);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_BitmapCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr BitmapCallback_64(IntPtr data0, int width, int height, int stride, int format, IntPtr scan0);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern UnicodeBidiClass GetUnicodeBidiClass_32(IntPtr pDocImp, uint ch);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern UnicodeBidiClass GetUnicodeBidiClass_64(IntPtr pDocImp, uint ch);
            /// <summary>
            /// Both bindings take the shared context pointer first and the data to free second.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_RenderFreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderFreeData_32(IntPtr pImp, IntPtr data);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_RenderFreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderFreeData_64(IntPtr pImp, IntPtr data);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_DecompressFlate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int DecompressFlate_32(IntPtr pImp, byte[] str, int len, int type, int predictor, out IntPtr outResult, out int outLen);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_DecompressFlate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int DecompressFlate_64(IntPtr pImp, byte[] str, int len, int type, int predictor, out IntPtr outResult, out int outLen);
            /// <summary>
            /// Both bindings take the context pointer that New passes from ManagedInvoke.Data.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr New_32(System.IntPtr flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr New_64(System.IntPtr flags);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_32(System.IntPtr p);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_64(System.IntPtr p);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetHost", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetHost_32(IntPtr pDocImp, NDoc.HtmlCallback callback);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetHost", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetHost_64(IntPtr pDocImp, NDoc.HtmlCallback callback);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetHTMLEmbedCallback_32(System.IntPtr pDocImp, NDoc.HtmlEmbedCallback callback);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetHTMLEmbedCallback_64(System.IntPtr pDocImp, NDoc.HtmlEmbedCallback callback);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_UpdateHtmlParams", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void UpdateHtmlParams_32(System.IntPtr pDocImp, string baseUrl, System.IntPtr parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, System.IntPtr extraParam);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_UpdateHtmlParams", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void UpdateHtmlParams_64(System.IntPtr pDocImp, string baseUrl, System.IntPtr parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, System.IntPtr extraParam);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Page", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_page_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Page", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_page_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Page", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_page_32(IntPtr pImp, int newpage);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Page", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_page_64(IntPtr pImp, int newpage);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern double get_width_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern double get_width_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_width_32(IntPtr pImp, double width);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_width_64(IntPtr pImp, double width);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Color", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Color_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Color", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Color_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Color", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Color_32(IntPtr pImp, System.IntPtr pColor);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Color", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Color_64(IntPtr pImp, System.IntPtr pColor);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Pos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Pos_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Pos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Pos_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Pos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Pos_32(IntPtr pImp, System.IntPtr pPos, System.IntPtr pRect);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Pos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Pos_64(IntPtr pImp, System.IntPtr pPos, System.IntPtr pRect);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Rect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Rect_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Rect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Rect_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Rect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Rect_32(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Rect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Rect_64(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_MediaBox_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_MediaBox_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_MediaBox_32(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_MediaBox_64(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_CropBox_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_CropBox_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_CropBox_32(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_CropBox_64(IntPtr pImp, System.IntPtr pNRect);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_RenderOpts", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_RenderOpts_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_RenderOpts", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_RenderOpts_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_TextStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_TextStyle_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_TextStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_TextStyle_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Transform", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Transform_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Transform", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Transform_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Transform", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Transform_32(IntPtr pImp, System.IntPtr pNTransform);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Transform", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Transform_64(IntPtr pImp, System.IntPtr pNTransform);
            /// <summary>
            /// BSTR return: the marshaler copies the string and frees the native BSTR.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_License_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_License_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Root", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Root_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Root", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Root_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Outline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Outline_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Outline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Outline_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Layer_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_Layer_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Layer_32(IntPtr pImp, int Layer);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Layer_64(IntPtr pImp, int Layer);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_LayerCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_LayerCount_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_LayerCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_LayerCount_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddPage", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPage_32(IntPtr pImp, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddPage", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPage_64(IntPtr pImp, int flags);
            /// <summary>
            /// keepLiga marshals as the default 4-byte BOOL of P/Invoke.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddFont_32(IntPtr pImp, System.IntPtr font, string xui, string xef, bool keepLiga);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddFont_64(IntPtr pImp, System.IntPtr font, string xui, string xef, bool keepLiga);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddText_32(IntPtr pImp, string text, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddText_64(IntPtr pImp, string text, int flags);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddHtml", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddHtml_32(System.IntPtr pDocImp, string html, int flags, int internalFlags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddHtml", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddHtml_64(System.IntPtr pDocImp, string html, int flags, int internalFlags);
            /// <summary>
            /// par goes by ref as a MeasureTextParams laid out sequentially, so the engine reads
            /// and may write it in place.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_MeasureText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern double MeasureText_32(IntPtr pImp, System.IntPtr font, string text, int len, ref NDoc.MeasureTextParams par, ref int outWidthChars, NAtom.AddItem add);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_MeasureText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern double MeasureText_64(IntPtr pImp, System.IntPtr font, string text, int len, ref NDoc.MeasureTextParams par, ref int outWidthChars, NAtom.AddItem add);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_FitText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FitText_32(IntPtr pImp, string text, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_FitText", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FitText_64(IntPtr pImp, string text, int flags);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_FitHtml", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FitHtml_32(IntPtr pImp, string html, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_FitHtml", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FitHtml_64(IntPtr pImp, string html, int flags);
            /// <summary>
            /// The layout here is what the FormatString wrapper calls; the argument order must stay
            /// as bound.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_FormatString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FormatString_32(IntPtr pImp, string html, int flags, IntPtr rect, string units, bool wantPaging, bool wantWidth, bool wantHeight, bool useBaseUrl, IntPtr font, double style, int fontsize, double hpos, double vpos, double charAdd, double wordAdd, NIndirectObject.WriteStreamDelegate writeHtmlImage, IntPtr htmlImageContext, NDoc.WriteStringDelegate writeString, IntPtr writeStringContext);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_FormatString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FormatString_64(IntPtr pImp, string html, int flags, IntPtr rect, string units, bool wantPaging, bool wantWidth, bool wantHeight, bool useBaseUrl, IntPtr font, double style, int fontsize, double hpos, double vpos, double charAdd, double wordAdd, NIndirectObject.WriteStreamDelegate writeHtmlImage, IntPtr htmlImageContext, NDoc.WriteStringDelegate writeString, IntPtr writeStringContext);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddLine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddLine_32(System.IntPtr pDocImp, double x1, double y1, double x2, double y2);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddLine", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddLine_64(System.IntPtr pDocImp, double x1, double y1, double x2, double y2);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageData_32(System.IntPtr pDocImp, byte[] data, int len, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageData_64(System.IntPtr pDocImp, byte[] data, int len, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImagePath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImagePath_32(System.IntPtr pDocImp, string path, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImagePath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImagePath_64(System.IntPtr pDocImp, string path, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageFile_32(System.IntPtr pDocImp, string file, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageFile_64(System.IntPtr pDocImp, string file, int flags, bool masked, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageUrl", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageUrl_32(IntPtr pImp, string url, string urlOrHtml, int isHtml, int flags, int responseFlags, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate addHtmlImageCallback, DocAddMSHtml.DownloadResourceDelegate downloadResourceCallback, OperationCallbackDelegate operationCallback, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageUrl", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageUrl_64(IntPtr pImp, string url, string urlOrHtml, int isHtml, int flags, int responseFlags, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate addHtmlImageCallback, DocAddMSHtml.DownloadResourceDelegate downloadResourceCallback, OperationCallbackDelegate operationCallback, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageUrlGecko", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageUrlGecko_32(IntPtr pImp, double width, double height, byte[] screenData, int flags, int geckoFlags, ManagedDelegate processOperation, System.IntPtr state, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageUrlGecko", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageUrlGecko_64(IntPtr pImp, double width, double height, byte[] screenData, int flags, int geckoFlags, ManagedDelegate processOperation, System.IntPtr state, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageID_32(IntPtr pImp, int id);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageID_64(IntPtr pImp, int id);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageCopy_32(IntPtr pImp, int id);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageCopy_64(IntPtr pImp, int id);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageToChain", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageToChain_32(IntPtr pImp, int nSrcId);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageToChain", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageToChain_64(IntPtr pImp, int nSrcId);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageObj", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageObj_32(IntPtr pImp, System.IntPtr stream, bool masked, bool decoded, bool throwOnErr, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageObj", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageObj_64(IntPtr pImp, System.IntPtr stream, bool masked, bool decoded, bool throwOnErr, [MarshalAs(UnmanagedType.BStr)] out string container);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageDoc", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageDoc_32(System.IntPtr pDocImp, System.IntPtr srcImp, int srcPage, System.IntPtr bounds, bool aggressive, System.IntPtr pState);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageDoc", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageDoc_64(System.IntPtr pDocImp, System.IntPtr srcImp, int srcPage, System.IntPtr bounds, bool aggressive, System.IntPtr pState);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageDocStateCreate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr AddImageDocStateCreate_32(System.IntPtr pDocImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageDocStateCreate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr AddImageDocStateCreate_64(System.IntPtr pDocImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddImageDocStateDestroy_32(System.IntPtr pDocImp, System.IntPtr state);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddImageDocStateDestroy_64(System.IntPtr pDocImp, System.IntPtr state);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageDocStateGetMap_32(System.IntPtr pDocImp, IntPtr state, ref IntPtr outMap);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddImageDocStateGetMap_64(System.IntPtr pDocImp, IntPtr state, ref IntPtr outMap);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string GetInfo_32(System.IntPtr pDocImp, int id, string type, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string GetInfo_64(System.IntPtr pDocImp, int id, string type, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_FrameRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FrameRect_32(System.IntPtr pDocImp, double firstChar, double lastChar, bool text);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_FrameRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FrameRect_64(System.IntPtr pDocImp, double firstChar, double lastChar, bool text);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_FillRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FillRect_32(System.IntPtr pDocImp, double firstChar, double lastChar);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_FillRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int FillRect_64(System.IntPtr pDocImp, double firstChar, double lastChar);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_DeleteItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void DeleteItem_32(System.IntPtr pDocImp, int id);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_DeleteItem", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void DeleteItem_64(System.IntPtr pDocImp, int id);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_MakeConformant", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MakeConformant_32(IntPtr pImp, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_MakeConformant", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MakeConformant_64(IntPtr pImp, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Save_32(IntPtr pImp, string path, System.IntPtr pOptions, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Save_64(IntPtr pImp, string path, System.IntPtr pOptions, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            /// <summary>
            /// Second binding of NDoc_Save that takes a SafeFileHandle in the third slot and
            /// returns Int64.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern Int64 Save_32(IntPtr pImp, string path, SafeFileHandle fileHandle, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern Int64 Save_64(IntPtr pImp, string path, SafeFileHandle fileHandle, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void GetData_32(IntPtr pImp, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, int[] remapIdList, int remapIdCount, out IntPtr outData, out Int64 outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void GetData_64(IntPtr pImp, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate conformer, int[] remapIdList, int remapIdCount, out IntPtr outData, out Int64 outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ConvertTextToData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ConvertTextToData_32(IntPtr pImp, int id, int remapId, [MarshalAs(UnmanagedType.LPWStr)] string str, int len, bool hex, bool noBreak, bool dimple, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ConvertTextToData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ConvertTextToData_64(IntPtr pImp, int id, int remapId, [MarshalAs(UnmanagedType.LPWStr)] string str, int len, bool hex, bool noBreak, bool dimple, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ConvertATextToData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ConvertATextToData_32(IntPtr pImp, int id, int remapId, byte[] str, int len, bool hex, bool noBreak, bool dimple, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ConvertATextToData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ConvertATextToData_64(IntPtr pImp, int id, int remapId, byte[] str, int len, bool hex, bool noBreak, bool dimple, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ReadPath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadPath_32(IntPtr pImp, string path, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ReadPath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadPath_64(IntPtr pImp, string path, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadData_32(IntPtr pImp, byte[] data, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadData_64(IntPtr pImp, byte[] data, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            /// <summary>
            /// Overload of NDoc_ReadData for unmanaged memory; the byte-array binding above pins
            /// the array for the call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadData_32(IntPtr pImp, System.IntPtr data, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadData_64(IntPtr pImp, System.IntPtr data, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_ReadDataAdopt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadDataAdopt_32(IntPtr pImp, ref System.IntPtr data, Int64 pos, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_ReadDataAdopt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ReadDataAdopt_64(IntPtr pImp, ref System.IntPtr data, Int64 pos, Int64 len, string password, int flags, int startAtRevision, WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_EmbedFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int EmbedFont_32(IntPtr pImp, System.IntPtr font, string xui, string xef, bool embedOpenType, bool embedOpenTypeContents, bool allowTTC);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_EmbedFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int EmbedFont_64(IntPtr pImp, System.IntPtr font, string xui, string xef, bool embedOpenType, bool embedOpenTypeContents, bool allowTTC);
            /// <summary>
            /// The string binding sends a Unicode copy of the text with its length.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_32(System.IntPtr pDocImp, int id, string type, string info, int len);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_64(System.IntPtr pDocImp, int id, string type, string info, int len);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_32(System.IntPtr pDocImp, int id, string type, char[] info, int len);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_64(System.IntPtr pDocImp, int id, string type, char[] info, int len);
            /// <summary>
            /// The StringBuilder binding marshals the builder as a Unicode buffer for the call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_32(System.IntPtr pDocImp, int id, string type, System.Text.StringBuilder info, int len);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfo_64(System.IntPtr pDocImp, int id, string type, System.Text.StringBuilder info, int len);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfoInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoInt_32(System.IntPtr pDocImp, int id, string type, int info);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfoInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoInt_64(System.IntPtr pDocImp, int id, string type, int info);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfoInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoInt64_32(System.IntPtr pDocImp, int id, string type, Int64 info);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfoInt64", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoInt64_64(System.IntPtr pDocImp, int id, string type, Int64 info);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_SetInfoDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoDouble_32(System.IntPtr pDocImp, int id, string type, double info);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_SetInfoDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInfoDouble_64(System.IntPtr pDocImp, int id, string type, double info);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddBookmark", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddBookmark_32(IntPtr pImp, string name, bool open);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddBookmark", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddBookmark_64(IntPtr pImp, string name, bool open);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddObject", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddObject_32(System.IntPtr pImp, string obj);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddObject", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddObject_64(System.IntPtr pImp, string obj);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Flatten", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int Flatten_32(System.IntPtr pDocImp, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Flatten", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int Flatten_64(System.IntPtr pDocImp, int flags);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Clear_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Clear_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddGrid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddGrid_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddGrid", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddGrid_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PageNumber_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PageNumber_64(IntPtr pImp);
            /// <summary>
            /// Returns an int that the PageNumber setter discards.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int put_PageNumber_32(IntPtr pImp, int page);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int put_PageNumber_64(IntPtr pImp, int page);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_PageCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PageCount_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_PageCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PageCount_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetPageByNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetPageByNumber_32(IntPtr pImp, int pageNumber);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetPageByNumber", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetPageByNumber_64(IntPtr pImp, int pageNumber);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetPageNumberByID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetPageNumberByID_32(IntPtr pImp, int id);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetPageNumberByID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetPageNumberByID_64(IntPtr pImp, int id);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Encryption", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Encryption_32(IntPtr pDocImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Encryption", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Encryption_64(IntPtr pDocImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_Append", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Append_32(System.IntPtr pDocImp, System.IntPtr pSrcImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_Append", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Append_64(System.IntPtr pDocImp, System.IntPtr pSrcImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddArc", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddArc_32(System.IntPtr pDocImp, double x, double y, double w, double h, double startAngle, double arcAngle, bool extent);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddArc", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddArc_64(System.IntPtr pDocImp, double x, double y, double w, double h, double startAngle, double arcAngle, bool extent);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Options", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_Options_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Options", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_Options_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Options", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Options_32(IntPtr pImp, string options);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Options", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Options_64(IntPtr pImp, string options);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Units", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_Units_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Units", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string get_Units_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_Units", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Units_32(IntPtr pImp, string units);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_Units", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_Units_64(IntPtr pImp, string units);
            /// <summary>
            /// bool return marshals as a 4-byte Win32 BOOL by default, unlike the U1 bools in
            /// MeasureTextParams.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool get_TopDown_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool get_TopDown_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_TopDown_32(IntPtr pImp, bool flag);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_TopDown_64(IntPtr pImp, bool flag);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_Soup", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Soup_32(IntPtr pDocImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_Soup", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr get_Soup_64(IntPtr pDocImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_ColorSpace_32(IntPtr pDocImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_ColorSpace_64(IntPtr pDocImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_ColorSpace_32(IntPtr pDocImp, int flags);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_ColorSpace_64(IntPtr pDocImp, int flags);
            /// <summary>
            /// Overload with two plain pointers, used by the FontStore getter with both set to
            /// IntPtr.Zero.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_FontStore", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr put_FontStore_32(IntPtr pDocImp, System.IntPtr store, System.IntPtr oldPtr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_FontStore", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr put_FontStore_64(IntPtr pDocImp, System.IntPtr store, System.IntPtr oldPtr);
            /// <summary>
            /// Overload with a ref pointer and a callback delegate, used by SetFontStore.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_put_FontStore", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr put_FontStore_32(System.IntPtr pDocImp, ref System.IntPtr outPtr, WebAlvetor.ABCpdf14.Internal.Gecko.GeckoWorker.ReturnString returnString);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_put_FontStore", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr put_FontStore_64(System.IntPtr pDocImp, ref System.IntPtr outPtr, WebAlvetor.ABCpdf14.Internal.Gecko.GeckoWorker.ReturnString returnString);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddColorSpaceFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddColorSpaceFile_32(IntPtr pImp, string path, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddColorSpaceFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddColorSpaceFile_64(IntPtr pImp, string path, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddColorSpaceSpot", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddColorSpaceSpot_32(IntPtr pImp, string profName, string assigned);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddColorSpaceSpot", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddColorSpaceSpot_64(IntPtr pImp, string profName, string assigned);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddOval", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddOval_32(System.IntPtr pDocImp, bool big);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddOval", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddOval_64(System.IntPtr pDocImp, bool big);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddPie", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPie_32(System.IntPtr pDocImp, double startAngle, double arcAngle, bool transform);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddPie", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPie_64(System.IntPtr pDocImp, double startAngle, double arcAngle, bool transform);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddPolyDoubleArray", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPolyDoubleArray_32(System.IntPtr pDocImp, double[] quads, int quadsLen, int flags, bool forceClosed);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddPolyDoubleArray", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPolyDoubleArray_64(System.IntPtr pDocImp, double[] quads, int quadsLen, int flags, bool forceClosed);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_RemapPagesIntArray", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemapPagesIntArray_32(IntPtr pImp, int[] pages, int index, int count, bool aggressive);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_RemapPagesIntArray", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemapPagesIntArray_64(IntPtr pImp, int[] pages, int index, int count, bool aggressive);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_MakeFieldsUnique", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MakeFieldsUnique_32(System.IntPtr pDocImp, string wantToken);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_MakeFieldsUnique", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MakeFieldsUnique_64(System.IntPtr pDocImp, string wantToken);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_RenderSave", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderSave_32(System.IntPtr pDocImp, string path, bool adjustOpts, ManagedDelegate prepare, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_RenderSave", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderSave_64(System.IntPtr pDocImp, string path, bool adjustOpts, ManagedDelegate prepare, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_RenderGetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderGetData_32(System.IntPtr pDocImp, string path, bool adjustOpts, byte[] inData, int inLen, out IntPtr outData, out int outLen, out IntPtr outRef, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_RenderGetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderGetData_64(System.IntPtr pDocImp, string path, bool adjustOpts, byte[] inData, int inLen, out IntPtr outData, out int outLen, out IntPtr outRef, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_RenderGetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderGetBitmap_32(System.IntPtr pDocImp, int pixelFormat, int width, int height, int stride, IntPtr scan0, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_RenderGetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderGetBitmap_64(System.IntPtr pDocImp, int pixelFormat, int width, int height, int stride, IntPtr scan0, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void GetUnderlyingStreamData_32(IntPtr pImp, out IntPtr data, out UInt64 len);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void GetUnderlyingStreamData_64(IntPtr pImp, out IntPtr data, out UInt64 len);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_InvokeMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string InvokeMethod_32(IntPtr pImp, int id, int intValue0, int intValue1, string strValue, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_InvokeMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string InvokeMethod_64(IntPtr pImp, int id, int intValue0, int intValue1, string strValue, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_InvokeStaticMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string InvokeStaticMethod_32(IntPtr pImp, int id, int intValue0, int intValue1, string strValue, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_InvokeStaticMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            internal static extern string InvokeStaticMethod_64(IntPtr pImp, int id, int intValue0, int intValue1, string strValue, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_CreatePageRender", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr CreatePageRender_32(IntPtr pImp, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_CreatePageRender", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern System.IntPtr CreatePageRender_64(IntPtr pImp, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_AddPattern", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPattern_32(IntPtr pImp, IntPtr pPattern, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_AddPattern", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int AddPattern_64(IntPtr pImp, IntPtr pPattern, [MarshalAs(UnmanagedType.BStr)] out string err);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_GetPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PatternID_32(IntPtr pImp);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_GetPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int get_PatternID_64(IntPtr pImp);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NDoc_PutPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_PatternID_32(IntPtr pImp, int id);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NDoc_PutPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            internal static extern void put_PatternID_64(IntPtr pImp, int id);
        }

        /// <summary>
        /// Signature of the static GetContentStream for the engine to call. The result and outErr
        /// marshal as BSTRs, so ownership of both strings passes to the native caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public delegate string GetContentStreamDelegate(ContentStreamType type, System.IntPtr pDoc, int pageId, System.IntPtr pStreamObj, System.IntPtr pDictObj, System.IntPtr pRect, System.IntPtr pTransform, System.IntPtr int32List, int int32Count, System.IntPtr doubleList, int doubleCount, System.IntPtr stringList, int stringCount, System.IntPtr ptrList, int ptrCount, [MarshalAs(UnmanagedType.BStr)] out string outErr);

        /// <summary>
        /// Values the engine sends in the type argument; GetContentStream accepts only SwfVector
        /// and throws for any other.
        /// </summary>
        public enum ContentStreamType
        {
            SwfVector = 1,
        }

        /// <summary>
        /// page arrives as an IDispatch COM object and name as a Unicode string.
        /// </summary>
        public delegate void HtmlCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object page);
        /// <summary>
        /// Strings come as LPWStr, and the parameter data as raw pointers with sizes and counts.
        /// </summary>
        public delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string baseUrl, int embedType, bool caseSensitive, IntPtr paramSource, int paramSize, IntPtr paramList, int paramCount, IntPtr extraParam);
        /// <summary>
        /// Sequential layout in field order must match the engine's structure byte for byte. With
        /// one-byte bools the doubles sit at 0, 8, 16 and 24, the bools at 32 to 35 and the ints at
        /// 36 to 51, 56 bytes in all with 8-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MeasureTextParams
        {
            public double FontSize, CharSpacing, WordSpacing, Outline;
            /// <summary>
            /// U1 makes each bool a single byte; without it each would marshal as a 4-byte BOOL and
            /// shift the ints that follow.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)] public bool Bold, Italic, PreserveSpace, Html;
            public int Kerning, CharUsage, Direction, Shaping;
        }
        /// <summary>
        /// Callback shape of FormatString's writeString: a pointer with a length, an int, and the
        /// context pointer given to FormatString.
        /// </summary>
        public delegate void WriteStringDelegate(IntPtr s, int len, int v, IntPtr context);
    }
}
#pragma warning restore 0108
