/*
 * Abstract base for a PDF validator that native parsing code calls back into. The managed resource
 * manager enters through Invoke, which converts the marshalled type lists and hands this instance
 * to PdfValidatorResource.Invoke. The virtual Report* and Validate* hooks are then called for file
 * structure, atom errors and content-stream errors. The base hooks do nothing except dispose any
 * dict, stream or object passed in, so a subclass overrides only the hooks it needs. Static
 * helpers classify PDF bytes and scan tokens in unmanaged buffers by long offsets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.Render;
using ResourceType = WebAlvetor.ABCpdf14.Internal.ManagedResource.ResourceType;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    abstract partial class PdfValidator : IDisposable
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only through Doc.
        /// </summary>
        protected Doc _doc;

        //MARK: Enums
        public enum AtomContainer
        {
            IndirectObj,
            InlineImage,
            ContentStreamDict,
            ContentStreamArray,
        }

        /// <summary>
        /// Passed to ReportAtomError together with the object id and generation, the AtomContainer
        /// it was found in and an offset within the stream.
        /// </summary>
        public enum AtomError
        {
            IntegerInvalidChar,
            IntegerOverflow,
            IntegerUnderflow,
            RealInvalidChar,
            RealOverflow,
            RealUnderflow,
            RealPrecisionTooHigh,
            StringNotTerminated,
            StringTooLong,
            StringTooLongInContentStream,
            HexStringOddCharCount,
            HexStringInvalidChar,
            NameInvalidPrefix,
            NameInvalidChar,
            NameTooLong,
            ArrayNotTerminated,
            ArraySyntaxError,
            ArrayTooBig,
            DictNotTerminated,
            DictSyntaxError,
            DictTooBig,
            InlineImageNotTerminated,
            InlineImageSyntaxError,
            InlineImagePrematurelyTerminated,
        }

        /// <summary>
        /// Passed to ReportStreamError with the content stream and a string value.
        /// </summary>
        public enum StreamError
        {
            OperatorError,
            NotAnOperator,
            UnknownOperator,
        }

        public Doc Doc { 
            get { 
                return _doc; 
            } 
        }
        /// <summary>
        /// Each read builds a new delegate instance bound to Invoke.
        /// </summary>
        public virtual ManagedResourceManager.InvokeDelegate InvokeDelegate { get { return new ManagedResourceManager.InvokeDelegate(Invoke); } }

        /// <summary>
        /// Converts the input and output type lists from unmanaged arrays with ToMarshalType. It
        /// then forwards paramList and outParamList unchanged, together with this validator, to
        /// PdfValidatorResource.Invoke and returns that result.
        /// </summary>
        public int Invoke(ResourceType type, ResourceCommand command, IntPtr paramList, IntPtr typeList, int typeCount, IntPtr outParamList, IntPtr outTypeList, int outTypeCount) {
            MarshalType[] rawTypes = ManagedResourceManager.ToMarshalType(typeList, typeCount);
            MarshalType[] rawOutTypes = ManagedResourceManager.ToMarshalType(outTypeList, outTypeCount);
            return PdfValidatorResource.Invoke(this, paramList, rawTypes, outParamList, rawOutTypes);
        }

        protected PdfValidator(Doc doc) { _doc = doc; }

        public abstract long UnmanagedFlags { get; }

        //MARK: Culture/NumberFormat etc.
        public static CultureInfo Culture { get { return CultureInfo.InvariantCulture; } }
        /// <summary>
        /// Invariant culture and number format, so numbers formatted or parsed through these do not
        /// depend on the machine locale.
        /// </summary>
        public static NumberFormatInfo NumberFormat { get { return NumberFormatInfo.InvariantInfo; } }

        /// <summary>
        /// PDF names are compared ordinally, so the comparison is exact and case-sensitive.
        /// </summary>
        public static StringComparer NameComparer { get { return StringComparer.Ordinal; } }

        //MARK: Sanitizers and Rarely used stuff
        public static Atom SanitizeNull(Atom atom) { return (atom is NullAtom) ? null : atom; }
        /// <summary>
        /// Unlike SanitizeNull, this variant also maps a RefAtom to null, so a reference that is
        /// still unresolved counts as absent.
        /// </summary>
        public static Atom SanitizeNullResolved(Atom atom) { return (atom is NullAtom || atom is RefAtom) ? null : atom; }

        public static bool IsNull(Atom atom) { return atom is null || atom is NullAtom; }
        /// <summary>
        /// A C# null always counts as null. A NullAtom counts only when the Required flag is clear,
        /// so an explicit null in a required item returns false and is not treated as missing.
        /// </summary>
        public static bool IsNull(Atom atom, PdfValidation.ItemFlags flags) { return atom is null || ((flags & PdfValidation.ItemFlags.Required) == 0 && atom is NullAtom); }

        public static bool IsNullResolved(Atom atom) { return atom is null || atom is NullAtom || atom is RefAtom; }
        /// <summary>
        /// Same rule as the IsNull overload with flags, except that an unresolved RefAtom counts as
        /// null alongside a NullAtom when the item is not Required.
        /// </summary>
        public static bool IsNullResolved(Atom atom, PdfValidation.ItemFlags flags) { return atom is null || ((flags & PdfValidation.ItemFlags.Required) == 0 && (atom is NullAtom || atom is RefAtom)); }

        public abstract bool GetTargetContainer(out int outId, out int outGen, out AtomContainer outContainer);

        //MARK: Error Handling
        public virtual void ReportStreamRawDataFailure(IndirectObject obj) {
        }

        /// <summary>
        /// File-structure hooks such as this one default to doing nothing, so a subclass overrides
        /// only the events it wants to record.
        /// </summary>
        public virtual void ReportFileHeader(ulong offset, int majorVer, int minorVer, bool immediateEol) { }

        public virtual void ReportFileHeaderSecondLine(IntPtr p, ulong len) { }

        public virtual void ReportEOF(IntPtr p, ulong len) { }

        public virtual void ReportStartXRef(IntPtr p) { }

        /// <summary>
        /// The hook owns the dict it receives: the base disposes it. An override that does not call
        /// the base must dispose it itself. The same holds for the stream, dict and object passed
        /// to the other hooks below.
        /// </summary>
        public virtual void ReportFileTrailerDict(ulong offset, DictAtom dict, bool terminal) {
            if (dict != null) dict.Dispose();
        }

        public virtual void ReportXRefStream(ulong offset, StreamObject stream, bool terminal) {
            if (stream != null) stream.Dispose();
        }

        public virtual void ReportXRefSection(IntPtr p, IntPtr pOriginal) { }

        public virtual void ReportXRefSubsection(IntPtr p, ulong headerLen, int id, int count) { }

        public virtual void ReportObjectBoundary(int objId, int objGen, IntPtr p, ulong len) { }

        public virtual void ReportStreamBoundary(int objId, int objGen, DictAtom dict, IntPtr p, ulong len) {
            if (dict != null) dict.Dispose();
        }

        public virtual void ReportAtomError(AtomError error, int objId, int objGen, AtomContainer container, ulong streamOffset, long v) { }

        /// <summary>
        /// The obj argument may be null, so the base disposes it only when present.
        /// </summary>
        public virtual void ReportFirstObject(IndirectObject obj/*could be null*/, ulong offset, ulong len) {
            if (obj != null) obj.Dispose();
        }


        /// <summary>
        /// The ReportObjectFix overloads differ only in the type of the value reported for key.
        /// Each one disposes obj in the base.
        /// </summary>
        public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, String key) {
            if (obj != null) obj.Dispose();
        }

        public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, String key, String value) {
            if (obj != null) obj.Dispose();
        }

        public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, String key, int value) {
            if (obj != null) obj.Dispose();
        }

        public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, String key, double value) {
            if (obj != null) obj.Dispose();
        }

        public virtual void ReportObjectFixRef(IndirectObject obj, PdfObjectType type, String key, int valueId, int valueGen) {
            if (obj != null) obj.Dispose();
        }

        //MARK: Content Stream Error Handling
        public virtual bool ValidatesRealNumber { get { return false; } }

        /// <summary>
        /// A true result accepts the number. The base accepts every value, matching
        /// ValidatesRealNumber returning false.
        /// </summary>
        public virtual bool ValidateStreamRealNumber(ContentStream stream, string opStr, double v) {
            return true;
        }

        public virtual void ReportStreamError(ContentStream stream, StreamError error, string v) { }

        public virtual void ReportOperatorError(ContentStream stream, string opStr, string error) { }

        public virtual void ReportOperandError(ContentStream stream, string opStr) { }

        //The static functions below are only for use with validation means, not content stream pre-parsing. These functions cannot
        //safely handle marshalled strings that may contain invalid UDTF-8 data, or p objects that do not provide accurate len data.
        //Content streams are validated chunckwise and never against the full content (ie len can be accurate within a chunk)
        protected static bool IsWSpace(byte ch) { return ch == 32 || ch == 9 || ch == 10 || ch == 13 || ch == 12 || ch == 0; }
        /// <summary>
        /// Whitespace here is the six PDF whitespace bytes: space, tab, LF, CR, form feed and NUL.
        /// Delimiters include the braces used in PostScript calculator functions.
        /// </summary>
        protected static bool IsDelimiter(byte ch) { return ch == '/' || ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '%'; }
        /// <summary>
        /// Any byte that is neither whitespace nor a delimiter is regular, including bytes of 128
        /// and above.
        /// </summary>
        protected static bool IsRegular(byte ch) { return !(IsWSpace(ch) || IsDelimiter(ch)); }
        /// <summary>
        /// Advances i only while it is below len and returns whether the new i is still inside the
        /// buffer. For example, with len 3, i 2 becomes 3 and the method returns false; with i 3 it
        /// stays 3 and returns false.
        /// </summary>
        protected static bool SkipChar(long len, ref long i) { if (i < len) { return ++i < len; } else return false; } //convenient returns false if i is at/past len

        //For use with len that may exceed Int32.MaxValue (ie 2GB ContentStream reading)
        protected static byte ReadMarshalByte(IntPtr p, long i) {
            // An offset that fits in an int is read directly. A larger one, such as 3,000,000,000,
            // which exceeds Int32.MaxValue, is first turned into a pointer with StaticMath.Offset.
            if (i <= Int32.MaxValue && i >= Int32.MinValue) {
                return SafeUtils.Marshal_ReadByte(p, (int)i);
            } else {
                return SafeUtils.Marshal_ReadByte(StaticMath.Offset(p, i));
            }
        }

        /// <summary>
        /// Stops at the first non-whitespace byte and returns it, leaving i on it. For example, "
        /// /A" from i 0 ends with i 2 and returns '/'. At the end the result is the last whitespace
        /// read, or a space if nothing was read, so callers must check i &lt; len.
        /// </summary>
        protected static byte SkipWSpace(IntPtr p, long len, ref long i) { byte ch = (byte)' '; while (i < len && IsWSpace(ch = ReadMarshalByte(p, i))) { i++; } return ch; }
        /// <summary>
        /// At the end, or on whitespace, i does not move. A delimiter is consumed alone as a
        /// one-byte token. Otherwise i runs over regular bytes; for example, "abc/" from i 0 ends
        /// with i 3 and returns '/'. If i starts at or past len, the result is '0'.
        /// </summary>
        protected static byte SkipToken(IntPtr p, long len, ref long i) {
            byte ch = (byte)'0';
            if (i >= len || IsWSpace(ch = ReadMarshalByte(p, i))) return ch;
            if (!IsRegular(ch)) { i++; return ch; }
            while (++i < len && IsRegular(ch = ReadMarshalByte(p, i))) ;
            return ch;
        }


        /// <summary>
        /// The base releases nothing; it only keeps this instance reachable until Dispose has been
        /// called.
        /// </summary>
        public virtual void Dispose() { GC.KeepAlive(this); }
    }

}
