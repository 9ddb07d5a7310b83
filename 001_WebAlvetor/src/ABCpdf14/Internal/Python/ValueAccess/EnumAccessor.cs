using System;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Encodes an enum as its underlying integer. The read and write delegates are compiled once
    /// for each T.
    /// </summary>
    internal sealed class EnumAccessor<T> : ValueAccessor<T> where T : struct, IConvertible {
        private static EnumAccessor<T> _Instance;
        private readonly Func<BinaryReader, T> readValue;
        private readonly Action<BinaryWriter, T> writeValue;

        private EnumAccessor() {
            Type elementType;

            // For an enum, GetTypeCode gives the code of its underlying integer type, so each case
            // selects the matching primitive.
            switch (Type.GetTypeCode(typeof(T))) {
                case TypeCode.Byte:
                    elementType = typeof(byte);
                    break;
                case TypeCode.SByte:
                    elementType = typeof(sbyte);
                    break;
                case TypeCode.Int16:
                    elementType = typeof(short);
                    break;
                case TypeCode.UInt16:
                    elementType = typeof(ushort);
                    break;
                case TypeCode.Int32:
                    elementType = typeof(int);
                    break;
                case TypeCode.UInt32:
                    elementType = typeof(uint);
                    break;
                case TypeCode.Int64:
                    elementType = typeof(long);
                    break;
                case TypeCode.UInt64:
                    elementType = typeof(ulong);
                    break;
                default:
                    // Any T that is not an integer-backed enum stops here, so no accessor is ever
                    // created for it.
                    throw new SerializationException();
            }

            // Builds the reader method name from the primitive, for example typeof(short).Name
            // "Int16" gives ReadInt16.
            var methodInfo = typeof(BinaryReader).GetMethod("Read" + elementType.Name, Type.EmptyTypes);
            var binaryReader = Expression.Parameter(typeof(BinaryReader));
            var methodCall = Expression.Call(binaryReader, methodInfo);
            // The checked conversion turns the raw integer into T. For same-width types this is a
            // reinterpretation.
            var body = Expression.ConvertChecked(methodCall, typeof(T));
            readValue = Expression.Lambda<Func<BinaryReader, T>>(body, binaryReader).Compile();

            // The writer picks its Write overload by underlying type. An enum backed by ushort
            // therefore writes 2 bytes, and the reader above reads those same 2 bytes back.
            var underlyingType = Enum.GetUnderlyingType(typeof(T));
            methodInfo = typeof(BinaryWriter).GetMethod("Write", new Type[] { underlyingType });
            binaryReader = Expression.Parameter(typeof(BinaryWriter));
            var valueParameter = Expression.Parameter(typeof(T));
            // Converts T to its underlying type before the call, because BinaryWriter has no
            // overload that takes the enum type.
            body = Expression.ConvertChecked(valueParameter, underlyingType);
            methodCall = Expression.Call(binaryReader, methodInfo, body);
            writeValue = Expression.Lambda<Action<BinaryWriter, T>>(methodCall, binaryReader, valueParameter).Compile();
        }

        /// <summary>
        /// One instance per closed T, created lazily. The first access pays the cost of compiling
        /// the expressions.
        /// </summary>
        public static EnumAccessor<T> Instance => _Instance ?? (_Instance = new EnumAccessor<T>());

        public override void SerializeValue(BinaryWriter writer, T v) {
            writeValue(writer, v);
        }

        public override void SerializeValueObj(BinaryWriter writer, object obj) {
            // obj must be a boxed T; a boxed plain integer fails the unbox.
            writeValue(writer, (T)obj);
        }

        public override T DeserializeValue(BinaryReader reader) {
            return readValue(reader);
        }

        public override object DeserializeValueObj(BinaryReader reader) {
            // Boxes the enum value as T, not as its underlying integer.
            return readValue(reader);
        }
    }
}
