/*
 * Presents a PDF array atom as a typed, editable list of elements of type T, implementing both the
 * generic and non-generic list and collection interfaces. Reads go through GetItem, which wraps
 * each atom in a T using ElementFactory and keeps the wrapper in a per-array cache keyed by atom.
 * Writes store the element's RefOrAtom in the underlying ArrayAtom. After each change, the current
 * DictUpdate is passed to DictUpdate.Commit and the result is stored back. Indexers, enumerators,
 * CopyTo and the interface members all route through the same private helpers, so every read path
 * converts and caches items the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    [Serializable]
    [DebuggerDisplay("{DebugValue,nq}")]
    [DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
    public sealed class ArrayElement<T> : Element, IList<T>, IList, ICollection where T : Element, new()
    {
        /// <summary>
        /// Holds wrappers already built for atoms, including null results; a cached null is not
        /// returned early, so conversion is retried on every later read of that atom. No member of
        /// this class removes entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

        public ArrayElement() { }
        /// <summary>
        /// Throws ArgumentException whenever Assign returns false, which includes any atom that is
        /// not an ArrayAtom.
        /// </summary>
        public ArrayElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) {
                throw new ArgumentException(XA.DA[940975410]);
            }
        }
        public ArrayElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) {
                throw new ArgumentException(XA.DA[940975358]);
            }
        }
        /// <summary>
        /// Only Indirect and Direct set Indirect here; any other option, such as Default, leaves it
        /// as it was. Create then attaches a new empty ArrayAtom to the relation's host.
        /// </summary>
        public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        protected override void Create(IndirectObject host)
        {
            Assign(new ArrayAtom(), host);
        }
        /// <summary>
        /// The ArrayAtom type check runs only after the base assignment succeeds, and both must
        /// pass for a true result.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        /// <summary>
        /// Passed to Element.FromAtom when items are read.
        /// </summary>
        internal Element.Factory ElementFactory { get; set; }
        public Type ElementType { get { return typeof(T); } }
        /// <summary>
        /// When true, GetItem throws for any successfully wrapped item whose atom is not a RefAtom.
        /// </summary>
        public bool ElementsIndirect { get; set; } 
        /// <summary>
        /// Allows null values in SetAt and InsertAt, and suppresses the wrong-type report for
        /// entries that resolve to a NullAtom.
        /// </summary>
        public bool Nullable { get; set; }
        internal DictUpdate DictUpdate { get; set; } 

        /// <summary>
        /// Strips the namespace from the type name, so a RectangleElement item type yields
        /// "RectangleElement". That name and Count are then joined between fixed strings.
        /// </summary>
        string GetDebugDescription()
        {
            string name = ElementType.ToString();
            int ix = name.LastIndexOf('.');
            if (ix >= 0) {
                name = name.Substring(ix + 1);
            }
            return XA.DA[940976321] + name + XA.DA[940951989] + Count.ToString() + XA.DA[940976345];
        }

        /// <summary>
        /// A cached non-null wrapper is returned at once. Otherwise the atom is converted, a failed
        /// conversion is reported if a validation is running, and the result is cached before it is
        /// returned.
        /// </summary>
        T GetItem(Atom atom, int index)
        {
            if (atom == null) return null;

            T item;
            _cache.TryGetValue(atom, out item);
            if (item != null) return item;
            item = Element.FromAtom<T>(ElementFactory, atom, Host, index);
            if (item == null && ValidationContext != null) {
                // A failed conversion is reported unless Nullable is set and the atom resolves
                // through the host to a NullAtom.
                if (!Nullable || !(Host.Resolve(atom) is NullAtom)) {
                    ValidationContext.Start(index);
                    ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
                }
            }
            _cache[atom] = item;
            // This check runs after caching, so an item that fails it stays in the cache even
            // though the call throws.
            if (item != null && ElementsIndirect && !(atom is RefAtom)) {
                throw new ArgumentException(ElementType.Name + XA.DA[940976342], XA.DA[940977770]);
            }
            return item;
        }
        T GetAt(int index)
        {
            return GetItem(ArrayAtom[index], index);
        }
        /// <summary>
        /// Stores RefOrAtom, so an indirect element is written as a reference rather than inlined.
        /// </summary>
        void SetAt(int index, T value)
        {
            if (value == null && !Nullable) {
                throw new NullReferenceException();
            }
            Atom atom = value == null ? null : value.RefOrAtom;
            ArrayAtom[index] = atom;
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        /// <summary>
        /// Compares stored atoms rather than wrapper objects, so two wrappers around the same atom
        /// find the same index.
        /// </summary>
        int IndexOfItem(T value)
        {
            Atom atom = value == null ? null : value.RefOrAtom;
            return ArrayAtom.IndexOf(atom);
        }
        void InsertAt(int index, T value)
        {
            if (value == null && !Nullable) {
                throw new NullReferenceException();
            }
            Atom atom = value == null ? null : value.RefOrAtom;
            ArrayAtom.Insert(index, atom);
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        void RemoveItemAt(int index)
        {
            ArrayAtom.RemoveAt(index);
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        void ClearItems()
        {
            ArrayAtom.Clear();
            DictUpdate = DictUpdate.Commit(DictUpdate);
        }
        int GetCount()
        {
            return ArrayAtom.Count;
        }

        public T this[int index] {
            get { return GetAt(index); }
            set { SetAt(index, value); }
        }
        public int IndexOf(T value)
        {
            return IndexOfItem(value);
        }
        public void Insert(int index, T value)
        {
            InsertAt(index, value);
        }
        public void RemoveAt(int index)
        {
            RemoveItemAt(index);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize
        {
            get { return false; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly
        {
            get { return false; }
        }
        object IList.this[int index]
        {
            get { return GetAt(index); }
            set { SetAt(index, (T)value); }
        }
        /// <summary>
        /// The returned index is the count before insertion; with 3 items, the value goes to index
        /// 3 and 3 is returned.
        /// </summary>
        int IList.Add(object obj)
        {
            int index = Count;
            Insert(index, (T)obj);
            return index;
        }
        void IList.Clear()
        {
            ClearItems();
        }
        /// <summary>
        /// The cast throws InvalidCastException for a non-null object that is not a T.
        /// </summary>
        bool IList.Contains(object obj)
        {
            return IndexOfItem((T)obj) >= 0;
        }
        int IList.IndexOf(object obj)
        {
            return IndexOfItem((T)obj);
        }
        void IList.Insert(int index, object obj)
        {
            InsertAt(index, (T)obj);
        }
        void IList.Remove(object obj)
        {
            int index = IndexOfItem((T)obj);
            if (index >= 0) {
                RemoveItemAt(index);
            }
        }
        void IList.RemoveAt(int index)
        {
            RemoveItemAt(index);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Count
        {
            get { return GetCount(); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsReadOnly
        {
            get { return false; }
        }
        public void Add(T value)
        {
            Insert(Count, value);
        }
        public void Clear()
        {
            ClearItems();
        }
        public bool Contains(T value)
        {
            return IndexOfItem(value) >= 0;
        }
        /// <summary>
        /// Converts each item through GetAt, filling the target from index onward. Bounds are
        /// checked only by the array itself.
        /// </summary>
        public void CopyTo(T[] array, int index)
        {
            int n = GetCount();
            for (int i = 0; i < n; i++) {
                array[index++] = GetAt(i);
            }
        }
        public bool Remove(T value)
        {
            int index = IndexOfItem(value);
            if (index >= 0) {
                RemoveItemAt(index);
            }
            return index >= 0;
        }

        int ICollection.Count
        {
            get { return GetCount(); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot
        {
            // The list itself serves as the lock object.
            get { return this; }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            int n = GetCount();
            for (int i = 0; i < n; i++) {
                array.SetValue(GetAt(i), index++);
            }
        }
        /// <summary>
        /// The count is read once at the start and items are converted lazily, one per step.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            int n = GetCount();
            for (int i = 0; i < n; i++) {
                yield return GetAt(i);
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            int n = GetCount();
            for (int i = 0; i < n; i++) {
                yield return GetAt(i);
            }
        }
    }
}
