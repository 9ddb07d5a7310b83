/*
 * Bridges managed values and callbacks to a native JavaScript engine reached through NDoc. RunJS
 * hands a script to the document through SetInfo together with a managed callback. That callback
 * answers messages that report the script result, ask whether to load globals, or hand over the
 * function and info pointers from which a JSInvoke is built. JSInvokeBase talks to the engine
 * through one shared native buffer: each operation writes its arguments after an 8-byte header,
 * Call writes a dispatch code and invokes the engine, and the reply is either a handle, where zero
 * means failure, or -1 for success with outputs read back from the buffer. Because every operation
 * reuses that buffer, outputs must be read before the next call. JSInvoke adds property definition
 * and a slot table that lets engine functions call managed delegates, and JSValueList wraps a
 * native array of value handles as a read-only list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {
	internal static partial class JSUtils {
		/// <summary>
		/// Runs js against doc and returns the string the engine reports through the ExecuteJS
		/// message, or null if none arrives or its text pointer is zero. Any JSInvoke created by a
		/// CreateFunc message lives only for this call and is disposed before returning.
		/// </summary>
		static public string RunJS<CallT, ValueT>(NDoc doc, string js, IJSOptions<CallT, ValueT> options, object newInvokeArg) where ValueT : class, IJSValue {
			ChakraCore.TryLoad();
			string jsResult = null;
			var jsInvoke = default(JSInvoke<CallT, ValueT>);
			// Messages arrive as a block at pm: a CallbackType at offset 0, a DataType at offset 4
			// that must match what each message expects, and arguments from offset 8. Results
			// leave through the captured locals.
			var managedDelegate = new CallSentry(new ManagedDelegate((nint cbState, nint pm) => {
				static void checkType(nint p, int offset, DataType dataType) {
					if (Marshal.ReadInt32(p, offset) != (int)dataType) throw new ArgumentException("Arguments 1 Type Error");
				}

				var type = (CallbackType)Marshal.ReadInt32(pm);

				int typeOffset = JSInvokeBase.Int32Size;
				int argOffset = JSInvokeBase.Int32Size * 2;

				switch (type) {
					case CallbackType.ExecuteJS:
						checkType(pm, typeOffset, DataType.Void);
						// ExecuteJS carries an Int32 length at offset 8 and the text pointer right
						// after it at offset 12; the length counts UTF-16 units, as PtrToStringUni
						// reads it.
						var p2 = Marshal.ReadIntPtr(pm, argOffset + JSInvokeBase.Int32Size);
						if (p2 != IntPtr.Zero) {
							int length2 = Marshal.ReadInt32(pm, argOffset);
							jsResult = Marshal.PtrToStringUni(p2, length2);
						} else {
							jsResult = null;
						}
						break;
					case CallbackType.CreateFunc:
						checkType(pm, typeOffset, DataType.Void);
						// CreateFunc carries the engine function pointer and then a pointer to the
						// info and buffer pair that Init reads; both must be non-zero.
						var func = Marshal.ReadIntPtr(pm, argOffset);
						if (func == IntPtr.Zero) throw new ArgumentNullException();
						var info = Marshal.ReadIntPtr(pm, argOffset + JSInvokeBase.IntPtrSize);
						if (info == IntPtr.Zero) throw new ArgumentNullException();
						// The invoke is built, bound and set up in this order because SetUp runs
						// the options' set-up delegate, which may call into the engine and so
						// needs the buffer from Init.
						jsInvoke = options.NewInvoke(newInvokeArg);
						jsInvoke.Init(new GFunc(func), info);
						jsInvoke.SetUp();
						jsInvoke.KeepAlive();
						break;
					case CallbackType.LoadGlobals:
						checkType(pm, typeOffset, DataType.Int32);
						// LoadGlobals is answered in place: the reply overwrites the argument
						// slot, 1 to load and 0 not to.
						Marshal.WriteInt32(pm, argOffset, options.LoadGlobals ? 1 : 0);
						break;
				}
			}));
			// The messages handled above are expected while this call runs; jsResult and jsInvoke
			// are read only once it returns.
			doc.SetInfo(doc.Root, "Plugs" + managedDelegate.GetCallbackDataString(), js);
			// Both KeepAlive calls come after SetInfo so the managed callback and the
			// engine-facing delegate stay reachable for the whole call; only then are the invoke
			// and its context disposed.
			managedDelegate.KeepAlive();
			if (jsInvoke != null) {
				jsInvoke.KeepAlive();
				jsInvoke.Dispose();
			}
			return jsResult;
		}

		/// <summary>
		/// Message kinds read from offset 0 of the block that RunJS's callback receives.
		/// </summary>
		enum CallbackType {
			ExecuteJS = 0,
			CreateFunc = 1,
			LoadGlobals = 2
		}

		/// <summary>
		/// Element and argument type codes written into the buffer's data type field and checked by
		/// RunJS; Void selects the form where each element is a value handle rather than raw data.
		/// </summary>
		public enum DataType {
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
			IntPtr = 12
		}

		/// <summary>
		/// Shared plumbing for one engine session: the function and info pair from Init, the native
		/// buffer all calls share, and cached converter delegates. Every operation follows one
		/// pattern: write arguments at ArgOffset, call Call, then check a returned handle or a -1
		/// status.
		/// </summary>
		public abstract class JSInvokeBase {
			internal static readonly int IntPtrSize = Marshal.SizeOf(typeof(nint));
			internal static readonly int Int32Size = Marshal.SizeOf(typeof(int));

			GFunc _func;
			nint _info;

			/// <summary>
			/// Native scratch buffer from Init: offset 0 holds the dispatch code, offset 4 a zero,
			/// and arguments and outputs start at ArgOffset.
			/// </summary>
			protected nint _buffer;

			/// <summary>
			/// Cached engine constants, fetched on first use by the properties below; zero means
			/// not fetched yet.
			/// </summary>
			protected nint _undefinedV;
			protected nint _nullV;
			protected nint _trueV;
			protected nint _falseV;

			/// <summary>
			/// Kept in a field so one ReturnStr is reused by every GetString call on this instance.
			/// </summary>
			GeckoWorker.ReturnStr _retStr;

			/// <summary>
			/// Element writers for the batched array path, created on first use and then reused.
			/// </summary>
			Action<nint, int, sbyte> _sbyteOut;
			Action<nint, int, byte> _byteOut;
			Action<nint, int, short> _shortOut;
			Action<nint, int, ushort> _ushortOut;
			Action<nint, int, int> _int32Out;
			Action<nint, int, uint> _uint32Out;
			Action<nint, int, long> _longOut;
			Action<nint, int, ulong> _ulongOut;
			Action<nint, int, float> _floatOut;
			Action<nint, int, double> _doubleOut;
			/// <summary>
			/// Writes one decimal as a JS number handle and returns Void, so the batch is sent as
			/// handles.
			/// </summary>
			protected Func<nint, int, decimal, DataType> _writeDecimal;

			/// <summary>
			/// Defines property name on object handle v; objList carries the instances already
			/// converted in the current call tree.
			/// </summary>
			public abstract void DefineJSProperty(nint v, string name, object value, ref KeyValueList<object, nint> objList);

			/// <summary>
			/// pm points at two pointers, the info value and then the native buffer; without a
			/// buffer no call can be made.
			/// </summary>
			public void Init(GFunc func, nint pm) {
				_func = func;
				_info = Marshal.ReadIntPtr(pm);
				_buffer = Marshal.ReadIntPtr(pm, IntPtrSize);
				if (_buffer == IntPtr.Zero) throw new ArgumentNullException("buffer");
			}

			/// <summary>
			/// Arguments start after the 8-byte header of dispatch code and a zero Int32.
			/// </summary>
			protected int ArgOffset => Int32Size * 2;

			/// <summary>
			/// Each constant is requested once; a zero reply throws instead of being cached.
			/// </summary>
			public nint UndefinedV {
				get {
					if (_undefinedV == IntPtr.Zero && (_undefinedV = Call(JSDispatch.GetUndefinedValue)) == IntPtr.Zero) throw PDFException.Create("!undefinedV");
					return _undefinedV;
				}
			}
			public nint NullV {
				get {
					if (_nullV == IntPtr.Zero && (_nullV = Call(JSDispatch.GetNullValue)) == IntPtr.Zero) throw PDFException.Create("!nullV");
					return _nullV;
				}
			}
			public nint TrueV {
				get {
					if (_trueV == IntPtr.Zero && (_trueV = Call(JSDispatch.GetTrueValue)) == IntPtr.Zero) throw PDFException.Create("!trueV");
					return _trueV;
				}
			}
			public nint FalseV {
				get {
					if (_falseV == IntPtr.Zero && (_falseV = Call(JSDispatch.GetFalseValue)) == IntPtr.Zero) throw PDFException.Create("!falseV");
					return _falseV;
				}
			}

			/// <summary>
			/// Lists keyed with the ReferenceEquality comparer, so lookups use it rather than the
			/// key type's own Equals.
			/// </summary>
			protected static KeyValueList<TKey, TValue> NewKeyValueList<TKey, TValue>() where TKey: class {
				return new KeyValueList<TKey, TValue> {
					KeyComparer = new ReferenceEquality<TKey>()
				};
			}

			/// <summary>
			/// Creates the identity list lazily, so a conversion that meets no object or array
			/// never allocates it.
			/// </summary>
			protected void MakeObjList(ref KeyValueList<object, nint> objList) {
				if (objList == null) objList = NewKeyValueList<object, nint>();
			}

			/// <summary>
			/// Converts a non-null managed value to an engine handle by dispatching on its
			/// TypeCode; value.GetType() needs a non-null value. DateTime and objects of unmatched
			/// types fall through to a zero handle, which the caller receives as is.
			/// </summary>
			protected virtual nint GetJSValueInternal(object value, ref KeyValueList<object, nint> objList) {
				nint v;
				int ix;

				switch (Type.GetTypeCode(value.GetType())) {
					case TypeCode.Empty:
						break;
					case TypeCode.Object:
						// IJSValue wrappers map Undefined and Null to the cached constants and
						// pass a Value's own handle through unchanged.
						if (value is IJSValue jsValue) {
							switch (jsValue.TypeCode) {
								case IJSValue.TypeCodeT.Undefined:
									return UndefinedV;
								case IJSValue.TypeCodeT.Null:
									return NullV;
								case IJSValue.TypeCodeT.Value:
									if ((v = jsValue.GetValue()) == IntPtr.Zero) throw new ArgumentException("Invalid IJSValue");
									return v;
								default:
									throw new ArgumentException("Invalid IJSValue");
							}
						} else if (value is IEnumerable<KeyValuePair<string, object>> dict) {
							// A dictionary already converted in this call tree returns its earlier
							// handle, so shared or cyclic references keep one JS object.
							ix = objList == null ? -1 : objList.IndexOfKey(dict);
							if (ix >= 0) return objList[ix].Value;
							v = CreateObj();
							// Registered before its properties, so a cycle back to it reuses v.
							MakeObjList(ref objList);
							objList.Add(value, v);
							foreach (var kv in dict) {
								if (kv.Key == null) throw new ArgumentNullException();
								if (kv.Value == null) throw new ArgumentNullException();
								DefineJSProperty(v, kv.Key, kv.Value, ref objList);
							}

							return v;
						} else if (value is IEnumerable<sbyte> bs && value.GetType() != typeof(byte[])) {
							ix = objList == null ? -1 : objList.IndexOfKey(bs);
							if (ix >= 0) return objList[ix].Value;
							// The array is created at its known length before its elements are
							// set; a non-negative second argument makes CreateArr request a typed
							// array.
							v = CreateArr(getArrayCount(bs), 0);
							if (_sbyteOut == null) _sbyteOut = asbyteout;
							// 128 one-byte elements fill the 128-byte batch that each fixed-size
							// branch uses: 64 shorts, 32 ints or floats, 16 longs or doubles.
							setArrayIndexedProperties(DataType.SByte, v, bs, 128, Marshal.SizeOf(typeof(sbyte)), _sbyteOut, null);

							// Unlike dictionaries, arrays are registered only after their elements
							// are written.
							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<byte> b) {
							ix = objList == null ? -1 : objList.IndexOfKey(b);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(b), 1);
							if (_byteOut == null) _byteOut = Marshal.WriteByte;
							setArrayIndexedProperties(DataType.Byte, v, b, 128, Marshal.SizeOf(typeof(byte)), _byteOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<short> i16 && value.GetType() != typeof(ushort[])) {
							ix = objList == null ? -1 : objList.IndexOfKey(i16);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(i16), 3);
							if (_shortOut == null) _shortOut = Marshal.WriteInt16;
							setArrayIndexedProperties(DataType.Int16, v, i16, 64, Marshal.SizeOf(typeof(short)), _shortOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<ushort> u16) {
							ix = objList == null ? -1 : objList.IndexOfKey(u16);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(u16), 4);
							if (_ushortOut == null) _ushortOut = asushortout;
							setArrayIndexedProperties(DataType.UInt16, v, u16, 64, Marshal.SizeOf(typeof(ushort)), _ushortOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<int> i32 && value.GetType() != typeof(uint[])) {
							ix = objList == null ? -1 : objList.IndexOfKey(i32);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(i32), 5);
							if (_int32Out == null) _int32Out = Marshal.WriteInt32;
							setArrayIndexedProperties(DataType.Int32, v, i32, 32, Int32Size, _int32Out, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<uint> u32) {
							ix = objList == null ? -1 : objList.IndexOfKey(u32);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(u32), 6);
							if (_uint32Out == null) _uint32Out = asuintout;
							setArrayIndexedProperties(DataType.UInt32, v, u32, 32, Int32Size, _uint32Out, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<long> i64 && value.GetType() != typeof(ulong[])) {
							ix = objList == null ? -1 : objList.IndexOfKey(i64);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(i64), 8);
							if (_longOut == null) _longOut = Marshal.WriteInt64;
							setArrayIndexedProperties(DataType.Int64, v, i64, 16, Marshal.SizeOf(typeof(long)), _longOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<ulong> u64) {
							ix = objList == null ? -1 : objList.IndexOfKey(u64);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(u64), 8);
							if (_ulongOut == null) _ulongOut = asulongout;
							setArrayIndexedProperties(DataType.UInt64, v, u64, 16, Marshal.SizeOf(typeof(ulong)), _ulongOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<float> f) {
							ix = objList == null ? -1 : objList.IndexOfKey(f);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(f), 7);
							if (_floatOut == null) _floatOut = SafeUtils.Marshal_WriteSingle;
							setArrayIndexedProperties(DataType.Single, v, f, 32, Marshal.SizeOf(typeof(float)), _floatOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<double> d) {
							ix = objList == null ? -1 : objList.IndexOfKey(d);
							if (ix >= 0) return objList[ix].Value;
							v = CreateArr(getArrayCount(d), 8);
							if (_doubleOut == null) _doubleOut = SafeUtils.Marshal_WriteDouble;
							setArrayIndexedProperties(DataType.Double, v, d, 16, Marshal.SizeOf(typeof(double)), _doubleOut, null);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<decimal> dm) {
							ix = objList == null ? -1 : objList.IndexOfKey(dm);
							if (ix >= 0) return objList[ix].Value;
							// Decimals are not sent as raw data: each becomes a JS number handle
							// of IntPtrSize bytes, so the handler form with DataType.Void is used.
							v = CreateArr(getArrayCount(dm), 8);
							if (_writeDecimal == null) _writeDecimal = awritedecimal;
							setArrayIndexedProperties(DataType.Void, v, dm, 16, IntPtrSize, null, _writeDecimal);

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						} else if (value is IEnumerable<object> array) {
							ix = objList == null ? -1 : objList.IndexOfKey(array);
							if (ix >= 0) return objList[ix].Value;
							// -1 asks CreateArr for a plain array rather than a typed one.
							v = CreateArr(getArrayCount(array), -1);

							nint[] buf = null;
							nint bufAddr = IntPtr.Zero;
							int bufCount = 0;
							int ct = 0;

							foreach (var i in array) {
								if (i == null) throw new ArgumentNullException();
								if (buf == null) {
									// Batches of 16 handles, which is 128 bytes on a 64-bit
									// process.
									buf = new nint[1 << 4];
									// The handles are staged past the target, offset, count,
									// data type and flag fields. The recursive conversion above
									// can overwrite the buffer's argument area, so each batch is
									// copied in only right before the call that uses it.
									bufAddr = IntPtr.Add(_buffer, ArgOffset + IntPtrSize + Int32Size * (1 + 1 + 2));
								}
								// Converting the element may run further engine calls that reuse
								// _buffer, which is why handles are gathered in buf first.
								buf[ct] = GetJSValueInternal(i, ref objList);
								// A full batch is sent at once; bufCount is the JS index where the
								// batch starts, e.g. the second batch of 16 starts at 16.
								if (++ct >= buf.Length) {
									Marshal.Copy(buf, 0, bufAddr, ct);
									setArrayIndexedProperty(DataType.Void, v, bufCount, ct);
									bufCount += ct;
									ct = 0;
								}
							}
							// Sends the final partial batch, e.g. 5 handles for a 21-element
							// sequence.
							if (ct > 0) {
								Marshal.Copy(buf, 0, bufAddr, ct);
								setArrayIndexedProperty(DataType.Void, v, bufCount, ct);
							}

							MakeObjList(ref objList);
							objList.Add(value, v);

							return v;
						}
						break;
					case TypeCode.Boolean:
						// Booleans use the cached true and false constants rather than a
						// conversion call.
						return (bool)value ? TrueV : FalseV;
					case TypeCode.Char:
						// A char becomes a one-character string.
						return GetJSString(value.ToString());
					case TypeCode.SByte:
						return GetJSNumber((int)(sbyte)value);
					case TypeCode.Byte:
						return GetJSNumber((int)(byte)value);
					case TypeCode.Int16:
						return GetJSNumber((int)(short)value);
					case TypeCode.UInt16:
						return GetJSNumber((int)(ushort)value);
					case TypeCode.Int32:
						return GetJSNumber((int)value);
					case TypeCode.UInt32:
						uint uintValue = (uint)value;
						// Values up to int.MaxValue go as Int32; larger ones, e.g. 3000000000, go
						// through GetJSNumber(long), which sends them as a double.
						if (uintValue <= 0x7FFFFFFFu) return GetJSNumber((int)uintValue);
						return GetJSNumber((long)uintValue);
					case TypeCode.Int64:
						return GetJSNumber((long)value);
					case TypeCode.UInt64:
						ulong ulongValue = (ulong)value;
						// Only values that fit an int go as Int32; larger ones become the nearest
						// double, which can lose precision above 2^53.
						if (ulongValue <= 0x7FFFFFFFu) return GetJSNumber((int)ulongValue);
						return GetJSNumber((double)ulongValue);
					case TypeCode.Single:
						return GetJSNumber((double)(float)value);
					case TypeCode.Double:
						return GetJSNumber((double)value);
					case TypeCode.Decimal:
						decimal decimalValue = (decimal)value;
						// Decimals go as Int32 only when whole and within int range: 7m becomes
						// the int 7, while 2.5m or 3000000000m become doubles.
						if (decimalValue > int.MaxValue || decimalValue < int.MinValue || decimalValue != decimal.Truncate(decimalValue)) return GetJSNumber((double)decimalValue);
						return GetJSNumber(decimal.ToInt32(decimalValue));
					case TypeCode.DateTime:
						break;
					case TypeCode.String:
						return GetJSString(value.ToString());
				}
				// A zero handle marks a value with no conversion.
				return IntPtr.Zero;
			}

			/// <summary>
			/// Returns a new empty engine object; a zero reply throws.
			/// </summary>
			public nint CreateObj() {
				var v = Call(JSDispatch.CreateObj);
				if (v == IntPtr.Zero) throw PDFException.Create("!CreateObj");
				return v;
			}

			/// <summary>
			/// Writes the element count, and for a non-negative type also the type code after it,
			/// then asks for a typed or a plain array.
			/// </summary>
			private nint CreateArr(int count, int type) {
				var v = default(nint);
				Marshal.WriteInt32(_buffer, ArgOffset, count);
				if (type >= 0) {
					Marshal.WriteInt32(_buffer, ArgOffset + Int32Size, type);
					v = Call(JSDispatch.CreateTypedArr);
				} else {
					v = Call(JSDispatch.CreateArr);
				}
				if (v == IntPtr.Zero) throw PDFException.Create("!CreateArr");
				return v;
			}

			/// <summary>
			/// Uses the collection's Count when there is one; a lazily enumerated sequence gives 0,
			/// so its array is created with length 0.
			/// </summary>
			int getArrayCount<T>(IEnumerable<T> values) {
				return Math.Max(0, (values as ICollection<T>)?.Count ?? (values as IReadOnlyCollection<T>)?.Count ?? 0);
			}

			/// <summary>
			/// Marshal has no signed-byte or unsigned writers, so these reinterpret the bits as the
			/// same-sized signed write; sbyte -1 is written as byte 0xFF.
			/// </summary>
			static void asbyteout(nint p, int offset, sbyte v) { Marshal.WriteByte(p, offset, (byte)v); }
			static void asushortout(nint p, int offset, ushort v) { Marshal.WriteInt16(p, offset, (short)v); }
			static void asuintout(nint p, int offset, uint v) { Marshal.WriteInt32(p, offset, (int)v); }
			static void asulongout(nint p, int offset, ulong v) { Marshal.WriteInt64(p, offset, (long)v); }

			/// <summary>
			/// Whole decimals within int range become Int32 numbers and others doubles, as in
			/// GetJSValueInternal; the handle is stored at p plus offset.
			/// </summary>
			DataType awritedecimal(nint p, int offset, decimal v) {
				Marshal.WriteIntPtr(p, offset, v <= int.MaxValue && v >= int.MinValue && v == decimal.Truncate(v) ? GetJSNumber(decimal.ToInt32(v)) : GetJSNumber((double)v));
				return DataType.Void;
			}

			/// <summary>
			/// Fills jsArray from values. A real T[] of a raw type is sent in one call by its
			/// pinned address; any other sequence, and any handle-based element type, is written
			/// inline into _buffer in batches of maxPerCall. A status of -1 means success, and any
			/// other reply throws once sending stops.
			/// </summary>
			private void setArrayIndexedProperties<T>(DataType dataType, nint jsArray, IEnumerable<T> values, int maxPerCall, int size, Action<nint, int, T> callback, Func<nint, int, T, DataType> handler) {
				bool failed;
				if (dataType != DataType.Void && values is T[] arr) {
					if (arr.Length == 0) return;
					// Header: target at ArgOffset, start index after it, then count, data type,
					// and a flag that is 1 when the data is reached through a pointer and 0 when
					// it follows inline.
					Marshal.WriteIntPtr(_buffer, ArgOffset, jsArray);
					Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize, 0);
					Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, arr.Length);
					Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 2, (int)dataType);
					Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 3, 1);
					// The pinned address goes into the first slot after the header, where inline
					// data would otherwise start; the array stays pinned only until the call
					// returns.
					jsArray = CallWithPinAddr(JSDispatch.SetIndexedProperties, arr, IntPtrSize + Int32Size * (1 + 1 + 2));
					// The returned value is used as a status here: -1 means success.
					failed = ((IntPtr)jsArray).ToInt32() != -1;
				} else {
					failed = false;
					// Inline data starts after the header; on a 64-bit process that is 8 + 8 + 16
					// = 32 bytes into the buffer.
					int addr = ArgOffset + IntPtrSize + Int32Size * (1 + 1 + 2);
					int offset = 0, i = 0;
					foreach (var v in values) {
						if (callback != null) {
							callback(_buffer, addr, v);
						} else {
							// The handler reports the data type its writes used, so the batch is
							// sent in that form.
							dataType = handler(_buffer, addr, v);
						}
						addr += size;
						if (++i >= maxPerCall) {
							failed = setArrayIndexedProperty(dataType, jsArray, offset, i);
							if (failed) break;
							offset += i;
							// Rewinds to the start of the data area so the next batch overwrites
							// the one just sent.
							addr -= size * i;
							i = 0;
						}
					}
					// Sends what remains, e.g. 40 ints go as batches of 32 and 8.
					if (!failed && i > 0) failed = setArrayIndexedProperty(dataType, jsArray, offset, i);
				}
				if (failed) throw PDFException.Create("SetIndexedProperties");
			}

			/// <summary>
			/// Sends count staged elements starting at JS index offset; Void staging holds value
			/// handles and goes to SetIndexedProperty, raw data to SetIndexedProperties. Returns
			/// true on failure.
			/// </summary>
			bool setArrayIndexedProperty(DataType dataType, nint target, int offset, int count) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, target);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize, offset);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, count);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 2, (int)dataType);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size * 3, 0);
				target = Call(dataType == DataType.Void ? JSDispatch.SetIndexedProperty : JSDispatch.SetIndexedProperties);
				return ((IntPtr)target).ToInt32() != -1;
			}

			/// <summary>
			/// Every engine request passes through here: dispatch code at offset 0, a zero at
			/// offset 4, then the engine call with the function and info from Init. Arguments must
			/// already be in place, and outputs must be read before the next Call overwrites them.
			/// </summary>
			protected nint Call(JSDispatch dispatch) {
				Marshal.WriteInt32(_buffer, (int)dispatch);
				Marshal.WriteInt32(_buffer, Int32Size, 0);

				return NDoc.GenericCallback(_func, _info);
			}
			/// <summary>
			/// Pins v, stores its address at ArgOffset plus offset and makes the call; the handle
			/// is freed in finally, so the address is valid only until the call returns, even when
			/// it throws.
			/// </summary>
			protected nint CallWithPinAddr(JSDispatch dispatch, object v, int offset) {
				var gh = default(GCHandle);
				try {
					gh = GCHandle.Alloc(v, GCHandleType.Pinned);
					Marshal.WriteIntPtr(_buffer, ArgOffset + offset, gh.AddrOfPinnedObject());
					return Call(dispatch);
				} finally {
					if (gh.IsAllocated) gh.Free();
				}
			}

			/// <summary>
			/// The double goes in the first argument slot and is turned into an engine number.
			/// </summary>
			public nint GetJSNumber(double v) {
				SafeUtils.Marshal_WriteDouble(_buffer, ArgOffset, v);
				var r = Call(JSDispatch.DoubleToNumber);
				if (r == IntPtr.Zero) throw PDFException.Create("!jsDoubleToNumber");
				return r;
			}
			public nint GetJSNumber(int v) {
				Marshal.WriteInt32(_buffer, ArgOffset, v);
				var r = Call(JSDispatch.IntToNumber);
				if (r == IntPtr.Zero) throw PDFException.Create("!jsIntToNumber");
				return r;
			}
			/// <summary>
			/// Values outside int range go as double: 5000000000 is sent as a double, 42L as the
			/// int 42.
			/// </summary>
			public nint GetJSNumber(long v) {
				if (v > int.MaxValue || v < int.MinValue) return GetJSNumber((double)v);
				return GetJSNumber((int)v);
			}
			/// <summary>
			/// The pinned string's first-character address goes at ArgOffset and its length in
			/// UTF-16 units in the slot after it.
			/// </summary>
			public nint GetJSString(string v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize, new IntPtr(v.Length));
				var r = CallWithPinAddr(JSDispatch.PointerToString, v, 0);
				if (r == IntPtr.Zero) throw PDFException.Create("!jsPointerToString");
				return r;
			}
			/// <summary>
			/// Top-level conversion with a fresh identity list, so repeated references are shared
			/// only within this one value.
			/// </summary>
			public nint GetJSValue(object v) {
				KeyValueList<object, nint> objList = null;
				return GetJSValueInternal(v, ref objList);
			}
			/// <summary>
			/// Status calls write the handle at ArgOffset and, on -1, leave their output in the
			/// slot after it.
			/// </summary>
			public bool GetBooleanBool(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.BooleanToBool);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsBooleanToBool");
				return Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize) != 0;
			}
			public double GetNumberDouble(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.NumberToDouble);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsNumberToDouble");
				return SafeUtils.Marshal_ReadDouble(_buffer, ArgOffset + IntPtrSize);
			}
			public int GetNumberInt(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.NumberToInt);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsNumberToInt");
				return Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize);
			}

			public int GetStringLength(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.GetStringLength);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsGetStringLength");
				return Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize);
			}
			/// <summary>
			/// Passes a function pointer from _retStr's delegate through which the engine delivers
			/// the text, with a zero in the next slot, and returns what _retStr.Release yields
			/// after a -1 status.
			/// </summary>
			public string GetString(nint v) {
				_retStr = _retStr ?? new GeckoWorker.ReturnStr();
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize, Marshal.GetFunctionPointerForDelegate(_retStr.GetDelegate()));
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, IntPtr.Zero);
				v = Call(JSDispatch.StringToPointer);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsStringToPointer");
				return _retStr.Release();
			}

			/// <summary>
			/// The Int32 output maps onto JSValueType.
			/// </summary>
			public JSValueType GetJSValueType(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.GetValueType);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsGetValueType");
				return (JSValueType)Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize);
			}

			/// <summary>
			/// The To* conversions each return a new handle; a zero reply throws.
			/// </summary>
			public nint ToJSBoolean(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.ValueToBoolean);
				if (v == IntPtr.Zero) throw PDFException.Create("!jsValueToBoolean");
				return v;
			}
			public nint ToJSNumber(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.ValueToNumber);
				if (v == IntPtr.Zero) throw PDFException.Create("!jsValueToNumber");
				return v;
			}
			public nint ToJSString(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.ValueToString);
				if (v == IntPtr.Zero) throw PDFException.Create("!jsValueToString");
				return v;
			}
			public nint ToJSObject(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.ValueToObject);
				if (v == IntPtr.Zero) throw PDFException.Create("!jsValueToObject");
				return v;
			}

			/// <summary>
			/// The result flag comes back in the third slot, after both inputs.
			/// </summary>
			public bool StrictEquals(nint v0, nint v1) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v0);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize, v1);
				v0 = Call(JSDispatch.StrictEquals);
				if (((IntPtr)v0).ToInt32() != -1) throw PDFException.Create("!jsStrictEquals");
				int r = Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize * 2);
				return r != 0;
			}

			public nint GetGlobalObject() {
				var v = Call(JSDispatch.GetGlobalObj);
				if (v == IntPtr.Zero) throw PDFException.Create("!jsGetGlobalObj");
				return v;
			}
			/// <summary>
			/// The name string is pinned into the second slot; a zero handle throws.
			/// </summary>
			public nint GetProperty(nint v, string name) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = CallWithPinAddr(JSDispatch.GetProperty, name, IntPtrSize);
				if (v == IntPtr.Zero) throw PDFException.Create("!GetProperty");
				return v;
			}
			/// <summary>
			/// The value goes in the third slot, after the target and the pinned name.
			/// </summary>
			public void SetProperty(nint v, string name, nint v0) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, v0);
				v = CallWithPinAddr(JSDispatch.SetProperty, name, IntPtrSize);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!SetProperty");
			}
			/// <summary>
			/// The found flag is read from the third slot after a -1 status.
			/// </summary>
			public bool HasProperty(nint v, string name) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = CallWithPinAddr(JSDispatch.HasProperty, name, IntPtrSize);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!HasProperty");
				return Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize * 2) != 0;
			}
			public nint DeleteProperty(nint v, string name) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = CallWithPinAddr(JSDispatch.DeleteProperty, name, IntPtrSize);
				if (v == IntPtr.Zero) throw PDFException.Create("!DeleteProperty");
				return v;
			}
			/// <summary>
			/// Defines with a fresh identity list, so nested values are shared only within this one
			/// definition.
			/// </summary>
			public void DefineProperty(nint v, string name, object value) {
				KeyValueList<object, nint> objList = null;
				DefineJSProperty(v, name, value, ref objList);
			}

			/// <summary>
			/// Calls function handle v with the raw handles of args, which must yield exactly count
			/// items. Up to 128 bytes of handles, 16 on a 64-bit process, go inline after the
			/// header; a longer list is copied into an array pinned for the call. The flag after
			/// the count tells the engine which form was used, 1 for pinned.
			/// </summary>
			public nint CallFunc(nint v, IEnumerable<IJSValue> args, int count) {
				int ix = 0;
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize, count);
				if (count > 128 / IntPtrSize) {
					var argList = new nint[count];
					foreach (var arg in args) {
						if (ix >= count) {
							ix = -1;
							break;
						}
						argList[ix] = arg.GetValue();
						++ix;
					}
					if (ix == count) {
						Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, 1);
						v = CallWithPinAddr(JSDispatch.CallFunc, argList, IntPtrSize + Int32Size * 2);
					}
				} else {
					// Inline handles start after the target, count and flag, at 8 + 8 + 8 = 24
					// bytes on a 64-bit process.
					int off = ArgOffset + IntPtrSize + Int32Size * 2;
					foreach (var arg in args) {
						if (ix >= count) {
							ix = -1;
							break;
						}
						Marshal.WriteIntPtr(_buffer, off, arg.GetValue());
						off += IntPtrSize;
						++ix;
					}
					if (ix == count) {
						Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize + Int32Size, 0);
						v = Call(JSDispatch.CallFunc);
					}
				}
				// ix is -1 if args had more than count items, or below count if it had fewer; in
				// both cases no call was made.
				if (ix != count) throw PDFException.Create("!CallFunc");
				return v;
			}

			/// <summary>
			/// Unpacks the info handle a native function receives into its this value, new.target
			/// value and construct-call flag, read from the slots after the input.
			/// </summary>
			public void DeconstructFuncInfo(nint v, out nint thisArg, out nint newTargetArg, out bool isConstructCall) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.DeconstructFuncInfo);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!DeconstructFuncInfo");
				thisArg = Marshal.ReadIntPtr(_buffer, ArgOffset + IntPtrSize);
				newTargetArg = Marshal.ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 2);
				isConstructCall = Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize * 3) != 0;
			}

			public nint GetFieldPrototype() {
				var v = Call(JSDispatch.GetFieldPrototype);
				if (v == IntPtr.Zero) throw PDFException.Create("!GetFieldPrototype");
				return v;
			}
			/// <summary>
			/// Reads an Int32 id from the slot after the handle on a -1 status.
			/// </summary>
			public int GetDocObjectID(nint v) {
				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				v = Call(JSDispatch.GetDocObjId);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("!jsGetDocObjId");
				return Marshal.ReadInt32(_buffer, ArgOffset + IntPtrSize);
			}

			/// <summary>
			/// Codes written at offset 0 by Call to choose the engine operation; they must agree
			/// with the engine side.
			/// </summary>
			protected enum JSDispatch {
				GetUndefinedValue = 1,
				GetNullValue = 2,
				GetTrueValue = 3,
				GetFalseValue = 4,
				DoubleToNumber = 5,
				IntToNumber = 6,
				PointerToString = 7,
				BooleanToBool = 8,
				NumberToDouble = 9,
				NumberToInt = 10,
				GetStringLength = 11,
				StringToPointer = 12,
				GetValueType = 13,
				ValueToBoolean = 14,
				ValueToNumber = 15,
				ValueToString = 16,
				ValueToObject = 17,
				StrictEquals = 24,
				GetGlobalObj = 32,
				CreateObj = 33,
				CreateArr = 34,
				CreateTypedArr = 35,
				GetProperty = 48,
				SetProperty = 49,
				HasProperty = 50,
				DeleteProperty = 51,
				DefineProperty = 52,
				HasIndexedProperty = 53,
				GetIndexedProperty = 54,
				SetIndexedProperty = 55,
				SetIndexedProperties = 56,
				DeleteIndexedProperty = 57,
				CallFunc = 80,
				ConstructObj = 81,
				CreateFunc = 82,
				DeconstructFuncInfo = 256,
				GetFieldPrototype = 272,
				GetDocObjId = 273
			}

			/// <summary>
			/// Signature of the native entry the engine calls for managed functions; jsEnhFunc
			/// matches it and is passed on as _jsEnhFuncPtr.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.StdCall)]
			protected delegate nint JsEnhNativeFunc(nint callee, nint args, ushort argCount, nint info, nint callbackState);
		}

		public partial class JSInvoke<CallT, ValueT> : JSInvokeBase where ValueT : class, IJSValue {
			/// <summary>
			/// Wraps handles returned by the engine as ValueT and is disposed together with this
			/// invoke.
			/// </summary>
			public readonly IJSContext<ValueT> _context;
			IJSOptions<CallT, ValueT> _options;
			/// <summary>
			/// Slot table for managed delegates exposed as engine functions. A slot whose key is
			/// null is free and may be reused; its funcv tag is kept so that reuse yields a new
			/// tag.
			/// </summary>
			private KeyValueList<Func<CallT, object>, invkDelg> _delgs;
			/// <summary>
			/// Held in a field so the delegate behind _jsEnhFuncPtr stays reachable while the
			/// engine may call it; created once, on first need.
			/// </summary>
			private JsEnhNativeFunc _jsEnhFunc;
			private nint _jsEnhFuncPtr;

			public JSInvoke(IJSContext<ValueT> context, IJSOptions<CallT, ValueT> options) { _context = context; _options = options; }

			/// <summary>
			/// Disposes the context and drops the decimal writer and the native entry, so both are
			/// created anew if this instance is used again.
			/// </summary>
			public void Dispose() {
				_context?.Dispose();
				_writeDecimal = null;
				_jsEnhFunc = null;
				_jsEnhFuncPtr = IntPtr.Zero;
			}
			/// <summary>
			/// Extends the native entry delegate's lifetime to this point; RunJS calls it after
			/// SetInfo returns.
			/// </summary>
			public void KeepAlive() {
				GC.KeepAlive(_jsEnhFunc);
			}

			/// <summary>
			/// Runs the options' set-up delegate once, with a call object that has no callee,
			/// arguments or info.
			/// </summary>
			public void SetUp() {
				_options.SetUp?.Invoke(_options.NewCall(this, IntPtr.Zero, IntPtr.Zero, 0, IntPtr.Zero));
			}

			/// <summary>
			/// Accessors from an IJSPropertyDescriptor are defined from managed delegates or raw JS
			/// handles; data properties convert their value first. Flag bits: 8 configurable, 9
			/// enumerable, 12 writable, bit 0 on the accessor path, and bits 4 and 5 when the
			/// getter or setter needs an engine function made from a managed slot.
			/// </summary>
			public override void DefineJSProperty(nint v, string name, object value, ref KeyValueList<object, nint> objList) {
				int flags = 0;
				nint get, v0;

				if (value is IJSPropertyDescriptor<CallT> desc) {
					if (desc.Configurable) flags |= 1 << 8;
					if (desc.Enumerable) flags |= 1 << 9;
					// For each of get and set, a managed delegate takes precedence over the raw JS
					// handle.
					if (desc.IsAccessor) {
						int get_ix = -1, set_ix = -1;

						var delg = desc.Get;
						if (delg == null) {
							v0 = desc.JSGet;
						} else if ((get_ix = createDelgHolder(delg, out v0)) >= 0) {
							flags |= 1 << 4;
						}
						delg = desc.Set;
						nint set;
						if (delg == null) {
							set = desc.JSSet;
						} else if ((set_ix = createDelgHolder(delg, out set)) >= 0) {
							flags |= 1 << 5;
						}

						// The variable get is reused for the native entry pointer, which is sent
						// only when an accessor needs a new function.
						get = IntPtr.Zero;
						if ((flags & ((1 << 4) | (1 << 5))) != 0) {
							if (_jsEnhFuncPtr == IntPtr.Zero) {
								_jsEnhFunc = jsEnhFunc;
								_jsEnhFuncPtr = Utilities.GetFuncPtr(_jsEnhFunc);
							}
							get = _jsEnhFuncPtr;
						}

						// Layout: target, pinned name, flags, getter, setter and native entry,
						// each one pointer wide.
						Marshal.WriteIntPtr(_buffer, ArgOffset, v);
						Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize * 2, flags | 1);
						Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 3, v0);
						Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 4, set);
						Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 5, get);
						v = CallWithPinAddr(JSDispatch.DefineProperty, name, IntPtrSize);
						// On failure the slot reference taken by createDelgHolder is released; on
						// success the getter slot is read back as the new function's handle and
						// cached as funcRef.
						if (get_ix >= 0) {
							ref var delgHolder = ref _delgs.GetValue(get_ix);
							if (((IntPtr)v).ToInt32() != -1) {
								if (--delgHolder.delgRefCount == 0) _delgs.GetKey(get_ix) = null;
							} else {
								get = Marshal.ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 3);
								delgHolder.funcRef = _context.NewValue(get);
							}
						}
						// Same for the setter, read back from its own slot.
						if (set_ix >= 0) {
							ref var delgHolder = ref _delgs.GetValue(set_ix);
							if (((IntPtr)v).ToInt32() != -1) {
								if (--delgHolder.delgRefCount == 0) _delgs.GetKey(set_ix) = null;
							} else {
								get = Marshal.ReadIntPtr(_buffer, ArgOffset + IntPtrSize * 4);
								delgHolder.funcRef = _context.NewValue(get);
							}
						}

						// The slot bookkeeping runs before this throw so a failed definition
						// leaves no references behind.
						if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("DefineProperty");

						return;
					} else if (desc.Writable) {
						flags |= 1 << 12;
					}
					value = desc.Value;
				} else {
					flags = (1 << 8) | (1 << 9) | (1 << 12); // Configurable | Enumerable | Writable
				}

				// A null value is sent as a zero handle without conversion.
				v0 = value == null ? default : GetJSValueInternal(value, ref objList);

				Marshal.WriteIntPtr(_buffer, ArgOffset, v);
				Marshal.WriteInt32(_buffer, ArgOffset + IntPtrSize * 2, flags);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 3, v0);
				v = CallWithPinAddr(JSDispatch.DefineProperty, name, IntPtrSize);
				if (((IntPtr)v).ToInt32() != -1) throw PDFException.Create("DefineProperty");
			}

			/// <summary>
			/// Finds or makes the slot for delg and returns its tag in funcv. Returns int.MinValue
			/// for a null delegate, ~index when the delegate already has a JS function (whose
			/// handle is returned and whose count is raised), and otherwise the slot index, for
			/// which the caller must create the function.
			/// </summary>
			private int createDelgHolder(Func<CallT, object> delg, out nint funcv) {
				if (delg == null) {
					funcv = IntPtr.Zero;
					return int.MinValue;
				}

				// A non-negative result is taken as the delegate's own slot, and any other result
				// above int.MinValue as the complement of a free slot to reuse.
				int ix = _delgs != null ? _delgs.IndexOfKeyPrioritized(delg, null) : int.MinValue;
				if (ix >= 0) {
					ref var delgHolder = ref _delgs.GetValue(ix);
					if (delgHolder.funcRef == null) {
						funcv = delgHolder.funcv;
						return ix;
					} else {
						// checked turns a reference count overflow into an exception instead of a
						// wrap to negative.
						checked { ++delgHolder.delgRefCount; }
						funcv = ((IJSValue)delgHolder.funcRef).GetValue();
						return ~ix;
					}
				}

				if (ix > int.MinValue) {
					ix = ~ix;
					ref var delgHolder = ref _delgs.GetValue(ix);
					if (IntPtr.Size < 8) {
						// On 32-bit the index takes the low 16 bits and a generation the rest:
						// reusing slot 3 whose tag was 0x00010003 gives (0x00010003 + 0x10000) &
						// ~0xFFFF | 3 = 0x00020003, so the old tag no longer matches in jsEnhFunc.
						var v = ix | ((((IntPtr)delgHolder.funcv).ToInt32() + (1 << 16)) & ~((1 << 16) - 1));
						funcv = new IntPtr(v != 0 ? v : (1 << 16));
					} else {
						// On 64-bit the index takes the low 32 bits and the generation the high
						// 32, raised the same way.
						var v = (uint)ix | ((((IntPtr)delgHolder.funcv).ToInt64() + (1L << 32)) & ~((1L << 32) - 1));
						funcv = new IntPtr(v != 0 ? v : (1L << 32));
					}
					_delgs.GetKey(ix) = delg;
					delgHolder.funcv = funcv;
					delgHolder.delgRefCount = 1;
				} else {
					if (_delgs == null) _delgs = NewKeyValueList<Func<CallT, object>, invkDelg>();
					if (IntPtr.Size < 8) {
						// Slot indexes must fit the 16 low bits of a 32-bit tag.
						if (_delgs.Count > 0xFFFF) throw PDFException.Create("DelgFull");
						int v = _delgs.Count;
						// Slot 0 gets tag 1 << 16, or 1 << 32 on 64-bit, so no tag is zero while
						// its low bits still name slot 0.
						funcv = new IntPtr(v != 0 ? v : (1 << 16));
					} else {
						long v = (uint)_delgs.Count;
						funcv = new IntPtr(v != 0 ? v : (1L << 32));
					}
					ix = _delgs.Count;
					_delgs.Add(delg, new invkDelg {
						funcv = funcv,
						delgRefCount = 1,
					});
				}

				return ix;
			}

			/// <summary>
			/// Frees the slot at once whatever its count; the tag is kept, and with a null key
			/// jsEnhFunc gives no value for it.
			/// </summary>
			public void DisposeOfCallback(Func<CallT, object> delg) {
				int ix = delg != null && _delgs != null ? _delgs.IndexOfKey(delg) : -1;
				if (ix < 0) return;
				ref var delgHolder = ref _delgs.GetValue(ix);
				delgHolder.delgRefCount = 0;
				_delgs.GetKey(ix) = null;
			}

			/// <summary>
			/// Releases one reference and frees the slot when none remain.
			/// </summary>
			public void DecrementCallbackRefCount(Func<CallT, object> delg) {
				int ix = delg != null && _delgs != null ? _delgs.IndexOfKey(delg) : -1;
				if (ix < 0) return;
				ref var delgHolder = ref _delgs.GetValue(ix);
				if (--delgHolder.delgRefCount <= 0) _delgs.GetKey(ix) = null;
			}

			/// <summary>
			/// Returns a wrapper for an engine function that calls func; a delegate that already
			/// has one gets the cached wrapper, and a null delegate gives null.
			/// </summary>
			public ValueT CreateFunc(Func<CallT, object> func) {
				int ix = createDelgHolder(func, out var info);
				if (ix < 0) return ix > int.MinValue ? _delgs.GetValue(~ix).funcRef : null;
				if (_jsEnhFuncPtr == IntPtr.Zero) {
					_jsEnhFunc = jsEnhFunc;
					_jsEnhFuncPtr = Utilities.GetFuncPtr(_jsEnhFunc);
				}
				// The tag, the native entry and a zero go in the first three slots.
				Marshal.WriteIntPtr(_buffer, ArgOffset, info);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize, _jsEnhFuncPtr);
				Marshal.WriteIntPtr(_buffer, ArgOffset + IntPtrSize * 2, IntPtr.Zero);
				var v = Call(JSDispatch.CreateFunc);
				ref var delgHolder = ref _delgs.GetValue(ix);
				if (v == IntPtr.Zero) {
					// A failed creation releases the slot's reference before throwing.
					if (--delgHolder.delgRefCount == 0) _delgs.GetKey(ix) = null;
					throw PDFException.Create("!CreateFunc");
				}
				// The wrapper is cached in the slot so later requests for the same delegate reuse
				// it.
				return delgHolder.funcRef = _context.NewValue(v);
			}

			/// <summary>
			/// The engine's entry into a managed function: callbackState is the tag handed over at
			/// creation, whose low bits name the slot; a tag of a freed or reused slot matches no
			/// delegate and gives no value.
			/// </summary>
			private nint jsEnhFunc(nint callee, nint args, ushort argCount, nint info, nint callbackState) {
				// Recovers the slot index from the tag's low 16 bits on 32-bit or low 32 bits on
				// 64-bit; e.g. 0x00020003 on 32-bit gives slot 3.
				int ix = IntPtr.Size < 8 ? (int)(callbackState & 0xFFFF) : (int)(uint)(long)callbackState;
				// The full tag must equal the slot's current tag, which rejects tags from earlier
				// uses of the slot.
				if (_delgs == null || ix >= _delgs.Count || _delgs.GetValue(ix).funcv != callbackState) return IntPtr.Zero;
				var delg = _delgs.GetKey(ix);
				if (delg == null) return IntPtr.Zero;
				// The delegate receives a call object built by the options from the engine's
				// callee, arguments and info; a null result becomes undefined.
				object result = delg(_options.NewCall(this, callee, args, argCount, info));
				return result == null ? UndefinedV : GetJSValue(result);
			}

			/// <summary>
			/// Per-slot state: the reference count, the tag given to the engine, and the wrapper of
			/// the created function once it exists.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			internal struct invkDelg {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int delgRefCount;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public nint funcv;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public ValueT funcRef;
			}
		}
		public abstract partial class JSValueList<T>: IList<T> where T: class, IJSValue {
			/// <summary>
			/// Native array of value handles, one pointer each, with _count entries; each entry is
			/// wrapped on first access and cached in _values.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			nint _func;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _count;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			T[] _values;

			protected JSValueList(nint p, int count) { _func = p; _count = count; }
			/// <summary>
			/// Supplied by the concrete list to wrap one raw handle.
			/// </summary>
			protected abstract T NewValue(nint v);

			static int SizeOfIntPtr => JSInvokeBase.IntPtrSize;

			/// <summary>
			/// Allocates the cache on first access and wraps each index only once.
			/// </summary>
			private T getValue(int index) {
				if (_values == null) _values = new T[_count];
				return _values[index] ?? (_values[index] = NewValue(Marshal.ReadIntPtr(_func, SizeOfIntPtr * index)));
			}

			#region IList<T>
			public int Count => _count;
			bool ICollection<T>.IsReadOnly => true;

			/// <summary>
			/// Read-only indexer; setting throws.
			/// </summary>
			public T this[int index] {
				get {
					if (index < 0 || index >= _count) throw new ArgumentOutOfRangeException(nameof(index), index, "0 <= index < _count");
					return getValue(index);
				}
				set => throw new NotSupportedException();
			}

			public bool Contains(T item) => IndexOf(item) >= 0;

			/// <summary>
			/// Compares a cached wrapper with item.Equals and an uncached entry by raw handle
			/// against item.GetValue(), where a null item matches a zero handle; a raw match stores
			/// item in the cache if the cache already exists.
			/// </summary>
			public int IndexOf(T item) {
				for (int ix = 0; ix < _count; ++ix) {
					if (_values != null && _values[ix] != null ? item?.Equals(_values[ix]) == true : Marshal.ReadIntPtr(_func, SizeOfIntPtr * ix) == (item == null ? default : item.GetValue())) {
						if (_values != null && _values[ix] == null && item != null) _values[ix] = item;
						return ix;
					}
				}
				return -1;
			}
			/// <summary>
			/// Fills array from index with every element, wrapping any not yet cached.
			/// </summary>
			public void CopyTo(T[] array, int index) {
				if (array == null) throw new ArgumentNullException(nameof(array));
				if (index < 0 || (array.Length - index) < _count) throw new ArgumentOutOfRangeException(nameof(index), index, "( 0 <= index && ( array.Length - index ) >= _count )");
				for (int i = 0; i < _count; ++i) { array[index + i] = getValue(i); }
			}

			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
			public IEnumerator<T> GetEnumerator() => new Enumerator(this);

			/// <summary>
			/// The list mirrors a fixed native array, so every mutator throws.
			/// </summary>
			void ICollection<T>.Add(T item) => throw new NotSupportedException();
			void ICollection<T>.Clear() => throw new NotSupportedException();
			bool ICollection<T>.Remove(T item) => throw new NotSupportedException();
			void IList<T>.Insert(int index, T item) => throw new NotSupportedException();
			void IList<T>.RemoveAt(int index) => throw new NotSupportedException();

			/// <summary>
			/// Walks the list by index; after the end, _index stays at _count, so Current throws
			/// and MoveNext keeps returning false.
			/// </summary>
			internal sealed class Enumerator : IEnumerator<T>, IEnumerator {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				JSValueList<T> _this;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private int _index;

				/// <summary>
				/// Holds no resources.
				/// </summary>
				void IDisposable.Dispose() { }

				public Enumerator(JSValueList<T> value) { _this = value; _index = -1; }

				public T Current {
					get {
						if (_index < 0 || _index >= _this._count) throw new InvalidOperationException();
						return _this.getValue(_index);
					}
				}

				object IEnumerator.Current => Current;

				public void Reset() => _index = -1;

				/// <summary>
				/// Checking _index first stops the increment once the end is reached, so repeated
				/// calls never move past _count.
				/// </summary>
				public bool MoveNext() {
					if (_index < _this._count && ++_index < _this.Count) return true;
					return false;
				}
			}
			#endregion
		}

		/// <summary>
		/// Session context supplied through the options: wraps engine handles as ValueT and is
		/// disposed with its JSInvoke.
		/// </summary>
		public interface IJSContext<ValueT> where ValueT : class, IJSValue {
			void Dispose();
			ValueT NewValue(nint v);
		}
		/// <summary>
		/// Caller-supplied behaviour for RunJS and JSInvoke: the LoadGlobals reply, the set-up
		/// delegate run after Init, the factory for the invoke, and the factory for the call object
		/// each managed delegate receives.
		/// </summary>
		public interface IJSOptions<CallT, ValueT> where ValueT : class, IJSValue {
			bool LoadGlobals { get; }
			Func<CallT, object> SetUp { get; }
			JSInvoke<CallT, ValueT> NewInvoke(object arg);
			CallT NewCall(JSInvoke<CallT, ValueT> invoke, nint callee, nint args, ushort argCount, nint info);
		}
		/// <summary>
		/// Types reported by GetJSValueType as an Int32 read from the buffer.
		/// </summary>
		public enum JSValueType {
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
		/// <summary>
		/// Managed view of an engine value; GetJSValueInternal maps Undefined and Null to the
		/// cached constants and requires a non-zero handle for Value.
		/// </summary>
		public interface IJSValue {
			enum TypeCodeT {
				Undefined,
				Null,
				Value
			}
			TypeCodeT TypeCode { get; }
			nint GetValue();
		}

		/// <summary>
		/// Describes one property for DefineJSProperty: IsAccessor selects Get and Set, where a
		/// managed delegate takes precedence over the raw JSGet or JSSet handle; otherwise Value is
		/// used together with Writable.
		/// </summary>
		public interface IJSPropertyDescriptor<CallT> {
			bool IsAccessor { get; }
			bool Configurable { get; }
			bool Enumerable { get; }
			bool Writable { get; }
			object Value { get; }
			Func<CallT, object> Get { get; }
			Func<CallT, object> Set { get; }
			nint JSGet { get; }
			nint JSSet { get; }
		}
	}
}
