/*
 * Serves method calls on a PdfConformer that arrive as packed unmanaged parameter lists. The
 * manager overload looks the conformer up by the handle stored first in the list, while the direct
 * overload takes it as given. Both overloads check the handle-and-method prefix and then switch on
 * the method id. Each case checks its own argument and output layout, then either forwards a
 * string to the conformer or writes flag words or identification strings to the output buffer. A
 * layout mismatch or an unknown id returns ABC_E_BAD_PARAMETERS, and a handled call returns
 * ABC_XR_OK.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal static class PdfConformerResource
    {
        public static Int32 Invoke(ManagedResourceManager manager,
            IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return Constants.ABC_E_BAD_PARAMETERS;

            // The as cast yields null both for an unknown handle and for a resource of another
            // kind, so both cases report ABC_E_RESOURCE_NOT_FOUND.
            PdfConformer conformer = manager.GetResource(ResourceType.PdfConformer, SafeUtils.Marshal_ReadIntPtr(paramList)) as PdfConformer;
            if (conformer == null) return Constants.ABC_E_RESOURCE_NOT_FOUND;

            return Invoke(conformer, paramList, typeList, outParamList, outTypeList);
        }

        public static Int32 Invoke(PdfConformer conformer,
            IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            // This overload can be called directly, so it makes the same prefix check itself
            // before reading the method id.
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return Constants.ABC_E_BAD_PARAMETERS;

            PdfUniversalResource.ParameterValidator pv = new PdfUniversalResource.ParameterValidator(Marshal.SizeOf(typeof(IntPtr)), Marshal.SizeOf(typeof(Int32)));

            IntPtr p;
            switch (pv.ReadMethod(paramList))
            {
                case Constants.ABC_PDFCONFORMER_GET_FLAGS:
                    {
                        // Takes no arguments beyond the handle and method, and requires exactly
                        // four Int64 output slots. The flags are written back to back at byte
                        // offsets 0, 8, 16 and 24.
                        if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 4 || outTypeList[0] != MarshalType.Int64 || outTypeList[1] != MarshalType.Int64 || outTypeList[2] != MarshalType.Int64 || outTypeList[3] != MarshalType.Int64 || typeList.Length != 2)
                            return Constants.ABC_E_BAD_PARAMETERS;

                        SafeUtils.Marshal_WriteInt64(outParamList, conformer.UnmanagedFlags0);
                        SafeUtils.Marshal_WriteInt64(outParamList, Marshal.SizeOf(typeof(Int64)), conformer.UnmanagedFlags1);
                        SafeUtils.Marshal_WriteInt64(outParamList, Marshal.SizeOf(typeof(Int64)) * 2, conformer.UnmanagedFlags2);
                        SafeUtils.Marshal_WriteInt64(outParamList, Marshal.SizeOf(typeof(Int64)) * 3, conformer.UnmanagedFlags3);
                        break;
                    }

                case Constants.ABC_PDFCONFORMER_REPORT_ERROR:
                    {
                        // Requires the full twelve-entry array layout with exactly one string and
                        // no other values, and the output list must be null or empty.
                        if (!pv.TypesAreValid(typeList, outTypeList) || !pv.CountsEqual(paramList, 0, 0, 1, 0, 0))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        p = pv.ReadStringPtr(paramList);
                        if (p == IntPtr.Zero) return Constants.ABC_E_BAD_PARAMETERS;

                        // The string slot holds the address of an array of string pointers. Only
                        // its first element is dereferenced and converted with
                        // Marshal_PtrToStringUni.
                        conformer.ReportError(SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(p)));
                        break;
                    }

                case Constants.ABC_PDFCONFORMER_REPORT_MESSAGE:
                    {
                        if (!pv.TypesAreValid(typeList, outTypeList) || !pv.CountsEqual(paramList, 0, 0, 1, 0, 0))
                            return Constants.ABC_E_BAD_PARAMETERS;

                        p = pv.ReadStringPtr(paramList);
                        if (p == IntPtr.Zero) return Constants.ABC_E_BAD_PARAMETERS;

                        conformer.ReportMessage(SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(p)));
                        break;
                    }

                case Constants.ABC_PDFCONFORMER_GET_IDENTIFICATION:
                    {
                        // Takes a third Int32 that names the scheme, stored straight after the
                        // method id at IntPtrSize + Int32Size (12 in a 64-bit process). It fills
                        // exactly two string-pointer outputs.
                        if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 2 || outTypeList[0] != MarshalType.MarshalStr || outTypeList[1] != MarshalType.MarshalStr || typeList.Length != 3 || typeList[2] != MarshalType.Int32)
                            return Constants.ABC_E_BAD_PARAMETERS;

                        String amd, result;
                        switch (SafeUtils.Marshal_ReadInt32(paramList, pv.IntPtrSize + pv.Int32Size))
                        {
                            // The type scheme has no second value, so amd is null; every other
                            // scheme fills amd through its out parameter. An unknown scheme
                            // returns before any output is written.
                            case Constants.ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_TYPE: result = conformer.GetIdentificationType(); amd = null; break;
                            case Constants.ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_PART: result = conformer.GetIdentificationPart(out amd); break;
                            case Constants.ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_AMD: result = conformer.GetIdentificationAmd(out amd); break;
                            case Constants.ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_CORR: result = conformer.GetIdentificationCorr(out amd); break;
                            case Constants.ABC_PDFCONFORMER_IDENTIFICATION_SCHEME_CONFORMANCE: result = conformer.GetIdentificationConformance(out amd); break;
                            default: return Constants.ABC_E_BAD_PARAMETERS;
                        }
                        // The result pointer is written at offset 0 and the amd pointer at offset
                        // IntPtrSize, each converted by Marshal_StringToMarshalStr.
                        SafeUtils.Marshal_WriteIntPtr(outParamList, 0, SafeUtils.Marshal_StringToMarshalStr(result));
                        SafeUtils.Marshal_WriteIntPtr(outParamList, pv.IntPtrSize, SafeUtils.Marshal_StringToMarshalStr(amd));
                        break;
                    }

                default:
                    return Constants.ABC_E_BAD_PARAMETERS;
            }
            return Constants.ABC_XR_OK;
        }
    }
}
