/*
 * Converts values to and from a tagged binary stream, and provides SerObj, a small wrapper around
 * an object and an optional formatter. On the write side, SerializeAny dispatches on the runtime
 * type. Primitives and enums get an int SerTypeId tag unless noType is set, then their payload.
 * ISer objects go into SerInfo sections, Python runtime managed types write themselves, exceptions
 * keep only their message, and arrays get element type, lengths and elements. DeserializeAny
 * reverses this by switching on the tag read first. Enum types and user ISer types are written as
 * indexes into two static registries that grow during writing and are looked up during reading. A
 * stream can therefore only be read where those registries hold the same types at the same
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using WebAlvetor.FlashEngine;
using PyRt = WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	/// <summary>
	/// Wraps an object together with an optional SerObjFormatter. Equality and hashing depend only
	/// on Obj, so two SerObj values holding equal objects are equal even if their Formatter fields
	/// differ.
	/// </summary>
	internal struct SerObj : IEquatable<SerObj>
	{
		/// <summary>
		/// The wrapped value; for event handler keys this may be a Type, as built by
		/// MakeEventHandlerKey.
		/// </summary>
		public object? Obj;
		/// <summary>
		/// When set, SerializeObj hands writing to this formatter instead of the type-driven
		/// SerializeAny path.
		/// </summary>
		public SerObjFormatter? Formatter;

		/// <summary>
		/// Leaves Formatter null, so SerializeObj falls back to SerializeAny and the value must be
		/// one of the kinds that method handles.
		/// </summary>
		public SerObj(object? obj)
		{
			Formatter = null;
			Obj = obj;
		}

		/// <summary>
		/// Always throws SerializationException. An argument whose static type is
		/// IPythonDerivedType binds to this overload rather than the object one, so such values
		/// cannot be wrapped.
		/// </summary>
		public SerObj(PyRt.IPythonDerivedType obj) {
			throw new SerializationException(am.bkj(1512572908));
		}

		/// <summary>
		/// Delegates need a formatter because SerializeAny has no delegate case and would reach its
		/// default branch and throw.
		/// </summary>
		public SerObj(Delegate delg, SerObjFormatter formatter)
		{
			Obj = delg;
			Formatter = formatter;
		}

		/// <summary>
		/// Registry of enum types. The position of a type in this list is the number written after
		/// SerTypeId.Enum. Entries are only appended, so a position stays fixed for the life of the
		/// process. Every access is made under a lock on the list.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly List<Type> enumTypes = new List<Type>();
		/// <summary>
		/// Maps each user ISer type to its (SerInfo, int) constructor. The entry's position is the
		/// number written after SerTypeId.UserISer, and the reader uses it to find the constructor
		/// to invoke. Every access is made under a lock on the list.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static KeyValueList<Type, ConstructorInfo> userSerCtors = new KeyValueList<Type, ConstructorInfo>();

        /// <summary>
        /// Checks reference equality first, then Obj.Equals, so two boxed ints holding 5 compare
        /// equal even though they are distinct objects. Formatter plays no part.
        /// </summary>
        public bool Equals(SerObj v)
		{
			return Obj == v.Obj || Obj.Equals(v.Obj);
		}

        /// <summary>
        /// Only a boxed SerObj can be equal; any other object, including a bare wrapped value,
        /// returns false.
        /// </summary>
        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            if (obj is SerObj)
            {
                SerObj v = (SerObj)obj;
                return Equals(v);
            }
            return false;
        }

        /// <summary>
        /// Matches Equals by hashing only Obj. The fixed -2 gives every SerObj with a null Obj the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
		{
			if (Obj is not null)
			{
				return Obj.GetHashCode();
			}
			else
			{
				return -2;
			}
		}

		/// <summary>
		/// Builds the dictionary key for an event handler list. When the owning object is null, the
		/// key becomes the event's ReflectedType. The Serialize overload for EventHandlerCollection
		/// recognises that key and writes SpecialKey instead of the Type, and
		/// DeserializeEventHandlerCollection rebuilds it the same way.
		/// </summary>
		public static SerObj MakeEventHandlerKey(NullableSerObj obj, EventInfo info)
		{
			return new SerObj { Obj = obj.Obj ?? info.ReflectedType };
		}

		/// <summary>
		/// Copies both fields, so the formatter survives the conversion to NullableSerObj.
		/// </summary>
		public static implicit operator NullableSerObj(SerObj obj)
		{
			return new NullableSerObj { Obj = obj.Obj, Formatter = obj.Formatter };
		}

        /// <summary>
        /// A null writes only the Null tag. A PyObject gets its fixed tag from
        /// SerInfo.GetSerTypeId; any other ISer gets UserISer plus its registry index, which
        /// registers the type on first use. The body is written inside a SerInfo section closed by
        /// End(), which the reader pairs with GetToEnd after the constructor has read its fields.
        /// </summary>
        public static void SerializeObj(BinaryWriter writer, ISer? obj)
        {
            if (obj == null)
            {
                writer.Write((int)SerTypeId.Null);
                return;
            }

            if (obj is PyRt.PyObject pyObj)
            {
                writer.Write((int)SerInfo.GetSerTypeId(pyObj));
            }
            else
            {
                WriteUserSerTypeId(writer, obj.GetType());
            }

            SerInfo info = new SerInfo(writer);
            obj.GetObjectData(info, 0);
            info.End();
        }

        /// <summary>
        /// The object writes its own tag as well as its body; noType is passed as false.
        /// DeserializeManagedType then reads that tag to choose the constructor. A false return
        /// means the object could not be written and becomes a SerializationException.
        /// </summary>
        public static void SerializeObj(BinaryWriter writer, PyRt.ManagedType? obj)
		{
			if (obj == null)
			{
				writer.Write((int)SerTypeId.Null);
				return;
			}

			if (!obj.Serialize(writer, false)) {
				throw new SerializationException(am.bkj(1512572430));
			}
		}

		/// <summary>
		/// Only the message is kept. Type, stack trace and inner exceptions are dropped, and
		/// DeserializeException rebuilds a plain Exception carrying that message.
		/// </summary>
		public static void SerializeObj(BinaryWriter writer, Exception? obj)
		{
			if (obj == null)
			{
				writer.Write((int)SerTypeId.Null);
				return;
			}

			writer.Write((int)SerTypeId.Exc);
            writer.Write(obj.Message);
        }

		/// <summary>
		/// After the ExcDispInfo tag, the source exception is written with its own Exc tag. On
		/// reading it is recaptured with ExceptionDispatchInfo.Capture, so the restored object
		/// holds a plain Exception with the original message only.
		/// </summary>
		public static void SerializeObj(BinaryWriter writer, ExceptionDispatchInfo? obj)
		{
			if (obj == null)
			{
				writer.Write((int)SerTypeId.Null);
				return;
			}

			writer.Write((int)SerTypeId.ExcDispInfo);
			SerializeObj(writer, obj.SourceException);
		}

		/// <summary>
		/// A formatter takes precedence over the wrapped object's runtime type, which is how
		/// delegates wrapped by the two-argument constructor get written.
		/// </summary>
		public static void SerializeObj(BinaryWriter writer, SerObj obj)
		{
			if (obj.Formatter != null)
			{
				obj.Formatter.SerializeSerObj(writer);
			}
			else
			{
				SerializeAny(writer, false, obj.Obj);
			}
		}

		/// <summary>
		/// Picks the writer by runtime type. noType only affects primitives and enums; strings,
		/// ISer objects, managed types, exceptions and arrays always carry their tag. A boxed enum
		/// never matches the integer cases, because type patterns need the exact boxed type, so it
		/// reaches the Enum case. Any unlisted type, such as a delegate or a Type, reaches the
		/// default branch and throws.
		/// </summary>
		private static void SerializeAny(BinaryWriter writer, bool noType, object? obj)
		{
			switch (obj)
			{
				case bool v:
					Serialize(writer, noType, v);
					break;
				case byte v:
					Serialize(writer, noType, v);
					break;
				case sbyte v:
					Serialize(writer, noType, v);
					break;
				case short v:
					Serialize(writer, noType, v);
					break;
				case ushort v:
					Serialize(writer, noType, v);
					break;
				case int v:
					Serialize(writer, noType, v);
					break;
				case uint v:
					Serialize(writer, noType, v);
					break;
				case long v:
					Serialize(writer, noType, v);
					break;
				case ulong v:
					Serialize(writer, noType, v);
					break;
				case char v:
					Serialize(writer, noType, v);
					break;
				case float v:
					Serialize(writer, noType, v);
					break;
				case double v:
					Serialize(writer, noType, v);
					break;
				case Enum v:
					SerializeObjEnum(writer, noType, v);
					break;
				case null:
					writer.Write((int)SerTypeId.Null);
					break;
				// A null string never gets here, because the null case above catches it;
				// BinaryWriter.Write would not accept a null string.
				case string v:
					Serialize(writer, v);
					break;
				case ISer v:
					SerializeObj(writer, v);
					break;
				case PyRt.ManagedType v:
					SerializeObj(writer, v);
					break;
				case Exception v:
					SerializeObj(writer, v);
					break;
				case ExceptionDispatchInfo v:
					SerializeObj(writer, v);
					break;
				case Array v:
					SerializeArray(writer, v);
					break;
				default:
					throw new SerializationException(am.bkj(1512572430));
			}
		}

		/// <summary>
		/// Writes only the tag. This pairs with readers that return null when they see
		/// SerTypeId.Null.
		/// </summary>
		public static void SerializeNull(BinaryWriter writer)
		{
			writer.Write((int)SerTypeId.Null);
		}

		/// <summary>
		/// Both binders are written without tags. DeserializeIndexer passes the indexer's existing
		/// binders, so the reader already knows their type and must not read a tag.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, PyRt.Indexer indexer)
		{
			if (!noType)
				writer.Write((int)SerTypeId.Indexer);
			Serialize(writer, true, indexer.GetterBinder);
			Serialize(writer, true, indexer.SetterBinder);
		}

		/// <summary>
		/// Field order must match DeserializeMethodBinder: the method list without a tag, then
		/// allow_threads, then argsReversed, each flag as a single BinaryWriter bool byte.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, PyRt.MethodBinder binder)
		{
			if (!noType)
				writer.Write((int)SerTypeId.MethodBinder);
			Serialize(writer, true, binder.list);
			writer.Write(binder.allow_threads);
			writer.Write(binder.argsReversed);
		}

		/// <summary>
		/// Layout is the count, then for each entry the int key and the MethodObject written by
		/// itself with its tag. DeserializeDictFromIntToMethodObject accepts only the MethodObject
		/// tag for each value.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, Dictionary<int, PyRt.MethodObject> dict)
		{
			if (!noType)
				writer.Write((int)SerTypeId.DictFromIntToMethodObject);
			writer.Write(dict.Count);
			foreach (KeyValuePair<int, PyRt.MethodObject> pair in dict)
			{
				writer.Write(pair.Key);
				if (!pair.Value.Serialize(writer, false)) {
					throw new SerializationException(am.bkj(1512572430));
				}
			}
		}

		/// <summary>
		/// Each value goes through SerializeObj, so it carries its own tag, or the Null tag when
		/// absent. The reader reads it back with DeserializePyObject and stores null for a Null
		/// tag.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, Dictionary<string, PyRt.PyObject> dict)
		{
			if (!noType)
				writer.Write((int)SerTypeId.DictFromStringToPyObject);
			writer.Write(dict.Count);
			foreach (KeyValuePair<string, PyRt.PyObject> pair in dict)
			{
				writer.Write(pair.Key);
				SerializeObj(writer, pair.Value);
			}
		}

		/// <summary>
		/// Each element is written as a SerInfo section with no tag, because the reader constructs
		/// every element as MaybeMethodBase&lt;MethodBase&gt; directly.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, List<PyRt.MaybeMethodBase<MethodBase>> list)
		{
			if (!noType)
			    writer.Write((int)SerTypeId.ListOfMaybeMethodBase);
			writer.Write(list.Count);
			for (int i = 0; i < list.Count; i++)
				SerializeValue(writer, list[i]);
		}

		/// <summary>
		/// Layout is the tag, the event info as a SerInfo section, then the key count. For each key
		/// it writes the key or SpecialKey, then the handler count (-1 for a missing list). For
		/// each handler it writes the hash and then the Python callable taken from the handler
		/// delegate's Dispatcher.
		/// </summary>
		public static void Serialize(BinaryWriter writer, bool noType, PyRt.EventHandlerCollection dict)
		{
			if (!noType)
				writer.Write((int)SerTypeId.EventHandlerCollection);
			SerializeValue(writer, new PyRt.MaybeMemberInfo<EventInfo>(dict.info));
			writer.Write(dict.Count);
			foreach (KeyValuePair<SerObj, List<PyRt.Handler>> pair in dict)
			{
				// The key equal to the event's ReflectedType is the static-handler key made by
				// MakeEventHandlerKey. Writing SpecialKey avoids passing a Type to SerializeAny,
				// whose default branch would throw on it.
				if (pair.Key.Obj is Type type && type == dict.info.ReflectedType)
				{
					writer.Write((int)SerTypeId.SpecialKey);
				}
				else
				{
					SerializeObj(writer, pair.Key);
				}

				List<PyRt.Handler>? list = pair.Value;
				// -1 keeps a null list distinct from an empty one (0); the reader creates no list
				// for a negative count.
				writer.Write(list == null ? -1 : list.Count);
				if (list != null)
				{
					int i;
					for (i = 0; i < list.Count; i++)
					{
						PyRt.Handler hd = list[i];
						// The hash width follows the pointer size of the writing process: 4 bytes
						// in a 32-bit process and 8 in a 64-bit one. The reader picks the width
						// from its own IntPtr.Size, so both ends must run with the same pointer
						// size.
						if (IntPtr.Size <= 4)
						{
							writer.Write(hd.hash.ToInt32());
						}
						else
						{
							writer.Write(hd.hash.ToInt64());
						}
						// The handler delegate's Target must be a Dispatcher. A different target
						// type fails the cast with InvalidCastException, and a missing Python
						// target raises SerializationException.
						PyRt.Dispatcher? disp = (PyRt.Dispatcher?)hd.del.Target;
						if (disp?.target == null) {
							throw new SerializationException(am.bkj(1512572430));
						}
						// The reader reads this value with DeserializePyObject, so it must carry
						// one of the Python object tags.
						SerializeObj(writer, disp.target);
					}
				}
			}
		}
		/// <summary>
		/// Writes a struct ISer as an untagged SerInfo section, so the reader must already know T.
		/// The local copy makes the copy explicit. Calling GetObjectData directly on the readonly
		/// in parameter would make the compiler run it on a hidden defensive copy anyway.
		/// </summary>
		public static void SerializeValue<T>(BinaryWriter writer, in T v) where T : struct, ISer
        {
            SerInfo info = new SerInfo(writer);
            T nxt = v;
            nxt.GetObjectData(info, 0);
            info.End();
        }

        /// <summary>
        /// Every primitive writer follows the same pattern: the tag is written only when noType is
        /// false, then the value in BinaryWriter's fixed little-endian width. For example, an int
        /// with noType false writes 8 bytes: the 4-byte Int32 tag, then 4 bytes of value.
        /// </summary>
        public static void Serialize(BinaryWriter writer, bool noType, bool v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Bool);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, byte v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Byte);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, sbyte v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.SByte);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, short v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Int16);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, ushort v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.UInt16);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, int v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Int32);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, uint v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.UInt32);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, long v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Int64);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, ulong v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.UInt64);
            writer.Write(v);
        }

        /// <summary>
        /// BinaryWriter encodes a char with the writer's encoding (UTF-8 by default), so its length
        /// varies with the character rather than being a fixed two bytes.
        /// </summary>
        public static void Serialize(BinaryWriter writer, bool noType, char v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Char);
            writer.Write(v);
        }

		/// <summary>
		/// Strings have no noType option and always carry the String tag. BinaryWriter stores them
		/// length-prefixed, and BinaryReader.ReadString reads them back.
		/// </summary>
		public static void Serialize(BinaryWriter writer, string v)
		{
			writer.Write((int)SerTypeId.String);
			writer.Write(v);
		}

        public static void Serialize(BinaryWriter writer, bool noType, float v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Single);
            writer.Write(v);
        }

        public static void Serialize(BinaryWriter writer, bool noType, double v)
        {
            if (!noType)
                writer.Write((int)SerTypeId.Double);
            writer.Write(v);
        }

        /// <summary>
        /// Type.GetTypeCode on an enum type returns the code of its underlying integer type, so the
        /// payload width follows that type. For example, an enum declared as byte writes the Enum
        /// tag, its registry index and a single byte.
        /// </summary>
        public static void SerializeEnum<T>(BinaryWriter writer, bool noType, T v) where T : struct, IConvertible
        {
            if (!noType)
                WriteEnumTypeId(writer, typeof(T));
            switch (Type.GetTypeCode(typeof(T)))
            {
                case TypeCode.Byte:
                    writer.Write(v.ToByte(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.SByte:
                    writer.Write(v.ToSByte(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int16:
                    writer.Write(v.ToInt16(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt16:
                    writer.Write(v.ToUInt16(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int32:
                    writer.Write(v.ToInt32(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt32:
                    writer.Write(v.ToUInt32(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int64:
                    writer.Write(v.ToInt64(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt64:
                    writer.Write(v.ToUInt64(CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new SerializationException(am.bkj(1512572430));
            }
        }

		/// <summary>
		/// The runtime-type counterpart of SerializeEnum, used by SerializeAny for boxed enums. The
		/// type comes from the value itself, so it is registered in enumTypes on first use.
		/// </summary>
		public static void SerializeObjEnum(BinaryWriter writer, bool noType, IConvertible v)
        {
			Type type = v.GetType();
            if (!noType)
                WriteEnumTypeId(writer, type);
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                    writer.Write(v.ToByte(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.SByte:
                    writer.Write(v.ToSByte(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int16:
                    writer.Write(v.ToInt16(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt16:
                    writer.Write(v.ToUInt16(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int32:
                    writer.Write(v.ToInt32(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt32:
                    writer.Write(v.ToUInt32(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Int64:
                    writer.Write(v.ToInt64(CultureInfo.InvariantCulture));
                    break;
                case TypeCode.UInt64:
                    writer.Write(v.ToUInt64(CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new SerializationException(am.bkj(1512572430));
            }
        }

        /// <summary>
        /// On the first write of a type, looks up a public or non-public instance constructor
        /// taking (SerInfo, int) and registers it. A type without one throws before its tag is
        /// written. The index is the insertion position: if types A and then B are registered they
        /// get 0 and 1, and later writes of A reuse 0. The lock covers both lookup and add, so two
        /// threads cannot register one type twice under different indexes.
        /// </summary>
        private static void WriteUserSerTypeId(BinaryWriter writer, Type type)
        {
			int q;
			lock(userSerCtors)
			{
				q = userSerCtors.IndexOfKey(type);
                if (q < 0)
                {
                    ConstructorInfo? ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(SerInfo), typeof(int) }, null);
                    if (ctor is null) {
                        throw new SerializationException(am.bkj(1512572430));
                    }
                    q = userSerCtors.Count;
					userSerCtors.Add(type, ctor);
                }
            }
			writer.Write((int)SerTypeId.UserISer);
			writer.Write(q);
		}

        /// <summary>
        /// Same scheme as WriteUserSerTypeId but with no constructor lookup. The first enum type
        /// written gets index 0, the next new one 1, and so on; IndexOf scans the list linearly.
        /// </summary>
        private static void WriteEnumTypeId(BinaryWriter writer, Type type)
        {
			int i;
			lock(enumTypes)
			{
				i = enumTypes.IndexOf(type);
				if (i < 0)
				{
					i = enumTypes.Count;
					enumTypes.Add(type);
				}
			}
			writer.Write((int)SerTypeId.Enum);
			writer.Write(i);
        }

        /// <summary>
        /// Writes the array's type id, which itself starts with Array1Dim, or ArrayMultiDim plus
        /// the rank, followed by the element type. Then come the length of each dimension, then the
        /// elements with the last index varying fastest. Ranks above 3 keep their lengths in an
        /// array and use a general loop; ranks 1 to 3 keep them in d0..d2 and use the dedicated
        /// paths below.
        /// </summary>
        public static void SerializeArray(BinaryWriter writer, Array v)
        {
			Type type = v.GetType();
            WriteTypeId(writer, type);

            int ndim = type.GetArrayRank();
			int d0 = 0, d1 = 0, d2 = 0;
            int[]? dims = (ndim > 3 ? new int[ndim] : null);
			bool isOneEmptyDim = false;
			for (int i = 0; i < ndim; i++)
			{
				int dim = v.GetLength(i);
                // A zero-length dimension means there are no elements. The lengths are still
                // written so the reader can recreate the empty array with the same shape.
                if (dim <= 0)
                {
                    isOneEmptyDim = true;
                }
                if (dims != null)
				{
					dims[i] = dim;
				}
				else
				{
					switch (i)
					{
						case 0:
							d0 = dim;
							break;
						case 1:
							d1 = dim;
							break;
						case 2:
							d2 = dim;
							break;
						default:
							throw new SerializationException(am.bkj(1512572762));
					}
				}

				writer.Write(dim);
			}

            // Nothing follows the lengths for an empty array, and ReadArray likewise reads no
            // elements when any length is not positive.
            if (isOneEmptyDim)
                return;

            Type elemType = type.GetElementType()!;
			bool elemIsValueType = elemType.IsValueType;
			if (dims != null)
			{
				int[] idx = new int[dims.Length];
				int m;
                object? obj;

                // vaccType selects the element writer for ranks above 3: 2 for ISer elements, 1
                // for IConvertible value types written through a ValueAccessor, and 0 for
                // everything else through SerializeAny.
                IValueAccessor? vacc = null;
				int vaccType = 0;
				if (typeof(ISer).IsAssignableFrom(elemType))
				{
					vaccType = 2;
				}
				// IConvertible supported types
				else if (elemIsValueType && typeof(IConvertible).IsAssignableFrom(elemType))
				{
					// MakeGenericType closes ValueAccessor over the runtime element type.
					// GetAccessor then supplies the instance used for every element.
					vacc = (IValueAccessor)Activator.CreateInstance(typeof(ValueAccess.ValueAccessor<>).MakeGenericType(elemType))!;
					vacc = vacc.GetAccessor();
					vaccType = 1;
				}

                do
				{
                    obj = v.GetValue(idx);
                    switch (vaccType)
                    {
                        case 1:
                            vacc!.SerializeValueObj(writer, obj!);
                            break;
                        case 2:
                            // Reference ISer elements carry a tag per element: Null, a Python
                            // object tag, or UserISer plus an index, because slots may be null or
                            // hold different subtypes. Value-type ISer elements all have the
                            // array's element type and are written without a tag. ReadArray makes
                            // the same split.
                            if (!elemIsValueType)
                            {
                                if (obj == null)
                                {
                                    writer.Write((int)SerTypeId.Null);
                                    break;
                                }
                                else if (obj is PyRt.PyObject pyObj)
                                {
                                    writer.Write((int)SerInfo.GetSerTypeId(pyObj));
                                }
                                else
                                {
                                    WriteUserSerTypeId(writer, obj.GetType());
                                }
                            }
                            SerInfo info = new SerInfo(writer);
                            ((ISer)obj!).GetObjectData(info, 0);
                            info.End();
                            break;
						default:
                            // For reference element types elemIsValueType is false, so each
                            // element is written with its tag. ReadArray's default branch reads
                            // that tag, and for a Null tag it leaves the slot at its default.
                            SerializeAny(writer, elemIsValueType, obj);
                            break;
					}

					// Advances the index like an odometer, with the last dimension fastest. With
					// dims {2,1,1,2}, idx goes 0000, then 0001, then 1000, after the inner digits
					// wrap. The next step raises idx[0] to 2; the m == 0 break leaves it there, so
					// the while condition ends the loop.
					for (m = ndim; m-- > 0;)
					{
						if (++idx[m] < dims[m] || m == 0)
						{
							break;
						}
						idx[m] = 0;
					}
				}
				while (idx[0] < dims[0]);
			}
			else
			{
				// Value-type ISer elements of rank 1 to 3 are written through a generic accessor
				// closed over the runtime element type. This is the bridge from a non-generic
				// Array to the typed element writers, and no per-element tag is written.
				if (elemIsValueType && typeof(ISer).IsAssignableFrom(elemType))
				{
					Type genericType;
					if (ndim == 1)
					{
						genericType = typeof(ValueAccess.ArrayISer1DimAccessor<>);
					}
					else if (ndim == 2)
					{
						genericType = typeof(ValueAccess.ArrayISer2DimAccessor<>);
					}
					else if (ndim == 3)
					{
						genericType = typeof(ValueAccess.ArrayISer3DimAccessor<>);
					}
					else
					{
						throw new SerializationException(am.bkj(1512572762));
					}

					// Throws only if the instantiated accessor does not implement IMethodAccessor.
					// The dimension lengths were already written above, so the accessor writes
					// only elements.
					IMethodAccessor mta = (IMethodAccessor)Activator.CreateInstance(genericType.MakeGenericType(elemType))!;
					mta.SerializeArray(writer, v);
					return;
				}
				// IConvertible supported types
				else if (elemIsValueType && typeof(IConvertible).IsAssignableFrom(elemType))
				{
					Type genericType;
					if (ndim == 1)
					{
						genericType = typeof(ValueAccess.Array1DimAccessor<>);
					}
					else if (ndim == 2)
					{
						genericType = typeof(ValueAccess.Array2DimAccessor<>);
					}
					else if (ndim == 3)
					{
						genericType = typeof(ValueAccess.Array3DimAccessor<>);
					}
					else
					{
						throw new SerializationException(am.bkj(1512572762));
					}

					// Same bridge for IConvertible value types. Reading goes through the matching
					// DeserializeArray on the reader's IMethodAccessor, which reads the lengths
					// back itself.
					IMethodAccessor mta = (IMethodAccessor)Activator.CreateInstance(genericType.MakeGenericType(elemType))!;
					mta.SerializeArray(writer, v);
					return;
				}
				// otherwise
				else
				{
					// Fallback for reference and other element types. Every element is written
					// with its tag (noType is false), so nulls, boxed primitives and mixed
					// subtypes round-trip.
					if (ndim == 1)
					{
						for (int i = 0; i < d0; i++)
						{
							SerializeAny(writer, false, v.GetValue(i));
						}
					}
					else if (ndim == 2)
					{
						// The nested loops use the same order as ReadArray, with the last index
						// fastest, so each element lands in the slot it came from.
						for (int i = 0; i < d0; i++)
						{
							for (int j = 0; j < d1; j++)
							{
								SerializeAny(writer, false, v.GetValue(i, j));
							}
						}
					}
					else if (ndim == 3)
					{
						for (int i = 0; i < d0; i++)
						{
							for (int j = 0; j < d1; j++)
							{
								for (int k = 0; k < d2; k++)
								{
									SerializeAny(writer, false, v.GetValue(i, j, k));
								}
							}
						}
					}
					else
					{
						throw new SerializationException(am.bkj(1512572762));
					}
				}
			}
		}

		/// <summary>
		/// Writes only the elements, without tags. The length was already written by
		/// SerializeArray, and DeserializeArray1Dim reads it back before reading the elements.
		/// </summary>
		internal static void SerializeArray1Dim<T>(BinaryWriter writer, T[] v) where T : struct, IConvertible
		{
            if (v.Length > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < v.Length; i++)
                {
                    acc.SerializeValue(writer, v[i]);
                }
            }
		}

		/// <summary>
		/// Writes row by row, with j fastest, and nothing at all when either length is zero,
		/// matching DeserializeArray2Dim's loop and its zero check.
		/// </summary>
		internal static void SerializeArray2Dim<T>(BinaryWriter writer, T[,] v) where T : struct, IConvertible
		{
            int d0 = v.GetLength(0);
            int d1 = v.GetLength(1);
            if (d0 > 0 && d1 > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < d0; i++)
                {
                    for (int j = 0; j < d1; j++)
                    {
                        acc.SerializeValue(writer, v[i, j]);
                    }
                }
            }
		}

		/// <summary>
		/// Same as the two-dimensional version with a third, fastest index k; any zero length means
		/// no elements are written.
		/// </summary>
		internal static void SerializeArray3Dim<T>(BinaryWriter writer, T[,,] v) where T : struct, IConvertible
		{
            int d0 = v.GetLength(0);
            int d1 = v.GetLength(1);
            int d2 = v.GetLength(2);
            if (d0 > 0 && d1 > 0 && d2 > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < d0; i++)
                {
                    for (int j = 0; j < d1; j++)
                    {
                        for (int k = 0; k < d2; k++)
                        {
                            acc.SerializeValue(writer, v[i, j, k]);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Each element becomes an untagged SerInfo section; ReadArray rebuilds each one by
		/// invoking the element type's (SerInfo, int) constructor. A zero length simply skips the
		/// loop.
		/// </summary>
		internal static void SerializeArrayISer1Dim<T>(BinaryWriter writer, T[] v) where T : struct, ISer
		{
			for (int i = 0; i < v.Length; i++)
			{
				SerializeValue(writer, v[i]);
			}
		}

		internal static void SerializeArrayISer2Dim<T>(BinaryWriter writer, T[,] v) where T : struct, ISer
		{
			int d0 = v.GetLength(0);
			int d1 = v.GetLength(1);
			for (int i = 0; i < d0; i++)
			{
				for (int j = 0; j < d1; j++)
				{
					SerializeValue(writer, v[i, j]);
				}
			}
		}

		internal static void SerializeArrayISer3Dim<T>(BinaryWriter writer, T[,,] v) where T : struct, ISer
		{
			int d0 = v.GetLength(0);
			int d1 = v.GetLength(1);
			int d2 = v.GetLength(2);
			for (int i = 0; i < d0; i++)
			{
				for (int j = 0; j < d1; j++)
				{					
                    for (int k = 0; k < d2; k++)
				    {
					    SerializeValue(writer, v[i, j, k]);
				    }
				}
			}
		}

		/// <summary>
		/// Writes the tag that names a type rather than a value; it is used for array element types
		/// and recurses for nested arrays. Enums are tested first because GetTypeCode on an enum
		/// returns its underlying integer code. Without that test, an enum would be written with a
		/// plain integer tag and read back as that integer type.
		/// </summary>
		private static void WriteTypeId(BinaryWriter writer, Type type)
        {
			if (type.IsEnum)
			{
				WriteEnumTypeId(writer, type);
				return;
			}
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
					writer.Write((int)SerTypeId.Bool); break;
				case TypeCode.Byte:
					writer.Write((int)SerTypeId.Byte); break;
				case TypeCode.SByte:
					writer.Write((int)SerTypeId.SByte); break;
				case TypeCode.Int16:
					writer.Write((int)SerTypeId.Int16); break;
				case TypeCode.UInt16:
					writer.Write((int)SerTypeId.UInt16); break;
				case TypeCode.Int32:
					writer.Write((int)SerTypeId.Int32); break;
				case TypeCode.UInt32:
					writer.Write((int)SerTypeId.UInt32); break;
				case TypeCode.Int64:
					writer.Write((int)SerTypeId.Int64); break;
				case TypeCode.UInt64:
					writer.Write((int)SerTypeId.UInt64); break;
				case TypeCode.Char:
					writer.Write((int)SerTypeId.Char); break;
				case TypeCode.String:
					writer.Write((int)SerTypeId.String); break;
				case TypeCode.Single:
					writer.Write((int)SerTypeId.Single); break;
				case TypeCode.Double:
					writer.Write((int)SerTypeId.Double); break;
				// Value types reach here only as non-enum structs. They skip the reference
				// branches and are accepted only if they are arrays, so other structs fall through
				// to the throw at the end.
				case TypeCode.Object:
					if (!type.IsValueType)
					{
						if (typeof(ISer).IsAssignableFrom(type))
						{
							SerTypeId typeId;
							if (type == typeof(PyRt.PyObject)) {
								typeId = SerTypeId.PyObject;
							} else if (type == typeof(PyRt.PyModule)) {
								typeId = SerTypeId.PyModule;
							} else if (type == typeof(PyRt.PyType)) {
								typeId = SerTypeId.PyType;
							} else if (type == typeof(PyRt.ReflectedClrType)) {
								typeId = SerTypeId.ReflectedClrType;
							} else if (type == typeof(PyRt.PyIterable)) {
								typeId = SerTypeId.PyIterable;
							} else if (type == typeof(PyRt.PyDict)) {
								typeId = SerTypeId.PyDict;
							} else if (type == typeof(PyRt.PySequence)) {
								typeId = SerTypeId.PySequence;
							} else if (type == typeof(PyRt.PyString)) {
								typeId = SerTypeId.PyString;
							} else if (type == typeof(PyRt.PyList)) {
								typeId = SerTypeId.PyList;
							} else if (type == typeof(PyRt.PyNumber)) {
								typeId = SerTypeId.PyNumber;
							} else if (type == typeof(PyRt.PyInt)) {
								typeId = SerTypeId.PyInt;
							} else if (type == typeof(PyRt.PyFloat)) {
								typeId = SerTypeId.PyFloat;
							} else if (type == typeof(PyRt.PyTuple)) {
								typeId = SerTypeId.PyTuple;
							} else if (type == typeof(PyRt.PyIter)) {
								typeId = SerTypeId.PyIter;
							} else if (type == typeof(PyRt.Py.KeywordArguments)) {
								typeId = SerTypeId.KeywordArguments;
							} else {
								WriteUserSerTypeId(writer, type);
								return;
							}
							writer.Write((int)typeId);
							return;
						}
						else if (type.IsSubclassOf(typeof(PyRt.ManagedType)))
						{
							SerTypeId typeId;
							if (type == typeof(PyRt.CLRModule)) {
								typeId = SerTypeId.CLRModule;
							} else if (type == typeof(PyRt.ClassBase)) {
								typeId = SerTypeId.ClassBase;
							} else if (type == typeof(PyRt.ClassDerivedObject)) {
								typeId = SerTypeId.ClassDerivedObject;
							} else if (type == typeof(PyRt.ClassObject)) {
								typeId = SerTypeId.ClassObject;
							} else if (type == typeof(PyRt.CLRObject)) {
								typeId = SerTypeId.CLRObject;
							} else if (type == typeof(PyRt.ExceptionClassObject)) {
								typeId = SerTypeId.ExceptionClassObject;
							} else if (type == typeof(PyRt.DelegateObject)) {
								typeId = SerTypeId.DelegateObject;
							} else if (type == typeof(PyRt.FieldObject)) {
								typeId = SerTypeId.FieldObject;
							} else if (type == typeof(PyRt.GenericType)) {
								typeId = SerTypeId.GenericType;
							} else if (type == typeof(PyRt.InterfaceObject)) {
								typeId = SerTypeId.InterfaceObject;
							} else if (type == typeof(PyRt.MethodObject)) {
								typeId = SerTypeId.MethodObject;
							} else if (type == typeof(PyRt.ArrayObject)) {
								typeId = SerTypeId.ArrayObject;
							} else if (type == typeof(PyRt.PropertyObject)) {
								typeId = SerTypeId.PropertyObject;
							} else if (type == typeof(PyRt.MethodBinding)) {
								typeId = SerTypeId.MethodBinding;
							} else if (type == typeof(PyRt.ModuleFunctionObject)) {
								typeId = SerTypeId.ModuleFunctionObject;
							} else if (type == typeof(PyRt.ModuleObject)) {
								typeId = SerTypeId.ModuleObject;
							} else if (type == typeof(PyRt.ExtensionType)) {
								typeId = SerTypeId.ExtensionType;
							} else if (type == typeof(PyRt.ManagedType)) {
								typeId = SerTypeId.ManagedType;
							} else if (type == typeof(PyRt.UnloadedClass)) {
								typeId = SerTypeId.UnloadedClass;
							} else if (type == typeof(PyRt.EventObject)) {
								typeId = SerTypeId.EventObject;
							} else if (type == typeof(PyRt.EventBinding)) {
								typeId = SerTypeId.EventBinding;
							} else {
								break;
							}
							writer.Write((int)typeId);
							return;
						}
						else if (type.IsSubclassOf(typeof(Exception)))
						{
							writer.Write((int)SerTypeId.Exc);
							return;
						}
						else if (type == typeof(ExceptionDispatchInfo))
						{
							writer.Write((int)SerTypeId.ExcDispInfo);
							return;
						}
					}
                    // An int[,] element type, for example, writes ArrayMultiDim, 2, then the Int32
                    // tag. ReadType turns Array1Dim back into an ordinary T[] through
                    // MakeArrayType() and ArrayMultiDim through MakeArrayType(rank).
                    if (type.IsArray)
                    {
                        int ndim = type.GetArrayRank();
                        if (ndim == 1) {
                            writer.Write((int)SerTypeId.Array1Dim);
                        } else {
                            writer.Write((int)SerTypeId.ArrayMultiDim);
                            writer.Write(ndim);
                        }
                        WriteTypeId(writer, type.GetElementType()!);
                        return;
                    }
					break;
			}
            throw new SerializationException(am.bkj(1512572430));
		}

        /// <summary>
        /// Accepts only a Null tag, which gives null, or UserISer plus an index. The index picks
        /// the constructor registered during writing. If the stored type is not a T, the
        /// InvalidCastException is wrapped in a SerializationException that keeps the cast failure
        /// as its inner exception.
        /// </summary>
        public static void DeserializeObjUserISer<T>(BinaryReader reader, out T? obj) where T : class, ISer
		{
			SerTypeId typeId = (SerTypeId)reader.ReadInt32();
			switch (typeId)
			{
				case SerTypeId.Null:
                    obj = null;
					return;
				case SerTypeId.UserISer:
					{
						ConstructorInfo ctor;
						int i = reader.ReadInt32();
						lock(userSerCtors)
						{
							ctor = userSerCtors.GetValue(i);
						}
                        try
                        {
                            obj = (T)DeserializeObjUserISer(reader, ctor);
                        }
                        catch (InvalidCastException e)
                        {
                            throw new SerializationException(am.bkj(1512572430), e);
                        }
					}
					return;
			}
            throw new SerializationException(am.bkj(1512572430));
		}

        /// <summary>
        /// Reads any Python object kind with its tag, then narrows it to T. A Null tag gives null;
        /// a value of a different kind fails the cast and becomes a SerializationException.
        /// </summary>
        public static void DeserializePyObject<T>(BinaryReader reader, out T? obj) where T : PyRt.PyObject
        {
            PyRt.PyObject? o = DeserializePyObject(reader);
            if (o == null)
            {
                obj = null;
                return;
            }
            try
            {
                obj = (T)o;
            }
            catch (InvalidCastException e)
            {
                throw new SerializationException(am.bkj(1512572430), e);
            }
        }

        /// <summary>
        /// Same narrowing as DeserializePyObject&lt;T&gt; but for managed types; a Null tag gives
        /// null without any cast.
        /// </summary>
        public static void DeserializeManagedType<T>(BinaryReader reader, out T? obj) where T : PyRt.ManagedType
        {
            PyRt.ManagedType? o = DeserializeManagedType(reader);
            if (o == null)
            {
                obj = null;
                return;
            }
            try
            {
                obj = (T)o;
            }
            catch (InvalidCastException e)
            {
                throw new SerializationException(am.bkj(1512572430), e);
            }
        }
        /// <summary>
        /// Reads the tag written by ManagedType.Serialize and invokes the matching (BinaryReader,
        /// bool) constructor, which reads the rest of the object from the stream. Tags not listed
        /// here throw.
        /// </summary>
        public static PyRt.ManagedType? DeserializeManagedType(BinaryReader reader)
		{
			SerTypeId typeId = (SerTypeId)reader.ReadInt32();
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.CLRObject:
					return FinishDeserialize(new PyRt.CLRObject(reader, false));
				case SerTypeId.ClassBase:
					return FinishDeserialize(new PyRt.ClassBase(reader, false));
				case SerTypeId.UnloadedClass:
					return FinishDeserialize(new PyRt.UnloadedClass(reader, false));
				case SerTypeId.ClassObject:
					return FinishDeserialize(new PyRt.ClassObject(reader, false));
				case SerTypeId.ClassDerivedObject:
					return FinishDeserialize(new PyRt.ClassDerivedObject(reader, false));
				case SerTypeId.ExceptionClassObject:
					return FinishDeserialize(new PyRt.ExceptionClassObject(reader, false));
				case SerTypeId.InterfaceObject:
					return FinishDeserialize(new PyRt.InterfaceObject(reader, false));
				case SerTypeId.GenericType:
					return FinishDeserialize(new PyRt.GenericType(reader, false));
				case SerTypeId.DelegateObject:
					return FinishDeserialize(new PyRt.DelegateObject(reader, false));
				case SerTypeId.ArrayObject:
					return FinishDeserialize(new PyRt.ArrayObject(reader, false));
				case SerTypeId.ModuleObject:
					return FinishDeserialize(new PyRt.ModuleObject(reader, false));
				case SerTypeId.CLRModule:
					return FinishDeserialize(new PyRt.CLRModule(reader, false));
				case SerTypeId.FieldObject:
					return FinishDeserialize(new PyRt.FieldObject(reader, false));
				case SerTypeId.PropertyObject:
					return FinishDeserialize(new PyRt.PropertyObject(reader, false));
				case SerTypeId.MethodObject:
					return FinishDeserialize(new PyRt.MethodObject(reader, false));
				case SerTypeId.ModuleFunctionObject:
					return FinishDeserialize(new PyRt.ModuleFunctionObject(reader, false));
				case SerTypeId.MethodBinding:
					return FinishDeserialize(new PyRt.MethodBinding(reader, false));
				case SerTypeId.EventObject:
					return FinishDeserialize(new PyRt.EventObject(reader, false));
				case SerTypeId.EventBinding:
					return FinishDeserialize(new PyRt.EventBinding(reader, false));
			}
            throw new SerializationException(am.bkj(1512572430));
		}

		/// <summary>
		/// The overload is chosen at compile time from the argument's static type. ClassBase, or
		/// any type derived from it, and PropertyObject get OnDeserialization called with a null
		/// sender at once; every other type goes to the pass-through overload below.
		/// </summary>
		private static PyRt.ManagedType FinishDeserialize(PyRt.ClassBase obj)
		{
			((IDeserializationCallback)obj).OnDeserialization(null);
			return obj;
		}

		private static PyRt.ManagedType FinishDeserialize(PyRt.PropertyObject obj)
		{
			((IDeserializationCallback)obj).OnDeserialization(null);
			return obj;
		}

		private static PyRt.ManagedType FinishDeserialize(PyRt.ManagedType obj)
		{
			return obj;
		}

        /// <summary>
        /// With noType true the caller has already read the Exc tag, as DeserializeAny does, so
        /// only the message string remains in the stream.
        /// </summary>
        public static Exception? DeserializeException(BinaryReader reader, bool noType)
		{
			SerTypeId typeId = (SerTypeId)(noType ? (int)SerTypeId.Exc : reader.ReadInt32());
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.Exc:
                    return new Exception(reader.ReadString());
			}
            throw new SerializationException(am.bkj(1512572430));
		}

		/// <summary>
		/// The nested exception carries its own tag. A Null tag there falls through to the throw,
		/// because Capture needs an actual exception.
		/// </summary>
		public static ExceptionDispatchInfo? DeserializeExceptionDispatchInfo(BinaryReader reader, bool noType)
		{
			SerTypeId typeId = (SerTypeId)(noType ? (int)SerTypeId.ExcDispInfo : reader.ReadInt32());
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.ExcDispInfo:
					Exception? e = DeserializeException(reader, false);
					if (e != null)
					{
						return ExceptionDispatchInfo.Capture(e);
					}
					break;
			}
            throw new SerializationException(am.bkj(1512572430));
        }

		/// <summary>
		/// A non-null indexer means the stream holds no tag, as when it was written with noType
		/// true, and its binders are filled in place. A null indexer means a tag is read first and
		/// a new Indexer is created. The attribute lets callers rely on a non-null result whenever
		/// they passed an instance.
		/// </summary>
		[return: NotNullIfNotNull("indexer")]
        public static PyRt.Indexer? DeserializeIndexer(BinaryReader reader, PyRt.Indexer? indexer)
		{
			SerTypeId typeId = (SerTypeId)(indexer == null ? reader.ReadInt32() : (int)SerTypeId.Indexer);
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.Indexer:
					if (indexer == null)
					{
						indexer = new PyRt.Indexer();
					}
					// The binders are passed as existing instances, so this relies on new
					// Indexer() providing non-null GetterBinder and SetterBinder. A null binder
					// would make DeserializeMethodBinder expect a tag that the writer, which used
					// noType true, never wrote.
					DeserializeMethodBinder(reader, indexer.GetterBinder);
					DeserializeMethodBinder(reader, indexer.SetterBinder);
                    return indexer;
			}
            throw new SerializationException(am.bkj(1512572430));
		}
        
		/// <summary>
		/// Same convention as DeserializeIndexer: an existing binder means no tag precedes the
		/// data. Fields are read in the order the writer used: list, allow_threads, argsReversed.
		/// </summary>
		[return: NotNullIfNotNull("binder")]
		public static PyRt.MethodBinder? DeserializeMethodBinder(BinaryReader reader, PyRt.MethodBinder? binder)
		{
			SerTypeId typeId = (SerTypeId)(binder == null ? reader.ReadInt32() : (int)SerTypeId.MethodBinder);
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.MethodBinder:
					if (binder == null)
					{
						binder = new PyRt.MethodBinder();
					}
					// binder.list is passed as an existing instance, so the list is read without a
					// tag and elements are appended to whatever it already holds.
					DeserializeListOfMaybeMethodBase(reader, binder.list);
                    binder.allow_threads = reader.ReadBoolean();
					binder.argsReversed = reader.ReadBoolean();
                    return binder;
			}
            throw new SerializationException(am.bkj(1512572430));
		}

		/// <summary>
		/// Entries are added to the given dictionary, or to a new one pre-sized to the stored
		/// count. Dictionary.Add throws ArgumentException if a key is already present, including
		/// keys that were there before this call.
		/// </summary>
		[return: NotNullIfNotNull("dict")]
		public static Dictionary<int, PyRt.MethodObject>? DeserializeDictFromIntToMethodObject(BinaryReader reader, Dictionary<int, PyRt.MethodObject>? dict)
		{
			SerTypeId typeId = (SerTypeId)(dict == null ? reader.ReadInt32() : (int)SerTypeId.DictFromIntToMethodObject);
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.DictFromIntToMethodObject:
					int n = reader.ReadInt32();
					if (dict == null)
						dict = new Dictionary<int, PyRt.MethodObject>(n);
					for (int i = 0; i < n; i++)
					{
						int k = reader.ReadInt32();
						// Each value must carry the MethodObject tag; anything else throws before
						// the entry is added.
						typeId = (SerTypeId)reader.ReadInt32();
						PyRt.MethodObject? v;
						if (typeId == SerTypeId.MethodObject)
						{
							v = new PyRt.MethodObject(reader, false);
						}
						else
						{
                            throw new SerializationException(am.bkj(1512572430));
						}
						dict.Add(k, v);
					}
                    return dict;
			}
            throw new SerializationException(am.bkj(1512572430));
        }
       
		[return: NotNullIfNotNull("dict")]
        public static Dictionary<string, PyRt.PyObject>? DeserializeDictFromStringToPyObject(BinaryReader reader, Dictionary<string, PyRt.PyObject>? dict)
		{
            // Uses the same convention as the other collection readers: a supplied dictionary
            // means no tag precedes the count.
            SerTypeId typeId = (SerTypeId)(dict == null ? reader.ReadInt32() : (int)SerTypeId.DictFromStringToPyObject);
            switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.DictFromStringToPyObject:
					int n = reader.ReadInt32();
					if (dict == null)
						dict = new Dictionary<string, PyRt.PyObject>(n);
					for (int i = 0; i < n; i++)
					{
						string k = reader.ReadString();
						// Passing SerTypeId.Null makes DeserializePyObject read the tag itself. A
						// stored Null tag gives a null value, which Dictionary accepts.
						PyRt.PyObject? v = DeserializePyObject(reader, SerTypeId.Null);
						dict.Add(k, v);
					}
                    return dict;
			}
            throw new SerializationException(am.bkj(1512572430));
        }

        /// <summary>
        /// Each element is read as its own SerInfo section. GetToEnd must close each section before
        /// the next element begins, whatever the constructor consumed.
        /// </summary>
        [return: NotNullIfNotNull("list")]
        public static List<PyRt.MaybeMethodBase<MethodBase>>? DeserializeListOfMaybeMethodBase(BinaryReader reader, List<PyRt.MaybeMethodBase<MethodBase>>? list)
		{
            SerTypeId typeId = (SerTypeId)(list == null ? reader.ReadInt32() : (int)SerTypeId.ListOfMaybeMethodBase);
            switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.ListOfMaybeMethodBase:
					int n = reader.ReadInt32();
					if (list == null)
						list = new List<PyRt.MaybeMethodBase<MethodBase>>(n);
					for (int i = 0; i < n; i++)
					{
						SerInfo info = new SerInfo(reader);
						PyRt.MaybeMethodBase<MethodBase> v = new PyRt.MaybeMethodBase<MethodBase>(info, 0);
						info.GetToEnd();
						list.Add(v);
					}
                    return list;
			}
            throw new SerializationException(am.bkj(1512572430));
        }

		/// <summary>
		/// Reverses the EventHandlerCollection writer. If the stored event no longer resolves
		/// (Valid is false), the collection is created with null info. Keys are read one by one:
		/// SpecialKey restores the event's ReflectedType and any other tag goes through
		/// DeserializeAny. Handler lists are then rebuilt as new delegates of the event's handler
		/// type.
		/// </summary>
		public static PyRt.EventHandlerCollection? DeserializeEventHandlerCollection(BinaryReader reader, bool noType)
		{
			SerTypeId typeId = (SerTypeId)(noType ? (int)SerTypeId.EventHandlerCollection : reader.ReadInt32());
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.EventHandlerCollection:
					SerInfo info = new SerInfo(reader);
					PyRt.MaybeMemberInfo<EventInfo> info2 = new PyRt.MaybeMemberInfo<EventInfo>(info, 0);
					info.GetToEnd();
					PyRt.EventHandlerCollection result = new PyRt.EventHandlerCollection(info2.Valid ? info2.Value : null);
					int c = reader.ReadInt32();
					for (int i = 0; i < c; i++)
					{
						typeId = (SerTypeId)reader.ReadInt32();
						object? obj;
						if (typeId == SerTypeId.SpecialKey)
						{
							// Restores the static-handler key that MakeEventHandlerKey created on
							// the writing side.
							obj = result.info.ReflectedType;
							if (obj == null)
								break;
						}
						else
						{
							obj = (typeId != SerTypeId.Null ? DeserializeAny(reader, typeId) : null);
						}
                        int n = reader.ReadInt32();
						// A negative count gives a null list, matching the -1 the writer uses for
						// a missing list; zero gives an empty list.
						List<PyRt.Handler>? value = (n >= 0 ? new List<PyRt.Handler>(n) : null);
						if(n > 0)
						{
							if (result.info == null)
								break;
							Type type = result.info.EventHandlerType;
							for(int j = 0; j < n; j++)
							{
                                PyRt.PyObject? callable;
                                // The hash width follows this process's IntPtr.Size, which must
                                // match the width the writer used.
                                IntPtr hash = (IntPtr.Size <= 4 ? new IntPtr(reader.ReadInt32()) : new IntPtr(reader.ReadInt64()));
								callable = DeserializePyObject(reader, SerTypeId.Null);
								if (callable == null)
									break;
								// Only the Python callable was stored, so a new delegate of the
								// event's handler type is obtained from DelegateManager for it
								// rather than the original delegate being restored.
								Delegate delg = PyRt.PythonEngine.DelegateManager.GetDelegate(type, callable);
                                value.Add(new PyRt.Handler(hash, delg));
							}
						}
						// A null key object also becomes the ReflectedType here, just as it does
						// when the collection is first filled.
						SerObj key = MakeEventHandlerKey(new NullableSerObj(obj), result.info!);
						result.Add(key, value);
					}
					return result;
			}
            throw new SerializationException(am.bkj(1512572430));
        }

		/// <summary>
		/// Unlike Deserialize, a value that reads back as null is not allowed and raises
		/// SerializationException.
		/// </summary>
		public static SerObj DeserializeToSerObj(BinaryReader reader)
		{
			NullableSerObj result = DeserializeAny(reader, SerTypeId.Null);
            if (result.Obj == null) {
                throw new SerializationException(am.bkj(1512572430));
            }
			return result.ToSerObj();
		}

		/// <summary>
		/// Passing SerTypeId.Null makes DeserializeAny read the tag from the stream; a Null tag
		/// yields a NullableSerObj whose Obj is null.
		/// </summary>
		public static NullableSerObj Deserialize(BinaryReader reader)
		{
			return DeserializeAny(reader, SerTypeId.Null);
		}
		private static NullableSerObj DeserializeAny(BinaryReader reader, SerTypeId typeId)
		{
			// A zero typeId means the tag has not been read yet. Callers that have already
			// consumed it, such as ReadArray, pass it in instead.
			if (typeId == 0)
			    typeId = (SerTypeId)reader.ReadInt32();
			object? value;
            switch (typeId)
			{
				case SerTypeId.Bool:
					value = reader.ReadBoolean();
					break;
				case SerTypeId.Byte:
					value = reader.ReadByte();
					break;
				case SerTypeId.SByte:
					value = reader.ReadSByte();
					break;
				case SerTypeId.Int16:
					value = reader.ReadInt16();
					break;
				case SerTypeId.UInt16:
					value = reader.ReadUInt16();
					break;
				case SerTypeId.Int32:
					value = reader.ReadInt32();
					break;
				case SerTypeId.UInt32:
					value = reader.ReadUInt32();
					break;
				case SerTypeId.Int64:
					value = reader.ReadInt64();
					break;
				case SerTypeId.UInt64:
					value = reader.ReadUInt64();
					break;
				case SerTypeId.Char:
					value = reader.ReadChar();
					break;
				case SerTypeId.Single:
					value = reader.ReadSingle();
					break;
				case SerTypeId.Double:
					value = reader.ReadDouble();
					break;

				// The index must refer to an entry in enumTypes; an index outside the list makes
				// the List indexer throw ArgumentOutOfRangeException. The value then uses the
				// enum's underlying width.
				case SerTypeId.Enum:
					{
						int i = reader.ReadInt32();
						Type type;
						lock (enumTypes)
						{
							type = enumTypes[i];
						}
						value = ReadEnumValue(reader, type);
					}
					break;
				case SerTypeId.Null:
					value = null;
					break;
				case SerTypeId.String:
					value = reader.ReadString();
					break;
				// The tag has already been consumed here, so both exception readers are called
				// with noType true.
				case SerTypeId.Exc:
					value = DeserializeException(reader, true);
					break;
				case SerTypeId.ExcDispInfo:
					value = DeserializeExceptionDispatchInfo(reader, true);
					break;
				// The constructor is fetched under the registry lock, but it is invoked outside
				// the lock because DeserializeObjUserISer only needs the ConstructorInfo.
				case SerTypeId.UserISer:
					{
						ConstructorInfo ctor;
						int i = reader.ReadInt32();
						lock(userSerCtors)
						{
							ctor = userSerCtors.GetValue(i);
						}
						value = DeserializeObjUserISer(reader, ctor);
					}
					break;

				// Every Python object kind is built from a SerInfo section by its (SerInfo, int)
				// constructor, and GetToEnd closes the section. This list mirrors
				// DeserializePyObject and must stay in step with WriteTypeId and ReadType.
				case SerTypeId.PyObject:
				{
					SerInfo info = new SerInfo(reader);
					value = new PyRt.PyObject(info, 0);
					info.GetToEnd();
				}
				break;
                case SerTypeId.PyModule:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyModule(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyType:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyType(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.ReflectedClrType:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.ReflectedClrType(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyIterable:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyIterable(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyDict:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyDict(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PySequence:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PySequence(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyString:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyString(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyList:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyList(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyNumber:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyNumber(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyInt:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyInt(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyFloat:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyFloat(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyTuple:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyTuple(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.PyIter:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.PyIter(info, 0);
                    info.GetToEnd();
                }
                break;
                case SerTypeId.KeywordArguments:
                {
                    SerInfo info = new SerInfo(reader);
                    value = new PyRt.Py.KeywordArguments(info, 0);
                    info.GetToEnd();
                }
                break;
                // Managed types read their own fields from the reader after the tag, and
                // FinishDeserialize runs the deserialization callback for the types that take it.
                case SerTypeId.CLRObject:
					value = FinishDeserialize(new PyRt.CLRObject(reader, false));
					break;
				case SerTypeId.ClassBase:
					value = FinishDeserialize(new PyRt.ClassBase(reader, false));
					break;
				case SerTypeId.UnloadedClass:
					value = FinishDeserialize(new PyRt.UnloadedClass(reader, false));
					break;
				case SerTypeId.ClassObject:
					value = FinishDeserialize(new PyRt.ClassObject(reader, false));
					break;
				case SerTypeId.ClassDerivedObject:
					value = FinishDeserialize(new PyRt.ClassDerivedObject(reader, false));
					break;
				case SerTypeId.ExceptionClassObject:
					value = FinishDeserialize(new PyRt.ExceptionClassObject(reader, false));
					break;
				case SerTypeId.InterfaceObject:
					value = FinishDeserialize(new PyRt.InterfaceObject(reader, false));
					break;
				case SerTypeId.GenericType:
					value = FinishDeserialize(new PyRt.GenericType(reader, false));
					break;
				case SerTypeId.DelegateObject:
					value = FinishDeserialize(new PyRt.DelegateObject(reader, false));
					break;
				case SerTypeId.ArrayObject:
					value = FinishDeserialize(new PyRt.ArrayObject(reader, false));
					break;
				case SerTypeId.ModuleObject:
					value = FinishDeserialize(new PyRt.ModuleObject(reader, false));
					break;
				case SerTypeId.CLRModule:
					value = FinishDeserialize(new PyRt.CLRModule(reader, false));
					break;
				case SerTypeId.FieldObject:
					value = FinishDeserialize(new PyRt.FieldObject(reader, false));
					break;
				case SerTypeId.PropertyObject:
					value = FinishDeserialize(new PyRt.PropertyObject(reader, false));
					break;
				case SerTypeId.MethodObject:
					value = FinishDeserialize(new PyRt.MethodObject(reader, false));
					break;
				case SerTypeId.ModuleFunctionObject:
					value = FinishDeserialize(new PyRt.ModuleFunctionObject(reader, false));
					break;
				case SerTypeId.MethodBinding:
					value = FinishDeserialize(new PyRt.MethodBinding(reader, false));
					break;
				case SerTypeId.EventObject:
					value = FinishDeserialize(new PyRt.EventObject(reader, false));
					break;
				case SerTypeId.EventBinding:
					value = FinishDeserialize(new PyRt.EventBinding(reader, false));
					break;

				// The Delegate tag hands the rest of the stream to DelegateFormatter. Its result
				// is returned as is, bypassing the wrapping at the end of this method.
				case SerTypeId.Delegate:
					return (NullableSerObj)DelegateFormatter.DeserializeNoType(reader);
				// An Array1Dim tag implies rank 1. ArrayMultiDim is followed by the rank, which
				// must be positive, otherwise a SerializationException is raised.
				case SerTypeId.Array1Dim:
                    value = ReadArray(reader, 1);
					break;
				case SerTypeId.ArrayMultiDim:
					{
                        int k = reader.ReadInt32();
                        if (k > 0) {
						    value = ReadArray(reader, k);
						    break;
                        }
					}
                    throw new SerializationException(am.bkj(1512572430));
				default:
					throw new SerializationException(am.bkj(1512572430));
			}
			return new NullableSerObj(value);
		}

		/// <summary>
		/// Passes 0 as the second constructor argument, matching the 0 that SerializeObj passes to
		/// GetObjectData when writing. GetToEnd then closes the section after the constructor has
		/// read what it needs.
		/// </summary>
		public static ISer DeserializeObjUserISer(BinaryReader reader, ConstructorInfo ctor)
		{
			SerInfo info = new SerInfo(reader);
			ISer result = (ISer)ctor.Invoke(new object?[] { info, 0 });
			info.GetToEnd();
			return result;
		}

		/// <summary>
		/// Accepts only Null and the Python object tags; a UserISer, managed type or primitive tag
		/// throws. The caller either passes a tag it has already read or SerTypeId.Null to have one
		/// read here.
		/// </summary>
		public static PyRt.PyObject? DeserializePyObject(BinaryReader reader, SerTypeId typeId = SerTypeId.Null)
		{
			if (typeId == 0)
			    typeId = (SerTypeId)reader.ReadInt32();
			switch (typeId)
			{
				case SerTypeId.Null:
					return null;
				case SerTypeId.PyObject:
				{
					SerInfo info = new SerInfo(reader);
					PyRt.PyObject res = new PyRt.PyObject(info, 0);
					info.GetToEnd();
					return res;
				}
                case SerTypeId.PyModule:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyModule(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyType:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyType(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.ReflectedClrType:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.ReflectedClrType(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyIterable:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyIterable(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyDict:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyDict(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PySequence:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PySequence(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyString:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyString(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyList:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyList(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyNumber:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyNumber(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyInt:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyInt(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyFloat:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyFloat(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyTuple:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyTuple(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.PyIter:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.PyIter(info, 0);
                    info.GetToEnd();
                    return res;
                }
                case SerTypeId.KeywordArguments:
                {
                    SerInfo info = new SerInfo(reader);
                    PyRt.PyObject res = new PyRt.Py.KeywordArguments(info, 0);
                    info.GetToEnd();
                    return res;
                }
            }
            throw new SerializationException(am.bkj(1512572430));
		}

		/// <summary>
		/// The stored width follows the enum's underlying type, and Enum.ToObject turns the raw
		/// number back into a boxed enum. For example, an enum declared as short reads 2 bytes.
		/// </summary>
		private static object? ReadEnumValue(BinaryReader reader, Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
					return Enum.ToObject(type, reader.ReadByte());
				case TypeCode.SByte:
					return Enum.ToObject(type, reader.ReadSByte());
				case TypeCode.Int16:
					return Enum.ToObject(type, reader.ReadInt16());
				case TypeCode.UInt16:
					return Enum.ToObject(type, reader.ReadUInt16());
				case TypeCode.Int32:
					return Enum.ToObject(type, reader.ReadInt32());
				case TypeCode.UInt32:
					return Enum.ToObject(type, reader.ReadUInt32());
				case TypeCode.Int64:
					return Enum.ToObject(type, reader.ReadInt64());
				case TypeCode.UInt64:
					return Enum.ToObject(type, reader.ReadUInt64());
			}
            throw new SerializationException(am.bkj(1512572430));
		}

        /// <summary>
        /// Reads the element type first, then branches. Ranks above 3 use a general loop. Ranks 1
        /// to 3 with IConvertible value elements go to a generic accessor that reads its own
        /// lengths. Other ranks 1 to 3 read their lengths here and fill elements with the last
        /// index fastest.
        /// </summary>
        private static Array ReadArray(BinaryReader reader, int ndim)
        {
			int i;
			int dim00;
			int dim01;
			int dim02;
			Array result;

            Type elemType = ReadType(reader, SerTypeId.Null);
            object? obj;
			object? value;
            bool elemIsValueType = elemType.IsValueType;

			if (ndim > 3)
			{
				int[] dims = new int[ndim];
                bool hasEmptyDim = false;
				for (i = 0; i < ndim; i++)
				{
					int dim = reader.ReadInt32();
					if (dim <= 0)
					{
						hasEmptyDim = true;
					}
					dims[i] = dim;
				}
				// The array is created before the empty check, so a shape such as 2x0x1x1 comes
				// back with the same lengths and no elements.
				result = Array.CreateInstance(elemType, dims);
				if (!hasEmptyDim)
				{
					int[] idx = new int[dims.Length];
					IValueAccessor? vacc = null;
                    int lastTypeId = -1;
                    ConstructorInfo? ctor = null;
                    object?[]? ctorArgs = null;
					int vaccType = 0;
					// For value-type ISer elements the constructor is looked up once. For
					// reference ISer elements it is resolved per element from the stored index.
					// ctorArgs is reused across elements, with slot 0 replaced by each element's
					// SerInfo.
					if (typeof(ISer).IsAssignableFrom(elemType))
					{
						if (elemIsValueType)
						{
							ctor = elemType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(SerInfo), typeof(int) }, null);
						}
						ctorArgs = new object?[] { null, 0 };
						vaccType = 2;
					}
					// IConvertible supported types
					else if (elemIsValueType && typeof(IConvertible).IsAssignableFrom(elemType))
					{
						vacc = (IValueAccessor)Activator.CreateInstance(typeof(ValueAccess.ValueAccessor<>).MakeGenericType(elemType))!;
						vacc = vacc.GetAccessor();
						vaccType = 1;
					}
					else if (elemIsValueType)
                    {
                        // A value type that is neither ISer nor IConvertible has no element reader
                        // on this path, so it is rejected before any element is read.
                        throw new SerializationException(am.bkj(1512572430));
                    }
					do
					{
                        switch (vaccType)
                        {
                            case 1:
                                obj = (vacc!.DeserializeValueObj(reader));
                                result.SetValue(obj, idx);
                                break;
                            case 2:
                                // Reference ISer elements each carry a tag. Null leaves the slot
                                // at its default, UserISer selects a registered constructor, and
                                // any other tag is read as a Python object.
                                if (!elemIsValueType)
                                {
                                    SerTypeId elemTypeId = (SerTypeId)reader.ReadInt32();
                                    if (elemTypeId == SerTypeId.Null)
                                    {
                                        obj = null;
                                        break;
                                    }
                                    else if (elemTypeId == SerTypeId.UserISer)
                                    {
                                        int ctorIndex = reader.ReadInt32();
                                        // The constructor is cached by index, so a run of elements
                                        // of the same type takes the registry lock only once.
                                        if (lastTypeId != ctorIndex)
                                        {
                                            lock (userSerCtors)
                                            {
                                                ctor = userSerCtors.GetValue(ctorIndex);
                                            }
                                            lastTypeId = ctorIndex;
                                        }
                                    }
                                    else
                                    {
                                        obj = DeserializePyObject(reader, elemTypeId);
                                        result.SetValue(obj, idx);
                                        break;
                                    }
                                }
                                SerInfo info = new SerInfo(reader);
                                ctorArgs![0] = info;
                                obj = (ISer)ctor!.Invoke(ctorArgs);
                                info.GetToEnd();
                                result.SetValue(obj, idx);
                                break;
                            default:
                                // A Null tag leaves the slot at its default null, the counterpart
                                // of the Null tag the writer emits for empty slots.
                                SerTypeId valueTypeId = (SerTypeId)reader.ReadInt32();
                                if (valueTypeId != 0)
                                {
                                    value = DeserializeAny(reader, valueTypeId).Obj;
                                    result.SetValue(value, idx);
                                }
                                break;
                        }

						// Same odometer as SerializeArray, so elements are filled in the exact
						// order they were written.
						for (i = ndim; i-- > 0;)
						{
							if (++idx[i] < dims[i] || i == 0)
			                    break;
							idx[i] = 0;
					    }
					}
					while (idx[0] < dims[0]);
				}
				return result;
			}

			// IConvertible supported specific dimension: 1, 2, 3
			if (elemIsValueType && typeof(IConvertible).IsAssignableFrom(elemType))
			{
				Type genericType;
				if (ndim == 1)
				{
					genericType = typeof(ValueAccess.Array1DimAccessor<>);
				}
				else if (ndim == 2)
				{
					genericType = typeof(ValueAccess.Array2DimAccessor<>);
				}
                else if (ndim == 3)
				{
					genericType = typeof(ValueAccess.Array3DimAccessor<>);
				}
				else
				{
					throw new SerializationException(am.bkj(1512572762));
				}
				// The accessor reads the lengths and elements itself. Nothing else may have been
				// read yet beyond the element type, which this branch guarantees.
				IMethodAccessor mta = (IMethodAccessor)Activator.CreateInstance(genericType.MakeGenericType(elemType))!;
				return mta.DeserializeArray(reader);
			}

			// Lengths are read in the order written: dim00, then dim01 for rank 2 or 3, then dim02
			// for rank 3.
			dim00 = reader.ReadInt32();
			dim01 = 0;
            dim02 = 0;
            if (ndim == 1)
			{
				result = Array.CreateInstance(elemType, dim00);
			}
			else
			{
                dim01 = reader.ReadInt32();
				if (ndim == 2)
				{
					result = Array.CreateInstance(elemType, dim00, dim01);
				}
				else
				{
                    dim02 = reader.ReadInt32();
                    result = Array.CreateInstance(elemType, dim00, dim01, dim02);
				}
            }

            // Elements are read only when every length in use is positive. For example, a 3x0
            // array is created empty and nothing more is read for it, just as the writer wrote
            // nothing.
            if (dim00 > 0 && (ndim < 2 || dim01 > 0 && (ndim < 3 || dim02 > 0)))
            {
                ConstructorInfo? ctor = null;
                object?[]? ctorArgs = null;
                // Value-type ISer elements are untagged SerInfo sections rebuilt by constructor.
                // Every other element carries a tag and goes through DeserializeAny.
                if (elemIsValueType && typeof(ISer).IsAssignableFrom(elemType))
                {
                    ctor = elemType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(SerInfo), typeof(int) }, null);
                    ctorArgs = new object?[] { null, 0 };
                }

				// [x]
				if (ndim == 1)
				{
					for (i = 0; i < dim00; i++)
					{
						if (ctorArgs != null)
						{
							SerInfo info = new SerInfo(reader);
							ctorArgs[0] = info;
							obj = ctor!.Invoke(ctorArgs);
							info.GetToEnd();
							result.SetValue(obj, i);
						}
						else
						{
							// A Null tag leaves the slot at its default value, for instance null
							// for reference elements.
							SerTypeId typeId = (SerTypeId)reader.ReadInt32();
                            if (typeId != SerTypeId.Null)
                            {
                                value = DeserializeAny(reader, typeId).Obj;
                                result.SetValue(value, i);
                            }
						}
					}
				}
				// [x, y]
				else if (ndim == 2)
				{
					for (int j = 0; j < dim00; j++)
					{
						for (int k = 0; k < dim01; k++)
						{
							if (ctorArgs != null)
							{
								SerInfo info = new SerInfo(reader);
								ctorArgs[0] = info;
								obj = ctor!.Invoke(ctorArgs);
								info.GetToEnd();
								result.SetValue(obj, j, k);
							}
							else
							{
								SerTypeId typeId = (SerTypeId)reader.ReadInt32();
								if (typeId != SerTypeId.Null)
								{
									value = DeserializeAny(reader, typeId).Obj;
									result.SetValue(value, j, k);
								}
							}
						}
					}
				}
				// [x, y, z]
				else
				{
					for (int j = 0; j < dim00; j++)
					{
						for (int k = 0; k < dim01; k++)
						{
							for (int l = 0; l < dim02; l++)
							{
								if (ctorArgs != null)
								{
									SerInfo info = new SerInfo(reader);
									ctorArgs[0] = info;
									obj = ctor!.Invoke(ctorArgs);
									info.GetToEnd();
									result.SetValue(obj, j, k, l);
								}
								else
								{
									SerTypeId typeId = (SerTypeId)reader.ReadInt32();
									if (typeId != SerTypeId.Null)
									{
									    value = DeserializeAny(reader, typeId).Obj;
									    result.SetValue(value, j, k, l);
									}
								}
							}
						}
					}
				}
            }

            return result;
        }

        /// <summary>
        /// Reads the length written by SerializeArray and then that many untagged values through
        /// ValueAccessor&lt;T&gt;; a zero length returns an empty array.
        /// </summary>
        internal static T[] DeserializeArray1Dim<T>(BinaryReader reader) where T : struct, IConvertible
        {
            int dim0 = reader.ReadInt32();
            T[] result = new T[dim0];

            if (dim0 > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < dim0; i++)
                {
                    result[i] = acc.DeserializeValue(reader);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads both lengths and fills row by row with j fastest; if either length is zero the
        /// array stays empty.
        /// </summary>
        internal static T[,] DeserializeArray2Dim<T>(BinaryReader reader) where T : struct, IConvertible
        {
            int dim0 = reader.ReadInt32();
            int dim1 = reader.ReadInt32();
            T[,] result = new T[dim0, dim1];

            if (dim0 > 0 && dim1 > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < dim0; i++)
				{
					for (int j = 0; j < dim1; j++)
					{
                        result[i, j] = acc.DeserializeValue(reader);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads three lengths and fills with k fastest; if any length is zero the array stays
        /// empty.
        /// </summary>
        internal static T[,,] DeserializeArray3Dim<T>(BinaryReader reader) where T : struct, IConvertible
        {
            int dim0 = reader.ReadInt32();
            int dim1 = reader.ReadInt32();
            int dim2 = reader.ReadInt32();
            T[,,] result = new T[dim0, dim1, dim2];

            if (dim0 > 0 && dim1 > 0 && dim2 > 0)
            {
                ValueAccess.ValueAccessor<T> acc = ValueAccess.ValueAccessor<T>.GetAccessor();
                for (int i = 0; i < dim0; i++)
                {
                    for (int j = 0; j < dim1; j++)
                    {
                        for (int k = 0; k < dim2; k++)
                        {
                            result[i, j, k] = acc.DeserializeValue(reader);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of WriteTypeId: turns a type tag, plus any index or rank that follows it, back
        /// into a Type. A zero typeId means the tag is read here. Enum and UserISer indexes must
        /// already exist in the registries. Arrays recurse, so ArrayMultiDim, 2, Int32 yields
        /// int[,].
        /// </summary>
        private static Type ReadType(BinaryReader reader, SerTypeId typeId)
        {
			if (typeId == 0)
			    typeId = (SerTypeId)reader.ReadInt32();
			switch (typeId)
			{
				case SerTypeId.Bool:
					return typeof(bool);
				case SerTypeId.Byte:
					return typeof(byte);
				case SerTypeId.SByte:
					return typeof(sbyte);
				case SerTypeId.Int16:
					return typeof(short);
				case SerTypeId.UInt16:
					return typeof(ushort);
				case SerTypeId.Int32:
					return typeof(int);
				case SerTypeId.UInt32:
					return typeof(uint);
				case SerTypeId.Int64:
					return typeof(long);
				case SerTypeId.UInt64:
					return typeof(ulong);
				case SerTypeId.Char:
					return typeof(char);
				case SerTypeId.Single:
					return typeof(float);
				case SerTypeId.Double:
					return typeof(double);

				case SerTypeId.Enum:
					{
						int i = reader.ReadInt32();
						lock (enumTypes)
						{
							return enumTypes[i];
						}
					}
				case SerTypeId.String:
					return typeof(string);
				case SerTypeId.UserISer:
					{
						int i = reader.ReadInt32();
						lock(userSerCtors)
						{
							// Returns the registered type itself (the registry key), not its
							// constructor, because ReadArray only needs the element type here.
							return userSerCtors.GetKey(i);
						}
					}

				case SerTypeId.PyObject:
					return typeof(PyRt.PyObject);
                case SerTypeId.PyModule:
                    return typeof(PyRt.PyModule);
                case SerTypeId.PyType:
                    return typeof(PyRt.PyType);
                case SerTypeId.ReflectedClrType:
                    return typeof(PyRt.ReflectedClrType);
                case SerTypeId.PyIterable:
                    return typeof(PyRt.PyIterable);
                case SerTypeId.PyDict:
                    return typeof(PyRt.PyDict);
                case SerTypeId.PySequence:
                    return typeof(PyRt.PySequence);
                case SerTypeId.PyString:
                    return typeof(PyRt.PyString);
                case SerTypeId.PyList:
                    return typeof(PyRt.PyList);
                case SerTypeId.PyNumber:
                    return typeof(PyRt.PyNumber);
                case SerTypeId.PyInt:
                    return typeof(PyRt.PyInt);
                case SerTypeId.PyFloat:
                    return typeof(PyRt.PyFloat);
                case SerTypeId.PyTuple:
                    return typeof(PyRt.PyTuple);
                case SerTypeId.PyIter:
                    return typeof(PyRt.PyIter);
                case SerTypeId.KeywordArguments:
                    return typeof(PyRt.Py.KeywordArguments);
                case SerTypeId.ManagedType:
					return typeof(PyRt.ManagedType);
				case SerTypeId.CLRObject:
					return typeof(PyRt.CLRObject);
				case SerTypeId.ClassBase:
					return typeof(PyRt.ClassBase);
				case SerTypeId.UnloadedClass:
					return typeof(PyRt.UnloadedClass);
				case SerTypeId.ClassObject:
					return typeof(PyRt.ClassObject);
				case SerTypeId.ClassDerivedObject:
					return typeof(PyRt.ClassDerivedObject);
				case SerTypeId.ExceptionClassObject:
					return typeof(PyRt.ExceptionClassObject);
				case SerTypeId.InterfaceObject:
					return typeof(PyRt.InterfaceObject);
				case SerTypeId.GenericType:
					return typeof(PyRt.GenericType);
				case SerTypeId.DelegateObject:
					return typeof(PyRt.DelegateObject);
				case SerTypeId.ArrayObject:
					return typeof(PyRt.ArrayObject);
				case SerTypeId.ExtensionType:
					return typeof(PyRt.ExtensionType);
				case SerTypeId.ModuleObject:
					return typeof(PyRt.ModuleObject);
				case SerTypeId.CLRModule:
					return typeof(PyRt.CLRModule);
				case SerTypeId.FieldObject:
					return typeof(PyRt.FieldObject);
				case SerTypeId.PropertyObject:
					return typeof(PyRt.PropertyObject);
				case SerTypeId.MethodObject:
					return typeof(PyRt.MethodObject);
				case SerTypeId.ModuleFunctionObject:
					return typeof(PyRt.ModuleFunctionObject);
				case SerTypeId.MethodBinding:
					return typeof(PyRt.MethodBinding);
				case SerTypeId.EventObject:
					return typeof(PyRt.EventObject);
				case SerTypeId.EventBinding:
					return typeof(PyRt.EventBinding);

				case SerTypeId.Exc:
					return typeof(Exception);
				case SerTypeId.ExcDispInfo:
					return typeof(ExceptionDispatchInfo);

				case SerTypeId.Array1Dim:
                    return ReadType(reader, SerTypeId.Null).MakeArrayType();
				case SerTypeId.ArrayMultiDim:
					{
                        int ndim = reader.ReadInt32();
                        if (ndim > 0) {
						    return ReadType(reader, SerTypeId.Null).MakeArrayType(ndim);
                        }
					}
                    throw new SerializationException(am.bkj(1512572430));
			}
            throw new SerializationException(am.bkj(1512572430));
		}

		/// <summary>
		/// Non-generic interface for accessors created with MakeGenericType. It lets code holding
		/// only a runtime Type reach the typed array reader and writer for that element type.
		/// </summary>
		internal interface IMethodAccessor
		{
			void SerializeArray(BinaryWriter writer, Array v);
			Array DeserializeArray(BinaryReader reader);
		}

        /// <summary>
        /// Boxes and unboxes single elements for code that only has an object. GetAccessor returns
        /// the instance the callers in this file then use for every element.
        /// </summary>
        internal interface IValueAccessor
		{
			void SerializeValueObj(BinaryWriter writer, object obj);
            object DeserializeValueObj(BinaryReader reader);
			IValueAccessor GetAccessor();
		}
	}
}
