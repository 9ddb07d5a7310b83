/*
 * Runs script through a native PDF JS evaluator and moves values between managed code and the
 * engine through one shared buffer. RunJS hands the script to the document and answers the
 * engine's callbacks: it checks the globals flag, builds and sets up an invoke object, and returns
 * the result string. JSInvokeBase writes each request's arguments into the engine-owned buffer,
 * sends a dispatch code through a single native entry point, and reads results back from the
 * return value or the buffer. JSInvoke adds managed delegates as JS functions and accessors,
 * tracked by reference-counted ids, and JSValueList reads native arrays of value handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Internal.Gecko;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal
{
    /// <hide />
    internal static partial class JSUtils
    {
        /// <summary>
        /// Passes js to doc through SetInfo and returns the string from the last SetReturn
        /// callback, or null if none arrives or its pointer is zero. A Call callback creates the
        /// invoke object through jsOptions.NewInvoke(jsOptionsToken), binds it to the native proxy
        /// and runs the options' SetUp. After SetInfo returns, that invoke object is disposed.
        /// </summary>
        public static string RunJS<CallT, ValueT>(NDoc doc, string js, IJSOptions<CallT, ValueT> jsOptions, object jsOptionsToken) where ValueT : class, IJSValue
        {
            // The lambda captures both locals and assigns them only inside itself, so the values
            // read after SetInfo are the ones set while the engine called the delegate during
            // SetInfo.
            JSInvoke<CallT, ValueT> jsInvoke = null;
            string result = null;

            CallSentry sentry = new CallSentry(new ManagedDelegate((IntPtr callerPtr, IntPtr dataPtr) =>
            {
                // Callback data layout: an Int32 InvokeType at offset 0, an Int32 DataType tag at
                // offset typeSize (4), and the payload from typeSize * 2 (8).
                int typeSize = JSInvokeBase.Int32Size;

                int typeOffset = typeSize;
                int dataOffset = typeSize * 2;

                // Throws ArgumentException unless the tag at addr + offset equals the expected
                // DataType, so each invoke kind checks its payload tag before reading the payload.
                void CheckType(IntPtr addr, int offset, DataType type)
                {
                    if (SafeUtils.Marshal_ReadInt32(addr, offset) != (int)type) throw new ArgumentException("Type error.");
                }

                // An InvokeType value outside the three cases matches nothing, and the delegate
                // returns without doing anything.
                switch ((InvokeType)SafeUtils.Marshal_ReadInt32(dataPtr))
                {
                    case InvokeType.SetReturn:
                        {
                            CheckType(dataPtr, typeOffset, DataType.Void);
                            // The SetReturn payload is an Int32 length at dataOffset and a string
                            // pointer at dataOffset + typeSize (byte 12). A zero pointer gives a
                            // null result. Otherwise exactly retLen characters are read, so the
                            // text needs no terminator.
                            IntPtr retAddr = SafeUtils.Marshal_ReadIntPtr(dataPtr, dataOffset + typeSize);
                            if (retAddr == IntPtr.Zero) { result = null; return; }
                            int retLen = SafeUtils.Marshal_ReadInt32(dataPtr, dataOffset);
                            result = SafeUtils.Marshal_PtrToStringUni(retAddr, retLen);
                        }
                        break;
                    case InvokeType.Call:
                        {
                            // The Call payload holds two pointers: the JSCallback address at
                            // dataOffset and the proxy object at dataOffset + IntPtrSize. Both
                            // must be non-zero before the invoke object is built.
                            CheckType(dataPtr, typeOffset, DataType.Void);

                            // address to unmanaged JSCallback
                            IntPtr callbackAddr = SafeUtils.Marshal_ReadIntPtr(dataPtr, dataOffset);
                            if (callbackAddr == IntPtr.Zero) throw new ArgumentNullException("native JSCallback function pointer");

                            IntPtr jsInvokeAddr = SafeUtils.Marshal_ReadIntPtr(dataPtr, dataOffset + JSInvokeBase.IntPtrSize);
                            if (jsInvokeAddr == IntPtr.Zero) throw new ArgumentNullException("native proxy object pointer");

                            // attach to native caller proxy, and marshal/verify addresses and get context
                            jsInvoke = jsOptions.NewInvoke(jsOptionsToken);
                            // Init has to run before SetUp, because SetUp dispatches through the
                            // _buffer and callback that Init reads from the proxy.
                            jsInvoke.Init(new GFunc(callbackAddr), jsInvokeAddr);

                            // setup
                            jsInvoke.SetUp();
                            // Keeps any function delegate created during SetUp referenced at least
                            // until this point.
                            jsInvoke.KeepAlive();
                        }
                        break;
                    case InvokeType.SetGlobals:
                        {
                            CheckType(dataPtr, typeOffset, DataType.Int32);

                            // SetGlobals expects an Int32 tag and writes 1 or 0 back over the
                            // payload, for the engine to read once the delegate returns.
                            SafeUtils.Marshal_WriteInt32(dataPtr, dataOffset, (jsOptions.LoadGlobals) ? 1 : 0);
                        }
                        break;
                }
            }));
            // The SetInfo key is a fixed prefix joined to the sentry's callback data string, and
            // the script is the value. The callbacks handled above happen inside this call.
            doc.SetInfo(doc.Root, "addl" + sentry.GetCallbackDataString(), js);
            // Calling KeepAlive after SetInfo keeps the sentry, and with it the delegate,
            // referenced until the native call has finished.
            sentry.KeepAlive();

            // jsInvoke stays null when no Call callback arrived, and then there is nothing to
            // dispose.
            if (jsInvoke != null)
            {
                jsInvoke.KeepAlive();
                jsInvoke.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Base JS invocation class, containing PDF evaluator API call and data bridging logic.
        /// </summary>
        public abstract class JSInvokeBase
        {
            // WARNING! DO NOT CHANGE THE VALUES OF THIS ENUM.
            protected enum JSDispatch
            {
                /// <summary>
                /// These codes go into buffer offset 0 on every Call, and the engine shares them,
                /// so the numbers themselves are the contract. Members without an explicit value
                /// count up from the one before: PointerToString is 7, CreateArr is 34,
                /// SetIndexedProperties is 56 and CreateFunc is 82.
                /// </summary>
                GetUndefinedValue = 1,
                GetNullValue,
                GetTrueValue,
                GetFalseValue,
                DoubleToNumber,
                IntToNumber,
                PointerToString,
                BooleanToBool,
                NumberToDouble,
                NumberToInt,
                GetStringLength,
                StringToPointer,
                GetValueType,
                ValueToBoolean,
                ValueToNumber,
                ValueToString,
                ValueToObject,

                /// <summary>
                /// Each explicit value (24, 32, 48, 80, 256, 272) starts a group. Adding or
                /// reordering a member inside a group shifts every later implicit code in that
                /// group.
                /// </summary>
                StrictEquals = 24,

                GetGlobalObj = 32,
                CreateObj, CreateArr, CreateTypedArr,

                GetProperty = 48,
                SetProperty,
                HasProperty,
                DeleteProperty,
                DefineProperty,
                HasIndexedProperty,
                GetIndexedProperty,
                SetIndexedProperty, SetIndexedProperties,
                DeleteIndexedProperty,

                CallFunc = 80,
                ConstructObj,
                CreateFunc,

                DeconstructFuncInfo = 256,

                GetFieldPrototype = 272,
                GetDocObjId,
            }

            /// <summary>
            /// Signature of the managed function whose pointer is sent with CreateFunc and with
            /// accessor DefineProperty requests. It uses StdCall so the engine can call it
            /// directly.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            protected delegate IntPtr JsEnhNativeFunc(IntPtr thisV, IntPtr argsV, ushort argc, IntPtr data, IntPtr exception);

            /// <summary>
            /// Both sizes come from Marshal.SizeOf, so IntPtrSize is 4 or 8 depending on process
            /// bitness. Every pointer slot offset below depends on it: SetProperty's value slot at
            /// ArgOffset + IntPtrSize * 2 is byte 24 on 64-bit and byte 16 on 32-bit.
            /// </summary>
            internal static readonly Int32 IntPtrSize = Marshal.SizeOf(typeof(IntPtr));
            internal static readonly Int32 Int32Size = Marshal.SizeOf(typeof(Int32));

            /// <summary>
            /// Set by Init and passed unchanged to NDoc.GenericCallback on every Call.
            /// </summary>
            private GFunc _callbackFunc;
            private nint _loadGlobals;

            /// <summary>
            /// Engine-owned scratch memory taken from the proxy in Init. Every request and reply
            /// goes through it, and each request overwrites the previous contents.
            /// </summary>
            protected IntPtr _buffer;

            /// <summary>
            /// Cached engine handles for undefined, null, true and false. Zero means not fetched
            /// yet.
            /// </summary>
            protected IntPtr _undefinedV;
            protected IntPtr _nullV;
            protected IntPtr _trueV;
            protected IntPtr _falseV;

            /// <summary>
            /// Element writers are created on first use and then reused, so converting many arrays
            /// does not allocate a delegate each time.
            /// </summary>
            private Action<IntPtr, int, SByte> _sbyteWriter;
            private Action<IntPtr, int, Byte> _byteWriter;
            private Action<IntPtr, int, Int16> _int16Writer;
            private Action<IntPtr, int, UInt16> _uint16Writer;
            private Action<IntPtr, int, Int32> _int32Writer;
            private Action<IntPtr, int, UInt32> _uint32Writer;
            private Action<IntPtr, int, Int64> _int64Writer;
            private Action<IntPtr, int, UInt64> _uint64Writer;
            private Action<IntPtr, int, Single> _singleWriter;
            private Action<IntPtr, int, Double> _doubleWriter;
            /// <summary>
            /// Points at an instance method that itself dispatches GetJSNumber, unlike the static
            /// writers above. JSInvoke.Dispose clears it.
            /// </summary>
            protected Func<IntPtr, int, Decimal, DataType> _writeDecimal;

            /// <summary>
            /// Defines one property on thisPtr. mapping is passed by ref so nested conversions
            /// share one map of containers already converted.
            /// </summary>
            public abstract void DefineJSProperty(IntPtr thisPtr, string propName, object jsVal, ref KeyValueList<object, IntPtr> mapping);

            /// <summary>
            /// loadGlobals points at two pointer-sized slots. The first is kept as the dispatch
            /// argument and the second is the shared buffer, and a zero buffer throws
            /// ArgumentNullException. Call this before any other member, because all of them use
            /// _buffer.
            /// </summary>
            public void Init(GFunc callbackFunc, IntPtr loadGlobals)
            {
                _callbackFunc = callbackFunc;
                _loadGlobals = SafeUtils.Marshal_ReadIntPtr(loadGlobals);

                _buffer = SafeUtils.Marshal_ReadIntPtr(loadGlobals, IntPtrSize);
                if (_buffer == IntPtr.Zero) throw new ArgumentNullException("no buffer for PDF JS invoke");
            }

            /// <summary>
            /// Offset to start of input data (address pointer and size) in PDF JS buffer.
            /// </summary>
            protected int ArgOffset
            {
                // Argument data starts at byte 8, because Call writes the dispatch code into bytes
                // 0 to 3 and a zero into bytes 4 to 7.
                get { return Int32Size * 2; }
            }

            public IntPtr UndefinedV
            {
                get
                {
                    // The handle is fetched on first use. A zero reply throws, and since the field
                    // stays zero the next access asks again instead of caching a bad handle.
                    if (_undefinedV == IntPtr.Zero)
                    {
                        if ((_undefinedV = Call(JSDispatch.GetUndefinedValue)) == IntPtr.Zero) throw PDFException.Create("Failed to get undefined value.");
                    }
                    return _undefinedV;
                }
            }

            public IntPtr NullV
            {
                get
                {
                    if (_nullV == IntPtr.Zero)
                    {
                        if ((_nullV = Call(JSDispatch.GetNullValue)) == IntPtr.Zero) throw PDFException.Create("Failed to get null value.");
                    }
                    return _nullV;
                }
            }

            public IntPtr TrueV
            {
                get
                {
                    if (_trueV == IntPtr.Zero)
                    {
                        if ((_trueV = Call(JSDispatch.GetTrueValue)) == IntPtr.Zero) throw PDFException.Create("Failed to get true value.");
                    }
                    return _trueV;
                }
            }

            public IntPtr FalseV
            {
                get
                {
                    if (_falseV == IntPtr.Zero)
                    {
                        if ((_falseV = Call(JSDispatch.GetFalseValue)) == IntPtr.Zero) throw PDFException.Create("Failed to get false value.");
                    }
                    return _falseV;
                }
            }

            /// <summary>
            /// Both the converted-container map and the JSInvoke callback table use
            /// SwfUtils.ReferenceEquality as their key comparer.
            /// </summary>
            protected static KeyValueList<TKey, TValue> NewKeyValueList<TKey, TValue>() where TKey : class
            {
                return new KeyValueList<TKey, TValue> { KeyComparer = new SwfUtils.ReferenceEquality() };
            }

            /// <summary>
            /// Allocates the map only when a container is first registered. Because the parameter
            /// is passed by ref, the caller's variable, and so every later recursive call, sees the
            /// same map.
            /// </summary>
            protected void MakeObjList(ref KeyValueList<object, IntPtr> jsObjs)
            {
                if (jsObjs == null) jsObjs = NewKeyValueList<object, IntPtr>();
            }

            /// <summary>
            /// Maps a managed value to an engine handle by its TypeCode, then by the shape of the
            /// object. Scalars become new number, string or boolean handles. Containers are looked
            /// up in jsObjs first, so the same instance converts once per top-level call. A null
            /// managedVal throws at GetType. Unsupported values, such as a DateTime or a
            /// List&lt;DateTime&gt;, return IntPtr.Zero.
            /// </summary>
            protected virtual IntPtr GetJSValueInternal(object managedVal, ref KeyValueList<object, IntPtr> jsObjs)
            {
                int index;
                KeyValuePair<object, IntPtr> match;
                switch (Type.GetTypeCode(managedVal.GetType()))
                {
                    case TypeCode.Boolean: return ((Boolean)managedVal) ? TrueV : FalseV;
                    // A char becomes a one-character JS string, not a number.
                    case TypeCode.Char: return GetJSString(managedVal.ToString());
                    case TypeCode.SByte: return GetJSNumber((Int32)(SByte)managedVal);
                    case TypeCode.Byte: return GetJSNumber((Int32)(Byte)managedVal);
                    case TypeCode.Int16: return GetJSNumber((Int32)(Int16)managedVal);
                    case TypeCode.UInt16: return GetJSNumber((Int32)(UInt16)managedVal);
                    case TypeCode.Int32: return GetJSNumber((Int32)managedVal);
                    // Above Int32.MaxValue the value goes through the long overload, which
                    // forwards to the double overload. For example, 3000000000u ends up in
                    // GetJSNumber(3e9).
                    case TypeCode.UInt32:
                        {
                            UInt32 uint32 = (UInt32)managedVal;
                            if (uint32 > Int32.MaxValue) return GetJSNumber((Int64)uint32);
                            return GetJSNumber((Int32)uint32);
                        }
                    case TypeCode.Int64: return GetJSNumber((Int64)managedVal);
                    case TypeCode.UInt64:
                        {
                            // A UInt64 above Int32.MaxValue goes straight to a double, while
                            // smaller values use the int form.
                            UInt64 uint64 = (UInt64)managedVal;
                            if (uint64 > Int32.MaxValue) return GetJSNumber((Double)uint64);
                            return GetJSNumber((Int32)uint64);
                        }
                    case TypeCode.Single: return GetJSNumber((Double)(Single)managedVal);
                    case TypeCode.Double: return GetJSNumber((Double)managedVal);
                    case TypeCode.Decimal:
                        {
                            // N.B. Convert decimal into 32-bit int if it fits, otherwise cast to a double.
                            Decimal mgDecimal = (Decimal)managedVal;
                            // For example, 42.0m equals its truncation and becomes int 42, 2.5m
                            // becomes double 2.5, and 5000000000m is out of Int32 range and
                            // becomes a double.
                            if (mgDecimal <= Int32.MaxValue && mgDecimal >= Int32.MinValue && mgDecimal == Decimal.Truncate(mgDecimal)) return GetJSNumber(Decimal.ToInt32(mgDecimal));
                            return GetJSNumber((Double)(Double)mgDecimal);
                        }
                    case TypeCode.String: return GetJSString(managedVal.ToString());
                    case TypeCode.Object:
                        switch (managedVal)
                        {
                            // An IJSValue already wraps a handle. Undefined and Null map to the
                            // cached handles, a Value must be non-zero, and any other TypeCode
                            // throws.
                            case IJSValue jsVal:
                                switch (jsVal.TypeCode)
                                {
                                    case IJSValue.TypeCodeT.Undefined: return UndefinedV;
                                    case IJSValue.TypeCodeT.Null: return NullV;
                                    case IJSValue.TypeCodeT.Value:
                                        {
                                            IntPtr obj = jsVal.GetValue();
                                            if (obj == IntPtr.Zero) throw new ArgumentException("IJSValue has zero value.");
                                            return obj;
                                        }
                                    default:
                                        throw new ArgumentException("IJSValue has unknown TypeCode.");
                                }
                            // This case comes before IEnumerable<object> because a
                            // Dictionary<string, object> also passes that test through covariance
                            // and would otherwise become an array of pairs. A null key or value
                            // throws after the object handle has been registered.
                            case IEnumerable<KeyValuePair<string, object>> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                // The script object is added to the list before its properties
                                // are defined, so a cycle back to this object reuses its handle.
                                IntPtr jsObj = CreateObj();
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                foreach (var pair in value)
                                {
                                    if (pair.Key == null) throw new ArgumentNullException("property name can't be null");
                                    if (pair.Value == null) throw new ArgumentNullException("property value can't be null");
                                    DefineJSProperty(jsObj, pair.Key, pair.Value, ref jsObjs);
                                }
                                return jsObj;
                            // The CLR lets a byte[] pass an is-test for IEnumerable<sbyte>, since
                            // arrays of same-size integer types are interchangeable at runtime.
                            // This guard sends byte[] to the Byte case. The guards on the Int16,
                            // Int32 and Int64 cases do the same for ushort[], uint[] and ulong[].
                            case IEnumerable<SByte> value when managedVal.GetType() != typeof(byte[]):
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                // Each numeric case follows one pattern: create an array sized
                                // from the collection count, fill it in batches, then register it.
                                // Registering after filling is enough because primitive elements
                                // cannot refer back to the array. The second argument to
                                // Marshal_CreateArray goes to the engine as given.
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 0);
                                if (_sbyteWriter == null) _sbyteWriter = SByteWriter;
                                // The batch sizes keep each flush at 128 bytes of element data:
                                // 0x80 × 1 byte here, 0x40 × 2, 0x20 × 4 and 0x10 × 8 in the wider
                                // cases.
                                Marshal_FillArray(DataType.SByte, jsObj, value, 0x80, Marshal.SizeOf(typeof(SByte)), _sbyteWriter, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Byte> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 1);
                                if (_byteWriter == null) _byteWriter = SafeUtils.Marshal_WriteByte;
                                Marshal_FillArray(DataType.Byte, jsObj, value, 0x80, Marshal.SizeOf(typeof(Byte)), _byteWriter, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Int16> value when managedVal.GetType() != typeof(ushort[]):
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 3);
                                if (_int16Writer == null) _int16Writer = SafeUtils.Marshal_WriteInt16;
                                Marshal_FillArray(DataType.Int16, jsObj, value, 0x40, Marshal.SizeOf(typeof(Int16)), _int16Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<UInt16> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 4);
                                if (_uint16Writer == null) _uint16Writer = UInt16Writer;
                                Marshal_FillArray(DataType.UInt16, jsObj, value, 0x40, Marshal.SizeOf(typeof(UInt16)), _uint16Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Int32> value when managedVal.GetType() != typeof(uint[]):
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 5);
                                if (_int32Writer == null) _int32Writer = SafeUtils.Marshal_WriteInt32;
                                Marshal_FillArray(DataType.Int32, jsObj, value, 0x20, Int32Size, _int32Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<UInt32> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 6);
                                if (_uint32Writer == null) _uint32Writer = UInt32Writer;
                                Marshal_FillArray(DataType.UInt32, jsObj, value, 0x20, Int32Size, _uint32Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Int64> value when managedVal.GetType() != typeof(ulong[]):
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 8);
                                if (_int64Writer == null) _int64Writer = SafeUtils.Marshal_WriteInt64;
                                Marshal_FillArray(DataType.Int64, jsObj, value, 0x10, Marshal.SizeOf(typeof(Int64)), _int64Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<UInt64> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 8);
                                if (_uint64Writer == null) _uint64Writer = UInt64Writer;
                                Marshal_FillArray(DataType.UInt64, jsObj, value, 0x10, Marshal.SizeOf(typeof(UInt64)), _uint64Writer, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Single> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 7);
                                if (_singleWriter == null) _singleWriter = SafeUtils.Marshal_WriteSingle;
                                Marshal_FillArray(DataType.Single, jsObj, value, 0x20, Marshal.SizeOf(typeof(Single)), _singleWriter, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            case IEnumerable<Double> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 8);
                                if (_doubleWriter == null) _doubleWriter = SafeUtils.Marshal_WriteDouble;
                                Marshal_FillArray(DataType.Double, jsObj, value, 0x10, Marshal.SizeOf(typeof(Double)), _doubleWriter, null);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            // Each decimal becomes its own number handle through
                            // Marshal_WriteDecimal, so slots are pointer-sized and 16 handles are
                            // flushed at a time. The DataType.Void tag means each batch is sent
                            // with SetIndexedProperty.
                            case IEnumerable<Decimal> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), 8);
                                if (_writeDecimal == null) _writeDecimal = Marshal_WriteDecimal;
                                Marshal_FillArray(DataType.Void, jsObj, value, 0x10, IntPtrSize, null, _writeDecimal);
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                            // Any other enumerable of reference types becomes a plain array (type
                            // -1), with each element converted recursively. A null element throws.
                            case IEnumerable<object> value:
                                if ((index = (jsObjs == null ? -1 : jsObjs.IndexOfKey(value))) >= 0)
                                {
                                    match = jsObjs[index];
                                    return match.Value;
                                }
                                jsObj = Marshal_CreateArray(Marshal_EnumerableCount(value), -1);
                                // Element handles are collected in a managed array of 16 first,
                                // because each recursive conversion dispatches through _buffer and
                                // could overwrite the data region. They are copied into the buffer
                                // only just before each flush.
                                IntPtr[] obji = null;
                                IntPtr objiAddr = IntPtr.Zero;
                                int objOff = 0;
                                int objj = 0;
                                foreach (object val in value)
                                {
                                    if (val == null) throw new ArgumentNullException("element in IEnumerable<object> was null");
                                    if (obji == null)
                                    {
                                        obji = new IntPtr[16];
                                        // Points at the same data region the batched
                                        // Marshal_FillArray path uses: ArgOffset + IntPtrSize + 16
                                        // bytes.
                                        objiAddr = StaticMath.Offset(_buffer, ArgOffset + IntPtrSize + Int32Size * 4);
                                    }
                                    obji[objj] = GetJSValueInternal(val, ref jsObjs);
                                    // Flushes every 16 handles. For 40 elements, that is 16 at
                                    // position 0, 16 at position 16, and then the remaining 8 at
                                    // position 32 after the loop.
                                    if (++objj >= obji.Length)
                                    {
                                        SafeUtils.Marshal_Copy(obji, 0, objiAddr, objj);
                                        Marshal_FillArray(DataType.Void, jsObj, objOff, objj);
                                        objOff += objj;
                                        objj = 0;
                                    }
                                }
                                if (objj > 0)
                                {
                                    SafeUtils.Marshal_Copy(obji, 0, objiAddr, objj);
                                    Marshal_FillArray(DataType.Void, jsObj, objOff, objj);
                                }
                                MakeObjList(ref jsObjs);
                                jsObjs.Add(managedVal, jsObj);
                                return jsObj;
                        }
                        // Objects matching none of the shapes leave the switch and fall through to
                        // the zero return below.
                        break;
                }
                return IntPtr.Zero;
            }

            /// <summary>
            /// Returns a new empty object handle and throws when the engine replies with zero.
            /// </summary>
            public IntPtr CreateObj()
            {
                IntPtr obj = Call(JSDispatch.CreateObj);
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to create JS object.");
                return obj;
            }

            /// <summary>
            /// Only ICollection&lt;T&gt; and IReadOnlyCollection&lt;T&gt; report a count. Any other
            /// enumerable gives 0 as the size passed to Marshal_CreateArray.
            /// </summary>
            private int Marshal_EnumerableCount<T>(IEnumerable<T> e)
            {
                if (e is ICollection<T> col) return Math.Max(0, col.Count);
                if (e is IReadOnlyCollection<T> rCol) return Math.Max(0, rCol.Count);
                return 0;
            }

            /// <summary>
            /// Writes the size at ArgOffset. A non-negative type is written after it and
            /// CreateTypedArr is dispatched. A negative type skips that field and dispatches
            /// CreateArr. A zero handle throws.
            /// </summary>
            private IntPtr Marshal_CreateArray(int size, int type)
            {
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset, size);
                IntPtr obj;
                if (type >= 0)
                {
                    SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + Int32Size, type);
                    obj = Call(JSDispatch.CreateTypedArr);
                }
                else
                {
                    obj = Call(JSDispatch.CreateArr);
                }
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to create JS array.");
                return obj;
            }

            /// <summary>
            /// Fills obj from src in one of two ways. A T[] with a non-Void type is pinned and sent
            /// in a single call. Anything else is written element by element into the buffer's data
            /// region through setter, or through setter2 when setter is null, and flushed every
            /// batch elements. An empty array returns before any call. An empty non-array makes no
            /// call at all, because i stays 0.
            /// </summary>
            private void Marshal_FillArray<T>(DataType type, IntPtr obj, IEnumerable<T> src, int batch, int stride, Action<IntPtr, int, T> setter, Func<IntPtr, int, T, DataType> setter2)
            {
                if (type != DataType.Void)
                {
                    if (src is T[] arr)
                    {
                        if (arr.Length == 0) return;
                        // Header: target at ArgOffset, then start position 0, element count,
                        // DataType, and a final field that is 1 here and 0 in the batched path,
                        // where the data sits inline instead of behind a pointer.
                        SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize, 0);
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, arr.Length);
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 2, (Int32)type);
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 3, 1);
                        // The pinned address goes into the slot where batched data would otherwise
                        // start. The pin is released as soon as the call returns.
                        obj = CallWithPinAddr(JSDispatch.SetIndexedProperties, arr, IntPtrSize + Int32Size * 4);
                        // Status requests use -1 as the success reply, not a handle. Any other
                        // value counts as failure.
                        if (obj.ToInt32() != -1) throw PDFException.Create("Failed to set JS array elements.");
                        return;
                    }
                }
                bool failed = false;
                int off = ArgOffset + IntPtrSize + Int32Size * 4;
                int pos = 0, i = 0;
                foreach (var val in src)
                {
                    if (setter != null)
                    {
                        setter(_buffer, off, val);
                    }
                    else
                    {
                        // setter2 returns the DataType to tag the batch with. For decimals that is
                        // Void, because the slots hold number handles.
                        type = setter2(_buffer, off, val);
                    }
                    off += stride;
                    // Example for Int32 (batch 32, stride 4): after 32 values, off is 128 bytes
                    // past the data start. The batch is flushed at pos 0, off moves back to the
                    // start, and pos becomes 32.
                    if (++i >= batch)
                    {
                        if (failed = Marshal_FillArray(type, obj, pos, i)) break;
                        pos += i;
                        off -= stride * i;
                        i = 0;
                    }
                }
                // Sends the partial last batch. For 70 ints that means flushes of 32 at pos 0, 32
                // at pos 32, then 6 at pos 64 here.
                if (!failed && i > 0) failed = Marshal_FillArray(type, obj, pos, i);
                if (failed) throw PDFException.Create("Failed to set JS array elements.");
            }

            /// <summary>
            /// Sends one batch already in the data region and returns true on failure. The header
            /// is written only now, after the elements, because setter2 conversions also dispatch
            /// through the buffer. Void batches use SetIndexedProperty and typed ones use
            /// SetIndexedProperties.
            /// </summary>
            private bool Marshal_FillArray(DataType type, IntPtr obj, int pos, int count)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize, pos);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, count);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 2, (Int32)type);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 3, 0);
                obj = Call((type == DataType.Void) ? JSDispatch.SetIndexedProperty : JSDispatch.SetIndexedProperties);
                return obj.ToInt32() != -1;
            }

            /// <summary>
            /// These writers keep the bit pattern when changing signedness: sbyte -1 is written as
            /// byte 0xFF, and ushort 65535 as short -1.
            /// </summary>
            private static void SByteWriter(IntPtr addr, int offset, SByte val)
            {
                SafeUtils.Marshal_WriteByte(addr, offset, (Byte)val);
            }
            private static void UInt16Writer(IntPtr addr, int offset, UInt16 val)
            {
                SafeUtils.Marshal_WriteInt16(addr, offset, (Int16)val);
            }
            private static void UInt32Writer(IntPtr addr, int offset, UInt32 val)
            {
                SafeUtils.Marshal_WriteInt32(addr, offset, (Int32)val);
            }
            private static void UInt64Writer(IntPtr addr, int offset, UInt64 val)
            {
                SafeUtils.Marshal_WriteInt64(addr, offset, (Int64)val);
            }
            /// <summary>
            /// Uses the same int-or-double rule as a single decimal and stores the resulting handle
            /// at obj + offset. It returns Void so the batch is tagged as handles.
            /// </summary>
            private DataType Marshal_WriteDecimal(IntPtr obj, int offset, Decimal val)
            {
                SafeUtils.Marshal_WriteIntPtr(obj, offset, (val <= Int32.MaxValue && val >= Int32.MinValue && val == Decimal.Truncate(val)) ? GetJSNumber(Decimal.ToInt32(val)) : GetJSNumber((double)(Double)val));
                return DataType.Void;
            }

            /// <summary>
            /// Every engine request goes through here. The dispatch code is written at byte 0 and a
            /// zero at byte 4, and NDoc.GenericCallback is called with the stored callback and
            /// argument. Replies are either a handle, where zero means failure, or -1 for success
            /// with outputs left in the buffer. Outputs must therefore be read before the next
            /// request overwrites them.
            /// </summary>
            protected IntPtr Call(JSDispatch type)
            {
                SafeUtils.Marshal_WriteInt32(_buffer, (int)type);
                SafeUtils.Marshal_WriteInt32(_buffer, Int32Size, 0);
                return NDoc.GenericCallback(_callbackFunc, _loadGlobals);
            }

            /// <summary>
            /// Pins pinnableObject, writes its address at ArgOffset + offset, dispatches, and
            /// always frees the handle in finally, even if Call throws. The address is valid only
            /// for the length of the call.
            /// </summary>
            protected IntPtr CallWithPinAddr(JSDispatch type, object pinnableObject, int offset)
            {
                GCHandle objHandle = new GCHandle();
                try
                {
                    objHandle = SafeUtils.GCHandle_Alloc(pinnableObject, GCHandleType.Pinned);
                    SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + offset, SafeUtils.GCHandle_AddrOfPinnedObject(ref objHandle));
                    return Call(type);
                }
                finally
                {
                    if (objHandle.IsAllocated) SafeUtils.GCHandle_Free(ref objHandle);
                }
            }

            /// <summary>
            /// Writes the 8-byte double at ArgOffset. The number handle is the reply, and zero
            /// throws.
            /// </summary>
            public IntPtr GetJSNumber(double value)
            {
                SafeUtils.Marshal_WriteDouble(_buffer, ArgOffset, value);
                IntPtr obj = Call(JSDispatch.DoubleToNumber);
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to get JS number.");
                return obj;
            }

            /// <summary>
            /// Writes the Int32 at ArgOffset and dispatches IntToNumber. A zero reply throws.
            /// </summary>
            public IntPtr GetJSNumber(int value)
            {
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset, value);
                IntPtr obj = Call(JSDispatch.IntToNumber);
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to get JS number.");
                return obj;
            }

            /// <summary>
            /// Uses the int form when the value fits and the double form otherwise. For example, 5L
            /// goes through IntToNumber and 1L &lt;&lt; 40 through DoubleToNumber.
            /// </summary>
            public IntPtr GetJSNumber(long value)
            {
                if (value > Int32.MaxValue || value < Int32.MinValue) return GetJSNumber((double)value);
                return GetJSNumber((int)value);
            }

            /// <summary>
            /// Writes the UTF-16 length as a pointer-sized value at ArgOffset + IntPtrSize and pins
            /// the string. For a pinned string, AddrOfPinnedObject gives the address of its first
            /// character, which goes at ArgOffset. A null value throws at value.Length.
            /// </summary>
            public IntPtr GetJSString(string value)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize, new IntPtr(value.Length));
                IntPtr obj = CallWithPinAddr(JSDispatch.PointerToString, value, 0);
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to get JS string.");
                return obj;
            }

            /// <summary>
            /// Starts a fresh container map for each call, so shared or cyclic instances are
            /// recognised only within one value tree.
            /// </summary>
            public IntPtr GetJSValue(object managedVal)
            {
                KeyValueList<object, IntPtr> seenObjs = null;
                return GetJSValueInternal(managedVal, ref seenObjs);
            }

            /// <summary>
            /// Status request: the value handle goes at ArgOffset, a -1 reply means success, and
            /// the Int32 result is read from ArgOffset + IntPtrSize. GetNumberDouble, GetNumberInt,
            /// GetStringLength and GetJSValueType follow the same layout.
            /// </summary>
            public bool GetBooleanBool(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.BooleanToBool);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS boolean.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize) != 0;
            }

            public double GetNumberDouble(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.NumberToDouble);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS number.");
                // Reads an 8-byte double from the output slot, unlike the Int32 outputs of the
                // neighbouring methods.
                return SafeUtils.Marshal_ReadDouble(_buffer, ArgOffset + IntPtrSize);
            }

            public int GetNumberInt(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.NumberToInt);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS number.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize);
            }

            public int GetStringLength(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.GetStringLength);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS string length.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize);
            }

            private Gecko.GeckoWorker.ReturnStr returnStr;

            /// <summary>
            /// One ReturnStr is created lazily and reused. Its delegate's function pointer goes at
            /// ArgOffset + IntPtrSize and a zero at ArgOffset + IntPtrSize * 2. The text is then
            /// taken from returnStr.Release after a -1 reply.
            /// </summary>
            public String GetString(IntPtr val)
            {
                if (returnStr == null) returnStr = new Gecko.GeckoWorker.ReturnStr();
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize, SafeUtils.Marshal_GetFunctionPointerForDelegate(returnStr.GetDelegate()));
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, IntPtr.Zero);
                val = Call(JSDispatch.StringToPointer);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS string.");
                return returnStr.Release();
            }

            /// <summary>
            /// The engine's Int32 is cast directly, so its numbering must match JSValueType.
            /// </summary>
            public JSValueType GetJSValueType(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.GetValueType);
                if (val.ToInt32() != -1) throw PDFException.Create("Failed to get JS value type.");
                return (JSValueType)SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize);
            }

            /// <summary>
            /// Each conversion request returns a new handle. A zero reply throws. ToJSNumber,
            /// ToJSString and ToJSObject follow the same layout.
            /// </summary>
            public IntPtr ToJSBoolean(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.ValueToBoolean);
                if (val == IntPtr.Zero) throw PDFException.Create("Failed to convert JS value to boolean.");
                return val;
            }

            public IntPtr ToJSNumber(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.ValueToNumber);
                if (val == IntPtr.Zero) throw PDFException.Create("Failed to convert JS value to number.");
                return val;
            }

            public IntPtr ToJSString(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.ValueToString);
                if (val == IntPtr.Zero) throw PDFException.Create("Failed to convert JS value to string.");
                return val;
            }

            public IntPtr ToJSObject(IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = Call(JSDispatch.ValueToObject);
                if (val == IntPtr.Zero) throw PDFException.Create("Failed to convert JS value to object.");
                return val;
            }

            /// <summary>
            /// Left goes at ArgOffset and right at ArgOffset + IntPtrSize. After a -1 reply, the
            /// Int32 at ArgOffset + IntPtrSize * 2 gives the result.
            /// </summary>
            public bool StrictEquals(IntPtr left, IntPtr right)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, left);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize, right);
                left = Call(JSDispatch.StrictEquals);
                if (left.ToInt32() != -1) throw PDFException.Create("Failed to get values for strict equals.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize * 2) != 0;
            }

            public IntPtr GetGlobalObject()
            {
                IntPtr globalObj = Call(JSDispatch.GetGlobalObj);
                if (globalObj == IntPtr.Zero) throw PDFException.Create("Failed to get the global object.");
                return globalObj;
            }

            /// <summary>
            /// The object goes at ArgOffset and the pinned name at ArgOffset + IntPtrSize. The
            /// reply is the property's value handle, and zero throws.
            /// </summary>
            public IntPtr GetProperty(IntPtr val, string propName)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, val);
                val = CallWithPinAddr(JSDispatch.GetProperty, propName, IntPtrSize);
                if (val == IntPtr.Zero) throw PDFException.Create("Failed to get JS Property.");
                return val;
            }

            /// <summary>
            /// The value handle goes at ArgOffset + IntPtrSize * 2, after the pinned name slot.
            /// This is a status request, so only -1 counts as success.
            /// </summary>
            public void SetProperty(IntPtr obj, string propName, IntPtr val)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, val);
                obj = CallWithPinAddr(JSDispatch.SetProperty, propName, IntPtrSize);
                if (obj.ToInt32() != -1) throw PDFException.Create("Failed to set JS Property.");
            }

            /// <summary>
            /// After a -1 reply, the Int32 at ArgOffset + IntPtrSize * 2 is non-zero when the
            /// property exists.
            /// </summary>
            public bool HasProperty(IntPtr obj, string propName)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                obj = CallWithPinAddr(JSDispatch.HasProperty, propName, IntPtrSize);
                if (obj.ToInt32() != -1) throw PDFException.Create("Failed to detect JS Property.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize * 2) != 0;
            }

            /// <summary>
            /// Unlike the other property requests, this one replies with a handle, and zero throws.
            /// </summary>
            public IntPtr DeleteProperty(IntPtr obj, string propName)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                obj = CallWithPinAddr(JSDispatch.DeleteProperty, propName, IntPtrSize);
                if (obj == IntPtr.Zero) throw PDFException.Create("Failed to delete JS Property.");
                return obj;
            }

            /// <summary>
            /// Uses a fresh container map, so nested values share instances only within this one
            /// definition.
            /// </summary>
            public void DefineProperty(IntPtr obj, string propName, object jsVal)
            {
                KeyValueList<object, IntPtr> jsObjs = null;
                DefineJSProperty(obj, propName, jsVal, ref jsObjs);
            }

            /// <summary>
            /// Calls func with exactly argc values from args. Above 128 / IntPtrSize arguments (16
            /// on 64-bit, 32 on 32-bit) the handles are copied into a pinned managed array and a
            /// flag of 1 is sent. Otherwise they are written inline from ArgOffset + IntPtrSize + 8
            /// with flag 0. If args yields fewer or more than argc items, nothing is called and the
            /// method throws. The engine's reply is returned unchanged.
            /// </summary>
            public IntPtr CallFunc(IntPtr func, IEnumerable<IJSValue> args, int argc)
            {
                int count = 0;
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, func);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize, argc);
                if (argc > 128 / IntPtrSize)
                {
                    var argAddrs = new IntPtr[argc];
                    foreach (IJSValue arg in args)
                    {
                        // Reaching a value beyond argc sets count to -1 so the final check fails.
                        if (count >= argc)
                        {
                            count = -1;
                            break;
                        }
                        argAddrs[count] = arg.GetValue();
                        ++count;
                    }
                    if (count == argc)
                    {
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, 1);
                        func = CallWithPinAddr(JSDispatch.CallFunc, argAddrs, IntPtrSize + Int32Size * 2);
                    }
                }
                else
                {
                    // Example for argc = 3 on 64-bit: the handles go at ArgOffset + 16, + 24 and +
                    // 32, which stays inside the 128 bytes the threshold allows.
                    int off = ArgOffset + IntPtrSize + Int32Size * 2;
                    foreach (IJSValue arg in args)
                    {
                        if (count >= argc)
                        {
                            count = -1;
                            break;
                        }
                        SafeUtils.Marshal_WriteIntPtr(_buffer, off, arg.GetValue());
                        off += IntPtrSize;
                        ++count;
                    }
                    if (count == argc)
                    {
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, 0);
                        func = Call(JSDispatch.CallFunc);
                    }
                }
                if (count != argc) throw PDFException.Create("Failed to call JS function.");
                return func;
            }

            /// <summary>
            /// After a -1 reply, the outputs are read from consecutive slots: two pointers at
            /// ArgOffset + IntPtrSize and ArgOffset + IntPtrSize * 2, then an Int32 flag at
            /// ArgOffset + IntPtrSize * 3.
            /// </summary>
            public void DeconstructFuncInfo(IntPtr func, out IntPtr loadGlobalsFunc, out IntPtr jsOptionsToken, out bool isInput)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, func);
                func = Call(JSDispatch.DeconstructFuncInfo);
                if (func.ToInt32() != -1) throw PDFException.Create("Failed to deconstruct JS function info.");
                loadGlobalsFunc = SafeUtils.Marshal_ReadIntPtr(_buffer, ArgOffset + IntPtrSize);
                jsOptionsToken = SafeUtils.Marshal_ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 2);
                isInput = SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize * 3) != 0;
            }

            public IntPtr GetFieldPrototype()
            {
                IntPtr prototype = Call(JSDispatch.GetFieldPrototype);
                if (prototype == IntPtr.Zero) throw PDFException.Create("Failed to get field prototype.");
                return prototype;
            }

            /// <summary>
            /// The object handle goes at ArgOffset. A -1 reply leaves the Int32 id at ArgOffset +
            /// IntPtrSize.
            /// </summary>
            public int GetDocObjectID(IntPtr obj)
            {
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                obj = Call(JSDispatch.GetDocObjId);
                if (obj.ToInt32() != -1) throw PDFException.Create("Failed to get PDF document object ID.");
                return SafeUtils.Marshal_ReadInt32(_buffer, ArgOffset + IntPtrSize);
            }
        }

        /// <summary>
        /// Managed JS invocation class, providing callback dispatch to/from managed delegates.
        /// </summary>
        public partial class JSInvoke<CallT, ValueT> : JSInvokeBase where ValueT : class, IJSValue
        {
            /// <summary>
            /// One entry per registered delegate. Ref counts its uses, Value is the id sent to the
            /// engine as function data, and CachedValue is the JS function wrapper once one exists.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            internal struct invkDelg
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Ref;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Value;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ValueT CachedValue;
            }

            /// <summary>
            /// Makes the wrappers for handles the engine returns. Dispose disposes it together with
            /// the invoke object.
            /// </summary>
            public readonly IJSContext<ValueT> _context;
            private IJSOptions<CallT, ValueT> _options;

            /// <summary>
            /// Maps each delegate to its entry. A slot whose key is set to null is free for reuse,
            /// and its index stays encoded in the id.
            /// </summary>
            private KeyValueList<Func<CallT, object>, invkDelg> _callbacks;
            /// <summary>
            /// Holding the delegate in a field keeps its function pointer valid while the engine
            /// may call it. The pointer is computed once and then reused.
            /// </summary>
            private JsEnhNativeFunc _funcCallback;
            private IntPtr _funcCallbackPtr;

            public JSInvoke(IJSContext<ValueT> context, IJSOptions<CallT, ValueT> options)
            {
                _context = context;
                _options = options;
            }

            /// <summary>
            /// Disposes the context and drops the delegate references. RunJS calls KeepAlive just
            /// before this, so the function delegate stays reachable up to this point.
            /// </summary>
            public void Dispose()
            {
                if (_context != null) _context.Dispose();
                _writeDecimal = null;

                _funcCallback = null;
                _funcCallbackPtr = IntPtr.Zero;
            }

            public void KeepAlive()
            {
                GC.KeepAlive(_funcCallback);
            }

            /// <summary>
            /// Calls the SetUp delegate, if one is set, with a call object that has no this,
            /// arguments or data.
            /// </summary>
            public void SetUp()
            {
                if (_options.SetUp != null) _options.SetUp(_options.NewCall(this, IntPtr.Zero, IntPtr.Zero, 0, IntPtr.Zero));
            }

            /// <summary>
            /// Builds a flag word from the descriptor: bit 8 configurable, bit 9 enumerable, bit 12
            /// writable, bit 0 accessor, bit 4 managed getter id, bit 5 managed setter id. For a
            /// plain value that is not a descriptor, the flags are 0x1300 (writable, configurable,
            /// enumerable).
            /// </summary>
            public override void DefineJSProperty(IntPtr obj, string propName, object jsVal, ref KeyValueList<object, IntPtr> jsObjs)
            {
                const int DEFAULT_FLAGS = 0;
                int flags;

                if (jsVal is IJSPropertyDescriptor<CallT> desc)
                {
                    flags = DEFAULT_FLAGS;
                    if (desc.Configurable) flags |= 1 << 8;
                    if (desc.Enumerable) flags |= 1 << 9;
                    // For an accessor, each side is a raw JSGet/JSSet handle, a cached function
                    // handle, or a new id.
                    if (desc.IsAccessor)
                    {
                        int hasGet = -1;
                        int hasSet = -1;

                        Func<CallT, object> get = desc.Get;
                        IntPtr getVal;
                        // When Get is null, the raw JSGet handle is used. A non-negative
                        // Callbacks_Add result means getVal is an id, so bit 4 is set. A
                        // complemented result means getVal is already a cached function handle and
                        // is sent without the bit.
                        if (get == null)
                            getVal = desc.JSGet;
                        else if ((hasGet = Callbacks_Add(get, out getVal)) >= 0)
                            flags |= 1 << 4;

                        Func<CallT, object> set = desc.Set;
                        IntPtr setVal;
                        if (set == null)
                            setVal = desc.JSSet;
                        else if ((hasSet = Callbacks_Add(set, out setVal)) >= 0)
                            flags |= 1 << 5;

                        IntPtr funcVal = IntPtr.Zero;
                        // The shared native function pointer is sent only when at least one side
                        // is an id.
                        if ((flags & (1 << 4 | 1 << 5)) != 0)
                        {
                            if (_funcCallbackPtr == IntPtr.Zero)
                            {
                                _funcCallback = JSInvoke_FuncCallback;
                                _funcCallbackPtr = Utilities.GetFuncPtr(_funcCallback);
                            }
                            funcVal = _funcCallbackPtr;
                        }

                        SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                        // Layout: object at ArgOffset, name pointer at ArgOffset + IntPtrSize,
                        // flags plus bit 0 at ArgOffset + IntPtrSize * 2, then the getter, setter
                        // and function pointer in the next three pointer slots.
                        SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize * 2, flags | (1 << 0));
                        SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 3, getVal);
                        SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 4, setVal);
                        SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 5, funcVal);
                        obj = CallWithPinAddr(JSDispatch.DefineProperty, propName, IntPtrSize);
                        // Bookkeeping is needed only for newly issued ids. On success, the slot is
                        // re-read after the call and cached as CachedValue, so later uses of the
                        // same delegate reuse that function handle. On failure, the reference is
                        // undone and the slot is freed when it reaches zero. The same steps follow
                        // for the setter.
                        if (hasGet >= 0)
                        {
                            ref invkDelg cb = ref _callbacks.GetValue(hasGet);
                            if (obj.ToInt32() != -1)
                            {
                                if (--cb.Ref == 0) _callbacks.GetKey(hasGet) = null;
                            }
                            else
                            {
                                getVal = SafeUtils.Marshal_ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 3);
                                cb.CachedValue = _context.NewValue(getVal);
                            }
                        }
                        if (hasSet >= 0)
                        {
                            ref invkDelg cb = ref _callbacks.GetValue(hasSet);
                            if (obj.ToInt32() != -1)
                            {
                                if (--cb.Ref == 0) _callbacks.GetKey(hasSet) = null;
                            }
                            else
                            {
                                setVal = SafeUtils.Marshal_ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 4);
                                cb.CachedValue = _context.NewValue(setVal);
                            }
                        }
                        // The failure is thrown only after both sides have been cleaned up.
                        if (obj.ToInt32() != -1) throw PDFException.Create("Failed to define accessor JS Property.");
                        return;
                    }
                    // For a data descriptor, bit 12 follows Writable and the value comes from
                    // desc.Value. A null value is sent as a zero handle.
                    if (desc.Writable) flags |= 1 << 12;
                    jsVal = desc.Value;
                }
                else
                {
                    flags = DEFAULT_FLAGS | (1 << 12 | 1 << 8 | 1 << 9);
                }

                // The value is converted before the header is written, because conversion
                // dispatches through the same buffer and would overwrite the header.
                IntPtr value = (jsVal == null) ? IntPtr.Zero : GetJSValueInternal(jsVal, ref jsObjs);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, obj);
                SafeUtils.Marshal_WriteInt32(_buffer, ArgOffset + IntPtrSize * 2, flags);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 3, value);
                obj = CallWithPinAddr(JSDispatch.DefineProperty, propName, IntPtrSize);
                if (obj.ToInt32() != -1) throw PDFException.Create("Failed to define JS Property.");
            }

            /// <summary>
            /// Returns int.MinValue for a null delegate. A complemented index (~index) means the
            /// delegate already has a cached function: its count goes up and cbAddr is that
            /// function's handle. A non-negative index means cbAddr is an id that still needs a
            /// function, and the entry is either new or not yet wrapped.
            /// </summary>
            private int Callbacks_Add(Func<CallT, object> cb, out IntPtr cbAddr)
            {
                if (cb == null)
                {
                    cbAddr = IntPtr.Zero;
                    return int.MinValue;
                }
                // From the branches that follow: a result of 0 or more is an existing entry,
                // another negative result is the complement of a slot to reuse, and int.MinValue
                // means neither.
                var index = _callbacks != null ? _callbacks.IndexOfKeyPrioritized(cb, null) : int.MinValue;
                if (index >= 0)
                {
                    ref invkDelg cbVal = ref _callbacks.GetValue(index);
                    if (cbVal.CachedValue != null)
                    {
                        // Increments the count with checked arithmetic, so an overflow throws
                        // OverflowException.
                        cbVal.Ref = checked(cbVal.Ref + 1);
                        cbAddr = cbVal.CachedValue.GetValue();
                        return ~index;
                    }
                    // The entry was found but has no function yet. Its stored id is returned and
                    // the count is not changed.
                    cbAddr = cbVal.Value;
                    return index;
                }
                else if (index > int.MinValue)
                {
                    index = ~index;
                    ref invkDelg cbVal = ref _callbacks.GetValue(index);
                    // A reused slot keeps its index in the low half of the id and moves the upper
                    // half forward by one step. On 32-bit, slot 3 with old id 0x10003 gets
                    // 0x20003. An id that would be zero becomes 0x10000.
                    if (IntPtr.Size < 8)
                    {
                        int cbAddrP = index | ((cbVal.Value.ToInt32() + 0x10000) & ~0xFFFF);
                        cbAddr = new IntPtr((cbAddrP != 0) ? cbAddrP : 0x10000);
                    }
                    else
                    {
                        // On 64-bit, the split is at 32 bits, so slot 3 with old id 0x100000003
                        // gets 0x200000003.
                        long cbAddrP = ((uint)index) | ((cbVal.Value.ToInt64() + 0x100000000L) & ~0xFFFFFFFFL);
                        cbAddr = new IntPtr((cbAddrP != 0) ? cbAddrP : 0x100000000L);
                    }
                    _callbacks.GetKey(index) = cb;
                    cbVal.Value = cbAddr;
                    cbVal.Ref = 1;
                }
                else
                {
                    // A new entry's id is its index. Index 0 gets the 0x10000 bit (0x100000000 on
                    // 64-bit) so no id is zero: the first entry is 0x10000 and the second is 1. On
                    // 32-bit, registration stops once the count exceeds 0xFFFF, since an index
                    // must fit in 16 bits.
                    if (_callbacks == null) _callbacks = NewKeyValueList<Func<CallT, object>, invkDelg>();
                    if (IntPtr.Size < 8)
                    {
                        if (_callbacks.Count > 0xFFFF) throw PDFException.Create("Too many JS callbacks.");
                        cbAddr = new IntPtr(_callbacks.Count | ((_callbacks.Count != 0) ? 0x00000 : 0x10000));
                    }
                    else
                    {
                        cbAddr = new IntPtr(((uint)_callbacks.Count) | ((_callbacks.Count != 0) ? 0x00000000L : 0x100000000L));
                    }
                    index = _callbacks.Count;
                    invkDelg cbEntry = new invkDelg
                    {
                        Value = cbAddr,
                        Ref = 1,
                    };
                    _callbacks.Add(cb, cbEntry);
                }
                return index;
            }

            /// <summary>
            /// Frees the slot whatever its count, so later lookups for this delegate find no entry.
            /// </summary>
            public void DisposeOfCallback(Func<CallT, object> cb)
            {
                int index = (cb == null || _callbacks == null) ? -1 : _callbacks.IndexOfKey(cb);
                if (index < 0) return;
                _callbacks.GetValue(index).Ref = 0;
                _callbacks.GetKey(index) = null;
            }

            /// <summary>
            /// Drops one use and frees the slot when the count reaches zero or below.
            /// </summary>
            public void DecrementCallbackRefCount(Func<CallT, object> cb)
            {
                int index = (cb == null || _callbacks == null) ? -1 : _callbacks.IndexOfKey(cb);
                if (index < 0) return;
                if (--_callbacks.GetValue(index).Ref <= 0) _callbacks.GetKey(index) = null;
            }

            /// <summary>
            /// Wraps cb as a JS function. A null cb gives null, an already wrapped cb gives its
            /// cached wrapper, and otherwise a CreateFunc request is sent with the id at ArgOffset,
            /// the shared function pointer next, and a zero data slot.
            /// </summary>
            public ValueT CreateFunc(Func<CallT, object> cb)
            {
                var index = Callbacks_Add(cb, out IntPtr funcVal);
                if (index < 0)
                {
                    return (index > int.MinValue) ? _callbacks.GetValue(~index).CachedValue : null;
                }

                if (_funcCallbackPtr == IntPtr.Zero)
                {
                    _funcCallback = JSInvoke_FuncCallback;
                    _funcCallbackPtr = Utilities.GetFuncPtr(_funcCallback);
                }
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset, funcVal);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 1, _funcCallbackPtr);
                SafeUtils.Marshal_WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, IntPtr.Zero);
                IntPtr func = Call(JSDispatch.CreateFunc);
                // The entry is fetched by index after the call. On failure, the reference taken by
                // Callbacks_Add is undone so the slot can be reused.
                ref invkDelg cb2 = ref _callbacks.GetValue(index);
                if (func == IntPtr.Zero)
                {
                    if (--cb2.Ref == 0)
                        _callbacks.GetKey(index) = null;
                    throw PDFException.Create("Failed to create JS function.");
                }
                return cb2.CachedValue = _context.NewValue(func);
            }
        }

        /// <summary>Type of callback.</summary>
        private enum InvokeType
        {
            /// <summary>
            /// Read from offset 0 of the callback data in RunJS. The numbers are shared with the
            /// engine.
            /// </summary>
            SetReturn = 0,
            Call = 1,
            SetGlobals = 2,
        }

        /// <summary>Data types.</summary>
        public enum DataType
        {
            /// <summary>
            /// RunJS checks these tags in callback payloads, and Marshal_FillArray sends them as
            /// the element type. Void also marks batches of value handles.
            /// </summary>
            Void = 0,
            SByte = 1,
            Byte = 2,
            Int16 = 3,
            UInt16 = 4,
            Int32 = 5,
            UInt32 = 6,
            Int64 = 7,
            UInt64 = 8,
            Single = 9,
            Double = 10,
            String = 11,
            IntPtr = 12,
        }

        /// <summary>
        /// List of <see cref="IJSValue" /> implementations.
        /// </summary>
        public abstract partial class JSValueList<T> : IList<T> where T : class, IJSValue
        {
            /// <summary>
            /// The pointer to the engine's contiguous array of value handles, and its length.
            /// _wrappers caches wrappers by position when it has been allocated.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IntPtr _listBegin;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _listCount;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private T[] _wrappers;

            /// <summary>Contructs a value list from a list pointer and item count.</summary>
            /// <param name="list">Pointer to the beginning of the list.</param> 
            /// <param name="count">Number of items in the list.</param>
            protected JSValueList(IntPtr list, int count)
            {
                // The memory is not copied, so list must stay valid for as long as the list is
                // read.
                _listBegin = list;
                _listCount = count;
            }

            /// <summary>
            /// Each element is one pointer-sized handle, so item p sits at byte p * IntPtrSize.
            /// </summary>
            private static int IPtrStride() { return JSInvokeBase.IntPtrSize; }
            protected abstract T NewValue(IntPtr val);

            /// <summary>Gets the number of items in the list.</summary>
            public int Count
            {
                get { return _listCount; }
            }
            /// <summary>Gets whether or not the list is read-only.</summary>
            /// <return>Always returns <c>true</c>.</return>
            bool ICollection<T>.IsReadOnly
            {
                get { return true; }
            }

            /// <summary>Gets the item at the specified zero-based index.</summary>
            public T this[int index]
            {
                get
                {
                    // Accepts only 0 to Count - 1 and throws ArgumentOutOfRangeException
                    // otherwise. The setter always throws because the list is read-only.
                    if (index < 0 || index >= _listCount) throw new ArgumentOutOfRangeException("index", index, "out of bounds");
                    return GetValueAt(index);
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>Checks whether or not the list contains the specified value.</summary>
            public bool Contains(T item)
            {
                return IndexOf(item) >= 0;
            }

            /// <summary>Gets the zero-based index of the specified item.</summary>
            public int IndexOf(T item)
            {
                // Scans in order and returns the first match, or -1. A cached wrapper is compared
                // with Equals, and otherwise the raw handle is compared with item's value. A null
                // item matches a zero handle.
                for (int p = 0; p < _listCount; ++p)
                {
                    // N.B. Avoid creating wrappers if we haven't yet had to call Item.
                    bool match;
                    if (_wrappers != null && _wrappers[p] != null)
                        match = item != null && item.Equals(_wrappers[p]);
                    else
                        match = SafeUtils.Marshal_ReadIntPtr(_listBegin, IPtrStride() * p) == ((item == null) ? IntPtr.Zero : item.GetValue());
                    if (match)
                    {
                        // When the cache exists, a matching item is stored in it so later lookups
                        // at that position use Equals.
                        if (_wrappers != null && _wrappers[p] == null && item != null) _wrappers[p] = item;
                        return p;
                    }
                }
                return -1;
            }

            /// <summary>Copies the values of the list to an array, beginning at the specified index. 
            /// </summary>
            public void CopyTo(T[] array, int arrayIndex)
            {
                if (array == null) throw new ArgumentNullException("array");
                // Needs room for every item from arrayIndex on. A 10-slot array at index 7 holds
                // 3, so a 4-item list throws.
                if (arrayIndex < 0 || (array.Length - arrayIndex) < _listCount) throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "out of bounds");
                for (int i = 0; i < _listCount; ++i)
                    array[arrayIndex + i] = GetValueAt(i);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            public IEnumerator<T> GetEnumerator()
            {
                return new Enumt(this);
            }

            /// <summary>
            /// Mutating members throw NotSupportedException, matching IsReadOnly being true.
            /// </summary>
            void ICollection<T>.Add(T item)
            {
                throw new NotSupportedException();
            }
            void ICollection<T>.Clear()
            {
                throw new NotSupportedException();
            }
            bool ICollection<T>.Remove(T item)
            {
                throw new NotSupportedException();
            }
            void IList<T>.Insert(int index, T item)
            {
                throw new NotSupportedException();
            }
            void IList<T>.RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Reads items through the list on each Current access and holds no copy of its own.
            /// </summary>
            internal sealed class Enumt : IEnumerator<T>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private JSValueList<T> _list;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _pos;

                public Enumt(JSValueList<T> list)
                {
                    _list = list;
                    _pos = -1;
                }
                void IDisposable.Dispose() { }

                public T Current
                {
                    get
                    {
                        if (_pos < 0 || _pos >= _list._listCount) throw new InvalidOperationException();
                        return _list.GetValueAt(_pos);
                    }
                }
                object System.Collections.IEnumerator.Current { get { return Current; } }

                public void Reset()
                {
                    _pos = -1;
                }

                public bool MoveNext()
                {
                    // For a list of 2, calls advance the position to 0, 1 and 2 and return true,
                    // true, false. Once the position equals the count it stops moving, so later
                    // calls keep returning false.
                    if (_pos < (_list._listCount) && ++_pos < _list.Count) return true;
                    return false;
                }
            }
        }

        /// <summary>Interface for a context object that belongs to a <see cref="IJSValue" />.</summary>
        public interface IJSContext<ValueT> where ValueT : class, IJSValue
        {
            /// <summary>Method that is called when the invocation is being disposed.</summary>
            void Dispose();
            /// <summary>Method that is called to create a new JS value.</summary>
            ValueT NewValue(IntPtr value);
        }
        /// <summary>Interface for a native JS bridge.</summary>
        public interface IJSOptions<CallT, ValueT> where ValueT : class, IJSValue
        {
            /// <summary>Whether or not to load the globals.</summary> 
            bool LoadGlobals { get; }
            /// <summary>Delegate that is called to set up the global JS object.</summary> 
            Func<CallT, object> SetUp { get; }

            /// <summary>Method that is called to create a native caller proxy.</summary> 
            JSInvoke<CallT, ValueT> NewInvoke(object options);
            /// <summary>Method that is called to create a managed call instance.</summary> 
            CallT NewCall(JSInvoke<CallT, ValueT> invoke, IntPtr thisV, IntPtr args, ushort argc, IntPtr data);
        }
        /// <summary>Interface for a native JS wrapper around a property that can be defined.</summary> 
        public interface IJSPropertyDescriptor<CallT>
        {
            /// <summary>Whether or not the property has accessor functions.</summary> 
            bool IsAccessor { get; }

            /// <summary>Whether or not property descriptor may be changed.</summary> 
            bool Configurable { get; }
            /// <summary>Whether or not this property shows up during enumeration of the object's properties.</summary> 
            bool Enumerable { get; }
            /// <summary>Whether or not value can be changed with an assignment operator.</summary> 
            bool Writable { get; }
            /// <summary>Value retrieved by a get access, or stored in a set access.</summary> 
            object Value { get; }

            /// <summary>Getter delegate.</summary> 
            Func<CallT, object> Get { get; }
            /// <summary>Setter delegate.</summary> 
            Func<CallT, object> Set { get; }

            /// <summary>Getter object.</summary> 
            IntPtr JSGet { get; }
            /// <summary>Setter object.</summary> 
            IntPtr JSSet { get; }
        }
        /// <summary>Interface for all JS values.</summary> 
        public interface IJSValue
        {
            /// <summary>JS type code {undefined, null or value}.</summary> 
            TypeCodeT TypeCode { get; }
            /// <summary>Gets the pointer to the JS value.</summary> 
            /// <returns>A pointer to the wrapped JS value.</returns>
            IntPtr GetValue();

            /// <summary>Type code for one of undefined, null and value.</summary>
            public enum TypeCodeT
            {
                /// <summary>
                /// GetJSValueInternal maps Undefined and Null to the cached handles and Value to
                /// GetValue. Any other code throws.
                /// </summary>
                Undefined = 0,
                Null = 1,
                Value = 2
            }
        }
        /// <summary>Type of value instance.</summary>
        public enum JSValueType
        {
            /// <summary>
            /// GetJSValueType casts the engine's Int32 directly to this type, so these numbers must
            /// match the engine's.
            /// </summary>
            Undefined = 0,
            Null = 1,
            Number = 2,
            String = 3,
            Boolean = 4,
            Object = 5,
            Function = 6,
            Error = 7,
            Array = 8,
            Symbol = 9,
            ArrayBuffer = 10,
            TypedArray = 11,
            DataView = 12
        }
    }
}
