/*
 * Presents a PDF array atom as a typed list of String, Int32, Double, Nullable<Double> or Boolean
 * values, implementing both IList<T> and the non-generic IList over the same ArrayAtom. Every read
 * goes through GetItem(Atom), which resolves the stored atom through the host and converts it
 * according to T and the AtomicTypes flags. A mismatch is reported to an active ValidationContext
 * and read as default(T). Every write builds a fresh atom through GetAtom(T), changes the
 * ArrayAtom, and then reassigns DictUpdate from DictUpdate.Commit. The public and explicit
 * interface members are thin wrappers over the same private helpers, so both views behave alike.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
namespace WebAlvetor.ABCpdf13.Elements
{
    //--------------------------------------------------------------------------
    [Serializable, DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>)), DebuggerDisplay("{DebugValue,nq}")]
    public sealed class AtomicArrayElement<T> : Element, IList<T>, IList
    {
        //----------------------------------------------------------------------
        public AtomicArrayElement()
            : base()
        {
            // Only these five type arguments are accepted, so an unsupported T fails when the
            // element is constructed. Otherwise GetItem would fall through to default(T) and
            // GetAtom to null for that T.
            if (typeof(T) != typeof(String) &&
                typeof(T) != typeof(Int32) &&
                typeof(T) != typeof(Double) &&
                typeof(T) != typeof(Nullable<Double>) &&
                typeof(T) != typeof(Boolean))
                throw new InvalidOperationException(am.bkj(1512994141) + typeof(T).ToString() + am.bkj(1512971238));
            // All four flags are on by default. For T = String both Names and Strings are enabled,
            // so reads accept either a NameAtom or a StringAtom, but writes always produce a
            // NameAtom because GetAtom tests Names first.
            AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
        }
        //----------------------------------------------------------------------
        public AtomicArrayElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false for a non-array atom, and this constructor turns that into an
            // ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        //----------------------------------------------------------------------
        public AtomicArrayElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default, Indirect keeps the value the base constructor gave it.
            // Only the two explicit options override it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The new array is created against the related element's host rather than a host of
            // its own.
            Create(relation.Host);
        }
        //----------------------------------------------------------------------
        protected override void Create(IndirectObject host)
        {
            // An empty ArrayAtom is created, which passes the ArrayAtom test in Assign.
            Assign(new ArrayAtom(), host);
        }
        //----------------------------------------------------------------------
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Even when the base accepts the atom, the result is false unless the atom is an
            // ArrayAtom.
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        //----------------------------------------------------------------------
        public AtomicTypes AtomicTypes { get; set; }
        /// <summary>
        /// Reassigned from the static DictUpdate.Commit, with the current value as argument, after
        /// every set, insert, remove and clear.
        /// </summary>
        internal DictUpdate DictUpdate { get; set; }

        private String GetTypeText()
        {
            // Builds the description from the lowercased type name after its last dot, plus the
            // current count. For Int32 the type part is "int32". For Nullable<Double> the full
            // name ends in "System.Double]", so the part after the last dot is "double]".
            String type = typeof(T).ToString().ToLowerInvariant();
            Int32 i = type.LastIndexOf('.');
            if (i >= 0)
                type = type.Substring(i + 1);
            return am.bkj(1512993793) + type + am.bkj(1512969525) + Count.ToString() + am.bkj(1512993817);
        }

        //----------------------------------------------------------------------
        private T GetItem(Atom a)
        {
            // The atom is passed to Seen before it is resolved. A non-reference atom fails the as
            // cast, so null is passed instead.
            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);
            // The type tests below run on the resolved atom, not on the reference that is stored
            // in the array.
            a = Host.Resolve(a);
            String expected = null;
            // The branches run in order and return on the first match. For String a NameAtom is
            // tried before a StringAtom, so when both fail, expected holds the Strings label set
            // last.
            if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(String))
            {
                NameAtom aa = a as NameAtom;
                if (aa != null)
                    return (T)(Object)aa.Text;
                expected = am.bkj(1512994061);
            }
            if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(String))
            {
                StringAtom aa = a as StringAtom;
                if (aa != null)
                    return (T)(Object)aa.Text;
                expected = am.bkj(1512994076);
            }
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Double))
            {
                NumAtom aa = a as NumAtom;
                if (aa != null)
                    return (T)(Object)aa.Real;
                expected = am.bkj(1512991469);
            }
            // For Nullable<Double> a NullAtom reads as null. This matches GetAtom, which writes a
            // NullAtom for a value without HasValue, so null items round-trip.
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Nullable<Double>))
            {
                NumAtom aa = a as NumAtom;
                if (aa != null)
                    return (T)(Object)aa.Real;
                if (a is NullAtom)
                    return default(T);
                expected = am.bkj(1512991469);
            }
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Int32))
            {
                NumAtom aa = a as NumAtom;
                // Int32 reads use the atom's Num value, while Double and Nullable<Double> use
                // Real.
                if (aa != null)
                    return (T)(Object)aa.Num;
                expected = am.bkj(1512991469);
            }
            if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(Boolean))
            {
                BoolAtom aa = a as BoolAtom;
                if (aa != null)
                    return (T)(Object)aa.Truth;
                expected = am.bkj(1512991487);
            }
            // This is reached when no branch returned, either because the atom is of another kind
            // or because the flag for T was cleared. A null atom is reported with a substitute
            // name, because it has no type to name.
            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(expected, a != null ? a.GetType().Name : am.bkj(1512991438), a);
            // A mismatch reads as default(T): null for String and Nullable<Double>, 0 for Int32
            // and Double, and false for Boolean.
            return default(T);
        }

        //----------------------------------------------------------------------
        private Atom GetAtom(T a)
        {
            if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(String))
                return new NameAtom((String)(Object)a);
            if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(String))
                return new StringAtom((String)(Object)a);
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Int32))
                return new NumAtom((Int32)(Object)a);
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Double))
                return new NumAtom((Double)(Object)a);
            if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(Nullable<Double>))
            {
                Nullable<Double> v = (Nullable<Double>)(Object)a;
                if (v.HasValue)
                    return new NumAtom(v.Value);
                return new NullAtom();
            }
            if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(Boolean))
                return new BoolAtom((Boolean)(Object)a);
            // Null is returned when the flag for T has been cleared from AtomicTypes. The callers
            // pass that null on to the ArrayAtom unchanged.
            return null;
        }

        //----------------------------------------------------------------------
        T GetItem(Int32 index)
        {
            // There is no range check here, so an out-of-range index behaves as the ArrayAtom
            // indexer does.
            return GetItem(ArrayAtom[index]);
        }
        //----------------------------------------------------------------------
        void SetItem(Int32 index, T t)
        {
            ArrayAtom[index] = GetAtom(t);
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }

        //----------------------------------------------------------------------
        Int32 GetIndex(T obj)
        {
            ArrayAtom items = ArrayAtom;
            Int32 count = items.Count;
            for (int i = 0; i < count; ++i)
            {
                // Each scanned item also passes through GetItem, so an active ValidationContext
                // sees every item up to the match and gets a report for every mismatch.
                Atom member = Host.Resolve(items[i]);
                T value = GetItem(member);
                // The first equal position wins. Because mismatches read as default(T), searching
                // a Double list for 0 also matches items that could not be converted.
                if (EqualityComparer<T>.Default.Equals(obj, value))
                    return i;
            }
            return -1;
        }
        //----------------------------------------------------------------------
        void InsertItem(Int32 index, T t)
        {
            ArrayAtom.Insert(index, GetAtom(t));
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        //----------------------------------------------------------------------
        void RemoveItem(Int32 index)
        {
            ArrayAtom.RemoveAt(index);
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        //----------------------------------------------------------------------
        void ClearItems()
        {
            ArrayAtom.Clear();
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        //----------------------------------------------------------------------
        Int32 GetCount()
        {
            return ArrayAtom.Count;
        }

        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize { get { return false; } }
        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly { get { return false; } }

        public T this[Int32 index] { get { return GetItem(index); } set { SetItem(index, value); } }
        //----------------------------------------------------------------------
        object IList.this[Int32 index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                SetItem(index, (T)value);
            }
        }
        //----------------------------------------------------------------------
        Int32 IList.Add(object obj)
        {
            // The item goes in at the old Count, which is also the returned index. On a three-item
            // list, for example, it is inserted at 3 and 3 is returned.
            Int32 index = Count;
            // A wrong object type throws InvalidCastException. A null obj throws for Int32, Double
            // and Boolean, but becomes null for String and Nullable<Double>.
            Insert(index, (T)obj);
            return index;
        }
        //----------------------------------------------------------------------
        void IList.Clear()
        {
            ClearItems();
        }
        //----------------------------------------------------------------------
        Boolean IList.Contains(object obj)
        {
            return GetIndex((T)obj) >= 0;
        }
        //----------------------------------------------------------------------
        Int32 IList.IndexOf(object obj)
        {
            return GetIndex((T)obj);
        }
        //----------------------------------------------------------------------
        void IList.Insert(Int32 index, object obj)
        {
            InsertItem(index, (T)obj);
        }
        //----------------------------------------------------------------------
        void IList.Remove(object obj)
        {
            // Only the first equal item is removed. A value that is not found is ignored without
            // any error.
            Int32 index = GetIndex((T)obj);
            if (index >= 0)
                RemoveItem(index);
        }
        //----------------------------------------------------------------------
        void IList.RemoveAt(Int32 index)
        {
            RemoveItem(index);
        }
        //----------------------------------------------------------------------
        public Int32 IndexOf(T value)
        {
            return GetIndex(value);
        }
        //----------------------------------------------------------------------
        public void Insert(Int32 index, T value)
        {
            InsertItem(index, value);
        }
        //----------------------------------------------------------------------
        public void RemoveAt(Int32 index)
        {
            RemoveItem(index);
        }

        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Int32 Count { get { return GetCount(); } }
        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Boolean IsReadOnly { get { return false; } }

        //----------------------------------------------------------------------
        public void Add(T value)
        {
            // Appending is an insert at the current Count, so it goes through the same atom
            // building and commit as Insert.
            Insert(Count, value);
        }
        //----------------------------------------------------------------------
        public void Clear()
        {
            ClearItems();
        }
        //----------------------------------------------------------------------
        public Boolean Contains(T value)
        {
            return GetIndex(value) >= 0;
        }
        //----------------------------------------------------------------------
        public void CopyTo(T[] array, Int32 index)
        {
            Int32 count = GetCount();
            // Nothing is checked beforehand. If the array lacks room for Count items from index,
            // the array indexer throws part-way, after the earlier items have already been copied.
            for (Int32 i = 0; i < count; ++i)
                array[index++] = GetItem(i);
        }
        //----------------------------------------------------------------------
        public Boolean Remove(T value)
        {
            Int32 index = GetIndex(value);
            if (index >= 0)
                RemoveItem(index);
            // The search result decides the return value, so the method returns true exactly when
            // an item was removed.
            return index >= 0;
        }

        //----------------------------------------------------------------------
        Int32 ICollection.Count { get { return GetCount(); } }
        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Boolean ICollection.IsSynchronized { get { return false; } }
        //----------------------------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Object ICollection.SyncRoot { get { return this; } }
        //----------------------------------------------------------------------
        void ICollection.CopyTo(Array array, Int32 index)
        {
            Int32 count = GetCount();
            // SetValue boxes each item. An array whose element type cannot hold T throws on the
            // first item.
            for (Int32 i = 0; i < count; ++i)
                array.SetValue(GetItem(i), index++);
        }
        //----------------------------------------------------------------------
        public IEnumerator<T> GetEnumerator()
        {
            // The count is read once, at the first MoveNext. Removing items during the loop makes
            // later GetItem calls index past the end, and items added during the loop are not
            // visited.
            Int32 count = GetCount();
            for (Int32 i = 0; i < count; ++i)
                yield return GetItem(i);
        }
        //----------------------------------------------------------------------
        IEnumerator IEnumerable.GetEnumerator()
        {
            Int32 count = GetCount();
            for (Int32 i = 0; i < count; ++i)
                yield return GetItem(i);
        }
    }
    //----------------------------------------------------------------------
}
