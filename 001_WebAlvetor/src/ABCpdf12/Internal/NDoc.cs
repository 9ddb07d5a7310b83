/*
 * Wraps a native PDF document pointer in a value type and forwards almost every operation to
 * native code, choosing the 32-bit or 64-bit import on each call by testing Product.Uses32Bit. The
 * struct holds only the raw pointer, so copies share one native object and equality compares
 * pointers. Lifetime follows a pairing: New builds the value through the constructor that calls
 * ManagedInvoke.AddRef, and Delete runs the native delete and then ManagedInvoke.DecRef. String
 * metadata goes through GetInfo and SetInfo, with typed helpers that parse or format on the
 * managed side, and child objects come back as fresh companion wrapper structs around native
 * pointers.
 */
namespace WebAlvetor.ABCpdf12.Internal {
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Security;
    using Microsoft.Win32.SafeHandles;
    using WebAlvetor.ABCpdf12.Internal.ManagedResource;
    using WebAlvetor.ABCpdf12.Internal.MSHtml;
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NDoc: INOwnedPtr, INPtr {
        /// <summary>
        /// The struct's only instance field, the native document pointer. Because the struct is
        /// copied by value, every copy holds the same pointer, and Delete called through one copy
        /// leaves the others holding that same pointer value afterwards. The debugger attribute
        /// keeps the raw value out of variable views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr ptr;

        /// <summary>
        /// Used by New. It stores the handle and registers one reference with ManagedInvoke.AddRef,
        /// which Delete later balances with ManagedInvoke.DecRef. A value built here that never
        /// reaches Delete keeps that reference for good.
        /// </summary>
        private NDoc(IntPtr handle) {
            ptr = handle;
            ManagedInvoke.AddRef(ptr);
        }

        /// <summary>
        /// Stores the handle without touching ManagedInvoke's reference count. The boolean is never
        /// read; it only selects this overload over the counting one, so true and false behave the
        /// same. Delete always calls DecRef, so a value built here must not go through Delete
        /// unless a matching AddRef was made for the same pointer.
        /// </summary>
        internal NDoc(bool noAddRef, IntPtr handle) {
            ptr = handle;
        }

        /// <summary>
        /// Hands a managed GFunc and an opaque data pointer to the native generic callback entry
        /// and returns its pointer result unchanged. Unlike the string and data variants below,
        /// this one passes the delegate object itself rather than its P pointer, so the marshaler
        /// builds the function pointer for the call.
        /// </summary>
        public static IntPtr GenericCallback(GFunc func, IntPtr data) {
            return Product.Uses32Bit ? NativeMethods.GenericCallback32(func, data) : NativeMethods.GenericCallback64(func, data);
        }

        /// <summary>
        /// Single-string form of the shared native string callback entry. The count argument 1
        /// tells native code that only the first text slot is filled, and the second slot is sent
        /// as null with length 0. A null text also goes with length 0; for "abc" the length is 3,
        /// counted in UTF-16 code units because the import uses CharSet.Unicode.
        /// </summary>
        public static IntPtr GenericStrCallback(GStrFunc func, IntPtr data, string text) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit
                ? NativeMethods.GenericStrCallback32(func.P, 1, data, text, length, null, 0)
                : NativeMethods.GenericStrCallback64(func.P, 1, data, text, length, null, 0);
        }

        /// <summary>
        /// Two-string form of the same native entry, with count 2. Each length is computed on its
        /// own, so one text may be null while the other is set: text1 "ab" with text2 null sends
        /// lengths 2 and 0.
        /// </summary>
        public static IntPtr GenericStrCallback(GStr2Func func, IntPtr data, string text1, string text2) {
            int length1 = text1 == null ? 0 : text1.Length;
            int length2 = text2 == null ? 0 : text2.Length;
            return Product.Uses32Bit
                ? NativeMethods.GenericStrCallback32(func.P, 2, data, text1, length1, text2, length2)
                : NativeMethods.GenericStrCallback64(func.P, 2, data, text1, length1, text2, length2);
        }

        /// <summary>
        /// Passes the managed buffer whole together with an offset and a length, so native code
        /// reads the slice itself. Nothing here checks the bounds, so offset plus length must stay
        /// within buffer.Length; func is sent as its raw P pointer.
        /// </summary>
        public static IntPtr GenericDataCallback(GDataFunc func, IntPtr data, byte[] buffer, int offset, int length) {
            return Product.Uses32Bit ? NativeMethods.GenericDataCallback32(func.P, data, buffer, offset, length) : NativeMethods.GenericDataCallback64(func.P, data, buffer, offset, length);
        }

        /// <summary>
        /// Forwards a bitmap pointer, a rectangle given as x, y, width and height, and an opaque
        /// data pointer to the native bitmap callback entry, returning its pointer result as is.
        /// </summary>
        public static IntPtr BitmapCallback(IntPtr bitmap, int x, int y, int width, int height, IntPtr data) {
            return Product.Uses32Bit ? NativeMethods.BitmapCallback32(bitmap, x, y, width, height, data) : NativeMethods.BitmapCallback64(bitmap, x, y, width, height, data);
        }

        /// <summary>
        /// Static and needs no document: like the other static entries it sends ManagedInvoke.Data
        /// first as the context, followed by the pointer to release.
        /// </summary>
        public static void RenderFreeData(IntPtr data) {
            if (Product.Uses32Bit)
                NativeMethods.RenderFreeData32(ManagedInvoke.Data, data);
            else
                NativeMethods.RenderFreeData64(ManagedInvoke.Data, data);
        }

        /// <summary>
        /// Inflates length bytes of data starting at offset, passing expected through unchanged and
        /// returning the native integer result. The out argument overwrites the initial IntPtr.Zero
        /// in mem, and the native side also fills outputLength.
        /// </summary>
        public static int DecompressFlate(byte[] data, int offset, int length, int expected, out NMem output, out int outputLength) {
            IntPtr mem = IntPtr.Zero;
            int result = Product.Uses32Bit
                ? NativeMethods.DecompressFlate32(ManagedInvoke.Data, data, offset, length, expected, out mem, out outputLength)
                : NativeMethods.DecompressFlate64(ManagedInvoke.Data, data, offset, length, expected, out mem, out outputLength);
            // The output pointer is wrapped in NMem after the call whatever the integer result
            // was, so a failing call still hands back an NMem around whatever pointer native code
            // wrote.
            output = new NMem(mem);
            return result;
        }

        /// <summary>
        /// Static lookup of the bidirectional class of one Unicode code point. The code point is a
        /// uint, so values above U+FFFF such as U+1F600 need no surrogate pair; the native value is
        /// returned as UnicodeBidiClass without range checks.
        /// </summary>
        public static UnicodeBidiClass GetUnicodeBidiClass(uint codePoint) {
            return Product.Uses32Bit ? NativeMethods.GetUnicodeBidiClass32(ManagedInvoke.Data, codePoint) : NativeMethods.GetUnicodeBidiClass64(ManagedInvoke.Data, codePoint);
        }

        /// <summary>
        /// True when the wrapped pointer is IntPtr.Zero, as for default(NDoc). The instance
        /// wrappers pass ptr to native code without testing it, so callers test IsNull first when a
        /// value may be empty.
        /// </summary>
        public bool IsNull {
            get { return ptr == IntPtr.Zero; }
        }

        /// <summary>
        /// Raw pointer for code that must hand this document to other native calls, in the same way
        /// AddImageDoc and Append read doc.ptr from the other document.
        /// </summary>
        internal IntPtr P {
            get { return ptr; }
        }

        /// <summary>
        /// Value equality on the pointer: a boxed NDoc is equal when it wraps the same handle, and
        /// any other type, null included, gives false.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is NDoc && this == (NDoc)obj;
        }

        /// <summary>
        /// Hashes the pointer alone, so two values that compare equal through == or Equals always
        /// share a hash code, which keeps NDoc usable as a dictionary key.
        /// </summary>
        public override int GetHashCode() {
            return ptr.GetHashCode();
        }

        /// <summary>
        /// Compares only the pointers; two default values are equal because both hold IntPtr.Zero,
        /// and two wrappers of one native document are equal even if built by different
        /// constructors.
        /// </summary>
        public static bool operator ==(NDoc left, NDoc right) {
            return left.ptr == right.ptr;
        }

        /// <summary>
        /// Creates a native document under the global context ManagedInvoke.Data and wraps it
        /// through the counting constructor, so every value that comes from here carries one AddRef
        /// that Delete must release exactly once.
        /// </summary>
        public static NDoc New() {
            return new NDoc(Product.Uses32Bit ? NativeMethods.New32(ManagedInvoke.Data) : NativeMethods.New64(ManagedInvoke.Data));
        }

        /// <summary>
        /// Order matters: the native delete runs on the pointer first, and only then does DecRef
        /// drop the reference New added. The field is not cleared, so this copy still reports
        /// IsNull as false afterwards; Delete must therefore be called once per New.
        /// </summary>
        public void Delete() {
            if (Product.Uses32Bit)
                NativeMethods.Delete32(ptr);
            else
                NativeMethods.Delete64(ptr);
            ManagedInvoke.DecRef(ptr);
        }

        /// <summary>
        /// Read-only figure fetched from document-level info (id 0) as a string and parsed to long
        /// by GetInfoInt64; a value the parser rejects comes back as whatever
        /// Utilities.TryParseInt64 leaves in its out argument.
        /// </summary>
        public long PdfMaxLen {
            get { return GetInfoInt64(0, ae.amy(-1438752031)); }
        }

        /// <summary>
        /// Same route as PdfMaxLen, reading a different key through GetInfoInt64 with id 0.
        /// </summary>
        public long EpsMaxLen {
            get { return GetInfoInt64(0, ae.amy(-1438752239)); }
        }

        /// <summary>
        /// Stored as one of two fixed strings through SetInfoBool and read back by string
        /// comparison in GetInfoBool. Both use the same true string, so setting true and reading
        /// gives true, while anything else stored under this key reads as false.
        /// </summary>
        public bool SaveAppend {
            get { return GetInfoBool(0, ae.amy(-1438752255)); }
            set { SetInfoBool(0, ae.amy(-1438752255), value); }
        }

        /// <summary>
        /// Reads by parsing the info string with GetInfoInt, but writes through the native
        /// SetInfoInt entry, so the two directions take different native routes for the same key
        /// and id 0.
        /// </summary>
        public int SaveCompression {
            get { return GetInfoInt(0, ae.amy(-1438752194)); }
            set { SetInfoInt(0, ae.amy(-1438752194), value); }
        }

        /// <summary>
        /// Registers an HtmlCallback with the native document. The function pointer the marshaler
        /// creates stays valid only while the delegate object is reachable, so if native code calls
        /// it after SetHost returns, the caller must keep a reference to the delegate for that
        /// whole time.
        /// </summary>
        public void SetHost(HtmlCallback callback) {
            if (Product.Uses32Bit)
                NativeMethods.SetHost32(ptr, callback);
            else
                NativeMethods.SetHost64(ptr, callback);
        }

        /// <summary>
        /// Same reachability rule as SetHost: the HtmlEmbedCallback must stay referenced for as
        /// long as native code may call it. The import behind this spells HTML in capitals in its
        /// entry point name.
        /// </summary>
        public void SetHtmlEmbedCallback(HtmlEmbedCallback callback) {
            if (Product.Uses32Bit)
                NativeMethods.SetHtmlEmbedCallback32(ptr, callback);
            else
                NativeMethods.SetHtmlEmbedCallback64(ptr, callback);
        }

        /// <summary>
        /// Passes the URL, opaque data, an id array with its count, flags, a parameter struct array
        /// with its count and a context pointer straight through. The counts come from the caller
        /// rather than from the arrays, so idCount must not exceed ids.Length and parameterCount
        /// must not exceed parameters.Length.
        /// </summary>
        public void UpdateHtmlParams(string url, IntPtr data, int[] ids, int idCount, int flags, HtmlParameterStruct[] parameters, int parameterCount, IntPtr context) {
            if (Product.Uses32Bit)
                NativeMethods.UpdateHtmlParams32(ptr, url, data, ids, idCount, flags, parameters, parameterCount, context);
            else
                NativeMethods.UpdateHtmlParams64(ptr, url, data, ids, idCount, flags, parameters, parameterCount, context);
        }

        /// <summary>
        /// Current page as an integer, read and written directly on the native document; the setter
        /// returns nothing, so unlike PageNumber a rejected value raises no error here.
        /// </summary>
        public int Page {
            get { return Product.Uses32Bit ? NativeMethods.GetPage32(ptr) : NativeMethods.GetPage64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutPage32(ptr, value);
                else
                    NativeMethods.PutPage64(ptr, value);
            }
        }

        /// <summary>
        /// Font has no document-level native getter or setter; both directions go through
        /// get_TextStyle, reading Font from the returned style or assigning it on that style.
        /// </summary>
        public int Font {
            get { return get_TextStyle().Font; }
            set {
                NTextStyle style = get_TextStyle();
                style.Font = value;
            }
        }

        /// <summary>
        /// Reads the size through SizeInt but writes it by assigning the int to Size, so any
        /// rounding of a fractional size on reading comes from SizeInt and not from this code.
        /// </summary>
        public int FontSize {
            get { return get_TextStyle().SizeInt; }
            set {
                NTextStyle style = get_TextStyle();
                style.Size = value;
            }
        }

        /// <summary>
        /// Unlike Font and the two positions, Width is its own native document property read and
        /// written as a double, not routed through the text style.
        /// </summary>
        public double Width {
            get { return Product.Uses32Bit ? NativeMethods.GetWidth32(ptr) : NativeMethods.GetWidth64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutWidth32(ptr, value);
                else
                    NativeMethods.PutWidth64(ptr, value);
            }
        }

        /// <summary>
        /// Horizontal position read from and written to the text style as a double; each access
        /// fetches the style pointer again through get_TextStyle.
        /// </summary>
        public double HPos {
            get { return get_TextStyle().HPos; }
            set {
                NTextStyle style = get_TextStyle();
                style.HPos = value;
            }
        }

        /// <summary>
        /// Vertical position, handled exactly like HPos through a freshly fetched text style on
        /// every get and set.
        /// </summary>
        public double VPos {
            get { return get_TextStyle().VPos; }
            set {
                NTextStyle style = get_TextStyle();
                style.VPos = value;
            }
        }

        /// <summary>
        /// Each get_ accessor fetches a child pointer from the native document and wraps it with a
        /// leading false argument. A new wrapper is built on every call, so repeated calls yield
        /// separate wrapper values around whatever pointer the native getter returns.
        /// </summary>
        public NColor get_Color() {
            return new NColor(false, Product.Uses32Bit ? NativeMethods.GetColor32(ptr) : NativeMethods.GetColor64(ptr));
        }

        /// <summary>
        /// Position child object, wrapped as NPoint with the same leading false argument.
        /// </summary>
        public NPoint get_Pos() {
            return new NPoint(false, Product.Uses32Bit ? NativeMethods.GetPos32(ptr) : NativeMethods.GetPos64(ptr));
        }

        /// <summary>
        /// Current rectangle child object, wrapped as NRect; get_MediaBox and get_CropBox below
        /// return other rectangles of the same wrapper type.
        /// </summary>
        public NRect get_Rect() {
            return new NRect(false, Product.Uses32Bit ? NativeMethods.GetRect32(ptr) : NativeMethods.GetRect64(ptr));
        }

        /// <summary>
        /// Media box rectangle, fetched from its own native getter and wrapped as NRect.
        /// </summary>
        public NRect get_MediaBox() {
            return new NRect(false, Product.Uses32Bit ? NativeMethods.GetMediaBox32(ptr) : NativeMethods.GetMediaBox64(ptr));
        }

        /// <summary>
        /// Crop box rectangle, fetched from its own native getter and wrapped as NRect.
        /// </summary>
        public NRect get_CropBox() {
            return new NRect(false, Product.Uses32Bit ? NativeMethods.GetCropBox32(ptr) : NativeMethods.GetCropBox64(ptr));
        }

        /// <summary>
        /// Render options child object, wrapped as NRenderOpts on each call.
        /// </summary>
        public NRenderOpts get_RenderOpts() {
            return new NRenderOpts(false, Product.Uses32Bit ? NativeMethods.GetRenderOpts32(ptr) : NativeMethods.GetRenderOpts64(ptr));
        }

        /// <summary>
        /// Font, FontSize, HPos and VPos all call this, so each of those property reads or writes
        /// costs one native round trip to obtain the style pointer.
        /// </summary>
        public NTextStyle get_TextStyle() {
            return new NTextStyle(false, Product.Uses32Bit ? NativeMethods.GetTextStyle32(ptr) : NativeMethods.GetTextStyle64(ptr));
        }

        /// <summary>
        /// Transform child object, wrapped as NTransform on each call.
        /// </summary>
        public NTransform get_Transform() {
            return new NTransform(false, Product.Uses32Bit ? NativeMethods.GetTransform32(ptr) : NativeMethods.GetTransform64(ptr));
        }

        /// <summary>
        /// License text, returned by native code as a BSTR that the marshaler converts to a managed
        /// string.
        /// </summary>
        public string License {
            get { return Product.Uses32Bit ? NativeMethods.GetLicense32(ptr) : NativeMethods.GetLicense64(ptr); }
        }

        /// <summary>
        /// Read-only integer straight from the native getter, with no caching: each read calls into
        /// the library.
        /// </summary>
        public int Root {
            get { return Product.Uses32Bit ? NativeMethods.GetRoot32(ptr) : NativeMethods.GetRoot64(ptr); }
        }

        /// <summary>
        /// Read-only integer straight from the native getter, like Root.
        /// </summary>
        public int Outline {
            get { return Product.Uses32Bit ? NativeMethods.GetOutline32(ptr) : NativeMethods.GetOutline64(ptr); }
        }

        /// <summary>
        /// Current layer, read and written as an integer on the native document; LayerCount below
        /// reports the native count separately.
        /// </summary>
        public int Layer {
            get { return Product.Uses32Bit ? NativeMethods.GetLayer32(ptr) : NativeMethods.GetLayer64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutLayer32(ptr, value);
                else
                    NativeMethods.PutLayer64(ptr, value);
            }
        }

        /// <summary>
        /// Number of layers as reported by the native getter on each read.
        /// </summary>
        public int LayerCount {
            get { return Product.Uses32Bit ? NativeMethods.GetLayerCount32(ptr) : NativeMethods.GetLayerCount64(ptr); }
        }

        /// <summary>
        /// Adds a page, passing the page argument unchanged, and returns the native integer result.
        /// </summary>
        public int AddPage(int page) {
            return Product.Uses32Bit ? NativeMethods.AddPage32(ptr, page) : NativeMethods.AddPage64(ptr, page);
        }

        /// <summary>
        /// Adds a font by name and language with no font object: IntPtr.Zero goes in the font slot,
        /// which the NFont overload below fills with font.P.
        /// </summary>
        public int AddFont(string name, string language, bool vertical) {
            return Product.Uses32Bit ? NativeMethods.AddFont32(ptr, IntPtr.Zero, name, language, vertical) : NativeMethods.AddFont64(ptr, IntPtr.Zero, name, language, vertical);
        }

        /// <summary>
        /// Same native entry as the name-only overload, but the font slot carries font.P, so the
        /// NFont must wrap a live native font for the call.
        /// </summary>
        public int AddFont(NFont font, string name, string language, bool vertical) {
            return Product.Uses32Bit ? NativeMethods.AddFont32(ptr, font.P, name, language, vertical) : NativeMethods.AddFont64(ptr, font.P, name, language, vertical);
        }

        /// <summary>
        /// Null text is sent with length 0, otherwise with its UTF-16 length, so "héllo" sends 5.
        /// The int result is the native return value, passed back unchanged.
        /// </summary>
        public int AddText(string text) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit ? NativeMethods.AddText32(ptr, text, length) : NativeMethods.AddText64(ptr, text, length);
        }

        /// <summary>
        /// Despite its name this calls the native AddHtml entry, passing chainId as the fourth
        /// argument; the length rule is the same as AddText.
        /// </summary>
        public int AddTextStyled(string text, int chainId) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit ? NativeMethods.AddHtml32(ptr, text, length, chainId) : NativeMethods.AddHtml64(ptr, text, length, chainId);
        }

        /// <summary>
        /// Same null-to-zero length rule as AddText, calling the native FitText entry and returning
        /// its int result.
        /// </summary>
        public int FitText(string text) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit ? NativeMethods.FitText32(ptr, text, length) : NativeMethods.FitText64(ptr, text, length);
        }

        /// <summary>
        /// Maps to the native FitHtml entry, with the same null-to-zero length rule as the other
        /// text calls.
        /// </summary>
        public int FitTextStyled(string text) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit ? NativeMethods.FitHtml32(ptr, text, length) : NativeMethods.FitHtml64(ptr, text, length);
        }

        /// <summary>
        /// Largest pass-through in the struct: text with its length, a font pointer and name, four
        /// flags, a style pointer, a size and mode, a rectangle as x, y, width and height, and two
        /// callback pairs, each a delegate with its own data pointer. font and style are read
        /// through P, so both must wrap live native objects.
        /// </summary>
        public int FormatString(string text, NFont font, string name, bool flag1, bool flag2, bool flag3, bool flag4, NTextStyle style, double size, int mode, double x, double y, double width, double height, NIndirectObject.WriteStreamDelegate writeStream, IntPtr streamData, WriteStringDelegate writeString, IntPtr stringData) {
            int length = text == null ? 0 : text.Length;
            return Product.Uses32Bit
                ? NativeMethods.FormatString32(ptr, text, length, font.P, name, flag1, flag2, flag3, flag4, style.P, size, mode, x, y, width, height, writeStream, streamData, writeString, stringData)
                : NativeMethods.FormatString64(ptr, text, length, font.P, name, flag1, flag2, flag3, flag4, style.P, size, mode, x, y, width, height, writeStream, streamData, writeString, stringData);
        }

        /// <summary>
        /// Line from (x1, y1) to (x2, y2); the coordinates go to native code as doubles with no
        /// conversion here.
        /// </summary>
        public int AddLine(double x1, double y1, double x2, double y2) {
            return Product.Uses32Bit ? NativeMethods.AddLine32(ptr, x1, y1, x2, y2) : NativeMethods.AddLine64(ptr, x1, y1, x2, y2);
        }

        /// <summary>
        /// Image bytes with an explicit length and frame index. The fifth native argument is always
        /// false from this wrapper, and error receives the message native code returns as a BSTR.
        /// </summary>
        public int AddImageData(byte[] data, int length, int frame, out string error) {
            return Product.Uses32Bit ? NativeMethods.AddImageData32(ptr, data, length, frame, false, out error) : NativeMethods.AddImageData64(ptr, data, length, frame, false, out error);
        }

        /// <summary>
        /// Only paths that FileUtils.FilePathIsValid accepts get a read demand; others reach native
        /// code untouched. DemandRead takes path by ref, so the native call receives whatever value
        /// DemandRead leaves in the variable.
        /// </summary>
        public int AddImagePath(string path, int frame, out string error) {
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandRead(ref path);
            return Product.Uses32Bit ? NativeMethods.AddImagePath32(ptr, path, frame, false, out error) : NativeMethods.AddImagePath64(ptr, path, frame, false, out error);
        }

        /// <summary>
        /// Same conditional demand as AddImagePath, with false again in the fifth slot, but calling
        /// the native AddImageFile entry.
        /// </summary>
        public int AddImageFile(string path, int frame, out string error) {
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandRead(ref path);
            return Product.Uses32Bit ? NativeMethods.AddImageFile32(ptr, path, frame, false, out error) : NativeMethods.AddImageFile64(ptr, path, frame, false, out error);
        }

        /// <summary>
        /// Runs on the managed side: a DocAddMSHtml built around a copy of this struct, which
        /// shares the native pointer, adds HTML or a URL according to isHtml. The exception is
        /// created only after the add so it reflects that call, and the id is returned either way.
        /// </summary>
        public int AddImageUrlHtml(string urlOrHtml, bool isHtml, bool flag1, int value, bool flag2, out Exception error) {
            DocAddMSHtml adder = new DocAddMSHtml(this, null, flag1, value, flag2);
            int id = isHtml ? adder.AddHtml(urlOrHtml) : adder.AddUrl(urlOrHtml);
            error = adder.CreateException();
            return id;
        }

        /// <summary>
        /// The native entry takes ints for the two switches, so true and false become 1 and 0 here
        /// while value passes unchanged between them. Three delegates go down with the URL and
        /// settings: the invoke, download and operation callbacks.
        /// </summary>
        public int AddImageUrl(string url, string settings, bool flag1, int value, bool flag2, ManagedResourceManager.InvokeDelegate invoke, DocAddMSHtml.DownloadResourceDelegate download, OperationCallbackDelegate operation, out string error) {
            int option1 = flag1 ? 1 : 0;
            int option2 = flag2 ? 1 : 0;
            return Product.Uses32Bit
                ? NativeMethods.AddImageUrl32(ptr, url, settings, option1, value, option2, invoke, download, operation, out error)
                : NativeMethods.AddImageUrl64(ptr, url, settings, option1, value, option2, invoke, download, operation, out error);
        }

        /// <summary>
        /// Null data is sent with length 0. width and height go as doubles, and callback with
        /// context gives native code a way back into managed code during the call.
        /// </summary>
        public int AddImageUrlGecko(double width, double height, byte[] data, int flags, ManagedDelegate callback, IntPtr context, out string error) {
            int length = data == null ? 0 : data.Length;
            return Product.Uses32Bit
                ? NativeMethods.AddImageUrlGecko32(ptr, width, height, data, length, flags, callback, context, out error)
                : NativeMethods.AddImageUrlGecko64(ptr, width, height, data, length, flags, callback, context, out error);
        }

        /// <summary>
        /// Takes an existing item id and returns the native result; AddImageCopy and
        /// AddImageToChain below share this one-int shape but call different entries.
        /// </summary>
        public int AddImageID(int id) {
            return Product.Uses32Bit ? NativeMethods.AddImageID32(ptr, id) : NativeMethods.AddImageID64(ptr, id);
        }

        /// <summary>
        /// One-int call to the native AddImageCopy entry, returning its result unchanged.
        /// </summary>
        public int AddImageCopy(int id) {
            return Product.Uses32Bit ? NativeMethods.AddImageCopy32(ptr, id) : NativeMethods.AddImageCopy64(ptr, id);
        }

        /// <summary>
        /// One-int call to the native AddImageToChain entry, returning its result unchanged.
        /// </summary>
        public int AddImageToChain(int id) {
            return Product.Uses32Bit ? NativeMethods.AddImageToChain32(ptr, id) : NativeMethods.AddImageToChain64(ptr, id);
        }

        /// <summary>
        /// Shortcut that fixes the second flag to false and forwards to the five-argument overload.
        /// </summary>
        public int AddImageObj(NImage image, bool transparent, bool flag, out string error) {
            return AddImageObj(image, transparent, flag, false, out error);
        }

        /// <summary>
        /// Passes image.P, so the NImage must wrap a valid native image for the call; error
        /// receives the native BSTR message.
        /// </summary>
        public int AddImageObj(NImage image, bool transparent, bool flag1, bool flag2, out string error) {
            return Product.Uses32Bit ? NativeMethods.AddImageObj32(ptr, image.P, transparent, flag1, flag2, out error) : NativeMethods.AddImageObj64(ptr, image.P, transparent, flag1, flag2, out error);
        }

        /// <summary>
        /// Shortcut that sends the flag as false and no state pointer (IntPtr.Zero).
        /// </summary>
        public int AddImageDoc(NDoc doc, int page, NRect rect) {
            return AddImageDoc(doc, page, rect, false, IntPtr.Zero);
        }

        /// <summary>
        /// Draws from another NDoc by reading its ptr field directly and sends rect.P for the area.
        /// A pointer from AddImageDocStateCreate can go in the state slot and later be given to
        /// AddImageDocStateDestroy.
        /// </summary>
        public int AddImageDoc(NDoc doc, int page, NRect rect, bool flag, IntPtr state) {
            return Product.Uses32Bit ? NativeMethods.AddImageDoc32(ptr, doc.ptr, page, rect.P, flag, state) : NativeMethods.AddImageDoc64(ptr, doc.ptr, page, rect.P, flag, state);
        }

        /// <summary>
        /// Returns a native state pointer created against this document's pointer; nothing here
        /// wraps or tracks it, so the caller must pass it to AddImageDocStateDestroy.
        /// </summary>
        public IntPtr AddImageDocStateCreate() {
            return Product.Uses32Bit ? NativeMethods.AddImageDocStateCreate32(ptr) : NativeMethods.AddImageDocStateCreate64(ptr);
        }

        /// <summary>
        /// Sends both the document pointer and the state pointer, so call it through a value that
        /// wraps the same document that created the state.
        /// </summary>
        public void AddImageDocStateDestroy(IntPtr state) {
            if (Product.Uses32Bit)
                NativeMethods.AddImageDocStateDestroy32(ptr, state);
            else
                NativeMethods.AddImageDocStateDestroy64(ptr, state);
        }

        /// <summary>
        /// Central string getter behind every typed GetInfo helper below; id and name pass
        /// unchanged, the properties above use id 0, and the BSTR result arrives as a managed
        /// string.
        /// </summary>
        public string GetInfo(int id, string name) {
            return Product.Uses32Bit ? NativeMethods.GetInfo32(ptr, id, name) : NativeMethods.GetInfo64(ptr, id, name);
        }

        /// <summary>
        /// Parses with Utilities.TryParseInt32 and returns the out value whether or not parsing
        /// succeeded, so an absent or non-numeric entry yields whatever that helper leaves on
        /// failure.
        /// </summary>
        public int GetInfoInt(int id, string name) {
            int value;
            Utilities.TryParseInt32(GetInfo(id, name), out value);
            return value;
        }

        /// <summary>
        /// Long counterpart of GetInfoInt, parsing with Utilities.TryParseInt64 and ignoring its
        /// success flag in the same way.
        /// </summary>
        public long GetInfoInt64(int id, string name) {
            long value;
            Utilities.TryParseInt64(GetInfo(id, name), out value);
            return value;
        }

        /// <summary>
        /// Parses with the invariant culture, allowing exponents and thousands separators, so
        /// "1,234.5" gives 1234.5 and "2.5E3" gives 2500. On failure, a null string included,
        /// double.TryParse sets value to 0.
        /// </summary>
        public double GetInfoDouble(int id, string name) {
            double value;
            double.TryParse(GetInfo(id, name), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value);
            return value;
        }

        /// <summary>
        /// True only on an exact, case-sensitive match with the same true string SetInfoBool
        /// writes; null or any other string gives false.
        /// </summary>
        public bool GetInfoBool(int id, string name) {
            return GetInfo(id, name) == ae.amy(-1438952737);
        }

        /// <summary>
        /// Three-state read: a non-integer string or a negative number gives null, zero gives false
        /// and any positive number true, so "-1" returns null, "0" false and "7" true.
        /// </summary>
        public bool? GetInfoOptBool(int id, string name) {
            int value;
            if (!Utilities.TryParseInt32(GetInfo(id, name), out value) || value < 0)
                return null;
            return value > 0;
        }

        /// <summary>
        /// Passes false for the flag; the three-argument overload lets the caller choose it for
        /// Utilities.ParsePdfDate.
        /// </summary>
        public DateTime GetInfoDate(int id, string name) {
            return GetInfoDate(id, name, false);
        }

        /// <summary>
        /// Reads the info string and hands it with the flag to Utilities.ParsePdfDate, which
        /// produces the DateTime.
        /// </summary>
        public DateTime GetInfoDate(int id, string name, bool flag) {
            return Utilities.ParsePdfDate(GetInfo(id, name), flag);
        }

        /// <summary>
        /// Rectangle drawn with the two radius values and a filled flag, all passed unchanged;
        /// returns the native int result.
        /// </summary>
        public int FrameRect(double radiusX, double radiusY, bool filled) {
            return Product.Uses32Bit ? NativeMethods.FrameRect32(ptr, radiusX, radiusY, filled) : NativeMethods.FrameRect64(ptr, radiusX, radiusY, filled);
        }

        /// <summary>
        /// Filled counterpart taking only the two radius values, calling its own native entry.
        /// </summary>
        public int FillRect(double radiusX, double radiusY) {
            return Product.Uses32Bit ? NativeMethods.FillRect32(ptr, radiusX, radiusY) : NativeMethods.FillRect64(ptr, radiusX, radiusY);
        }

        /// <summary>
        /// Removes an item by id and returns nothing, so callers cannot learn from this call
        /// whether the id existed.
        /// </summary>
        public void DeleteItem(int id) {
            if (Product.Uses32Bit)
                NativeMethods.DeleteItem32(ptr, id);
            else
                NativeMethods.DeleteItem64(ptr, id);
        }

        /// <summary>
        /// Passes the invoke delegate so native code can call back into managed code during the
        /// pass, and returns any message through error.
        /// </summary>
        public void MakeConformant(ManagedResourceManager.InvokeDelegate invoke, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.MakeConformant32(ptr, invoke, out error);
            else
                NativeMethods.MakeConformant64(ptr, invoke, out error);
        }

        /// <summary>
        /// Unlike the image paths, the write demand always runs, and native code receives the path
        /// as DemandWrite leaves it, with IntPtr.Zero in the file slot.
        /// </summary>
        public void Save(string path, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            XPath.DemandWrite(ref path);
            if (Product.Uses32Bit)
                NativeMethods.Save32(ptr, path, IntPtr.Zero, invoke, out error);
            else
                NativeMethods.Save64(ptr, path, IntPtr.Zero, invoke, out error);
        }

        /// <summary>
        /// Handle-based save with no demand: the path slot gets null and the SafeFileHandle binds
        /// to the import overload that takes a handle. The marshaler holds a reference on the
        /// SafeHandle for the length of the call, so it cannot be released underneath native code.
        /// </summary>
        [SecuritySafeCritical]
        public void Save(SafeFileHandle file, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.Save32(ptr, (string)null, file, invoke, out error);
            else
                NativeMethods.Save64(ptr, (string)null, file, invoke, out error);
        }

        /// <summary>
        /// A null pages array sends count 0, otherwise pages.Length. The result comes back as a
        /// pointer that is wrapped in NMem, with its length as a long so sizes above int range are
        /// representable.
        /// </summary>
        public void GetData(ManagedResourceManager.InvokeDelegate invoke, int[] pages, out NMem data, out long length, out string error) {
            IntPtr mem = IntPtr.Zero;
            int count = pages == null ? 0 : pages.Length;
            if (Product.Uses32Bit)
                NativeMethods.GetData32(ptr, invoke, pages, count, out mem, out length, out error);
            else
                NativeMethods.GetData64(ptr, invoke, pages, count, out mem, out length, out error);
            data = new NMem(mem);
        }

        /// <summary>
        /// The caller gives length apart from text, so it may cover only a prefix of the string;
        /// the output pointer is wrapped in NMem as in GetData.
        /// </summary>
        public void ConvertTextToData(int id, int mode, string text, int length, bool flag1, bool flag2, bool flag3, out NMem data, out int dataLength, out string error) {
            IntPtr mem = IntPtr.Zero;
            if (Product.Uses32Bit)
                NativeMethods.ConvertTextToData32(ptr, id, mode, text, length, flag1, flag2, flag3, out mem, out dataLength, out error);
            else
                NativeMethods.ConvertTextToData64(ptr, id, mode, text, length, flag1, flag2, flag3, out mem, out dataLength, out error);
            data = new NMem(mem);
        }

        /// <summary>
        /// Byte-array counterpart of ConvertTextToData going to its own native entry; length again
        /// comes from the caller and must not exceed text.Length.
        /// </summary>
        public void ConvertATextToData(int id, int mode, byte[] text, int length, bool flag1, bool flag2, bool flag3, out NMem data, out int dataLength, out string error) {
            IntPtr mem = IntPtr.Zero;
            if (Product.Uses32Bit)
                NativeMethods.ConvertATextToData32(ptr, id, mode, text, length, flag1, flag2, flag3, out mem, out dataLength, out error);
            else
                NativeMethods.ConvertATextToData64(ptr, id, mode, text, length, flag1, flag2, flag3, out mem, out dataLength, out error);
            data = new NMem(mem);
        }

        /// <summary>
        /// Short form: revisions comes from XUtils.SkipRevsToStart(0) and no invoke delegate is
        /// passed; the cast gives the null its delegate type.
        /// </summary>
        public void ReadPath(string path, string key, int flags, out string error) {
            ReadPath(path, key, flags, XUtils.SkipRevsToStart(0), (ManagedResourceManager.InvokeDelegate)null, out error);
        }

        /// <summary>
        /// Short form matching ReadPath, filling revisions and the delegate the same way before
        /// calling the full byte-array overload.
        /// </summary>
        public void ReadData(byte[] data, string key, int flags, out string error) {
            ReadData(data, key, flags, XUtils.SkipRevsToStart(0), (ManagedResourceManager.InvokeDelegate)null, out error);
        }

        /// <summary>
        /// Always demands read access before the native read, and native code receives the path as
        /// DemandRead leaves it.
        /// </summary>
        public void ReadPath(string path, string key, int flags, int revisions, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            XPath.DemandRead(ref path);
            if (Product.Uses32Bit)
                NativeMethods.ReadPath32(ptr, path, key, flags, revisions, invoke, out error);
            else
                NativeMethods.ReadPath64(ptr, path, key, flags, revisions, invoke, out error);
        }

        /// <summary>
        /// Null data is sent with length 0 as a long. The array is marshaled only for the call, so
        /// native code can rely on its contents only until the call returns.
        /// </summary>
        public void ReadData(byte[] data, string key, int flags, int revisions, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            long length = data == null ? 0 : data.Length;
            if (Product.Uses32Bit)
                NativeMethods.ReadData32(ptr, data, length, key, flags, revisions, invoke, out error);
            else
                NativeMethods.ReadData64(ptr, data, length, key, flags, revisions, invoke, out error);
        }

        /// <summary>
        /// Pointer form: length is taken as given and sent straight to the same native entry, so it
        /// must not exceed the bytes readable at data.
        /// </summary>
        public void ReadData(IntPtr data, long length, string key, int flags, int revisions, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.ReadData32(ptr, data, length, key, flags, revisions, invoke, out error);
            else
                NativeMethods.ReadData64(ptr, data, length, key, flags, revisions, invoke, out error);
        }

        /// <summary>
        /// data travels by ref, so after the call the caller's variable holds whatever pointer
        /// native code writes back; length and capacity go as two separate longs.
        /// </summary>
        public void ReadDataAdopt(ref IntPtr data, long length, long capacity, string key, int flags, int revisions, ManagedResourceManager.InvokeDelegate invoke, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.ReadDataAdopt32(ptr, ref data, length, capacity, key, flags, revisions, invoke, out error);
            else
                NativeMethods.ReadDataAdopt64(ptr, ref data, length, capacity, key, flags, revisions, invoke, out error);
        }

        /// <summary>
        /// Same font slot convention as AddFont, IntPtr.Zero here and font.P in the overload below,
        /// with the subset and flag switches added.
        /// </summary>
        public int EmbedFont(string name, string language, bool vertical, bool subset, bool flag) {
            return Product.Uses32Bit ? NativeMethods.EmbedFont32(ptr, IntPtr.Zero, name, language, vertical, subset, flag) : NativeMethods.EmbedFont64(ptr, IntPtr.Zero, name, language, vertical, subset, flag);
        }

        /// <summary>
        /// NFont overload of EmbedFont, sending font.P in the font slot, so the NFont must wrap a
        /// live native font.
        /// </summary>
        public int EmbedFont(NFont font, string name, string language, bool vertical, bool subset, bool flag) {
            return Product.Uses32Bit ? NativeMethods.EmbedFont32(ptr, font.P, name, language, vertical, subset, flag) : NativeMethods.EmbedFont64(ptr, font.P, name, language, vertical, subset, flag);
        }

        /// <summary>
        /// Null value is sent with length 0, otherwise its full length. The string, char[] and
        /// StringBuilder forms all go to one native entry and differ only in how the value is
        /// marshaled.
        /// </summary>
        public void SetInfo(int id, string name, string value) {
            int length = value == null ? 0 : value.Length;
            if (Product.Uses32Bit)
                NativeMethods.SetInfo32(ptr, id, name, value, length);
            else
                NativeMethods.SetInfo64(ptr, id, name, value, length);
        }

        /// <summary>
        /// char[] form: length comes from the caller, so a partly filled buffer can go without
        /// trimming, but it must not exceed value.Length.
        /// </summary>
        public void SetInfoArr(int id, string name, char[] value, int length) {
            if (Product.Uses32Bit)
                NativeMethods.SetInfo32(ptr, id, name, value, length);
            else
                NativeMethods.SetInfo64(ptr, id, name, value, length);
        }

        /// <summary>
        /// StringBuilder form, with length taken from value.Length or 0 for null.
        /// </summary>
        public void SetInfoBuilder(int id, string name, System.Text.StringBuilder value) {
            int length = value == null ? 0 : value.Length;
            if (Product.Uses32Bit)
                NativeMethods.SetInfo32(ptr, id, name, value, length);
            else
                NativeMethods.SetInfo64(ptr, id, name, value, length);
        }

        /// <summary>
        /// NativeMethods.SetInfoInt32 and SetInfoInt64 are the 32-bit and 64-bit imports of the
        /// native int setter; the long setter is reached through SetInfoLong32 and SetInfoLong64
        /// instead.
        /// </summary>
        public void SetInfoInt(int id, string name, int value) {
            if (Product.Uses32Bit)
                NativeMethods.SetInfoInt32(ptr, id, name, value);
            else
                NativeMethods.SetInfoInt64(ptr, id, name, value);
        }

        /// <summary>
        /// Long values reach the native SetInfoInt64 entry through the SetInfoLong imports, whose
        /// names differ from the entry's.
        /// </summary>
        public void SetInfoInt64(int id, string name, long value) {
            if (Product.Uses32Bit)
                NativeMethods.SetInfoLong32(ptr, id, name, value);
            else
                NativeMethods.SetInfoLong64(ptr, id, name, value);
        }

        /// <summary>
        /// Double values go to the native SetInfoDouble entry without being formatted as text here.
        /// </summary>
        public void SetInfoDouble(int id, string name, double value) {
            if (Product.Uses32Bit)
                NativeMethods.SetInfoDouble32(ptr, id, name, value);
            else
                NativeMethods.SetInfoDouble64(ptr, id, name, value);
        }

        /// <summary>
        /// Writes one of two fixed strings, the true one being the string GetInfoBool tests for, so
        /// a round trip through the two keeps the value.
        /// </summary>
        public void SetInfoBool(int id, string name, bool value) {
            SetInfo(id, name, value ? ae.amy(-1438952737) : ae.amy(-1438955452));
        }

        /// <summary>
        /// Picks among three fixed strings: one for null, plus the same true and false strings
        /// SetInfoBool uses, so a non-null value written here reads back correctly through
        /// GetInfoBool.
        /// </summary>
        public void SetInfoOptBool(int id, string name, bool? value) {
            SetInfo(id, name, !value.HasValue ? ae.amy(-1438752215) : value.Value ? ae.amy(-1438952737) : ae.amy(-1438955452));
        }

        /// <summary>
        /// Formats with Utilities.FormatPdfDate and stores the string; GetInfoDate parses it back
        /// through Utilities.ParsePdfDate.
        /// </summary>
        public void SetInfoDate(int id, string name, DateTime value) {
            SetInfo(id, name, Utilities.FormatPdfDate(value));
        }

        /// <summary>
        /// Bookmark path as one string plus whether it starts open; the int result is returned as
        /// is.
        /// </summary>
        public int AddBookmark(string path, bool open) {
            return Product.Uses32Bit ? NativeMethods.AddBookmark32(ptr, path, open) : NativeMethods.AddBookmark64(ptr, path, open);
        }

        /// <summary>
        /// Adds an object from its text form and returns the native int result unchanged.
        /// </summary>
        public int AddObject(string text) {
            return Product.Uses32Bit ? NativeMethods.AddObject32(ptr, text) : NativeMethods.AddObject64(ptr, text);
        }

        /// <summary>
        /// Returns the native int result directly, with no managed post-processing.
        /// </summary>
        public int Flatten() {
            return Product.Uses32Bit ? NativeMethods.Flatten32(ptr) : NativeMethods.Flatten64(ptr);
        }

        /// <summary>
        /// Calls the native clear on this document; the pointer and its reference count are left as
        /// they were.
        /// </summary>
        public void Clear() {
            if (Product.Uses32Bit)
                NativeMethods.Clear32(ptr);
            else
                NativeMethods.Clear64(ptr);
        }

        /// <summary>
        /// Adds a grid and returns the native int result.
        /// </summary>
        public int AddGrid() {
            return Product.Uses32Bit ? NativeMethods.AddGrid32(ptr) : NativeMethods.AddGrid64(ptr);
        }

        /// <summary>
        /// The getter returns the native value; the setter treats a native result of 0 as rejection
        /// and throws a PDFException, so a rejected number raises here, whereas the Page setter
        /// returns nothing to check.
        /// </summary>
        public int PageNumber {
            get { return Product.Uses32Bit ? NativeMethods.GetPageNumber32(ptr) : NativeMethods.GetPageNumber64(ptr); }
            set {
                int result = Product.Uses32Bit ? NativeMethods.PutPageNumber32(ptr, value) : NativeMethods.PutPageNumber64(ptr, value);
                if (result == 0)
                    throw PDFException.Create(ae.amy(-1438752162));
            }
        }

        /// <summary>
        /// Page count as reported by native code on each read, not cached.
        /// </summary>
        public int PageCount {
            get { return Product.Uses32Bit ? NativeMethods.GetPageCount32(ptr) : NativeMethods.GetPageCount64(ptr); }
        }

        /// <summary>
        /// Turns a page number into the native page result; GetPageNumberByID below goes the other
        /// way.
        /// </summary>
        public int GetPageByNumber(int number) {
            return Product.Uses32Bit ? NativeMethods.GetPageByNumber32(ptr, number) : NativeMethods.GetPageByNumber64(ptr, number);
        }

        /// <summary>
        /// Takes an id and returns the native page number for it.
        /// </summary>
        public int GetPageNumberByID(int id) {
            return Product.Uses32Bit ? NativeMethods.GetPageNumberByID32(ptr, id) : NativeMethods.GetPageNumberByID64(ptr, id);
        }

        /// <summary>
        /// Encryption child object wrapped with the leading false argument, like the other get_
        /// accessors.
        /// </summary>
        public NEncryption get_Encryption() {
            return new NEncryption(false, Product.Uses32Bit ? NativeMethods.GetEncryption32(ptr) : NativeMethods.GetEncryption64(ptr));
        }

        /// <summary>
        /// Appends another document by its raw pointer; both remain separate NDoc values, and each
        /// one built by New still needs its own Delete.
        /// </summary>
        public void Append(NDoc doc) {
            if (Product.Uses32Bit)
                NativeMethods.Append32(ptr, doc.ptr);
            else
                NativeMethods.Append64(ptr, doc.ptr);
        }

        /// <summary>
        /// Arc between two angles around (centerX, centerY) with separate X and Y radii; the angles
        /// pass as given, with no unit conversion here.
        /// </summary>
        public int AddArc(double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled) {
            return Product.Uses32Bit
                ? NativeMethods.AddArc32(ptr, startAngle, endAngle, centerX, centerY, radiusX, radiusY, filled)
                : NativeMethods.AddArc64(ptr, startAngle, endAngle, centerX, centerY, radiusX, radiusY, filled);
        }

        /// <summary>
        /// String property read back as a BSTR and written as a UTF-16 string on the native
        /// document.
        /// </summary>
        public string Options {
            get { return Product.Uses32Bit ? NativeMethods.GetOptions32(ptr) : NativeMethods.GetOptions64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutOptions32(ptr, value);
                else
                    NativeMethods.PutOptions64(ptr, value);
            }
        }

        /// <summary>
        /// String property handled like Options, with its own native getter and setter.
        /// </summary>
        public string Units {
            get { return Product.Uses32Bit ? NativeMethods.GetUnits32(ptr) : NativeMethods.GetUnits64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutUnits32(ptr, value);
                else
                    NativeMethods.PutUnits64(ptr, value);
            }
        }

        /// <summary>
        /// bool values cross with the default four-byte Win32 BOOL marshaling, since the imports
        /// give no MarshalAs for them.
        /// </summary>
        public bool TopDown {
            get { return Product.Uses32Bit ? NativeMethods.GetTopDown32(ptr) : NativeMethods.GetTopDown64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutTopDown32(ptr, value);
                else
                    NativeMethods.PutTopDown64(ptr, value);
            }
        }

        /// <summary>
        /// Soup child object, wrapped with the leading false argument on each call.
        /// </summary>
        public NSoup get_Soup() {
            return new NSoup(false, Product.Uses32Bit ? NativeMethods.GetSoup32(ptr) : NativeMethods.GetSoup64(ptr));
        }

        /// <summary>
        /// Integer property read and written directly on the native document.
        /// </summary>
        public int ColorSpace {
            get { return Product.Uses32Bit ? NativeMethods.GetColorSpace32(ptr) : NativeMethods.GetColorSpace64(ptr); }
            set {
                if (Product.Uses32Bit)
                    NativeMethods.PutColorSpace32(ptr, value);
                else
                    NativeMethods.PutColorSpace64(ptr, value);
            }
        }

        /// <summary>
        /// Same conditional read demand as the image paths: only paths FileUtils.FilePathIsValid
        /// accepts are checked before the native call.
        /// </summary>
        public int AddColorSpaceFile(string path, out string error) {
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandRead(ref path);
            return Product.Uses32Bit ? NativeMethods.AddColorSpaceFile32(ptr, path, out error) : NativeMethods.AddColorSpaceFile64(ptr, path, out error);
        }

        /// <summary>
        /// Sends a name and a color string to the native spot color entry and returns its int
        /// result.
        /// </summary>
        public int AddColorSpaceSpot(string name, string color) {
            return Product.Uses32Bit ? NativeMethods.AddColorSpaceSpot32(ptr, name, color) : NativeMethods.AddColorSpaceSpot64(ptr, name, color);
        }

        /// <summary>
        /// Takes only the filled flag; returns the native int result.
        /// </summary>
        public int AddOval(bool filled) {
            return Product.Uses32Bit ? NativeMethods.AddOval32(ptr, filled) : NativeMethods.AddOval64(ptr, filled);
        }

        /// <summary>
        /// Start and end angles plus the filled flag, all passed unchanged.
        /// </summary>
        public int AddPie(double startAngle, double endAngle, bool filled) {
            return Product.Uses32Bit ? NativeMethods.AddPie32(ptr, startAngle, endAngle, filled) : NativeMethods.AddPie64(ptr, startAngle, endAngle, filled);
        }

        /// <summary>
        /// Points come as a flat double array with offset and count passed unchanged, so the caller
        /// must keep offset plus count within points.Length.
        /// </summary>
        public int AddPolyDoubleArray(double[] points, int offset, int count, bool filled) {
            return Product.Uses32Bit ? NativeMethods.AddPolyDoubleArray32(ptr, points, offset, count, filled) : NativeMethods.AddPolyDoubleArray64(ptr, points, offset, count, filled);
        }

        /// <summary>
        /// Page array with offset and count passed unchanged, as in AddPolyDoubleArray, plus a
        /// flag; returns nothing.
        /// </summary>
        public void RemapPagesIntArray(int[] pages, int offset, int count, bool flag) {
            if (Product.Uses32Bit)
                NativeMethods.RemapPagesIntArray32(ptr, pages, offset, count, flag);
            else
                NativeMethods.RemapPagesIntArray64(ptr, pages, offset, count, flag);
        }

        /// <summary>
        /// Sends the root string to the native entry; returns nothing.
        /// </summary>
        public void MakeFieldsUnique(string root) {
            if (Product.Uses32Bit)
                NativeMethods.MakeFieldsUnique32(ptr, root);
            else
                NativeMethods.MakeFieldsUnique64(ptr, root);
        }

        /// <summary>
        /// Write demand first, then native code saves to the path as DemandWrite leaves it, with
        /// the callback available during the call.
        /// </summary>
        public void RenderSave(string path, ManagedDelegate callback, out string error) {
            XPath.DemandWrite(ref path);
            if (Product.Uses32Bit)
                NativeMethods.RenderSave32(ptr, path, callback, out error);
            else
                NativeMethods.RenderSave64(ptr, path, callback, out error);
        }

        /// <summary>
        /// A caller buffer and its length go in; out come a data pointer with its length, an extra
        /// pointer and any error. The returned pointers are not wrapped or released here.
        /// </summary>
        public void RenderGetData(string type, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr extra, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.RenderGetData32(ptr, type, buffer, length, out data, out dataLength, out extra, out error);
            else
                NativeMethods.RenderGetData64(ptr, type, buffer, length, out data, out dataLength, out extra, out error);
        }

        /// <summary>
        /// Renders into a caller-supplied bitmap pointer over the given rectangle, returning only
        /// an error message.
        /// </summary>
        public void RenderGetBitmap(int x, int y, int width, int height, IntPtr bitmap, out string error) {
            if (Product.Uses32Bit)
                NativeMethods.RenderGetBitmap32(ptr, x, y, width, height, bitmap, out error);
            else
                NativeMethods.RenderGetBitmap64(ptr, x, y, width, height, bitmap, out error);
        }

        /// <summary>
        /// Returns the stream pointer and its length as a ulong without wrapping, unlike GetData,
        /// which wraps its result in NMem.
        /// </summary>
        public void GetUnderlyingStreamData(out IntPtr data, out ulong length) {
            if (Product.Uses32Bit)
                NativeMethods.GetUnderlyingStreamData32(ptr, out data, out length);
            else
                NativeMethods.GetUnderlyingStreamData64(ptr, out data, out length);
        }

        /// <summary>
        /// Dispatch by numeric type and method codes with a string of arguments; result and error
        /// both come back as BSTRs.
        /// </summary>
        public string InvokeMethod(int type, int method, int flags, string args, out string error) {
            return Product.Uses32Bit ? NativeMethods.InvokeMethod32(ptr, type, method, flags, args, out error) : NativeMethods.InvokeMethod64(ptr, type, method, flags, args, out error);
        }

        /// <summary>
        /// Static counterpart of InvokeMethod that sends ManagedInvoke.Data instead of a document
        /// pointer.
        /// </summary>
        public static string InvokeStaticMethod(int type, int method, int flags, string args, out string error) {
            return Product.Uses32Bit
                ? NativeMethods.InvokeStaticMethod32(ManagedInvoke.Data, type, method, flags, args, out error)
                : NativeMethods.InvokeStaticMethod64(ManagedInvoke.Data, type, method, flags, args, out error);
        }

        /// <summary>
        /// Wraps the returned pointer with the single-argument NRender constructor, unlike the get_
        /// accessors, which pass false first; error is filled during the call, before the wrapper
        /// is built.
        /// </summary>
        public NRender CreatePageRender(out string error) {
            return new NRender(Product.Uses32Bit ? NativeMethods.CreatePageRender32(ptr, out error) : NativeMethods.CreatePageRender64(ptr, out error));
        }

        /// <summary>
        /// SwfVector, value 1, is the only member; GetContentStreamDelegate receives it as its
        /// first argument.
        /// </summary>
        public enum ContentStreamType {
            SwfVector = 1
        }
        /// <summary>
        /// Callback whose return value and error both travel as BSTRs; it carries the type, a
        /// document pointer, a page, four pointer arguments and four buffer and length pairs.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public delegate string GetContentStreamDelegate(ContentStreamType type, IntPtr doc, int page, IntPtr arg1, IntPtr arg2, IntPtr arg3, IntPtr arg4, IntPtr buffer1, int length1, IntPtr buffer2, int length2, IntPtr buffer3, int length3, IntPtr buffer4, int length4, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
        /// <summary>
        /// name arrives as a null-terminated UTF-16 string and document as a COM IDispatch object
        /// that the runtime wraps.
        /// </summary>
        public delegate void HtmlCallback([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object document);
        /// <summary>
        /// url and type arrive as UTF-16 strings, followed by an id, a flag, two pointer and length
        /// pairs and a context pointer.
        /// </summary>
        public delegate void HtmlEmbedCallback([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string url, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string type, int id, bool flag, IntPtr data1, int length1, IntPtr data2, int length2, IntPtr context);
        /// <summary>
        /// Receives a native buffer pointer with offset and length plus the caller's context
        /// pointer; FormatString passes it together with stringData.
        /// </summary>
        public delegate void WriteStringDelegate(IntPtr buffer, int offset, int length, IntPtr context);
        /// <summary>
        /// SuppressUnmanagedCodeSecurity removes the per-call stack walk for unmanaged code
        /// permission on every import here. CharSet.Unicode sends strings as UTF-16, ExactSpelling
        /// stops the runtime from looking for A or W suffixed names, Cdecl makes the caller pop
        /// arguments, and SetLastError lets Marshal.GetLastWin32Error read the native error code.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods {
            /// <summary>
            /// Each entry point is imported twice with identical signatures, once from the 32-bit
            /// library and once from the 64-bit one, and Product.Uses32Bit picks between them on
            /// each call; a change to one signature must be mirrored in its partner.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GenericCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericCallback32(GFunc func, IntPtr data);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GenericCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericCallback64(GFunc func, IntPtr data);
            /// <summary>
            /// func arrives as a raw pointer here, whereas GenericCallback takes the delegate type
            /// and lets the marshaler build the function pointer.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GenericStrCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericStrCallback32(IntPtr func, int count, IntPtr data, string text1, int length1, string text2, int length2);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GenericStrCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericStrCallback64(IntPtr func, int count, IntPtr data, string text1, int length1, string text2, int length2);
            /// <summary>
            /// The byte array is marshaled as a pointer to its first element, so offset is applied
            /// on the native side.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GenericDataCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericDataCallback32(IntPtr func, IntPtr data, byte[] buffer, int offset, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GenericDataCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GenericDataCallback64(IntPtr func, IntPtr data, byte[] buffer, int offset, int length);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_BitmapCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr BitmapCallback32(IntPtr bitmap, int x, int y, int width, int height, IntPtr data);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_BitmapCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr BitmapCallback64(IntPtr bitmap, int x, int y, int width, int height, IntPtr data);
            /// <summary>
            /// The native return value is read straight into UnicodeBidiClass, so the enum's
            /// underlying size must match what the native side returns.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetUnicodeBidiClass", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern UnicodeBidiClass GetUnicodeBidiClass32(IntPtr context, uint codePoint);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetUnicodeBidiClass", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern UnicodeBidiClass GetUnicodeBidiClass64(IntPtr context, uint codePoint);
            /// <summary>
            /// Context first, then the pointer to release; nothing is returned.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_RenderFreeData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderFreeData32(IntPtr context, IntPtr data);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_RenderFreeData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderFreeData64(IntPtr context, IntPtr data);
            /// <summary>
            /// Both outputs are written by native code; the array goes as a pointer to its first
            /// element, with offset and length beside it.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_DecompressFlate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int DecompressFlate32(IntPtr context, byte[] data, int offset, int length, int expected, out IntPtr output, out int outputLength);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_DecompressFlate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int DecompressFlate64(IntPtr context, byte[] data, int offset, int length, int expected, out IntPtr output, out int outputLength);
            /// <summary>
            /// Takes only the global context and returns the new document pointer.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr New32(IntPtr context);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr New64(IntPtr context);
            /// <summary>
            /// Takes the document pointer alone; reference counting is done by the managed wrapper,
            /// not here.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Delete32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Delete64(IntPtr doc);
            /// <summary>
            /// Delegate parameter marshaled to a function pointer for the call; SetHost's
            /// reachability rule applies to it.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetHost", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetHost32(IntPtr doc, HtmlCallback callback);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetHost", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetHost64(IntPtr doc, HtmlCallback callback);
            /// <summary>
            /// Entry point name spelled with HTML in capitals, unlike the managed method name.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetHTMLEmbedCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetHtmlEmbedCallback32(IntPtr doc, HtmlEmbedCallback callback);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetHTMLEmbedCallback", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetHtmlEmbedCallback64(IntPtr doc, HtmlEmbedCallback callback);
            /// <summary>
            /// The HtmlParameterStruct array is marshaled as a block of structs alongside its
            /// separate count.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_UpdateHtmlParams", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void UpdateHtmlParams32(IntPtr doc, string url, IntPtr data, int[] ids, int idCount, int flags, HtmlParameterStruct[] parameters, int parameterCount, IntPtr context);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_UpdateHtmlParams", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void UpdateHtmlParams64(IntPtr doc, string url, IntPtr data, int[] ids, int idCount, int flags, HtmlParameterStruct[] parameters, int parameterCount, IntPtr context);
            /// <summary>
            /// Page getter and setter imports that the Page property uses.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Page", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPage32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Page", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPage64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_Page", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutPage32(IntPtr doc, int value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_Page", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutPage64(IntPtr doc, int value);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double GetWidth32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern double GetWidth64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutWidth32(IntPtr doc, double value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutWidth64(IntPtr doc, double value);
            /// <summary>
            /// Child accessor imports return raw pointers, which the get_ wrappers above wrap.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Color", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetColor32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Color", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetColor64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Pos", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetPos32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Pos", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetPos64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Rect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetRect32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Rect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetRect64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_MediaBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetMediaBox32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_MediaBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetMediaBox64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_CropBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetCropBox32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_CropBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetCropBox64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_RenderOpts", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetRenderOpts32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_RenderOpts", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetRenderOpts64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_TextStyle", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetTextStyle32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_TextStyle", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetTextStyle64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Transform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetTransform32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Transform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetTransform64(IntPtr doc);
            /// <summary>
            /// BSTR return: the marshaler converts the returned BSTR to a string and frees it, so
            /// native code must allocate it as a BSTR.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_License", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetLicense32(IntPtr doc);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_License", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetLicense64(IntPtr doc);
            /// <summary>
            /// Plain integer getters imported for Root, Outline, Layer and LayerCount.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Root", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetRoot32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Root", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetRoot64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Outline", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetOutline32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Outline", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetOutline64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Layer", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetLayer32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Layer", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetLayer64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_Layer", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutLayer32(IntPtr doc, int value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_Layer", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutLayer64(IntPtr doc, int value);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_LayerCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetLayerCount32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_LayerCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetLayerCount64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddPage", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPage32(IntPtr doc, int page);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddPage", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPage64(IntPtr doc, int page);
            /// <summary>
            /// The font slot takes IntPtr.Zero for a name-only font or an NFont pointer.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddFont32(IntPtr doc, IntPtr font, string name, string language, bool vertical);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddFont64(IntPtr doc, IntPtr font, string name, string language, bool vertical);
            /// <summary>
            /// Text with an explicit length, so native code does not need to rely on a terminator.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddText", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddText32(IntPtr doc, string text, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddText", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddText64(IntPtr doc, string text, int length);
            /// <summary>
            /// Imported under the AddHtml entry and reached through the managed AddTextStyled.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddHtml", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddHtml32(IntPtr doc, string text, int length, int chainId);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddHtml", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddHtml64(IntPtr doc, string text, int length, int chainId);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_FitText", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FitText32(IntPtr doc, string text, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_FitText", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FitText64(IntPtr doc, string text, int length);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_FitHtml", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FitHtml32(IntPtr doc, string text, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_FitHtml", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FitHtml64(IntPtr doc, string text, int length);
            /// <summary>
            /// Twenty arguments, including two delegate and data pairs; the order must match the
            /// native signature exactly because nothing checks it.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_FormatString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FormatString32(IntPtr doc, string text, int length, IntPtr font, string name, bool flag1, bool flag2, bool flag3, bool flag4, IntPtr style, double size, int mode, double x, double y, double width, double height, NIndirectObject.WriteStreamDelegate writeStream, IntPtr streamData, WriteStringDelegate writeString, IntPtr stringData);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_FormatString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FormatString64(IntPtr doc, string text, int length, IntPtr font, string name, bool flag1, bool flag2, bool flag3, bool flag4, IntPtr style, double size, int mode, double x, double y, double width, double height, NIndirectObject.WriteStreamDelegate writeStream, IntPtr streamData, WriteStringDelegate writeString, IntPtr stringData);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddLine", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddLine32(IntPtr doc, double x1, double y1, double x2, double y2);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddLine", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddLine64(IntPtr doc, double x1, double y1, double x2, double y2);
            /// <summary>
            /// error is a BSTR out parameter, converted to a string and freed by the marshaler
            /// after the call.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageData32(IntPtr doc, byte[] data, int length, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageData64(IntPtr doc, byte[] data, int length, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImagePath", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImagePath32(IntPtr doc, string path, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImagePath", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImagePath64(IntPtr doc, string path, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageFile32(IntPtr doc, string path, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageFile64(IntPtr doc, string path, int frame, bool flag, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Switches arrive as ints here, which is why the managed wrapper turns its booleans
            /// into 1 and 0.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageUrl", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageUrl32(IntPtr doc, string url, string settings, int option1, int value, int option2, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, DocAddMSHtml.DownloadResourceDelegate download, OperationCallbackDelegate operation, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageUrl", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageUrl64(IntPtr doc, string url, string settings, int option1, int value, int option2, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, DocAddMSHtml.DownloadResourceDelegate download, OperationCallbackDelegate operation, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Byte array and length plus a callback and context pointer for calls back into
            /// managed code.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageUrlGecko", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageUrlGecko32(IntPtr doc, double width, double height, byte[] data, int length, int flags, ManagedDelegate callback, IntPtr context, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageUrlGecko", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageUrlGecko64(IntPtr doc, double width, double height, byte[] data, int length, int flags, ManagedDelegate callback, IntPtr context, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageID", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageID32(IntPtr doc, int id);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageID", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageID64(IntPtr doc, int id);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageCopy", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageCopy32(IntPtr doc, int id);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageCopy", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageCopy64(IntPtr doc, int id);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageToChain", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageToChain32(IntPtr doc, int id);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageToChain", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageToChain64(IntPtr doc, int id);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageObj", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageObj32(IntPtr doc, IntPtr image, bool transparent, bool flag1, bool flag2, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageObj", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageObj64(IntPtr doc, IntPtr image, bool transparent, bool flag1, bool flag2, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Two document pointers, the target first and the source second, followed by page,
            /// rectangle pointer, flag and state.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageDoc", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageDoc32(IntPtr doc, IntPtr source, int page, IntPtr rect, bool flag, IntPtr state);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageDoc", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddImageDoc64(IntPtr doc, IntPtr source, int page, IntPtr rect, bool flag, IntPtr state);
            /// <summary>
            /// State create and destroy imports that the AddImageDocState wrappers pair.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageDocStateCreate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr AddImageDocStateCreate32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageDocStateCreate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr AddImageDocStateCreate64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddImageDocStateDestroy", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void AddImageDocStateDestroy32(IntPtr doc, IntPtr state);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddImageDocStateDestroy", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void AddImageDocStateDestroy64(IntPtr doc, IntPtr state);
            /// <summary>
            /// GetInfo returns a BSTR that the marshaler converts and frees; every typed getter
            /// goes through it.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetInfo32(IntPtr doc, int id, string name);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetInfo64(IntPtr doc, int id, string name);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_FrameRect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FrameRect32(IntPtr doc, double radiusX, double radiusY, bool filled);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_FrameRect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FrameRect64(IntPtr doc, double radiusX, double radiusY, bool filled);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_FillRect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FillRect32(IntPtr doc, double radiusX, double radiusY);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_FillRect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int FillRect64(IntPtr doc, double radiusX, double radiusY);
            /// <summary>
            /// Imports for removing an item by id; nothing is returned.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_DeleteItem", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void DeleteItem32(IntPtr doc, int id);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_DeleteItem", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void DeleteItem64(IntPtr doc, int id);
            /// <summary>
            /// Conformance pass with an invoke delegate for managed callbacks.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_MakeConformant", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void MakeConformant32(IntPtr doc, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_MakeConformant", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void MakeConformant64(IntPtr doc, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Save has two import overloads per library on the NDoc_Save entry; this one takes an
            /// IntPtr in the file slot and serves the path-based wrapper with IntPtr.Zero.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Save", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Save32(IntPtr doc, string path, IntPtr file, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Save", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Save64(IntPtr doc, string path, IntPtr file, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// SafeFileHandle overload of the same entry; the marshaler passes the underlying
            /// handle value and holds a reference on it for the call.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Save", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Save32(IntPtr doc, string path, SafeFileHandle file, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Save", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Save64(IntPtr doc, string path, SafeFileHandle file, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Page array with count in, pointer and long length out.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void GetData32(IntPtr doc, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, int[] pages, int count, out IntPtr data, out long length, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void GetData64(IntPtr doc, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, int[] pages, int count, out IntPtr data, out long length, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// String text with a caller-given length; output is a pointer and int length.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ConvertTextToData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ConvertTextToData32(IntPtr doc, int id, int mode, string text, int length, bool flag1, bool flag2, bool flag3, out IntPtr data, out int dataLength, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ConvertTextToData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ConvertTextToData64(IntPtr doc, int id, int mode, string text, int length, bool flag1, bool flag2, bool flag3, out IntPtr data, out int dataLength, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Byte-array text variant on its own entry point.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ConvertATextToData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ConvertATextToData32(IntPtr doc, int id, int mode, byte[] text, int length, bool flag1, bool flag2, bool flag3, out IntPtr data, out int dataLength, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ConvertATextToData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ConvertATextToData64(IntPtr doc, int id, int mode, byte[] text, int length, bool flag1, bool flag2, bool flag3, out IntPtr data, out int dataLength, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Path-based read, with key, flags, revisions and an invoke delegate.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ReadPath", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadPath32(IntPtr doc, string path, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ReadPath", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadPath64(IntPtr doc, string path, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// ReadData has array and pointer overloads per library on one entry; this one takes a
            /// managed byte array.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ReadData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadData32(IntPtr doc, byte[] data, long length, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ReadData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadData64(IntPtr doc, byte[] data, long length, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Pointer overload of the same ReadData entry, used with caller-managed native memory.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ReadData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadData32(IntPtr doc, IntPtr data, long length, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ReadData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadData64(IntPtr doc, IntPtr data, long length, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// ref IntPtr lets native code write a different pointer back into the caller's
            /// variable.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_ReadDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadDataAdopt32(IntPtr doc, ref IntPtr data, long length, long capacity, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_ReadDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void ReadDataAdopt64(IntPtr doc, ref IntPtr data, long length, long capacity, string key, int flags, int revisions, WebAlvetor.ABCpdf12.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate invoke, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Font embedding entry with a font slot that may be IntPtr.Zero.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_EmbedFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int EmbedFont32(IntPtr doc, IntPtr font, string name, string language, bool vertical, bool subset, bool flag);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_EmbedFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int EmbedFont64(IntPtr doc, IntPtr font, string name, string language, bool vertical, bool subset, bool flag);
            /// <summary>
            /// SetInfo is imported three ways per library on one entry: string, char[] and
            /// StringBuilder values.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo32(IntPtr doc, int id, string name, string value, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo64(IntPtr doc, int id, string name, string value, int length);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo32(IntPtr doc, int id, string name, char[] value, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo64(IntPtr doc, int id, string name, char[] value, int length);
            /// <summary>
            /// A StringBuilder argument is marshaled as a writable buffer and copied back after the
            /// call by default.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo32(IntPtr doc, int id, string name, System.Text.StringBuilder value, int length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfo64(IntPtr doc, int id, string name, System.Text.StringBuilder value, int length);
            /// <summary>
            /// These imports target the native SetInfoInt entry; the 32 and 64 suffixes name the
            /// library, not the value width.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfoInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoInt32(IntPtr doc, int id, string name, int value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfoInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoInt64(IntPtr doc, int id, string name, int value);
            /// <summary>
            /// These imports target the native SetInfoInt64 entry, which takes a long.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfoInt64", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoLong32(IntPtr doc, int id, string name, long value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfoInt64", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoLong64(IntPtr doc, int id, string name, long value);
            /// <summary>
            /// Double setter entry, sent without formatting.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_SetInfoDouble", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoDouble32(IntPtr doc, int id, string name, double value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_SetInfoDouble", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void SetInfoDouble64(IntPtr doc, int id, string name, double value);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddBookmark", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddBookmark32(IntPtr doc, string path, bool open);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddBookmark", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddBookmark64(IntPtr doc, string path, bool open);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddObject", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddObject32(IntPtr doc, string text);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddObject", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddObject64(IntPtr doc, string text);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Flatten", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int Flatten32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Flatten", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int Flatten64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Clear32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Clear64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddGrid", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddGrid32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddGrid", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddGrid64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_PageNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageNumber32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_PageNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageNumber64(IntPtr doc);
            /// <summary>
            /// put_PageNumber returns an int that the managed setter checks for 0.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_PageNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int PutPageNumber32(IntPtr doc, int value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_PageNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int PutPageNumber64(IntPtr doc, int value);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_PageCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageCount32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_PageCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageCount64(IntPtr doc);
            /// <summary>
            /// Lookups in both directions between page numbers and ids.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetPageByNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageByNumber32(IntPtr doc, int number);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetPageByNumber", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageByNumber64(IntPtr doc, int number);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetPageNumberByID", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageNumberByID32(IntPtr doc, int id);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetPageNumberByID", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetPageNumberByID64(IntPtr doc, int id);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Encryption", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetEncryption32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Encryption", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetEncryption64(IntPtr doc);
            /// <summary>
            /// Two document pointers: the target first, then the one to append.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_Append", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Append32(IntPtr doc, IntPtr other);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_Append", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void Append64(IntPtr doc, IntPtr other);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddArc", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddArc32(IntPtr doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddArc", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddArc64(IntPtr doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Options", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetOptions32(IntPtr doc);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Options", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetOptions64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_Options", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutOptions32(IntPtr doc, string value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_Options", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutOptions64(IntPtr doc, string value);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Units", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetUnits32(IntPtr doc);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Units", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string GetUnits64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_Units", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutUnits32(IntPtr doc, string value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_Units", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutUnits64(IntPtr doc, string value);
            /// <summary>
            /// Default bool marshaling, as for TopDown's wrapper.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_TopDown", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern bool GetTopDown32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_TopDown", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern bool GetTopDown64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_TopDown", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutTopDown32(IntPtr doc, bool value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_TopDown", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutTopDown64(IntPtr doc, bool value);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_Soup", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetSoup32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_Soup", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr GetSoup64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_get_ColorSpace", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetColorSpace32(IntPtr doc);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_get_ColorSpace", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int GetColorSpace64(IntPtr doc);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_put_ColorSpace", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutColorSpace32(IntPtr doc, int value);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_put_ColorSpace", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void PutColorSpace64(IntPtr doc, int value);
            /// <summary>
            /// Color space from a path, with a BSTR error out parameter.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddColorSpaceFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddColorSpaceFile32(IntPtr doc, string path, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddColorSpaceFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddColorSpaceFile64(IntPtr doc, string path, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddColorSpaceSpot", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddColorSpaceSpot32(IntPtr doc, string name, string color);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddColorSpaceSpot", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddColorSpaceSpot64(IntPtr doc, string name, string color);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddOval", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddOval32(IntPtr doc, bool filled);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddOval", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddOval64(IntPtr doc, bool filled);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddPie", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPie32(IntPtr doc, double startAngle, double endAngle, bool filled);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddPie", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPie64(IntPtr doc, double startAngle, double endAngle, bool filled);
            /// <summary>
            /// Double array with offset and count, marshaled as a pointer to its first element.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_AddPolyDoubleArray", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPolyDoubleArray32(IntPtr doc, double[] points, int offset, int count, bool filled);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_AddPolyDoubleArray", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern int AddPolyDoubleArray64(IntPtr doc, double[] points, int offset, int count, bool filled);
            /// <summary>
            /// Int array with offset, count and flag, marshaled the same way as the double array.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_RemapPagesIntArray", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RemapPagesIntArray32(IntPtr doc, int[] pages, int offset, int count, bool flag);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_RemapPagesIntArray", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RemapPagesIntArray64(IntPtr doc, int[] pages, int offset, int count, bool flag);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_MakeFieldsUnique", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void MakeFieldsUnique32(IntPtr doc, string root);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_MakeFieldsUnique", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void MakeFieldsUnique64(IntPtr doc, string root);
            /// <summary>
            /// Render save with a path and a callback delegate.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_RenderSave", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderSave32(IntPtr doc, string path, ManagedDelegate callback, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_RenderSave", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderSave64(IntPtr doc, string path, ManagedDelegate callback, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Caller buffer in; data pointer, length, extra pointer and error out.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_RenderGetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderGetData32(IntPtr doc, string type, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr extra, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_RenderGetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderGetData64(IntPtr doc, string type, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr extra, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_RenderGetBitmap", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderGetBitmap32(IntPtr doc, int x, int y, int width, int height, IntPtr bitmap, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_RenderGetBitmap", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void RenderGetBitmap64(IntPtr doc, int x, int y, int width, int height, IntPtr bitmap, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Stream pointer and ulong length out, with no wrapping.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_GetUnderlyingStreamData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void GetUnderlyingStreamData32(IntPtr doc, out IntPtr data, out ulong length);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_GetUnderlyingStreamData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern void GetUnderlyingStreamData64(IntPtr doc, out IntPtr data, out ulong length);
            /// <summary>
            /// Instance dispatch entry returning a BSTR with a BSTR error.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_InvokeMethod", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string InvokeMethod32(IntPtr doc, int type, int method, int flags, string args, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_InvokeMethod", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string InvokeMethod64(IntPtr doc, int type, int method, int flags, string args, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Static dispatch entry taking a context pointer instead of a document.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_InvokeStaticMethod", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string InvokeStaticMethod32(IntPtr context, int type, int method, int flags, string args, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_InvokeStaticMethod", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern string InvokeStaticMethod64(IntPtr context, int type, int method, int flags, string args, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            /// <summary>
            /// Returns a render pointer with a BSTR error, which the managed wrapper places in
            /// NRender.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", EntryPoint="NDoc_CreatePageRender", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr CreatePageRender32(IntPtr doc, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
            [DllImport("ABCpdf12-64.dll", EntryPoint="NDoc_CreatePageRender", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
            public static extern IntPtr CreatePageRender64(IntPtr doc, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
        }
    }
}
