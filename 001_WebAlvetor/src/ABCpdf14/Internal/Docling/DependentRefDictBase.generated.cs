/*
 * Presents a Python dict object as a .NET IDictionary. Every read, write and removal goes through
 * the Python C API on BorrowedRef. Values that have been converted or stored are kept in a managed
 * cache keyed by the .NET key, so later lookups reuse the same wrapper. When a placeholder is set,
 * keys found to exist in Python are cached with that marker until their value is actually
 * converted. Subclasses supply only ToValue, which turns a Python value into a ValueT and is
 * shared by lookup, enumeration and the Values view.
 */
#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Bridge to a Python dictionary for base CachingDependentRefs.
/// </summary>
internal abstract class DependentRefDictBase<KeyT, ValueT> : CachingDependentRef, IDictionary<KeyT, ValueT>
    where ValueT : class, IPythonDependentRef
{
    /// <summary>
    /// Cache of wrappers already handed out or stored, keyed by managed key; entries equal to
    /// _placeHolder mean present but not converted yet.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<KeyT, ValueT>? _dict;
    /// <summary>
    /// Built once on the first Keys access and reused after that.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PythonList<KeyT>? _keys;
    /// <summary>
    /// Built once on the first Values access and reused after that.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ValuesImpl? _values;

    /// <summary>
    /// Optional marker, defaults to null.
    /// If not null then it is stored in the cache for keys known to exist whose values have not been converted yet.
    /// </summary>
    protected ValueT? _placeHolder;

    /// <summary>Create a new wrapper around an existing Python object.</summary>
    protected DependentRefDictBase(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference)
        : base(cache, byRef, ref reference)
    {
    }

    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    protected DependentRefDictBase(DocumentCache cache, in NewReference reference)
        : base(cache, in reference)
    {
    }

    /// <summary>Create a new wrapper around an existing Python object.</summary>
    protected DependentRefDictBase(DocumentCache cache, BorrowedReference reference)
        : base(cache, reference)
    {
    }


    /// <inheritdoc />
    bool ICollection<KeyValuePair<KeyT, ValueT>>.IsReadOnly => false;

    /// <inheritdoc />
    public int Count
    {
        get
        {
            // PyDict_Size reports failure as a negative size with a Python error set.
            nint size = Runtime.PyDict_Size(BorrowedRef);
            if (size < 0)
            {
                throw PythonException.ThrowLastAsClrException();
            }

            // A checked cast makes a size above int.MaxValue throw OverflowException instead of
            // wrapping to a negative count.
            return checked((int)size);
        }
    }

    /// <inheritdoc />
    public ValueT this[KeyT key]
    {
        get
        {
            // TryGetValue checks the cache first, so a cached wrapper is returned without touching
            // Python.
            if (!TryGetValue(key, out ValueT? value))
            {
                throw new KeyNotFoundException("key");
            }

            return value;
        }
        set
        {
            if ((Object)key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            using NewReference pyKey = ToPyKey(key);
            // A null value is stored in Python as None, not as a missing entry.
            if (Runtime.PyDict_SetItem(BorrowedRef, PythonDependentRef.BorrowOrThrow(in pyKey), value == null ? Runtime.PyNone : value.BorrowedRef) < 0)
            {
                throw PythonException.ThrowLastAsClrException();
            }
            // The written value is cached as is, so a later read of this key returns the same
            // object, including null.
            _dict ??= new Dictionary<KeyT, ValueT>();

            _dict[key] = value!;
        }
    }

    /// <inheritdoc />
    public ICollection<KeyT> Keys
    {
        get
        {
            if (_keys == null)
            {
                // PyDict_Keys returns a new list, so the view holds the keys present at first
                // access.
                NewReference keys = Runtime.PyDict_Keys(BorrowedRef);
                if (NewReference.IsNull(keys))
                {
                    throw PythonException.ThrowLastAsClrException();
                }

                try
                {
                    _keys = new PythonList<KeyT>(PythonDependentRef.ByRefT.V, ref keys);
                }
                finally
                {
                    // The local reference is disposed whether or not the wrapper was built, so an
                    // exception in the constructor does not leak it.
                    keys.Dispose();
                }
            }

            return _keys;
        }
    }

    /// <inheritdoc />
    public ICollection<ValueT> Values
    {
        get
        {
            if (_values == null)
            {
                // Values of this list become ValueT only when ValuesImpl reads an item, through
                // this dictionary's ToValue.
                NewReference values = Runtime.PyDict_Values(BorrowedRef);
                if (NewReference.IsNull(values))
                {
                    throw PythonException.ThrowLastAsClrException();
                }

                try
                {
                    _values = new ValuesImpl(this, ref values);
                }
                finally
                {
                    values.Dispose();
                }
            }

            return _values;
        }
    }


    /// <inheritdoc />
    public override void Dispose()
    {
        if (_dict != null)
        {
            foreach (KeyValuePair<KeyT, ValueT> kvp in _dict)
            {
                ValueT value = kvp.Value;
                // Placeholder entries are skipped because one marker object is shared by many keys
                // and is not owned by any of them.
                if ((Object)value != null && (Object)value != (Object)_placeHolder)
                {
                    value.Dispose();
                }
            }
            _dict = null;
        }

        base.Dispose();
    }

    /// <inheritdoc />
    public void Clear()
    {
        if (_dict != null)
        {
            foreach (KeyValuePair<KeyT, ValueT> kvp in _dict)
            {
                ValueT value = kvp.Value;
                if ((Object)value != null && (Object)value != (Object)_placeHolder)
                {
                    value.Dispose();
                }
            }
            // The managed cache object is kept and only emptied, so later caching reuses it.
            _dict.Clear();
        }
        // Python is cleared after the cached wrappers have been disposed.
        Runtime.PyDict_Clear(BorrowedRef);
    }

    /// <inheritdoc />
    public bool Contains(KeyValuePair<KeyT, ValueT> item)
    {
        // A cached key counts as a match only when its cached value is the given value.
        if (_dict != null && _dict.TryGetValue(item.Key, out ValueT? cached) && (Object)cached != (Object)_placeHolder && (Object)cached == (Object)item.Value)
        {
            return true;
        }

        // The null check runs only after the cache lookup misses.
        if ((Object)item.Key == null)
        {
            throw new ArgumentNullException(nameof(item), "Key part of the item is null.");
        }

        using NewReference pyKey = ToPyKey(item.Key);
        // A key that cannot be converted to Python counts as not present instead of throwing.
        if (NewReference.IsNull(pyKey))
        {
            return false;
        }

        BorrowedReference ret = pyKey.BorrowNullable();
        // Values are compared by Python object identity. For example, a ValueT wrapping a
        // different but equal object does not match, and a null item value matches only a stored
        // None.
        if (Runtime.PyDict_GetItem(BorrowedRef, ret) != (item.Value == null ? Runtime.PyNone : item.Value.BorrowedRef))
        {
            return false;
        }

        // A confirmed match tells us the key exists, so it is recorded with the placeholder for
        // later lookups.
        if ((Object)_placeHolder != null)
        {
            _dict ??= new Dictionary<KeyT, ValueT>();
            // The key may already be cached, so the placeholder is added only when it is not.
            if (!_dict.ContainsKey(item.Key))
            {
                _dict.Add(item.Key, _placeHolder);
            }
        }

        return true;
    }

    /// <inheritdoc />
    public bool ContainsKey(KeyT key)
    {
        // Any cached entry, placeholder or not, proves the key exists without a Python call.
        if (_dict != null && _dict.ContainsKey(key))
        {
            return true;
        }

        if ((Object)key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        using NewReference pyKey = ToPyKey(key);
        if (NewReference.IsNull(pyKey))
        {
            return false;
        }

        BorrowedReference ret = pyKey.BorrowNullable();
        // PyMapping_HasKey returns 0 both for a missing key and for a failed lookup.
        if (Runtime.PyMapping_HasKey(BorrowedRef, ret) == 0)      // doesn't set Python error if false
        {
            return false;
        }

        if ((Object)_placeHolder != null)
        {
            _dict ??= new Dictionary<KeyT, ValueT>();
            // Add cannot collide here because the cache was checked for this key above.
            _dict.Add(key, _placeHolder);
        }

        return true;
    }

    /// <inheritdoc />
    public void Add(KeyValuePair<KeyT, ValueT> item)
    {
        Add(item.Key, item.Value);
    }

    /// <inheritdoc />
    public void Add(KeyT key, ValueT value)
    {
        // A key already in the cache is rejected before any conversion or Python call.
        if (_dict != null && _dict.ContainsKey(key))
        {
            throw new ArgumentException("key", "An element with the same key already exists.");
        }

        if ((Object)key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        using NewReference pyKey = ToPyKey(key);
        BorrowedReference ret = PythonDependentRef.BorrowOrThrow(in pyKey);
        if (Runtime.PyMapping_HasKey(BorrowedRef, ret) != 0)      // doesn't set Python error if false
        {
            // The existing Python key is recorded as present before the exception, so later
            // ContainsKey calls on it are answered from the cache.
            if ((Object)_placeHolder != null)
            {
                _dict ??= new Dictionary<KeyT, ValueT>();
                _dict.Add(key, _placeHolder);
            }

            throw new ArgumentException("key", "An element with the same key already exists.");
        }

        // The Python write happens before caching, so a failed write leaves the cache unchanged.
        if (Runtime.PyDict_SetItem(BorrowedRef, ret, value == null ? Runtime.PyNone : value.BorrowedRef) < 0)
        {
            throw PythonException.ThrowLastAsClrException();
        }
        _dict ??= new Dictionary<KeyT, ValueT>();
        _dict.Add(key, value);
    }

    /// <inheritdoc />
    public bool Remove(KeyValuePair<KeyT, ValueT> item)
    {
        if ((Object)item.Key == null)
        {
            throw new ArgumentNullException(nameof(item), "Key part of the item is null.");
        }

        using NewReference pyKey = ToPyKey(item.Key);
        BorrowedReference ret = PythonDependentRef.BorrowOrThrow(in pyKey);

        // A cache hit proves the pair matches. Otherwise the Python value is checked by identity,
        // with null standing for None.
        if (_dict == null || !((ICollection<KeyValuePair<KeyT, ValueT>>)_dict).Remove(item))
        {
            if (Runtime.PyDict_GetItem(BorrowedRef, ret) != (item.Value == null ? Runtime.PyNone : item.Value.BorrowedRef))
            {
                return false;
            }
        }

        if (Runtime.PyDict_DelItem(BorrowedRef, ret) < 0)
        {
            // A failed deletion, such as a missing key, clears the pending Python error so it does
            // not surface in a later call.
            Runtime.PyErr_Clear();
            return false;
        }

        return true;
    }

    /// <inheritdoc />
    public bool Remove(KeyT key)
    {
        if ((Object)key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        using NewReference pyKey = ToPyKey(key);
        // Python is updated first, and the cache entry is dropped only after the deletion
        // succeeds.
        if (Runtime.PyDict_DelItem(BorrowedRef, PythonDependentRef.BorrowOrThrow(in pyKey)) < 0)
        {
            Runtime.PyErr_Clear();
            return false;
        }

        _dict?.Remove(key);
        return true;
    }

    /// <inheritdoc />
    public void CopyTo(KeyValuePair<KeyT, ValueT>[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException(nameof(array));
        }

        if (arrayIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(arrayIndex));
        }

        using NewReference items = Runtime.PyDict_Items(BorrowedRef);
        // PyDict_Items returns a new list of (key, value) tuples, which the using declaration
        // releases when the method exits.
        BorrowedReference bItems = PythonDependentRef.BorrowOrThrow(in items);

        nint size = Runtime.PyList_Size(bItems);
        if (size < 0)
        {
            throw PythonException.ThrowLastAsClrException();
        }

        // Room is checked before any element is written. For example, 3 items at arrayIndex 3 into
        // an array of length 5 need 6 slots, so nothing is copied and an exception is thrown.
        if (arrayIndex + size > array.Length)
        {
            throw new ArgumentException(null, nameof(array));
        }

        for (nint idx = 0; idx < size; idx++)
        {
            // Each pair gets a newly converted value that is not added to the cache.
            array[arrayIndex + idx] = ConvertKeyValuePair(bItems, idx);
        }
    }

    private KeyValuePair<KeyT, ValueT> ConvertKeyValuePair(BorrowedReference pyList, nint idx)
    {
        BorrowedReference item = Runtime.PyList_GetItem(pyList, idx);
        // Each lookup runs only when the one before succeeded, so a failure anywhere reaches the
        // single null check below.
        BorrowedReference pyKey = item.IsNull ? BorrowedReference.Null : Runtime.PyTuple_GetItem(item, 0);
        BorrowedReference pyValue = pyKey.IsNull ? BorrowedReference.Null : Runtime.PyTuple_GetItem(item, 1);

        if (pyValue.IsNull)
        {
            // The Python error set by the failed list or tuple access becomes the CLR exception.
            throw PythonException.ThrowLastAsClrException();
        }

        return new KeyValuePair<KeyT, ValueT>(FromPyKey(pyKey), ToValue(pyValue));
    }

    private static NewReference ToPyKey(KeyT key)
    {
        // Converts using the declared KeyT rather than the runtime type of the key.
        return Converter.ToPython(key, typeof(KeyT));
    }

    private static KeyT FromPyKey(BorrowedReference pyKey)
    {
        if (Converter.ToManaged(pyKey, typeof(KeyT), out object? rawKey, true))
        {
            // A key that converts to null is rejected, because dictionary keys cannot be null.
            if (rawKey == null)
            {
                throw new NullReferenceException("The key converted from Python is null.");
            }

            return (KeyT)rawKey;
        }

        // The pending Python error, if any, becomes the inner exception of the cast failure.
        Exception? pyError = PythonException.FetchCurrentOrNull(out _);

        throw new InvalidCastException("Invalid cast from Python type to the given type.", pyError);
    }

    /// <inheritdoc />
    public bool TryGetValue(KeyT key, [MaybeNullWhen(false)] out ValueT value)
    {
        if (_dict == null)
        {
            value = default;
        }
        else if (_dict.TryGetValue(key, out value))
        {
            // A placeholder hit means the key exists but has no value yet, so control falls
            // through to the Python lookup.
            if ((Object)_placeHolder == null || (Object)value != (Object)_placeHolder)
            {
                return true;
            }
        }

        if ((Object)key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        using NewReference pyKey = ToPyKey(key);
        BorrowedReference ret = PythonDependentRef.BorrowOrThrow(in pyKey);
        // A null result means the key is absent, and nothing is cached in that case.
        BorrowedReference retVal = Runtime.PyDict_GetItem(BorrowedRef, ret);
        if (retVal.IsNull)
        {
            return false;
        }

        ValueT retValue = ToValue(retVal);
        // Here value is whatever the cache held. With no entry it is default, so the converted
        // value is added; if it held the placeholder, that entry is overwritten instead.
        if ((Object)_placeHolder == null || (Object)value != (Object)_placeHolder)
        {
            _dict ??= new Dictionary<KeyT, ValueT>();
            _dict.Add(key, retValue);
        }
        else
        {
            _dict[key] = retValue;
        }

        value = retValue;
        return true;
    }

    /// <summary>
    /// Convert a borrowed PyObject reference to the appropriate ValueT object type.
    /// </summary>
    /// <param name="reference">Not null or .IsNull().</param>
    protected abstract ValueT? ToValue(BorrowedReference reference);

    /// <inheritdoc />
    public IEnumerator<KeyValuePair<KeyT, ValueT>> GetEnumerator()
    {
        using NewReference items = Runtime.PyDict_Items(BorrowedRef);
        // Because this is an iterator, the items list is fetched on the first MoveNext and
        // released when enumeration ends or the enumerator is disposed.
        BorrowedReference bItems = PythonDependentRef.BorrowOrThrow(in items);

        nint size = Runtime.PyList_Size(bItems);
        if (size < 0)
        {
            throw PythonException.ThrowLastAsClrException();
        }

        for (nint idx = 0; idx < size; idx++)
        {
            // Each item is converted from the list snapshot, so changes to the dict made during
            // enumeration are not seen.
            yield return ConvertKeyValuePair(bItems, idx);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }


    /// <summary>
    /// For exposing dict.Values.
    /// </summary>
    private sealed class ValuesImpl : DependentRefListBase<ValueT>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DependentRefDictBase<KeyT, ValueT> _owner;

        /// <summary>
        /// The view shares the owner's cache and converts items with the owner's ToValue, so
        /// subclass conversion also applies to Values.
        /// </summary>
        public ValuesImpl(DependentRefDictBase<KeyT, ValueT> owner, ref NewReference reference) : 
            base(owner._cache, PythonDependentRef.ByRefT.V, ref reference)
        {
            _owner = owner;
        }

        protected override ValueT? ToItem(BorrowedReference reference) => _owner.ToValue(reference);
    }
}
