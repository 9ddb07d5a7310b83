using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling;

/// <summary>
/// A Python list read as a list of T: each item is converted when it is read. It is a view for reading;
/// changing it through this wrapper is not supported.
/// </summary>
internal sealed class PythonList<T> : PythonDependentRef, IList<T>
{
    public PythonList(ByRefT byRef, ref NewReference reference) : base(byRef, ref reference) { }

    public int Count
    {
        get
        {
            nint count = Runtime.PyList_Size(BorrowedRef);
            if (count < 0) throw PythonException.ThrowLastAsClrException();
            return checked((int)count);
        }
    }

    public bool IsReadOnly => true;

    public T this[int index]
    {
        get
        {
            BorrowedReference item = Runtime.PyList_GetItem(BorrowedRef, index);
            if (item.IsNull) throw PythonException.ThrowLastAsClrException();
            return ConvertToManaged(item, typeof(T), out object result) ? (T)result : default;
        }
        set => throw new NotSupportedException();
    }

    public IEnumerator<T> GetEnumerator()
    {
        int count = Count;
        for (int i = 0; i < count; i++)
            yield return this[i];
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public int IndexOf(T item)
    {
        int count = Count;
        for (int i = 0; i < count; i++)
            if (EqualityComparer<T>.Default.Equals(this[i], item))
                return i;
        return -1;
    }

    public bool Contains(T item) => IndexOf(item) >= 0;

    public void CopyTo(T[] array, int arrayIndex)
    {
        foreach (T item in this)
            array[arrayIndex++] = item;
    }

    public void Add(T item) => throw new NotSupportedException();
    public void Insert(int index, T item) => throw new NotSupportedException();
    public bool Remove(T item) => throw new NotSupportedException();
    public void RemoveAt(int index) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
}

/// <summary>
/// A Python tuple of two items read as T1 and T2; an item that is missing or does not convert reads as the
/// default set with SetDefault.
/// </summary>
internal sealed class PythonTuple<T1, T2> : PythonDependentRef
{
    private T1 _default1;
    private T2 _default2;

    public PythonTuple(ByRefT byRef, ref NewReference reference) : base(byRef, ref reference) { }
    public PythonTuple(BorrowedReference reference) : base(reference) { }

    public PythonTuple<T1, T2> SetDefault(T1 v1, T2 v2)
    {
        _default1 = v1;
        _default2 = v2;
        return this;
    }

    public T1 Item1 => GetTupleItem(0, typeof(T1), out object result) ? (T1)result : _default1;

    public T2 Item2 => GetTupleItem(1, typeof(T2), out object result) ? (T2)result : _default2;
}
