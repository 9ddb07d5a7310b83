/*
 * Checks whether a value is one of the kinds the SerObj scheme can write, and holds such a value,
 * with an optional formatter, until ToSerObj turns it into a SerObj.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	internal struct NullableSerObj
	{
		public object Obj;

		public SerObjFormatter Formatter;

		public NullableSerObj(object obj)
		{
			Formatter = null;
			Obj = obj;
		}

		/// <summary>
		/// Overload resolution picks this constructor whenever the argument's static type is
		/// IPythonDerivedType, so such values are rejected at construction, even though the object
		/// overload would otherwise take them.
		/// </summary>
		public NullableSerObj(IPythonDerivedType obj)
		{
			throw new SerializationException(am.bkj(1512572908));
		}

		public static bool TryToSerObj(object obj, out NullableSerObj serObj)
		{
			// On failure the out value is left at its default, with Obj and Formatter null. On
			// success Formatter is still null.
			serObj = default(NullableSerObj);
			if (!ObjIsSerializable(obj))
			{
				return false;
			}
			serObj.Obj = obj;
			return true;
		}

		internal static bool ObjIsSerializable(object obj)
		{
			if (obj is NewReference || obj is string || obj is int || obj is bool || obj is byte || obj is char || obj is short || obj is long || obj is float || obj is double || obj is sbyte || obj is ushort || obj is uint || obj is ulong || obj is Enum || obj == null || obj is ISer || obj is ManagedType || obj is Exception || obj is ExceptionDispatchInfo)
			{
				return true;
			}
			// Arrays are accepted when their element type passes ObjArrayElementIsSerializable,
			// for example int[] and, through recursion, int[][].
			if (obj is Array)
			{
				Type type = obj.GetType();
				return type.IsArray && ObjArrayElementIsSerializable(type.GetElementType());
			}
			return false;
		}

		private static bool ObjArrayElementIsSerializable(Type elType)
		{
			// Type.GetTypeCode reports an enum under its underlying type's code, so enum arrays
			// fall into the integer cases. Decimal and DateTime element types fall through and
			// return false.
			switch (Type.GetTypeCode(elType))
			{
			case TypeCode.Object:
				return (!elType.IsValueType && typeof(ISer).IsAssignableFrom(elType)) || elType.IsSubclassOf(typeof(ManagedType)) || elType.IsSubclassOf(typeof(Exception)) || elType == typeof(ExceptionDispatchInfo) || elType == typeof(NewReference) || (elType.IsArray && ObjArrayElementIsSerializable(elType.GetElementType()));
			case TypeCode.Boolean:
			case TypeCode.Char:
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.String:
				return true;
			}
			return false;
		}

		public SerObj ToSerObj()
		{
			return new SerObj
			{
				Obj = Obj,
				Formatter = Formatter
			};
		}
	}
}
