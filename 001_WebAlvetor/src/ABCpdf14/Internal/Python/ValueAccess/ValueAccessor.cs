using System;
using System.IO;
using System.Runtime.Serialization;

namespace WebAlvetor.ABCpdf14.Internal.Python.ValueAccess {
    /// <summary>
    /// Base class for value accessors. Every member throws NotSupportedException, so only the
    /// subclasses that GetAccessor returns actually encode anything.
    /// </summary>
    internal class ValueAccessor<T> : SerObj.IValueAccessor where T : struct, IConvertible {
        public virtual void SerializeValue(BinaryWriter writer, T v) {
            throw new NotSupportedException();
        }

        public virtual void SerializeValueObj(BinaryWriter writer, object obj) {
            throw new NotSupportedException();
        }

        public virtual T DeserializeValue(BinaryReader reader) {
            throw new NotSupportedException();
        }

        public virtual object DeserializeValueObj(BinaryReader reader) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A subclass instance already is the right accessor and returns itself. A bare base
        /// instance instead looks up the accessor for T.
        /// </summary>
        SerObj.IValueAccessor SerObj.IValueAccessor.GetAccessor() {
            if (GetType() != typeof(ValueAccessor<T>))
                return this;
            return GetAccessor();
        }

        /// <summary>
        /// Maps T to its shared accessor. Any struct type that is not listed, such as decimal or
        /// DateTime, throws SerializationException.
        /// </summary>
        public static ValueAccessor<T> GetAccessor() {
            var type = typeof(T);

            if (type == typeof(bool))
                return (ValueAccessor<T>)(object)BoolAccessor.Instance;

            if (type == typeof(byte))
                return (ValueAccessor<T>)(object)ByteAccessor.Instance;

            if (type == typeof(sbyte))
                return (ValueAccessor<T>)(object)SByteAccessor.Instance;

            if (type == typeof(Int16))
                return (ValueAccessor<T>)(object)Int16Accessor.Instance;

            if (type == typeof(UInt16))
                return (ValueAccessor<T>)(object)UInt16Accessor.Instance;

            if (type == typeof(Int32))
                return (ValueAccessor<T>)(object)Int32Accessor.Instance;

            if (type == typeof(UInt32))
                return (ValueAccessor<T>)(object)UInt32Accessor.Instance;

            if (type == typeof(Int64))
                return (ValueAccessor<T>)(object)Int64Accessor.Instance;

            if (type == typeof(UInt64))
                return (ValueAccessor<T>)(object)UInt64Accessor.Instance;

            if (type == typeof(Char))
                return (ValueAccessor<T>)(object)CharAccessor.Instance;

            if (type == typeof(Single))
                return (ValueAccessor<T>)(object)SingleAccessor.Instance;

            if (type == typeof(Double))
                return (ValueAccessor<T>)(object)DoubleAccessor.Instance;

            // Checked after the primitives. An enum type is never equal to any of those types, so
            // the order does not change the result.
            if (type.IsEnum)
                return (ValueAccessor<T>)(object)EnumAccessor<T>.Instance;

            throw new SerializationException();
        }
    }
}
