/*
 * Presents a Python list as a C# IList<T> whose elements are wrapped on demand. Reads go through
 * GetItem, which converts a Python element with the subclass's ToItem and caches the wrapper by
 * index. Writes go straight to the Python list and then patch the cache. The cache is two parallel
 * structures: _items holds the wrappers, and _itemHasValue marks which indices have really been
 * converted, so a null wrapper for a converted element can be told apart from an unfilled slot.
 * The sealed subclasses differ only in how ToItem converts an element: by class reference, by
 * converter value, as one of two types, or as a two-item tuple.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
#pragma warning disable CA1508 // Avoid dead conditional code

internal abstract class DependentRefListBase<T> : CachingDependentRef, IList<T> where T : class, IPythonDependentRef {
	/// <summary>
	/// Wrappers by list index, added on first read. The list may be shorter than the Python list,
	/// and slots padded with null count as unfilled unless their flag is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<T>? _items;
	// Index of item in _items known by ctor time, false if not.
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool[]? _itemHasValue;

	/// <summary>
	/// Converts one borrowed list element into its wrapper, which may be null. GetItem calls it
	/// once per index until that cached slot is cleared.
	/// </summary>
	protected abstract T ToItem(BorrowedReference reference);
	
	protected DependentRefListBase(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference) : base(cache, byRef, ref reference) {}
	protected DependentRefListBase(DocumentCache cache, in NewReference reference) : base(cache, in reference) {}
	protected DependentRefListBase(DocumentCache cache, BorrowedReference reference) : base(cache, reference) {}

	bool ICollection<T>.IsReadOnly => false;

	public int Count {
		get {
			// The size always comes from the Python list, not from the cache. A negative result
			// signals a pending Python error, and the checked cast throws OverflowException for
			// lengths above int.MaxValue.
			var count = Runtime.PyList_Size(BorrowedRef);
			if (count < 0) throw PythonException.ThrowLastAsClrException();
			return checked((int)count);
		}
	}

	#region IList<T>

	public T this[int index] {
		get => this.GetItem(index);
		set {
			// A null value is stored as None, and PyList_SetItem takes over the reference it is
			// given. The cached wrapper for this index is then disposed and marked unfilled, so
			// the next read converts the new element instead of returning the stale one.
			if (Runtime.PyList_SetItem(BorrowedRef, index, new NewReference(value is null ? Runtime.PyNone : value.BorrowedRef, false).Steal()) < 0)
				Runtime.CheckExceptionOccurred();
			CachedItemRemoved(index);
		}
	}

	public override void Dispose() {
		if (_items is not null) {
			var len = _items.Count;
			for (var i = 0; i < len; ++i) {
				var item = _items[i];
				if (item is not null) {
					item.Dispose();
				}
			}
			_items = null;
		}
		_itemHasValue = null;
		base.Dispose();
	}
	
	public void Clear() {
		// Cached wrappers are disposed and flagged unfilled before the Python list is emptied. The
		// flag array keeps its length for reuse.
		if (_items is not null) {
			var len = _items.Count;
			for (var i = 0; i < len; ++i) {
				var item = _items[i];
				if (item is not null) {
					item.Dispose();
					_items[i] = null!;
				}
				_itemHasValue![i] = false;
			}
			_items.Clear();
		}
		// Deleting the slice from 0 to the largest index removes every element of the Python list.
		if (Runtime.PyList_SetSlice(BorrowedRef, 0, (IntPtr)Runtime.IntPtrMaxValue, BorrowedReference.Null) < 0)
			Runtime.CheckExceptionOccurred();
	}

	public bool Contains(T item)
		=> FindIndex(item) >= 0;

	public void Add(T item) {
		// No cache update is needed here; GetItem grows the cache when the appended index is first
		// read.
		if (Runtime.PyList_Append(BorrowedRef, item is null ? Runtime.PyNone : item.BorrowedRef) < 0)
			throw PythonException.ThrowLastAsClrException();
	}

	public bool Remove(T item) {
		// Matching is by identity of the underlying Python object, not by Python equality.
		var index = FindIndex(item);
		if (index >= 0) {
			// On a failed delete the Python error is cleared and false is returned, with the cache
			// unchanged.
			if (Runtime.PySequence_DelItem(BorrowedRef, index) < 0) {
				Runtime.PyErr_Clear();
				return false;
			}

			// Cached slots after the removed one shift down by one to stay aligned with the Python
			// list.
			if (index < 0x7FFFFFFF) CachedItemRemoved(index, true);
			return true;
		}
		return false;
	}

	public unsafe void CopyTo(T[] array, int arrayIndex) {
		if (array is null) throw new ArgumentNullException(nameof(array));
		if (arrayIndex < 0) throw new ArgumentOutOfRangeException(nameof(arrayIndex));

		// Elements are fetched through GetItem, so copying also fills the cache.
		var itemCount = Runtime.PyList_Size(BorrowedRef);
		if (itemCount < 0) throw PythonException.ThrowLastAsClrException();
		if (arrayIndex + itemCount > array.Length) throw new ArgumentException("Not enough room from arrayIndex to end of array", nameof(array));
		for (var i = 0;  i < itemCount; i += 1) {
			array[arrayIndex + i] = GetItem(i);
		}
	}

	/// <summary>
	/// Dispose cached version of item, but leave this list unmodified.
	/// </summary>
	/// <param name="index"></param>
	/// <param name="removeFromLists">
	///	If <paramref name="removeFromLists"/> is false, we're being asked to clear the cached item
	///	because the underlying Python list item has been replaced by a different item, but 
	///	that replacment is not in sync with the cached version.
	/// </param>
	private void CachedItemRemoved(nint index, bool removeFromLists = false) {
		// Indices past the end of _items were never cached, so nothing changes for them. For
		// example, with three cached slots and i = 1, RemoveAt leaves two slots, flag 2 moves to
		// flag 1, and flag 2 is cleared.
		if (_items is not null && index < _items.Count) {
			var i = (int)index;
			var cached = _items[i];
			if (cached is not null) {
				cached.Dispose();
				if (!removeFromLists) _items[i] = null!;
			}
			if (removeFromLists) {
				_items.RemoveAt(i);
				if (i < _items.Count)
					Array.Copy(_itemHasValue!, i + 1, _itemHasValue!, i, _items.Count-i);
				_itemHasValue![_items.Count] = false;
			} else {
				_itemHasValue![i] = false;
			}
		}
	}

	private T GetItem(nint index) {
		T item;
		// A cached slot is returned when it holds a wrapper or is flagged as converted; the flag
		// covers a conversion that yielded null.
		if (_items is not null && index >= 0 && index < _items.Count) {
			item = _items[(int)index];
			if (item is not null || _itemHasValue![(int)index])
				return item;
		}

		if (index >= 0x7FFFFFFF)
			throw new OverflowException("index");

		// A negative or out-of-range index makes PyList_GetItem return null with IndexError set,
		// and that error is raised here.
		var reference = Runtime.PyList_GetItem(BorrowedRef, index);
		if (reference.IsNull)
			throw PythonException.ThrowLastAsClrException();

		var cacheIndex = (int)index;
		// The flag array is grown to the current Python length, which exceeds cacheIndex because
		// the fetch succeeded. Old flags are copied over, and _items is created on first use.
		if (_itemHasValue is null || cacheIndex >= _itemHasValue.Length) {
			var itemHasValue = new bool[this.Count];
			if (_itemHasValue is not null)
				Array.Copy(_itemHasValue, itemHasValue, _itemHasValue.Length);
			else if (_items is null)
				_items = new List<T>(itemHasValue.Length);
			_itemHasValue = itemHasValue;
		}

		item = ToItem(reference);
		// The gap between the end of _items and cacheIndex is padded with unflagged nulls. For
		// example, reading index 4 with one cached slot adds nulls at 1 to 3, then puts the
		// wrapper at 4.
		if (cacheIndex < _items!.Count)
			_items[cacheIndex] = item;
		else {
			// append default value entries until we have sufficient size
			for (; cacheIndex > _items.Count; _items.Add(null!))
				;
			_items.Add(item);
		}

		_itemHasValue[cacheIndex] = true;

		return item;
	}

	private unsafe nint FindIndex(T item) {

		// Fast check of existing cached items
		if (_items is not null) {
			for (var i = 0; i < _items.Count; ++i) {
				var eachItem = _items[i];
				// A null slot matches a null item only if it was really converted. Wrappers match
				// when they share the same Python object.
				if ((eachItem is null) ? (item is null && _itemHasValue![i]) : (item is not null && item.BorrowedRef == eachItem.BorrowedRef))
					return i;
			}
		}

		var itemCount = Runtime.PyList_Size(BorrowedRef);
		if (itemCount < 0)
			throw PythonException.ThrowLastAsClrException();

		if (itemCount > 0) {
			var itemToFind = item is null ? Runtime.PyNone : item.BorrowedRef;
			for (nint i = 0; i < itemCount; i += 1) {
				// Slots already converted were checked above, so only unconverted elements are
				// compared by pointer with the item's object or None.
				if (_items is not null && i < _items.Count && _itemHasValue![(int)i])
					continue;
				var borrowedItem = Runtime.PyList_GetItem(BorrowedRef, i);
				if (borrowedItem.IsNull)
					throw PythonException.ThrowLastAsClrException();
				if (borrowedItem == itemToFind)
					return i;
			}
		}
		return -1;
	}

	public int IndexOf(T item)
		=> checked((int)FindIndex(item));

	public void Insert(int index, T item) {
		if (Runtime.PyList_Insert(BorrowedRef, index, item is null ? Runtime.PyNone : item.BorrowedRef) < 0) {
			Runtime.CheckExceptionOccurred();
			return;
		}

		// Only an insert inside the cached range touches the cache. A placeholder goes into _items
		// and the later flags move up one place, using a new array sized to the Python length when
		// the old one is full. Example: with three cached slots and a full flag array, inserting
		// at 1 keeps flag 0, moves flags 1 and 2 to 2 and 3, and clears flag 1.
		if (_items is not null && index < _items.Count) {
			var itemHasValue = (_items.Count >= _itemHasValue!.Length) ? new bool[this.Count] : _itemHasValue;
			_items.Insert(index, default!);
			if (_itemHasValue != itemHasValue && index > 0)
				Array.Copy(_itemHasValue!, itemHasValue, index);
			Array.Copy(_itemHasValue!, index, itemHasValue, index + 1, _items.Count - index - 1);
			_itemHasValue = itemHasValue;
			_itemHasValue[index] = false;
		}
	}

	public void RemoveAt(int index) {
		// If the delete fails, an index still inside the list returns with the cache unchanged.
		// Any other index clears the Python error and throws ArgumentOutOfRangeException.
		if (Runtime.PySequence_DelItem(BorrowedRef, index) < 0) {
			Runtime.CheckExceptionOccurred();
			if (index >= 0) {
				var count = Runtime.PyList_Size(BorrowedRef);
				if (count < 0)
					throw PythonException.ThrowLastAsClrException();
				if (index < count)
					return;
			}
			Runtime.PyErr_Clear();
			throw new ArgumentOutOfRangeException(nameof(index));
		}
		CachedItemRemoved(index, true);
	}

	#endregion

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		=> GetEnumerator();

	// https://docs.microsoft.com/en-gb/dotnet/csharp/programming-guide/concepts/using-foreach-with-iterators
	public IEnumerator<T> GetEnumerator() {
		// The length is read once, so elements appended during enumeration are not visited, and
		// GetItem throws if the list shrinks.
		var len = Runtime.PyList_Size(BorrowedRef);
		if (len < 0)
			throw PythonException.ThrowLastAsClrException();
		for (nint i = 0; i < len; ++i) {
			yield return (this.GetItem(i));
		}
	}
}

/// <summary>
/// Converts each element with ConvertToRef, using the Python class reference given at construction.
/// </summary>
internal sealed class DependentRefList<T> : DependentRefListBase<T> where T : CachingDependentRef {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BorrowedReference _classRef;
	
	public DependentRefList(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference, BorrowedReference classRef) : base(cache, byRef, ref reference)
		=> _classRef = classRef;
	public DependentRefList(DocumentCache cache, in NewReference reference, BorrowedReference classRef) : base(cache, in reference)
		=> _classRef = classRef;
	public DependentRefList(DocumentCache cache, BorrowedReference reference, BorrowedReference classRef) : base(cache, reference)
		=> _classRef = classRef;
	
	protected override T ToItem(BorrowedReference reference)
		=> ConvertToRef<T>(_cache, reference, _classRef);
}

/// <summary>
/// The converter value is passed by ref, so any change the conversion makes to it stays in the
/// field.
/// </summary>
internal sealed class DependentRefList<T, ClassRefT> : DependentRefListBase<T>
		where T : CachingDependentRef
		where ClassRefT : CachingDependentRef.IConvertToRef<T> {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ClassRefT _classRef;
	
	public DependentRefList(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference, in ClassRefT classRef) : base(cache, byRef, ref reference)
		=> _classRef = classRef;
	public DependentRefList(DocumentCache cache, in NewReference reference, in ClassRefT classRef) : base(cache, in reference)
		=> _classRef = classRef;
	public DependentRefList(DocumentCache cache, BorrowedReference reference, in ClassRefT classRef) : base(cache, reference)
		=> _classRef = classRef;
	
	protected override T ToItem(BorrowedReference reference)
		=> ConvertToRef<T, ClassRefT>(_cache, reference, ref _classRef);
}


/// <summary>
/// ConvertToRefUnion turns each element into either a T1 or a T2 using the two class wrappers,
/// which are passed by ref.
/// </summary>
internal sealed class DependentRefUnionList<T1, T2> : DependentRefListBase<IRefUnion<T1, T2>> 
		where T1 : CachingDependentRef, IRefUnion<T1, T2>
		where T2 : CachingDependentRef, IRefUnion<T1, T2> {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ClassRef<T1> _classRef1;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ClassRef<T2> _classRef2;
	
	public DependentRefUnionList(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference, BorrowedReference classRef1, BorrowedReference classRef2) : base(cache, byRef, ref reference) {
		_classRef1 = new ClassRef<T1>(classRef1);
		_classRef2 = new ClassRef<T2>(classRef2);
	}
	public DependentRefUnionList(DocumentCache cache, in NewReference reference, BorrowedReference classRef1, BorrowedReference classRef2) : base(cache, in reference) {
		_classRef1 = new ClassRef<T1>(classRef1);
		_classRef2 = new ClassRef<T2>(classRef2);
	}
	public DependentRefUnionList(DocumentCache cache, BorrowedReference reference, BorrowedReference classRef1, BorrowedReference classRef2) : base(cache, reference) {
		_classRef1 = new ClassRef<T1>(classRef1);
		_classRef2 = new ClassRef<T2>(classRef2);
	}
	
	protected override IRefUnion<T1, T2> ToItem(BorrowedReference reference)
		=> ConvertToRefUnion<T1, T2, ClassRef<T1>, ClassRef<T2>>(_cache, reference, ref _classRef1, ref _classRef2);
}


/// <summary>
/// Each element becomes a two-item tuple with the stored defaults passed to SetDefault; a null
/// conversion stays null.
/// </summary>
internal sealed class DependentTupleList<T1, T2> : DependentRefListBase<PythonTuple<T1, T2>> {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T1 _default1;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T2 _default2;
	
	public DependentTupleList(DocumentCache cache, PythonDependentRef.ByRefT byRef, ref NewReference reference) : base(cache, byRef, ref reference) {}
	public DependentTupleList(DocumentCache cache, in NewReference reference) : base(cache, in reference) {}
	public DependentTupleList(DocumentCache cache, BorrowedReference reference) : base(cache, reference) {}
	
	protected override PythonTuple<T1, T2>? ToItem(BorrowedReference reference)
		=> ConvertToTuple<T1, T2>(reference)?.SetDefault(_default1, _default2);

	/// <summary>
	/// The defaults affect only elements converted afterwards, because cached tuples are returned
	/// without calling ToItem again. Returning this allows chaining.
	/// </summary>
	public DependentTupleList<T1, T2> SetTupleDefault(T1 v1, T2 v2) {
		_default1 = v1;
		_default2 = v2;
		return this;
	}
}

#pragma warning restore CA1508 // Avoid dead conditional code

}
