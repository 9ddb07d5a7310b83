/*
 * DictElement<T> presents a PDF dictionary atom as a string-keyed dictionary of typed elements.
 * The base element's DictAtom is the only store: writes put each value's RefOrAtom into it, and
 * Count, keys and removal read it directly. Reads go through TryGetValue and GetValue, which turn
 * a raw atom into a T with Element.FromAtom and the ElementFactory, then cache the result per
 * atom. KeyCollection and ValueCollection are read-only live views over the same atom. Validate
 * sets ValidationContext for its duration so that GetValue can report entries that fail to
 * convert.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// A typed dictionary wrapper over a DictAtom; T must be an Element with a parameterless
	/// constructor so that FromAtom can build entries of that type.
	/// </summary>
	[DebuggerTypeProxy(typeof(DictionaryElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	[Serializable()]
	public sealed class DictElement<T> :
		Element,
		IDictionary<string, T>,
		IDictionary
		where T : Element, new()
	{
		public DictElement()
		{
			// Every other constructor chains here, so AnyEntryOK is already set before Assign or
			// Create runs.
			AnyEntryOK = true;
		}
		public DictElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the base rejects the atom or when the atom is not a DictAtom, and
			// construction then throws instead of leaving an unbound wrapper.
			if (!this.Assign(atom, host))
			{
				throw new ArgumentException(Utility.GetString("DictElement.CannotConstruct"));
			}
		}
		public DictElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
			{
				throw new ArgumentException(Utility.GetString("DictElement.CannotConstruct"));
			}
		}
		public DictElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default, Indirect keeps whatever the base sets; only the
			// explicit options override it, and they must do so before Create runs.
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			// The new dictionary is created in the same host document as the relation element.
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type check runs only after the base Assign succeeds, and it tests the Atom that
			// the base stored.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		internal Factory ElementFactory { get; set; }
		public Type ElementType { get { return typeof(T); } }
		public bool ElementsIndirect { get; set; }

		public override void Validate(Validation validation)
		{
			try
			{
				// A return here still runs the finally block, so Finish is called even when Start
				// declines this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so that the entry lookups below report conversion
				// failures through GetValue.
				ValidationContext = validation;
				// Enumerating goes through the indexer and GetValue, so each entry is converted
				// and cached as a side effect.
				foreach (KeyValuePair<string, T> k in this)
				{
					// A null value means the entry could not be converted; GetValue has already
					// reported it.
					if (k.Value != null) k.Value.Validate(validation);
				}
			}
			catch (Exception x)
			{
				// Any exception is reported, not propagated, including the ElementsIndirect
				// ArgumentException that GetValue can throw.
				validation.ReportException(this, x);
			}
			finally
			{
				// Cleared in the finally block so that later ordinary lookups do not report into a
				// validation run that has finished.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		private T GetValue(Atom a, string key)
		{
			// This early return is needed because the cache is a Dictionary, which cannot take a
			// null key.
			if (a == null)
			{
				return default(T);
			}
			T t;
			t = default(T);
			// Repeated lookups of the same atom return the same T instance.
			_cache.TryGetValue(a, out t);
			// A cached null counts as a miss, so conversion is tried again on the next lookup.
			if (t != null)
			{
				return t;
			}
			t = Element.FromAtom<T>(this.ElementFactory, a, base.Host, key);
			// During validation a failed conversion is reported under its key and is not cached.
			if (t == null && base.ValidationContext != null)
			{
				base.ValidationContext.Start(key);
				base.ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, a);
				return default(T);
			}
			// Outside validation a null result is stored too, but the check above ignores it on
			// later reads.
			this._cache[a] = t;
			// When ElementsIndirect is set, a converted value stored inline rather than as a
			// RefAtom is rejected; null conversions are not checked.
			if (t != null && this.ElementsIndirect && !(a is RefAtom))
			{
				throw new ArgumentException(this.ElementType.Name + Utility.GetString("DictElement.MustBeIndirect"), Utility.GetString("DictElement.ElementsIndirect"));
			}
			return t;
		}
		private string _GetDebugValue()
		{
			// Keeps only the part after the last dot, so a type string "A.B.C" gives "C", and
			// appends the entry count between resource strings.
			string debugValue = ElementType.ToString();
			int freeIdx = debugValue.LastIndexOf('.');
			if (freeIdx >= 0)
			{
				debugValue = debugValue.Substring(freeIdx + 1);
			}

			return Utility.GetString("DictElement.DebugValue") + debugValue + Utility.GetString("DictElement.TK") + this.Count.ToString() + Utility.GetString("DictElement.TL");
		}

		#region IDictionary<string, T>.
		public KeyCollection Keys
		{
			get
			{
				// Created once and reused; the view reads the live atom, so it reflects later
				// changes.
				if (_keys == null)
				{
					_keys = new KeyCollection(this);
				}
				return _keys;
			}
		}
		public ValueCollection Values
		{
			get
			{
				if (_values == null)
				{
					_values = new ValueCollection(this);
				}
				return _values;
			}
		}
		public bool ContainsValue(T value)
		{
			// A linear scan using value.Equals, which converts and caches every entry along the
			// way.
			foreach (T c in Values)
			{
				if (value.Equals(c))
				{
					return true;
				}
			}
			return false;
		}

		ICollection<string> IDictionary<string, T>.Keys
		{
			get { return Keys; }
		}
		ICollection<T> IDictionary<string, T>.Values
		{
			get { return Values; }
		}
		public T this[string key]
		{
			get
			{
				T t;
				// A missing key throws, but a present key whose atom cannot be converted returns
				// null.
				if (!TryGetValue(key, out t))
				{
					throw new KeyNotFoundException(Utility.GetString("ElementDictionary.MissingKey"));
				}
				return t;
			}
			set
			{
				if (key == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
				}
				// Replaces any existing entry in the atom; the typed value is not put in the cache
				// here.
				DictAtom[key] = value.RefOrAtom;
			}
		}
		public bool ContainsKey(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
			}
			// Checks existence only and converts nothing.
			return DictAtom.Contains(key);
		}
		public bool TryGetValue(string key, out T value)
		{
			value = default(T);
			if (key == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
			}
			if (!DictAtom.Contains(key))
			{
				return false;
			}
			// Returns true even when GetValue yields null for an entry that cannot be converted.
			value = GetValue(DictAtom[key], key);
			return true;
		}
		public void Add(string key, T value)
		{
			// Add differs from the indexer setter only in rejecting a key that already exists.
			if (ContainsKey(key))
			{
				throw new ArgumentException(Utility.GetString("ElementDictionary.Present"), Utility.GetString("ElementDictionary.NewElement"));
			}
			this[key] = value;
		}
		public bool Remove(string key)
		{
			// ContainsKey throws on a null key, so Remove(null) throws as well.
			bool flag = ContainsKey(key);
			if (flag)
			{
				DictAtom.Remove(key);
			}
			return flag;
		}
		#endregion

		#region ICollection<KeyValuePair<string, T>>.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count
		{
			// Counts raw atom entries, including any that would convert to null.
			get { return DictAtom.Count; }
		}
		bool ICollection<KeyValuePair<string, T>>.IsReadOnly
		{
			get { return false; }
		}
		bool ICollection<KeyValuePair<string, T>>.Contains(KeyValuePair<string, T> item)
		{
			T t;
			t = null;
			// Matches only when the key is present and its converted element compares == to the
			// given value.
			return TryGetValue(item.Key, out t) && (t == item.Value);
		}
		void ICollection<KeyValuePair<string, T>>.Add(KeyValuePair<string, T> item)
		{
			this.Add(item.Key, item.Value);
		}
		public void Clear()
		{
			DictAtom.Clear();
		}
		bool ICollection<KeyValuePair<string, T>>.Remove(KeyValuePair<string, T> item)
		{
			bool flag = false;
			T t;
			t = null;
			if (TryGetValue(item.Key, out t))
			{
				// Removes only when the stored element matches; a matching key with a different
				// value returns false.
				flag = t == item.Value;
			}
			if (flag)
			{
				Remove(item.Key);
			}
			return flag;
		}
		void ICollection<KeyValuePair<string, T>>.CopyTo(KeyValuePair<string, T>[] array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
			}
			// An index equal to array.Length is allowed for an empty dictionary; with length 5,
			// index 3 and Count 3, 3+3>5 throws below.
			if (index < 0 || index > array.Length)
			{
				throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
			}
			if (index + Count > array.Length)
			{
				throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
			}
			foreach (string key in Keys)
			{
				// Each value comes through the indexer, so entries are converted here, and an
				// unconvertible entry gives a null Value.
				array[index++] = new KeyValuePair<string, T>(key, this[key]);
			}
		}
		#endregion

		#region IDictionary
		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}
		bool IDictionary.IsReadOnly
		{
			get { return false; }
		}
		ICollection IDictionary.Keys
		{
			get { return Keys; }
		}
		ICollection IDictionary.Values
		{
			get { return Values; }
		}
		object IDictionary.this[object key]
		{
			get
			{
				if (key == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
				}
				// A non-string key returns null like a missing key; the TryGetValue result is
				// ignored, so an absent string key also gives null.
				if (!(key is string))
				{
					return null;
				}
				T t;
				t = null;
				TryGetValue((string)key, out t);
				return t;
			}
			set
			{
				if (key == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
				}
				if (!(key is string))
				{
					throw new ArgumentException(string.Format(Utility.GetString("Error.InvalidParamType"), key, typeof(string), typeof(DictElement<T>)), Utility.GetString("ElementDictionary.NonStringKey"));
				}
				// null is not T, so a null value is rejected here with ArgumentException.
				if (!(value is T))
				{
					throw new ArgumentException(string.Format(Utility.GetString("Error.InvalidParamType"), value, typeof(T), typeof(DictElement<T>)), Utility.GetString("ElementDictionary.WrongValueType"));
				}
				this[(string)key] = (T)value;
			}
		}
		bool IDictionary.Contains(object key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
			}
			// Non-string keys are never reported as present.
			return key is string && ContainsKey((string)key);
		}
		void IDictionary.Add(object key, object value)
		{
			if (key == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
			}
			if (!(key is string))
			{
				throw new ArgumentException(string.Format(Utility.GetString("Error.InvalidParamType"), key, typeof(string), typeof(DictElement<T>)), Utility.GetString("ElementDictionary.NonStringKey"));
			}
			if (!(value is T))
			{
				throw new ArgumentException(string.Format(Utility.GetString("Error.InvalidParamType"), value, typeof(T), typeof(DictElement<T>)), Utility.GetString("ElementDictionary.WrongValueType"));
			}
			Add((string)key, (T)value);
		}
		void IDictionary.Remove(object key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullKey"));
			}
			// Non-string keys are ignored without error.
			if (key is string)
			{
				Remove((string)key);
			}
		}
		#endregion

		#region ICollection
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}
		object ICollection.SyncRoot
		{
			// The dictionary is its own SyncRoot, and both views return this same object.
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
			}
			if (index < 0 || index > array.Length)
			{
				throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
			}
			if (index + Count > array.Length)
			{
				throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
			}
			foreach (string key in Keys)
			{
				// Stores DictionaryEntry items, so the array's element type must accept them, or
				// SetValue throws.
				array.SetValue(new DictionaryEntry(key, this[key]), index++);
			}
		}
		#endregion

		public Enumerator GetEnumerator()
		{
			// The public struct wraps an iterator method; the interface overloads return it boxed.
			return new Enumerator(_GetEnumerator());
		}
		IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		private IEnumerator<KeyValuePair<string, T>> _GetEnumerator()
		{
			// Walks the keys and fetches each value through the indexer, converting each entry.
			foreach (string key in (Keys))
			{
				yield return new KeyValuePair<string, T>(key, this[key]);
			}
			yield break;
		}

		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<string, T>>, IEnumerator, IDisposable, IDictionaryEnumerator
		{
			/// <summary>
			/// Copies of this struct share one iterator object, so advancing one copy advances all
			/// of them.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<string, T>> _enumerator;
			internal Enumerator(IEnumerator<KeyValuePair<string, T>> enumerator)
			{
				this._enumerator = enumerator;
			}

			public void Dispose()
			{
				this._enumerator.Dispose();
			}
			public KeyValuePair<string, T> Current
			{
				get { return this._enumerator.Current; }
			}
			public bool MoveNext()
			{
				return this._enumerator.MoveNext();
			}
			object IEnumerator.Current
			{
				// Non-generic consumers get a DictionaryEntry, as IDictionary enumeration expects,
				// not a KeyValuePair.
				get { KeyValuePair<string, T> v = this._enumerator.Current; return new DictionaryEntry(v.Key, v.Value); }
			}
			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get { KeyValuePair<string, T> v = this._enumerator.Current; return new DictionaryEntry(v.Key, v.Value); }
			}
			void IEnumerator.Reset()
			{
				// C# iterator methods throw NotSupportedException from Reset, so this call throws
				// too.
				this._enumerator.Reset();
			}
			object IDictionaryEnumerator.Key
			{
				get { return this._enumerator.Current.Key; }
			}
			object IDictionaryEnumerator.Value
			{
				get { return this._enumerator.Current.Value; }
			}
		}
		public sealed class KeyCollection : ICollection<string>, IEnumerable<string>, IEnumerable, ICollection
		{
			/// <summary>
			/// The view holds no keys of its own; every member reads through to the owning
			/// dictionary.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictElement<T> _dictionary;
			public KeyCollection(DictElement<T> dictionary)
			{
				this._dictionary = dictionary;
			}

			public int Count
			{
				get { return this._dictionary.Count; }
			}
			/// <summary>
			/// Mutating members throw NotSupportedException; change keys through the dictionary
			/// instead.
			/// </summary>
			bool ICollection<string>.IsReadOnly
			{
				get { return true; }
			}
			bool ICollection.IsSynchronized
			{
				get { return false; }
			}
			object ICollection.SyncRoot
			{
				get { return ((ICollection)this._dictionary).SyncRoot; }
			}
			bool ICollection<string>.Contains(string item)
			{
				return this._dictionary.ContainsKey(item);
			}
			void ICollection<string>.Clear()
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			void ICollection<string>.Add(string item)
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			bool ICollection<string>.Remove(string item)
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			public void CopyTo(string[] array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
				}
				if (index + this._dictionary.Count > array.Length)
				{
					throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
				}
				foreach (string item in this)
				{
					array[index++] = item;
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
				}
				if (index + this._dictionary.Count > array.Length)
				{
					throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
				}
				// An empty dictionary returns before enumerating; the typed overload has no such
				// check, but its loop does nothing when empty.
				if (this._dictionary.Count <= 0)
				{
					return;
				}
				foreach (string item in this)
				{
					array.SetValue(item, index++);
				}
			}
			public Enumerator GetEnumerator()
			{
				return new Enumerator(_GetEnumerator());
			}
			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			private IEnumerator<string> _GetEnumerator()
			{
				// Keys come straight from the atom without converting any values.
				foreach (string key in (this._dictionary.DictAtom.Keys))
				{
					yield return key;
				}
				yield break;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<string>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<string> _enumerator;
				internal Enumerator(IEnumerator<string> enumerator)
				{
					this._enumerator = enumerator;
				}

				public void Dispose()
				{
					this._enumerator.Dispose();
				}
				public string Current
				{
					get { return this._enumerator.Current; }
				}
				public bool MoveNext()
				{
					return this._enumerator.MoveNext();
				}
				object IEnumerator.Current
				{
					get { return this._enumerator.Current; }
				}
				void IEnumerator.Reset()
				{
					this._enumerator.Reset();
				}
			}
		}
		public sealed class ValueCollection : ICollection<T>, IEnumerable<T>, IEnumerable, ICollection
		{
			/// <summary>
			/// The view holds no values; each one is converted on demand by the owning dictionary's
			/// GetValue.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictElement<T> _dictionary;
			public ValueCollection(DictElement<T> dictionary)
			{
				this._dictionary = dictionary;
			}

			public int Count
			{
				get { return this._dictionary.Count; }
			}
			bool ICollection<T>.IsReadOnly
			{
				get { return true; }
			}
			bool ICollection.IsSynchronized
			{
				get { return false; }
			}
			object ICollection.SyncRoot
			{
				get { return ((ICollection)this._dictionary).SyncRoot; }
			}
			bool ICollection<T>.Contains(T item)
			{
				// Delegates to the dictionary's linear ContainsValue scan.
				return this._dictionary.ContainsValue(item);
			}
			void ICollection<T>.Clear()
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			void ICollection<T>.Add(T item)
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			bool ICollection<T>.Remove(T item)
			{
				throw new NotSupportedException(Utility.GetString("ElementDictionary.ReadOnly"));
			}
			public void CopyTo(T[] array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
				}
				if (index + this._dictionary.Count > array.Length)
				{
					throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
				}
				if (this._dictionary.Count <= 0)
				{
					return;
				}
				foreach (T item in this)
				{
					array[index++] = item;
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException(Utility.GetString("ElementDictionary.NullArray"));
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException(Utility.GetString("ElementDictionary.IndexOutOfRange"));
				}
				if (index + this._dictionary.Count > array.Length)
				{
					throw new ArgumentException(Utility.GetString("ElementDictionary.SizeMismatch"));
				}
				if (this._dictionary.Count <= 0)
				{
					return;
				}
				foreach (T item in this)
				{
					array.SetValue(item, index++);
				}
			}
			public Enumerator GetEnumerator()
			{
				return new Enumerator(_GetEnumerator());
			}
			IEnumerator<T> IEnumerable<T>.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			private IEnumerator<T> _GetEnumerator()
			{
				// Each raw entry goes through GetValue with its key, so the cache is shared, and
				// an unconvertible entry yields null, which keeps the enumeration length equal to
				// Count.
				foreach (KeyValuePair<string, Atom> e in (this._dictionary.DictAtom))
				{
					yield return this._dictionary.GetValue(e.Value, e.Key);
				}
				yield break;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<T>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<T> _enumerator;
				internal Enumerator(IEnumerator<T> enumerator)
				{
					this._enumerator = enumerator;
				}

				public void Dispose()
				{
					this._enumerator.Dispose();
				}
				public T Current
				{
					get { return this._enumerator.Current; }
				}
				public bool MoveNext()
				{
					return this._enumerator.MoveNext();
				}
				object IEnumerator.Current
				{
					get { return this._enumerator.Current; }
				}
				void IEnumerator.Reset()
				{
					this._enumerator.Reset();
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keys;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection _values;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();
	}
}
