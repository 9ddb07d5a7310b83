/*
 * Runs commands that arrive as a resource type, a command and raw pointers to packed argument and
 * result buffers, and returns HRESULT-style integers. Invoke turns the pointers to type-code lists
 * into MarshalType arrays. InvokeResource then picks a handler by resource type, and each handler
 * picks a branch by command. Each branch checks the type codes, reads its arguments at byte
 * offsets worked out from the sizes of the entries before them, does the work, and writes results
 * back by offset. Objects created for a caller are kept in a per-thread sorted dictionary keyed by
 * resource type and a caller-supplied pointer. A New call must therefore run before Invoke, Get or
 * Delete with the same pointer, and on the same thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal sealed partial class ManagedResourceManager
    {
        /// <summary>
        /// Each thread has its own dictionary, because the field is thread-static. It starts as
        /// null on every thread and is created by the first AddResource or SetResource on that
        /// thread. An entry added on one thread cannot be found by GetResource or any Delete on
        /// another thread. Ordering and equality come from ManagedResourceKey.CompareTo, so two
        /// entries with the same pointer but different types are separate.
        /// </summary>
        [ThreadStatic]
        private static SortedDictionary<ManagedResourceManager.ManagedResourceKey, Object> sManagedResources;
        /// <summary>
        /// Created on first use by InstanceHttpClient and then reused by every InvokeInternet
        /// download in the process. Unlike the dictionary, this field is not per-thread.
        /// </summary>
        private static HttpClient sHttpClient;

        public ManagedResourceManager() { }

        /// <summary>
        /// All resource state lives in static fields, so this instance and any other one read and
        /// write the same per-thread dictionary and the same HttpClient.
        /// </summary>
        public static readonly ManagedResourceManager Instance = new ManagedResourceManager();

        /// <summary>
        /// The client is built lazily the first time it is read and stays for the rest of the
        /// process.
        /// </summary>
        private static HttpClient InstanceHttpClient
        {
            get
            {
                if (sHttpClient == null)
                {
                    // With PooledConnectionLifetime set, the handler closes pooled connections
                    // after ten minutes and opens new ones, instead of keeping one connection
                    // forever.
                    HttpClient httpClient = new HttpClient(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(10d) });
                    // The client itself has no time limit. The only limit on a request is the
                    // cancellation token that InvokeInternet builds from the caller's timeout.
                    httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    // The barrier makes the fully configured client visible before its reference
                    // is stored, so another thread that sees a non-null field does not see a
                    // half-set-up object.
                    System.Threading.Thread.MemoryBarrier();
                    sHttpClient = httpClient;
                }
                return sHttpClient;
            }
        }

        /// <summary>
        /// Returns the object stored under the type and pointer pair on the calling thread. It
        /// returns null when this thread has no dictionary yet or the key is absent, so a stored
        /// null value looks the same as a missing entry.
        /// </summary>
        public Object GetResource(ResourceType type, IntPtr ptr)
        {
            Object res;
            ManagedResourceManager.ManagedResourceKey key = new ManagedResourceManager.ManagedResourceKey(type, ptr);
            if (sManagedResources == null)
            {
                res = null;
            }
            else
            {
                // When the key is missing, TryGetValue sets res to null, so no separate else
                // branch is needed.
                sManagedResources.TryGetValue(key, out res);
            }
            return res;
        }

        /// <summary>
        /// Stores a new entry and creates this thread's dictionary on first use.
        /// SortedDictionary.Add throws ArgumentException if the same type and pointer pair is
        /// already present. The New branches rely on that throw and turn it into a failure result.
        /// </summary>
        public void AddResource(ResourceType type, IntPtr ptr, Object resource)
        {
            ManagedResourceManager.ManagedResourceKey key = new ManagedResourceManager.ManagedResourceKey(type, ptr);
            if (sManagedResources == null)
            {
                sManagedResources = new SortedDictionary<ManagedResourceManager.ManagedResourceKey, Object>();
            }
            sManagedResources.Add(key, resource);
        }

        /// <summary>
        /// Inserts or replaces the entry for the pair and returns the previous value, or null if
        /// there was none. Unlike AddResource, a duplicate key never throws here.
        /// </summary>
        public Object SetResource(ResourceType type, IntPtr ptr, Object resource)
        {
            Object res;
            ManagedResourceManager.ManagedResourceKey key = new ManagedResourceManager.ManagedResourceKey(type, ptr);
            if (sManagedResources == null)
            {
                res = null;
                sManagedResources = new SortedDictionary<ManagedResourceManager.ManagedResourceKey, Object>();
            }
            else
            {
                sManagedResources.TryGetValue(key, out res);
            }
            // The indexer overwrites an existing entry. The old object is only handed back to the
            // caller and is not disposed here.
            sManagedResources[key] = resource;
            return res;
        }

        /// <summary>
        /// Delete command that drops an entry without returning it. It expects exactly one
        /// argument, the key pointer at offset 0, and no output types at all. A null outTypes array
        /// or an empty one both count as none.
        /// </summary>
        private Int32 InvokeDelete(ResourceType type, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            if (paramList == IntPtr.Zero || types == null || types.Length != 1 || types[0] != MarshalType.IntPtr || (outTypes != null && outTypes.Length != 0))
            {
                return HResult.E_InvalidArg;
            }
            ManagedResourceKey key = new ManagedResourceKey(type, SafeUtils.Marshal_ReadIntPtr(paramList));
            // Remove returns false for an unknown key, and this thread may have no dictionary at
            // all. Either case gives E_Fail rather than success.
            if (sManagedResources == null || !sManagedResources.Remove(key))
            {
                return HResult.E_Fail;
            }
            return HResult.S_OK;
        }

        /// <summary>
        /// Same argument checks as the plain delete. It hands back the removed object so that the
        /// caller can clean it up. res is null on every failure path.
        /// </summary>
        private Int32 InvokeDelete(ResourceType type, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes, out Object res)
        {
            if (paramList == IntPtr.Zero || types == null || types.Length != 1 || types[0] != MarshalType.IntPtr || (outTypes != null && outTypes.Length != 0))
            {
                res = null;
                return HResult.E_InvalidArg;
            }
            ManagedResourceKey key = new ManagedResourceKey(type, SafeUtils.Marshal_ReadIntPtr(paramList));
            // TryGetValue comes before Remove so that the object can be returned. Remove alone
            // would only report whether a key was there.
            if (sManagedResources == null || !sManagedResources.TryGetValue(key, out res))
            {
                res = null;
                return HResult.E_Fail;
            }
            sManagedResources.Remove(key);
            return HResult.S_OK;
        }

        /// <summary>
        /// Wrapper over the object-returning delete. A removed entry that does not implement
        /// IDisposable, such as a stored Exception, comes back as null while hr stays S_OK.
        /// </summary>
        private Int32 InvokeDelete(ResourceType type, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes, out IDisposable res)
        {
            Object obj;
            Int32 hr = InvokeDelete(type, paramList, types, outParamList, outTypes, out obj);
            res = obj as IDisposable;
            return hr;
        }

        /// <summary>
        /// Managed entry point for deleting by pointer. It builds the same one-pointer parameter
        /// buffer that callers pass through Invoke and sends it down the normal dispatch path. So a
        /// Handle entry is disposed, and a type whose handler has no Delete branch, such as Uri or
        /// Internet, returns E_InvalidArg.
        /// </summary>
        public Int32 InvokeDelete(ResourceType type, IntPtr ptr)
        {
            GCHandle ptrGCHandle = new GCHandle();
            try
            {
                // The one-element array is pinned so its address stays fixed while InvokeResource
                // reads the pointer out of it. The handle starts as a default GCHandle, so the
                // finally block can tell whether allocation happened.
                ptrGCHandle = SafeUtils.GCHandle_Alloc(new IntPtr[] { ptr }, GCHandleType.Pinned);
                IntPtr paramList = SafeUtils.GCHandle_AddrOfPinnedObject(ref ptrGCHandle);
                return InvokeResource(type, ResourceCommand.Delete, paramList, new MarshalType[] { MarshalType.IntPtr }, IntPtr.Zero, null);
            }
            finally
            {
                // The handle is freed only if it was allocated, and it is freed even when dispatch
                // throws, so the pinned array is never left fixed in memory.
                if (ptrGCHandle.IsAllocated)
                {
                    SafeUtils.GCHandle_Free(ref ptrGCHandle);
                }
            }
        }

        /// <summary>
        /// Reads count consecutive 32-bit type codes from list. A null list gives null, which every
        /// handler's checks treat as no types. A count of zero gives an empty array. A negative
        /// count makes the array allocation throw.
        /// </summary>
        public static MarshalType[] ToMarshalType(IntPtr list, Int32 count)
        {
            if (list == IntPtr.Zero)
            {
                return null;
            }
            Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
            MarshalType[] types = new MarshalType[count];
            for (Int32 i = 0; i < count; i++)
            {
                // Codes are 4 bytes apart. For example, with count 3 the codes are read at offsets
                // 0, 4 and 8.
                types[i] = (MarshalType)SafeUtils.Marshal_ReadInt32(list, typeSize * i);
            }
            return types;
        }

        /// <summary>
        /// Matches the InvokeDelegate signature. It converts both raw type lists to MarshalType
        /// arrays and passes the rest through unchanged to InvokeResource.
        /// </summary>
        public Int32 Invoke(ResourceType type, ResourceCommand command, IntPtr paramList, IntPtr typeList, Int32 typeCount, IntPtr outParamList, IntPtr outTypeList, Int32 outTypeCount)
        {
            return InvokeResource(type, command, paramList, ToMarshalType(typeList, typeCount), outParamList, ToMarshalType(outTypeList, outTypeCount));
        }

        /// <summary>
        /// Picks the handler for the resource type. Each handler then checks the command and the
        /// argument types.
        /// </summary>
        private Int32 InvokeResource(ResourceType type, ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (type)
            {
                case ResourceType.Random:
                    return InvokeRandom(command, paramList, types, outParamList, outTypes);
                case ResourceType.FormatProvider:
                    return InvokeFormatProvider(command, paramList, types, outParamList, outTypes);
                case ResourceType.AppConfig:
                    return InvokeAppConfig(command, paramList, types, outParamList, outTypes);
                case ResourceType.Permission:
                    return InvokePermission(command, paramList, types, outParamList, outTypes);
                case ResourceType.PdfValidator:
                    return InvokePdfValidator(command, paramList, types, outParamList, outTypes);
                case ResourceType.PdfConformer:
                    return InvokePdfConformer(command, paramList, types, outParamList, outTypes);
                case ResourceType.Stream:
                    return InvokeStream(command, paramList, types, outParamList, outTypes);
                case ResourceType.Handle:
                    return InvokeHandle(command, paramList, types, outParamList, outTypes);
                case ResourceType.Uri:
                    return InvokeUri(command, paramList, types, outParamList, outTypes);
                case ResourceType.Internet:
                    return InvokeInternet(command, paramList, types, outParamList, outTypes);
            }
            // A resource type not listed above gets this fixed code, not E_InvalidArg, so the
            // caller can tell an unknown type apart from bad arguments.
            return unchecked((Int32)0x80004002);
        }

        /// <summary>
        /// Handles the Random resource. New stores a System.Random under the caller's pointer.
        /// Invoke fills a caller buffer with random values. Delete removes the generator. Any other
        /// command gives E_InvalidArg.
        /// </summary>
        private Int32 InvokeRandom(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    return InvokeDelete(ResourceType.Random, paramList, types, outParamList, outTypes);
                case ResourceCommand.New:
                    // New needs the key pointer as its first argument and no output types.
                    // Anything after the key is checked in the switch on types.Length below.
                    if (paramList == IntPtr.Zero || types == null || types.Length == 0 || (outTypes != null && outTypes.Length != 0) || types[0] != MarshalType.IntPtr)
                    {
                        return HResult.E_InvalidArg;
                    }
                    try
                    {
                        Random rnd;
                        switch (types.Length)
                        {
                            // A key alone creates a generator with no seed given.
                            case 1:
                                rnd = new Random();
                                break;
                            case 2:
                                if (types[1] != MarshalType.Int32)
                                {
                                    return HResult.E_InvalidArg;
                                }
                                // A second Int32 argument is the seed. It sits right after the
                                // key, at offset ptrSize, which is 8 in a 64-bit process.
                                rnd = new Random(SafeUtils.Marshal_ReadInt32(paramList, System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr))));
                                break;
                            default:
                                return HResult.E_InvalidArg;
                        }
                        // If a generator already exists for this pointer on this thread, Add
                        // throws and the catch turns that into E_Fail. The existing generator
                        // stays in place.
                        AddResource(ResourceType.Random, SafeUtils.Marshal_ReadIntPtr(paramList), rnd);
                    }
                    catch
                    {
                        return HResult.E_Fail;
                    }
                    return HResult.S_OK;
                case ResourceCommand.Invoke:
                    {
                        // Invoke takes at least four arguments: the key pointer, an Int32
                        // selector, a pointer-flagged buffer type and an Int32 element count. The
                        // offsets are plain sums with no padding. In a 64-bit process they are key
                        // 0, selector 8, buffer 12, count 20, then optional Int32 values at 24 and
                        // 28.
                        if (outTypes != null && outTypes.Length != 0 || (paramList == IntPtr.Zero || types == null || types.Length < 4 || types[0] != MarshalType.IntPtr || types[1] != MarshalType.Int32 || (types[2] & MarshalType.IntPtr) == 0 || types[3] != MarshalType.Int32))
                        {
                            return HResult.E_InvalidArg;
                        }
                        // The generator must already exist from a New on this thread, or the call
                        // fails with E_Fail.
                        Object rndObj = GetResource(ResourceType.Random, SafeUtils.Marshal_ReadIntPtr(paramList));
                        if (rndObj == null)
                        {
                            return HResult.E_Fail;
                        }
                        try
                        {
                            Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
                            Int32 ptrSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)), length;
                            IntPtr data = SafeUtils.Marshal_ReadIntPtr(paramList, ptrSize + typeSize);
                            if (data == IntPtr.Zero)
                            {
                                return HResult.E_InvalidArg;
                            }
                            // length counts elements, not bytes. The buffer must hold length times
                            // the element size. For example, a count of 3 with Int32 elements
                            // writes 12 bytes.
                            if ((length = SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize)) <= 0)
                            {
                                return HResult.E_InvalidArg;
                            }
                            Random rnd = (Random)rndObj;
                            // The selector picks the fill mode. 0 writes integers in the element
                            // type named by types[2]. 1 writes uniform bytes. 2 writes doubles
                            // from NextDouble.
                            switch (SafeUtils.Marshal_ReadInt32(paramList, ptrSize))
                            {
                                case 0:
                                    {
                                        Int32 min, max, udt, ulen;
                                        min = max = 0;
                                        // The fifth argument, read as min at offset 24 in a 64-bit
                                        // process, must be an Int32. A sixth argument is read as
                                        // max at offset 28. More than six arguments are rejected.
                                        if (types.Length > 4)
                                        {
                                            if (types[4] != MarshalType.Int32)
                                            {
                                                return HResult.E_InvalidArg;
                                            }
                                            min = SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 2);
                                            if (types.Length > 5)
                                            {
                                                if (types.Length > 6)
                                                {
                                                    return HResult.E_InvalidArg;
                                                }
                                                max = SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 3);
                                            }
                                        }
                                        // Masking out the pointer/array flag leaves the element
                                        // type, which sets both the cast applied to each value and
                                        // the stride between writes.
                                        switch (types[2] & ~MarshalType.PtrOrArray)
                                        {
                                            case MarshalType.WChar:
                                                // The argument count picks the Next overload. Four
                                                // arguments call Next(). Five call Next(min), so the
                                                // value read as min is the exclusive upper bound:
                                                // min 10 gives 0 to 9. Six call Next(min, max): 5
                                                // and 10 give 5 to 9. A negative bound, or min
                                                // greater than max, makes Next throw, and the outer
                                                // catch returns E_Fail.
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // Each value is cast to Char, which keeps its low 16
                                                                // bits, and is written 2 bytes apart. For example,
                                                                // element 3 is written at byte offset 6.
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Char) * ulen, (Char)rnd.Next());
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Char) * ulen, (Char)rnd.Next(min));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Char) * ulen, (Char)rnd.Next(min, max));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            case MarshalType.SByte:
                                            case MarshalType.Byte:
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // Byte and SByte share this path. The cast keeps
                                                                // only the low 8 bits, and elements are 1 byte
                                                                // apart.
                                                                SafeUtils.Marshal_WriteByte(data, ulen, (Byte)rnd.Next());
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteByte(data, ulen, (Byte)rnd.Next(min));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteByte(data, ulen, (Byte)rnd.Next(min, max));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            case MarshalType.Int16:
                                            case MarshalType.UInt16:
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // The cast to Int16 keeps the low 16 bits, so Next()
                                                                // results can come out negative. For example, 40000
                                                                // is stored as -25536.
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Int16) * ulen, (Int16)rnd.Next());
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Int16) * ulen, (Int16)rnd.Next(min));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt16(data, (Int32)sizeof(Int16) * ulen, (Int16)rnd.Next(min, max));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            case MarshalType.Int32:
                                            case MarshalType.UInt32:
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // Int32 and UInt32 both get the Int32 value
                                                                // unchanged, 4 bytes apart. Next() never returns a
                                                                // negative number, so the sign bit stays clear.
                                                                SafeUtils.Marshal_WriteInt32(data, (Int32)sizeof(Int32) * ulen, rnd.Next());
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt32(data, (Int32)sizeof(Int32) * ulen, rnd.Next(min));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt32(data, (Int32)sizeof(Int32) * ulen, rnd.Next(min, max));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            case MarshalType.Int64:
                                            case MarshalType.UInt64:
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // The non-negative Int32 is widened to 64 bits, so
                                                                // the upper four bytes of each 8-byte element are
                                                                // always zero in the Next() case.
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, (Int64)rnd.Next());
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, (Int64)rnd.Next(min));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, (Int64)rnd.Next(min, max));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            case MarshalType.Double:
                                                switch (udt = types.Length)
                                                {
                                                    case 4:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                // The integer is turned into a double, and the 8
                                                                // bytes of that double are stored as an Int64 bit
                                                                // pattern in machine byte order. For example, a draw
                                                                // of 7 stores the bits of 7.0.
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, BitConverter.ToInt64(BitConverter.GetBytes((double)rnd.Next()), 0));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 5:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, BitConverter.ToInt64(BitConverter.GetBytes((double)rnd.Next(min)), 0));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    case 6:
                                                        {
                                                            for (ulen = 0; ulen < length; ulen++)
                                                            {
                                                                SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, BitConverter.ToInt64(BitConverter.GetBytes((double)rnd.Next(min, max)), 0));
                                                            }
                                                            return HResult.S_OK;
                                                        }
                                                    default:
                                                        {
                                                            return HResult.E_InvalidArg;
                                                        }
                                                }
                                            default:
                                                {
                                                    return HResult.E_InvalidArg;
                                                }
                                        }
                                    }
                                // Byte mode needs exactly four arguments, and the buffer type must
                                // be one of two fixed combined codes. Next(256) gives each byte an
                                // equal chance of any value from 0 to 255.
                                case 1:
                                    {
                                        if (types.Length != 4 || types[2] != (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar) && types[2] != MarshalType.BytePtr)
                                        {
                                            return HResult.E_InvalidArg;
                                        }
                                        for (Int32 ulen = 0; ulen < length; ulen++)
                                        {
                                            SafeUtils.Marshal_WriteByte(data, ulen, (Byte)rnd.Next(Byte.MaxValue + 1));
                                        }
                                    }
                                    break;
                                case 2:
                                    {
                                        // Double mode needs exactly four arguments and one fixed
                                        // combined buffer code. Each NextDouble value in [0, 1) is
                                        // stored as its 8-byte bit pattern, element i at offset 8
                                        // times i.
                                        if (types.Length != 4 || types[2] != (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32))
                                        {
                                            return HResult.E_InvalidArg;
                                        }
                                        for (Int32 ulen = 0; ulen < length; ulen++)
                                        {
                                            SafeUtils.Marshal_WriteInt64(data, (Int32)sizeof(Int64) * ulen, BitConverter.ToInt64(BitConverter.GetBytes(rnd.NextDouble()), 0));
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        return HResult.E_InvalidArg;
                                    }
                            }
                        }
                        catch
                        {
                            // A failure while reading arguments or writing the buffer is reported
                            // as E_Fail and is not thrown back to the caller.
                            return HResult.E_Fail;
                        }
                    }
                    // Reached only after selector 1 or 2 has filled the buffer. Selector 0 returns
                    // from inside its own switch.
                    return HResult.S_OK;
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only deletion is done here. Invoke is handed to FormatProviderResource along with this
        /// manager, which presumably stores and looks up its own entries through the methods above.
        /// </summary>
        private Int32 InvokeFormatProvider(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    return InvokeDelete(ResourceType.FormatProvider, paramList, types, outParamList, outTypes);
                case ResourceCommand.Invoke:
                    return FormatProviderResource.Invoke(this, paramList, types, outParamList, outTypes);
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Reads or writes a configuration setting through ConfigSettings.Instance. The layout is a
        /// command Int32 at offset 0, then a key string pointer at offset 4, with no padding. The
        /// first output is always an Int32 success flag at offset 0.
        /// </summary>
        private Int32 InvokeAppConfig(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            if (command == ResourceCommand.Invoke)
            {
                if (paramList == IntPtr.Zero || types == null || types.Length < 2 || types[0] != MarshalType.Int32 || types[1] != MarshalType.LPWStr || outParamList == IntPtr.Zero || outTypes == null || outTypes.Length == 0 || outTypes[0] != MarshalType.Int32)
                {
                    return HResult.E_InvalidArg;
                }
                try
                {
                    Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32)), command1;
                    string key;
                    // 0 means read and 1 means write. Any other value gives E_InvalidArg, and
                    // parsing or marshalling failures give E_Fail through the catch.
                    command1 = SafeUtils.Marshal_ReadInt32(paramList);
                    switch (command1)
                    {
                        case 0: // Read
                            {
                                // A read takes exactly two inputs and two outputs. The second
                                // output type chooses whether the value is read as an Int32 or as
                                // a string.
                                if (types.Length != 2 || outTypes.Length != 2 || (key = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize))) == null)
                                {
                                    return HResult.E_InvalidArg;
                                }
                                switch (outTypes[1])
                                {
                                    case MarshalType.Int32:
                                        {
                                            Int32 value;
                                            Boolean res = ConfigSettings.Instance.Read(key, out value);
                                            // The flag goes at offset 0 and the value at offset 4.
                                            // The value is written even when Read returns false,
                                            // so the caller must check the flag before using it.
                                            SafeUtils.Marshal_WriteInt32(outParamList, res ? 1 : 0);
                                            SafeUtils.Marshal_WriteInt32(outParamList, typeSize, value);
                                        }
                                        break;
                                    case MarshalType.MarshalStr:
                                        {
                                            String value;
                                            Boolean res = ConfigSettings.Instance.Read(key, out value);
                                            SafeUtils.Marshal_WriteInt32(outParamList, res ? 1 : 0);
                                            // The string is converted with
                                            // Marshal_StringToMarshalStr, and the resulting
                                            // pointer is written at offset 4 of the output buffer.
                                            SafeUtils.Marshal_WriteIntPtr(outParamList, typeSize, SafeUtils.Marshal_StringToMarshalStr(value));
                                        }
                                        break;
                                    default:
                                        {
                                            return HResult.E_InvalidArg;
                                        }
                                }
                            }
                            return HResult.S_OK;
                        case 1: // Write
                            {
                                // For a write, the value comes after the selector and the key
                                // pointer, at offset 4 plus the pointer size. That is 12 in a
                                // 64-bit process and 8 in a 32-bit one.
                                Int32 length = typeSize;
                                if (types.Length != 3 || outTypes.Length != 1 || (key = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize))) == null)
                                {
                                    return HResult.E_InvalidArg;
                                }
                                length += System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
                                Boolean res;
                                switch (types[2])
                                {
                                    case MarshalType.Int32:
                                        {
                                            Int32 value = SafeUtils.Marshal_ReadInt32(paramList, length);
                                            res = ConfigSettings.Instance.Write(key, value);
                                            // Only the success flag is written. The method still
                                            // returns S_OK when the setting was not stored, so the
                                            // flag is what reports that.
                                            SafeUtils.Marshal_WriteInt32(outParamList, res ? 1 : 0);
                                        }
                                        break;
                                    case MarshalType.LPWStr:
                                        {
                                            String value = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, length));
                                            res = ConfigSettings.Instance.Write(key, value);
                                            SafeUtils.Marshal_WriteInt32(outParamList, res ? 1 : 0);
                                        }
                                        break;
                                    default:
                                        return HResult.E_InvalidArg;
                                }
                            }
                            return HResult.S_OK;
                        default:
                            return HResult.E_InvalidArg;
                    }
                }
                catch
                {
                    return HResult.E_Fail;
                }
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Matches MemoryPressureDelegate. Method 0 adds and method 1 removes the given number of
        /// bytes of GC memory pressure, and any other method gives E_InvalidArg.
        /// </summary>
        public Int32 ManageMemoryPressure(Int32 method, Int64 size)
        {
            switch (method)
            {
                case 0: // Add
                    // The size must be positive. In a 32-bit process it also may not exceed
                    // Int32.MaxValue, so a 3 GB size is rejected there. The same rule applies to
                    // removal. This call is not wrapped in a try, so any other exception reaches
                    // the caller.
                    if (size <= 0 || (IntPtr.Size == 4 && size > Int32.MaxValue))
                    {
                        return HResult.E_InvalidArg;
                    }
                    SafeUtils.GC_AddMemoryPressure(size);
                    break;
                case 1: // Remove
                    if (size <= 0 || (IntPtr.Size == 4 && size > Int32.MaxValue))
                    {
                        return HResult.E_InvalidArg;
                    }
                    SafeUtils.GC_RemoveMemoryPressure(size);
                    break;
                default:
                    return HResult.E_InvalidArg;
            }
            return HResult.S_OK;
        }

        /// <summary>
        /// Only Invoke with selector 0 is handled. It asks XPath.IsSpecial about a URI and reports
        /// the answer. If that call rewrote the URI, the new text is passed back through a
        /// caller-supplied string callback.
        /// </summary>
        private Int32 InvokePermission(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32)), offset = typeSize;
            if (command == ResourceCommand.Invoke)
            {
                if (paramList == IntPtr.Zero || types == null || types.Length == 0 || types[0] != MarshalType.Int32)
                {
                    return HResult.E_InvalidArg;
                }
                switch (SafeUtils.Marshal_ReadInt32(paramList))
                {
                    case 0: // CheckIfSpecialProtocol
                        {
                            // Expected inputs are the selector, the URI pointer, an Int32, a
                            // GStrFunc callback and a user-data pointer. The first output type
                            // must be Boolean.
                            if (outParamList == IntPtr.Zero || outTypes == null || outTypes[0] != MarshalType.Boolean || types.Length != 5 || types[1] != MarshalType.LPWStr || types[2] != MarshalType.Int32 || types[3] != MarshalType.GStrFunc || types[4] != MarshalType.IntPtr)
                            {
                                return HResult.E_InvalidArg;
                            }
                            // The original string is kept so that a rewrite made through the ref
                            // parameter can be detected by comparing it with the result.
                            String origUri, uri; uri = origUri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, offset));
                            Int32 ptrSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)); Boolean isSpecial;
                            offset += ptrSize;
                            try
                            {
                                // A SecurityException becomes E_Fail. Other exceptions from
                                // IsSpecial are not caught here.
                                isSpecial = XPath.IsSpecial(ref uri);
                            }
                            catch (System.Security.SecurityException)
                            {
                                return HResult.E_Fail;
                            }
                            // The Boolean result is written as a single byte, 1 or 0.
                            SafeUtils.Marshal_WriteByte(outParamList, (Byte)(isSpecial ? 1 : 0));
                            if (uri != origUri)
                            {
                                // offset moves past the unread Int32 to reach the callback, and
                                // then past the callback pointer to reach the user data. In a
                                // 64-bit process that is 4 + 8 + 4 = 16 for the callback and 24
                                // for the user data.
                                GStrFunc del = new GStrFunc(SafeUtils.Marshal_ReadIntPtr(paramList, offset += typeSize));
                                NDoc.GenericStrCallback(del, SafeUtils.Marshal_ReadIntPtr(paramList, offset += ptrSize), uri);
                            }
                        }
                        return HResult.S_OK;
                }
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only deletion is done here. Invoke is passed to PdfValidatorResource together with this
        /// manager.
        /// </summary>
        private Int32 InvokePdfValidator(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    return InvokeDelete(ResourceType.PdfValidator, paramList, types, outParamList, outTypes);
                case ResourceCommand.Invoke:
                    return PdfValidatorResource.Invoke(this, paramList, types, outParamList, outTypes);
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only deletion is done here. Invoke is passed to PdfConformerResource together with this
        /// manager.
        /// </summary>
        private Int32 InvokePdfConformer(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    return InvokeDelete(ResourceType.PdfConformer, paramList, types, outParamList, outTypes);
                case ResourceCommand.Invoke:
                    return PdfConformerResource.Invoke(this, paramList, types, outParamList, outTypes);
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only deletion is done here. Invoke is passed to StreamResource together with this
        /// manager.
        /// </summary>
        private Int32 InvokeStream(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    return InvokeDelete(ResourceType.Stream, paramList, types, outParamList, outTypes);
                case ResourceCommand.Invoke:
                    return StreamResource.Invoke(this, paramList, types, outParamList, outTypes);
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Handle entries hold either an open FileStream or the Exception from a failed open. New
        /// opens a file and records the outcome under the caller's pointer. Get returns the stored
        /// error message. Delete removes the entry and disposes it.
        /// </summary>
        private Int32 InvokeHandle(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            switch (command)
            {
                case ResourceCommand.Delete:
                    // Disposal happens after the entry has been removed. A stored Exception is not
                    // IDisposable, so deleting a failed open only removes the entry.
                    IDisposable res; Int32 res2 = InvokeDelete(ResourceType.Handle, paramList, types, outParamList, outTypes, out res);
                    if (res != null)
                    {
                        res.Dispose();
                    }
                    return res2;
                case ResourceCommand.New:
                    // New writes two outputs: the handle pointer at offset 0 and an Int32 at
                    // offset ptrSize. Its inputs start with the key pointer and an Int32 format
                    // code at offset ptrSize.
                    if (outParamList == IntPtr.Zero || outTypes == null || outTypes.Length != 2 || outTypes[0] != MarshalType.IntPtr || outTypes[1] != MarshalType.Int32 || paramList == IntPtr.Zero || types == null || types.Length <= 1 || types[0] != MarshalType.IntPtr || types[1] != MarshalType.Int32)
                    {
                        return HResult.E_InvalidArg;
                    }
                    IDisposable unhideAppDomain = null;
                    Object res3 = null;
                    Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32)), ptrSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
                    IntPtr handle;
                    try
                    {
                        // Only the File format is supported. Any other code returns E_InvalidArg
                        // from inside the try, and since nothing was opened, the finally block has
                        // nothing to dispose.
                        if (SafeUtils.Marshal_ReadInt32(paramList, ptrSize) == (Int32)ResourceFormat.File)
                        {
                            if (types.Length != 8 || types[2] != MarshalType.LPWStr || types[3] != MarshalType.Int32 || types[4] != MarshalType.Int32 || types[5] != MarshalType.Int32 || types[6] != MarshalType.Int32 || types[7] != MarshalType.Int32)
                            {
                                return HResult.E_InvalidArg;
                            }
                            String path;
                            if (String.IsNullOrEmpty(path = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, ptrSize + typeSize))))
                            {
                                return HResult.E_InvalidArg;
                            }
                            // The offsets after the path pointer are 2 × ptrSize + 4 × k, so mode,
                            // access, share, buffer size and options are at 20, 24, 28, 32 and 36
                            // in a 64-bit process. The integers are cast straight to the FileMode,
                            // FileAccess, FileShare and FileOptions enums.
                            FileMode mode = (FileMode)SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize);
                            FileAccess access = (FileAccess)SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 2);
                            FileShare share = (FileShare)SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 3);
                            Int32 bufferSize = SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 4);
                            FileOptions options = (FileOptions)SafeUtils.Marshal_ReadInt32(paramList, ptrSize * 2 + typeSize * 5);
                            // Invalid enum values, a bad buffer size or an I/O failure make the
                            // constructor throw. res3 is still null at that point, so the catch
                            // has no stream to dispose.
                            FileStream newHandle = new FileStream(path, mode, access, share, bufferSize, options);
                            res3 = newHandle;
                            handle = FileUtils.GetFileHandle(newHandle);
                        }
                        else
                        {
                            return HResult.E_InvalidArg;
                        }
                        // The open stream is owned by the dictionary from here on, and only a
                        // Handle delete disposes it. A key already in use makes Add throw, and the
                        // catch then handles the stream just opened.
                        AddResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(paramList), res3);
                        // A zero handle is reported as MinusOnePtr, so callers only need to check
                        // for MinusOnePtr to detect failure.
                        SafeUtils.Marshal_WriteIntPtr(outParamList, handle == IntPtr.Zero ? Utilities.MinusOnePtr : handle);
                    }
                    catch (Exception e)
                    {
                        // The stream, if one was opened, is marked for disposal in the finally
                        // block. On the success path this variable stays null, so the stream stays
                        // open.
                        unhideAppDomain = res3 as IDisposable;
                        // The exception replaces whatever the key held before, so a later Get can
                        // return its message. If the failure came from a duplicate key, the
                        // earlier entry is overwritten.
                        SetResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(paramList), e);
                        SafeUtils.Marshal_WriteIntPtr(outParamList, Utilities.MinusOnePtr);
                        // The result code is derived from the exception. If that code is not a
                        // failure, E_Fail is used, so a failed open never returns a success code.
                        Int32 hr2 = PDFException.GetHRForException(e);
                        if (!HResult.Failed(hr2))
                        {
                            hr2 = HResult.E_Fail;
                        }
                        // The message length is written to the second output so the caller knows
                        // the size of the text it can fetch with Get.
                        SafeUtils.Marshal_WriteInt32(outParamList, ptrSize, e.Message.Length);
                        return hr2;
                    }
                    finally
                    {
                        if (unhideAppDomain != null)
                        {
                            unhideAppDomain.Dispose();
                        }
                    }
                    return HResult.S_OK;
                case ResourceCommand.Get:
                    {
                        // Get takes the key pointer, a GStrFunc callback at offset ptrSize and a
                        // user-data pointer at 2 × ptrSize, with no output types.
                        if (outTypes != null && outTypes.Length != 0 || (paramList == IntPtr.Zero || types == null || types.Length != 3 || types[0] != MarshalType.IntPtr || types[1] != MarshalType.GStrFunc || types[2] != MarshalType.IntPtr))
                        {
                            return HResult.E_InvalidArg;
                        }
                        Object res4 = GetResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(paramList));
                        // The error can be a bare stored Exception or the Exc of a stored
                        // HandleResource. An open FileStream, a HandleResource with no Exc, or a
                        // missing entry all give E_Fail.
                        Exception e = res4 as Exception;
                        if (e == null)
                        {
                            HandleResource rec = res4 as HandleResource;
                            if (rec != null)
                            {
                                e = rec.Exc;
                            }
                        }
                        if (e == null)
                        {
                            return HResult.E_Fail;
                        }
                        Int32 ptrSize2 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
                        // The message is passed to the callback, not written into a buffer, so the
                        // callback decides where the text goes.
                        NDoc.GenericStrCallback(new GStrFunc(SafeUtils.Marshal_ReadIntPtr(paramList, ptrSize2)), SafeUtils.Marshal_ReadIntPtr(paramList, ptrSize2 * 2), e.Message);
                    }
                    return HResult.S_OK;
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only Invoke with selector 0 (Combine) is handled. It resolves a relative URI against a
        /// base URI and writes the absolute result as a string pointer to the single output.
        /// </summary>
        private Int32 InvokeUri(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            if (command == ResourceCommand.Invoke)
            {
                if (paramList == IntPtr.Zero || types == null || types.Length == 0 || types[0] != MarshalType.Int32)
                {
                    return HResult.E_InvalidArg;
                }
                Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
                if (SafeUtils.Marshal_ReadInt32(paramList) == 0) // Combine
                {
                    if (outParamList == IntPtr.Zero || outTypes == null || outTypes.Length != 1 || outTypes[0] != MarshalType.MarshalStr || types.Length != 3 || types[1] != MarshalType.LPWStr || types[2] != MarshalType.LPWStr)
                    {
                        return HResult.E_InvalidArg;
                    }
                    try
                    {
                        // The base string sits at offset 4 and the relative string at offset 4 +
                        // ptrSize. A null base is rejected. An empty or relative base gets past
                        // this check but makes the Uri constructor throw, which gives E_Fail.
                        String baseUri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize));
                        if (baseUri == null)
                        {
                            return HResult.E_InvalidArg;
                        }
                        String relativeUri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize + System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr))));
                        // The relative part must be non-empty.
                        if (String.IsNullOrEmpty(relativeUri))
                        {
                            return HResult.E_InvalidArg;
                        }
                        // Standard Uri resolution applies. A relative path is resolved against the
                        // base's directory, and a second argument that is already absolute
                        // replaces the base.
                        SafeUtils.Marshal_WriteIntPtr(outParamList, SafeUtils.Marshal_StringToMarshalStr(new System.Uri(new System.Uri(baseUri), relativeUri).AbsoluteUri));
                    }
                    catch
                    {
                        return HResult.E_Fail;
                    }
                    return HResult.S_OK;
                }
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Only Invoke with selector 0 is handled. It does an HTTP GET with the shared client,
        /// writes the status code, and streams the body to a caller-supplied data callback in
        /// chunks.
        /// </summary>
        private Int32 InvokeInternet(ResourceCommand command, IntPtr paramList, MarshalType[] types, IntPtr outParamList, MarshalType[] outTypes)
        {
            if (command == ResourceCommand.Invoke)
            {
                if (paramList == IntPtr.Zero || types == null || types.Length == 0 || types[0] != MarshalType.Int32)
                {
                    return HResult.E_InvalidArg;
                }
                Int32 typeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
                HttpResponseMessage response;
                Int32 ptrSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr));
                if (SafeUtils.Marshal_ReadInt32(paramList) == 0)
                {
                    // Inputs are the selector, the URI pointer at 4, a UInt32 timeout at 4 +
                    // ptrSize, a GDataFunc at 8 + ptrSize and user data at 8 + 2 × ptrSize. In a
                    // 64-bit process those are 4, 12, 16 and 24. The single output is the Int32
                    // status code.
                    if (outParamList == IntPtr.Zero || outTypes == null || outTypes.Length != 1 || outTypes[0] != MarshalType.Int32 || types.Length != 5 || types[1] != MarshalType.LPWStr || types[2] != MarshalType.UInt32 || types[3] != MarshalType.GDataFunc || types[4] != MarshalType.IntPtr)
                    {
                        return HResult.E_InvalidArg;
                    }
                    try
                    {
                        // The callback is wrapped before the URI is read. A null callback is
                        // rejected with E_InvalidArg before any request is made.
                        GDataFunc del = new GDataFunc(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize + ptrSize + typeSize));
                        if (del.IsNull == true)
                        {
                            return HResult.E_InvalidArg;
                        }
                        String uri;
                        if (String.IsNullOrEmpty(uri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(paramList, typeSize))))
                        {
                            return HResult.E_InvalidArg;
                        }
                        UInt32 timeout;
                        // The timeout is in milliseconds, and UInt32.MaxValue means no limit.
                        // Because the client's own Timeout is infinite, this value is the only
                        // limit on a request.
                        timeout = (UInt32)SafeUtils.Marshal_ReadInt32(paramList, typeSize + ptrSize);
                        HttpClient client;
                        client = InstanceHttpClient;
                        using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
                        {
                            using (System.Threading.CancellationTokenSource timeoutSource = new System.Threading.CancellationTokenSource())
                            {
                                // Any smaller value, including 0, arms the token. An expired token
                                // makes Send throw, and the outer catch returns E_Fail.
                                if (timeout < UInt32.MaxValue)
                                {
                                    timeoutSource.CancelAfter(TimeSpan.FromMilliseconds((Double)timeout));
                                }
                                // Send is called without a completion option, so it uses
                                // ResponseContentRead and buffers the whole body before returning.
                                // The timeout therefore covers the body download as well as the
                                // headers.
                                response = client.Send(request, timeoutSource.Token);
                                using (response)
                                {
                                    // The status code is written before the success check, so the
                                    // caller gets it even when the call returns E_Fail for a
                                    // non-success status such as 404.
                                    SafeUtils.Marshal_WriteInt32(outParamList, (Int32)response.StatusCode);
                                    if (!response.IsSuccessStatusCode)
                                    {
                                        return HResult.E_Fail;
                                    }
                                    using (Stream instream = response.Content.ReadAsStream())
                                    {
                                        Byte[] buffer;
                                        // The body is handed over in chunks of at most 8192 bytes.
                                        // For example, a 20000-byte body arrives as 8192, 8192 and
                                        // 3616 bytes. An empty body makes no callback calls and
                                        // still returns S_OK.
                                        buffer = new Byte[8192];
                                        Int32 length;
                                        IntPtr userData = SafeUtils.Marshal_ReadIntPtr(paramList, typeSize + ptrSize + typeSize + ptrSize);
                                        while ((length = instream.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            // A callback that returns IntPtr.Zero stops the
                                            // transfer and gives E_Abort. The using blocks still
                                            // dispose the stream, the response, the token source
                                            // and the request.
                                            if (NDoc.GenericDataCallback(del, userData, buffer, 0, length) == IntPtr.Zero)
                                            {
                                                return HResult.E_Abort;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A malformed URI, a network error, cancellation or an exception from the
                        // callback all end up here as E_Fail.
                        return HResult.E_Fail;
                    }
                    return HResult.S_OK;
                }
            }
            return HResult.E_InvalidArg;
        }

        /// <summary>
        /// Has the same parameters and return type as Invoke, so Invoke can be bound to this
        /// delegate type.
        /// </summary>
        public delegate Int32 InvokeDelegate(ResourceType type, ResourceCommand command, IntPtr paramList, IntPtr typeList, Int32 typeCount, IntPtr outParamList, IntPtr outTypeList, Int32 outTypeCount);
        /// <summary>
        /// Has the same parameters and return type as ManageMemoryPressure.
        /// </summary>
        public delegate Int32 MemoryPressureDelegate(Int32 method, Int64 size);

        [StructLayout(LayoutKind.Auto)]
        private partial struct ManagedResourceKey : IComparable<ManagedResourceManager.ManagedResourceKey>
        {
            /// <summary>
            /// The two fields together form the dictionary key. They are hidden from debugger
            /// views.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ResourceType Type;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IntPtr Ptr;

            public ManagedResourceKey(ResourceType fType, IntPtr fPtr)
            {
                Type = fType;
                Ptr = fPtr;
            }

            /// <summary>
            /// Both pointers are widened to 64 bits and compared as unsigned values, so pointers
            /// with the top bit set sort above all others. For example, -1 compared with 1 gives a
            /// positive result instead of a negative one.
            /// </summary>
            private static Int32 CompareNative(IntPtr a, IntPtr b)
            {
                return ((UInt64)(Int64)a).CompareTo((UInt64)(Int64)b);
            }

            /// <summary>
            /// Orders keys by pointer first and then by type. A result of 0, meaning the same
            /// pointer and the same type, is what SortedDictionary treats as the same key.
            /// </summary>
            public Int32 CompareTo(ManagedResourceManager.ManagedResourceKey fIRK)
            {
                Int32 cmp;
                if ((cmp = CompareNative(Ptr, fIRK.Ptr)) != 0)
                {
                    return cmp;
                }
                // Types are compared by their underlying enum values. This only decides the order
                // of keys that share a pointer.
                return Type < fIRK.Type ? -1 : (Type > fIRK.Type ? 1 : 0);
            }
        }
    }
}
