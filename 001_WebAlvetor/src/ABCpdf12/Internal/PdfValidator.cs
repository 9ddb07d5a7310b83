/*
 * Base class for receiving parse results from native PDF code. Native calls arrive through
 * InvokeDelegate, and Invoke decodes their argument and return type descriptors before handing
 * them, with this instance, to PdfValidatorResource.Invoke. Every Report method does nothing by
 * default, and the ones that receive a dict, stream or indirect object dispose it, so an override
 * that keeps such an object must not call the base, and one that drops it must dispose it. Static
 * helpers classify bytes by PDF lexical rules and move a position cursor over unmanaged buffers.
 */
namespace WebAlvetor.ABCpdf12.Internal;

using System;
using Atoms;
using Objects;
using Render;
using ManagedResource;
using FlashEngine;
using System.Globalization;

internal abstract class PdfValidator : IDisposable
{
    /// <summary>
    /// Marks where a malformed atom was found. It is passed back in ReportAtomError and returned as
    /// the default mode from GetTargetContainer.
    /// </summary>
    public enum AtomContainer
    {
        IndirectObj = 0,
        InlineImage,
        ContentStreamDict,
        ContentStreamArray
    }

    /// <summary>
    /// Codes sent through ReportAtomError. The explicit values fix each code to its number, so
    /// reordering the members does not change what a code means.
    /// </summary>
    public enum AtomError
    {
        IntegerInvalidChar = 0,
        IntegerOverflow = 1,
        IntegerUnderflow = 2,
        RealInvalidChar = 3,
        RealOverflow = 4,
        RealUnderflow = 5,
        RealPrecisionTooHigh = 6,
        StringNotTerminated = 7,
        StringTooLong = 8,
        StringTooLongInContentStream = 9,
        HexStringOddCharCount = 10,
        HexStringInvalidChar = 11,
        NameInvalidPrefix = 12,
        NameInvalidChar = 13,
        NameTooLong = 14,
        ArrayNotTerminated = 15,
        ArraySyntaxError = 16,
        ArrayTooBig = 17,
        DictNotTerminated = 18,
        DictSyntaxError = 19,
        DictTooBig = 20,
        InlineImageNotTerminated = 21,
        InlineImageSyntaxError = 22,
        InlineImagePrematurelyTerminated = 23
    }

    /// <summary>
    /// Categories passed to ReportStreamError along with free text.
    /// </summary>
    public enum StreamError
    {
        OperatorError = 0,
        NotAnOperator = 1,
        UnknownOperator = 2
    }

    protected Doc _doc;

    public abstract long UnmanagedFlags { get; }

    /// <summary>
    /// The subclass fills in its string length limit, nesting depth limit and default container
    /// mode, and also chooses the bool result.
    /// </summary>
    public abstract bool GetTargetContainer(out int maxLengthOfString, out int maxDepthOfNesting, out AtomContainer defaultMode);

    protected PdfValidator(Doc doc)
    {
        _doc = doc;
    }

    /// <summary>
    /// The invariant culture, invariant number format and ordinal comparer keep number handling and
    /// name matching independent of the thread's current culture.
    /// </summary>
    public static CultureInfo Culture
    { 
        get {
            return CultureInfo.InvariantCulture;
        }
    }

    public static NumberFormatInfo NumberFormat 
    { 
        get {
            return NumberFormatInfo.InvariantInfo;
        }
    }

    public static StringComparer NameComparer
    { 
        get {
            return StringComparer.Ordinal;
        }
    }

    /// <summary>
    /// Turns a PDF null atom into a C# null, so callers test only one case; any other atom passes
    /// through unchanged.
    /// </summary>
    public static Atom SanitizeNull(Atom atom)
    {
        if (atom is NullAtom)
        {
            return null;
        }
        return atom;
    }

    /// <summary>
    /// Also maps a RefAtom to null, so a reference that was not resolved reads as absent.
    /// </summary>
    public static Atom SanitizeNullResolved(Atom atom)
    {
        if (atom is NullAtom || atom is RefAtom)
        {
            return null;
        }
        return atom;
    }

    /// <summary>
    /// True for a C# null or a NullAtom.
    /// </summary>
    public static bool IsNull(Atom atom)
    {
        if (atom != null)
        {
            return atom is NullAtom;
        }
        return true;
    }

    /// <summary>
    /// With checkType false only a C# null counts; with checkType true this matches IsNull(atom).
    /// </summary>
    public static bool IsNull(Atom atom, bool checkType)
    {
        if (atom != null)
        {
            return checkType && atom is NullAtom;
        }
        return true;
    }

    /// <summary>
    /// True for a C# null, a NullAtom or a RefAtom, the same cases that SanitizeNullResolved turns
    /// into null.
    /// </summary>
    public static bool IsNullResolved(Atom atom)
    {
        if (atom != null && !(atom is NullAtom))
        {
            return atom is RefAtom;
        }
        return true;
    }

    /// <summary>
    /// With checkType false only a C# null counts; with checkType true this matches
    /// IsNullResolved(atom).
    /// </summary>
    public static bool IsNullResolved(Atom atom, bool checkType)
    {
        if (atom != null)
        {
            if (!checkType || !(atom is NullAtom))
            {
                return checkType && atom is RefAtom;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// PDF whitespace: space, tab, line feed, carriage return, form feed and NUL.
    /// </summary>
    protected static bool IsWSpace(byte ch)
    {
        if (ch != 32 && ch != 9 && ch != 10 && ch != 13 && ch != 12)
        {
            return ch == 0;
        }
        return true;
    }

    /// <summary>
    /// PDF delimiters are / ( ) &lt; &gt; [ ] { } and %, and each one ends a token even without
    /// whitespace before it.
    /// </summary>
    protected static bool IsDelimiter(byte ch)
    {
        switch(ch)
        {
        case 47:
        case 40:
        case 41:
        case 60:
        case 62:
        case 91:
        case 93:
        case 123:
        case 125:
        case 37:
            return true;
        default:
            return false;
        }
    }

    /// <summary>
    /// A regular byte is one that is neither whitespace nor a delimiter; a run of regular bytes
    /// forms a token.
    /// </summary>
    protected static bool IsRegular(byte ch)
    {
        if (!IsWSpace(ch))
        {
            return !IsDelimiter(ch);
        }
        return false;
    }

    /// <summary>
    /// Moves pos forward one byte if it is before end, then reports whether it is still before end.
    /// With end 5: pos 3 becomes 4 and returns true, pos 4 becomes 5 and returns false, pos 5 stays
    /// put and returns false.
    /// </summary>
    protected static bool SkipChar(long end, ref long pos)
    {
        if (pos < end)
        {
            return ++pos < end;
        }
        return false;
    }

    /// <summary>
    /// Offsets that fit in an int use the int overload; larger offsets build the address with
    /// StaticMath.Offset first, so buffers past the int range can still be read.
    /// </summary>
    protected static byte ReadMarshalByte(IntPtr data, long offset)
    {
        if (offset <= int.MaxValue && offset >= int.MinValue)
        {
            return SafeUtils.Marshal_ReadByte(data, (int)offset);
        }
        return SafeUtils.Marshal_ReadByte(StaticMath.Offset(data, offset));
    }

    /// <summary>
    /// Moves past whitespace and returns the byte where it stopped, without consuming that byte. If
    /// end is reached, the result is the last whitespace byte read, or a space for an empty range,
    /// so callers can test IsWSpace on the result to detect that the buffer ran out.
    /// </summary>
    protected static byte SkipWSpace(IntPtr data, long end, ref long pos)
    {
        byte ch = 32;
        while (pos < end && IsWSpace(ch = ReadMarshalByte(data, pos)))
        {
            ++pos;
        }
        return ch;
    }

    /// <summary>
    /// Moves past one token and returns the byte where it stopped. At end it returns 48 and leaves
    /// pos unchanged, and on whitespace nothing moves. A delimiter is consumed by itself, so
    /// "&lt;&lt;" takes two calls. A run of regular bytes is consumed and the next byte is returned
    /// without being consumed: for "abc /" starting at a, pos ends on the space and 32 is returned.
    /// If the run reaches end, its last byte is returned.
    /// </summary>
    protected static byte SkipToken(IntPtr data, long end, ref long pos)
    {
        byte ch = 48;
        if (pos >= end || IsWSpace(ch = ReadMarshalByte(data, pos)))
        {
            return ch;
        }
        if (!IsRegular(ch))
        {
            ++pos;
            return ch;
        }
        byte next;
        do
        {
            if (++pos >= end)
            {
                break;
            }
            next = ReadMarshalByte(data, pos);
            ch = next;
        }
        while (IsRegular(next));
        return ch;
    }

    /// <summary>
    /// Does nothing but keep this instance reachable until the call, so the garbage collector
    /// cannot reclaim it earlier.
    /// </summary>
    public virtual void Dispose()
    {
        GC.KeepAlive(this);
    }

    public Doc Doc => _doc;
    
    /// <summary>
    /// This is a method-group conversion, so each read creates a new delegate; being virtual, it
    /// lets a subclass supply a different target.
    /// </summary>
    public virtual ManagedResourceManager.InvokeDelegate InvokeDelegate => Invoke;

    /// <summary>
    /// Decodes the argument and return type descriptor arrays from unmanaged memory and forwards
    /// them, with the raw args pointer and this validator, to PdfValidatorResource.Invoke; its int
    /// result is returned as is.
    /// </summary>
    public int Invoke(ResourceType type, ResourceCommand command, IntPtr function, IntPtr argTypeData, int argTypeCount, IntPtr args, IntPtr retTypeData, int retTypeCount)
    {
        MarshalType[] argTypes = ManagedResourceManager.ToMarshalType(argTypeData, argTypeCount);
        MarshalType[] retTypes = ManagedResourceManager.ToMarshalType(retTypeData, retTypeCount);
        return PdfValidatorResource.Invoke(this, function, argTypes, args, retTypes);
    }

    public virtual void ReportStreamRawDataFailure(IndirectObject obj)
    {
    }

    public virtual void ReportFileHeader(ulong offset, int majorVersion, int minorVersion, bool valid)
    {
    }

    public virtual void ReportFileHeaderSecondLine(IntPtr data, ulong offset)
    {
    }

    public virtual void ReportEOF(IntPtr data, ulong offset)
    {
    }

    public virtual void ReportStartXRef(IntPtr data)
    {
    }

    /// <summary>
    /// A null dict is allowed and skipped.
    /// </summary>
    public virtual void ReportFileTrailerDict(ulong offset, DictAtom dict, bool valid)
    {
        dict?.Dispose();
    }

    public virtual void ReportXRefStream(ulong offset, StreamObject stream, bool valid)
    {
        stream?.Dispose();
    }

    public virtual void ReportXRefSection(IntPtr start, IntPtr end)
    {
    }

    public virtual void ReportXRefSubsection(IntPtr data, ulong offset, int first, int count)
    {
    }

    public virtual void ReportObjectBoundary(int id, int gen, IntPtr data, ulong offset)
    {
    }

    public virtual void ReportStreamBoundary(int id, int gen, DictAtom dict, IntPtr data, ulong offset)
    {
        dict?.Dispose();
    }

    public virtual void ReportAtomError(AtomError error, int id, int gen, AtomContainer container, ulong offset, long position)
    {
    }
    
    public virtual void ReportFirstObject(IndirectObject obj, ulong offset, ulong length)
    {
        DisposeIndirectObject(obj);
    }

    /// <summary>
    /// The ObjectFix overloads differ only in the type of value they carry, and every one of them
    /// disposes obj by default.
    /// </summary>
    public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key)
    {
        DisposeIndirectObject(obj);
    }

    public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, string value)
    {
        DisposeIndirectObject(obj);
    }

    public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, int value)
    {
        DisposeIndirectObject(obj);
    }

    public virtual void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, double value)
    {
        DisposeIndirectObject(obj);
    }

    public virtual void ReportObjectFixRef(IndirectObject obj, PdfObjectType type, string key, int id, int gen)
    {
        DisposeIndirectObject(obj);
    }

    private static void DisposeIndirectObject(IndirectObject obj)
    {
        obj?.Dispose();
    }

    /// <summary>
    /// Defaults to false; the default ValidateStreamRealNumber accepts every value by returning
    /// true.
    /// </summary>
    public virtual bool ValidatesRealNumber => false;

    public virtual bool ValidateStreamRealNumber(ContentStream stream, string op, double value)
    {
        return true;
    }

    public virtual void ReportStreamError(ContentStream stream, StreamError error, string text)
    {
    }

    public virtual void ReportOperatorError(ContentStream stream, string op, string message)
    {
    }

    public virtual void ReportOperandError(ContentStream stream, string message)
    {
    }
}
