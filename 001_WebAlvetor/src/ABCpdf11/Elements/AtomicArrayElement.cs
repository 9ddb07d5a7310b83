using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	//-----------------------------------------------------------------------------------------
	#region AtomicArray

	/// <summary>
	/// An AtomicArrayElement stores atoms as an array
	/// </summary>
	/// <remarks>
	/// This class operates on normalized atom values, i.e. names and strings are returned as just their text
	/// <para>Note that arrays of arrays, arrays of dictionaries, or arrays of streams are not supported here.</para>
	/// </remarks>
	[Serializable()]
	[System.Diagnostics.DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>))]
	[System.Diagnostics.DebuggerDisplay("{DebugValue,nq}")]
	public sealed class AtomicArrayElement<T> : Element, IList<T>, IList
	{
		#region Construction
		/// <summary>
		/// Constructs an empty AtomicArrayElement
		/// </summary>
		public AtomicArrayElement() : base()
		{
			// T is limited to the five CLR types that FromAtom and ToAtom can map; any other type
			// would make every read return default and every write produce a null atom, so it is
			// rejected here before any atom is attached.
			if (typeof(T) != typeof(string) && typeof(T) != typeof(int) && typeof(T) != typeof(double) && typeof(T) != typeof(double?) && typeof(T) != typeof(bool))
				throw new InvalidOperationException("Invalid AtomicArray type '" + typeof(T) + "'");

			// All atom kinds are accepted by default. For T of string, both Names and Strings are
			// on, so reads accept either kind, while writes always produce a NameAtom because the
			// Names branch in ToAtom is tested first.
			AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
		}

		/// <summary>
		/// Initializes a new AtomicArrayElement with an existing Atom
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">HostIndirectObject that wraps the Atom</param>
		public AtomicArrayElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not an ArrayAtom, so a dictionary or stream
			// passed in fails here rather than on first access.
			if (!Assign(atom, host))
				throw new ArgumentException("AtomicArrayElement requires a valid ArrayAtom");
		}

		/// <summary>
		/// Initializes a new AtomicArrayElement with an existing HostEIndirectObject
		/// </summary>
		/// <param name="obj">HostIndirectObject to wrap, whose Atom must be an ArrayAtom</param>
		public AtomicArrayElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("AtomicArrayElement requires a valid ArrayAtom");
		}

		/// <summary>
		/// Creates a new AtomicArrayElement in null space
		/// </summary>
		/// <param name="relation">An optional hint Element that may be used to determine where newly created HostIndirectObjects will reside</param>
		/// <param name="options">CreateOptions</param>
		public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as set by the base constructor; only the two explicit
			// options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			// relation is dereferenced without a null check, so despite being described as
			// optional a null relation throws here.
			Create(relation.Host);
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Common Methods
		/// <summary>
		/// Sets a new Atom
		/// </summary>
		/// <param name="atom">An atom, which must be an array</param>
		/// <param name="host">The HostIndirectObject that wraps the Atom. Can be null if the atom is direct. An exception will be thrown otherwise</param>
		/// <remarks>
		/// Assigning a new Atom will invalidate any Elements that were derived from this one. It is safe to access derived elements, but changes will not be 
		/// represented in the underlying data structure
		/// </remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first and may already have replaced Atom, so a false result
			// can leave this element holding a non-array atom.
			return (base.Assign(atom, host) && Atom is ArrayAtom);
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region AtomicArray Implementation
		/// <summary>
		/// Determines which Atoms will be accepted
		/// </summary>
		public AtomicTypes AtomicTypes { get; set; }

		/// <summary>
		/// Determines whether the underlying data value should be updated after calls to this array
		/// </summary>
		internal DictUpdate DictUpdate { get; set; }

		/// <summary>
		/// The type name is trimmed after the last dot, so System.Double becomes 'double' and the
		/// message reads like "'double' at element 3.". Count is the current length, not the index
		/// of the failing item.
		/// </summary>
		string DescribeItemType() //description of a typical entry type, for error reporting
		{
			string text = typeof(T).ToString().ToLowerInvariant();
			int reflect_pos = text.LastIndexOf('.');
			if (reflect_pos >= 0) text = text.Substring(reflect_pos + 1);
			return "'" + text + "' at element " + Count + ".";
		}

		T FromAtom(Atom atom)
		{
			// The reference is reported to the validator before it is resolved, because after
			// Resolve the RefAtom is no longer available.
			if (ValidationContext != null)
				ValidationContext.Seen(atom as RefAtom);
			atom = Host.Resolve(atom);

			string expecting = null;

			// The order of these blocks matters for strings: a NameAtom is tried before a
			// StringAtom, and expecting keeps the last failed kind, so a bad string entry reports
			// "string".
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
			{
				NameAtom v = atom as NameAtom;
				if (v != null) return (T)(object)v.Text;
				expecting = "name";
			}

			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
			{
				StringAtom v = atom as StringAtom;
				if (v != null) return (T)(object)v.Text;
				expecting = "string";
			}

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
			{
				NumAtom v = atom as NumAtom;
				if (v != null) return (T)(object)v.Real;
				expecting = "number";
			}

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				NumAtom v = atom as NumAtom;
				if (v != null) return (T)(object)v.Real;
				// Only the nullable double form maps a PDF null to an item; for plain double a
				// NullAtom is reported as an incorrect type and reads as 0.
				if (atom is NullAtom) return default;
				expecting = "number";
			}

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
			{
				NumAtom v = atom as NumAtom;
				// Num is used for int, so a real value such as 2.5 in the array is read through
				// the atom's integer conversion rather than rejected.
				if (v != null) return (T)(object)v.Num;
				expecting = "number";
			}

			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
			{
				BoolAtom v = atom as BoolAtom;
				if (v != null) return (T)(object)v.Truth;
				expecting = "bool";
			}

			// An atom of the wrong kind never throws; it is reported when validating and otherwise
			// silently read as default (null, 0 or false).
			if (ValidationContext != null)
				ValidationContext.ReportIncorrectItemType(expecting, atom != null ? atom.GetType().Name : "missing", atom);

			return default;
		}

		/// <summary>
		/// Returns null when T matches no enabled flag in AtomicTypes, for example string with both
		/// Names and Strings cleared; callers store that null into the array unchanged.
		/// </summary>
		Atom ToAtom(T item)
		{
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
				{ return new NameAtom((string)(object)item); }

			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
				{ return new StringAtom((string)(object)item); }

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
				{ return new NumAtom((int)(object)item); }

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
				{ return new NumAtom((double)(object)item); }

			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				double? v = (double?)(object)item;
				if (v != null) return new NumAtom((double)v);
				return new NullAtom();
			}

			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
				{ return new BoolAtom((bool)(object)item); }

			return null;
		}

		T GetItem(int index)
		{
			return FromAtom(ArrayAtom[index]);
		}

		void SetItem(int index, T item)
		{
			ArrayAtom[index] = ToAtom(item);
			// Every mutation commits through DictUpdate so that an owning dictionary can write the
			// changed array back; reads never commit.
			DictUpdate = WebAlvetor.ABCpdf11.Elements.DictUpdate.Commit(DictUpdate);
		}

		int FindIndex(T item)
		{
			ArrayAtom array = ArrayAtom;
			for (int count = array.Count, i = 0; i < count; ++i)
			{
				// Each entry is resolved here and FromAtom resolves it again. Comparison is on the
				// converted value, so an entry of the wrong kind matches a search for default, for
				// example 0 or null.
				Atom atom = Host.Resolve(array[i]);
				T val = FromAtom(atom);
				if (EqualityComparer<T>.Default.Equals(item, val)) return i;
			}
			return -1;
		}

		void InsertItem(int index, T item)
		{
			ArrayAtom.Insert(index, ToAtom(item));
			DictUpdate = WebAlvetor.ABCpdf11.Elements.DictUpdate.Commit(DictUpdate);
		}

		void RemoveItem(int index)
		{
			ArrayAtom.RemoveAt(index);
			DictUpdate = WebAlvetor.ABCpdf11.Elements.DictUpdate.Commit(DictUpdate);
		}

		void ClearItems()
		{
			ArrayAtom.Clear();
			DictUpdate = WebAlvetor.ABCpdf11.Elements.DictUpdate.Commit(DictUpdate);
		}

		int GetCount()
		{
			return ArrayAtom.Count;
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region IList
		#region IList Methods
		/// <summary>Accesses the element at the specified index.</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		public T this[int index]
		{
			get { return GetItem(index); }
			set { SetItem(index, value); }
		}

		/// <summary>Determines the index of a specific item in the IList&lt;T&gt;.</summary>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		/// <param name="value">The object to locate in the IList&lt;T&gt;.</param>
		public int IndexOf(T value) { return FindIndex(value); }

		/// <summary>Inserts an item to the IList&lt;T&gt; at the specified index.</summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="value">The object to insert into the IList&lt;T&gt;.</param>
		/// <exception cref="ArgumentOutOfRangeException">index is not a valid index in the IList&lt;T&gt;.</exception>
		/// <exception cref="NotSupportedException">The IList&lt;T&gt; is read-only. -or- The IList&lt;T&gt; has a fixed size.</exception>
		public void Insert(int index, T value) { InsertItem(index, value); }

		/// <summary>Removes the IList&lt;T&gt; item at the specified index.</summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		/// <exception cref="ArgumentOutOfRangeException">index is not a valid index in the IList&lt;T&gt;.</exception>
		/// <exception cref="NotSupportedException">The IList&lt;T&gt; is read-only. -or- The IList&lt;T&gt; has a fixed size.</exception>
		public void RemoveAt(int index) { RemoveItem(index); }
		#endregion

	  #region IList Properties
	  /// <summary>Gets a value indicating whether the IList has a fixed size.</summary>
		/// <returns>true if the IList has a fixed size; otherwise, false.</returns>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return false; } }

		/// <summary>Gets a value indicating whether the IList is read-only.</summary>
		/// <returns>true if the IList is read-only; otherwise, false.</returns>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return false; } }

		/// <summary>Accesses the element at the specified index.</summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
	  object IList.this[int index]
		{
			get
			{
				// The untyped indexer boxes the converted value; a null double? comes back as a
				// null object.
				return GetItem(index);
			}
			// The casts in the untyped IList members throw InvalidCastException for objects that
			// are not T, and a null object throws for value types other than double?.
			set { SetItem(index, (T)value); }
		}
	  #endregion

	  #region IList Methods
	  /// <summary>
	  /// Appends at the old count and returns that count, which is the new item's index, as
	  /// IList.Add requires.
	  /// </summary>
	  int IList.Add(object obj)
		{
			int count = Count;
			Insert(count, (T)obj);
			return count;
		}

		void IList.Clear()
		{
			ClearItems();
		}

		bool IList.Contains(object obj)
		{
			return FindIndex((T)obj) >= 0;
		}

		int IList.IndexOf(object obj)
		{
			return FindIndex((T)obj);
		}

		void IList.Insert(int index, object obj)
		{
			InsertItem(index, (T)obj);
		}

		void IList.Remove(object obj)
		{
			int index = FindIndex((T)obj);
			// Only the first match is removed; a missing item is ignored without error.
			if (index >= 0) RemoveItem(index);
		}

		void IList.RemoveAt(int index)
		{
			RemoveItem(index);
		}
	  #endregion
	  #endregion

	  //-----------------------------------------------------------------------------------------
	  #region ICollection
	  #region ICollection Properties
	  /// <summary>Gets the number of elements contained in the ICollection&lt;T&gt;.</summary>
		/// <returns>The number of elements contained in the ICollection&lt;T&gt;.</returns>
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Count { get { return GetCount(); } }

		/// <summary>Gets a value indicating whether the ICollection&lt;T&gt; is read-only.</summary>
		/// <returns>true if the ICollection&lt;T&gt; is read-only; otherwise, false.</returns>
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }
	  #endregion

	  #region ICollection Methods
	  /// <summary>Adds an item to the ICollection&lt;T&gt;.</summary>
		/// <param name="value">The object to add to the ICollection&lt;T&gt;.</param>
	  public void Add(T value)
		{
			Insert(Count, value);
		}

		/// <summary>Removes all items from the ICollection&lt;T&gt;.</summary>
		public void Clear()
		{
			ClearItems();
		}

		/// <summary>Determines whether the ICollection&lt;T&gt; contains a specific value.</summary>
		/// <returns>true if item is found in the ICollection&lt;T&gt;; otherwise, false.</returns>
		/// <param name="value">The object to locate in the ICollection&lt;T&gt;.</param>
	  public bool Contains(T value)
		{
			return FindIndex(value) >= 0;
		}

		/// <summary>Copies the elements of the ICollection&lt;T&gt; to an Array, starting at a particular Array index.</summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from ICollection&lt;T&gt;. The Array must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
	  public void CopyTo(T[] array, int index)
		{
			// The destination is not range-checked up front, so a short array fails part-way with
			// some items already copied.
			for (int i = GetCount(), j = 0; j < i; ++j)
				array[index++] = GetItem(j);
		}

		/// <summary>Removes the first occurrence of a specific object from the ICollection&lt;T&gt;.</summary>
		/// <returns>true if item was successfully removed from the ICollection&lt;T&gt;; otherwise, false. This method also returns false if item is not found in the original ICollection&lt;T&gt;.</returns>
		/// <param name="value">The object to remove from the ICollection&lt;T&gt;.</param>
	  public bool Remove(T value)
		{
			int index = FindIndex(value);
			if (index >= 0) RemoveItem(index);
			return index >= 0;
		}
	  #endregion
	  #endregion

	  //-----------------------------------------------------------------------------------------
	  #region ICollection Interface
	  #region ICollection Properties
	  /// <summary>Gets the number of elements contained in the ICollection.</summary>
		/// <returns>The number of elements contained in the ICollection.</returns>
		int ICollection.Count { get { return GetCount(); } }

	  /// <summary>Gets a value indicating whether access to the ICollection is synchronized (thread safe).</summary>
		/// <returns>true if access to the ICollection is synchronized (thread safe); otherwise, false.</returns>
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>Gets an object that can be used to synchronize access to the ICollection.</summary>
		/// <returns>An object that can be used to synchronize access to the ICollection.</returns>
	  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
	  #endregion

	  #region ICollection Methods
	  /// <summary>
	  /// SetValue boxes each item, so the target array must be able to hold T or an exception is
	  /// thrown part-way through.
	  /// </summary>
	  void ICollection.CopyTo(Array array, int index)
		{
			for (int i = GetCount(), j = 0; j < i; ++j)
				array.SetValue(GetItem(j), index++);
		}
	  #endregion
	  #endregion

	  //-----------------------------------------------------------------------------------------
	  #region IEnumerable
	  #region IEnumerable Methods
	  /// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate through the collection.</returns>
	  public IEnumerator<T> GetEnumerator()
		{
			// Items are fetched lazily and the count is captured once at the start, so removing
			// items during enumeration makes later GetItem calls go out of range.
			for (int i = GetCount(), j = 0; j < i; ++j)
				yield return GetItem(j);
		}
	  #endregion
	  #endregion

	  //-----------------------------------------------------------------------------------------
	  #region IEnumerable Interface
	  #region IEnumerable Interface Methods
	  IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = GetCount(), j = 0; j < i; ++j)
				yield return GetItem(j);
		}
	  #endregion
	  #endregion
  }
	#endregion
}
