/*
 * Describes and reads the packed parameter block shared by the PDF resource commands. The block
 * holds the resource handle pointer and an Int32 method id. Then come five slots, each a pointer
 * plus an Int32 count, for Int64, double, string, pointer and date-time arguments.
 * ParameterValidator keeps the pointer and Int32 sizes of the current process and computes every
 * offset from them, assuming no padding. With 8-byte pointers the slots start at 12, 24, 36, 48
 * and 60, and each count lies 8 bytes after its pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
    internal static partial class PdfUniversalResource
    {
        [StructLayout(LayoutKind.Auto)]
        public partial struct ParameterValidator
        {
            public int IntPtrSize, Int32Size;
            public ParameterValidator(int a, int b)
            {
                IntPtrSize = a;
                Int32Size = b;
            }

            public bool TypesAreValid(MarshalType[] a)
            {
                // Needs exactly 12 type entries. Each even entry from 2 to 10 must equal its
                // slot's fixed MarshalType combination, and each odd entry from 3 to 11 must be
                // Int32. Entries 0 and 1 are not checked here.
                return a.Length == 12 && a[2] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.UInt32) && a[3] == MarshalType.Int32 && a[4] == (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32) && a[5] == MarshalType.Int32 && a[6] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.Byte | MarshalType.UInt32) && a[7] == MarshalType.Int32 && a[8] == MarshalType.IntPtr && a[9] == MarshalType.Int32 && a[10] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar | MarshalType.Byte | MarshalType.UInt32) && a[11] == MarshalType.Int32;
            }

            public bool TypesAreValid(MarshalType[] a, MarshalType[] b)
            {
                // Also requires that the command has no output; null and empty output type lists
                // both pass.
                return TypesAreValid(a) && (null == b || b.Length == 0);
            }

            public bool TypesAreValid(MarshalType[] a, nint b, MarshalType[] c, MarshalType d)
            {
                return TypesAreValid(a) && TypeIsValid(b, c, d);
            }

            /// <summary>
            /// The method id is the Int32 right after the handle pointer.
            /// </summary>
            public int ReadMethod(nint a)
            {
                return SafeUtils.Marshal_ReadInt32(a, IntPtrSize);
            }

            public WebAlvetor.ABCpdf12.Atoms.Atom ReadAtom(nint a, nint b, long c)
            {
                // a points at the pointer slot's array, and its first entry is the native atom. A
                // null entry returns null and leaves b untouched; otherwise c is written to b as
                // an Int64 after wrapping.
                a = SafeUtils.Marshal_ReadIntPtr(a);
                if (a == System.IntPtr.Zero) return null;
                WebAlvetor.ABCpdf12.Atoms.Atom g = WebAlvetor.ABCpdf12.Atoms.Atom.CreateFromIntPtr(new NAtom(a));
                SafeUtils.Marshal_WriteInt64(b, c);
                return g;
            }

            public WebAlvetor.ABCpdf12.Objects.IndirectObject ReadObject(nint a, Doc b, nint c, long d)
            {
                a = SafeUtils.Marshal_ReadIntPtr(a);
                if (a == System.IntPtr.Zero) return null;
                // The wrapper is tied to the given document's ObjectSoup; the null and output
                // handling match ReadAtom.
                WebAlvetor.ABCpdf12.Objects.IndirectObject g = WebAlvetor.ABCpdf12.Objects.IndirectObjectFactory.Create(new NIndirectObject(a), b.ObjectSoup);
                SafeUtils.Marshal_WriteInt64(c, d);
                return g;
            }

            /// <summary>
            /// Compares the five slot counts in order with b to f. h starts at the first count and
            /// steps one slot at a time, and the fifth read uses h + g without updating h. With
            /// 8-byte pointers the counts are read at 20, 32, 44, 56 and 68.
            /// </summary>
            public bool CountsEqual(nint a, int b, int c, int d, int e, int f)
            {
                int g = IntPtrSize + Int32Size;
                int h = g + IntPtrSize;
                int i;
                i = SafeUtils.Marshal_ReadInt32(a, h); if (i != b) return false;
                i = SafeUtils.Marshal_ReadInt32(a, h += g); if (i != c) return false;
                i = SafeUtils.Marshal_ReadInt32(a, h += g); if (i != d) return false;
                i = SafeUtils.Marshal_ReadInt32(a, h += g); if (i != e) return false;
                i = SafeUtils.Marshal_ReadInt32(a, h + g); if (i != f) return false;
                return true;
            }

            /// <summary>
            /// Slot n's pointer sits at n × (IntPtrSize + Int32Size). These readers return the slot
            /// pointer itself, which callers check for zero before reading through it.
            /// </summary>
            public nint ReadInt64Ptr(nint a)
            {
                return SafeUtils.Marshal_ReadIntPtr(a, IntPtrSize + Int32Size);
            }

            public nint ReadDoublePtr(nint a)
            {
                return SafeUtils.Marshal_ReadIntPtr(a, 2 * (IntPtrSize + Int32Size));
            }

            public nint ReadStringPtr(nint a)
            {
                return SafeUtils.Marshal_ReadIntPtr(a, 3 * (IntPtrSize + Int32Size));
            }

            public nint ReadPtrPtr(nint a)
            {
                return SafeUtils.Marshal_ReadIntPtr(a, 4 * (IntPtrSize + Int32Size));
            }

            public nint ReadDateTimePtr(nint a)
            {
                return SafeUtils.Marshal_ReadIntPtr(a, 5 * (IntPtrSize + Int32Size));
            }
        }
    }
}
