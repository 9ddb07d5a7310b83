/*
 * Exposes a PDF array atom as a typed, editable list of T elements, with the generic and
 * non-generic list interfaces both routed through one set of private helpers. Reads convert each
 * stored atom into a T through the element factory and keep the result in a per-atom cache. Writes
 * store the value's RefOrAtom in the underlying array, then pass DictUpdate through
 * DictUpdate.Commit and store what it returns. Item type errors are reported only while
 * ValidationContext is set.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Graphics;
	using WebAlvetor.ABCpdf13.Graphics.Path;
	using WebAlvetor.ABCpdf13.Drawing;
	using WebAlvetor.ABCpdf13.Operations;

	[Serializable]
	[DebuggerDisplay("{DebugValue,nq}")]
	[DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
	public sealed class ArrayElement<T> : Element, IList<T>, IList where T : Element, new() {
		/// <summary>
		/// Maps each atom already read to its converted element, so repeated reads of the same atom
		/// return the same T instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

		public ArrayElement() { }
		public ArrayElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) { throw new ArgumentException(IDS._ASSIGN_FAILED); } }
		public ArrayElement(IndirectObject obj) : this() { if(!Assign(obj)) { throw new ArgumentException(IDS._ASSIGN_FAILED); } }
		/// <summary>
		/// Indirect and Direct set Indirect explicitly, while Default leaves it unchanged; the new
		/// ArrayAtom is created in the relation's host.
		/// </summary>
		public ArrayElement(Element relation, CreationOptions options=CreationOptions.Default) : this() { if(options==CreationOptions.Indirect) { Indirect=true; } if(options==CreationOptions.Direct) { Indirect=false; } Create(relation.Host); }

		protected override void Create(IndirectObject host) { Assign(new ArrayAtom(), host); }
		/// <summary>
		/// Succeeds only if the base assignment works and the resulting atom is an ArrayAtom; the
		/// constructors above turn a false result into ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is ArrayAtom; }

		internal Factory ElementFactory { get; set; }
		public Type ElementType { get { return typeof(T); } }
		public bool ElementsIndirect { get; set; }
		public bool Nullable { get; set; }
		internal DictUpdate DictUpdate { get; set; }

		/// <summary>
		/// Example: with T = RectangleElement and two items this gives "&lt; RectangleElement,
		/// Length = 2 &gt;", the namespace being cut at the last dot.
		/// </summary>
		private string debugValue() { string res = ElementType.ToString(); int pos=res.LastIndexOf('.'); if(pos>=0) { res=res.Substring(pos+1); } return "< " + res + ", Length = " + Count.ToString() + " >"; }

		/// <summary>
		/// A null atom yields null without touching the cache or validation.
		/// </summary>
		private T GetItem(Atom atom, int index) {
			if(atom==null) { return null; }
			T res = default(T);
			_cache.TryGetValue(atom, out res);
			// A cached null does not return here, so an atom that failed conversion is converted,
			// and reported, again on each read.
			if(res!=null) { return res; }
			res = FromAtom<T>(ElementFactory, atom, Host, index);
			if(res==null && ValidationContext!=null) {
				// When Nullable is set, an item that resolves to NullAtom is not a type error.
				bool isNullableNull = Nullable && Host.Resolve(atom) is NullAtom;
				if(!isNullableNull) {
					ValidationContext.Start(index);
					ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
				}
			}
			_cache[atom] = res;
			// This check runs only when the item is converted, not when it is returned from the
			// cache above.
			if(res!=null && ElementsIndirect && !(atom is RefAtom)) {
				throw new ArgumentException(ElementType.Name + " items must be indirect.", "this");
			}
			return res;
		}
		private T getItem(int index) { return GetItem(ArrayAtom[index], index); }
		private void setItem(int index, T value) {
			// Null is accepted only when Nullable is set and is written as a null entry; otherwise
			// NullReferenceException is thrown before anything changes.
			if(value==null && !Nullable) { throw new NullReferenceException(); }
			Atom atom = value==null ? null : value.RefOrAtom;
			ArrayAtom[index] = atom;
			// Every mutation ends this way, and the result of Commit replaces DictUpdate.
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		private int indexOf(T value) {
			// Searches by the value's RefOrAtom, so a match depends on how ArrayAtom compares
			// atoms, not on the T instance.
			Atom atom = value==null ? null : value.RefOrAtom;
			return ArrayAtom.IndexOf(atom);
		}
		private void insertItem(int index, T value) {
			if(value==null && !Nullable) { throw new NullReferenceException(); }
			Atom atom = value==null ? null : value.RefOrAtom;
			ArrayAtom.Insert(index, atom);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		private void removeItem(int index) {
			ArrayAtom.RemoveAt(index);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		private void clear() {
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		private int getCount() { return ArrayAtom.Count; }

		//IList<T>
		public T this[int index] { get { return getItem(index); } set { setItem(index, value); } }
		public int IndexOf(T value) { return indexOf(value); }
		public void Insert(int index, T value) { insertItem(index, value); }
		public void RemoveAt(int index) { removeItem(index); }

		//IList
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index] { get { return getItem(index); } set { setItem(index, (T)value); } }
		/// <summary>
		/// Returns where the item lands, which is the count before insertion: a list of three items
		/// gives index 3.
		/// </summary>
		int IList.Add(object obj) { int index=Count; Insert(index, (T)obj); return index; }
		void IList.Clear() { clear(); }
		bool IList.Contains(object obj) { return indexOf((T)obj)>=0; }
		int IList.IndexOf(object obj) { return indexOf((T)obj); }
		void IList.Insert(int index, object obj) { insertItem(index, (T)obj); }
		void IList.Remove(object obj) { int index=indexOf((T)obj); if(index>=0) { removeItem(index); } }
		void IList.RemoveAt(int index) { this.removeItem(index); }

		//ICollection<T>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count { get { return getCount(); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }
		public void Add(T value) { Insert(Count, value); }
		public void Clear() { clear(); }
		public bool Contains(T value) { return indexOf(value)>=0; }
		/// <summary>
		/// There is no bounds check: array must have room for Count items starting at index, or the
		/// array indexer throws partway through.
		/// </summary>
		public void CopyTo(T[] array, int index) { int n=getCount(); int ptr=0; while(ptr<n) { array[index++]=getItem(ptr++); } }
		public bool Remove(T value) { int pos = indexOf(value); if(pos>=0) { removeItem(pos); } return pos>=0; }

		//ICollection
		int ICollection.Count { get { return getCount(); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) { int n=getCount(); int ptr=0; while(ptr<n) { array.SetValue(getItem(ptr++), index++); } }

		//IEnumerable<T>
		public IEnumerator<T> GetEnumerator() {
			// Count is read once at the start, and items are converted lazily as the enumerator
			// advances.
			int n=getCount();
			for(int i=0; i<n; ++i) { yield return getItem(i); }
		}

		//IEnumerable
		IEnumerator IEnumerable.GetEnumerator() {
			int n=getCount();
			for(int i=0; i<n; ++i) { yield return getItem(i); }
		}

	}

}
