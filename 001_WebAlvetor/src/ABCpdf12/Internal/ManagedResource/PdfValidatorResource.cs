/*
 * Routes validator callbacks from native code to a PdfValidator. Both Invoke overloads check the
 * common parameters, and the manager overload first resolves the validator from the handle.
 * InvokeMethod reads the method id and, for each id, checks slot types and counts, reads the slot
 * pointers and rejects null ones. It then unpacks integers, pointers, strings, atoms and indirect
 * objects into one report call. Ids 63 and 64 instead return data: the flags and the target
 * container. Results are 0, ErrInvalidArg, ErrFail when no validator is found, or ErrUnexpected
 * when no target container is available.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
    /// <summary>
    /// PdfValidator Commands
    /// </summary>
    internal static class PdfValidatorResource
    {
        const int ErrInvalidArg = unchecked((int)0x80070057);
        const int ErrFail = unchecked((int)0x80004005);
        const int ErrUnexpected = unchecked((int)0x8000FFFF);

        public static int Invoke(ManagedResourceManager a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            PdfValidator f = a.GetResource(ResourceType.PdfValidator, SafeUtils.Marshal_ReadIntPtr(b)) as PdfValidator;
            if (null == f) return ErrFail;
            return InvokeMethod(f, b, c, d, e);
        }

        public static int Invoke(PdfValidator a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            return InvokeMethod(a, b, c, d, e);
        }

        private static int InvokeMethod(PdfValidator a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            nint f, g;
            // Integer arguments are packed as consecutive Int64 values, so h is the step to the
            // second and later values in the Int64 slot.
            int h = Marshal.SizeOf(typeof(long));
            nint i;
            PdfUniversalResource.ParameterValidator j = new PdfUniversalResource.ParameterValidator(Marshal.SizeOf(typeof(nint)), Marshal.SizeOf(typeof(int)));
            int k = j.ReadMethod(b);
            nint l;
            switch (k)
            {
                case 63:
                    // Takes no arguments and writes the validator's flags as one Int64.
                    if (!j.TypeIsValid(d, e, MarshalType.Int64) || c.Length != 2) return ErrInvalidArg;
                    SafeUtils.Marshal_WriteInt64(d, a.UnmanagedFlags);
                    break;
                case 64:
                    // Writes three Int32 values back to back at 0, 4 and 8 bytes: two ints, then
                    // the container enum cast to int.
                    if (d == System.IntPtr.Zero || null == e || e.Length != 3 || e[0] != MarshalType.Int32 || e[1] != MarshalType.Int32 || e[2] != MarshalType.Int32 || c.Length != 2) return ErrInvalidArg;
                    int m, n; PdfValidator.AtomContainer o;
                    if (!a.GetTargetContainer(out m, out n, out o)) return ErrUnexpected;
                    SafeUtils.Marshal_WriteInt32(d, m);
                    SafeUtils.Marshal_WriteInt32(d, j.Int32Size, n);
                    SafeUtils.Marshal_WriteInt32(d, 2 * j.Int32Size, (int)o);
                    break;
                case 0:
                    // Reads four Int64 values. The first is passed as unsigned, the next two are
                    // narrowed to int, and the fourth becomes a bool that is true for any nonzero
                    // value.
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 4, 0, 0, 0, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    if (f == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportFileHeader((ulong)SafeUtils.Marshal_ReadInt64(f), (int)SafeUtils.Marshal_ReadInt64(f, h), (int)SafeUtils.Marshal_ReadInt64(f, 2 * h), SafeUtils.Marshal_ReadInt64(f, 3 * h) != 0);
                    break;
                case 1:
                    // ReadInt64AndPtrPtr supplies both slot pointers. The pointer slot's first
                    // entry is passed raw and the first Int64 goes in as unsigned.
                    if (!j.ReadInt64AndPtrPtr(c, e, b, out f, out g)) return ErrInvalidArg;
                    a.ReportFileHeaderSecondLine(SafeUtils.Marshal_ReadIntPtr(g), (ulong)SafeUtils.Marshal_ReadInt64(f));
                    break;
                case 2:
                    if (!j.ReadInt64AndPtrPtr(c, e, b, out f, out g)) return ErrInvalidArg;
                    a.ReportEOF(SafeUtils.Marshal_ReadIntPtr(g), (ulong)SafeUtils.Marshal_ReadInt64(f));
                    break;
                case 3:
                    // Takes one pointer argument and nothing else, and passes it through
                    // unchanged.
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 0, 0, 0, 1, 0)) return ErrInvalidArg;
                    g = j.ReadPtrPtr(b);
                    if (g == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportStartXRef(SafeUtils.Marshal_ReadIntPtr(g));
                    break;
                case 4:
                    // The trailer dictionary is wrapped as an atom. ReadAtom writes 1 to the Int64
                    // output only when the native pointer is non-null; otherwise it passes null
                    // and leaves the output unwritten. The second Int64 becomes a bool.
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 2, 0, 0, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportFileTrailerDict((ulong)SafeUtils.Marshal_ReadInt64(f), (DictAtom)j.ReadAtom(g, d, 1L), SafeUtils.Marshal_ReadInt64(f, h) != 0);
                    break;
                case 5:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 2, 0, 0, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    // Uses the same layout as the trailer case. Here the pointer becomes an
                    // indirect object of the validator's document, cast to StreamObject.
                    a.ReportXRefStream((ulong)SafeUtils.Marshal_ReadInt64(f), (StreamObject)j.ReadObject(g, a.Doc, d, 1L), SafeUtils.Marshal_ReadInt64(f, h) != 0);
                    break;
                case 6:
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 0, 0, 0, 2, 0)) return ErrInvalidArg;
                    g = j.ReadPtrPtr(b);
                    if (g == System.IntPtr.Zero) return ErrInvalidArg;
                    // Two raw pointers come from consecutive entries of the pointer slot, at 0 and
                    // IntPtrSize.
                    a.ReportXRefSection(SafeUtils.Marshal_ReadIntPtr(g), SafeUtils.Marshal_ReadIntPtr(g, j.IntPtrSize));
                    break;
                case 7:
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 3, 0, 0, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    // Reads three Int64 values: the first as unsigned, the other two narrowed to
                    // int, all passed after the pointer.
                    a.ReportXRefSubsection(SafeUtils.Marshal_ReadIntPtr(g), (ulong)SafeUtils.Marshal_ReadInt64(f), (int)SafeUtils.Marshal_ReadInt64(f, h), (int)SafeUtils.Marshal_ReadInt64(f, h * 2));
                    break;
                case 8:
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 3, 0, 0, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    // The first two Int64 values become ints, and the third is passed last as
                    // unsigned, after the pointer.
                    a.ReportObjectBoundary((int)SafeUtils.Marshal_ReadInt64(f), (int)SafeUtils.Marshal_ReadInt64(f, h), SafeUtils.Marshal_ReadIntPtr(g), (ulong)SafeUtils.Marshal_ReadInt64(f, h * 2));
                    break;
                case 9:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 3, 0, 0, 2, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    // Uses two pointer entries. The first is wrapped as a dictionary atom, which
                    // also sets the output; the second is passed raw.
                    a.ReportStreamBoundary((int)SafeUtils.Marshal_ReadInt64(f), (int)SafeUtils.Marshal_ReadInt64(f, h), (DictAtom)j.ReadAtom(g, d, 1L), SafeUtils.Marshal_ReadIntPtr(g, j.IntPtrSize), (ulong)SafeUtils.Marshal_ReadInt64(f, h * 2));
                    break;
                case 10:
                    if (!j.TypesAreValid(c, e) || !j.CountsEqual(b, 6, 0, 0, 0, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    if (f == System.IntPtr.Zero) return ErrInvalidArg;
                    // Six Int64 values are unpacked in order: an AtomError code, two ints, an
                    // AtomContainer code, an unsigned value and a raw Int64. The enum casts go
                    // through int with no range check.
                    a.ReportAtomError((WebAlvetor.ABCpdf12.PdfValidator.AtomError)(int)SafeUtils.Marshal_ReadInt64(f), (int)SafeUtils.Marshal_ReadInt64(f, h), (int)SafeUtils.Marshal_ReadInt64(f, h * 2), (WebAlvetor.ABCpdf12.PdfValidator.AtomContainer)(int)SafeUtils.Marshal_ReadInt64(f, h * 3), (ulong)SafeUtils.Marshal_ReadInt64(f, h * 4), SafeUtils.Marshal_ReadInt64(f, h * 5));
                    break;
                case 11:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 2, 0, 0, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero) return ErrInvalidArg;
                    // The indirect object is passed along with the first two Int64 values as
                    // unsigned.
                    a.ReportFirstObject(j.ReadObject(g, a.Doc, d, 1L), (ulong)SafeUtils.Marshal_ReadInt64(f), (ulong)SafeUtils.Marshal_ReadInt64(f, h));
                    break;
                case 12:
                    // Ids 12 to 16 all report an object fix and share a base shape. That shape is
                    // one indirect object, a PdfObjectType from the first Int64 and a UTF-16 name
                    // from the first string entry. They differ only in the extra argument, and id
                    // 12 adds none.
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 1, 0, 1, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    i = j.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero || i == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportObjectFix(j.ReadObject(g, a.Doc, d, 1L), (PdfObjectType)(int)SafeUtils.Marshal_ReadInt64(f), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i)));
                    break;
                case 13:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 1, 0, 2, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    i = j.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero || i == System.IntPtr.Zero) return ErrInvalidArg;
                    // Adds a second string, read from the next string entry IntPtrSize bytes on.
                    a.ReportObjectFix(j.ReadObject(g, a.Doc, d, 1L), (PdfObjectType)(int)SafeUtils.Marshal_ReadInt64(f), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i)), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i, j.IntPtrSize)));
                    break;
                case 14:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 2, 0, 1, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    i = j.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero || i == System.IntPtr.Zero) return ErrInvalidArg;
                    // Adds an int taken from the second Int64.
                    a.ReportObjectFix(j.ReadObject(g, a.Doc, d, 1L), (PdfObjectType)(int)SafeUtils.Marshal_ReadInt64(f), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i)), (int)SafeUtils.Marshal_ReadInt64(f, h));
                    break;
                case 15:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 1, 1, 1, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    i = j.ReadStringPtr(b);
                    l = j.ReadDoublePtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero || i == System.IntPtr.Zero || l == System.IntPtr.Zero) return ErrInvalidArg;
                    // Adds a double, carried as its raw 64-bit pattern in the double slot and
                    // restored with Int64BitsToDouble.
                    a.ReportObjectFix(j.ReadObject(g, a.Doc, d, 1L), (PdfObjectType)(int)SafeUtils.Marshal_ReadInt64(f), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i)), BitConverter.Int64BitsToDouble(SafeUtils.Marshal_ReadInt64(l)));
                    break;
                case 16:
                    if (!j.TypesAreValid(c, d, e, MarshalType.Int64) || !j.CountsEqual(b, 3, 0, 1, 1, 0)) return ErrInvalidArg;
                    f = j.ReadInt64Ptr(b);
                    g = j.ReadPtrPtr(b);
                    i = j.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero || g == System.IntPtr.Zero || i == System.IntPtr.Zero) return ErrInvalidArg;
                    // Reports a reference fix, with two ints from the second and third Int64
                    // values.
                    a.ReportObjectFixRef(j.ReadObject(g, a.Doc, d, 1L), (PdfObjectType)(int)SafeUtils.Marshal_ReadInt64(f), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(i)), (int)SafeUtils.Marshal_ReadInt64(f, h), (int)SafeUtils.Marshal_ReadInt64(f, h * 2));
                    break;
                default:
                    // Any id not listed, including 17 to 62, is rejected.
                    return ErrInvalidArg;
            }
            return 0;
        }
    }
}
