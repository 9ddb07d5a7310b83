/*
 * Holds the shared checks and readers that the resource dispatchers use to take apart a packed
 * parameter list. The list is a run of unpadded pointer-plus-Int32 pairs. It starts with the
 * handle and the method id, followed by five array slots, each an array pointer followed by its
 * element count. ParameterValidator carries the native pointer size and the Int32 size, so each
 * offset is computed for the running process. A typical call first checks the descriptor layout,
 * then the element counts, and then reads the array pointers it needs.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal static partial class PdfUniversalResource
    {
        #region Helpers

        /// <summary>
        /// Every call starts with the resource's handle pointer and the Int32 method id.
        /// </summary>
        public static Boolean CommonParametersAreValid(IntPtr paramList, MarshalType[] typeList)
        {
            return (paramList != IntPtr.Zero) && (typeList != null) && (typeList.Length >= 2) && (typeList[0] == MarshalType.IntPtr) && (typeList[1] == MarshalType.Int32);
        }

        [StructLayout(LayoutKind.Auto)]
        public partial struct ParameterValidator
        {
            /// <summary>
            /// Byte size of a native pointer: 8 in a 64-bit process and 4 in a 32-bit one. Together
            /// with Int32Size it fixes every offset computed below.
            /// </summary>
            public Int32 IntPtrSize;
            public Int32 Int32Size;

            public ParameterValidator(Int32 intPtrSize, Int32 int32Size)
            {
                this.IntPtrSize = intPtrSize;
                this.Int32Size = int32Size;
            }

            /// <summary>
            /// Checks the full layout of twelve descriptors, where entries 2 to 11 alternate
            /// between an array slot and its Int32 count. Each slot descriptor must equal a fixed
            /// flag combination exactly, so one flag too many or too few fails. Entries 0 and 1 are
            /// left to CommonParametersAreValid.
            /// </summary>
            public Boolean TypesAreValid(MarshalType[] typeList)
            {
                return
                    (typeList.Length == 12) &&
                    (typeList[2] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.UInt32)) &&
                    (typeList[3] == MarshalType.Int32) &&
                    (typeList[4] == (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32)) &&
                    (typeList[5] == MarshalType.Int32) &&
                    (typeList[6] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.Byte | MarshalType.UInt32)) &&
                    (typeList[7] == MarshalType.Int32) &&
                    (typeList[8] == MarshalType.IntPtr) &&
                    (typeList[9] == MarshalType.Int32) &&
                    (typeList[10] == (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar | MarshalType.Byte | MarshalType.UInt32)) &&
                    (typeList[11] == MarshalType.Int32);
            }

            /// <summary>
            /// Adds the rule that the call has no outputs, meaning the output type list is null or
            /// empty; outParamList itself is not examined.
            /// </summary>
            public Boolean TypesAreValid(MarshalType[] typeList, MarshalType[] outTypeList)
            {
                return this.TypesAreValid(typeList) && ((outTypeList == null) || (outTypeList.Length == 0));
            }

            /// <summary>
            /// Requires the full input layout and also exactly one output, whose type must be
            /// outType.
            /// </summary>
            public Boolean TypesAreValid(MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList, MarshalType outType)
            {
                return this.TypesAreValid(typeList) && this.TypeIsValid(outParamList, outTypeList, outType);
            }

            /// <summary>
            /// The output list must hold exactly one value, of the type given.
            /// </summary>
            public Boolean TypeIsValid(IntPtr outParamList, MarshalType[] outTypeList, MarshalType outType)
            {
                return (outParamList != IntPtr.Zero) && (outTypeList != null) && (outTypeList.Length == 1) && (outTypeList[0] == outType);
            }

            /// <summary>
            /// For calls with one Int64 and one pointer and no outputs: gives the two array
            /// pointers, false when the layout is wrong or either array is missing.
            /// </summary>
            public Boolean ReadInt64AndPtrPtr(MarshalType[] typeList, MarshalType[] outTypeList, IntPtr paramList, out IntPtr ptr64, out IntPtr ptrPtr)
            {
                ptr64 = IntPtr.Zero;
                ptrPtr = IntPtr.Zero;
                if (!this.TypesAreValid(typeList, outTypeList) || !this.CountsEqual(paramList, 1, 0, 0, 1, 0)) return false;
                ptr64 = this.ReadInt64Ptr(paramList);
                ptrPtr = this.ReadPtrPtr(paramList);
                return (ptr64 != IntPtr.Zero) && (ptrPtr != IntPtr.Zero);
            }

            /// <summary>
            /// The Int32 method id sits directly after the handle pointer.
            /// </summary>
            public Int32 ReadMethod(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadInt32(paramList, this.IntPtrSize);
            }

            /// <summary>
            /// Dereferences p to get the first element of a pointer array. A zero element returns
            /// null and leaves the output untouched. Otherwise the atom is wrapped, and only then
            /// is outParam written as an Int64 at the start of outParamList.
            /// </summary>
            public Atom ReadAtom(IntPtr p, IntPtr outParamList, Int64 outParam)
            {
                p = SafeUtils.Marshal_ReadIntPtr(p);
                if (p == IntPtr.Zero) return null;

                Atom atom = Atom.CreateFromIntPtr(new NAtom(p));
                SafeUtils.Marshal_WriteInt64(outParamList, outParam);
                return atom;
            }

            /// <summary>
            /// Follows the same pattern as ReadAtom, but builds an IndirectObject attached to the
            /// document's ObjectSoup, and writes outParam only when the element is nonzero.
            /// </summary>
            public IndirectObject ReadObject(IntPtr p, Doc doc, IntPtr outParamList, Int64 outParam)
            {
                p = SafeUtils.Marshal_ReadIntPtr(p);
                if (p == IntPtr.Zero) return null;

                IndirectObject obj = IndirectObjectFactory.Create(new NIndirectObject(p), doc.ObjectSoup);
                SafeUtils.Marshal_WriteInt64(outParamList, outParam);
                return obj;
            }

            /// <summary>
            /// Compares each slot's element count with the expected value, in slot order. The first
            /// count sits after the handle, the method id and the first array pointer. Each later
            /// count is one pointer-plus-Int32 stride further on. With 8-byte pointers the counts
            /// are at offsets 20, 32, 44, 56 and 68; with 4-byte pointers they are at 12, 20, 28,
            /// 36 and 44.
            /// </summary>
            public Boolean CountsEqual(IntPtr paramList,
                Int32 int64Count, Int32 doubleCount, Int32 stringCount, Int32 ptrCount, Int32 dateTimeCount)
            {
                Int32 total = this.IntPtrSize + this.Int32Size;
                Int32 p = total + this.IntPtrSize;

                if (SafeUtils.Marshal_ReadInt32(paramList, p) != int64Count) return false;
                if (SafeUtils.Marshal_ReadInt32(paramList, p += total) != doubleCount) return false;
                if (SafeUtils.Marshal_ReadInt32(paramList, p += total) != stringCount) return false;
                if (SafeUtils.Marshal_ReadInt32(paramList, p += total) != ptrCount) return false;
                return SafeUtils.Marshal_ReadInt32(paramList, p += total) == dateTimeCount;
            }

            /// <summary>
            /// The first slot's array pointer sits one stride in, at 12 bytes with 8-byte pointers.
            /// The readers below step by whole strides, to offsets 24, 36, 48 and 60.
            /// </summary>
            public IntPtr ReadInt64Ptr(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadIntPtr(paramList, this.IntPtrSize + this.Int32Size);
            }

            public IntPtr ReadDoublePtr(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadIntPtr(paramList, 2 * (this.IntPtrSize + this.Int32Size));
            }

            public IntPtr ReadStringPtr(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadIntPtr(paramList, 3 * (this.IntPtrSize + this.Int32Size));
            }

            public IntPtr ReadPtrPtr(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadIntPtr(paramList, 4 * (this.IntPtrSize + this.Int32Size));
            }

            public IntPtr ReadDateTimePtr(IntPtr paramList)
            {
                return SafeUtils.Marshal_ReadIntPtr(paramList, 5 * (this.IntPtrSize + this.Int32Size));
            }
        }
        #endregion
    }
}
