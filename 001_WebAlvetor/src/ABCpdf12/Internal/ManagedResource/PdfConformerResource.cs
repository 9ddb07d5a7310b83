/*
 * Runs conformer commands that arrive from native code as a packed parameter block. Each Invoke
 * checks the common parameters and either resolves the PdfConformer or takes it directly.
 * InvokeMethod then reads the method id and switches on it: one id returns four flag words, two
 * pass a UTF-16 string to error or message reporting, and one returns two identification strings
 * chosen by an int selector. It returns 0 on success, ErrInvalidArg for a wrong shape or unknown
 * id, and ErrFail when no conformer is found.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
    /// <summary>
    /// PdfConformer Commands
    /// </summary>
    internal static class PdfConformerResource
    {
        const int ErrInvalidArg = unchecked((int)0x80070057);
        const int ErrFail = unchecked((int)0x80004005);

        public static int Invoke(ManagedResourceManager a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            // The resource handle is the first pointer in the block. The as-cast yields null when
            // the handle maps to another resource type, and that case also returns ErrFail.
            PdfConformer f = a.GetResource(ResourceType.PdfConformer, SafeUtils.Marshal_ReadIntPtr(b)) as PdfConformer;
            if (null == f) return ErrFail;
            return InvokeMethod(f, b, c, d, e);
        }

        public static int Invoke(PdfConformer a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            return InvokeMethod(a, b, c, d, e);
        }

        private static int InvokeMethod(PdfConformer a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            nint f;
            int g = Marshal.SizeOf(typeof(nint));
            int h = Marshal.SizeOf(typeof(int));
            // Sizes are measured at run time, so the offsets fit either a 32-bit or a 64-bit
            // process.
            PdfUniversalResource.ParameterValidator i = new PdfUniversalResource.ParameterValidator(g, h);
            int j = i.ReadMethod(b);
            switch (j)
            {
                case 0:
                    // Takes no arguments beyond the handle and method id. It needs exactly four
                    // Int64 output slots, written back to back at 0, 8, 16 and 24 bytes.
                    if (d == System.IntPtr.Zero || null == e || e.Length != 4 || e[0] != MarshalType.Int64 || e[1] != MarshalType.Int64 || e[2] != MarshalType.Int64 || e[3] != MarshalType.Int64 || c.Length != 2) return ErrInvalidArg;
                    SafeUtils.Marshal_WriteInt64(d, a.UnmanagedFlags0);
                    SafeUtils.Marshal_WriteInt64(d, Marshal.SizeOf(typeof(long)), a.UnmanagedFlags1);
                    SafeUtils.Marshal_WriteInt64(d, Marshal.SizeOf(typeof(long)) * 2, a.UnmanagedFlags2);
                    SafeUtils.Marshal_WriteInt64(d, Marshal.SizeOf(typeof(long)) * 3, a.UnmanagedFlags3);
                    break;
                case 1:
                    if (!i.TypesAreValid(c, e) || !i.CountsEqual(b, 0, 0, 1, 0, 0)) return ErrInvalidArg;
                    // The string slot holds a pointer to an array of string pointers, and the
                    // first entry is read as UTF-16. A null slot pointer is rejected before it is
                    // dereferenced.
                    f = i.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportError(SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(f)));
                    break;
                case 2:
                    if (!i.TypesAreValid(c, e) || !i.CountsEqual(b, 0, 0, 1, 0, 0)) return ErrInvalidArg;
                    f = i.ReadStringPtr(b);
                    if (f == System.IntPtr.Zero) return ErrInvalidArg;
                    a.ReportMessage(SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(f)));
                    break;
                case 3:
                    {
                        if (d == System.IntPtr.Zero || null == e || e.Length != 2 || e[0] != MarshalType.MarshalStr || e[1] != MarshalType.MarshalStr || c.Length != 3 || c[2] != MarshalType.Int32) return ErrInvalidArg;
                        string g1;
                        // Stays null for selector 0, which yields only one string, so the second
                        // output slot is marshalled from null.
                        string g2 = null;
                        // The selector Int32 sits right after the method id, at IntPtrSize + 4
                        // bytes; in a 64-bit process that is offset 12.
                        switch (SafeUtils.Marshal_ReadInt32(b, g + h))
                        {
                            case 0:
                                g1 = a.GetIdentificationType();
                                break;
                            case 1:
                                g1 = a.GetIdentificationPart(out g2);
                                break;
                            case 2:
                                g1 = a.GetIdentificationAmd(out g2);
                                break;
                            case 3:
                                g1 = a.GetIdentificationCorr(out g2);
                                break;
                            case 4:
                                g1 = a.GetIdentificationConformance(out g2);
                                break;
                            default:
                                return ErrInvalidArg;
                        }
                        // Both strings go out as marshalled string pointers in two consecutive
                        // pointer-sized output slots.
                        SafeUtils.Marshal_WriteIntPtr(d, 0, SafeUtils.Marshal_StringToMarshalStr(g1));
                        SafeUtils.Marshal_WriteIntPtr(d, g, SafeUtils.Marshal_StringToMarshalStr(g2));
                        break;
                    }
                default:
                    return ErrInvalidArg;
            }
            return 0;
        }
    }
}
