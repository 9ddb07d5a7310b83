/*
 * Serves the reporting and query calls of a PdfValidator that arrive as packed parameter lists.
 * One entry resolves the validator from its handle through the manager, and another takes it
 * directly. Both check the handle-and-method prefix and then share InvokeMethod. InvokeMethod
 * switches on the method id and checks the twelve-entry layout and the exact array counts that id
 * expects. It then reads the Int64, pointer, string or double arrays, converts each element to the
 * type the validator method takes, and calls that method. A mismatch returns ABC_E_BAD_PARAMETERS,
 * and a handled call returns ABC_XR_OK.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Internal.ManagedResource.PdfUniversalResource;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal static class PdfValidatorResource
    {
        /// <summary>
        /// Method id of the ReportObjectFix call that also carries a double value. It is used as a
        /// case label alongside the named method constants.
        /// </summary>
        private const Int32 ReportObjectFixNumber = 15;

        public static Int32 Invoke(ManagedResourceManager manager, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
            {
                return Constants.ABC_E_BAD_PARAMETERS;
            }

            // An unknown handle and a resource of another kind both make the as cast yield null,
            // and both end in ABC_E_RESOURCE_NOT_FOUND.
            PdfValidator validator = manager.GetResource(ResourceType.PdfValidator, SafeUtils.Marshal_ReadIntPtr(paramList)) as PdfValidator;
            if (validator == null)
            {
                return Constants.ABC_E_RESOURCE_NOT_FOUND;
            }

            return InvokeMethod(validator, paramList, typeList, outParamList, outTypeList);
        }

        /// <summary>
        /// Entry point for a caller that already holds the validator. It skips the lookup but keeps
        /// the prefix check, because InvokeMethod reads the method id without checking again.
        /// </summary>
        public static Int32 Invoke(PdfValidator validator, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
            {
                return Constants.ABC_E_BAD_PARAMETERS;
            }

            return InvokeMethod(validator, paramList, typeList, outParamList, outTypeList);
        }

        private static Int32 InvokeMethod(PdfValidator validator, IntPtr paramList, MarshalType[] typeList, IntPtr outParamList, MarshalType[] outTypeList)
        {
            IntPtr ptr64;
            IntPtr ptrPtr;
            IntPtr param;
            // Built per call from the process's pointer and Int32 sizes, so every slot offset
            // matches how the list was packed.
            var parameterValidator = new ParameterValidator(Marshal.SizeOf(typeof(IntPtr)), Marshal.SizeOf(typeof(Int32)));
            switch (parameterValidator.ReadMethod(paramList))
            {
                case Constants.ABC_PDFVALIDATOR_GET_FLAGS:
                    {
                        // Takes only the handle and method as inputs and writes a single Int64
                        // output.
                        if (!parameterValidator.TypeIsValid(outParamList, outTypeList, MarshalType.Int64) || (typeList.Length != 2))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        SafeUtils.Marshal_WriteInt64(outParamList, validator.UnmanagedFlags);
                        return Constants.ABC_XR_OK;
                    }
                case Constants.ABC_PDFVALIDATOR_GET_TARGET_CONTAINER:
                    {
                        // Needs exactly three Int32 output slots and no inputs beyond the handle
                        // and method.
                        if (((outParamList == IntPtr.Zero) || (outTypeList == null)) || (((outTypeList.Length != 3) || (outTypeList[0] != MarshalType.Int32)) || ((outTypeList[1] != MarshalType.Int32) || (outTypeList[2] != MarshalType.Int32))) || (typeList.Length != 2))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        if (!validator.GetTargetContainer(out var fileIndex, out var objectIndex, out var container))
                        {
                            // When the validator reports no target container, this fixed failure
                            // code is returned and no output is written.
                            return unchecked((Int32)0x8000FFFF);
                        }

                        // The outputs are packed Int32 values: file index at offset 0, object
                        // index at offset 4, and the container enum, cast to its number, at offset
                        // 8.
                        SafeUtils.Marshal_WriteInt32(outParamList, fileIndex);
                        SafeUtils.Marshal_WriteInt32(outParamList, parameterValidator.Int32Size, objectIndex);
                        SafeUtils.Marshal_WriteInt32(outParamList, 2 * parameterValidator.Int32Size, (Int32)container);
                        return Constants.ABC_XR_OK;
                    }

                #region Report Methods
                case Constants.ABC_PDFVALIDATOR_REPORT_FILE_HEADER:
                    {
                        // Expects exactly four Int64 values and no other arrays or outputs.
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 4, 0, 0, 0, 0)))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        if (ptr64 == IntPtr.Zero)
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        // Int64 elements are 8 bytes apart. Element 0 goes through as UInt64,
                        // elements 1 and 2 are truncated to Int32, and element 3 becomes true when
                        // nonzero. For example, {1500, 1, 7, 0} gives ReportFileHeader(1500, 1, 7,
                        // false).
                        Int32 size = Marshal.SizeOf(typeof(Int64));
                        validator.ReportFileHeader((UInt64)SafeUtils.Marshal_ReadInt64(ptr64), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, size), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, 2 * size), (SafeUtils.Marshal_ReadInt64(ptr64, 3 * size) != 0));
                        return Constants.ABC_XR_OK;

                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_FILE_HEADER_SECOND_LINE:
                    {
                        // Takes one Int64 and one pointer. The pointer element is passed first,
                        // and the Int64 is reinterpreted as UInt64, so -1 arrives as
                        // 18446744073709551615.
                        if (!parameterValidator.ReadInt64AndPtrPtr(typeList, outTypeList, paramList, out var ptrDest64, out var ptrPtrDest))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        validator.ReportFileHeaderSecondLine(SafeUtils.Marshal_ReadIntPtr(ptrPtrDest), (UInt64)SafeUtils.Marshal_ReadInt64(ptrDest64));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_EOF:
                    {
                        // Uses the same layout and argument order as the second-line report.
                        if (!parameterValidator.ReadInt64AndPtrPtr(typeList, outTypeList, paramList, out var ptrDest2, out var ptrPtrDest2))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        validator.ReportEOF(SafeUtils.Marshal_ReadIntPtr(ptrPtrDest2), (UInt64)SafeUtils.Marshal_ReadInt64(ptrDest2));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_START_XREF:
                    {
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 0, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        // The pointer slot holds the address of the pointer array, and only its
                        // first element is reported.
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        if (ptrPtr == IntPtr.Zero)
                            return Constants.ABC_E_BAD_PARAMETERS;

                        validator.ReportStartXRef(SafeUtils.Marshal_ReadIntPtr(ptrPtr));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_FILE_TRAILER_DICT:
                    {
                        // Takes two Int64 values, one pointer and one Int64 output. The output is
                        // written with 1 only when the pointer element is nonzero and an atom has
                        // been built from it.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 2, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);

                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // A zero pointer element reaches the validator as a null dictionary, with
                        // the output left unwritten. Int64 element 1 becomes a flag that is true
                        // for any nonzero value.
                        validator.ReportFileTrailerDict((UInt64)SafeUtils.Marshal_ReadInt64(ptr64), (DictAtom)parameterValidator.ReadAtom(ptrPtr, outParamList, 1L), (SafeUtils.Marshal_ReadInt64(ptr64, num) != 0));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_XREF_STREAM:
                    {
                        // Uses the same layout as the trailer dictionary report, but the pointer
                        // element becomes an indirect object that is cast to StreamObject.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 2, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);

                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        validator.ReportXRefStream((UInt64)SafeUtils.Marshal_ReadInt64(ptr64), (StreamObject)parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (SafeUtils.Marshal_ReadInt64(ptr64, num) != 0));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_XREF_SECTION:
                    {
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 0, 0, 0, 2, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        // Expects exactly two pointers. Both elements of the pointer array are
                        // passed unchanged, the second one read at offset IntPtrSize.
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        if (ptrPtr == IntPtr.Zero)
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        validator.ReportXRefSection(SafeUtils.Marshal_ReadIntPtr(ptrPtr), SafeUtils.Marshal_ReadIntPtr(ptrPtr, parameterValidator.IntPtrSize));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_XREF_SUBSECTION:
                    {
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 3, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;
                        // Expects three Int64 values and one pointer, with no outputs.
                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);

                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // The pointer element goes first. Then Int64 element 0 follows as UInt64,
                        // and elements 1 and 2 follow truncated to Int32.
                        validator.ReportXRefSubsection(SafeUtils.Marshal_ReadIntPtr(ptrPtr), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num * 2));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_OBJECT_BOUNDARY:
                    {
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 3, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;
                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }
                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // Uses the same counts as the subsection report, but the argument order
                        // differs from the array order. Int64 elements 0 and 1 go first as Int32,
                        // then the pointer element, then Int64 element 2 as UInt64.
                        validator.ReportObjectBoundary((Int32)SafeUtils.Marshal_ReadInt64(ptr64), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num), SafeUtils.Marshal_ReadIntPtr(ptrPtr), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64, num * 2));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_STREAM_BOUNDARY:
                    {
                        // Takes three Int64 values, two pointers and one Int64 output. It is the
                        // only report here that has both two pointers and an output.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 3, 0, 0, 2, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // Pointer element 0 is read as a dictionary atom, which sets the output
                        // when nonzero. Pointer element 1 is passed unchanged, and Int64 element 2
                        // goes last as UInt64.
                        validator.ReportStreamBoundary((Int32)SafeUtils.Marshal_ReadInt64(ptr64), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num), (DictAtom)parameterValidator.ReadAtom(ptrPtr, outParamList, 1L), SafeUtils.Marshal_ReadIntPtr(ptrPtr, parameterValidator.IntPtrSize), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64, num * 2));
                        return Constants.ABC_XR_OK;
                    }
                case Constants.ABC_PDFVALIDATOR_REPORT_ATOM_ERROR:
                    {
                        // Expects exactly six Int64 values and nothing else.
                        if ((!parameterValidator.TypesAreValid(typeList, outTypeList) || !parameterValidator.CountsEqual(paramList, 6, 0, 0, 0, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        if (ptr64 == IntPtr.Zero)
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // The six elements map in order to the error kind, two Int32 values, the
                        // container kind, a UInt64 and an unchanged Int64. The enum casts keep
                        // whatever number arrives, whether or not it matches a declared member.
                        validator.ReportAtomError((PdfValidator.AtomError)SafeUtils.Marshal_ReadInt64(ptr64), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num * 2), (PdfValidator.AtomContainer)SafeUtils.Marshal_ReadInt64(ptr64, num * 3), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64, num * 4), SafeUtils.Marshal_ReadInt64(ptr64, num * 5));

                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_FIRST_OBJECT:
                    {
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 2, 0, 0, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        if ((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        // The object is built first and sets the output when the pointer is
                        // nonzero. Int64 elements 0 and 1 follow, both as UInt64.
                        validator.ReportFirstObject(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64), (UInt64)SafeUtils.Marshal_ReadInt64(ptr64, num));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_OBJECT_FIX:
                    {
                        // Takes one Int64 holding the object type, one string, one pointer and one
                        // Int64 output. All three array pointers must be nonzero.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 1, 0, 1, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        IntPtr param0 = parameterValidator.ReadStringPtr(paramList);
                        if (((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero)) || (param0 == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        validator.ReportObjectFix(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (PdfObjectType)SafeUtils.Marshal_ReadInt64(ptr64), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param0)));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_OBJECT_FIX2:
                    {
                        // Matches the single-fix report but carries two strings, read from
                        // string-array offsets 0 and IntPtrSize.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 1, 0, 2, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        param = parameterValidator.ReadStringPtr(paramList);
                        if (((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero)) || (param == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        validator.ReportObjectFix(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (PdfObjectType)SafeUtils.Marshal_ReadInt64(ptr64), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param)), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param, parameterValidator.IntPtrSize)));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_OBJECT_FIX_REF:
                    {
                        // Adds a second Int64, which is truncated to Int32 and passed as the last
                        // argument to the ReportObjectFix overload that takes an Int32.
                        if (!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 2, 0, 1, 1, 0))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        param = parameterValidator.ReadStringPtr(paramList);
                        if (((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero)) || (param == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }
                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        validator.ReportObjectFix(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (PdfObjectType)SafeUtils.Marshal_ReadInt64(ptr64), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param)), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num));

                        return Constants.ABC_XR_OK;
                    }

                case ReportObjectFixNumber:
                    {
                        // Adds one double value to the single-fix layout, and all four array
                        // pointers must be nonzero.
                        if (!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 1, 1, 1, 1, 0))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        param = parameterValidator.ReadStringPtr(paramList);
                        IntPtr ptrDouble = parameterValidator.ReadDoublePtr(paramList);
                        if (((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero)) || (param == IntPtr.Zero) || (ptrDouble == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        // The double element is read as raw Int64 bits and reinterpreted
                        // unchanged, so 0x3FF0000000000000 arrives as 1.0.
                        validator.ReportObjectFix(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (PdfObjectType)SafeUtils.Marshal_ReadInt64(ptr64), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param)), BitConverter.Int64BitsToDouble(SafeUtils.Marshal_ReadInt64(ptrDouble)));
                        return Constants.ABC_XR_OK;
                    }

                case Constants.ABC_PDFVALIDATOR_REPORT_OBJECT_FIX_REF_DIR:
                    {
                        // Takes three Int64 values (the object type followed by two Int32 values
                        // for ReportObjectFixRef), one string, one pointer and one Int64 output.
                        if ((!parameterValidator.TypesAreValid(typeList, outParamList, outTypeList, MarshalType.Int64) || !parameterValidator.CountsEqual(paramList, 3, 0, 1, 1, 0)))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        ptr64 = parameterValidator.ReadInt64Ptr(paramList);
                        ptrPtr = parameterValidator.ReadPtrPtr(paramList);
                        param = parameterValidator.ReadStringPtr(paramList);
                        if (((ptr64 == IntPtr.Zero) || (ptrPtr == IntPtr.Zero)) || (param == IntPtr.Zero))
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }

                        Int32 num = Marshal.SizeOf(typeof(Int64));
                        validator.ReportObjectFixRef(parameterValidator.ReadObject(ptrPtr, validator.Doc, outParamList, 1L), (PdfObjectType)SafeUtils.Marshal_ReadInt64(ptr64), SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(param)), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num), (Int32)SafeUtils.Marshal_ReadInt64(ptr64, num * 2));
                        return Constants.ABC_XR_OK;
                    }
                default:
                    return Constants.ABC_E_BAD_PARAMETERS;
            }
        }
        #endregion
    }
}
