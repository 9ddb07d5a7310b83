/*
 * Presents a PDF dictionary atom as a read-write dictionary of Element wrappers of type T, keyed
 * by string, through both the generic and the non-generic dictionary interfaces. Every read goes
 * through TryGetValue: it checks the underlying DictAtom for the key, then turns the stored atom
 * into a T in FromAtomCache, which keeps the wrapper in _cache keyed by atom. Writes store the
 * value's RefOrAtom into the DictAtom. Removals and Clear act on the DictAtom directly, so Count
 * and the key order come from the atom. The key and value collections and the enumerators are
 * views that read the atom again on each pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements;

/// <summary>
/// Dictionary of <see cref="Element"/>s of specified type.
/// </summary>
/// <typeparam name="T">Type of the dictionary values.</typeparam>
[Serializable]
[DebuggerTypeProxy(typeof(DictionaryElementDebugView<>))]
[DebuggerDisplay("{DebugValue,nq}")]
public sealed class DictElement<T> : Element,
	IDictionary<String, T>, //read-write
	ICollection<KeyValuePair<String, T>>,
	IDictionary
	where T : Element, new() {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private KeyCollection _keys;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ValueCollection _values;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Dictionary<Atom, T> _cache = new();

	/// <summary>
	/// Creates a new empty dictionary.
	/// </summary>
	public DictElement() {
		// Every other constructor chains to this one, so each instance has AnyEntryOK set before
		// any assignment or creation.
		AnyEntryOK = true;
	}

	/// <inheritdoc />
	public DictElement(Atom atom, IndirectObject host) : this() {
		// Assign returns false when the base assignment fails or the atom is not a DictAtom, so
		// construction throws rather than wrap a non-dictionary.
		if (!Assign(atom, host)) throw new ArgumentException((TX.esn(63, 1141)));
	}

	/// <inheritdoc />
	public DictElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException((TX.esn(15, 1141))); }
	/// <inheritdoc />
	public DictElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// With Default, Indirect keeps whatever the base gives it; only an explicit Indirect or
		// Direct option changes it, and that happens before Create runs on the relation's host.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	/// <internal/>
	public override bool Assign(Atom atom, IndirectObject host) {
		// The type test runs only after base.Assign succeeds, and any atom that is not a DictAtom
		// makes the result false.
		return base.Assign(atom, host) && Atom is DictAtom;
	}

	internal Factory ElementFactory { get; set; }
	/// <summary>
	/// The type of the elements in the dictionary.
	/// </summary>
	public Type ElementType => typeof(T);
	/// <summary>
	/// Indicates whether new elements should be indirect.
	/// </summary>
	public bool ElementsIndirect { get; set; }

	/// <internal/>
	public override void Validate(Validation validation) {
		try {
			// When Start rejects this element the method returns early, but the finally block
			// still calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// ValidationContext is set only while this loop runs, so that FromAtomCache reports
			// wrongly typed entries instead of returning them silently; finally resets it to null
			// even after an exception.
			ValidationContext = validation;
			foreach (var element in this) {
				// An entry whose atom could not be turned into a T comes back null and is skipped;
				// FromAtomCache has already reported its type error.
				if (element.Value == null) continue;
				element.Value.Validate(validation);
			}
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	private T FromAtomCache(Atom a, string trace) {
		// A null atom gives null without touching the cache.
		if (a == null) return null;
		T result = null;
		_cache.TryGetValue(a, out result);

		if (result != null) return result;
		// The key arrives as trace, so messages from conversion and validation can name the entry.
		result = FromAtom<T>(ElementFactory, a, Host, trace);
		// During validation a failed conversion is reported under the key and returns before
		// caching; outside validation the null result is stored in the cache below.
		if (result == null && ValidationContext != null) {
			ValidationContext.Start(trace);
			ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, a);
			return null;
		}
		_cache[a] = result; //cache even null elements
		// When ElementsIndirect is set, a converted entry must be held as a RefAtom; a direct atom
		// throws here, after its wrapper has already been stored in the cache.
		if (result != null && ElementsIndirect && !(a is RefAtom)) throw new ArgumentException(ElementType.Name + (TX.esn(76176)), TX.esn(94647));
		return result;
	}

	private string ToDebugValue() {
		// Keeps only the part after the last dot, e.g. "Ns.Sub.Foo" becomes "Foo"; a name without
		// a dot is used whole.
		string name = ElementType.ToString();
		var index = name.LastIndexOf('.');
		if (index >= 0) name = name.Substring(index + 1);
		return (TX.esn(20843)) + name + (TX.esn(40428)) + Count.ToString() + (TX.esn(76180));
	}

	#region IDictionary<K,V> Members

	/// <summary>
	/// Gets a collection containing the keys of the dictionary.
	/// </summary>
	public KeyCollection Keys {
		get {
			// Created on first use and then reused; the view holds only a reference to this
			// dictionary, so it shows later changes.
			if (_keys == null)
				_keys = new KeyCollection(this);
			return _keys;
		}
	}

	/// <summary>
	/// Gets a collection containing the values of the dictionary.
	/// </summary>
	public ValueCollection Values {
		get {
			if (_values == null)
				_values = new ValueCollection(this);
			return _values;
		}
	}


	/// <inheritdoc />
	public bool ContainsValue(T value) {
		// Scans every entry and converts each one through FromAtomCache, comparing with
		// value.Equals, so cost grows with Count and T's Equals decides what matches.
		foreach (T val in Values)
			if (value.Equals(val)) return true;
		return false;
	}


	ICollection<String> IDictionary<String, T>.Keys {
		get { return Keys; }
	}


	ICollection<T> IDictionary<String, T>.Values {
		get { return Values; }
	}


	/// <inheritdoc />
	public T this[string key] {
		get {
			// Only a missing key throws; a key whose atom fails conversion still makes TryGetValue
			// return true, so the indexer returns null for it.
			if (!TryGetValue(key, out T val))
				throw new KeyNotFoundException(TX.esn(24147));
			return val;
		}
		set {
			if (key == null) throw new ArgumentNullException(TX.esn(15886));
			// Replaces any existing entry with value.RefOrAtom; a null value throws
			// NullReferenceException on this dereference.
			DictAtom[key] = value.RefOrAtom;
		}
	}

	/// <inheritdoc />
	public bool ContainsKey(string key) {
		if (key == null) throw new ArgumentNullException(TX.esn(76185));
		// Checks the atom only; no entry is converted.
		return DictAtom.Contains(key);
	}


	/// <inheritdoc />
	public bool TryGetValue(string key, out T value) {
		value = null;
		if (key == null) throw new ArgumentNullException(TX.esn(95424));
		// True whenever the key exists, even if conversion yields null.
		if (DictAtom.Contains(key)) {
			value = FromAtomCache(DictAtom[key], key);
			return true;
		}
		return false;
	}

	/// <inheritdoc />
	public void Add(string key, T value) {
		// A duplicate key throws before anything is written; otherwise the write goes through the
		// indexer setter.
		if (ContainsKey(key)) throw new ArgumentException(TX.esn(16198), TX.esn(68269));
		this[key] = value;
	}

	/// <inheritdoc />
	public bool Remove(string key) {
		var result = ContainsKey(key);
		// Only the atom entry is removed; Remove returns whether the key was present beforehand.
		if (result) DictAtom.Remove(key);
		return result;
	}

	#endregion

	#region ICollection<KeyValuePair<K,V>>

	/// <inheritdoc />
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Count => DictAtom.Count;

	bool ICollection<KeyValuePair<String, T>>.IsReadOnly { get { return false; } }

	bool ICollection<KeyValuePair<String, T>>.Contains(KeyValuePair<String, T> item) {
		// Uses == on the value; a value read from this dictionary compares equal because
		// FromAtomCache hands back the cached instance for the same atom.
		return TryGetValue(item.Key, out T val) && item.Value == val;
	}

	void ICollection<KeyValuePair<String, T>>.Add(KeyValuePair<String, T> item) {
		Add(item.Key, item.Value);
	}

	/// <inheritdoc />
	public void Clear() { DictAtom.Clear(); }

	bool ICollection<KeyValuePair<String, T>>.Remove(KeyValuePair<String, T> item) {
		var result = false;
		if (TryGetValue(item.Key, out T val))
			result = item.Value == val;
		// The entry is removed only when the key exists and the stored value matches item.Value.
		if (result) Remove(item.Key);
		return result;
	}

	void ICollection<KeyValuePair<String, T>>.CopyTo(KeyValuePair<String, T>[] array, int index) {
		if (array == null) throw new ArgumentNullException(TX.esn(67621));
		// index may equal array.Length only when Count is 0; e.g. length 5, index 3, Count 3 gives
		// 6 > 5 and throws.
		if (index < 0 || index > array.Length)
			throw new ArgumentOutOfRangeException(TX.esn(94619));
		if (index + Count > array.Length)
			throw new ArgumentException(TX.esn(80049));

		// Each value is fetched again through the indexer, which converts it or returns the cached
		// wrapper.
		foreach (var key in Keys)
			array[index++] = new KeyValuePair<String, T>(key, this[key]);
	}

	#endregion

	#region IDictionary

	bool IDictionary.IsFixedSize { get { return false; } }

	bool IDictionary.IsReadOnly { get { return false; } }

	ICollection IDictionary.Keys { get { return Keys; } }

	ICollection IDictionary.Values {
		get { return Values; }
	}

	object IDictionary.this[object key] {
		get {
			if (key == null) throw new ArgumentNullException(TX.esn(53196));
			// A non-string key, like a missing string key, gives null rather than throwing.
			if (!(key is String)) return null;
			TryGetValue((String)key, out T val);
			return val;
		}
		set {
			if (key == null) throw new ArgumentNullException(TX.esn(57904));
			// Both the key and the value type are checked before anything is written.
			if (!(key is String)) throw new ArgumentException(string.Format(TX.esn(39579), key, typeof(String), typeof(DictElement<T>)), TX.esn(41617));
			if (!(value is T)) throw new ArgumentException(string.Format(TX.esn(39579), value, typeof(T), typeof(DictElement<T>)), TX.esn(9487));
			this[(String)key] = (T)value;
		}
	}

	bool IDictionary.Contains(object key) {
		if (key == null) throw new ArgumentNullException(TX.esn(53200));
		// Non-string keys report false instead of throwing.
		return (key is String) && ContainsKey((String)key);
	}

	void IDictionary.Add(object key, object value) {
		if (key == null) throw new ArgumentNullException(TX.esn(57907));
		if (!(key is String)) throw new ArgumentException(string.Format(TX.esn(39579), key, typeof(String), typeof(DictElement<T>)), TX.esn(19164));
		if (!(value is T)) throw new ArgumentException(string.Format(TX.esn(39579), value, typeof(T), typeof(DictElement<T>)), TX.esn(19145));
		Add((String)key, (T)value);
	}

	void IDictionary.Remove(object key) {
		if (key == null) throw new ArgumentNullException(TX.esn(53201));
		// Non-string keys are ignored without error.
		if (key is String) Remove((String)key);
	}

	bool ICollection.IsSynchronized { get { return false; } }

	object ICollection.SyncRoot { get { return this; } }

	void ICollection.CopyTo(Array array, int index) {
		if (array == null) throw new ArgumentNullException(TX.esn(20876));
		if (index < 0 || index > array.Length)
			throw new ArgumentOutOfRangeException(TX.esn(53193));
		if (index + Count > array.Length)
			throw new ArgumentException(TX.esn(80049));

		// Writes DictionaryEntry items, so the target array's element type must accept
		// DictionaryEntry.
		foreach (var key in Keys)
			array.SetValue(new DictionaryEntry(key, this[key]), index++);
	}

	/// <inheritdoc />
	public Enumerator GetEnumerator() { return new Enumerator(EnumerateWithCache()); }

	IEnumerator<KeyValuePair<String, T>> IEnumerable<KeyValuePair<String, T>>.GetEnumerator() { return GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	IDictionaryEnumerator IDictionary.GetEnumerator() { return GetEnumerator(); }

	IEnumerator<KeyValuePair<String, T>> EnumerateWithCache() {
		// Builds each pair by looking the key up again, so values are converted lazily, one per
		// step.
		foreach (var key in Keys)
			yield return new KeyValuePair<String, T>(key, this[key]);
	}

	#endregion


	#region IDisposable, IEnumerator

	/// <inheritdoc cref="IDictionary{TKey,TValue}.GetEnumerator"/>
	[StructLayout(LayoutKind.Auto)]
	public struct Enumerator : IEnumerator<KeyValuePair<String, T>>, System.Collections.IEnumerator, System.Collections.IDictionaryEnumerator {
		/// <summary>
		/// Wraps the iterator from EnumerateWithCache; every member forwards to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerator<KeyValuePair<String, T>> _enumerator;
		internal Enumerator(IEnumerator<KeyValuePair<String, T>> enumerator) {
			_enumerator = enumerator;
		}

		/// <inheritdoc />
		public void Dispose() { _enumerator.Dispose(); }

		/// <inheritdoc />
		public KeyValuePair<String, T> Current { get { return _enumerator.Current; } }

		/// <inheritdoc />
		public bool MoveNext() { return _enumerator.MoveNext(); }
		/// <summary>
		/// Non-generic callers get a DictionaryEntry built from the current pair.
		/// </summary>
		object System.Collections.IEnumerator.Current {
			get {
				var tmp = _enumerator.Current;
				return new DictionaryEntry(tmp.Key, tmp.Value);
			}
		}

		DictionaryEntry System.Collections.IDictionaryEnumerator.Entry {
			get {
				var tmp = _enumerator.Current;
				return new DictionaryEntry(tmp.Key, tmp.Value);
			}
		}
		/// <summary>
		/// The wrapped enumerator comes from a C# iterator, and Reset on such an iterator throws
		/// NotSupportedException.
		/// </summary>
		void System.Collections.IEnumerator.Reset() { _enumerator.Reset(); }
		object System.Collections.IDictionaryEnumerator.Key { get { return _enumerator.Current.Key; } }
		object System.Collections.IDictionaryEnumerator.Value { get { return _enumerator.Current.Value; } }
	}
	#endregion

	#region KeyCollection
	/// <summary>
	/// A collection that contains the keys of a <see cref="DictElement{T}"/>.
	/// </summary>
	public sealed class KeyCollection : ICollection<String>, ICollection {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DictElement<T> _dict;
		/// <inheritdoc />
		public KeyCollection(DictElement<T> dictionary) {
			_dict = dictionary;
		}

		/// <inheritdoc />
		public int Count { get { return _dict.Count; } }

		/// <summary>
		/// The key view is read-only: Add, Remove and Clear throw NotSupportedException, and keys
		/// change only through the dictionary.
		/// </summary>
		bool ICollection<String>.IsReadOnly { get { return true; } }

		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>
		/// Shares the dictionary's SyncRoot, which is the dictionary itself.
		/// </summary>
		object ICollection.SyncRoot { get { return ((ICollection)_dict).SyncRoot; } }

		bool ICollection<String>.Contains(string item) {
			return _dict.ContainsKey(item);
		}

		void ICollection<String>.Clear() { throw new NotSupportedException(TX.esn(15866)); }

		void ICollection<String>.Add(string item) { throw new NotSupportedException(TX.esn(15866)); }

		bool ICollection<String>.Remove(string item) { throw new NotSupportedException(TX.esn(15866)); }


		/// <inheritdoc />
		public void CopyTo(String[] array, int index) {
			if (array == null) throw new ArgumentNullException(TX.esn(20797));
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException(TX.esn(18002));
			if (index + _dict.Count > array.Length)
				throw new ArgumentException(TX.esn(80049));

			foreach (var key in this)
				array[index++] = key;
		}

		void ICollection.CopyTo(Array array, int index) {
			if (array == null) throw new ArgumentNullException(TX.esn(81629));
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException(TX.esn(24824));
			if (index + _dict.Count > array.Length)
				throw new ArgumentException(TX.esn(80049));

			// An empty dictionary returns before any enumeration starts.
			if (_dict.Count <= 0)
				return;

			foreach (var key in this)
				array.SetValue(key, index++);
		}

		/// <inheritdoc />
		public Enumerator GetEnumerator() { return new Enumerator(EnumerateWithCache()); }
		IEnumerator<String> IEnumerable<String>.GetEnumerator() { return GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		IEnumerator<String> EnumerateWithCache() {
			// Keys come straight from the atom; no value is converted.
			foreach (var key in _dict.DictAtom.Keys)
				yield return key;
		} 

		/// <inheritdoc cref="KeyCollection.GetEnumerator"/>
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<String>, System.Collections.IEnumerator {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<String> _enumerator;
			internal Enumerator(IEnumerator<String> enumerator) {
				_enumerator = enumerator;
			}

			/// <inheritdoc />
			public void Dispose() { _enumerator.Dispose(); }

			/// <inheritdoc />
			public String Current { get { return _enumerator.Current; } }

			/// <inheritdoc />
			public bool MoveNext() { return _enumerator.MoveNext(); }
			object System.Collections.IEnumerator.Current { get { return _enumerator.Current; } }
			void System.Collections.IEnumerator.Reset() { _enumerator.Reset(); }
		}

	}
	#endregion

	#region ValueCollection

	/// <summary>
	/// A collection that contains the values of a <see cref="DictElement{T}"/>.
	/// </summary>
	public sealed class ValueCollection : ICollection<T>, ICollection {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DictElement<T> _dict;
		/// <inheritdoc />
		public ValueCollection(DictElement<T> dictionary) {
			_dict = dictionary;
		}

		/// <inheritdoc />
		public int Count { get { return _dict.Count; } }

		/// <summary>
		/// The value view is read-only in the same way as the key view.
		/// </summary>
		bool ICollection<T>.IsReadOnly { get { return true; } }

		bool ICollection.IsSynchronized { get { return false; } }

		object ICollection.SyncRoot { get { return ((ICollection)_dict).SyncRoot; } }

		/// <summary>
		/// Delegates to ContainsValue, which converts every entry.
		/// </summary>
		bool ICollection<T>.Contains(T item) {
			return _dict.ContainsValue(item);
		}

		void ICollection<T>.Clear() { throw new NotSupportedException(TX.esn(15747)); }
		void ICollection<T>.Add(T item) { throw new NotSupportedException(TX.esn(15747)); }
		bool ICollection<T>.Remove(T item) { throw new NotSupportedException(TX.esn(15747)); }


		/// <inheritdoc />
		public void CopyTo(T[] array, int index) {
			if (array == null) throw new ArgumentNullException(TX.esn(24635));
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException(TX.esn(50661));
			if (index + _dict.Count > array.Length)
				throw new ArgumentException(TX.esn(80049));

			// Same bounds rule as the dictionary's CopyTo; an empty dictionary returns early.
			if (_dict.Count <= 0)
				return;

			foreach (var value in this)
				array[index++] = value;
		}

		void ICollection.CopyTo(Array array, int index) {
			if (array == null) throw new ArgumentNullException(TX.esn(21650));
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException(TX.esn(44244));
			if (index + _dict.Count > array.Length)
				throw new ArgumentException(TX.esn(80049));
			if (_dict.Count <= 0)
				return;

			foreach (var value in this)
				array.SetValue(value, index++);
		}

		/// <inheritdoc />
		public Enumerator GetEnumerator() { return new Enumerator(EnumerateWithCache()); }
		IEnumerator<T> IEnumerable<T>.GetEnumerator() {
			return GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		IEnumerator<T> EnumerateWithCache() {
			foreach (var value in _dict.DictAtom) {
				// Each value is converted through the dictionary's cache, with its key as trace;
				// an entry that fails conversion yields null.
				yield return _dict.FromAtomCache(value.Value, value.Key);
			}
		}

		/// <inheritdoc cref="KeyCollection.GetEnumerator"/>
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<T>, System.Collections.IEnumerator {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<T> _enumerator;
			internal Enumerator(IEnumerator<T> enumerator) {
				_enumerator = enumerator;
			}

			/// <inheritdoc />
			public void Dispose() { _enumerator.Dispose(); }

			/// <inheritdoc />
			public T Current { get { return _enumerator.Current; } }

			/// <inheritdoc />
			public bool MoveNext() { return _enumerator.MoveNext(); }
			object System.Collections.IEnumerator.Current { get { return _enumerator.Current; } }
			void System.Collections.IEnumerator.Reset() { _enumerator.Reset(); }
		}
	}

	#endregion
}
