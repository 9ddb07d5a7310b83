/*
 * Wraps a Python object reference so that callers can read attributes, call methods, index tuples
 * and compare values, with results converted to managed objects by Converter. Whether the wrapper
 * owns the reference depends on the constructor used: it can take over a NewReference, borrow one
 * without taking ownership, or hold only a BorrowedReference. Method attributes fetched by name
 * are cached in _methodRefMap, using name strings supplied by a PythonCache. Dispose releases the
 * cached methods first and then the owned reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using WebAlvetor.PythonNet.Runtime;
using WebAlvetor.PythonNet.Runtime.Native;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	internal class PythonDependentRef : IPythonDependentRef, IDisposable
	{
		public enum ByRefT
		{
			/// <summary>
			/// The single value serves only to select the owning constructor overload.
			/// </summary>
			V
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NewReference _ownedRef;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BorrowedReference _borrowedRef;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, NewReference> _methodRefMap;

		public PythonDependentRef(ByRefT byRef, ref NewReference reference)
		{
			// Move takes the reference away from the caller, so this object now owns it and
			// releases it in Dispose.
			_ownedRef = reference.Move();
			_borrowedRef = Borrow(in _ownedRef);
		}

		public PythonDependentRef(in NewReference reference)
		{
			_borrowedRef = Borrow(in reference);
			// Because needsDecRef is false, disposing _ownedRef releases nothing. The caller keeps
			// ownership and must keep the object alive while this wrapper is in use.
			_ownedRef = new NewReference(_borrowedRef, needsDecRef: false);
		}

		public PythonDependentRef(BorrowedReference reference)
		{
			// _ownedRef keeps its default value, so Dispose has nothing owned to release.
			_borrowedRef = reference;
		}

		protected static BorrowedReference Borrow(in NewReference reference)
		{
			return reference.Borrow();
		}

		protected static BorrowedReference BorrowOrThrow(in NewReference reference)
		{
			return reference.BorrowOrThrow();
		}

		public virtual void Dispose()
		{
			if (_methodRefMap != null)
			{
				using (Dictionary<string, NewReference>.ValueCollection.Enumerator enumerator = _methodRefMap.Values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Dispose();
					}
				}
				_methodRefMap = null;
			}
			// The borrowed view is cleared before the owned reference it may point into is
			// disposed.
			_borrowedRef = BorrowedReference.Null;
			_ownedRef.Dispose();
		}

		public override string ToString()
		{
			using NewReference newReference = Runtime.PyObject_Str(BorrowedRef);
			BorrowedReference reference = BorrowOrThrow(in newReference);
			return Runtime.GetManagedString(in reference);
		}

		public string Repr()
		{
			using NewReference newReference = Runtime.PyObject_Repr(BorrowedRef);
			BorrowedReference reference = BorrowOrThrow(in newReference);
			return Runtime.GetManagedString(in reference);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public BorrowedReference BorrowedRef => _borrowedRef;

		protected BorrowedReference GetMethodRef(PythonCache cache, string s)
		{
			// Lookups are cached by name, so a second call for the same name returns the stored
			// reference without calling into Python. A failed lookup throws the pending Python
			// error and caches nothing.
			if (_methodRefMap == null || !_methodRefMap.TryGetValue(s, out var value))
			{
				StrPtr ptr = cache.GetStrPtr(s);
				value = Runtime.PyObject_GetAttrString(BorrowedRef, ptr);
				if (NewReference.IsNull(in value))
				{
					throw PythonException.ThrowLastAsClrException();
				}
				try
				{
					if (_methodRefMap == null)
					{
						_methodRefMap = new Dictionary<string, NewReference>();
					}
					_methodRefMap.Add(s, value);
				}
				catch
				{
					value.Dispose();
					throw;
				}
			}
			// The returned borrowed reference stays valid only as long as the cached entry exists,
			// that is, until Dispose.
			return value.BorrowNullable();
		}

		protected static bool ConvertToManaged(BorrowedReference v, Type type, out object result)
		{
			return Converter.ToManaged(v, type, out result, setError: false);
		}

		protected static bool ConvertToManaged(in NewReference v, Type type, out object result)
		{
			// A null new reference means the call that produced it failed. The pending error is
			// cleared and false is returned instead of throwing.
			if (NewReference.IsNull(in v))
			{
				Runtime.PyErr_Clear();
				result = null;
				return false;
			}
			return Converter.ToManaged(v.BorrowNullable(), type, out result, setError: false);
		}

		protected bool GetTupleItem(nint i, Type type, out object result)
		{
			// PyTuple_GetItem returns a borrowed reference, so nothing is disposed here.
			BorrowedReference borrowedReference = Runtime.PyTuple_GetItem(BorrowedRef, i);
			if (borrowedReference.IsNull)
			{
				throw PythonException.ThrowLastAsClrException();
			}
			return ConvertToManaged(borrowedReference, type, out result);
		}

		/// <summary>
		/// Returns a new reference that the caller must dispose. On failure it is null and the
		/// Python error is still set.
		/// </summary>
		protected NewReference GetAttrRefInternal(PythonCache cache, string name)
		{
			StrPtr ptr = cache.GetStrPtr(name);
			return Runtime.PyObject_GetAttrString(BorrowedRef, ptr);
		}

		protected bool GetAttrInternal(PythonCache cache, string name, Type type, out object result)
		{
			using NewReference v = GetAttrRefInternal(cache, name);
			return ConvertToManaged(in v, type, out result);
		}

		protected bool GetAttrValueAttrStrInternal(PythonCache cache, string name, BorrowedReference classRef, out string result)
		{
			using NewReference newReference = GetAttrRefInternal(cache, name);
			BorrowedReference borrowedReference = newReference.BorrowNullable();
			int num = 0;
			// Returns false when the attribute is missing or, if classRef is given, when the
			// attribute is not an instance of it. The pending error is cleared when the lookup
			// failed or PyObject_IsInstance returned -1. When classRef is null, no type check is
			// made.
			if (borrowedReference.IsNull || (!classRef.IsNull && (num = Runtime.PyObject_IsInstance(borrowedReference, classRef)) <= 0))
			{
				if (num < 0 || borrowedReference.IsNull)
				{
					Runtime.PyErr_Clear();
				}
				result = null;
				return false;
			}
			using NewReference newReference2 = Runtime.PyObject_GetAttrString(borrowedReference, cache.ValuePtr);
			// newReference2 holds the attribute named by cache.ValuePtr, read from the value found
			// above. If it is missing, false is returned; otherwise its str() form becomes the
			// result.
			borrowedReference = newReference2.BorrowNullable();
			if (borrowedReference.IsNull)
			{
				result = null;
				return false;
			}
			using NewReference ref0 = Runtime.PyObject_Str(borrowedReference);
			BorrowedReference reference = BorrowOrThrow(in ref0);
			result = Runtime.GetManagedString(in reference);
			return true;
		}

		/// <summary>
		/// The method is called with no arguments, and its result is disposed when the method
		/// exits, on every path.
		/// </summary>
		protected object InvokeMethodInternal(PythonCache cache, string name, Type type, bool convertNoThrow)
		{
			using NewReference newReference = Runtime.PyObject_CallObject(GetMethodRef(cache, name), BorrowedReference.Null);
			// With no target type, the result is discarded and null is returned, even when the
			// call failed.
			if ((object)type == null)
			{
				return null;
			}
			if (NewReference.IsNull(in newReference))
			{
				if (!convertNoThrow)
				{
					throw PythonException.ThrowLastAsClrException();
				}
				return null;
			}
			// setError is the opposite of convertNoThrow, so in no-throw mode a failed conversion
			// returns whatever result the converter produced, without raising.
			if (!Converter.ToManaged(newReference.BorrowNullable(), type, out var result, !convertNoThrow) && !convertNoThrow)
			{
				throw new InvalidCastException(am.bkj(1512869694), PythonException.FetchCurrentOrNull(out ExceptionDispatchInfo _));
			}
			return result;
		}

		protected static bool ValueEquals(BorrowedReference ref0, BorrowedReference ref1)
		{
			// The same reference counts as equal, and a null on one side counts as unequal.
			// Otherwise Python's equality comparison (operator 2, Py_EQ) decides, and a -1 from it
			// is raised as an exception.
			if (!(ref0 == ref1))
			{
				if (!ref0.IsNull && !ref1.IsNull)
				{
					int num;
					if ((num = Runtime.PyObject_RichCompareBool(ref0, ref1, 2)) < 0)
					{
						throw PythonException.ThrowLastAsClrException();
					}
					return num != 0;
				}
				return false;
			}
			return true;
		}
	}
}
