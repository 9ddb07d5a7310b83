/*
 * Writes object graphs to a binary stream and reads them back in a compact tagged format that
 * keeps type names, member names and reflected types or methods across messages. Serialize and
 * Deserialize each start a recursive walk. WriteObject and ReadObject handle references,
 * surrogates, ISerializable, object arrays, delegates and plain members, and they hand scalars,
 * strings, enums, primitive arrays, types and methods to WriteSimpleObject and ReadSimpleObject.
 * Per-type reflection data comes from a shared BasicFormatterCache under its locks, while
 * per-formatter lists map types and metadata to small integer ids that both sides keep between
 * messages. A written message ends with EndSerializedMessage, then DeserializationHasSucceeded or
 * DeserializationHasFailed advances an epoch that decides which types are sent again in full; a
 * read message ends with EndDeserializedMessage.
 */
using System;
using am = WebAlvetor.TaskGarden.Internal.R;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Its own fields are used without locking; only lookups in the shared BasicFormatterCache take
	/// locks. _objList serves both directions, so reading and writing on one instance have to take
	/// turns.
	/// </summary>
	internal sealed class BasicFormatter
	{
		// ---------- Constants ----------

		private const int _bufferLen = 8192;
		private const int _arrTypeNum = 18;
		/// <summary>
		/// Tags and type ids share one int. Values from _minTypeNum upward and from ~_minTypeNum
		/// downward are fixed tags, and everything in between is a type id or its complement
		/// written by WriteType. This tag precedes an object-element vector; its complement
		/// precedes an object-element array written with rank and bounds.
		/// </summary>
		private const int _objArrTypeNum = int.MaxValue - 19; // Object[]
		/// <summary>
		/// Tag for a delegate with one target; _delgMultiTypeNum is followed by a small-int
		/// invocation count. Both lie in the negative tag band, so ReadObject never mistakes them
		/// for type ids.
		/// </summary>
		private const int _delgTypeNum = int.MinValue + 9; // Delegate
		private const int _delgMultiTypeNum = int.MinValue + 10; // MulticastDelegate
		/// <summary>
		/// Enum vector tag; its complement marks an enum array written with rank and bounds. It
		/// equals _minTypeNum, the lowest positive tag.
		/// </summary>
		private const int _enumArrTypeNum = int.MaxValue - 34; // Enum[]
		/// <summary>
		/// ReadObject treats 2147483613 and above, and -2147483614 and below, as tags. Scalar tags
		/// are int.MaxValue minus the value's TypeCode, so Int32 (TypeCode 9) is 2147483638, well
		/// inside the band.
		/// </summary>
		private const int _minTypeNum = int.MaxValue - 34;

		// ---------- BasicType cache ----------

		private readonly BasicFormatterCache _cache;

		// ---------- Wrapped types ----------

		private readonly IFormatterConverter _converter;
		/// <summary>
		/// UTF-8 without a byte order mark that throws on invalid input. The BinaryWriter and
		/// BinaryReader use it for length-prefixed strings, and WriteString and ReadString hand it
		/// only runs that hold no lone surrogates.
		/// </summary>
		private readonly UTF8Encoding _enc;
		/// <summary>
		/// Passed to every serialization callback, surrogate call, ISerializable call and
		/// GetRealObject.
		/// </summary>
		private StreamingContext _context;
		private ISurrogateSelector _surrogateSelector;
		private SerializationBinder _binder;
		/// <summary>
		/// Message counter on the writing side, starting at 0. Each SerData and SerMetadata entry
		/// records the value this counter had in the last message that sent its names.
		/// </summary>
		private int _serEpoch;
		/// <summary>
		/// First epoch not yet committed by DeserializationHasSucceeded. With _serTypeNewEpoch 5
		/// and _serEpoch 7, an entry stamped 4 goes by id alone. An entry stamped 5 or 6 was sent
		/// only in uncommitted messages and is sent in full again. An entry stamped 7 was already
		/// sent in the current message.
		/// </summary>
		private int _serTypeNewEpoch;

		// ---------- Serialization state and data ----------

		private SerState _serState;
		/// <summary>
		/// Per-message object table. Its indexes are the ids WriteObjectRef writes and ReadObject
		/// reads, and both directions share the list. A slot is always reserved before an object's
		/// contents are written or read, so the two sides number objects alike.
		/// </summary>
		private List<object> _objList;
		/// <summary>
		/// Type id to SerData, with the reverse map in _serMap. Both outlive messages, so a type
		/// the reader already has can be written as its id alone.
		/// </summary>
		private List<SerData> _serList;
		private Dictionary<Type, int> _serMap;
		/// <summary>
		/// Id space for Type and MethodBase values written by WriteGeneralType and WriteMethod. It
		/// is separate from the type ids in _serList and is kept across messages like them.
		/// </summary>
		private List<SerMetadata> _serMetaList;
		private Dictionary<object, int> _serMetaMap;
		/// <summary>
		/// Strings already placed in _objList during this message, keyed by value, so
		/// WriteObjectRef and WriteMetaString can refer back to them by id.
		/// </summary>
		private Dictionary<string, int> _serStringMap;
		/// <summary>
		/// Ids of entries whose epoch stamp became non-zero. When the epoch counter lands on zero,
		/// only these entries need their stamps reset.
		/// </summary>
		private List<int> _serTypeAccessList;
		private List<int> _serMetaAccessList;

		// ---------- Deserialization data ----------

		private List<int> _deserObjRefList;
		/// <summary>
		/// Reader's type id to DeserTypeData. ReadType and ReadArrayType fill it at the complement
		/// of the written id, and it is kept across messages to mirror _serList.
		/// </summary>
		private List<DeserTypeData> _deserList;
		/// <summary>
		/// Reader's meta id to Type or MethodBase, mirroring _serMetaList.
		/// </summary>
		private List<object> _deserMetaList;
		/// <summary>
		/// IDeserializationCallback objects completed during the current Deserialize call.
		/// </summary>
		private List<IDeserializationCallback> _deserCallbackList;

		// ---------- Basic objects ----------

		private Stream _writeStream;
		/// <summary>
		/// Cached writer for _writeStream. SetSerializationStream replaces it only when a different
		/// stream is passed; _reader and _readStream work the same way for reading.
		/// </summary>
		private BinaryWriter _writer;
		private Stream _readStream;
		private BinaryReader _reader;
		/// <summary>
		/// Shared scratch for both directions, allocated by the first Serialize or Deserialize.
		/// </summary>
		private byte[] _buffer;
		/// <summary>
		/// Set up by MakeChars the first time WriteString or ReadString needs the custom string
		/// form.
		/// </summary>
		private char[] _chars;
		private int _toByteSize;
		private int _fromByteSize;
		/// <summary>
		/// Boxed true and false, reused for every Boolean read so reading booleans allocates
		/// nothing.
		/// </summary>
		private object _objFalse;
		private object _objTrue;

		// ---------- Local list and sets ----------

		private List<int> _tempIntList;
		private SortedSet<int> _tempIntSet;

		// ---------- Nested types ----------

		private enum SerState
		{
			None = 0,
			Serializing = 1,
			Serialized = 2
		}

		/// <summary>
		/// Reflection data for one type, held in the shared BasicFormatterCache. Members and
		/// MemberTypes start null and are filled by the first write or read that needs them.
		/// Writers assign MemberTypes first and Members last, after a memory barrier, so code that
		/// sees Members non-null also sees MemberTypes.
		/// </summary>
		internal abstract class TypeData
		{
			public readonly Type Type;
			protected Action<object, StreamingContext> OnDoing;
			protected Action<object, StreamingContext> OnDone;
			public MemberInfo[] Members;
			public Type[] MemberTypes;

			/// <summary>
			/// Enums never get callbacks, so GetCallback does not run for them.
			/// </summary>
			public TypeData(Type type, Type doingAttr, Type doneAttr)
			{
				this.Type = type;
				if (!type.IsEnum)
				{
					this.OnDoing = GetCallback(doingAttr);
					this.OnDone = GetCallback(doneAttr);
				}
			}

			/// <summary>
			/// Collects every declared instance method of Type, of any visibility, that is marked
			/// with methodAttr, and binds each one as an open-instance delegate taking the target
			/// object and the StreamingContext. Several marked methods are combined into one
			/// multicast delegate in GetMethods order, and no marked method gives null. A marked
			/// method that is virtual, returns a value, or does not take exactly one parameter
			/// accepting a StreamingContext throws InvalidOperationException.
			/// </summary>
			private Action<object, StreamingContext> GetCallback(Type methodAttr)
			{
				MethodInfo[] methods = Type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				Action<object, StreamingContext> callback = null;
				for (int i = 0; i < methods.Length; i++)
				{
					MethodInfo mInfo = methods[i];
					if (mInfo.IsDefined(methodAttr, false))
					{
						// For virtual or non-void methods parms stays null, which makes the check
						// below throw without reading the parameters.
						ParameterInfo[] parms = mInfo.IsVirtual || mInfo.ReturnType != typeof(void) ? null : mInfo.GetParameters();
						if (parms == null || parms.Length != 1 || !parms[0].ParameterType.IsAssignableFrom(typeof(StreamingContext)))
							throw new InvalidOperationException(am.bkj(1512556930) + Type.ToString() + am.bkj(1512556958) + mInfo.Name
								+ am.bkj(1512556911) + methodAttr.ToString() + am.bkj(1512971238));
						Action<object, StreamingContext> action = (Action<object, StreamingContext>)Delegate.CreateDelegate(
							typeof(Action<object, StreamingContext>), mInfo);
						callback = callback == null ? action : (Action<object, StreamingContext>)Delegate.Combine(callback, action);
					}
				}
				return callback;
			}
		}

		/// <summary>
		/// Binds the OnSerializingAttribute and OnSerializedAttribute methods as the two callbacks
		/// WriteObject runs around an object's contents.
		/// </summary>
		internal class SerTypeData : TypeData
		{
			public SerTypeData(Type type)
				: base(type, typeof(OnSerializingAttribute), typeof(OnSerializedAttribute))
			{ }

			public Action<object, StreamingContext> OnSerializing
			{ get { return OnDoing; } }

			public Action<object, StreamingContext> OnSerialized
			{ get { return OnDone; } }
		}

		/// <summary>
		/// Writing-side state for one type id: the shared SerTypeData, the epoch in which the
		/// type's name was last sent, and the epoch in which its member names were last sent (-1 if
		/// they never were). It is a struct, so GetSerData stores changed copies back into
		/// _serList.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct SerData
		{
			public SerTypeData Data;
			public int Epoch;
			public int MembersEpoch;

			public SerData(SerTypeData data, int epoch, int membersEpoch)
			{
				this.Data = data;
				this.Epoch = epoch;
				this.MembersEpoch = membersEpoch;
			}
		}

		/// <summary>
		/// A Type or MethodBase and the epoch in which WriteGeneralType or WriteMethod last sent it
		/// in full.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct SerMetadata
		{
			public object Data;
			public int Epoch;

			public SerMetadata(object data, int epoch)
			{
				this.Data = data;
				this.Epoch = epoch;
			}
		}

		/// <summary>
		/// Adds the byte size of the enum's underlying type. Any underlying type other than the
		/// eight integer types throws SerializationException.
		/// </summary>
		internal abstract class SerEnumTypeDataBase : SerTypeData
		{
			public readonly int Size;

			public SerEnumTypeDataBase(Type type)
				: base(type)
			{
				type = type.GetEnumUnderlyingType();
				switch (System.Type.GetTypeCode(type))
				{
					case TypeCode.SByte:
					case TypeCode.Byte:
						this.Size = 1;
						break;
					case TypeCode.Int16:
					case TypeCode.UInt16:
						this.Size = 2;
						break;
					case TypeCode.Int32:
					case TypeCode.UInt32:
						this.Size = 4;
						break;
					case TypeCode.Int64:
					case TypeCode.UInt64:
						this.Size = 8;
						break;
					default:
						throw new SerializationException(am.bkj(1512556562) + type.ToString() + am.bkj(1512971238));
				}
			}

			/// <summary>
			/// Lets WriteSimpleObject, which knows the enum only as a Type, reach the generic
			/// WriteEnumArray for T.
			/// </summary>
			public abstract void WriteArray(BasicFormatter formatter, Array arr, bool noType, int typeId, bool typeIsNew);

		}

		/// <summary>
		/// Packs enum values of T into little-endian bytes of Size width, choosing the packer once
		/// per instance.
		/// </summary>
		internal sealed class SerEnumTypeData<T> : SerEnumTypeDataBase where T : Enum
		{
			private Action<T, byte[], int> _writeBytes;
			private Func<T[], int, byte[], int, int, int> _writeBytesArr;

			public SerEnumTypeData(Type type)
				: base(type)
			{ }

			/// <summary>
			/// Reinterprets the enum value's bits as an unsigned integer of the same width and
			/// stores it little-endian at buffer[j]. The wider variants below do the same: 0x1234
			/// in a 16-bit enum becomes 0x34, 0x12.
			/// </summary>
			private static void WriteByte(T v, byte[] buffer, int j)
			{
				byte b = Unsafe.As<T, byte>(ref v);
				buffer[j] = b;
			}

			private static void WriteBytes16(T v, byte[] buffer, int j)
			{
				ushort s = Unsafe.As<T, ushort>(ref v);
				buffer[j] = (byte)s; buffer[++j] = (byte)(s >> 8);
			}

			private static void WriteBytes32(T v, byte[] buffer, int j)
			{
				uint i = Unsafe.As<T, uint>(ref v);
				buffer[j] = (byte)i; buffer[++j] = (byte)(i >> 8);
				buffer[++j] = (byte)(i >> 16); buffer[++j] = (byte)(i >> 24);
			}

			private static void WriteBytes64(T v, byte[] buffer, int j)
			{
				ulong l = Unsafe.As<T, ulong>(ref v);
				buffer[j] = (byte)l; buffer[++j] = (byte)(l >> 8);
				buffer[++j] = (byte)(l >> 16); buffer[++j] = (byte)(l >> 24);
				buffer[++j] = (byte)(l >> 32); buffer[++j] = (byte)(l >> 40);
				buffer[++j] = (byte)(l >> 48); buffer[++j] = (byte)(l >> 56);
			}

			/// <summary>
			/// count is a byte count. The loop stops once j has advanced count bytes and returns
			/// the next source index, so count must be a whole multiple of the element width.
			/// WriteBytesArray32 with i 10 and count 8 writes elements 10 and 11 and returns 12.
			/// </summary>
			private static int WriteBytesArray8(T[] list, int i, byte[] buffer, int j, int count)
			{
				count += j;
				while (j < count)
				{
					T v = list[i];
					byte b = Unsafe.As<T, byte>(ref v);
					buffer[j++] = b;
					i++;
				}
				return i;
			}

			private static int WriteBytesArray16(T[] list, int i, byte[] buffer, int j, int count)
			{
				count += j;
				while (j < count)
				{
					T v = list[i];
					ushort s = Unsafe.As<T, ushort>(ref v);
					buffer[j++] = (byte)s; buffer[j++] = (byte)(s >> 8);
					i++;
				}
				return i;
			}

			private static int WriteBytesArray32(T[] list, int i, byte[] buffer, int j, int count)
			{
				count += j;
				while (j < count)
				{
					T v = list[i];
					uint l = Unsafe.As<T, uint>(ref v);
					buffer[j++] = (byte)l; buffer[j++] = (byte)(l >> 8);
					buffer[j++] = (byte)(l >> 16); buffer[j++] = (byte)(l >> 24);
					i++;
				}
				return i;
			}

			private static int WriteBytesArray64(T[] list, int i, byte[] buffer, int j, int count)
			{
				count += j;
				while (j < count)
				{
					T v = list[i];
					ulong u = Unsafe.As<T, ulong>(ref v);
					buffer[j++] = (byte)u; buffer[j++] = (byte)(u >> 8);
					buffer[j++] = (byte)(u >> 16); buffer[j++] = (byte)(u >> 24);
					buffer[j++] = (byte)(u >> 32); buffer[j++] = (byte)(u >> 40);
					buffer[j++] = (byte)(u >> 48); buffer[j++] = (byte)(u >> 56);
					i++;
				}
				return i;
			}

			/// <summary>
			/// Picks the packer for Size on first use. Two threads racing here both build the same
			/// delegate, and the barrier orders building it before the store that publishes it.
			/// </summary>
			public Action<T, byte[], int> WriteBytes
			{
				get
				{
					if (_writeBytes == null)
					{
						Action<T, byte[], int> action;
						switch (Size)
						{
							case 1: action = WriteByte; break;
							case 2: action = WriteBytes16; break;
							case 4: action = WriteBytes32; break;
							case 8: action = WriteBytes64; break;
							default: throw new CoreException(am.bkj(1512557046));
						}
						Thread.MemoryBarrier();
						_writeBytes = action;
					}
					return _writeBytes;
				}
			}

			/// <summary>
			/// Bulk counterpart of WriteBytes, cached the same way; WriteEnumArray uses it for
			/// vectors.
			/// </summary>
			public Func<T[], int, byte[], int, int, int> WriteBytesArray
			{
				get
				{
					if (_writeBytesArr == null)
					{
						Func<T[], int, byte[], int, int, int> func;
						switch (Size)
						{
							case 1: func = WriteBytesArray8; break;
							case 2: func = WriteBytesArray16; break;
							case 4: func = WriteBytesArray32; break;
							case 8: func = WriteBytesArray64; break;
							default: throw new CoreException(am.bkj(1512557046));
						}
						Thread.MemoryBarrier();
						_writeBytesArr = func;
					}
					return _writeBytesArr;
				}
			}

			public override void WriteArray(BasicFormatter formatter, Array arr, bool noType, int typeId, bool typeIsNew)
			{
				formatter.WriteEnumArray(arr, noType, this, typeId, typeIsNew);
			}
		}

		/// <summary>
		/// Reading-side reflection data. It holds the OnDeserializing and OnDeserialized callbacks,
		/// a compiled call to the serialization constructor, and a field mover used when a
		/// constructed ISerializable object must be merged into a placeholder that other objects
		/// already reference.
		/// </summary>
		internal class DeserTypeData : TypeData
		{
			/// <summary>
			/// _hasCtor records that the constructor lookup ran. _hasFinalizer is 0 until computed,
			/// then 1 when the HasFinalizer search finds an override and 2 otherwise. _moveMembers
			/// and _getData hold the field list and the compiled field reader for MemberwiseMove.
			/// </summary>
			private bool _hasCtor;
			private byte _hasFinalizer;
			private Func<SerializationInfo, StreamingContext, object> _ctor;
			private MemberInfo[] _moveMembers;
			private Action<object, object[]> _getData;

			public DeserTypeData(Type type)
				: base(type, typeof(OnDeserializingAttribute), typeof(OnDeserializedAttribute))
			{ }

			public Action<object, StreamingContext> OnDeserializing
			{ get { return OnDoing; } }

			public Action<object, StreamingContext> OnDeserialized
			{ get { return OnDone; } }

			/// <summary>
			/// Finds an instance constructor of any visibility whose parameters are
			/// cache.ConstructorParms, compiles new T(info, context) into a delegate and caches it;
			/// ReadObject calls it for ISerializable types. _hasCtor is set after a barrier so
			/// other threads see _ctor first.
			/// </summary>
			public Func<SerializationInfo, StreamingContext, object> GetConstructor(BasicFormatterCache cache)
			{
				if (!_hasCtor)
				{
					ConstructorInfo constructorInfo = Type.GetConstructor(
						BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null,
						cache.ConstructorParms, null);
					ParameterExpression pInfo = Expression.Parameter(typeof(SerializationInfo), am.bkj(1512556970));
					ParameterExpression pStream = Expression.Parameter(typeof(StreamingContext), am.bkj(1512556961));
					_ctor = Expression.Lambda<Func<SerializationInfo, StreamingContext, object>>(
						Expression.New(constructorInfo, pInfo, pStream), pInfo, pStream).Compile();
					Thread.MemoryBarrier();
					_hasCtor = true;
				}
				return _ctor;
			}

			/// <summary>
			/// Walks from Type up through its base types looking for a parameterless instance
			/// method with the name the code looks up. The first one found is traced to its base
			/// definition. If that definition is declared on object and differs from the found
			/// method, the type overrides it and the result is 1. The answer is cached as 1 or 2,
			/// so the search runs once per DeserTypeData.
			/// </summary>
			public bool HasFinalizer
			{
				get
				{
					if (_hasFinalizer == 0)
					{
						byte hasFinalizer = 2;
						for (Type type = Type; type != typeof(object); type = type.BaseType)
						{
							MethodInfo mInfo = type.GetMethod(am.bkj(1512545635), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
								null, Type.EmptyTypes, null);
							if (mInfo != null)
							{
								MethodInfo bMethodInfo = mInfo.GetBaseDefinition();
								// Jumping to the declaring type of the base definition skips the
								// types in between; the loop then continues from that type's base.
								type = bMethodInfo.DeclaringType;
								if (type == typeof(object))
								{
									if (bMethodInfo != mInfo)
										hasFinalizer = 1;
									break;
								}
							}
						}
						_hasFinalizer = hasFinalizer;
					}
					return _hasFinalizer == 1;
				}
			}

			/// <summary>
			/// Copies every instance field the reflection query returns from src into dest.
			/// ReadObject uses this for the ISerializable case in which dest is a placeholder that
			/// was already handed out by reference. For types where HasFinalizer is true, src's
			/// fields are then set to their defaults. The field list and a compiled reader are
			/// built on the first call.
			/// </summary>
			[SecuritySafeCritical]
			public void MemberwiseMove(object src, object dest)
			{
				bool hasFinalizer = HasFinalizer;
				if (_moveMembers == null)
				{
					FieldInfo[] fInfos = Type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
					int count = fInfos == null ? 0 :
						fInfos.Length;
					MemberInfo[] moveMembers = new MemberInfo[count];
					if (count > 0)
					{
						ParameterExpression pSrc = Expression.Parameter(typeof(object), am.bkj(1512664231)),
							pValues = Expression.Parameter(typeof(object[]), am.bkj(1512970625));
						ParameterExpression pHand = Expression.Variable(Type, am.bkj(1512983311));
						Expression exprVal2 = null;
						// Default-value assignments are collected only when there are fields to
						// clear. With a single field, exprVal2 is used alone instead of a block.
						Expression[] exprsVal2 = hasFinalizer && count > 1 ? new Expression[count] : null;
						Expression[] exprs = new Expression[count + 1];
						exprs[0] = Expression.Assign(pHand, Expression.Convert(pSrc, Type));
						for (int i = 0; i < count; i++)
						{
							FieldInfo fInfo = fInfos[i];
							moveMembers[i] = fInfo;
							if (hasFinalizer)
							{
								exprVal2 = Expression.Assign(Expression.ArrayAccess(pValues, Expression.Constant(i)),
									Expression.Default(fInfo.FieldType));
								if (exprsVal2 != null)
									exprsVal2[i] = exprVal2;
							}
							exprs[i + 1] = Expression.Assign(Expression.ArrayAccess(pValues, Expression.Constant(i)),
								Expression.Field(pHand, fInfo));
						}
						BlockExpression rExpr = Expression.Block(new ParameterExpression[] { pHand }, exprs);
						// The compiled delegate copies each field of src into values. For
						// finalizable types, calling it with a null src instead fills values with
						// the fields' defaults, which MemberwiseMove then writes back into src.
						_getData = Expression.Lambda<Action<object, object[]>>(
							!hasFinalizer ? (Expression)rExpr : Expression.IfThenElse(Expression.ReferenceEqual(pSrc, Expression.Constant(null)),
							exprsVal2 == null ? exprVal2 : Expression.Block(exprsVal2), rExpr), Type.Name + am.bkj(1512556979), new ParameterExpression[] { pSrc, pValues }
							).Compile();
					}
					Thread.MemoryBarrier();
					_moveMembers = moveMembers;
				}
				// _getData stays null for types with no fields, and then nothing is moved.
				if (_getData != null)
				{
					object[] values = new object[_moveMembers.Length];
					_getData(src, values);
					FormatterServices.PopulateObjectMembers(dest, _moveMembers, values);
					if (hasFinalizer)
					{
						_getData(null, values);
						FormatterServices.PopulateObjectMembers(src, _moveMembers, values);
					}
				}
			}
		}

		/// <summary>
		/// Reading counterpart of SerEnumTypeDataBase with the same Size rules. ReadArray lets
		/// ReadSimpleObject reach the generic ReadEnumArray.
		/// </summary>
		internal abstract class DeserEnumTypeDataBase : DeserTypeData
		{
			public readonly int Size;

			public DeserEnumTypeDataBase(Type type)
				: base(type)
			{
				type = type.GetEnumUnderlyingType();
				switch (System.Type.GetTypeCode(type))
				{
					case TypeCode.SByte:
					case TypeCode.Byte:
						this.Size = 1;
						break;
					case TypeCode.Int16:
					case TypeCode.UInt16:
						this.Size = 2;
						break;
					case TypeCode.Int32:
					case TypeCode.UInt32:
						this.Size = 4;
						break;
					case TypeCode.Int64:
					case TypeCode.UInt64:
						this.Size = 8;
						break;
					default:
						throw new SerializationException(am.bkj(1512556562) + type.ToString() + am.bkj(1512971238));
				}
			}
			public abstract Array ReadArray(BasicFormatter formatter, int rank);
		}

		/// <summary>
		/// Keyed by the underlying type, so ReadSimpleObject can cast by TypeCode and box an enum
		/// from its raw value without knowing T.
		/// </summary>
		internal abstract class DeserEnumTypeDataBase<UnderT> : DeserEnumTypeDataBase where UnderT : struct
		{
			public DeserEnumTypeDataBase(Type type)
				: base(type)
			{ }
			public abstract object ToEnumObject(UnderT v);
		}

		/// <summary>
		/// Unpacks little-endian bytes of Size width into enum values of T; the readers are chosen
		/// once and cached like the writers.
		/// </summary>
		internal sealed class DeserEnumTypeData<T, UnderT> : DeserEnumTypeDataBase<UnderT> where T : Enum where UnderT : struct
		{
			private Func<byte[], int, T> _readEnum;
			private Func<byte[], int, int, T[], int, int> _readEnumArr;

			public DeserEnumTypeData(Type type)
				: base(type)
			{ }

			/// <summary>
			/// Rebuilds the unsigned value little-endian from buffer[j] and reinterprets its bits
			/// as T with Unsafe.As.
			/// </summary>
			private static T ReadEnum8(byte[] buffer, int j)
			{
				byte value = buffer[j];
				return Unsafe.As<byte, T>(ref value);
			}

			private static T ReadEnum16(byte[] buffer, int j)
			{
				ushort value = (ushort)(buffer[j] | (buffer[j + 1] << 8));
				return Unsafe.As<ushort, T>(ref value);
			}

			private static T ReadEnum32(byte[] buffer, int j)
			{
				int value = buffer[j] | (buffer[j + 1] << 8) | (buffer[j + 2] << 16) | (buffer[j + 3] << 24);
				return Unsafe.As<int, T>(ref value);
			}

			private static T ReadEnum64(byte[] buffer, int j)
			{
				// The low four bytes are combined as an int and cast to uint before widening, so a
				// set top bit in buffer[j + 3] cannot sign-extend into the upper half.
				ulong value = (uint)(buffer[j] | (buffer[j + 1] << 8) | (buffer[j + 2] << 16) | (buffer[j + 3] << 24))
					| ((ulong)buffer[j + 4] << 32) | ((ulong)buffer[j + 5] << 40) | ((ulong)buffer[j + 6] << 48) | ((ulong)buffer[j + 7] << 56);
				return Unsafe.As<ulong, T>(ref value);
			}

			/// <summary>
			/// count is a byte count, as in the writer, and the loop returns the next destination
			/// index. ReadEnumArray32 with j 0, count 8 and i 3 fills elements 3 and 4 and returns
			/// 5.
			/// </summary>
			private static int ReadEnumArray8(byte[] buffer, int j, int count, T[] list, int i)
			{
				count += j;
				while (j < count)
				{
					byte value = buffer[j];
					list[i] = Unsafe.As<byte, T>(ref value);
					i++;
					j++;
				}
				return i;
			}

			private static int ReadEnumArray16(byte[] buffer, int j, int count, T[] list, int i)
			{
				count += j;
				while (j < count)
				{
					ushort value = (ushort)(buffer[j] | (buffer[j + 1] << 8));
					list[i] = Unsafe.As<ushort, T>(ref value);
					i++;
					j += 2;
				}
				return i;
			}

			private static int ReadEnumArray32(byte[] buffer, int j, int count, T[] list, int i)
			{
				count += j;
				while (j < count)
				{
					int value = buffer[j] | (buffer[j + 1] << 8) | (buffer[j + 2] << 16) | (buffer[j + 3] << 24);
					list[i] = Unsafe.As<int, T>(ref value);
					i++;
					j += 4;
				}
				return i;
			}

			private static int ReadEnumArray64(byte[] buffer, int j, int count, T[] list, int i)
			{
				count += j;
				while (j < count)
				{
					ulong value = (uint)(buffer[j] | (buffer[j + 1] << 8) | (buffer[j + 2] << 16) | (buffer[j + 3] << 24))
						| ((ulong)buffer[j + 4] << 32) | ((ulong)buffer[j + 5] << 40) | ((ulong)buffer[j + 6] << 48) | ((ulong)buffer[j + 7] << 56);
					list[i] = Unsafe.As<ulong, T>(ref value);
					i++;
					j += 8;
				}
				return i;
			}

			public Func<byte[], int, T> ReadEnum
			{
				get
				{
					if (_readEnum == null)
					{
						Func<byte[], int, T> func;
						switch (Size)
						{
							case 1: func = ReadEnum8; break;
							case 2: func = ReadEnum16; break;
							case 4: func = ReadEnum32; break;
							case 8: func = ReadEnum64; break;
							default: throw new CoreException(am.bkj(1512557046));
						}
						Thread.MemoryBarrier();
						_readEnum = func;
					}
					return _readEnum;
				}
			}

			public Func<byte[], int, int, T[], int, int> ReadEnumArray
			{
				get
				{
					if (_readEnumArr == null)
					{
						Func<byte[], int, int, T[], int, int> func;
						switch (Size)
						{
							case 1: func = ReadEnumArray8; break;
							case 2: func = ReadEnumArray16; break;
							case 4: func = ReadEnumArray32; break;
							case 8: func = ReadEnumArray64; break;
							default: throw new CoreException(am.bkj(1512557046));
						}
						Thread.MemoryBarrier();
						_readEnumArr = func;
					}
					return _readEnumArr;
				}
			}

			/// <summary>
			/// Reinterprets a raw underlying value as T without range checks, so values outside the
			/// enum's named constants come through unchanged.
			/// </summary>
			public T ToEnum(UnderT v)
			{
				return Unsafe.As<UnderT, T>(ref v);
			}

			public override Array ReadArray(BasicFormatter formatter, int rank)
			{
				return formatter.ReadEnumArray(this, rank);
			}

			public override object ToEnumObject(UnderT v)
			{
				return ToEnum(v);
			}
		}

		/// <summary>
		/// Row-major odometer over an array of any rank, starting at the lower bounds. It is used
		/// for arrays of more than three dimensions and for bit-packed reads.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct ArrayIter
		{
			public readonly int[] Indices;

			public ArrayIter(int[] lowerBounds)
			{
				this.Indices = new int[lowerBounds.Length];
				Array.Copy(lowerBounds, this.Indices, lowerBounds.Length);
			}

			/// <summary>
			/// Advances the last index and carries into earlier ones. With lens {2,3} and
			/// lowerBounds {1,0}, (1,2) becomes (2,0). From (2,2) the carry runs past the first
			/// index and false is returned, which ends the walk.
			/// </summary>
			public bool Next(int[] lens, int[] lowerBounds)
			{
				for (int i = Indices.Length; ;)
				{
					i--;
					int j = ++Indices[i];
					if (j - lowerBounds[i] < lens[i])
						return true;
					if (i <= 0)
						return false;
					Indices[i] = lowerBounds[i];
				}
			}

			/// <summary>
			/// Counts the elements from the current position to the end, inclusive, capped at max.
			/// With lens {2,3}, lower bounds 0 and position (0,1), the last dimension contributes 2
			/// and the first contributes 1 more row of 3, giving 5. i is the product of the later
			/// lengths; it becomes 0 once it would overflow, and after that any further non-zero
			/// count returns max.
			/// </summary>
			public int GetRemainingCount(int[] lens, int[] lowerBounds, int max)
			{
				int prod = 0, i = 1, j = Indices.Length, count, cur = 0;
				for (; ; )
				{
					j--;
					count = (lens[j] - (Indices[j] - lowerBounds[j])) - cur;
					if (count != 0)
					{
						if (i == 0 || count > (max - prod) / i)
							return max;
						prod += (count * i);
						if (prod >= max)
							return max;
					}
					if (j <= 0)
						return prod;
					if (i != 0)
					{
						if (lens[j] > int.MaxValue / i)
							i = 0;
						else
							i *= lens[j];
					}
					cur = 1;
				}
			}
		}

		// ---------- Surrogate and Binder properties ----------

		public BasicFormatter(BasicFormatterCache cache, StreamingContextStates state)
		{
			// Only the object table and the writer's type map are created here; the other lists
			// are created on first use.
			this._cache = cache;
			this._converter = new FormatterConverter();
			this._enc = new UTF8Encoding(false, true);
			this._context = new StreamingContext(state);
			this._binder = new MirinorBinder();
			this._objList = new List<object>();
			this._serMap = new Dictionary<Type, int>();
		}

		public StreamingContext Context
		{
			get { return this._context; }
			set { this._context = value; }
		}

		public ISurrogateSelector SurrogateSelector
		{
			get { return this._surrogateSelector; }
			set { this._surrogateSelector = value; }
		}

		public SerializationBinder Binder
		{
			get { return this._binder; }
			set
			{
				// Only MirinorBinder instances are accepted: null throws ArgumentNullException and
				// any other binder throws ArgumentException.
				if (!(value is MirinorBinder))
					throw value == null ? new ArgumentNullException(am.bkj(1512556860)) : new ArgumentException(am.bkj(1512556893));
				this._binder = value;
			}
		}

		private void MakeChars()
		{
			// _chars holds at least 2729 characters. _toByteSize is the encoder's worst-case byte
			// count for a full _chars, which WriteString keeps free in _buffer before encoding.
			// _fromByteSize makes ReadString's chunks one byte shorter than _chars, so the
			// characters decoded from a chunk, never more than its bytes, always fit.
			this._chars = new char[Math.Max(2729, _bufferLen / this._enc.GetMaxByteCount(1))];
			this._toByteSize = this._enc.GetMaxByteCount(this._chars.Length);
			this._fromByteSize = this._chars.Length - 1;
		}

		// ---------- Serialization ----------

		[SecuritySafeCritical]
		private ISerializationSurrogate GetSurrogate(Type type, out ISurrogateSelector selector)
		{
			// Returns the surrogate from _surrogateSelector, or null when there is no selector.
			// Without a surrogate, the type must be marked serializable or be a MethodBase or
			// Delegate subclass, which the formatter writes itself; anything else throws
			// SerializationException.
			ISerializationSurrogate surrogate;
			if (_surrogateSelector == null)
			{
				surrogate = null;
				selector = null;
			}
			else
				surrogate = _surrogateSelector.GetSurrogate(type, this._context, out selector);
			if (surrogate == null && !type.IsSerializable
				&& !type.IsSubclassOf(typeof(MethodBase)) && !type.IsSubclassOf(typeof(Delegate)))
				throw new SerializationException(am.bkj(1512556930) + type.ToString() + am.bkj(1512556809));
			return surrogate;
		}

		/// <summary>
		/// The cache prepares its serialization tables when SerTypeDataSync is still null, and that
		/// preparation runs under a lock on the cache. Lookups then run under SerTypeDataSync, so
		/// formatters sharing the cache share one SerTypeData per type.
		/// </summary>
		private SerTypeData GetSerTypeData(Type type)
		{
			if (this._cache.SerTypeDataSync == null)
				lock (this._cache)
					this._cache.PrepareForSerialization();
			lock (this._cache.SerTypeDataSync)
				return this._cache.GetOrNewSerTypeData(type);
		}

		/// <summary>
		/// Reading-side twin of GetSerTypeData, using DeserTypeDataSync.
		/// </summary>
		private DeserTypeData GetDeserTypeData(Type type)
		{
			if (_cache.DeserTypeDataSync == null)
				lock (_cache)
					_cache.PrepareForDeserialization();
			lock (_cache.DeserTypeDataSync)
				return _cache.GetOrNewDeserTypeData(type);
		}

		/// <summary>
		/// Returns the writer's entry for type and tells the caller whether its name must be
		/// written (typeIsNew). Only when membersAreNew comes in true does it also report whether
		/// its member names must be written. An unknown type gets the next id, is stamped with the
		/// current epoch and is always new. The returned struct is a copy, and changes are stored
		/// back into _serList here.
		/// </summary>
		private SerData GetSerData(Type type, out int typeId, out bool typeIsNew, ref bool membersAreNew)
		{
			if (!_serMap.TryGetValue(type, out typeId))
				typeId = -1;

			if (typeId >= 0 && typeId < _serList.Count)
			{
				SerData sData = _serList[typeId];
				// New means stamped in an epoch at or after _serTypeNewEpoch but before the
				// current one, that is, sent only in uncommitted messages. Entries stamped with
				// the current epoch were already written in this message, and older ones go by id.
				typeIsNew = sData.Epoch < this._serEpoch && !(sData.Epoch < this._serTypeNewEpoch);
				// A MembersEpoch of -1 means the names were never sent, so they are new whatever
				// the epochs are.
				if (membersAreNew)
					membersAreNew = sData.MembersEpoch < 0
						|| sData.MembersEpoch < this._serEpoch && !(sData.MembersEpoch < this._serTypeNewEpoch);
				// An entry leaving stamp 0 (or member stamp 0 or -1) is recorded in
				// _serTypeAccessList, so the zero-wrap reset in DeserializationHasSucceeded and
				// DeserializationHasFailed can find it.
				if ((typeIsNew || membersAreNew)
					&& (typeIsNew && sData.Epoch == 0 || membersAreNew && sData.MembersEpoch <= 0)
					&& this._serEpoch != 0)
					this._serTypeAccessList.Add(typeId);
				if (typeIsNew)
					sData.Epoch = this._serEpoch;
				if (membersAreNew)
					sData.MembersEpoch = this._serEpoch;
				this._serList[typeId] = sData;
				return sData;
			}
			{
				// The shared SerTypeData comes from the cache. An id at or past the end of
				// _serList is filled in by SetListValueAt.
				SerTypeData sTypeData = GetSerTypeData(type);
				SerData sData = new SerData(sTypeData, this._serEpoch, membersAreNew ? this._serEpoch : -1);
				if (typeId < 0)
				{
					typeId = this._serList.Count;
					this._serList.Add(sData);
					this._serMap.Add(type, typeId);
				}
				else
					SetListValueAt(this._serList, typeId, in sData);
				this._serTypeAccessList.Add(typeId);
				typeIsNew = true;
				return sData;
			}
		}

		/// <summary>
		/// Writer's id for a Type or MethodBase, with isNew set when it must be sent in full. The
		/// epoch rule matches GetSerData. An entry stamped in [_serTypeNewEpoch, _serEpoch) is
		/// re-stamped and sent again; one stamped in the current epoch or before _serTypeNewEpoch
		/// goes by id only; an unknown object gets the next id.
		/// </summary>
		private int GetSerMeta(object obj, out bool isNew)
		{
			int metaId = -1;
			if (_serMetaMap == null)
				_serMetaMap = new Dictionary<object, int>();
			else if (!_serMetaMap.TryGetValue(obj, out metaId))
				metaId = -1;
			isNew = false;

			if (this._serMetaList == null)
				this._serMetaList = new List<SerMetadata>();
			if (metaId >= 0 && metaId < this._serMetaList.Count)
			{
				SerMetadata sMeta = this._serMetaList[metaId];
				if (sMeta.Epoch < this._serEpoch && sMeta.Epoch >= this._serTypeNewEpoch)
				{
					if (sMeta.Epoch == 0 && this._serEpoch != 0)
						this._serMetaAccessList.Add(metaId);
					sMeta.Epoch = this._serEpoch;
					this._serMetaList[metaId] = sMeta;
					isNew = true;
				}
			}
			else
			{
				SerMetadata sMeta = new SerMetadata(obj, this._serEpoch);
				if (metaId < 0)
				{
					metaId = this._serMetaList.Count;
					this._serMetaList.Add(sMeta);
					this._serMetaMap.Add(obj, metaId);
				}
				else
					SetListValueAt(this._serMetaList, metaId, in sMeta);
				if (this._serMetaAccessList == null)
					this._serMetaAccessList = new List<int>();
				this._serMetaAccessList.Add(metaId);
				isNew = true;
			}
			return metaId;
		}

		/// <summary>
		/// Commits the current message on the writing side. _serTypeNewEpoch catches up with the
		/// advanced _serEpoch, so later messages send everything sent so far by id only. Nothing
		/// happens when no message was started.
		/// </summary>
		public void DeserializationHasSucceeded()
		{
			if (this._serState != SerState.None)
			{
				// When the increment lands on zero, every recorded stamp is reset to 0 and the
				// counter restarts at 1. With _serTypeNewEpoch then at 1, all reset entries count
				// as committed. Member stamps of -1 stay -1, which keeps never-sent names new.
				if (++this._serEpoch == 0) // overflow
				{
					if (this._serTypeAccessList != null)
					{
						for (int i = 0; i < this._serTypeAccessList.Count; i++)
						{
							int typeId = this._serTypeAccessList[i];
							SerData sData = this._serList[typeId];
							sData.Epoch = 0;
							if (sData.MembersEpoch > 0)
								sData.MembersEpoch = 0;
							this._serList[typeId] = sData;
						}
						this._serTypeAccessList.Clear();
					}
					if (this._serMetaAccessList != null)
					{
						for (int i = 0; i < this._serMetaAccessList.Count; i++)
						{
							int metaId = this._serMetaAccessList[i];
							SerMetadata sMeta = this._serMetaList[metaId];
							sMeta.Epoch = 0;
							this._serMetaList[metaId] = sMeta;
						}
						this._serMetaAccessList.Clear();
					}
					this._serEpoch = 1;
				}
				this._serTypeNewEpoch = this._serEpoch;
				this._serState = SerState.None;
			}
		}

		/// <summary>
		/// Abandons the current message on the writing side. _serTypeNewEpoch stays where it is, so
		/// everything stamped since the last commit is sent in full again in the next message.
		/// </summary>
		public void DeserializationHasFailed()
		{
			if (this._serState != SerState.None)
			{
				if (++this._serEpoch == 0) // overflow
				{
					int tIdx = 0, mIdx = 0;
					if (this._serTypeAccessList != null)
					{
						for (int i = 0; i < this._serTypeAccessList.Count; i++)
						{
							int typeId = this._serTypeAccessList[i];
							SerData sData = this._serList[typeId];
							// On the zero wrap, entries from uncommitted messages get stamp 1 and
							// committed ones get 0. Only entries left at 1 stay in the access
							// list, which is compacted in place.
							sData.Epoch = sData.Epoch >= this._serTypeNewEpoch ? 1 : 0;
							if (sData.MembersEpoch > 0)
								sData.MembersEpoch = sData.MembersEpoch >= this._serTypeNewEpoch ? 1 : 0;
							this._serList[typeId] = sData;
							if (sData.Epoch != 0 || sData.MembersEpoch > 0)
							{
								if (tIdx != i)
									_serTypeAccessList[tIdx] = typeId;
								tIdx++;
							}
						}
						if (tIdx <= 0)
							this._serTypeAccessList.Clear();
						else if (tIdx < this._serTypeAccessList.Count)
							this._serTypeAccessList.RemoveRange(tIdx,
								this._serTypeAccessList.Count - tIdx);
					}
					if (this._serMetaAccessList != null)
					{
						for (int i = 0; i < this._serMetaAccessList.Count; i++)
						{
							int metaId = this._serMetaAccessList[i];
							SerMetadata sMeta = this._serMetaList[metaId];
							sMeta.Epoch = sMeta.Epoch >= this._serTypeNewEpoch ? 1 : 0;
							this._serMetaList[metaId] = sMeta;
							if (sMeta.Epoch != 0)
							{
								if (mIdx != i)
									_serMetaAccessList[mIdx] = metaId;
								mIdx++;
							}
						}
						if (mIdx <= 0)
							this._serMetaAccessList.Clear();
						else if (mIdx < this._serMetaAccessList.Count)
							this._serMetaAccessList.RemoveRange(mIdx,
								this._serMetaAccessList.Count - mIdx);
					}
					// With _serTypeNewEpoch at 1, a current epoch of 2 puts the entries stamped 1
					// in the new range [1, 2), so they are resent; if none remain, 1 is enough.
					this._serEpoch = tIdx > 0 || mIdx > 0 ? 2 : 1;
					this._serTypeNewEpoch = 1;
				}
				this._serState = SerState.None;
			}
		}

		/// <summary>
		/// Closes an open message. It flushes the writer and drops this message's object ids and
		/// string ids, while type and metadata ids stay. Nothing happens unless a message is open.
		/// </summary>
		public void EndSerializedMessage()
		{
			if (this._serState == SerState.Serializing)
			{
				if (this._writer != null)
					this._writer.Flush();
				this._objList.Clear();
				if (this._serStringMap != null)
					this._serStringMap.Clear();
				this._serState = SerState.Serialized;
			}
		}

		/// <summary>
		/// The BinaryWriter leaves the stream open, so replacing it when the stream changes
		/// disposes only the old writer, not the old stream.
		/// </summary>
		public BinaryWriter SetSerializationStream(Stream serializationStream)
		{
			if (this._writeStream != serializationStream)
			{
				if (this._writer != null)
				{
					this._writer.Dispose(); this._writer = null;
				}
				this._writer = new BinaryWriter(serializationStream, this._enc, true);
				this._writeStream = serializationStream;
			}
			return this._writer;
		}

		/// <summary>
		/// Writes graph as the next root of the current message. Several calls before
		/// EndSerializedMessage share one object table, so later roots can refer back to earlier
		/// objects. On any exception the message is closed and treated as failed, and then the
		/// exception is rethrown.
		/// </summary>
		public void Serialize(Stream serializationStream, object graph)
		{
			try
			{
				if (serializationStream == null)
					throw new ArgumentNullException(am.bkj(1512556821));

				// Prepare basic data.
				Type type = graph.GetType();
				ISurrogateSelector selector;
				// The root's surrogate is resolved first, so an unserializable root throws
				// SerializationException from GetSurrogate before any bytes are written.
				ISerializationSurrogate surrogate = GetSurrogate(type, out selector);
				if (_serStringMap == null)
					_serStringMap = new Dictionary<string, int>();
				if (_serTypeAccessList == null)
					_serTypeAccessList = new List<int>();
				if (_serList == null)
					_serList = new List<SerData>();
				if (_buffer == null)
					_buffer = new byte[_bufferLen];
				this.SetSerializationStream(serializationStream);
				this._serState = SerState.Serializing;
				// WriteObjectRef writes the null marker, a back-reference, or the new id; the
				// contents are written only in the last case.
				if (!WriteObjectRef(graph, false))
					WriteObject(graph, false, type, surrogate);
			}
			catch
			{
				this.EndSerializedMessage();
				this.DeserializationHasFailed();
				throw;
			}
		}

		/// <summary>
		/// Writes the reference header for a slot. Null is int.MinValue, an object already in the
		/// table is its id, and a new object is the complement of the next id: with 3 objects
		/// registered, a new one is announced as ~3 = -4 and later references write 3. Value-typed
		/// slots write nothing unless null. Returns true when nothing more follows.
		/// </summary>
		private bool WriteObjectRef(object graph, bool isVal)
		{
			if (graph == null)
			{
				this._writer.Write(int.MinValue);
				return true;
			}
			if (!isVal)
			{
				int idx;
				if (!(graph is string))
				{
					// LastIndexOf compares with the default equality comparer and scans the whole
					// table.
					idx = this._objList.LastIndexOf(graph);
					if (idx >= 0)
					{
						this._writer.Write(idx);
						return true;
					}
				}
				else if (this._serStringMap.TryGetValue((string)graph, out idx))
				{
					this._writer.Write(idx);
					return true;
				}
				if (this._objList.Count >= int.MaxValue)
					throw new SerializationException(am.bkj(1512558304));
				// The caller must add exactly one _objList entry for this object next, because the
				// reader derives the id from this value.
				this._writer.Write(~this._objList.Count);
			}
			return false;
		}

		/// <summary>
		/// Writes a value whose type is not known in advance: the header first, then the surrogate
		/// lookup and the contents.
		/// </summary>
		private void WriteObject(object graph, bool isVal, bool noType = false)
		{
			if (WriteObjectRef(graph, isVal))
				return;

			Type type = graph.GetType();
			ISurrogateSelector selector;
			ISerializationSurrogate surrogate = GetSurrogate(type, out selector);
			WriteObject(graph, isVal, type, surrogate, noType);
		}

		/// <summary>
		/// Writes an object's contents after its header. Scalars, strings, enums, primitive arrays,
		/// types and methods go through WriteSimpleObject. Everything else takes one of four forms:
		/// SerializationInfo entries for surrogates and ISerializable, element by element for other
		/// arrays, invocation lists for delegates, and plain member values. noType leaves out the
		/// type when the reader knows it from the static type.
		/// </summary>
		[SecuritySafeCritical]
		private void WriteObject(object graph, bool isVal, Type type, ISerializationSurrogate surrogate, bool noType = false)
		{
			// Write simple object.
			int id = -1;
			Type eleType = null;
			ISerializationSurrogate eleSurrogate = null;
			ISurrogateSelector eleSelector = null;
			if (surrogate == null)
			{
				// The slot is reserved before the contents are written so that nested objects get
				// later ids, in the same order as the reader assigns them.
				if (!isVal) // Not value type.
				{
					id = this._objList.Count;
					this._objList.Add(null);
				}
				// Result 0 means not handled, possibly with eleType set for an object-element
				// array. Result 1 means written, and the slot still needs the object. Result 2
				// means WriteString has already filled the slot and registered the string.
				switch (this.WriteSimpleObject(graph, type, noType, id, ref eleType, ref eleSurrogate, ref eleSelector))
				{
					case 1: // Only write object.
						if (!isVal) // Not value type.
							_objList[id] = graph;
						return;
					case 2: // Registered while written.
						return;
				}
			}

			// Prepare basic data.
			SerTypeData sTypeData;
			int typeId;
			bool typeIsNew, membersAreNew;
			// Object-element arrays need no SerData; their type goes out through WriteType or
			// WriteArrayType below.
			if ((object)eleType == null)
			{
				// Member names are considered only for the plain member form, the one form that
				// writes them.
				membersAreNew = surrogate == null && (object)eleType == null && !(graph is Delegate) && !(graph is ISerializable);
				sTypeData = GetSerData(type, out typeId, out typeIsNew, ref membersAreNew).Data;
			}
			else
			{
				sTypeData = null;
				typeId = 0;
				typeIsNew = false;
				membersAreNew = false;
			}
			if (!isVal) // Not value type.
			{
				if (id < 0)
				{
					id = this._objList.Count;
					this._objList.Add(graph);
				}
				else
					this._objList[id] = graph;
			}
			// OnSerializing runs before any of the object's data is gathered, and the finally
			// block runs OnSerialized even when writing throws.
			Action<object, StreamingContext> onDoing = sTypeData?.OnSerializing;
			try
			{
				if (onDoing != null)
					onDoing(graph, this._context);

				// Prepare object info.
				SerializationInfo info = null;
				MemberInfo[] members = null;
				object[] memberVals = null;
				if (surrogate != null)
				{
					info = new SerializationInfo(type, this._converter);
					surrogate.GetObjectData(graph, info, this._context);
				}
				else if ((object)eleType == null && !(graph is Delegate))
				{
					if (graph is ISerializable sGraph)
					{
						info = new SerializationInfo(type, this._converter);
						sGraph.GetObjectData(info, this._context);
					}
					else
					{
						// Members are resolved once per type and cached on the shared SerTypeData.
						members = sTypeData.Members;
						if (members == null)
						{
							members = FormatterServices.GetSerializableMembers(type, this._context);
							// When the type has a base other than object and more than one member,
							// members that repeat an earlier MetadataToken are dropped and the
							// first is kept. With tokens [7, 9, 7, 4], dest ends at 3, giving [7,
							// 9, 4].
							Type bType = members.Length <= 1 ? null : type.BaseType;
							if (bType != null && bType != typeof(object)) // Remove duplicate members.
							{
								if (this._tempIntSet == null)
									this._tempIntSet = new SortedSet<int>();
								else
									this._tempIntSet.Clear();
								int dest = 0;
								for (int src = 0; src < members.Length; src++)
									if (this._tempIntSet.Add(members[src].MetadataToken))
									{
										if (dest != src)
											members[dest] = members[src];
										dest++;
									}
								this._tempIntSet.Clear();
								if (dest < members.Length)
								{
									MemberInfo[] oMembers = members;
									members = new MemberInfo[dest];
									Array.Copy(oMembers, 0, members, 0, dest);
								}
							}
							// The static type of each member: its field or property type, or null
							// otherwise. WriteObject and ReadObject use these to leave out headers
							// and types for value-typed and sealed members.
							sTypeData.MemberTypes = new Type[members.Length];
							for (int i = 0; i < members.Length; i++)
							{
								MemberInfo mInfo = members[i];
								sTypeData.MemberTypes[i] = mInfo.MemberType == MemberTypes.Field ? ((FieldInfo)mInfo).FieldType
									: mInfo.MemberType == MemberTypes.Property ? ((PropertyInfo)mInfo).PropertyType : null;
							}
							Thread.MemoryBarrier();
							sTypeData.Members = members;
						}
						memberVals = FormatterServices.GetObjectData(graph, members);
					}
				}

				// Object begin.
				if (info != null)
				{
					// Object info.
					if ((object)info.ObjectType != type) // Not fixed.
						this.GetSerData(info.ObjectType, out typeId, out typeIsNew, ref membersAreNew);
					// If the surrogate or GetObjectData changed ObjectType, the id and new flag
					// above come from that type instead. WriteType prefers info's explicitly set
					// full type name and assembly name when the binder leaves them null.
					this.WriteType(info, info.ObjectType, typeId, typeIsNew);
					// A member count of zero or more tells ReadObject this is the
					// SerializationInfo form; the plain member form writes a negative value.
					this._writer.Write(info.MemberCount);
					SerializationInfoEnumerator enm = info.GetEnumerator();
					while (enm.MoveNext())
					{
						SerializationEntry entry = enm.Current;
						// Each entry is written as its name, as a meta string, followed by its
						// value with a full header and type.
						this.WriteMetaString(entry.Name);
						this.WriteObject(entry.Value, false);
					}
				}
				else if ((object)eleType != null)
				{
					// Object array.
					Array arr = (Array)graph;
					// A vector (one dimension, zero-based) takes the short form: tag, element
					// type, length. Any other array takes the complemented tag, the array type,
					// and a length and lower bound for each dimension.
					bool isFirstDim = type == eleType.MakeArrayType();
					this._writer.Write(isFirstDim ? _objArrTypeNum : ~_objArrTypeNum);
					if (!noType)
					{
						if (isFirstDim)
							this.WriteType(eleType);
						else
							this.WriteArrayType(type, eleType, false);
					}
					int count, rank, i;
					if (isFirstDim)
					{
						count = arr.Length;
						this.WriteSmallInt(count);
					}
					else
					{
						rank = arr.Rank;
						for (i = 0; i < rank; i++)
						{
							this.WriteSmallInt(arr.GetLength(i));
							this.WriteSmallInt(arr.GetLowerBound(i));
						}
					}

					Type sOType = null;
					// When the element type is sealed or a value type, elements are written
					// without a type, using eleSurrogate, which may be null; value-typed elements
					// also skip the reference header. Other element types get a full header and
					// type for each element.
					bool sealed_ = eleType.IsValueType, eSealed = TypeIsSealed(eleType, ref sOType);
					foreach (object obj in arr)
					{
						if (!eSealed)
							this.WriteObject(obj, sealed_);
						else if (!this.WriteObjectRef(obj, sealed_))
							this.WriteObject(obj, sealed_, eleType, eleSurrogate, true);
					}
				}
				else if (graph is Delegate gGraph)
				{
					// Delegate array.
					Delegate[] dels = gGraph.GetInvocationList();
					// A single-target delegate leaves out the count.
					this._writer.Write(dels.Length == 1 ? _delgTypeNum : _delgMultiTypeNum);
					this.WriteType(info, type, typeId, typeIsNew);
					if (dels.Length != 1)
						this.WriteSmallInt(dels.Length);
					for (int i = 0; i < dels.Length; i++)
					{
						// WriteMethod reports whether the method is an instance method, and only
						// then is the target written. This matches ReadObject, which reads a
						// target only for non-static methods.
						Delegate del = dels[i];
						// Each method goes as any method does, with its parameter types, so the
						// reader needs nothing from the delegate type's own signature.
						if (WriteMethod(del.Method, false))
							WriteObject(del.Target, false);
					}
				}
				else // Normal object.
				{
					// Object members.
					if (!noType)
						this.WriteType(info, type, typeId, typeIsNew);
					// The complement of the count when member names follow, or int.MinValue when
					// the reader already has them; both are negative, unlike the SerializationInfo
					// form.
					this._writer.Write(membersAreNew ? ~members.Length : int.MinValue);
					// Names are grouped by declaring type, starting at the object's own type and
					// moving one BaseType per group, and each group is preceded by its small-int
					// count. For B derived from A with members b1, a1, a2, the stream holds 1, b1,
					// 2, a1, a2. The reader steps from B to A once a1's index reaches the running
					// total of 1.
					if (membersAreNew) // All member names.
					{
						Type nType = type;
						int tIdx = 0;
						for (int i = 0; i < members.Length; i++)
						{
							if (i >= tIdx)
							{
								for (; tIdx < members.Length; tIdx++)
								{
									Type tType = members[tIdx].DeclaringType;
									if (tType != nType)
									{
										WriteSmallInt(tIdx - i);
										nType = nType.BaseType;
										if (tType == nType)
											break;
									}
								}
								if (tIdx >= members.Length)
									WriteSmallInt(tIdx - i);
							}
							WriteMetaString(members[i].Name);
						}
					}
					// Values follow in member order. A value-typed member writes no reference
					// header and a sealed member writes no type; the reader mirrors this by
					// passing the member's static type to ReadObject.
					for (int i = 0; i < members.Length; i++)
					{
						Type mType = sTypeData.MemberTypes[i];
						this.WriteObject(memberVals[i], mType != null && mType.IsValueType,
							mType != null && mType.IsSealed);
					}
				}
			}
			finally
			{
				// Object end.
				Action<object, StreamingContext> onDone = sTypeData?.OnSerialized;
				if (onDone != null)
					onDone(graph, this._context);
			}
		}

		/// <summary>
		/// Writes values that need no member walk. Returns 0 when it wrote nothing, 1 when it wrote
		/// the value, and 2 when WriteString also registered it. Scalar tags are int.MaxValue minus
		/// the TypeCode, the same numbers GetEleTypeId and ReadSimpleObject use, so DBNull
		/// (TypeCode 2) is 2147483645. For arrays it also reports the element type, and the element
		/// surrogate when one applies.
		/// </summary>
		private int WriteSimpleObject(object graph, Type type, bool noType, int id,
			ref Type outEleType, ref ISerializationSurrogate outEleSurrogate, ref ISurrogateSelector outEleSelector)
		{
			// Enums have an integral TypeCode, so they are forced into the Object case.
			switch (type.IsEnum ? TypeCode.Object : System.Type.GetTypeCode(type))
			{
				case TypeCode.DBNull:
					_writer.Write(2147483645);
					return 1;
				case TypeCode.Boolean:
					// Without a type, a Boolean is a single byte. With a type, the tag itself
					// carries the value: the complement of the Boolean tag, -2147483645, for true
					// and the tag 2147483644 for false.
					if (noType) _writer.Write((bool)graph);
					else _writer.Write((bool)graph ? -2147483645 : 2147483644);
					return 1;
				case TypeCode.Char:
					if (!noType) _writer.Write(2147483643);
					_writer.Write((ushort)(char)graph);
					return 1;
				case TypeCode.SByte:
					if (!noType) _writer.Write(2147483642);
					_writer.Write((sbyte)graph);
					return 1;
				case TypeCode.Byte:
					if (!noType) _writer.Write(2147483641);
					_writer.Write((byte)graph);
					return 1;
				case TypeCode.Int16:
					if (!noType) _writer.Write(2147483640);
					_writer.Write((short)graph);
					return 1;
				case TypeCode.UInt16:
					if (!noType) _writer.Write(2147483639);
					_writer.Write((ushort)graph);
					return 1;
				case TypeCode.Int32:
					if (!noType) _writer.Write(2147483638);
					_writer.Write((int)graph);
					return 1;
				case TypeCode.UInt32:
					if (!noType) _writer.Write(2147483637);
					_writer.Write((uint)graph);
					return 1;
				case TypeCode.Int64:
					if (!noType) _writer.Write(2147483636);
					_writer.Write((long)graph);
					return 1;
				case TypeCode.UInt64:
					if (!noType) _writer.Write(2147483635);
					_writer.Write((ulong)graph);
					return 1;
				case TypeCode.Single:
					if (!noType) _writer.Write(2147483634);
					_writer.Write((float)graph);
					return 1;
				case TypeCode.Double:
					if (!noType) _writer.Write(2147483633);
					_writer.Write((double)graph);
					return 1;
				case TypeCode.Decimal:
					if (!noType) _writer.Write(2147483632);
					_writer.Write((decimal)graph);
					return 1;
				case TypeCode.String:
					this.WriteString((string)graph, noType, id, 2147483629);
					return 2;
				case TypeCode.Object:
					// An enum writes its type, which is new only the first time, and then the raw
					// underlying value at its own width.
					if (type.IsEnum)
					{
						// Enum.
						outEleType = type.GetEnumUnderlyingType();
						switch (System.Type.GetTypeCode(outEleType))
						{
							case TypeCode.SByte:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToSByte(graph));
								break;
							case TypeCode.Byte:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToByte(graph));
								break;
							case TypeCode.Int16:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToInt16(graph));
								break;
							case TypeCode.UInt16:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToUInt16(graph));
								break;
							case TypeCode.Int32:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToInt32(graph));
								break;
							case TypeCode.UInt32:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToUInt32(graph));
								break;
							case TypeCode.Int64:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToInt64(graph));
								break;
							case TypeCode.UInt64:
								if (!noType) this.WriteType(type);
								_writer.Write(Convert.ToUInt64(graph));
								break;
							default:
								throw new SerializationException(am.bkj(1512556562) + outEleType.ToString() + am.bkj(1512971238));
						}
						return 1;
					}
					Array arr = type.IsArray ? graph as Array : null;
					if (arr != null)
					{
						// Array.
						outEleType = type.GetElementType();
						// When the selector supplies a surrogate for the element type, the array
						// goes to the object-element path in WriteObject, which applies the
						// surrogate to each element.
						if (_surrogateSelector != null)
						{
							outEleSurrogate = GetSurrogate(outEleType, out outEleSelector);
							if (outEleSurrogate != null)
								break;
						}
					}
					// The IsEnum guard keeps arrays of byte-based enums, which the runtime also
					// lets be cast to byte[], on the enum path.
					byte[] bytes = arr != null && !outEleType.IsEnum ? arr as byte[] : null;
					if (bytes != null)
					{
						// Byte array.
						if (noType) _writer.Write(false);
						else _writer.Write(2147483623);
						WriteSmallInt(bytes.Length);
						_writer.Write(bytes, 0, bytes.Length);
						return 1;
					}
					if (arr != null)
					{
						switch (outEleType.IsEnum ? TypeCode.Object : System.Type.GetTypeCode(outEleType))
						{
							case TypeCode.DBNull:
								// Each element becomes one bit, set for non-null, packed eight to
								// a byte with the lowest bit first: [DBNull, null, DBNull] packs
								// to 0x05.
								DBNull[] dnArr = arr as DBNull[];
								if (dnArr != null)
								{
									// DBNull array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483627);
									WriteSmallInt(dnArr.Length);
									int count = dnArr.Length, i = 0, k = 0;
									// Full bytes come first, and kEnd keeps i + 7 inside the
									// array. _buffer is flushed when full, and k marks the element
									// index at which the current _buffer began.
									for (int kEnd = count < 8 ? 0 : (count - 7); i < kEnd;) // As 8.
									{
										_buffer[(i - k) / 8] = (byte)(
											(dnArr[i] != null ? 0x01 : 0) | (dnArr[i + 1] != null ? 0x02 : 0) | (dnArr[i + 2] != null ? 0x04 : 0) | (dnArr[i + 3] != null ? 0x08 : 0)
											| (dnArr[i + 4] != null ? 0x10 : 0) | (dnArr[i + 5] != null ? 0x20 : 0) | (dnArr[i + 6] != null ? 0x40 : 0) | (dnArr[i + 7] != null ? 0x80 : 0));
										i += 8;
										if (((i - k) / 8) >= _bufferLen)
										{
											_writer.Write(_buffer, 0, (i - k) / 8);
											k = i;
										}
									}
									if (i < dnArr.Length)
									{
										_buffer[(i - k) / 8] = (byte)(dnArr[i] != null ? 0x01 : 0);
										while (++i < dnArr.Length)
											_buffer[(i - k) / 8] |= (byte)(dnArr[i] == null ? 0 : 1 << i % 8);
										// Rounds i up to the next multiple of 8 so the partial
										// byte is counted: with 11 elements, i ends at 11 and
										// becomes 16, and two bytes are written.
										i += 7 - (i + 7) % 8;
									}
									if (i > k)
										_writer.Write(_buffer, 0, (i - k) / 8);
								}
								else
								{
									// Multi-dimensional DBNull arrays pack their bits the same
									// way, in the order foreach enumerates the array.
									int rank = arr.Rank;
									if (noType) _writer.Write(true);
									else
									{
										_writer.Write(-2147483628); WriteSmallInt(rank);
									}
									for (int i = 0; i < rank; i++)
									{
										WriteSmallInt(arr.GetLength(i));
										WriteSmallInt(arr.GetLowerBound(i));
									}
									int j = 0, count = 0;
									foreach (object v in arr)
									{
										if (count == 0) _buffer[j] = (byte)(v == null ? 0 : 1);
										else if (v != null) _buffer[j] |= (byte)(1 << count);
										if (++count >= 8)
										{
											count = 0; j++;
											if (j >= _bufferLen)
											{
												_writer.Write(_buffer, 0, j);
												j = 0;
											}
										}
									}
									if (count > 0)
										j++;
									if (j > 0)
										_writer.Write(_buffer, 0, j);
								}
								return 1;
							case TypeCode.Boolean:
								bool[] blArr = arr as bool[];
								if (blArr != null)
								{
									// Boolean array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483626);
									WriteSmallInt(blArr.Length);
									int count = blArr.Length, i = 0, k = 0;
									for (int kEnd = count < 8 ? 0 : (count - 7); i < kEnd;) // As 8.
									{
										_buffer[(i - k) / 8] = (byte)(
											(blArr[i] ? 0x01 : 0) | (blArr[i + 1] ? 0x02 : 0) | (blArr[i + 2] ? 0x04 : 0) | (blArr[i + 3] ? 0x08 : 0)
											| (blArr[i + 4] ? 0x10 : 0) | (blArr[i + 5] ? 0x20 : 0) | (blArr[i + 6] ? 0x40 : 0) | (blArr[i + 7] ? 0x80 : 0));
										i += 8;
										if (((i - k) / 8) >= _bufferLen)
										{
											_writer.Write(_buffer, 0, (i - k) / 8);
											k = i;
										}
									}
									if (i < blArr.Length)
									{
										_buffer[(i - k) / 8] = (byte)(blArr[i] ? 0x01 : 0);
										while (++i < blArr.Length)
											_buffer[(i - k) / 8] |= (byte)(blArr[i] ? 1 << i % 8 : 0);
										i += 7 - (i + 7) % 8;
									}
									if (i > k)
										_writer.Write(_buffer, 0, (i - k) / 8);
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483627);
									// bool elements take one byte each in memory, so
									// Buffer.GetByte reads element i directly.
									int count = WriteArrayDimensions(arr, noType), i = 0, k = 0;
									for (int kEnd = count < 8 ? 0 : (count - 7); i < kEnd;) // As 8.
									{
										_buffer[(i - k) / 8] = (byte)(
											(Buffer.GetByte(arr, i) == 0 ? 0 : 0x01)
											| (Buffer.GetByte(arr, i + 1) == 0 ? 0 : 0x02)
											| (Buffer.GetByte(arr, i + 2) == 0 ? 0 : 0x04)
											| (Buffer.GetByte(arr, i + 3) == 0 ? 0 : 0x08)
											| (Buffer.GetByte(arr, i + 4) == 0 ? 0 : 0x10)
											| (Buffer.GetByte(arr, i + 5) == 0 ? 0 : 0x20)
											| (Buffer.GetByte(arr, i + 6) == 0 ? 0 : 0x40)
											| (Buffer.GetByte(arr, i + 7) == 0 ? 0 : 0x80));
										i += 8;
										if (((i - k) / 8) >= _bufferLen)
										{
											_writer.Write(_buffer, 0, (i - k) / 8);
											k = i;
										}
									}
									if (i < count)
									{
										_buffer[(i - k) / 8] = (byte)(Buffer.GetByte(arr, i) == 0 ? 0 : 0x01);
										while (++i < count)
											_buffer[(i - k) / 8] |= (byte)(Buffer.GetByte(arr, i) == 0 ? 0 : 1 << i % 8);
										i += 7 - (i + 7) % 8;
									}
									if (i > k)
										_writer.Write(_buffer, 0, (i - k) / 8);
								}
								return 1;
							case TypeCode.Char:
								char[] chArr = arr as char[];
								if (chArr != null)
								{ // Char array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483625);
									WriteSmallInt(chArr.Length);
									// On little-endian hosts the char memory already has the
									// stream layout and is block-copied; the length limit keeps
									// the byte count within int. Otherwise each char is written
									// low byte first.
									if (BitConverter.IsLittleEndian && chArr.Length <= 1073741823)
										this.WritePrimitiveArray(chArr, chArr.Length * sizeof(char), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < chArr.Length)
										{
											char c = chArr[i];
											_buffer[(i - j) * 2] = (byte)c;
											_buffer[(i - j) * 2 + 1] = (byte)(c >> 8);
											i++;
											// Flushes once the next element would not fit. With
											// 8192 bytes, after 4096 chars the buffer holds 8192
											// bytes, more than 8190, and is written out.
											if (((i - j) * 2) > (_bufferLen - 2))
											{
												_writer.Write(_buffer, 0, (i - j) * 2);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 2);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483626);
									this.WritePrimitiveArray16(arr, noType);
								}
								return 1;
							case TypeCode.SByte:
								{
									int count;
									if (arr is sbyte[])
									{
										// SByte array.
										if (noType) _writer.Write(false);
										else _writer.Write(2147483624);
										count = arr.Length;
										WriteSmallInt(count);
									}
									else
									{
										if (noType) _writer.Write(true);
										else _writer.Write(-2147483625);
										count = WriteArrayDimensions(arr, noType);
									}
									WritePrimitiveArray(arr, count, _bufferLen);
								}
								return 1;
							case TypeCode.Byte:
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483624);
									int count = WriteArrayDimensions(arr, noType);
									WritePrimitiveArray(arr, count, _bufferLen);
								}
								return 1;
							case TypeCode.Int16:
								short[] sntArr = arr as short[];
								if (sntArr != null)
								{
									// Int16 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483622);
									WriteSmallInt(sntArr.Length);
									if (BitConverter.IsLittleEndian && sntArr.Length <= 1073741823)
										this.WritePrimitiveArray(sntArr, sntArr.Length * sizeof(short), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < sntArr.Length)
										{
											short s = sntArr[i];
											_buffer[(i - j) * 2] = (byte)s;
											_buffer[(i - j) * 2 + 1] = (byte)(s >> 8);
											i++;
											if (((i - j) * 2) > (_bufferLen - 2))
											{
												_writer.Write(_buffer, 0, (i - j) * 2);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 2);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483623);
									this.WritePrimitiveArray16(arr, noType);
								}
								return 1;
							case TypeCode.UInt16:
								ushort[] uArr = arr as ushort[];
								if (uArr != null)
								{
									// UInt16 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483621);
									WriteSmallInt(uArr.Length);
									if (BitConverter.IsLittleEndian && uArr.Length <= 1073741823)
										this.WritePrimitiveArray(uArr, uArr.Length * sizeof(ushort), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < uArr.Length)
										{
											ushort u = uArr[i];
											_buffer[(i - j) * 2] = (byte)u;
											_buffer[(i - j) * 2 + 1] = (byte)(u >> 8);
											i++;
											if (((i - j) * 2) > (_bufferLen - 2))
											{
												_writer.Write(_buffer, 0, (i - j) * 2);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 2);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483622);
									this.WritePrimitiveArray16(arr, noType);
								}
								return 1;
							case TypeCode.Int32:
								int[] intArr = arr as int[];
								if (intArr != null)
								{
									// Int32 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483620);
									WriteSmallInt(intArr.Length);
									// Same scheme as the char array with 4-byte elements; the
									// 536870911 limit keeps the length times 4 within int.
									if (BitConverter.IsLittleEndian && intArr.Length <= 536870911)
										this.WritePrimitiveArray(intArr, intArr.Length * sizeof(int), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < intArr.Length)
										{
											int k = intArr[i], l = (i - j) * 4;
											_buffer[l] = (byte)k;
											_buffer[l + 1] = (byte)(k >> 8);
											_buffer[l + 2] = (byte)(k >> 16);
											_buffer[l + 3] = (byte)(k >> 24);
											i++;
											if (((i - j) * 4) > (_bufferLen - 4))
											{
												_writer.Write(_buffer, 0, (i - j) * 4);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 4);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483621);
									this.WritePrimitiveArray32(arr, noType);
								}
								return 1;
							case TypeCode.UInt32:
								uint[] uaArr = arr as uint[];
								if (uaArr != null)
								{
									// UInt32 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483619);
									WriteSmallInt(uaArr.Length);
									if (BitConverter.IsLittleEndian && uaArr.Length <= 536870911)
										this.WritePrimitiveArray(uaArr, uaArr.Length * sizeof(uint), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < uaArr.Length)
										{
											uint k = uaArr[i];
											int l = (i - j) * 4;
											_buffer[l] = (byte)k;
											_buffer[l + 1] = (byte)(k >> 8);
											_buffer[l + 2] = (byte)(k >> 16);
											_buffer[l + 3] = (byte)(k >> 24);
											i++;
											if (((i - j) * 4) > (_bufferLen - 4))
											{
												_writer.Write(_buffer, 0, (i - j) * 4);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 4);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483620);
									this.WritePrimitiveArray32(arr, noType);
								}
								return 1;
							case TypeCode.Int64:
								long[] lnArr = arr as long[];
								if (lnArr != null)
								{
									// Int64 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483618);
									WriteSmallInt(lnArr.Length);
									// Same scheme with 8-byte elements; the 268435455 limit keeps
									// the byte count within int.
									if (BitConverter.IsLittleEndian && lnArr.Length <= 268435455)
										this.WritePrimitiveArray(lnArr, lnArr.Length * sizeof(long), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < lnArr.Length)
										{
											long l = lnArr[i];
											int k = (i - j) * 8;
											_buffer[k] = (byte)l;
											_buffer[k + 1] = (byte)(l >> 8);
											_buffer[k + 2] = (byte)(l >> 16);
											_buffer[k + 3] = (byte)(l >> 24);
											_buffer[k + 4] = (byte)(l >> 32);
											_buffer[k + 5] = (byte)(l >> 40);
											_buffer[k + 6] = (byte)(l >> 48);
											_buffer[k + 7] = (byte)(l >> 56);
											i++;
											if (((i - j) * 8) > (_bufferLen - 8))
											{
												_writer.Write(_buffer, 0, (i - j) * 8);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 8);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483619);
									this.WritePrimitiveArray64(arr, noType);
								}
								return 1;
							case TypeCode.UInt64:
								ulong[] ulArr = arr as ulong[];
								if (ulArr != null)
								{
									// UInt64 array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483617);
									WriteSmallInt(ulArr.Length);
									if (BitConverter.IsLittleEndian && ulArr.Length <= 268435455)
										this.WritePrimitiveArray(ulArr, ulArr.Length * sizeof(ulong), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < ulArr.Length)
										{
											ulong l = ulArr[i];
											int k = (i - j) * 8;
											_buffer[k] = (byte)l;
											_buffer[k + 1] = (byte)(l >> 8);
											_buffer[k + 2] = (byte)(l >> 16);
											_buffer[k + 3] = (byte)(l >> 24);
											_buffer[k + 4] = (byte)(l >> 32);
											_buffer[k + 5] = (byte)(l >> 40);
											_buffer[k + 6] = (byte)(l >> 48);
											_buffer[k + 7] = (byte)(l >> 56);
											i++;
											if (((i - j) * 8) > (_bufferLen - 8))
											{
												_writer.Write(_buffer, 0, (i - j) * 8);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 8);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483618);
									this.WritePrimitiveArray64(arr, noType);
								}
								return 1;
							case TypeCode.Single:
								float[] sgArr = arr as float[];
								if (sgArr != null)
								{
									// Single array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483616);
									WriteSmallInt(sgArr.Length);
									if (BitConverter.IsLittleEndian && sgArr.Length <= 536870911)
										this.WritePrimitiveArray(sgArr, sgArr.Length * sizeof(float), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < sgArr.Length)
										{
											// Singles and doubles are written through their bit
											// patterns, so NaN payloads and negative zero come
											// through unchanged.
											int k = BitConverter.SingleToInt32Bits(sgArr[i]), l = (i - j) * 4;
											_buffer[l] = (byte)k;
											_buffer[l + 1] = (byte)(k >> 8);
											_buffer[l + 2] = (byte)(k >> 16);
											_buffer[l + 3] = (byte)(k >> 24);
											i++;
											if (((i - j) * 4) > (_bufferLen - 4))
											{
												_writer.Write(_buffer, 0, (i - j) * 4);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 4);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483617);
									this.WritePrimitiveArray32(arr, noType);
								}
								return 1;
							case TypeCode.Double:
								double[] dlArr = arr as double[];
								if (dlArr != null)
								{
									// Double array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483615);
									WriteSmallInt(dlArr.Length);
									if (BitConverter.IsLittleEndian && dlArr.Length <= 268435455)
										this.WritePrimitiveArray(dlArr, dlArr.Length * sizeof(double), _bufferLen);
									else
									{
										int i = 0, j = 0;
										while (i < dlArr.Length)
										{
											long l = BitConverter.DoubleToInt64Bits(dlArr[i]);
											int k = (i - j) * 8;
											_buffer[k] = (byte)l;
											_buffer[k + 1] = (byte)(l >> 8);
											_buffer[k + 2] = (byte)(l >> 16);
											_buffer[k + 3] = (byte)(l >> 24);
											_buffer[k + 4] = (byte)(l >> 32);
											_buffer[k + 5] = (byte)(l >> 40);
											_buffer[k + 6] = (byte)(l >> 48);
											_buffer[k + 7] = (byte)(l >> 56);
											i++;
											if (((i - j) * 8) > (_bufferLen - 8))
											{
												_writer.Write(_buffer, 0, (i - j) * 8);
												j = i;
											}
										}
										if (i > j)
											_writer.Write(_buffer, 0, (i - j) * 8);
									}
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483616);
									this.WritePrimitiveArray64(arr, noType);
								}
								return 1;
							case TypeCode.Decimal:
								decimal[] dmArr = arr as decimal[];
								if (dmArr != null)
								{
									// Decimal array.
									if (noType) _writer.Write(false);
									else _writer.Write(2147483614);
									WriteSmallInt(dmArr.Length);
									// Each decimal is written as its four GetBits ints, each
									// little-endian, 16 bytes per element; ReadSimpleObject
									// rebuilds it with the decimal constructor that takes those
									// four ints.
									Span<int> v = stackalloc int[4];
									int i = 0, j = 0;
									while (i < dmArr.Length)
									{
										decimal.GetBits(dmArr[i], v);
										int k = (i - j) * 16;
										for (int l = 0; l < 4; l++)
										{
											int m = v[l], n = k + l * 4;
											_buffer[n] = (byte)m;
											_buffer[n + 1] = (byte)(m >> 8);
											_buffer[n + 2] = (byte)(m >> 16);
											_buffer[n + 3] = (byte)(m >> 24);
										}
										i++;
										if (((i - j) * 16) > (_bufferLen - 16))
										{
											_writer.Write(_buffer, 0, (i - j) * 16);
											j = i;
										}
									}
									if (i > j)
										_writer.Write(_buffer, 0, (i - j) * 16);
								}
								else
								{
									if (noType) _writer.Write(true);
									else _writer.Write(-2147483615);
									// The rank is written only with a type. Ranks up to 3 use
									// typed loops, and higher ranks are enumerated in foreach
									// order; each value goes through BinaryWriter.Write(decimal).
									int rank = arr.Rank;
									if (!noType)
										this.WriteSmallInt(rank);
									if (rank >= 1 && rank <= 3)
									{
										int j0 = arr.GetLength(0), k0 = arr.GetLowerBound(0);
										this.WriteSmallInt(j0);
										this.WriteSmallInt(k0);
										j0 += k0;
										if (rank <= 1)
											for (int i = k0; i < j0; i++)
												_writer.Write((decimal)arr.GetValue(i));
										else
										{
											int j1 = arr.GetLength(1), k1 = arr.GetLowerBound(1);
											this.WriteSmallInt(j1);
											this.WriteSmallInt(k1);
											j1 += k1;
											if (rank <= 2)
											{
												decimal[,] vs = (decimal[,])arr;
												for (int i0 = k0; i0 < j0; i0++)
													for (int i1 = k1; i1 < j1; i1++)
														_writer.Write(vs[i0, i1]);
											}
											else
											{
												int j2 = arr.GetLength(2), k2 = arr.GetLowerBound(2);
												this.WriteSmallInt(j2);
												this.WriteSmallInt(k2);
												j2 += k2;
												decimal[,,] vs = (decimal[,,])arr;
												for (int i0 = k0; i0 < j0; i0++)
													for (int i1 = k1; i1 < j1; i1++)
														for (int i2 = k2; i2 < j2; i2++)
															_writer.Write(vs[i0, i1, i2]);
											}
										}
									}
									else if (rank > 0)
									{
										for (int i0 = 0; i0 < rank; i0++)
										{
											this.WriteSmallInt(arr.GetLength(i0));
											this.WriteSmallInt(arr.GetLowerBound(i0));
										}
										foreach (decimal v in arr)
											_writer.Write(v);
									}
								}
								return 1;
							case TypeCode.Object:
								if (!outEleType.IsEnum)
									break;
								// Enum array.
								int eTypeId;
								// The enum element type's SerData supplies its id and new flag;
								// member names are not requested.
								bool member = false, first;
								((SerEnumTypeDataBase)this.GetSerData(outEleType, out eTypeId, out first, ref member).Data)
									.WriteArray(this, arr, noType, eTypeId, first);
								return 1;
						}
					}
					// Type and MethodBase values are written as metadata with their own id space,
					// not as objects in the table.
					Type aSType = graph as Type;
					if (aSType != null)
					{
						// Serializable type.
						this.WriteGeneralType(aSType, false);
						return 1;
					}
					MethodBase mMethod = graph as MethodBase;
					if (mMethod != null)
					{
						// Serializable method.
						this.WriteMethod(mMethod, false);
						return 1;
					}
					break;
			}
			return 0;
		}

		/// <summary>
		/// Puts s into its reserved slot or a new one and records it in _serStringMap. A string
		/// already in the map makes Dictionary.Add throw, so callers check the map first.
		/// </summary>
		private int AddString(string s, int id = -1)
		{
			if (id >= 0)
				this._objList[id] = s;
			else
			{
				id = this._objList.Count;
				this._objList.Add(s);
			}
			this._serStringMap.Add(s, id);
			return id;
		}

		/// <summary>
		/// Strings shorter than 16 characters are always written inline after int.MinValue. A
		/// longer one is written inline after the complement of a new _objList id the first time in
		/// a message, and as that id alone afterwards; ReadMetaString mirrors this.
		/// </summary>
		private void WriteMetaString(string s)
		{
			int id = int.MinValue;
			if (s.Length >= 16 && !this._serStringMap.TryGetValue(s, out id))
				id = ~this.AddString(s, -1);
			this._writer.Write(id);
			if (id < 0)
				this._writer.Write(s);
		}

		/// <summary>
		/// Strings with no lone surrogate go out through BinaryWriter.Write(string). A string with
		/// a lone surrogate, which strict UTF-8 cannot encode, is written as its byte length and
		/// UTF-8 bytes, with each lone surrogate turned into a three-byte sequence that ReadString
		/// reads back. noType replaces the tag with a flag byte: false for the plain form, true for
		/// the custom one.
		/// </summary>
		private void WriteString(string s, bool noType, int id, int typeId)
		{
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (char.IsSurrogate(c))
				{
					// Surrogate.
					if (c < '\udc00' && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
						i++; // Unicode surrogate pair.
					else
					{
						UTF8Encoding enc = this._enc;
						if (_chars == null)
							MakeChars();

						// Count bytes.
						int length = 0, copied = 0, trunc;
						while (copied < i)
						{
							trunc = i - copied;
							if (trunc > _chars.Length)
							{
								trunc = _chars.Length;
								if (char.IsHighSurrogate(s[copied + trunc]))
									trunc--;
							}
							s.CopyTo(copied, _chars, 0, trunc);
							length += enc.GetByteCount(_chars, 0, trunc);
							copied += trunc;
						}
						copied = 0;
						for (; i < s.Length; i++)
						{
							c = s[i];
							if (!char.IsSurrogate(c))
								_chars[copied++] = c;
							else if (c < '\udc00' && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
							{
								_chars[copied++] = c; _chars[copied++] = s[++i];
							}
							else
							{
								length += 3;
								continue;
							}
							if (copied >= _chars.Length - 1)
							{
								length += enc.GetByteCount(_chars, 0, copied);
								copied = 0;
							}
						}
						if (copied > 0)
							length += enc.GetByteCount(_chars, 0, copied);

						// Write data.
						this.AddString(s, id);
						if (noType) _writer.Write(true);
						else _writer.Write(~typeId);
						WriteSmallInt(length);
						length = 0; copied = 0;
						for (i = 0; i < s.Length; i++)
						{
							c = s[i];
							int pos;
							if (!char.IsSurrogate(c))
								pos = 1;
							else if (c < '\udc00' && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
							{
								i++; pos = 2;
							}
							else
							{
								if (copied > 0)
								{
									if (length > _bufferLen - _toByteSize)
									{
										_writer.Write(_buffer, 0, length);
										length = 0;
									}
									length += this._enc.GetBytes(_chars, 0, copied, _buffer, length);
									copied = 0;
								}
								if (length > _bufferLen - 3)
								{
									_writer.Write(_buffer, 0, length);
									length = 0;
								}
								// A lone surrogate c becomes 1110 plus bits 10 to 13, then 110
								// plus bits 5 to 9, then 110 plus bits 0 to 4, so 0xD800 gives E6
								// C0 C0. The 110 prefixes are not UTF-8 continuation bytes, which
								// lets ReadString tell these triples from real UTF-8.
								_buffer[length++] = (byte)(0x00E0 | ((c >> 10) & 0x0F));
								_buffer[length++] = (byte)(0x00C0 | ((c >> 5) & 0x1F));
								_buffer[length++] = (byte)(0x00C0 | (c & 0x1F));
								continue;
							}
							if (copied > _chars.Length - pos)
							{
								if (length > _bufferLen - _toByteSize)
								{
									_writer.Write(_buffer, 0, length);
									length = 0;
								}
								length += this._enc.GetBytes(_chars, 0, copied, _buffer, length);
								copied = 0;
							}
							_chars[copied++] = c;
							if (pos > 1)
								_chars[copied++] = s[i];
						}
						if (copied > 0)
						{
							if (length > _bufferLen - _toByteSize)
							{
								_writer.Write(_buffer, 0, length);
								length = 0;
							}
							length += this._enc.GetBytes(_chars, 0, copied, _buffer, length);
						}
						if (length > 0)
							_writer.Write(_buffer, 0, length);
						return;
					}
				}
			}

			// Write data.
			this.AddString(s, id);
			if (noType) _writer.Write(false);
			else _writer.Write(typeId);
			_writer.Write(s);
		}

		/// <summary>
		/// Vectors are packed in steps of whole elements. Other arrays write rank and bounds and
		/// pack one element at a time, in index order up to rank 3 and in foreach order above that.
		/// For a 4-byte enum, step is 2048 elements, so 5000 elements go out as 8192, 8192 and 3616
		/// bytes.
		/// </summary>
		private void WriteEnumArray<T>(Array arr, bool noType, SerEnumTypeData<T> typeData, int typeId, bool typeIsNew) where T : Enum
		{
			int i, j, count, rank;
			int sz = typeData.Size;
			int sIdx = 0;
			if (arr is T[] sArr)
			{
				Func<T[], int, byte[], int, int, int> func = typeData.WriteBytesArray;
				count = sArr.Length;
				if (noType) _writer.Write(false);
				else
				{
					_writer.Write(_enumArrTypeNum);
					this.WriteType(null, typeData.Type, typeId, typeIsNew);
				}
				WriteSmallInt(count);
				int step = _bufferLen / sz, stepCount = step * sz;
				for (i = 0; i < count;)
				{
					int src = count - i < step ? (count - i) * sz : stepCount;
					i = func(sArr, i, _buffer, 0, src);
					_writer.Write(_buffer, 0, src);
				}
			}
			else
			{
				Action<T, byte[], int> action = typeData.WriteBytes;
				rank = arr.Rank;
				if (rank >= 1 && rank <= 3)
				{
					int j0 = arr.GetLength(0), i0 = arr.GetLowerBound(0);
					j0 += i0;
					if (noType) _writer.Write(true);
					else
					{
						_writer.Write(~_enumArrTypeNum);
						this.WriteType(null, typeData.Type, typeId, typeIsNew);
						WriteSmallInt(rank);
					}
					WriteSmallInt(j0);
					WriteSmallInt(i0);
					if (rank <= 1)
						for (i = i0; i < j0; i++)
						{
							action((T)arr.GetValue(i), _buffer, sIdx);
							// After each element, _buffer is flushed if another element would not
							// fit.
							if ((sIdx += sz) + sz > _bufferLen)
							{
								_writer.Write(_buffer, 0, sIdx);
								sIdx = 0;
							}
						}
					else
					{
						int j1 = arr.GetLength(1), i1 = arr.GetLowerBound(1);
						this.WriteSmallInt(j1);
						this.WriteSmallInt(i1);
						j1 += i1;
						if (rank <= 2)
						{
							T[,] vs = (T[,])arr;
							for (i = i0; i < j0; i++)
								for (j = i1; j < j1; j++)
								{
									action(vs[i, j], _buffer, sIdx);
									if ((sIdx += sz) + sz > _bufferLen)
									{
										_writer.Write(_buffer, 0, sIdx);
										sIdx = 0;
									}
								}
						}
						else
						{
							int j2 = arr.GetLength(2), i2 = arr.GetLowerBound(2);
							this.WriteSmallInt(j2);
							this.WriteSmallInt(i2);
							j2 += i2;
							T[,,] vs = (T[,,])arr;
							for (i = i0; i < j0; i++)
								for (j = i1; j < j1; j++)
									for (int k = i2; k < j2; k++)
									{
										action(vs[i, j, k], _buffer, sIdx);
										if ((sIdx += sz) + sz > _bufferLen)
										{
											_writer.Write(_buffer, 0, sIdx);
											sIdx = 0;
										}
									}
						}
					}
				}
				else if (rank > 0)
				{
					if (noType) _writer.Write(true);
					else
					{
						_writer.Write(~_enumArrTypeNum);
						this.WriteType(null, typeData.Type, typeId, typeIsNew);
						WriteSmallInt(rank);
					}
					for (i = 0; i < rank; i++)
					{
						WriteSmallInt(arr.GetLength(i));
						WriteSmallInt(arr.GetLowerBound(i));
					}
					foreach (T v in arr)
					{
						action(v, _buffer, sIdx);
						if ((sIdx += sz) + sz > _bufferLen)
						{
							_writer.Write(_buffer, 0, sIdx);
							sIdx = 0;
						}
					}
				}
			}
			if (sIdx > 0)
				_writer.Write(_buffer, 0, sIdx);
		}

		/// <summary>
		/// Writes the tag unless noType, then the meta id or its complement. For a new method it
		/// then writes the declaring type, the parameter types (typed form only) and the name. For
		/// a non-constructor it adds the generic argument count and arguments when the method is
		/// generic (the count always without a type), and then the binding flags. Returns true when
		/// a target object must follow, that is, for instance methods.
		/// </summary>
		private bool WriteMethod(MethodBase method, bool noType)
		{
			int mId = this.GetSerMeta(method, out bool isNew);
			bool isCtor = method is ConstructorInfo;
			// The generic arguments of a constructed method are sent so the reader can rebuild it
			// with MakeGenericMethod.
			Type[] mGenArgs = isNew && !isCtor ? method.GetGenericArguments() : null;
			int genArgsCount = mGenArgs == null ? 0 : mGenArgs.Length;
			if (!noType)
				this._writer.Write(genArgsCount > 0 ? -2147483640 : -2147483641);
			this._writer.Write(isNew ? ~mId : mId);
			if (!isNew)
				return !isCtor && !method.IsStatic;

			// Write class name.
			this.WriteGeneralType(method.DeclaringType, true);
			if (!noType)
			{
				// Write parameter types.
				ParameterInfo[] pInfos = method.GetParameters();
				this.WriteSmallInt(pInfos == null ? 0 : pInfos.Length);
				if (pInfos != null)
					for (int i = 0; i < pInfos.Length; i++)
						this.WriteGeneralType(pInfos[i].ParameterType, true);
			}

			// Write method name.
			this.WriteMetaString(method.Name);
			if (isCtor)
				return false;

			// Write generic arguments if exist.
			if (noType || genArgsCount > 0)
				this.WriteSmallInt(genArgsCount);
			for (int i = 0; i < genArgsCount; i++)
				this.WriteGeneralType(mGenArgs[i], true);
			// Exactly one of Static or Instance and one of Public or NonPublic is set, and the
			// reader passes these flags to GetMethod.
			BindingFlags bFlags = new BindingFlags();
			bFlags |= method.IsStatic ? BindingFlags.Static : BindingFlags.Instance;
			bFlags |= method.IsPublic ? BindingFlags.Public : BindingFlags.NonPublic;
			this.WriteSmallInt((int)bFlags);
			return !method.IsStatic;
		}

		/// <summary>
		/// Writes a Type as metadata: a flag byte (noType) or a tag saying whether an array
		/// follows, then the meta id or its complement. A new type is followed by its primitive id,
		/// its WriteType form, or its array description.
		/// </summary>
		private void WriteGeneralType(Type type, bool noType)
		{
			int tId = this.GetSerMeta(type, out bool isNew);
			if (noType)
				_writer.Write(isNew && type.IsArray);
			else
				this._writer.Write(isNew && type.IsArray ? -2147483643 : -2147483644);
			this._writer.Write(isNew ? ~tId : tId);
			if (isNew)
			{
				if (!type.IsArray)
				{
					int typeCode = GetEleTypeId(type);
					if (typeCode != int.MaxValue)
						this._writer.Write(typeCode);
					else
						this.WriteType(type);
					return;
				}
				this.WriteArrayType(type, type.GetElementType(), true);
			}
		}

		/// <summary>
		/// Describes an array type. A vector of a non-array element is 2147483629 followed by the
		/// element. Otherwise, unless noCache is set, a known element type is written as its id and
		/// rank (0 for a vector). In every other case the ranks of each level are gathered
		/// outermost first in _tempIntList and written innermost first, after the innermost element
		/// type.
		/// </summary>
		private void WriteArrayType(Type type, Type eleType, bool noCache)
		{
			int typeId;
			if (!eleType.IsArray && type == eleType.MakeArrayType()) // First array.
			{
				this._writer.Write(2147483629);
				typeId = GetEleTypeId(eleType);
				if (typeId != int.MaxValue)
					this._writer.Write(typeId);
				else
					this.WriteType(eleType);
				return;
			}

			// Write bounds.
			typeId = 0;
			if (!noCache)
			{
				bool memberIsNew = false;
				typeId = GetEleTypeId(eleType);
				if (typeId == int.MaxValue) // Not primitive.
				{
					bool first = false;
					this.GetSerData(eleType, out typeId, out memberIsNew, ref first);
				}
				if (!memberIsNew)
				{
					this._writer.Write(typeId);
					this.WriteSmallInt(type == eleType.MakeArrayType() ? 0 : type.GetArrayRank());
					return;
				}
			}
			if (this._tempIntList == null)
				this._tempIntList = new List<int>();
			else
				this._tempIntList.Clear();
			// For a vector of two-dimensional X arrays the list is [0, 2]. The stream carries X,
			// the count 2, then 2 and 0, and the reader applies the ranks from X outward.
			Type aType = eleType;
			for (; ; )
			{
				this._tempIntList.Add(type == aType.MakeArrayType() ? 0 : type.GetArrayRank());
				if (!aType.IsArray)
					break;
				type = aType;
				aType = type.GetElementType();
			}
			if (!noCache)
				this._writer.Write(aType == eleType ? int.MinValue : ~typeId);
			typeId = GetEleTypeId(aType);
			if (typeId != int.MaxValue)
				this._writer.Write(typeId);
			else
				this.WriteType(aType);
			this.WriteSmallInt(this._tempIntList.Count);
			int i = this._tempIntList.Count;
			while (i > 0)
				this.WriteSmallInt(this._tempIntList[--i]);
		}

		/// <summary>
		/// Returns int.MaxValue minus the TypeCode for DBNull through Decimal and for String,
		/// matching the scalar tags. Everything else, including enums and DateTime, gets
		/// int.MaxValue.
		/// </summary>
		private int GetEleTypeId(Type type)
		{
			TypeCode typeCode = type.IsEnum ? TypeCode.Object : Type.GetTypeCode(type);
			if ((TypeCode.DBNull <= typeCode && typeCode <= TypeCode.Decimal)
				|| typeCode == TypeCode.String)
				return int.MaxValue - (int)typeCode;
			return int.MaxValue;
		}

		/// <summary>
		/// Looks up the type's id without asking about members, then writes it.
		/// </summary>
		private void WriteType(Type type)
		{
			bool membersAreNew = false;
			this.GetSerData(type, out int tId, out bool isNew, ref membersAreNew);
			this.WriteType(null, type, tId, isNew);
		}

		/// <summary>
		/// Writes the id, or for a new type its complement, a byte 1 or 2, the assembly name when
		/// the byte is 2, and the type name. The binder supplies both names, and byte 1 is chosen
		/// when it reports an empty assembly name.
		/// </summary>
		private void WriteType(SerializationInfo info, Type type, int typeId, bool isNew)
		{
			this._writer.Write(isNew ? ~typeId : typeId);
			if (isNew)
			{
				string asmName, tyName;
				this._binder.BindToName(type, out asmName, out tyName);
				bool isBasic = asmName == string.Empty;
				this._writer.Write((byte)(isBasic ? 1 : 2));
				if (tyName == null)
					tyName = info != null && info.IsFullTypeNameSetExplicit ? info.FullTypeName : type.FullName;
				if (asmName == null)
					asmName = info != null && info.IsAssemblyNameSetExplicit ? info.AssemblyName : type.Module.Assembly.FullName;
				if (!isBasic)
					this.WriteMetaString(asmName);
				this.WriteMetaString(tyName);
			}
		}

		// ---------- Deserialization ----------

		public void EndDeserializedMessage()
		{
			// Clears the per-message object table. The reader's type and metadata ids stay,
			// mirroring the writer.
			_objList.Clear();
			if (_deserObjRefList != null)
				_deserObjRefList.Clear();
		}

		/// <summary>
		/// The BinaryReader leaves the stream open, so replacing it disposes only the old reader.
		/// </summary>
		public BinaryReader SetDeserializationStream(Stream serializationStream)
		{
			if (this._readStream != serializationStream)
			{
				if (this._reader != null)
				{
					this._reader.Dispose(); this._reader = null;
				}
				this._reader = new BinaryReader(serializationStream, this._enc, true);
				this._readStream = serializationStream;
			}
			return this._reader;
		}

		/// <summary>
		/// Reads one root object. IDeserializationCallback objects are called after the whole graph
		/// is read, most recently completed first, so the root, which completes last, is called
		/// first. Object ids persist until EndDeserializedMessage, which this method calls only on
		/// failure.
		/// </summary>
		public object Deserialize(Stream serializationStream)
		{
			try
			{
				if (this._serState == SerState.Serializing)
					throw new InvalidOperationException(am.bkj(1512558280));
				if (serializationStream == null)
					throw new ArgumentNullException(am.bkj(1512558210));
				if (this._deserList == null)
					this._deserList = new List<DeserTypeData>();
				if (this._buffer == null)
					this._buffer = new byte[_bufferLen];
				if (this._objFalse == null)
					this._objFalse = false;
				if (this._objTrue == null)
					this._objTrue = true;
				this.SetDeserializationStream(serializationStream);
				object obj = this.ReadObject(null);
				if (this._deserCallbackList != null && this._deserCallbackList.Count > 0)
				{
					int i = this._deserCallbackList.Count;
					while (i > 0)
						this._deserCallbackList[--i].OnDeserialization(null);
					this._deserCallbackList.Clear();
				}
				return obj;
			}
			catch
			{
				this.EndDeserializedMessage();
				if (this._deserCallbackList != null)
					this._deserCallbackList.Clear();
				throw;
			}
		}

		/// <summary>
		/// Reads the header for a slot of static type staticType, which is null when the type is
		/// unknown. Value-typed slots have no header and no id, which int.MaxValue stands for
		/// below. Null comes back as null and a back-reference returns the existing object.
		/// </summary>
		[SecuritySafeCritical]
		private object ReadObject(Type staticType)
		{
			// Read required type, id, and surrogate.
			int typeId = int.MaxValue;
			bool isVal = staticType != null && staticType.IsValueType;
			if (!isVal)
			{
				typeId = this._reader.ReadInt32();

				// Null.
				if (typeId == int.MinValue)
					return null;

				// Object reference.
				if (typeId >= 0)
				{
					object obj = typeId >= this._objList.Count ? null : this._objList[typeId];
					if (obj == null)
						throw new SerializationException(am.bkj(1512558233));
					// An object whose ISerializable constructor is still running is marked 2 when
					// handed out, so ReadObject later moves the constructed fields into this
					// placeholder.
					if (this._deserObjRefList != null && typeId < this._deserObjRefList.Count
						&& this._deserObjRefList[typeId] == 1)
						this._deserObjRefList[typeId] = 2;
					return obj;
				}
				typeId = ~typeId;
				// int.MaxValue is reserved as the no-slot marker.
				if (typeId >= int.MaxValue)
					throw new SerializationException(am.bkj(1512558233));
			}
			object value = ReadObject(typeId, staticType);
			// An IObjectReference is replaced by its real object, in its table slot as well, so
			// later back-references get the real object.
			if (value is IObjectReference oRef)
			{
				value = oRef.GetRealObject(this._context);
				if (typeId != int.MaxValue)
					SetListAt(this._objList, typeId, value);
			}
			// Callbacks are collected only for objects read through a header.
			if (!isVal && value is IDeserializationCallback dCallback)
			{
				if (this._deserCallbackList == null)
					this._deserCallbackList = new List<IDeserializationCallback>();
				_deserCallbackList.Add(dCallback);
			}
			return value;
		}

		/// <summary>
		/// Reads contents after the header; id is the table slot, or int.MaxValue for none. With a
		/// sealed static type no type is read. Otherwise an int follows that is either a fixed tag
		/// or a type id, and a type id is resolved through ReadType together with its surrogate.
		/// </summary>
		[SecuritySafeCritical]
		private object ReadObject(int id, Type staticType)
		{
			// Type, surrogate, and other values.
			int typeCode = int.MaxValue;
			DeserTypeData dTypeData = null;
			Type type = null;
			Type eleType = null;
			bool isFixedType = staticType != null && TypeIsSealed(staticType, ref eleType);
			ISerializationSurrogate surrogate;
			ISurrogateSelector selector;
			if (isFixedType)
				surrogate = GetSurrogate(staticType, out selector);
			else
			{
				typeCode = _reader.ReadInt32();
				if (typeCode < _minTypeNum && typeCode > ~_minTypeNum)
				{
					dTypeData = this.ReadType(typeCode);
					type = dTypeData.Type;
					surrogate = GetSurrogate(type, out selector);
				}
				else
				{
					surrogate = null;
					selector = null;
				}
			}

			// Simple objects.
			SerializationInfo info;
			object value;
			// Simple reading is tried for every positive tag except object arrays, for negative
			// tags except object arrays and delegates, and for type ids only when they name an
			// enum with no surrogate. typeCode is still int.MaxValue for a sealed static type,
			// which also lands here.
			if (typeCode >= _minTypeNum ? typeCode != _objArrTypeNum
				: typeCode <= ~_minTypeNum ? (typeCode != ~_objArrTypeNum
					&& typeCode != _delgTypeNum && typeCode != _delgMultiTypeNum)
				: (surrogate == null && type.IsEnum))
			{
				// Null means the value was not simple, and the general paths below take over.
				value = this.ReadSimpleObject(typeCode == int.MaxValue ? staticType : type, typeCode, ref eleType);
				if (value != null)
				{
					if (id != int.MaxValue)
						SetListAt(_objList, id, value);
					return value;
				}
			}

			// Deserialized type and surrogate.
			if (typeCode == int.MaxValue && surrogate == null && staticType.IsArray)
			{
				// A sealed array static type still carries an object-array tag, because
				// WriteObject writes that tag even when it leaves out the type.
				typeCode = _reader.ReadInt32();
				if (typeCode != _objArrTypeNum && typeCode != ~_objArrTypeNum)
					throw new SerializationException(am.bkj(1512558182));
			}
			if (typeCode == _objArrTypeNum || typeCode == ~_objArrTypeNum)
			{
				int rank;
				if (isFixedType)
				{
					if ((object)eleType == null)
						eleType = staticType.GetElementType();
					rank = staticType.GetArrayRank();
				}
				else
				{ // Dynamic type.
					int typeId = this._reader.ReadInt32();
					// Object array.
					if (typeCode == _objArrTypeNum)
					{
						dTypeData = this.ReadType(typeId);
						eleType = dTypeData.Type;
						rank = 1;
					}
					// Array by dimensions.
					else
					{
						// Rank 0 from ReadArrayType means a vector type.
						rank = this.ReadArrayType(typeId, false, out eleType);
						if (rank == 0) // Jagged array.
							rank = 1;
					}
				}

				bool isZero = false;
				Array arr;
				int[] lens, lowerBounds;
				int count;
				if (typeCode == _objArrTypeNum) // First dimension only.
				{
					lens = lowerBounds = null;
					count = this.ReadSmallInt();
					arr = Array.CreateInstance(eleType, count);
				}
				else
				{
					count = 0;
					lens = new int[rank]; lowerBounds = new int[rank];
					for (int i = 0; i < rank; i++)
					{
						lens[i] = this.ReadSmallInt();
						lowerBounds[i] = this.ReadSmallInt();
						if (lens[i] <= 0)
							isZero = true;
					}
					arr = Array.CreateInstance(eleType, lens, lowerBounds);
				}
				// The array is registered before its elements are read, so elements can refer back
				// to it.
				if (id != int.MaxValue)
					SetListAt(_objList, id, arr);

				// Object array.
				if (typeCode == _objArrTypeNum)
				{
					for (int i = 0; i < count; i++)
						arr.SetValue(ReadObject(eleType), i);
				}
				else if (!isZero)
				{
					if (rank > 0 && rank <= 3)
					{
						count = lowerBounds[0] + lens[0];
						if (rank <= 1)
							for (int i = lowerBounds[0]; i < count; i++)
								arr.SetValue(ReadObject(eleType), i);
						else
						{
							int count1 = lowerBounds[1] + lens[1];
							if (rank <= 2)
							{
								for (int i = lowerBounds[0]; i < count; i++)
									for (int j = lowerBounds[1]; j < count1; j++)
										arr.SetValue(ReadObject(eleType), i, j);
							}
							else
							{
								int count2 = lowerBounds[2] + lens[2];
								for (int i = lowerBounds[0]; i < count; i++)
									for (int j = lowerBounds[1]; j < count1; j++)
										for (int k = lowerBounds[2]; k < count2; k++)
											arr.SetValue(ReadObject(eleType), i, j, k);
							}
						}
					}
					else
					{
						ArrayIter aIter = new ArrayIter(lowerBounds);
						do arr.SetValue(ReadObject(eleType), aIter.Indices);
						while (aIter.Next(lens, lowerBounds));
					}
				}
				return arr;
			}

			// Delegate array.
			if (typeCode == _delgTypeNum || typeCode == _delgMultiTypeNum)
			{
				// The delegate type comes first, then each target method. Each method becomes a
				// single-cast delegate, and they are combined in order at the end.
				dTypeData = this.ReadType(this._reader.ReadInt32());
				type = dTypeData.Type;
				Delegate[] dels = null;
				int cnt = typeCode == _delgTypeNum ? 1 : this.ReadSmallInt();
				if (cnt <= 0)
					throw new SerializationException(am.bkj(1512558154));

				// Read all methods.
				int index = 0;
				for (; ; )
				{
					// Written by WriteMethod with its type code (generic or not) and parameter types.
					MethodInfo mInfo = (MethodInfo)this.ReadMethod(null, this._reader.ReadInt32() == -2147483640 ? 1 : 0);
					// Static methods have no target in the stream, as WriteObject's delegate
					// branch shows.
					object target = mInfo.IsStatic ? null : this.ReadObject(null);
					Delegate v = Delegate.CreateDelegate(type, target, mInfo, true);
					if (index + 1 >= cnt)
					{
						if (dels != null)
						{
							dels[index] = v;
							v = Delegate.Combine(dels);
						}
						if (id != int.MaxValue)
							SetListAt(_objList, id, v);
						return v;
					}
					if (dels == null)
						dels = new Delegate[cnt];
					dels[index] = v;
					index++;
				}
			}

			// Ordinary object.
			if (isFixedType)
			{
				type = staticType;
				dTypeData = GetDeserTypeData(type);
			}
			info = null;
			MemberInfo[] members = null;
			Type[] memberTypes = null;
			Func<SerializationInfo, StreamingContext, object> ctor = null;
			object[] memberVals = null;
			// Zero or more means SerializationInfo entries follow. int.MinValue means plain
			// members the reader already knows. Any other negative is the complement of a member
			// count followed by names.
			int mbrCount = this._reader.ReadInt32();
			if (mbrCount >= 0)
			{
				if (surrogate == null)
				{
					// Without a surrogate, the type must implement ISerializable and have the
					// serialization constructor.
					if (!typeof(ISerializable).IsAssignableFrom(type))
						throw new SerializationException(am.bkj(1512558163) + type.ToString() + am.bkj(1512971238));
					ctor = dTypeData.GetConstructor(this._cache);
					if (ctor == null)
						throw new SerializationException(am.bkj(1512558092) + type.ToString() + am.bkj(1512971238));
				}
				info = new SerializationInfo(type, this._converter);
			}
			else
			{
				// The plain member forms cannot belong to a surrogate type or an ISerializable
				// type.
				if (surrogate != null || typeof(ISerializable).IsAssignableFrom(type))
					throw new SerializationException(am.bkj(1512558163) + type.ToString() + am.bkj(1512971238));
				if (mbrCount == int.MinValue)
				{
					// The names were sent in an earlier message, so the type's DeserTypeData must
					// already hold them.
					members = dTypeData.Members;
					if (members == null)
						throw new SerializationException(am.bkj(1512558540) + type.ToString() + am.bkj(1512971238));
					memberTypes = dTypeData.MemberTypes;
					mbrCount = members.Length;
				}
				else
				{
					mbrCount = ~mbrCount;
					bool gotMem = dTypeData.Members != null;
					if (gotMem)
					{
						if (dTypeData.Members.Length != mbrCount)
							throw new SerializationException(am.bkj(1512558496));
						members = dTypeData.Members;
						memberTypes = dTypeData.MemberTypes;
					}
					else
					{
						members = new MemberInfo[mbrCount];
						memberTypes = new Type[mbrCount];
					}
					Type cType = type;
					int tIdx = 0, fIdx;
					// Each name is checked against the cached members or resolved as an instance
					// field of cType. cType steps to its base type whenever fIdx reaches the
					// running total of the small-int run counts.
					for (fIdx = 0; fIdx < mbrCount; fIdx++)
					{
						if (fIdx <= 0)
							tIdx = this.ReadSmallInt();
						for (; fIdx >= tIdx; tIdx += this.ReadSmallInt())
						{
							cType = cType.BaseType;
							if (cType == typeof(object))
								throw new SerializationException(am.bkj(1512558464) + type.ToString() + am.bkj(1512971238));
						}
						string name = this.ReadMetaString();
						if (gotMem)
						{ // From member cache.
							if (members[fIdx].Name != name || members[fIdx].DeclaringType != cType)
								throw new SerializationException(am.bkj(1512558496));
						}
						else
						{
							MemberInfo mInfo = cType.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
							if (mInfo == null)
								throw new SerializationException(am.bkj(1512558438) + name
									+ (type == cType ? string.Empty : am.bkj(1512558400) + cType.ToString())
									+ am.bkj(1512558421) + type.ToString() + am.bkj(1512971238));
							members[fIdx] = mInfo;
							memberTypes[fIdx] = mInfo.MemberType == MemberTypes.Field ? ((FieldInfo)mInfo).FieldType
								: mInfo.MemberType == MemberTypes.Property ? ((PropertyInfo)mInfo).PropertyType : null;
						}
					}
					if (dTypeData.Members == null)
					{
						dTypeData.MemberTypes = memberTypes;
						Thread.MemoryBarrier();
						dTypeData.Members = members;
					}
				}
				memberVals = new object[mbrCount];
			}
			// An uninitialized placeholder is created when the object has a slot, so members can
			// refer back to it, or when no constructor will build it. An ISerializable value
			// without a slot is built by its constructor alone, and OnDeserializing is skipped for
			// it.
			value = id != int.MaxValue || ctor == null
				? FormatterServices.GetUninitializedObject(type) : null;
			if (id != int.MaxValue)
				SetListAt(_objList, id, value);
			Action<object, StreamingContext> oDeserializing = value == null ? null : dTypeData.OnDeserializing;
			if (oDeserializing != null)
				oDeserializing(value, this._context);

			// Other members.
			for (int i = 0; i < mbrCount; i++)
			{
				string name = info != null ? this.ReadMetaString() : members[i].Name;
				object v = this.ReadObject(memberTypes == null ? null : memberTypes[i]);
				if (info != null)
					info.AddValue(name, v);
				else
					memberVals[i] = v;
			}

			// Ctor against object reference if has a surrogate or ISerializable interface.
			if (surrogate != null)
				surrogate.SetObjectData(value, info, this._context, selector);
			else if (ctor != null)
			{
				if (id != int.MaxValue)
				{
					if (_deserObjRefList == null)
						_deserObjRefList = new List<int>();
					// Marks the constructor as running, so a back-reference taken in the meantime
					// flags the placeholder.
					SetListValueAt(_deserObjRefList, id, 1);
				}
				object v = ctor(info, this._context);
				if (id != int.MaxValue)
				{
					bool hasFinalizer = dTypeData.HasFinalizer;
					// If nothing took the placeholder, the constructed object replaces it in the
					// slot, and for finalizable types the placeholder's finalizer is suppressed.
					// Otherwise the constructed fields are moved into the placeholder and the
					// constructed object's finalizer is suppressed.
					if (_deserObjRefList[id] <= 1)
					{
						this._objList[id] = v;
						if (hasFinalizer)
							GC.SuppressFinalize(value);
						value = v;
					}
					else
					{
						dTypeData.MemberwiseMove(v, value);
						if (hasFinalizer)
							GC.SuppressFinalize(v);
					}
					_deserObjRefList[id] = 0;
				}
				else value = v;
			}
			else // Directly populate members.
				FormatterServices.PopulateObjectMembers(value, members, memberVals);

			// Object end.
			oDeserializing = dTypeData.OnDeserialized;
			if (oDeserializing != null)
				oDeserializing(value, this._context);
			return value;
		}

		/// <summary>
		/// Reads scalars, strings, enums, Type and MethodBase values, and primitive or enum arrays.
		/// For a fixed or registered type the tag is derived from the type, and for array types a
		/// flag byte chooses the vector or dimensioned tag. Returns null for anything else.
		/// </summary>
		private object ReadSimpleObject(Type type, int typeCode, ref Type eleType)
		{
			if (typeCode == int.MaxValue || (typeCode < _minTypeNum && typeCode > ~_minTypeNum))
				typeCode = type.IsEnum ? 2147483646 : int.MaxValue - (int)Type.GetTypeCode(type);
			switch (typeCode)
			{
				case -2147483645: return this._objTrue;
				case -2147483644: return this.ReadGeneralType(false);
				case -2147483643: return this.ReadGeneralType(true);
				case -2147483641: return this.ReadMethod(null, 0);
				case -2147483640: return this.ReadMethod(null, 1);
				case -2147483630: return this.ReadString();
				case 2147483629: // String.
					// With a known type, a flag byte chooses ReadString for the custom form or the
					// BinaryReader format. After a tag only the BinaryReader format is used,
					// because the custom form has its own complemented tag.
					return type != null && this._reader.ReadBoolean() ? this.ReadString() : this._reader.ReadString();
				case 2147483632: return this._reader.ReadDecimal();
				case 2147483633: return this._reader.ReadDouble();
				case 2147483634: return this._reader.ReadSingle();
				case 2147483635: return this._reader.ReadUInt64();
				case 2147483636: return this._reader.ReadInt64();
				case 2147483637: return this._reader.ReadUInt32();
				case 2147483638: return this._reader.ReadInt32();
				case 2147483639: return this._reader.ReadUInt16();
				case 2147483640: return this._reader.ReadInt16();
				case 2147483641: return this._reader.ReadByte();
				case 2147483642: return this._reader.ReadSByte();
				case 2147483643: return (char)this._reader.ReadUInt16();
				case 2147483644:
					// With a known type the value is a byte; after a tag, false is implied, since
					// true has its own tag.
					return type != null && this._reader.ReadBoolean() ? this._objTrue
						: this._objFalse;
				case 2147483645: return DBNull.Value;
				case 2147483646: // Object.
					if (type.IsEnum)
					{
						// Enum.
						DeserTypeData data = GetDeserTypeData(type);
						eleType = type.GetEnumUnderlyingType();
						switch (Type.GetTypeCode(eleType))
						{
							case TypeCode.SByte: return ((DeserEnumTypeDataBase<sbyte>)data).ToEnumObject(_reader.ReadSByte());
							case TypeCode.Byte: return ((DeserEnumTypeDataBase<byte>)data).ToEnumObject(_reader.ReadByte());
							case TypeCode.Int16: return ((DeserEnumTypeDataBase<short>)data).ToEnumObject(_reader.ReadInt16());
							case TypeCode.UInt16: return ((DeserEnumTypeDataBase<ushort>)data).ToEnumObject(_reader.ReadUInt16());
							case TypeCode.Int32: return ((DeserEnumTypeDataBase<int>)data).ToEnumObject(_reader.ReadInt32());
							case TypeCode.UInt32: return ((DeserEnumTypeDataBase<uint>)data).ToEnumObject(_reader.ReadUInt32());
							case TypeCode.Int64: return ((DeserEnumTypeDataBase<long>)data).ToEnumObject(_reader.ReadInt64());
							case TypeCode.UInt64: return ((DeserEnumTypeDataBase<ulong>)data).ToEnumObject(_reader.ReadUInt64());
							default:
								throw new SerializationException(am.bkj(1512556562) + eleType.ToString() + am.bkj(1512971238));
						}
					}
					if (!type.IsArray)
						return null;
					if ((object)eleType == null)
						eleType = type.GetElementType();
					switch (eleType.IsEnum ? TypeCode.Object : Type.GetTypeCode(eleType))
					{
						case TypeCode.DBNull: // DBNull array.
							typeCode = this._reader.ReadBoolean() ? -2147483628 : 2147483627;
							break;
						case TypeCode.Boolean: // Boolean array.
							typeCode = this._reader.ReadBoolean() ? -2147483627 : 2147483626;
							break;
						case TypeCode.Char: // Char array.
							typeCode = this._reader.ReadBoolean() ? -2147483626 : 2147483625;
							break;
						case TypeCode.SByte: // SByte array.
							typeCode = this._reader.ReadBoolean() ? -2147483625 : 2147483624;
							break;
						case TypeCode.Byte: // Byte array.
							typeCode = this._reader.ReadBoolean() ? -2147483624 : 2147483623;
							break;
						case TypeCode.Int16: // Int16 array.
							typeCode = this._reader.ReadBoolean() ? -2147483623 : 2147483622;
							break;
						case TypeCode.UInt16: // UInt16 array.
							typeCode = this._reader.ReadBoolean() ? -2147483622 : 2147483621;
							break;
						case TypeCode.Int32: // Int32 array.
							typeCode = this._reader.ReadBoolean() ? -2147483621 : 2147483620;
							break;
						case TypeCode.UInt32: // UInt32 array.
							typeCode = this._reader.ReadBoolean() ? -2147483620 : 2147483619;
							break;
						case TypeCode.Int64: // Int64 array.
							typeCode = this._reader.ReadBoolean() ? -2147483619 : 2147483618;
							break;
						case TypeCode.UInt64: // UInt64 array.
							typeCode = this._reader.ReadBoolean() ? -2147483618 : 2147483617;
							break;
						case TypeCode.Single: // Single array.
							typeCode = this._reader.ReadBoolean() ? -2147483617 : 2147483616;
							break;
						case TypeCode.Double: // Double array.
							typeCode = this._reader.ReadBoolean() ? -2147483616 : 2147483615;
							break;
						case TypeCode.Decimal: // Decimal array.
							typeCode = this._reader.ReadBoolean() ? -2147483615 : 2147483614;
							break;
						case TypeCode.Object:
							// Enum array.
							if (!eleType.IsEnum)
								return null;
							typeCode = this._reader.ReadBoolean() ? ~_enumArrTypeNum : _enumArrTypeNum;
							break;
						default:
							return null;
					}
					break;
			}

			// Start to read.
			int count;
			int[] lens, lowerBounds;
			switch (typeCode)
			{
				// Array.
				case 2147483627: // DBNull array.
					{
						count = this.ReadSmallInt();
						DBNull[] dnArr = new DBNull[count];
						int i = 0, j = 0, k = 0, kEnd;
						kEnd = count < 8 ? 0 : (count - 7); // As 8.
						while (i < kEnd)
						{
							// Refills once the buffered bytes are used up: k becomes the number of
							// bytes still needed, up to _bufferLen, and j the element index where
							// the new chunk starts.
							if ((i - j) / 8 >= k)
							{
								k = Math.Min(_bufferLen, (count - i + 7) / 8);
								if (!ReadFill(_buffer, 0, k))
									throw new EndOfStreamException(am.bkj(1512558394));
								j = i;
							}
							byte b = _buffer[(i - j) / 8];
							if ((b & 0x01) != 0) dnArr[i] = DBNull.Value;
							if ((b & 0x02) != 0) dnArr[i + 1] = DBNull.Value;
							if ((b & 0x04) != 0) dnArr[i + 2] = DBNull.Value;
							if ((b & 0x08) != 0) dnArr[i + 3] = DBNull.Value;
							if ((b & 0x10) != 0) dnArr[i + 4] = DBNull.Value;
							if ((b & 0x20) != 0) dnArr[i + 5] = DBNull.Value;
							if ((b & 0x40) != 0) dnArr[i + 6] = DBNull.Value;
							if ((b & 0x80) != 0) dnArr[i + 7] = DBNull.Value;
							i += 8;
						}
						if (i < count)
						{
							// Some remains.
							byte b = (i - j) / 8 >= k ? this._reader.ReadByte() : _buffer[(i - j) / 8];
							j = 0;
							do
							{
								if ((b & (1 << j)) != 0)
									dnArr[i + j] = DBNull.Value;
							} while (++j + i < count);
						}
						return dnArr;
					}
				case -2147483628: // DBNull array by dimensions.
					{
						// The rank comes from the static type or, without one, from the stream.
						int rank = type == null ? this.ReadSmallInt() : type.GetArrayRank();
						bool isZero = rank <= 0;
						lens = new int[rank];
						lowerBounds = new int[rank];
						for (int i = 0; i < rank; i++)
						{
							lens[i] = this.ReadSmallInt();
							lowerBounds[i] = this.ReadSmallInt();
							if (lens[i] <= 0)
								isZero = true;
						}
						Array arr = Array.CreateInstance(typeof(DBNull), lens, lowerBounds);
						if (!isZero)
						{
							int k = 0, j = 0, c = 8;
							byte b = 0;
							ArrayIter aIter = new ArrayIter(lowerBounds);
							do
							{
								if (c >= 8)
								{
									if (j >= k)
									{
										// Reads the bytes for the remaining elements, rounded up
										// to whole bytes and limited to what _buffer holds.
										k = (aIter.GetRemainingCount(lens, lowerBounds, 8 * _bufferLen) + 7) / 8;
										if (!ReadFill(_buffer, 0, k))
											throw new EndOfStreamException(am.bkj(1512558394));
										j = 0;
									}
									b = _buffer[j++];
									c = 0;
								}
								if ((b & (1 << c)) != 0)
									arr.SetValue(DBNull.Value, aIter.Indices);
								c++;
							} while (aIter.Next(lens, lowerBounds));
						}
						return arr;
					}
				case 2147483626: // Boolean array.
					{
						count = this.ReadSmallInt();
						bool[] blArr = new bool[count];
						int i = 0, j = 0, k = 0, kEnd;
						kEnd = count < 8 ? 0 : (count - 7); // As 8.
						while (i < kEnd)
						{
							if ((i - j) / 8 >= k)
							{
								k = Math.Min(_bufferLen, (count - i + 7) / 8);
								if (!ReadFill(_buffer, 0, k))
									throw new EndOfStreamException(am.bkj(1512558394));
								j = i;
							}
							byte b = _buffer[(i - j) / 8];
							blArr[i] = (b & 0x01) != 0;
							blArr[i + 1] = (b & 0x02) != 0;
							blArr[i + 2] = (b & 0x04) != 0;
							blArr[i + 3] = (b & 0x08) != 0;
							blArr[i + 4] = (b & 0x10) != 0;
							blArr[i + 5] = (b & 0x20) != 0;
							blArr[i + 6] = (b & 0x40) != 0;
							blArr[i + 7] = (b & 0x80) != 0;
							i += 8;
						}
						if (i < count)
						{
							// Some remains.
							byte b = (i - j) / 8 >= k ? this._reader.ReadByte() : _buffer[(i - j) / 8];
							j = 0;
							do blArr[i + j] = (b & (1 << j)) != 0;
							while (++j + i < count);
						}
						return blArr;
					}
				case -2147483627: // Boolean array by dimensions.
					{
						int count2 = this.ReadArrayDimensions(type, out lens, out lowerBounds);
						Array arr = Array.CreateInstance(typeof(bool), lens, lowerBounds);
						int i = 0, j = 0, k = 0, kEnd;
						kEnd = count2 < 8 ? 0 : (count2 - 7); // As 8.
						while (i < kEnd)
						{
							if ((i - j) / 8 >= k)
							{
								k = Math.Min(_bufferLen, (count2 - i + 7) / 8);
								if (!ReadFill(_buffer, 0, k))
									throw new EndOfStreamException(am.bkj(1512558394));
								j = i;
							}
							byte b = _buffer[(i - j) / 8];
							Buffer.SetByte(arr, i, (b & 0x01) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 1, (b & 0x02) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 2, (b & 0x04) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 3, (b & 0x08) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 4, (b & 0x10) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 5, (b & 0x20) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 6, (b & 0x40) != 0 ? (byte)1 : (byte)0);
							Buffer.SetByte(arr, i + 7, (b & 0x80) != 0 ? (byte)1 : (byte)0);
							i += 8;
						}
						if (i < count2)
						{
							// Some remains.
							byte b = (i - j) / 8 >= k ? this._reader.ReadByte() : _buffer[(i - j) / 8];
							j = 0;
							do
							{
								Buffer.SetByte(arr, i + j, (b & (1 << j)) != 0 ? (byte)1 : (byte)0);
							} while (++j + i < count2);
						}
						return arr;
					}
				case 2147483625: // Char array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						char[] arr = new char[count];
						// Little-endian hosts block-copy the stream bytes straight into the array;
						// otherwise each char is rebuilt low byte first from buffered chunks.
						if (BitConverter.IsLittleEndian && count <= 1073741823)
							this.ReadPrimitiveArray(arr, count * sizeof(char), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 2 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 2);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								arr[i] = (char)(_buffer[(i - j) * 2] | (_buffer[(i - j) * 2 + 1] << 8));
							}
						}
						return arr;
					}
				case -2147483626: // Char array by dimensions.
					return this.ReadPrimitiveArray16(type, typeof(char));
				case 2147483624: // SByte array.
					{
						count = this.ReadSmallInt();
						sbyte[] sbArr = new sbyte[count];
						ReadPrimitiveArray(sbArr, count, _bufferLen);
						return sbArr;
					}
				case -2147483625: // SByte array by dimensions.
					{
						int count2 = this.ReadArrayDimensions(type, out lens, out lowerBounds);
						Array arr = Array.CreateInstance(typeof(sbyte), lens, lowerBounds);
						ReadPrimitiveArray(arr, count2, _bufferLen);
						return arr;
					}
				case 2147483623: // Byte array.
					{
						count = this.ReadSmallInt();
						byte[] bArr = new byte[count];
						// Byte vectors are read straight into the result array.
						if (!ReadFill(bArr, 0, count))
							throw new EndOfStreamException(am.bkj(1512558394));
						return bArr;
					}
				case -2147483624: // Byte array by dimensions.
					{
						int count2 = this.ReadArrayDimensions(type, out lens, out lowerBounds);
						Array arr = Array.CreateInstance(typeof(byte), lens, lowerBounds);
						ReadPrimitiveArray(arr, count2, _bufferLen);
						return arr;
					}
				case 2147483622: // Int16 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						short[] arr = new short[count];
						if (BitConverter.IsLittleEndian && count <= 1073741823)
							this.ReadPrimitiveArray(arr, count * sizeof(short), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 2 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 2);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								arr[i] = (short)(_buffer[(i - j) * 2] | (_buffer[(i - j) * 2 + 1] << 8));
							}
						}
						return arr;
					}
				case -2147483623: // Int16 array by dimensions.
					return this.ReadPrimitiveArray16(type, typeof(short));
				case 2147483621: // UInt16 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						ushort[] arr = new ushort[count];
						if (BitConverter.IsLittleEndian && count <= 1073741823)
							this.ReadPrimitiveArray(arr, count * sizeof(ushort), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 2 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 2);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								arr[i] = (ushort)(_buffer[(i - j) * 2] | (_buffer[(i - j) * 2 + 1] << 8));
							}
						}
						return arr;
					}
				case -2147483622: // UInt16 array by dimensions.
					return this.ReadPrimitiveArray16(type, typeof(ushort));
				case 2147483620: // Int32 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						int[] arr = new int[count];
						if (BitConverter.IsLittleEndian && count <= 536870911)
							this.ReadPrimitiveArray(arr, count * sizeof(int), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 4 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 4);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 4;
								arr[i] = _buffer[l] | (_buffer[l + 1] << 8) | (_buffer[l + 2] << 16) | (_buffer[l + 3] << 24);
							}
						}
						return arr;
					}
				case -2147483621: // Int32 array by dimensions.
					return this.ReadPrimitiveArray32(type, typeof(int));
				case 2147483619: // UInt32 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						uint[] arr = new uint[count];
						if (BitConverter.IsLittleEndian && count <= 536870911)
							this.ReadPrimitiveArray(arr, count * sizeof(uint), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 4 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 4);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 4;
								arr[i] = (uint)_buffer[l] | ((uint)_buffer[l + 1] << 8) | ((uint)_buffer[l + 2] << 16) | ((uint)_buffer[l + 3] << 24);
							}
						}
						return arr;
					}
				case -2147483620: // UInt32 array by dimensions.
					return this.ReadPrimitiveArray32(type, typeof(uint));
				case 2147483618: // Int64 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						long[] arr = new long[count];
						if (BitConverter.IsLittleEndian && count <= 268435455)
							this.ReadPrimitiveArray(arr, count * sizeof(long), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 8 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 8);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 8;
								arr[i] = ((uint)_buffer[l] | ((uint)_buffer[l + 1] << 8) | ((uint)_buffer[l + 2] << 16) | ((uint)_buffer[l + 3] << 24))
									 | ((long)_buffer[l + 4] << 32) | ((long)_buffer[l + 5] << 40) | ((long)_buffer[l + 6] << 48) | ((long)_buffer[l + 7] << 56);
							}
						}
						return arr;
					}
				case -2147483619: // Int64 array by dimensions.
					return this.ReadPrimitiveArray64(type, typeof(long));
				case 2147483617: // UInt64 array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						ulong[] arr = new ulong[count];
						if (BitConverter.IsLittleEndian && count <= 268435455)
							this.ReadPrimitiveArray(arr, count * sizeof(ulong), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 8 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 8);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 8;
								arr[i] = ((uint)_buffer[l] | ((uint)_buffer[l + 1] << 8) | ((uint)_buffer[l + 2] << 16) | ((uint)_buffer[l + 3] << 24))
									 | ((ulong)_buffer[l + 4] << 32) | ((ulong)_buffer[l + 5] << 40) | ((ulong)_buffer[l + 6] << 48) | ((ulong)_buffer[l + 7] << 56);
							}
						}
						return arr;
					}
				case -2147483618: // UInt64 array by dimensions.
					return this.ReadPrimitiveArray64(type, typeof(ulong));
				case 2147483616: // Single array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						float[] arr = new float[count];
						if (BitConverter.IsLittleEndian && count <= 536870911)
							this.ReadPrimitiveArray(arr, count * sizeof(float), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 4 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 4);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 4;
								arr[i] = BitConverter.Int32BitsToSingle(
									_buffer[l] | (_buffer[l + 1] << 8) | (_buffer[l + 2] << 16) | (_buffer[l + 3] << 24));
							}
						}
						return arr;
					}
				case -2147483617: // Single array by dimensions.
					return this.ReadPrimitiveArray32(type, typeof(float));
				case 2147483615: // Double array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						double[] arr = new double[count];
						if (BitConverter.IsLittleEndian && count <= 268435455)
							this.ReadPrimitiveArray(arr, count * sizeof(double), _bufferLen);
						else
						{
							i = 0; j = 0; k = 0;
							for (; i < count; i++)
							{
								if ((i - j) * 8 >= k)
								{
									k = Math.Min(_bufferLen, (count - i) * 8);
									if (!ReadFill(_buffer, 0, k))
										throw new EndOfStreamException(am.bkj(1512558394));
									j = i;
								}
								int l = (i - j) * 8;
								arr[i] = BitConverter.Int64BitsToDouble(((uint)_buffer[l] | ((uint)_buffer[l + 1] << 8) | ((uint)_buffer[l + 2] << 16) | ((uint)_buffer[l + 3] << 24))
									 | ((long)_buffer[l + 4] << 32) | ((long)_buffer[l + 5] << 40) | ((long)_buffer[l + 6] << 48) | ((long)_buffer[l + 7] << 56));
							}
						}
						return arr;
					}
				case -2147483616: // Double array by dimensions.
					return this.ReadPrimitiveArray64(type, typeof(double));
				case 2147483614: // Decimal array.
					{
						int i, j, k;
						count = this.ReadSmallInt();
						decimal[] arr = new decimal[count];
						Span<int> v = stackalloc int[4];
						i = 0; j = 0; k = 0;
						for (; i < count; i++)
						{
							if ((i - j) * 16 >= k)
							{
								k = Math.Min(_bufferLen, (count - i) * 16);
								if (!ReadFill(_buffer, 0, k))
									throw new EndOfStreamException(am.bkj(1512558394));
								j = i;
							}
							int l = (i - j) * 16;
							for (int n = 0; n < 4; n++)
							{
								int m = l + n * 4;
								v[n] = _buffer[m] | (_buffer[m + 1] << 8) | (_buffer[m + 2] << 16) | (_buffer[m + 3] << 24);
							}
							// Rebuilt with the decimal constructor that takes the four GetBits
							// ints.
							arr[i] = new decimal(v);
						}
						return arr;
					}
				case -2147483615: // Decimal array by dimensions.
					{
						int rank = type == null ? this.ReadSmallInt() : type.GetArrayRank();
						bool isZero = rank <= 0;
						lens = new int[rank];
						lowerBounds = new int[rank];
						for (int i = 0; i < rank; i++)
						{
							lens[i] = this.ReadSmallInt();
							lowerBounds[i] = this.ReadSmallInt();
							if (lens[i] <= 0)
								isZero = true;
						}
						Array arr = Array.CreateInstance(typeof(decimal), lens, lowerBounds);
						if (rank > 0 && rank <= 3)
						{
							int i0 = lowerBounds[0] + lens[0];
							if (rank <= 1)
							{
								for (int i = lowerBounds[0]; i < i0; i++)
									arr.SetValue(this._reader.ReadDecimal(), i);
							}
							else
							{
								int j1 = lowerBounds[1] + lens[1];
								if (rank <= 2)
								{
									decimal[,] ds = (decimal[,])arr;
									for (int i = lowerBounds[0]; i < i0; i++)
										for (int j = lowerBounds[1]; j < j1; j++)
											ds[i, j] = _reader.ReadDecimal();
								}
								else
								{
									int j2 = lowerBounds[2] + lens[2];
									decimal[,,] ds = (decimal[,,])arr;
									for (int i = lowerBounds[0]; i < i0; i++)
										for (int j = lowerBounds[1]; j < j1; j++)
											for (int k = lowerBounds[2]; k < j2; k++)
												ds[i, j, k] = _reader.ReadDecimal();
								}
							}
						}
						else if (!isZero)
						{
							ArrayIter aIter = new ArrayIter(lowerBounds);
							do arr.SetValue(this._reader.ReadDecimal(), aIter.Indices);
							while (aIter.Next(lens, lowerBounds));
						}
						return arr;
					}
				// Without a static type the enum's type id follows; with one, the element type's
				// DeserTypeData is used. Rank 0 asks ReadEnumArray for the vector form.
				case _enumArrTypeNum: // Enum array.
					{
						DeserTypeData sord;
						if (type == null)
							sord = this.ReadType(this._reader.ReadInt32());
						else
						{
							if ((object)eleType == null)
								eleType = type.GetElementType();
							sord = GetDeserTypeData(eleType);
						}
						return ((DeserEnumTypeDataBase)sord).ReadArray(this, 0);
					}
				case ~_enumArrTypeNum: // Enum array by dimensions.
					{
						DeserTypeData sord;
						int rank;
						if (type == null)
						{
							sord = this.ReadType(this._reader.ReadInt32());
							rank = this.ReadSmallInt();
						}
						else
						{
							rank = type.GetArrayRank();
							if ((object)eleType == null)
								eleType = type.GetElementType();
							sord = GetDeserTypeData(eleType);
						}
						return ((DeserEnumTypeDataBase)sord).ReadArray(this, rank);
					}
			}
			return null;
		}

		/// <summary>
		/// Mirrors WriteMetaString. A non-negative id refers to a string already in the object
		/// table, int.MinValue marks an unregistered inline string, and other negatives register
		/// the inline string at their complement. Registering a different string at an occupied id
		/// throws.
		/// </summary>
		private string ReadMetaString()
		{
			int id = this._reader.ReadInt32();
			if (id >= 0)
			{
				string s = id >= this._objList.Count ? null : this._objList[id] as string;
				if (s == null)
					throw new SerializationException(am.bkj(1512558233));
				return s;
			}
			else
			{
				string val = this._reader.ReadString();
				if (id != int.MinValue)
				{
					id = ~id;
					object reg = id >= this._objList.Count ? null : this._objList[id];
					if (reg != null && !val.Equals(reg))
						throw new SerializationException(am.bkj(1512558340));
					SetListAt(this._objList, id, val);
				}
				return val;
			}
		}

		/// <summary>
		/// Reads the custom string form: a byte length, then UTF-8 in which each three-byte run
		/// beginning with 1110 and followed by two bytes beginning with 110 stands for one lone
		/// surrogate. Bytes are read in chunks of at most _fromByteSize. Ordinary runs are decoded
		/// with _enc into _chars and moved to a StringBuilder whenever _chars might overflow.
		/// </summary>
		private string ReadString()
		{
			if (_chars == null)
				this.MakeChars();

			int count = this.ReadSmallInt(), k, outCount, offset, chFill;
			StringBuilder sb = new StringBuilder();

			// Read and add.
			chFill = 0;
			for (outCount = 0; outCount < count;)
			{
				k = Math.Min(_fromByteSize, count - outCount);
				if (!ReadFill(_buffer, 0, k))
					throw new EndOfStreamException(am.bkj(1512557818));

				// Find surrogate pair.
				offset = 0;
				for (int i = 0; i < k; i++)
				{
					if ((_buffer[i] & 0xF0) == 0xE0 && (i + 1 >= k
						|| ((_buffer[i + 1] & 0xE0) == 0xC0 && (i + 2 >= k || (_buffer[i + 2] & 0xE0) == 0xC0))))
					{
						// Surrogate pair start.
						if (i + 2 < count - outCount) // Not unrecognized surrogate.
						{
							if (i > offset)
							{
								// Process the bytes before.
								if (chFill >= _chars.Length - (i - offset + 1))
								{
									sb.Append(this._chars, 0, chFill);
									chFill = 0;
								}
								chFill += this._enc.GetChars(_buffer, offset, i - offset, _chars, chFill);
							}
							// When the triple straddles the end of the chunk, its leading bytes
							// are moved to the front of _buffer and the next chunk is read after
							// them.
							if (i + 2 >= k)
							{
								// Surrogate in two sides.
								_buffer[0] = _buffer[i]; if (i + 1 < k) _buffer[1] = _buffer[i + 1];
								i = k - i; outCount += k;
								k = Math.Min(_fromByteSize - i, count - outCount);
								if (!ReadFill(_buffer, i, k))
									throw new EndOfStreamException(am.bkj(1512557818));
								i = 0;
								if ((_buffer[i + 1] & 0xE0) != 0xC0 || (_buffer[i + 2] & 0xE0) != 0xC0)
								{
									// Not unrecognized surrogate.
									offset = i;
									continue;
								}
							}
							// Add surrogate char.
							if (chFill >= _chars.Length - 1)
							{
								sb.Append(this._chars, 0, chFill);
								chFill = 0;
							}
							// Reverses the writer's bit split: E6 C0 C0 gives 0xF6 << 10,
							// truncated to 16 bits as 0xD800. A result that is not a surrogate
							// throws.
							this._chars[chFill] = (char)((_buffer[i] | 0x30) << 10 | (_buffer[i + 1] & 0x1F) << 5 | _buffer[i + 2] & 0x1F);
							if (!char.IsSurrogate(this._chars[chFill]))
								throw new SerializationException(am.bkj(1512557765));
							chFill++;
							i += 2;
							offset = i + 1;
						}
					}
				}
				if (k > offset)
				{
					// Process the tail bytes.
					if (chFill >= _chars.Length - (k - offset + 1))
					{
						sb.Append(this._chars, 0, chFill);
						chFill = 0;
					}
					chFill += this._enc.GetChars(_buffer, offset, k - offset, _chars, chFill);
				}
				outCount += k;
			}

			// Generate string.
			if (chFill > 0)
				sb.Append(this._chars, 0, chFill);
			return sb.ToString();
		}

		private Array ReadEnumArray<T, UnderT>(DeserEnumTypeData<T, UnderT> typeData, int rank) where T : Enum where UnderT : struct
		{
			// Buffers are filled in whole elements: step is the number of elements per buffer and
			// stepCount its length in bytes.
			int i, j, k, step = _bufferLen / typeData.Size;
			int stepCount = step * typeData.Size;
			if (rank == 0)
			{
				int count;
				Func<byte[], int, int, T[], int, int> func = typeData.ReadEnumArray;
				count = this.ReadSmallInt();
				T[] arr = new T[count];
				for (i = 0; i < count;)
				{
					// Each refill reads the bytes of min(remaining, step) elements, and func fills
					// the array from them and returns the next index.
					k = count - i >= step ? stepCount : (count - i) * typeData.Size;
					if (!this.ReadFill(_buffer, 0, k))
						throw new EndOfStreamException(am.bkj(1512558394));
					i = func(_buffer, 0, k, arr, i);
				}
				return arr;
			}
			else
			{
				Func<byte[], int, T> func = typeData.ReadEnum;
				bool isZero = rank <= 0;
				int[] lens = new int[rank], lowerBounds = new int[rank];
				for (i = 0; i < rank; i++)
				{
					lens[i] = this.ReadSmallInt();
					lowerBounds[i] = this.ReadSmallInt();
					if (lens[i] <= 0)
						isZero = true;
				}
				Array arr = Array.CreateInstance(typeof(T), lens, lowerBounds);
				if (isZero)
					return arr;

				int kIdx = 0; k = 0;
				if (rank > 0 && rank <= 3)
				{
					int j0 = lowerBounds[0] + lens[0];
					if (rank <= 1)
					{
						for (i = lowerBounds[0]; i < j0; i++)
						{
							// For rank 1, each refill reads the bytes left for the rest of the
							// array, capped at stepCount.
							if (kIdx >= k)
							{
								k = j0 - i >= step ? stepCount : (j0 - i) * typeData.Size;
								if (!this.ReadFill(_buffer, 0, k))
									throw new EndOfStreamException(am.bkj(1512558394));
								kIdx = 0;
							}
							arr.SetValue(func(_buffer, kIdx), i);
							kIdx += typeData.Size;
						}
					}
					else
					{
						int j1 = lowerBounds[1] + lens[1];
						if (rank <= 2)
						{
							T[,] vs = (T[,])arr;
							for (i = lowerBounds[0]; i < j0; i++)
								for (j = lowerBounds[1]; j < j1; j++)
								{
									// Ranks 2 and 3 refill _buffer when kIdx reaches k. k is sized
									// from the rest of the current row and, when further rows
									// remain, from those rows too, never above stepCount.
									if (kIdx >= k)
									{
										if (j1 - j >= step)
											k = stepCount;
										else
										{
											k = (j1 - j) * typeData.Size;
											if (j0 - i > 1)
											{
												if (lens[1] >= step - k || j0 - i - 1 > (step - k) / lens[1])
													k = stepCount;
												else
													k += ((j0 - i) - 1) * lens[1];
											}
										}
										if (!this.ReadFill(_buffer, 0, k))
											throw new EndOfStreamException(am.bkj(1512558394));
										kIdx = 0;
									}
									vs[i, j] = func(_buffer, kIdx);
									kIdx += typeData.Size;
								}
						}
						else
						{
							int j2 = lowerBounds[2] + lens[2];
							T[,,] vs = (T[,,])arr;
							for (i = lowerBounds[0]; i < j0; i++)
								for (j = lowerBounds[1]; j < j1; j++)
									for (int l = lowerBounds[2]; l < j2; l++)
									{
										if (kIdx >= k)
										{
											if (j2 - l >= step)
												k = stepCount;
											else
											{
												k = (j2 - l) * typeData.Size;
												if (j1 - j > 1)
												{
													if (lens[2] >= step - k || j1 - j - 1 > (step - k) / lens[2])
														k = stepCount;
													else
														k += ((j1 - j) - 1) * lens[2];
												}
												if (j0 - i > 1 && k < stepCount)
												{
													int mul;
													if (lens[1] >= step - k || lens[1] > (step - k) / lens[2]
														|| j0 - i - 1 > (step - k) / (mul = (lens[1] * lens[2])))
														k = stepCount;
													else
														k += ((j0 - i) - 1) * mul;
												}
											}
											if (!this.ReadFill(_buffer, 0, k))
												throw new EndOfStreamException(am.bkj(1512558394));
											kIdx = 0;
										}
										vs[i, j, l] = func(_buffer, kIdx);
										kIdx += typeData.Size;
									}
						}
					}
				}
				else
				{
					// Above rank 3, ArrayIter walks the indices, and each refill covers the
					// remaining elements up to step.
					ArrayIter aIter = new ArrayIter(lowerBounds);
					do
					{
						if (kIdx >= k)
						{
							k = aIter.GetRemainingCount(lens, lowerBounds, step) * typeData.Size;
							if (!this.ReadFill(_buffer, 0, k))
								throw new EndOfStreamException(am.bkj(1512558394));
							kIdx = 0;
						}
						arr.SetValue(func(_buffer, kIdx), aIter.Indices);
						kIdx += typeData.Size;
					} while (aIter.Next(lens, lowerBounds));
				}
				return arr;
			}
		}

		/// <summary>
		/// Reads a method written by WriteMethod. paramTypes, when given, replaces reading the
		/// parameter types, and isGeneric says whether a generic argument count follows.
		/// Non-negative ids return a method already read. A new method is resolved by declaring
		/// type, name, parameter types and binding flags, and registered at the complement of the
		/// id.
		/// </summary>
		private MethodBase ReadMethod(Type[] paramTypes, int isGeneric)
		{
			// Read required type and id.
			int typeId = this._reader.ReadInt32();
			if (typeId >= 0)
			{
				MethodBase v = this._deserMetaList == null || typeId >= this._deserMetaList.Count ? null : this._deserMetaList[typeId] as MethodBase;
				if (v == null)
					throw new SerializationException(am.bkj(1512557752));
				return v;
			}

			// Caller class type.
			Type tRet = this.ReadGeneralType(this._reader.ReadBoolean());

			// Parameter types.
			if (paramTypes == null)
			{
				paramTypes = new Type[this.ReadSmallInt()];
				for (int i = 0; i < paramTypes.Length; i++)
					paramTypes[i] = this.ReadGeneralType(this._reader.ReadBoolean());
			}

			// Caller method name.
			MethodBase mRet;
			string mName = this.ReadMetaString();
			// The name compared here selects the constructor lookup by parameter types.
			if (mName == am.bkj(1512557703))
			{
				mRet = tRet.GetConstructor(paramTypes);
				if (mRet == null)
					throw new SerializationException(am.bkj(1512557715));
			}
			else
			{
				// Generic arguments if exist.
				Type[] gArgs = null;
				if (isGeneric != 0)
				{
					isGeneric = this.ReadSmallInt();
					if (isGeneric > 0)
					{
						gArgs = new Type[isGeneric];
						for (int i = 0; i < isGeneric; i++)
							gArgs[i] = this.ReadGeneralType(this._reader.ReadBoolean());
					}
				}

				// Find method.
				BindingFlags bFlags = (BindingFlags)this.ReadSmallInt();
				// GetMethod matches the generic arity, the flags and the exact parameter types.
				// When that finds nothing for a generic method, the fallback below compares
				// against generic method definitions.
				MethodInfo mInfo = tRet.GetMethod(mName, gArgs == null ? 0 : gArgs.Length, bFlags, null, paramTypes, null);
				// A single member with that name is taken as it is. Otherwise the first generic
				// definition with the same parameter count wins if each of its parameters either
				// contains generic parameters or equals the sent type; Foo<T>(List<T>, int)
				// matches the sent types (List<string>, int).
				if (mInfo == null && gArgs != null)
				{
					// Try generic method definition.
					MemberInfo[] pMembers = tRet.GetMember(mName, MemberTypes.Method, bFlags);
					if (pMembers != null)
					{
						if (pMembers.Length == 1) // Single.
							mInfo = (MethodInfo)pMembers[0];
						else
						{
							for (int i = 0; i < pMembers.Length; i++)
							{
								MethodInfo pInfo = (MethodInfo)pMembers[i];
								if (pInfo.IsGenericMethodDefinition)
								{
									ParameterInfo[] pParms = pInfo.GetParameters();
									if ((pParms == null ? 0 : pParms.Length) == paramTypes.Length)
									{
										// Compare parameter types.
										int j = 0;
										for (; j < paramTypes.Length; j++)
										{
											Type mPType = pParms[j].ParameterType;
											if (!mPType.ContainsGenericParameters && mPType != paramTypes[j])
												break;
										}

										// Generic method definition is OK.
										if (j >= paramTypes.Length)
										{
											mInfo = pInfo;
											break;
										}
									}
								}
							}
						}
					}
				}
				if (mInfo == null)
					throw new SerializationException(am.bkj(1512557680));

				// Convert to generic method.
				if (gArgs == null)
					mRet = mInfo;
				else
				{
					mRet = mInfo.MakeGenericMethod(gArgs);
					if (mRet == null)
						throw new SerializationException(am.bkj(1512557662));
				}
			}

			// Reset registry.
			if (typeId != int.MinValue)
			{
				typeId = ~typeId;
				if (this._deserMetaList == null)
					this._deserMetaList = new List<object>();
				else
				{
					object reg = typeId >= this._deserMetaList.Count ? null : this._deserMetaList[typeId];
					if (reg != null)
					{
						if (!mRet.Equals(reg))
							throw new SerializationException(am.bkj(1512557619));
						return (MethodInfo)reg;
					}
				}
				SetListAt(this._deserMetaList, typeId, mRet);
			}
			return mRet;
		}

		/// <summary>
		/// Reads a Type written by WriteGeneralType; isArr is the flag the caller already read. A
		/// new non-array type is a primitive id or a ReadType entry. A new array type is rebuilt
		/// from ReadArrayType and the rank it returns, where 0 means a vector.
		/// </summary>
		private Type ReadGeneralType(bool isArr)
		{
			// Read required type and id.
			int typeId = this._reader.ReadInt32();
			if (typeId >= 0)
			{
				Type v = this._deserMetaList == null || typeId >= this._deserMetaList.Count ? null : this._deserMetaList[typeId] as Type;
				if (v == null)
					throw new SerializationException(am.bkj(1512557752));
				return v;
			}

			// Generic type.
			int ntType = this._reader.ReadInt32();
			Type type;
			if (!isArr)
				type = this.ReadEleType(ntType) ?? this.ReadType(ntType).Type;
			else
			{
				int rank = this.ReadArrayType(ntType, true, out type);
				type = rank == 0 ? type.MakeArrayType() : type.MakeArrayType(rank);
			}

			// Reset registry.
			if (typeId != int.MinValue)
			{
				typeId = ~typeId;
				if (this._deserMetaList == null)
					this._deserMetaList = new List<object>();
				else
				{
					object reg = typeId >= this._deserMetaList.Count ? null : this._deserMetaList[typeId];
					if (reg != null)
					{
						if (!type.Equals(reg))
							throw new SerializationException(am.bkj(1512557619));
						return (Type)reg;
					}
				}
				SetListAt(this._deserMetaList, typeId, type);
			}
			return type;
		}

		/// <summary>
		/// Reads an array type description written by WriteArrayType. It sets eleType to the
		/// element type, which is itself an array for jagged arrays, and returns the outer rank, 0
		/// for a vector. Cached forms look up the element by id, and new element types are
		/// registered in _deserList at the complement of typeId.
		/// </summary>
		private int ReadArrayType(int typeId, bool noCache, out Type eleType)
		{
			if (typeId == 2147483629) // First array.
			{
				int eleTypeId = this._reader.ReadInt32();
				eleType = this.ReadEleType(eleTypeId) ?? this.ReadType(eleTypeId).Type;
				return 0; // Fixed dimensions.
			}
			int rank;
			if (!noCache && typeId >= 0) // Type cache.
			{
				eleType = this.ReadEleType(typeId);
				if (eleType == null)
				{
					var data = typeId >= this._deserList.Count ? null : this._deserList[typeId];
					if (data == null)
						throw new SerializationException(am.bkj(1512557586));
					eleType = data.Type;
				}
				return this.ReadSmallInt(); // Dimensions.
			}

			// Read type.
			int regId = noCache ? typeId : this._reader.ReadInt32();
			Type aType = this.ReadEleType(regId) ?? this.ReadType(regId).Type;

			// Read bounds.
			int count;
			// At least one rank must follow. Every rank but the last wraps aType, and the last is
			// returned for the caller to apply.
			if ((count = this.ReadSmallInt()) <= 0)
			{
				throw new SerializationException(am.bkj(1512558053));
			}
			while (--count > 0)
			{
				rank = this.ReadSmallInt();
				aType = rank == 0 ? aType.MakeArrayType() : aType.MakeArrayType(rank);
			}
			rank = this.ReadSmallInt();

			// Cache.
			if (!noCache && typeId != int.MinValue)
			{
				typeId = ~typeId;
				DeserTypeData data = typeId >= this._deserList.Count ? null : this._deserList[typeId];
				if (data != null)
				{
					if (data.Type != aType)
						throw new SerializationException(am.bkj(1512558019));
					aType = data.Type;
				}
				else
				{
					data = GetDeserTypeData(aType);
					SetListAt(this._deserList, typeId, data);
				}
			}
			eleType = aType;
			return rank;
		}

		/// <summary>
		/// Inverse of GetEleTypeId. Returns null for ids that are not primitive, so callers fall
		/// back to ReadType.
		/// </summary>
		private Type ReadEleType(int typeId)
		{
			switch (typeId)
			{
				case int.MaxValue - (int)TypeCode.DBNull: return typeof(DBNull);
				case int.MaxValue - (int)TypeCode.Boolean: return typeof(bool);
				case int.MaxValue - (int)TypeCode.Char: return typeof(char);
				case int.MaxValue - (int)TypeCode.SByte: return typeof(sbyte);
				case int.MaxValue - (int)TypeCode.Byte: return typeof(byte);
				case int.MaxValue - (int)TypeCode.Int16: return typeof(short);
				case int.MaxValue - (int)TypeCode.UInt16: return typeof(ushort);
				case int.MaxValue - (int)TypeCode.Int32: return typeof(int);
				case int.MaxValue - (int)TypeCode.UInt32: return typeof(uint);
				case int.MaxValue - (int)TypeCode.Int64: return typeof(long);
				case int.MaxValue - (int)TypeCode.UInt64: return typeof(ulong);
				case int.MaxValue - (int)TypeCode.Single: return typeof(float);
				case int.MaxValue - (int)TypeCode.Double: return typeof(double);
				case int.MaxValue - (int)TypeCode.Decimal: return typeof(decimal);
				case int.MaxValue - (int)TypeCode.String: return typeof(string);
			}
			return null;
		}

		/// <summary>
		/// Returns the DeserTypeData for a type id; a non-negative id must already be registered. A
		/// complemented id is followed by a flag byte (1 without an assembly name, 2 with one) and
		/// the names as meta strings, and the binder's answer is registered at the complement.
		/// Binding the same id again to a different type throws.
		/// </summary>
		private DeserTypeData ReadType(int typeId)
		{
			if (typeId >= 0)
			{
				DeserTypeData data = typeId >= this._deserList.Count ? null : this._deserList[typeId];
				if (data == null)
					throw new SerializationException(am.bkj(1512557586));
				return data;
			}
			Type tRet;
			string asmName;
			switch (this._reader.ReadByte()) {
				case 1: asmName = string.Empty; break;
				case 2: asmName = this.ReadMetaString(); break;
				default: throw new SerializationException(am.bkj(1512557998));
			}
			string tyName = this.ReadMetaString();
			tRet = this._binder.BindToType(asmName, tyName);
			if (tRet is null)
				throw new SerializationException(am.bkj(1512558005));
			typeId = ~typeId;
			DeserTypeData v = typeId >= this._deserList.Count ? null : this._deserList[typeId];
			if (v != null)
			{
				if (v.Type != tRet)
					throw new SerializationException(am.bkj(1512558019));
			}
			else
			{
				v = GetDeserTypeData(tRet);
				SetListAt(this._deserList, typeId, v);
			}
			return v;
		}

		// ---------- Utilities ----------

		private void WriteSmallInt(int v)
		{
			// Writes the value as unsigned 7-bit groups, lowest first, with the high bit set on
			// every byte but the last: 300 becomes AC 02, and negative values take five bytes.
			uint val = unchecked((uint)v);
			while (val >= 0x80u)
			{
				this._writer.Write((byte)(val | 0x80u)); val >>= 7;
			}
			this._writer.Write((byte)val);
		}

		private int ReadSmallInt()
		{
			// Reverses WriteSmallInt: AC gives 0x2C, then 02 adds 2 << 7, giving 300.
			int val = this._reader.ReadByte();
			if (val < 0x80)
				return val;
			val &= ~0x80;
			int i = 7;
			byte n;
			while ((n = this._reader.ReadByte()) >= 0x80)
			{
				val |= ((n & ~0x80) << i);
				i += 7;
				// After four bytes with the high bit set, the fifth may carry only the top four
				// bits; a fifth byte of 0x10 or more throws.
				if (i >= 28)
				{
					n = this._reader.ReadByte();
					if (n < 0x10)
						break;
					throw new SerializationException(am.bkj(1512557970));
				}
			}
			return val | (n << i);
		}

		/// <summary>
		/// count and the offsets are in bytes, because Buffer.BlockCopy works on bytes. Full chunks
		/// of step bytes go first, then the tail: 20000 bytes with step 8192 go out as 8192, 8192
		/// and 3616.
		/// </summary>
		private void WritePrimitiveArray(Array arr, int count, int step)
		{
			int i = 0;
			if (count >= step)
				for (int bd = count - (step - 1); i < bd; i += step)
				{
					Buffer.BlockCopy(arr, i, _buffer, 0, step);
					_writer.Write(_buffer, 0, step);
				}
			if (i < count)
			{
				Buffer.BlockCopy(arr, i, _buffer, 0, count - i);
				_writer.Write(_buffer, 0, count - i);
			}
		}

		/// <summary>
		/// Reverse of WritePrimitiveArray with the same chunking; a stream that ends early throws
		/// EndOfStreamException.
		/// </summary>
		private void ReadPrimitiveArray(Array arr, int count, int step)
		{
			int i = 0;
			if (count >= step)
				for (int bd = count - (step - 1); i < bd; i += step)
				{
					if (!this.ReadFill(_buffer, 0, step))
						throw new EndOfStreamException(am.bkj(1512558394));
					Buffer.BlockCopy(_buffer, 0, arr, i, step);
				}
			if (i < count)
			{
				step = count - i;
				if (!this.ReadFill(_buffer, 0, step))
					throw new EndOfStreamException(am.bkj(1512558394));
				Buffer.BlockCopy(_buffer, 0, arr, i, step);
			}
		}

		/// <summary>
		/// Writes the rank (typed form only), then each length and lower bound, and returns the
		/// element count. A product past int.MaxValue throws OverflowException. A zero length makes
		/// the count 0, and the overflow check is skipped for the dimensions after it.
		/// </summary>
		private int WriteArrayDimensions(Array arr, bool noType)
		{
			int rank = arr.Rank;
			if (!noType)
				this.WriteSmallInt(rank); // Rank.
			int count = 0;
			for (int i = 0; i < rank; i++)
			{
				int j = arr.GetLength(i);
				if (i <= 0)
					count = j;
				else
				{
					if (count != 0 && j > int.MaxValue / count)
						throw new OverflowException(am.bkj(1512557951));
					count *= j;
				}
				this.WriteSmallInt(j); // Length.
				this.WriteSmallInt(arr.GetLowerBound(i));
			}
			return count;
		}

		/// <summary>
		/// Reading twin of WriteArrayDimensions; the rank comes from the type when one is known.
		/// </summary>
		private int ReadArrayDimensions(Type type, out int[] lens, out int[] lowerBounds)
		{
			int rank = type == null ? this.ReadSmallInt() : type.GetArrayRank();
			int count = 0;
			lens = new int[rank]; lowerBounds = new int[rank];
			for (int i = 0; i < rank; i++)
			{
				lens[i] = this.ReadSmallInt(); // Length.
				lowerBounds[i] = this.ReadSmallInt();
				if (i <= 0)
					count = lens[i];
				else
				{
					if (count != 0 && lens[i] > int.MaxValue / count)
						throw new OverflowException(am.bkj(1512557951));
					count *= lens[i];
				}
			}
			return count;
		}

		/// <summary>
		/// Writes 2-byte elements of any rank little-endian: a block copy on little-endian hosts, a
		/// byte swap per element otherwise. The 1073741823 limit keeps the byte count within int.
		/// </summary>
		private void WritePrimitiveArray16(Array arr, bool noType)
		{
			int count = this.WriteArrayDimensions(arr, noType);
			if (count > 1073741823)
				throw new OverflowException(am.bkj(1512557951));
			if (BitConverter.IsLittleEndian) // Forward order.
				this.WritePrimitiveArray(arr, count * 2, _bufferLen);
			else // Reverse order.
			{
				int i = 0, j = 0;
				while (i < count)
				{
					_buffer[(i - j) * 2] = Buffer.GetByte(arr, i * 2 + 1);
					_buffer[(i - j) * 2 + 1] = Buffer.GetByte(arr, i * 2);
					i++;
					if (((i - j) * 2) >= _bufferLen)
					{
						_writer.Write(_buffer, 0, (i - j) * 2);
						j = i;
					}
				}
				if (i > j)
					_writer.Write(_buffer, 0, (i - j) * 2);
			}
		}

		/// <summary>
		/// Reading twin of WritePrimitiveArray16, creating the array from the dimensions read and
		/// swapping bytes back on big-endian hosts.
		/// </summary>
		private Array ReadPrimitiveArray16(Type type, Type eleType)
		{
			int count = this.ReadArrayDimensions(type, out int[] lens, out int[] lowerBounds);
			if (count > 1073741823)
				throw new OverflowException(am.bkj(1512557951));
			Array arr = Array.CreateInstance(eleType, lens, lowerBounds);
			if (BitConverter.IsLittleEndian) // Forward order.
				this.ReadPrimitiveArray(arr, count * 2, _bufferLen);
			else // Reverse order.
			{
				int i, j, k;
				i = 0; j = 0; k = 0;
				for (; i < count; i++)
				{
					if ((i - j) * 2 >= k)
					{
						k = Math.Min(_bufferLen, (count - i) * 2);
						if (!ReadFill(_buffer, 0, k))
							throw new EndOfStreamException(am.bkj(1512558394));
						j = i;
					}
					Buffer.SetByte(arr, i * 2, _buffer[(i - j) * 2 + 1]);
					Buffer.SetByte(arr, i * 2 + 1, _buffer[(i - j) * 2]);
				}
			}
			return arr;
		}

		/// <summary>
		/// Same as WritePrimitiveArray16 for 4-byte elements, with a limit of 536870911 elements.
		/// </summary>
		private void WritePrimitiveArray32(Array arr, bool noType)
		{
			int count = this.WriteArrayDimensions(arr, noType);
			if (count > 536870911)
				throw new OverflowException(am.bkj(1512557951));
			if (BitConverter.IsLittleEndian) // Forward order.
				this.WritePrimitiveArray(arr, count * 4, _bufferLen);
			else // Reverse order.
			{
				int i = 0, j = 0;
				while (i < count)
				{
					int p = (i - j) * 4;
					_buffer[p] = Buffer.GetByte(arr, i * 4 + 3);
					_buffer[p + 1] = Buffer.GetByte(arr, i * 4 + 2);
					_buffer[p + 2] = Buffer.GetByte(arr, i * 4 + 1);
					_buffer[p + 3] = Buffer.GetByte(arr, i * 4);
					i++;
					if (((i - j) * 4) >= _bufferLen)
					{
						_writer.Write(_buffer, 0, (i - j) * 4);
						j = i;
					}
				}
				if (i > j)
					_writer.Write(_buffer, 0, (i - j) * 4);
			}
		}

		/// <summary>
		/// Reading twin of WritePrimitiveArray32.
		/// </summary>
		private Array ReadPrimitiveArray32(Type type, Type eleType)
		{
			int count = this.ReadArrayDimensions(type, out int[] lens, out int[] lowerBounds);
			if (count > 536870911)
				throw new OverflowException(am.bkj(1512557951));
			Array arr = Array.CreateInstance(eleType, lens, lowerBounds);
			if (BitConverter.IsLittleEndian) // Forward order.
				this.ReadPrimitiveArray(arr, count * 4, _bufferLen);
			else // Reverse order.
			{
				int i, j, k;
				i = 0; j = 0; k = 0;
				for (; i < count; i++)
				{
					if ((i - j) * 4 >= k)
					{
						k = Math.Min(_bufferLen, (count - i) * 4);
						if (!ReadFill(_buffer, 0, k))
							throw new EndOfStreamException(am.bkj(1512558394));
						j = i;
					}
					Buffer.SetByte(arr, i * 4, _buffer[(i - j) * 4 + 3]);
					Buffer.SetByte(arr, i * 4 + 1, _buffer[(i - j) * 4 + 2]);
					Buffer.SetByte(arr, i * 4 + 2, _buffer[(i - j) * 4 + 1]);
					Buffer.SetByte(arr, i * 4 + 3, _buffer[(i - j) * 4]);
				}
			}
			return arr;
		}

		/// <summary>
		/// Same as WritePrimitiveArray16 for 8-byte elements, with a limit of 268435455 elements.
		/// </summary>
		private void WritePrimitiveArray64(Array arr, bool noType)
		{
			int count = this.WriteArrayDimensions(arr, noType);
			if (count > 268435455)
				throw new OverflowException(am.bkj(1512557951));
			if (BitConverter.IsLittleEndian) // Forward order.
				this.WritePrimitiveArray(arr, count * 8, _bufferLen);
			else // Reverse order.
			{
				int i = 0, j = 0;
				while (i < count)
				{
					int p = (i - j) * 8;
					_buffer[p] = Buffer.GetByte(arr, i * 8 + 7);
					_buffer[p + 1] = Buffer.GetByte(arr, i * 8 + 6);
					_buffer[p + 2] = Buffer.GetByte(arr, i * 8 + 5);
					_buffer[p + 3] = Buffer.GetByte(arr, i * 8 + 4);
					_buffer[p + 4] = Buffer.GetByte(arr, i * 8 + 3);
					_buffer[p + 5] = Buffer.GetByte(arr, i * 8 + 2);
					_buffer[p + 6] = Buffer.GetByte(arr, i * 8 + 1);
					_buffer[p + 7] = Buffer.GetByte(arr, i * 8);
					i++;
					if (((i - j) * 8) >= _bufferLen)
					{
						_writer.Write(_buffer, 0, (i - j) * 8);
						j = i;
					}
				}
				if (i > j)
					_writer.Write(_buffer, 0, (i - j) * 8);
			}
		}

		/// <summary>
		/// Reading twin of WritePrimitiveArray64.
		/// </summary>
		private Array ReadPrimitiveArray64(Type type, Type eleType)
		{
			int count = this.ReadArrayDimensions(type, out int[] lens, out int[] lowerBounds);
			if (count > 268435455)
				throw new OverflowException(am.bkj(1512557951));
			Array arr = Array.CreateInstance(eleType, lens, lowerBounds);
			if (BitConverter.IsLittleEndian) // Forward order.
				this.ReadPrimitiveArray(arr, count * sizeof(long), _bufferLen);
			else // Reverse order.
			{
				int i, j, k;
				i = 0; j = 0; k = 0;
				for (; i < count; i++)
				{
					if ((i - j) * 8 >= k)
					{
						k = Math.Min(_bufferLen, (count - i) * 8);
						if (!ReadFill(_buffer, 0, k))
							throw new EndOfStreamException(am.bkj(1512558394));
						j = i;
					}
					Buffer.SetByte(arr, i * 8, _buffer[(i - j) * 8 + 7]);
					Buffer.SetByte(arr, i * 8 + 1, _buffer[(i - j) * 8 + 6]);
					Buffer.SetByte(arr, i * 8 + 2, _buffer[(i - j) * 8 + 5]);
					Buffer.SetByte(arr, i * 8 + 3, _buffer[(i - j) * 8 + 4]);
					Buffer.SetByte(arr, i * 8 + 4, _buffer[(i - j) * 8 + 3]);
					Buffer.SetByte(arr, i * 8 + 5, _buffer[(i - j) * 8 + 2]);
					Buffer.SetByte(arr, i * 8 + 6, _buffer[(i - j) * 8 + 1]);
					Buffer.SetByte(arr, i * 8 + 7, _buffer[(i - j) * 8]);
				}
			}
			return arr;
		}

		/// <summary>
		/// Reads exactly count bytes into buffer starting at index, looping over partial reads, and
		/// returns false if the stream ends first. index is moved to the end, so index - count is
		/// always the next write offset.
		/// </summary>
		private bool ReadFill(byte[] buffer, int index, int count)
		{
			index += count;
			while (count > 0)
			{
				int i = this._reader.Read(buffer, index - count, count);
				if (i <= 0)
					return false;
				count -= i;
			}
			return true;
		}

		/// <summary>
		/// True when a value in a slot of this static type can only be of that type, so no type is
		/// written: value types, sealed classes and sealed arrays. For rank-1 array types only the
		/// vector type counts, and its element type is returned in outEleType.
		/// </summary>
		private static bool TypeIsSealed(Type type, ref Type outEleType)
		{
			if (!type.IsValueType)
			{
				if (!type.IsSealed)
					return false;
				if (type.IsArray && type.GetArrayRank() == 1)
					return type == (outEleType = type.GetElementType()).MakeArrayType();
			}
			return true;
		}

		/// <summary>
		/// Stores v at index i and pads with nulls when i lies past the end, because ids can arrive
		/// beyond the current list. With 2 entries and i 5, nulls go at 2 to 4 and v at 5.
		/// </summary>
		private static void SetListAt<T>(List<T> list, int i, T v) where T : class
		{
			if (i < list.Count)
			{
				list[i] = v;
				return;
			}
			else if (i > list.Count) // For gaps.
			{
				list.EnsureCapacity(i + 1);
				do list.Add(null);
				while (i > list.Count);
			}
			list.Add(v);
		}

		/// <summary>
		/// Struct twin of SetListAt that pads with default values.
		/// </summary>
		private static void SetListValueAt<T>(List<T> list, int i, in T v) where T : struct
		{
			if (i < list.Count)
			{
				list[i] = v;
				return;
			}
			else if (i > list.Count) // For gaps.
			{
				list.EnsureCapacity(i + 1);
				do list.Add(default(T));
				while (i > list.Count);
			}
			list.Add(v);
		}
	}
}
