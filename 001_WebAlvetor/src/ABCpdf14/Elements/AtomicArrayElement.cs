using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region AtomicArrayElement

	/// <summary>
	/// <para>
	/// Arrays of a single type of Atom (i.e. all strings). Can be used to directly manipulate arrays.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// String atoms can represent:
	/// Name atoms with <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Names"/> type.
	/// String atoms with <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Strings"/> type.
	/// An atomic element must include either <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Names"/> or
	/// <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Strings"/> type values in its <see cref="AtomicTypes"/> value.
	/// </para>
	/// <para>
	/// Numeric atoms can represent:
	/// Numeric atoms with <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers"/> type.
	/// </para>
	/// <para>
	/// Boolean atoms can represent:
	/// Boolean atoms with <see cref="WebAlvetor.ABCpdf14.Elements.AtomicTypes.Booleans"/> type.
	/// </para>
	/// </remarks>
	/// <typeparam name="T">The type of Atom required by the AtomicArrayElement instance.</typeparam>

	[Serializable]
	[DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public sealed class AtomicArrayElement<T> : Element, IList<T>, IList
	{
		#region Constructors

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AtomicArrayElement"/>.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="Elements.Element.Indirect"/> will be <see langword="true"/>.
		/// </para>
		/// </remarks>

		public AtomicArrayElement()
		{
			// Only these five item types have an atom mapping in AtomToValue and ValueToAtom, so
			// any other T is rejected here rather than failing later on every read or write.
			if (
				typeof(T) != typeof(System.String) &&
				typeof(T) != typeof(System.Int32) &&
				typeof(T) != typeof(System.Double) &&
				typeof(T) != typeof(System.Nullable<double>) &&
				typeof(T) != typeof(System.Boolean)
			)
			{
				throw new InvalidOperationException("Unsupported type: " + typeof(T).ToString());
			}

			// All four kinds start enabled. For T = string the Names branch is tested first in
			// both directions, so strings are written as name atoms unless a caller clears the
			// Names flag.
			AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AtomicArrayElement"/> around an atom.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="Elements.Element.Atom"/> will not be <see langword="null"/>,
		/// though <see cref="Elements.Element.Ref"/> may be <see langword="null"/>.
		/// </para>
		/// </remarks>
		/// <param name="atom">Atom wrapped by the instance.</param>
		/// <param name="host">Host dictionary.</param>
		/// <exception cref="ArgumentException">atom has host conflict with another atom.</exception>

		public AtomicArrayElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the base assignment fails or when the wrapped atom is not
			// an ArrayAtom, so a dictionary or scalar atom also ends up here.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("atom2 has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AtomicArrayElement"/> around an
		/// indirect object.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="Elements.Element.Atom"/> will not be <see langword="null"/>,
		/// <see cref="Elements.Element.Ref"/> will not be <see langword="null"/>.
		/// </para>
		/// </remarks>
		/// <param name="obj">Indirect object wrapped by the instance.</param>
		/// <exception cref="ArgumentException">obj has host conflict with another atom.</exception>

		public AtomicArrayElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("obj has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AtomicArrayElement"/> using a
		/// relative element for context.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// This constructor may be used to get specialized elements that are wrappers around specific
		/// Atom types. Implementors of extended elements may use this if their inheriting classes have
		/// no constructors.
		/// </para>
		/// </remarks>
		/// <param name="relation">Relative entry.</param>
		/// <param name="options">Creation options.</param>

		public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect as the parameterless constructor set it, and
			// only the explicit options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;

			// The relation is used only for its host; a null relation throws before any array is
			// created.
			Create(relation.Host);
		}
		#endregion // Constructors

		/// <inheritdoc />
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		/// <inheritdoc />
		/// <remarks>
		/// <para>
		/// <see cref="Elements.Element.Atom"/> will not be <see langword="null"/>.
		/// <see cref="Elements.Element.Ref"/> may be <see langword="null"/>.
		/// </para>
		/// </remarks>

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold. The base call runs first, so a non-array atom may already
			// be attached when false is returned, and the callers treat that as an error.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		/// <summary>
		/// This is a flag set, and each conversion branch requires its whole flag to be present. If
		/// the matching flag for T is cleared, reads return default(T) and writes produce a null
		/// atom.
		/// </summary>
		public AtomicTypes AtomicTypes { get; set; }

		internal DictUpdate DictUpdate
		{ get; set; }

		/// <summary>
		/// Gives the short lowercase type name plus the current count, for example "double[3] " for
		/// a three-item array of double.
		/// </summary>
		private string LoggingInfo()
		{
			string name = typeof(T).ToString().ToLowerInvariant();
			int dot = name.LastIndexOf('.');
			if (dot >= 0) name = name.Substring(dot + 1);
			return String.Format("{0}[{1}] ", name, Count);
		}

		private T AtomToValue(Atom atom)
		{
			// The raw atom is reported before resolution so that validation can record any
			// reference it follows.
			if (ValidationContext != null) ValidationContext.Seen(atom as RefAtom);
			atom = Host.Resolve(atom);

			string warning = null;
			// When both Names and Strings are enabled, a name atom wins and a string atom falls
			// through to the next branch. The warning ends up describing the last branch tried for
			// T.
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(System.String))
			{
				NameAtom na = atom as NameAtom;
				if (na != null) return (T)(object)na.Text;
				warning = "array of names type";
			}
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(System.String))
			{
				StringAtom sa = atom as StringAtom;
				if (sa != null) return (T)(object)sa.Text;
				warning = "array of strings type";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Double))
			{
				NumAtom na = atom as NumAtom;
				if (na != null) return (T)(object)na.Real;
				warning = "array of numbers type";
			}
			// A PDF null maps to a null double? here, so null items round-trip for this item type
			// only.
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Nullable<double>))
			{
				NumAtom na = atom as NumAtom;
				if (na != null) return (T)(object)na.Real;
				if (atom is NullAtom) return default(T);
				warning = "array of numbers type";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Int32))
			{
				NumAtom na = atom as NumAtom;
				// Uses the atom's integer view, so a real-valued item read as int can lose its
				// fraction.
				if (na != null) return (T)(object)na.Num;
				warning = "array of numbers type";
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(System.Boolean))
			{
				BoolAtom ba = atom as BoolAtom;
				if (ba != null) return (T)(object)ba.Truth;
				warning = "array of Booleans type";
			}

			// No matching atom is reported as an incorrect item type, and the caller still gets
			// default(T), so a wrong-typed item reads as null, 0 or false instead of throwing.
			if (ValidationContext != null)
				ValidationContext.ReportIncorrectItemType(warning, atom != null ? atom.GetType().Name : "null", atom);

			return default(T);
		}

		/// <summary>
		/// Branch order decides the written atom type. Names is tested before Strings, so with the
		/// default flags a string always becomes a name atom.
		/// </summary>
		private Atom ValueToAtom(T newValue)
		{
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(System.String))
				return new NameAtom((System.String) (object)newValue);
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(System.String))
				return new StringAtom((System.String) (object)newValue);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Int32))
				return new NumAtom((System.Int32) (object)newValue);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Double))
				return new NumAtom((System.Double) (object)newValue);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(System.Nullable<double>))
			{
				System.Nullable<double> value = (System.Nullable<double>)(object)newValue;
				// A null double? becomes a PDF null atom, which AtomToValue maps back to null.
				if (value.HasValue)
					return new NumAtom((System.Double)(object)value.Value);
				return new NullAtom();
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(System.Boolean))
				return new BoolAtom((System.Boolean) (object) newValue);

			// Reached only when the flag for T has been cleared, so a null atom is then stored in
			// the array.
			return null;
		}

		/// <summary>
		/// <para>
		/// Indexer property that gets or sets the item at the specified index.
		/// </para>
		/// </summary>
		/// <param name="index">The zero-based index.</param>

		public T this[int index]
		{
			get { return GetValue(index); }
			set { SetValue(index, value); }
		}

		private T GetValue(int index)
		{
			return AtomToValue(ArrayAtom[index]);
		}

		private void SetValue(int index, T item)
		{
			// Every mutation commits DictUpdate after changing the array. Skipping the commit
			// leaves the change unrecorded for whatever DictUpdate tracks.
			ArrayAtom[index] = ValueToAtom(item);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		/// <summary>
		/// This is a linear scan that compares converted values, not atoms. Wrong-typed items
		/// convert to default(T), so searching for default(T) can match them.
		/// </summary>
		private int SearchValue(T item)
		{
			ArrayAtom array = ArrayAtom;
			for (int i = 0, n = array.Count; i < n; ++i)
			{
				// The item is resolved here and resolved again inside AtomToValue, which gives the
				// same atom for an already resolved value.
				Atom a = Host.Resolve(array[i]);
				T t = AtomToValue(a);
				if (EqualityComparer<T>.Default.Equals(item, t))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// <para>
		/// Gets the index of the first occurence of a value.
		/// </para>
		/// </summary>
		/// <param name="value">Item value.</param>
		/// <returns>Returns the index of the first occurence of item.</returns>
		/// <remarks>
		/// <para>
		/// If the item is not present in the list, -1 is returned.
		/// </para>
		/// </remarks>

		public int IndexOf(T value)
		{
			return SearchValue(value);
		}

		private void InsertItem(int index, T item)
		{
            // Inserting at index Count appends to the end. Add and IList.Add depend on this.
            ArrayAtom.Insert(index, ValueToAtom(item));
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		private void RemoveItemAt(int index)
		{
			ArrayAtom.RemoveAt(index);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		/// <summary>
		/// <para>
		/// Inserts an item to the list at the specified index.
		/// </para>
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="value">The object to insert.</param>
		/// <remarks>
		/// <para>
		/// The index, if valid, must be less than or equal to the size of the list.
		/// </para>
		/// </remarks>

		public void Insert(int index, T value)
		{
			InsertItem(index, value);
		}

		/// <summary>
		/// <para>
		/// Removes the list item at the specified index.
		/// </para>
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>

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
			get
			{
				return GetValue(index);
			}
			set
			{
				// The non-generic setter casts the value, so an object of the wrong type throws
				// InvalidCastException before the array is touched.
				SetValue(index, (T)value);
			}
		}

		int IList.Add(object obj)
		{
			// The index is captured before the insert so the position of the new item is returned,
			// as IList.Add requires.
			int index = Count;
			Insert(index, (T)obj);
			return index;
		}

		void IList.Clear()
		{
			ClearItems();
		}

		bool IList.Contains(object obj)
		{
			return SearchValue((T)obj) >= 0;
		}

		int IList.IndexOf(object obj)
		{
			return SearchValue((T)obj);
		}

		void IList.Insert(int index, object obj)
		{
			InsertItem(index, (T)obj);
		}

		void IList.Remove(object obj)
		{
			// Only the first equal item is removed, and a missing value is silently ignored.
			int index = SearchValue((T)obj);
			if (index >= 0)
			{
				RemoveItemAt(index);
			}
		}

		void IList.RemoveAt(int index)
		{
			RemoveItemAt(index);
		}

		private void ClearItems()
		{
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		private int GetCount()
		{
			return ArrayAtom.Count;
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

		/// <summary>
		/// <para>
		/// Adds an item to the array element.
		/// </para>
		/// </summary>
		/// <param name="value">The object to be added to the end of the array element.</param>

		public void Add(T value)
		{
			InsertItem(Count, value);
		}

		/// <summary>
		/// <para>
		/// Removes all items from the array.
		/// </para>
		/// </summary>

		public void Clear()
		{
			ClearItems();
		}

		/// <summary>
		/// <para>
		/// Determines whether an element is in the array element.
		/// </para>
		/// </summary>
		/// <param name="value">The object to locate in the array element.</param>
		/// <returns>Returns <see langword="true"/> if item is found in the array; otherwise, <see langword="false"/>.</returns>

		public bool Contains(T value)
		{
			return SearchValue(value) >= 0;
		}

		/// <summary>
		/// <para>
		/// Copies the entire array element to a compatible one-dimensional array,
		/// starting at the specified index of the target array.
		/// </para>
		/// </summary>
		/// <param name="array">
		/// The one-dimensional array that is the destination of the elements copied from array element.
		/// The array element must have zero-based indexing.
		/// </param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		/// <remarks>
		/// <para>
		/// The size of array must be large enough to accept the number of items in the list, when
		/// starting at index.
		/// </para>
		/// </remarks>

		public void CopyTo(T[] array, int index)
		{
			// Values are converted one at a time, and bounds are not checked beforehand, so a
			// target array that is too short throws partway through and keeps the items already
			// copied.
			for (int n = GetCount(), i = 0; i < n; ++i)
			{
				array[index++] = GetValue(i);
			}
		}

		/// <summary>
		/// <para>
		/// Removes the first occurrence of an item from the array element.
		/// </para>
		/// </summary>
		/// <param name="value">The object to remove from the <see cref="WebAlvetor.ABCpdf14.Elements.AtomicArrayElement"/>.</param>
		/// <returns>
		/// Returns <see langword="true"/> if item is successfully removed;
		/// otherwise, <see langword="false"/>.
		/// </returns>
		/// <remarks>
		/// <para>
		/// This method also returns <see langword="false"/> if item is not found in the
		/// original array element.
		/// </para>
		/// </remarks>

		public bool Remove(T value)
		{
			int index = SearchValue(value);
			if (index >= 0)
			{
				RemoveItemAt(index);
			}
			// Returns false both when the value is absent and when nothing was removed.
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
			// Returns the instance itself. The class does no locking of its own.
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			for (int n = GetCount(), i = 0; i < n; ++i)
			{
				array.SetValue(GetValue(i), index++);
			}
		}

		/// <summary>
		/// <para>
		/// Returns an enumerator that can iterate through the array element.
		/// </para>
		/// </summary>
		/// <returns>
		/// Returns an <see cref="T:System.Collections.Generic.IEnumerator`1"/> of the item type
		/// that can iterate through the array list.
		/// </returns>

		public IEnumerator<T> GetEnumerator()
		{
			// The count is fixed at the start, so removing items while enumerating can make
			// GetValue index past the end of the array.
			for (int n = GetCount(), i = 0; i < n; ++i)
			{
				yield return (GetValue(i));
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int n = GetCount(), i = 0; i < n; ++i)
			{
				yield return GetValue(i);
			}
		}
	}

	#endregion // AtomicArrayElement
}
