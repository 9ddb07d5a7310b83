using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Manages an array object.</summary>
	[System.Serializable()]
	[DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public sealed class ArrayElement<T>: Element, IList<T>, IList where T: Element, new () {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

		/// <overload>
		/// Initializes a new instance of the <b>ArrayElement</b> class.
		/// </overload>
		/// <summary>Initializes a new instance of the <b>ArrayElement</b> class, empty, indirect, and with no host.</summary>
		public ArrayElement() { }

		/// <summary>Initializes a new instance of <b>ArrayElement</b> using the atom and host. If the atom is not an <see cref="ArrayAtom"/> an exception will be thrown.</summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public ArrayElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException("Bad array");
		}

		/// <summary>Initializes a new instance of <b>ArrayElement</b> using the object. If object is not an <see cref="ArrayAtom"/> an exception will be thrown.</summary>
		/// <param name="obj">The object.</param>
		public ArrayElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException("Bad array");
		}

		/// <summary>Creates a new instance of <see cref="ArrayElement"/>.</summary>
		/// <param name="relation">Host collection.</param>
		/// <param name="options">Creation options.</param>
		public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Direct and Indirect set the flag explicitly. Default leaves whatever the
			// parameterless constructor set.
			Create(relation.Host);
		}
		
		/// <summary>Creates a new instance of <see cref="ArrayElement"/>.</summary>
		/// <param name="host">Host collection.</param>
		protected override void Create(IndirectObject host) {
			Assign(new ArrayAtom(), host);
		}

		/// <summary>Assigns based on an atom and a document. If the atom is not an <see cref="ArrayAtom"/> nothing will be assigned and <b>false</b> will be returned.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		/// <returns>True if <paramref name="atom"/> is assigned.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment succeeds only when the base accepts it and the resulting atom is an
			// array. Otherwise the constructors throw "Bad array".
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		internal Factory ElementFactory { get; set; }

		/// <summary>Gets the element type.</summary>
		public Type ElementType {
			get { return typeof(T); }
		}

		/// <summary>Gets or sets a value which indicates whether the elements should be stored as indirect objects.</summary>
		public bool ElementsIndirect { get; set; }

		/// <summary>Gets or sets a value which indicates whether the elements are nullable.</summary>
		public bool Nullable { get; set; }

		internal DictUpdate DictUpdate { get; set; }

		string MakeString() {
			var name = ElementType.ToString();
			var dot = name.LastIndexOf('.');
			if (dot >= 0)
				name = name.Substring(dot + 1);
			// For example, with T as a class named Foo and three items, this gives "Array[Foo/3]".
			return "Array[" + name + "/" + Count.ToString() + "]";
		}

		// Need the index for error reporting
		T FromAtom(Atom atom, int index) {
			if (atom == null)
				return default(T);
			/* because we can't insert atoms into the collection without guaranteeing consitency
			   we need to use an atom cache to record the mapping */
			T obj;
			// Items resolved from the same atom are memoized, so repeated reads return the same
			// wrapper object and any edits made through it stay visible.
			this._cache.TryGetValue(atom, out obj);
			if (obj != null)
				return obj;
			// The index is passed along so the factory and the validation report can name the
			// item's position in the array.
			obj = Element.FromAtom<T>(ElementFactory, atom, Host, index);
			if (obj == null && ValidationContext != null) {
				// A null slot is not an error when the array is nullable and the atom resolves to
				// a PDF null. Anything else that fails to convert is reported at its index.
				if (!Nullable || !(Host.Resolve(atom) is NullAtom)) {
					ValidationContext.Start(index);
					ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
				}
			}
			// Failed lookups are cached as null too, so an atom of the wrong type is converted and
			// reported only once, not on every read.
			this._cache[atom] = obj;
			// The check runs after caching, so a mismatched item still throws on each access even
			// though it comes back from the cache.
			if (obj != null && ElementsIndirect && !(atom is RefAtom))
				throw new ArgumentException(ElementType.Name + " indirectness mismatch", "indirect");
			return obj;
		}

		T GetItem(int index) {
			return FromAtom(((ArrayAtom)Atom)[index], index);
		}

		void SetItem(int index, T value) {
			// Nulls are rejected unless Nullable is set. This keeps unexpected null slots out of
			// the array.
			if (value == null && !Nullable)
				throw new NullReferenceException();
			// The array stores the element's reference when it is indirect and its atom otherwise.
			// A null value is stored as a null atom slot.
			Atom ra = value != null ? value.RefOrAtom : null;
			((ArrayAtom)Atom)[index] = ra;
			// Every change to the underlying array goes through DictUpdate.Commit so the owning
			// dictionary is told about the edit. Other mutators follow the same pattern.
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		int CacheIndexOf(T value) {
			Atom ra = value != null ? value.RefOrAtom : null;
			// Lookup is by atom identity in the array, not by value. An element that wraps an atom
			// not stored here gives -1.
			return ((ArrayAtom)Atom).IndexOf(ra);
		}

		void CacheInsert(int index, T value) {
			if (value == null && !Nullable)
				throw new NullReferenceException();
			Atom ra = value != null ? value.RefOrAtom : null;
			((ArrayAtom)Atom).Insert(index, ra);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		void CacheRemoveAt(int index) {
			((ArrayAtom)Atom).RemoveAt(index);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		void CacheClear() {
			((ArrayAtom)Atom).Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		int CacheCount() {
			return ((ArrayAtom)Atom).Count;
		}

		/// <inheritdoc cref="System.Collections.Generic.IList{T}.this"/>
		public T this[int index] { get { return GetItem(index); } set { SetItem(index, value); } }
		/// <inheritdoc cref="System.Collections.Generic.IList{T}.IndexOf(T)"/>
		public int IndexOf(T value) { return CacheIndexOf(value); }
		/// <inheritdoc cref="System.Collections.Generic.IList{T}.Insert(int,T)"/>
		public void Insert(int index, T value) { CacheInsert(index, value); }
		/// <inheritdoc cref="System.Collections.Generic.IList{T}.RemoveAt(int)"/>
		public void RemoveAt(int index) { CacheRemoveAt(index); }
		#region IList Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index] { get { return GetItem(index); } set { SetItem(index, (T)value); } }
		/// <inheritdoc cref="System.Collections.IList.Add(Object)"/>
		int IList.Add(object obj) {
			// Appending at Count means the returned index is where the item lands. For example,
			// with 4 items the new one is at index 4.
			int index = Count;
			Insert(index, (T)obj);
			return index;
		}
		/// <inheritdoc cref="System.Collections.IList.Clear()"/>
		void IList.Clear() { CacheClear(); }
		/// <inheritdoc cref="System.Collections.IList.Contains(Object)"/>
		bool IList.Contains(object obj) { return CacheIndexOf((T)obj) >= 0; }
		/// <inheritdoc cref="System.Collections.IList.IndexOf(Object)"/>
		int IList.IndexOf(object obj) { return CacheIndexOf((T)obj); }
		/// <inheritdoc cref="System.Collections.IList.Insert(Int32,Object)"/>
		void IList.Insert(int index, object obj) { CacheInsert(index, (T)obj); }
		/// <inheritdoc cref="System.Collections.IList.Remove(Object)"/>
		void IList.Remove(object obj) {
			int index = CacheIndexOf((T)obj);
			if (index >= 0)
				CacheRemoveAt(index);
		}
		/// <inheritdoc cref="System.Collections.IList.RemoveAt(Int32)"/>
		void IList.RemoveAt(int index) { CacheRemoveAt(index); }
		#endregion
		#region ICollection<T> Members
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.Count"/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count { get { return CacheCount(); } }
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.IsReadOnly"/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.Add(T)"/>
		public void Add(T value) { Insert(Count, value); }
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.Clear()"/>
		public void Clear() { CacheClear(); }
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.Contains(T)"/>
		public bool Contains(T value) { return CacheIndexOf(value) >= 0; }
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.CopyTo(T[],Int32)"/>
		public void CopyTo(T[] array, int index) {
			// The count is taken once before the loop. A destination shorter than index plus count
			// throws partway, leaving earlier slots already written.
			int count = CacheCount();
			for (int i = 0; i < count; i++)
				array[index++] = GetItem(i);
		}
		/// <inheritdoc cref="System.Collections.Generic.ICollection{T}.Remove(T)"/>
		public bool Remove(T value) {
			int index = CacheIndexOf(value);
			if (index >= 0)
				CacheRemoveAt(index);
			// Only the first occurrence is removed, and the result reports whether one was found.
			return index >= 0;
		}
		#endregion
		#region ICollection Members
		int ICollection.Count { get { return CacheCount(); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		/// <inheritdoc cref="System.Collections.ICollection.CopyTo(Array,Int32)"/>
		void ICollection.CopyTo(Array array, int index) {
			int count = CacheCount();
			for (int i = 0; i < count; i++)
				array.SetValue(GetItem(i), index++);
		}
		#endregion
		#region IEnumerable<T> Members
		/// <inheritdoc cref="IEnumerable{T}.GetEnumerator()"/>
		public IEnumerator<T> GetEnumerator() {
			// Items are produced lazily, and the count is fixed when enumeration starts. Removing
			// items during enumeration makes later GetItem calls go out of range.
			int count = CacheCount();
			for (int i = 0; i < count; i++)
				yield return GetItem(i);
		}
		#endregion
		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator() {
			int count = CacheCount();
			for (int i = 0; i < count; i++)
				yield return GetItem(i);
		}
		#endregion
	}
}
