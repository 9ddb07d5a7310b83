/*
 * Dispatches stream operations, named by an Int32 method id, onto a ManagedStream. One entry finds
 * the stream from its handle through the manager, and another takes it directly; both end in
 * InvokeMethod. InvokeMethod checks the argument and output layout for each id and reads arguments
 * packed straight after the method id. It then calls the wrapped Stream, or the wrapper's chunked
 * Read and Write, and writes any result to the output buffer. Layout errors and unknown ids return
 * ABC_E_BAD_PARAMETERS, any exception becomes a fixed failure code, and everything else returns
 * ABC_XR_OK.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal static class StreamResource
    {
        public static Int32 Invoke(ManagedResourceManager manager,
            IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return Constants.ABC_E_BAD_PARAMETERS;

            // The as cast gives null for an unknown handle or for a resource of another kind.
            ManagedStream stream = manager.GetResource(ResourceType.Stream, SafeUtils.Marshal_ReadIntPtr(paramList)) as ManagedStream;
            if (stream == null) return Constants.ABC_E_RESOURCE_NOT_FOUND;

            return InvokeMethod(stream, paramList, typeList, outParamList, outTypeList);
        }

        public static Int32 Invoke(ManagedStream stream,
            IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(paramList, typeList))
                return Constants.ABC_E_BAD_PARAMETERS;

            return InvokeMethod(stream, paramList, typeList, outParamList, outTypeList);
        }

        private static Int32 InvokeMethod(ManagedStream stream,
            IntPtr paramList, MarshalType[] typeList,
            IntPtr outParamList, MarshalType[] outTypeList)
        {
            // InvokeMethod repeats the prefix check itself, so the check holds whichever entry
            // point reaches it.
            if (paramList == IntPtr.Zero || typeList == null || typeList.Length < 2 || typeList[0] != MarshalType.IntPtr || typeList[1] != MarshalType.Int32)
                return Constants.ABC_E_BAD_PARAMETERS;

            // Any exception from the stream or from marshalling is turned into the fixed code
            // returned by the catch below. Layout failures return before any stream call is made.
            try
            {
                // Offset of the method id. Argument values start Int32Size further on, at 12 bytes
                // with 8-byte pointers.
                Int32 offset = Marshal.SizeOf(typeof(IntPtr));
                Int32 method = SafeUtils.Marshal_ReadInt32(paramList, offset);
                switch (method)
                {
                    case Constants.ABC_STREAM_CAN_READ_TIMEOUT:
                    case Constants.ABC_STREAM_CAN_WRITE_TIMEOUT:
                    case Constants.ABC_STREAM_GET_LENGTH:
                    case Constants.ABC_STREAM_GET_POSITION:
                        {
                            // These four ids act as getters when only the handle and method are
                            // passed, which is two descriptors. They act as setters when a third
                            // descriptor carries the new value.
                            if (typeList.Length == 2)
                            {
                                // A getter writes its single value to outParamList, as Int64 for
                                // length and position and as Int32 for the two timeouts.
                                if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1)
                                    return Constants.ABC_E_BAD_PARAMETERS;
                                switch (method)
                                {
                                    case Constants.ABC_STREAM_GET_LENGTH:
                                        if (outTypeList[0] != MarshalType.Int64)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        // Length and Position can throw on streams that do not
                                        // support seeking, and such exceptions end in the catch.
                                        SafeUtils.Marshal_WriteInt64(outParamList, stream.Stream.Length);
                                        break;
                                    case Constants.ABC_STREAM_GET_POSITION:
                                        if (outTypeList[0] != MarshalType.Int64)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        SafeUtils.Marshal_WriteInt64(outParamList, stream.Stream.Position);
                                        break;
                                    case Constants.ABC_STREAM_CAN_READ_TIMEOUT:
                                        if (outTypeList[0] != MarshalType.Int32)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        SafeUtils.Marshal_WriteInt32(outParamList, stream.Stream.ReadTimeout);
                                        break;
                                    case Constants.ABC_STREAM_CAN_WRITE_TIMEOUT:
                                        if (outTypeList[0] != MarshalType.Int32)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        SafeUtils.Marshal_WriteInt32(outParamList, stream.Stream.WriteTimeout);
                                        break;
                                }
                            }
                            else
                            {
                                // A setter allows no outputs and takes exactly one argument, read
                                // at offset2.
                                if ((outTypeList != null && outTypeList.Length != 0) || typeList.Length != 3)
                                    return Constants.ABC_E_BAD_PARAMETERS;
                                Int32 offset2 = offset + Marshal.SizeOf(typeof(Int32));
                                switch (method)
                                {
                                    case Constants.ABC_STREAM_GET_LENGTH:
                                        if (typeList[2] != MarshalType.Int64)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        // With this id, the setter form resizes the stream through
                                        // SetLength rather than reading the length.
                                        stream.Stream.SetLength(SafeUtils.Marshal_ReadInt64(paramList, offset2));
                                        break;
                                    case Constants.ABC_STREAM_GET_POSITION:
                                        if (typeList[2] != MarshalType.Int64)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        stream.Stream.Position = SafeUtils.Marshal_ReadInt64(paramList, offset2);
                                        break;
                                    case Constants.ABC_STREAM_CAN_READ_TIMEOUT:
                                        if (typeList[2] != MarshalType.Int32)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        // These ids get and set ReadTimeout and WriteTimeout. A
                                        // stream without timeout support throws, and the catch
                                        // turns that into the failure code.
                                        stream.Stream.ReadTimeout = SafeUtils.Marshal_ReadInt32(paramList, offset2);
                                        break;
                                    case Constants.ABC_STREAM_CAN_WRITE_TIMEOUT:
                                        if (typeList[2] != MarshalType.Int32)
                                            return Constants.ABC_E_BAD_PARAMETERS;
                                        stream.Stream.WriteTimeout = SafeUtils.Marshal_ReadInt32(paramList, offset2);
                                        break;
                                }
                            }
                            break;
                        }
                    case Constants.ABC_STREAM_CAN_SEEK:
                    case Constants.ABC_STREAM_CAN_READ:
                    case Constants.ABC_STREAM_CAN_WRITE:
                    case Constants.ABC_STREAM_CAN_TIMEOUT:
                        {
                            // Capability queries take no arguments and need exactly one Boolean
                            // output.
                            if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.Boolean || typeList.Length != 2)
                                return Constants.ABC_E_BAD_PARAMETERS;
                            Boolean result;
                            switch (method)
                            {
                                case Constants.ABC_STREAM_CAN_SEEK: result = stream.Stream.CanSeek; break;
                                case Constants.ABC_STREAM_CAN_READ: result = stream.Stream.CanRead; break;
                                case Constants.ABC_STREAM_CAN_WRITE: result = stream.Stream.CanWrite; break;
                                case Constants.ABC_STREAM_CAN_TIMEOUT: result = stream.Stream.CanTimeout; break;
                                default: return Constants.ABC_E_BAD_PARAMETERS;
                            }
                            // The Boolean is written as a single byte, 1 for true and 0 for false.
                            SafeUtils.Marshal_WriteByte(outParamList, (Byte)(result ? 1 : 0));
                            break;
                        }

                    case Constants.ABC_STREAM_CLOSE:
                    case Constants.ABC_STREAM_FLUSH:
                        {
                            // Close and flush take no arguments and allow no outputs.
                            if ((outTypeList != null && outTypeList.Length != 0) || (typeList.Length != 2))
                                return Constants.ABC_E_BAD_PARAMETERS;
                            switch (method)
                            {
                                case Constants.ABC_STREAM_CLOSE: stream.Stream.Close(); break;
                                case Constants.ABC_STREAM_FLUSH: stream.Stream.Flush(); break;
                            }
                            break;
                        }

                    case Constants.ABC_STREAM_SEEK:
                        {
                            // Seek takes an Int64 offset at offset2 and an Int32 origin right
                            // after it, at offsets 12 and 20 with 8-byte pointers. It writes the
                            // resulting position as Int64.
                            if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.Int64 || typeList.Length != 4 || typeList[2] != MarshalType.Int64 || typeList[3] != MarshalType.Int32)
                                return Constants.ABC_E_BAD_PARAMETERS;

                            Int32 offset2 = offset + Marshal.SizeOf(typeof(Int32));
                            // The origin Int32 is cast straight to SeekOrigin, where 0, 1 and 2
                            // mean Begin, Current and End.
                            Int64 result = stream.Stream.Seek(SafeUtils.Marshal_ReadInt64(paramList, offset2), (SeekOrigin)SafeUtils.Marshal_ReadInt32(paramList, offset2 + Marshal.SizeOf(typeof(Int64))));
                            SafeUtils.Marshal_WriteInt64(outParamList, result);
                            break;
                        }

                    case Constants.ABC_STREAM_READ:
                        {
                            // Read takes a byte pointer followed by an Int64 count, at offsets 12
                            // and 20 with 8-byte pointers. It returns the number of bytes copied.
                            if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.Int64 || typeList.Length != 4 || typeList[2] != MarshalType.BytePtr || typeList[3] != MarshalType.Int64)
                                return Constants.ABC_E_BAD_PARAMETERS;
                            Int32 offset2 = offset + Marshal.SizeOf(typeof(Int32));
                            // This goes through ManagedStream.Read, which stops after any chunk
                            // shorter than its buffer, so the returned count can be smaller than
                            // requested. A count of 0 or less yields 0.
                            Int64 result = stream.Read(SafeUtils.Marshal_ReadIntPtr(paramList, offset2), SafeUtils.Marshal_ReadInt64(paramList, offset2 + Marshal.SizeOf(typeof(IntPtr))));
                            SafeUtils.Marshal_WriteInt64(outParamList, result);
                            break;
                        }

                    case Constants.ABC_STREAM_READ_BYTE:
                        {
                            if (outParamList == IntPtr.Zero || outTypeList == null || outTypeList.Length != 1 || outTypeList[0] != MarshalType.Int32 || typeList.Length != 2)
                                return Constants.ABC_E_BAD_PARAMETERS;

                            // ReadByte returns -1 at end of stream, and that value is passed on as
                            // the Int32 output.
                            SafeUtils.Marshal_WriteInt32(outParamList, stream.Stream.ReadByte());
                            break;
                        }

                    case Constants.ABC_STREAM_WRITE:
                        {
                            // Uses the same argument layout as read but has no output.
                            // ManagedStream.Write loops until all count bytes are sent.
                            if ((outTypeList != null && outTypeList.Length != 0) || (typeList.Length != 4 || typeList[2] != MarshalType.BytePtr || typeList[3] != MarshalType.Int64))
                                return Constants.ABC_E_BAD_PARAMETERS;
                            Int32 offset2 = offset + Marshal.SizeOf(typeof(Int32));
                            stream.Write(SafeUtils.Marshal_ReadIntPtr(paramList, offset2), SafeUtils.Marshal_ReadInt64(paramList, offset2 + Marshal.SizeOf(typeof(IntPtr))));
                            break;
                        }

                    case Constants.ABC_STREAM_WRITE_BYTE:
                        {
                            if ((outTypeList != null && outTypeList.Length != 0) || (typeList.Length != 3 || typeList[2] != MarshalType.Byte))
                                return Constants.ABC_E_BAD_PARAMETERS;
                            // The single byte sits at the argument offset, directly after the
                            // method id.
                            stream.Stream.WriteByte(SafeUtils.Marshal_ReadByte(paramList, offset + Marshal.SizeOf(typeof(Int32))));
                            break;
                        }

                    default:
                        {
                            return Constants.ABC_E_BAD_PARAMETERS;
                        }
                }
            }
            catch
            {
                return unchecked((Int32)0x80004005);
            }
            // Reached by every case that breaks out of the switch without returning an error.
            return Constants.ABC_XR_OK;
        }
    }
}
