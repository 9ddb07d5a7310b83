using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
#if NET6_0_OR_GREATER
#endif
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// AtomicArrayElements manage arrays comprising the same type of object.
	/// </summary>
	/// <remarks>
	/// The type of object is specified in the constructor as <c>string</c>, 
	/// <c>int</c>, <c>double</c>, <c>Double?</c> or <c>bool</c>.
	/// 
	/// AtomicArrayElements are a subclass of general ArrayElements: they 
	/// inherit array functionality but simplify the item values to 
	/// .NET CLR types. The array contents are bound directly to 
	/// the underlying PDF atom objects.
	/// </remarks>
	[Serializable()]
	[DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public sealed class AtomicArrayElement<T> : Element, IList<T>, IList
	{
		/// <summary>
		/// Create an empty AtomicArrayElement. Supplementary array contents should always be
		/// the same type as was provided to the constructor.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Thrown when an unsupported type is specified. Supported types are string, int,
		/// double, Double? and bool.
		/// </exception>
		public AtomicArrayElement()
		{
			// check type
			if (typeof(T) != typeof(string) && typeof(T) != typeof(int) && typeof(T) != typeof(double) && typeof(T) != typeof(double?) && typeof(T) != typeof(bool))
				throw new InvalidOperationException("Unsupported type: " + typeof(T).ToString() + "[].");

			// configure atom types
			AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
		}

		/// <summary>
		/// Create an AtomicArrayElement from a PDFAtom that is assumed to be an array atom. Supplementary 
		/// array contents should always be the same type as was provided to the constructor.
		/// </summary>
		/// <param name="atom">An array atom.</param>
		/// <param name="host">The host where any dependencies are to be found.</param>
		/// <exception cref="ArgumentException">
		/// The parameter 'atom' is not a valid PDFArrayAtom.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown when an unsupported type is specified. Supported types are string, int,
		/// double, Double? and bool.
		/// </exception>
		public AtomicArrayElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Create an AtomicArrayElement from a PDFIndirectObject that is assumed to be an array atom. Supplementary 
		/// array contents should always be the same type as was provided to the constructor.
		/// </summary>
		/// <param name="obj">A PDF array object.</param>
		/// <exception cref="ArgumentException">
		/// The parameter 'obj' is not a valid PDFArrayAtom.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown when an unsupported type is specified. Supported types are string, int,
		/// double, Double? and bool.
		/// </exception>
		public AtomicArrayElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Create an AtomicArrayElement that manages the array of an element.  Supplementary 
		/// array contents should always be the same type as was provided to the constructor.
		/// </summary>
		/// <param name="relation">An element that has the necessary dependencies.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="InvalidOperationException">
		/// Thrown when an unsupported type is specified. Supported types are string, int,
		/// double, Double? and bool.
		/// </exception>
		public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <internaldoc/>
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
		/// Assign a PDF atom to this element.
		/// </summary>
		/// <param name="atom">A valid atom.</param>
		/// <param name="host"><see cref="IndirectObject"/> where dependencies are found.</param>
		/// <returns><c>true</c> if assignment succeeded.</returns>
		///  <remarks> Assignment will
		/// fail for atoms that are not <see cref="ArrayAtom"/>s.
		/// <para/>
		/// With <b>ABCpdf .NET</b> you will normally use this method to convert a <see cref="CloneElement">clone</see> of 
		/// an Element to a different type of Element. 
		/// </remarks>
		/// <example>No example available.</example>
		/// <seealso cref="Element.Assign(WebAlvetor.ABCpdf12.Atoms.Atom,WebAlvetor.ABCpdf12.Objects.IndirectObject)"/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is ArrayAtom);
		}

		/// <summary>
		/// The <see cref="T:AtomicTypes"/> of atoms being managed.
		/// </summary>
		public AtomicTypes AtomicTypes { get; set; }

		internal DictUpdate DictUpdate { get; set; }

		// private methods

		/// <summary>
		/// Used by the debugger to visualise the underlying value.
		/// </summary>
		private string DebugValue
		{
			get
			{
				var sType = typeof(T).ToString().ToLowerInvariant();
				var i = sType.LastIndexOf('.');
				if (i >= 0) sType = sType.Substring(i + 1);

				return "" + sType
					+ "[" + Count.ToString()
					+ "]";
			}
		}

		private T look_at(Atom a)
		{
			if (ValidationContext != null) ValidationContext.Seen(a as RefAtom);
			a = Host.Resolve(a);

			string expected = null;
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
			{
				if (a is NameAtom d) return (T)(object)d.Text;
				expected = "Name";
			}
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
			{
				if (a is StringAtom c) return (T)(object)c.Text;
				expected = "String";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
			{
				if (a is NumAtom n) return (T)(object)n.Real;
				expected = "Number";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				if (a is NumAtom n) return (T)(object)n.Real;
				if (a is NullAtom) return default(T);
				expected = "Number";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
			{
				if (a is NumAtom n) return (T)(object)n.Num;
				expected = "Number";
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
			{
				if (a is BoolAtom b) return (T)(object)b.Truth;
				expected = "Boolean";
			}
			if (ValidationContext != null)
				ValidationContext.ReportIncorrectItemType(expected, (a != null)? a.GetType().Name: "Missing", a);
			return default(T);
		}  // look_at

		private Atom look_at(T a)
		{
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
				return new NameAtom((string)(object)a);
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
				return new StringAtom((string)(object)a);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
				return new NumAtom((int)(object)a);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
				return new NumAtom((double)(object)a);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				var value = (double?)(object)a;
				if (value.HasValue)
					return new NumAtom(value.Value);
				return new NullAtom();
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
				return new BoolAtom((bool)(object)a);
			return null;
		}  // look_at

		private T am_getter(int index)
		{
			return look_at(ArrayAtom[index]);
		}
		private void am_setter(int index, T value)
		{
			ArrayAtom[index] = look_at(value);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		} //setter
		private int am_idx(T value)
		{
			var arr = ArrayAtom;
			for (int i = 0, n = arr.Count; i < n; i++)
			{
				var a = Host.Resolve(arr[i]);
				var v = look_at(a);
				if (EqualityComparer<T>.Default.Equals(value, v)) return i;
			}

			return -1;
		} //idx
		private void am_insert(int index, T value)
		{
			ArrayAtom.Insert(index, look_at(value));
			DictUpdate = DictUpdate.Commit(DictUpdate);
		} //insert
		private void am_rm(int idx)
		{
			ArrayAtom.RemoveAt(idx);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		} //rm
		private void am_clear()
		{
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		} //clear
		private int am_count()
		{
			return ArrayAtom.Count;
		} //count

		// IList Interface implementation: IList<T>

		/// <summary>
		/// The atom value at a given index.
		/// </summary>
		/// <param name="index">The index to check.</param>
		/// <returns>The atom value.</returns>
		public T this[int index]
		{
			get { return am_getter(index); }
			set { am_setter(index, value); }
		}
		/// <summary>
		/// Determines the index of a specific value.
		/// </summary>
		/// <param name="value">The value to find.</param>
		/// <returns>The index of the value if found; -1 otherwise.</returns>
		public int IndexOf(T value)
		{
			return am_idx(value);
		}
		/// <summary>
		/// Inserts a value to the array at the specified index.
		/// </summary>
		/// <param name="index">The index to insert to.</param>
		/// <param name="value">The value to insert.</param>
		public void Insert(int index, T value)
		{
			am_insert(index, value);
		}
		/// <summary>
		/// Removes the array entry at a given index.
		/// </summary>
		/// <param name="index">The entry to remove.</param>
		public void RemoveAt(int index)
		{
			am_rm(index);
		}

		// IList Interface implementation: IList

		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize => false;
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly => false;
		object IList.this[int index]
		{
			get { return am_getter(index); }
			set { am_setter(index, (T)value); }
		}
		int IList.Add(object obj)
		{
			int count = Count;
			Insert(count, (T)obj);
			return count;
		}
		void IList.Clear()
		{
			am_clear();
		}
		bool IList.Contains(object obj)
		{
			return am_idx((T)obj) >= 0;
		}
		int IList.IndexOf(object obj)
		{
			return am_idx((T)obj);
		}
		void IList.Insert(int index, object obj)
		{
			am_insert(index, (T)obj);
		}
		void IList.Remove(object obj)
		{
			var i = am_idx((T)obj);
			if (i >= 0) am_rm(i);
		}
		void IList.RemoveAt(int idx)
		{
			am_rm(idx);
		}

		// ICollection (Generic) Interface Implementation

		/// <summary>
		/// The number of items in the array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count => am_count();

		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly => false;
		/// <summary>
		/// Appends a value to the array.
		/// </summary>
		/// <param name="value">The value to append.</param>
		public void Add(T value)
		{
			Insert(Count, value);
		}
		/// <summary>
		/// Empty the array.
		/// </summary>
		public void Clear()
		{
			am_clear();
		}
		/// <summary>
		/// Determines if a value is in the array.
		/// </summary>
		/// <param name="value">The value to test.</param>
		/// <returns><c>true</c> if the value is in the array; <c>false</c> otherwise.</returns>
		public bool Contains(T value)
		{
			return am_idx(value) >= 0;
		}
		/// <summary>
		/// Copies the entire contents of the array to another array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in the destination array at which copying begins.</param>
		public void CopyTo(T[] array, int index)
		{
			for (int i = am_count(), j = 0; j < i; j++)
				array[index++] = am_getter(j);
		}
		/// <summary>
		/// Removes the first occurrence of a value from the array.
		/// </summary>
		/// <param name="value">The value to be removed.</param>
		/// <returns>
		/// <c>true</c> if the value was successfully removed; 
		/// <c>false</c> if the value is not found.
		/// </returns>
		public bool Remove(T value)
		{
			var i = am_idx(value);
			if (i >= 0) am_rm(i);
			return i >= 0;
		}

		// ICollection Interface implementation

		int ICollection.Count => am_count();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized => false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot => this;
		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = am_count(), j = 0; j < i; j++)
				array.SetValue(am_getter(j), index++);
		}

		// IEnumerable (Generic) Interface implementation

		/// <summary>
		/// Returns an enumerator that iterates through the AtomicArrayElement. 
		/// </summary>
		/// <returns>An enumerator that iterates through the AtomicArrayElement.</returns>
		public IEnumerator<T> GetEnumerator()
		{
			for (int i = am_count(), j = 0; j < i; j++)
				yield return am_getter(j);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = am_count(), j = 0; j < i; j++)
				yield return am_getter(j);
		}
	}  // atomicarrayelement
}  // namespace
