/*
 * Exposes a native dictionary object, held in the inherited mAtom handle, as a .NET dictionary
 * from string names to Atom values, with extra indexers that read and write integers, doubles and
 * strings by name. Every read or write is a call on mAtom chosen by an AtomMethod selector,
 * followed by GC.KeepAlive so the managed wrapper stays reachable until the native call has
 * returned. EntryAt and KeyAt fetch entries by position. CopyTo, GetKeys, GetValues and the nested
 * Enumerator walk the dictionary by index through those two, and the Keys and Values views go
 * through the Enumerator or the same positional reads. The generic and non-generic interface
 * members are explicit and route back to the public indexers, Add, Contains and Remove, turning
 * absence into exceptions or false as each interface expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Atoms {
	/// <summary>
	/// An Atom containing a dictionary of other Atoms indexed by name.
	/// </summary>
	[Category("Component"), Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom> {
		/// <summary>
		/// Wraps a native atom that already exists; the public constructor below instead asks NAtom
		/// for a new atom of the dictionary type.
		/// </summary>
		internal DictAtom(NAtom inAtom) : base(inAtom) {}
		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings"), Description("DictAtom constructor.")]
		public DictAtom() {
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}
		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get the number of elements in the dictionary.")]
		public int Count { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.DictCount, 0)); } }
		internal ReadOnlyCollection<KeyValuePair<string, Atom>> Items {
			// Snapshot of all pairs: the List constructor enumerates this dictionary once, so
			// later changes to the dictionary do not show in the returned collection.
			get { return new ReadOnlyCollection<KeyValuePair<string, Atom>>(new List<KeyValuePair<string, Atom>>(this)); }
		}
		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index) {
			// Count is read once before the loop, and each Atom is written through Array.SetValue
			// one slot after another from index. The array length is not checked here, so an array
			// shorter than index plus Count makes SetValue throw partway through.
			for (int c = Count, i = 0; i < c; i++) {
				array.SetValue(EntryAt(i), index);
				index++;
			}
		}
		/// <summary>
		/// Copies the names and Atoms into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index) {
			// Key and value are both read at the same position i, so the array receives pairs in
			// the dictionary's positional order.
			for (int c = Count, i = 0; i < c; i++) {
				array[index] = new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i));
				index++;
			}
		}
		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the Atom with the specified key.")]
		public Atom this[string key] {
			get {
				// Lookup by name yields a native handle; a null handle becomes a null result,
				// which Contains, TryGetValue and the interface indexers use as the sign that the
				// key is absent.
				NAtom atom = mAtom.get_NamedAtom(AtomMethod.Item, key);
				GC.KeepAlive(this);
				if (!atom.IsNull) return Atom.CreateFromIntPtr(atom);
				return null;
			}
			set {
				if (key == null) throw new ArgumentNullException("key");
				// The stored handle is that of the atom returned by Atom.GetInsertable, not
				// necessarily the one passed in; an existing entry under the same key is
				// overwritten, unlike Add.
				value = Atom.GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
				GC.KeepAlive(this);
				// The inserted atom is kept reachable as well, since only its raw handle was
				// handed to set_NamedAtom.
				GC.KeepAlive(value);
			}
		}
		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the integer with the specified key.")]
		public int this[string key, int def] {
			get {
				int val = mAtom.get_NamedInt32(AtomMethod.Integers, key);
				GC.KeepAlive(this);
				// int.MinValue serves as the absence marker: whenever the lookup yields it, def is
				// returned instead, so a stored int.MinValue also reads back as def. For example,
				// if the lookup yields int.MinValue, this[key, 7] returns 7.
				if (val != int.MinValue) return val;
				return def;
			}
			set {
				if (key == null) throw new ArgumentNullException("key");
				// The def argument plays no part when setting; it only selects this overload.
				mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Get or set the double with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the double with the specified key.")]
		public double this[string key, double def] {
			get {
				double val = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				// double.MaxValue is the absence marker here, unlike the MinValue marker of the
				// integer indexer, so a stored double.MaxValue reads back as def.
				if (val != double.MaxValue) return val;
				return def;
			}
			set {
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Get or set the string with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the string with the specified key.")]
		public string this[string key, string def] {
			get {
				string val = mAtom.get_NamedString(AtomMethod.Strings, key);
				GC.KeepAlive(this);
				// A result equal to MagicStrings.NullString is treated as absence and replaced by
				// def; any other string is returned as read.
				if (val != MagicStrings.NullString) return val;
				return def;
			}
			set {
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedString(AtomMethod.Strings, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Add an Atom to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value) {
			if (key == null) throw new ArgumentNullException("key");
			// Duplicates are refused by a lookup through the Atom indexer before storing through
			// the overwriting setter, so the check and the store are two separate native calls.
			if (Contains(key)) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ItemExists);
			this[key] = value;
		}
		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add an integer to the dictionary.")]
		public void Add(string key, int value) {
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ItemExists);
			// int.MaxValue only selects the integer indexer overload; the setter ignores the
			// default.
			this[key, int.MaxValue] = value;
		}
		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add a double to the dictionary.")]
		public void Add(string key, double value) {
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ItemExists);
			// double.MaxValue only selects the double indexer overload.
			this[key, double.MaxValue] = value;
		}
		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add a string to the dictionary.")]
		public void Add(string key, string value) {
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ItemExists);
			// string.Empty only selects the string indexer overload.
			this[key, string.Empty] = value;
		}
		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings"), Description("Removes all elements from the dictionary.")]
		public void Clear() {
			// Clearing is triggered through a property read with the DictClear selector; the
			// returned integer is discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings"), Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key) {
			// Presence means the Atom indexer found a non-null handle for the key; no separate
			// existence query is made.
			return (this[key] != null);
		}
		/// <summary>
		/// Linear scan by position, used by ValueCollection for value membership. A null entry
		/// matches only a null argument, and other entries compare with Atom.Equals, so cost is one
		/// native read per entry up to the first match.
		/// </summary>
		bool Contains(Atom a) {
			for (int c = Count, i = 0; i < c; i++) {
				Atom val = EntryAt(i);
				if (val == null) {
					if (a == null) return true;
				} else if (val.Equals(a)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>
		[Category("Settings"), Description("Remove an element from the dictionary.")]
		public void Remove(string key) {
			// Deletion is a string property write with the Delete selector and reports nothing,
			// which is why the interface Remove members compare Count before and after.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys() {
			// Count is read once to size the array; keys are then fetched by position, so this
			// order matches the order GetValues produces.
			int c = Count;
			string[] keys = new string[c];
			for (int i = 0; i < c; i++) keys[i] = KeyAt(i);
			return keys;
		}
		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues() {
			int c = Count;
			Atom[] values = new Atom[c];
			for (int i = 0; i < c; i++) values[i] = EntryAt(i);
			return values;
		}
		/// <summary>
		/// The keys in the dictionary.
		/// </summary>
		[Category("Settings"), Description("The keys in the dictionary.")]
		public KeyCollection Keys {
			get {
				// Created on first access and cached. The view keeps a reference to this
				// dictionary, not a copy, so it reflects the current contents on every use.
				if (mKeys == null) mKeys = new KeyCollection(this);
				return mKeys;
			}
		}
		/// <summary>
		/// The Atoms in the dictionary.
		/// </summary>
		[Category("Settings"), Description("The Atoms in the dictionary.")]
		public ValueCollection Values {
			get {
				if (mValues == null) mValues = new ValueCollection(this);
				return mValues;
			}
		}
		/// <summary>
		/// Get an enumerator for the Dictionary.
		/// </summary>
		[Category("Settings"), Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator() {
			// Each call returns a fresh struct positioned before the first entry.
			return new Enumerator(this);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		KeyCollection mKeys;
		/// <summary>
		/// The collection of names in a DictAtom.
		/// </summary>
		[Category("Settings"), Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, ICollection {
			/// <summary>
			/// The dictionary this view reads from; every member delegates to it, so the view keeps
			/// no state of its own.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom mDict;
			/// <summary>
			/// Initializes a new instance that reflects the keys in the specified DictAtom.
			/// </summary>
			[Category("Settings"), Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict) {
				mDict = dict;
			}
			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"), Description("Gets the number of elements contained.")]
			public int Count { get { return mDict.Count; } }
			/// <summary>
			/// Read-only because Add, Clear and Remove below all throw NotSupportedException.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<string>.IsReadOnly { get { return true; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized { get { return false; } }
			/// <summary>
			/// Shares the owning dictionary's SyncRoot, which is the dictionary itself.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot { get { return ((ICollection)mDict).SyncRoot; } }
			internal ReadOnlyCollection<string> Items {
				get {
					// Snapshot of the current keys, copied into an array sized from Count.
					string[] items = new string[Count];
					CopyTo(items, 0);
					return new ReadOnlyCollection<string>(items);
				}
			}
			bool ICollection<string>.Contains(string item) { return mDict.Contains(item); }
			void ICollection<string>.Clear() { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			void ICollection<string>.Add(string item) { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			bool ICollection<string>.Remove(string item) { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			/// <summary>
			/// Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"), Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex) {
				if (array == null) throw new ArgumentNullException("array");
				// arrayIndex may equal array.Length, which fits only an empty dictionary; the next
				// check ensures every key fits. For example, length 5, arrayIndex 3 and Count 3
				// give 6 > 5, so it throws before anything is written.
				if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException("arrayIndex");
				int c = mDict.Count;
				if (arrayIndex + c > array.Length) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.DestArrayTooSmall);
				for (int i = 0; i < c; ++i) array[arrayIndex + i] = mDict.KeyAt(i);
			}
			void ICollection.CopyTo(Array array, int index) {
				if (array == null) throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException("index");
				int c = mDict.Count;
				if (index + c > array.Length) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.DestArrayTooSmall);
				// Same checks as the typed CopyTo, but written through Array.SetValue, so any
				// array whose element type accepts a string can be filled.
				for (int i = 0; i < c; ++i) array.SetValue(mDict.KeyAt(i), index + i);
			}
			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings"), Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator() { return new Enumerator(mDict.GetEnumerator()); }
			/// <summary>
			/// Both interface versions box the public struct enumerator.
			/// </summary>
			IEnumerator<string> IEnumerable<string>.GetEnumerator() { return GetEnumerator(); }
			IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
			/// <summary>
			/// Enumerates the elements of a DictAtom.KeyCollection.
			/// </summary>
			[StructLayout(LayoutKind.Auto), Category("Settings"), Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>, IEnumerator {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator mEnumerator;
				internal Enumerator(DictAtom.Enumerator enumerator) {
					mEnumerator = enumerator;
				}
				/// <summary>
				/// Releases all resources used by the DictAtom.KeyCollection.Enumerator.
				/// </summary>
				[Category("Settings"), Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				public void Dispose() {
					// Forwards to the wrapped dictionary enumerator, whose Dispose does nothing.
					mEnumerator.Dispose();
				}
				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
				public string Current { get { return mEnumerator.Current.Key; } }
				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.KeyCollection.
				/// </summary>
				[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext() { return mEnumerator.MoveNext(); }
				object IEnumerator.Current { get { return Current; } }
				void IEnumerator.Reset() { ((IEnumerator)mEnumerator).Reset(); }
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ValueCollection mValues;
		/// <summary>
		/// The collection of Atoms in a DictAtom.
		/// </summary>
		[Category("Settings"), Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom mDict;
			/// <summary>
			/// Initializes a new instance that reflects the values in the specified DictAtom.
			/// </summary>
			[Category("Settings"), Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict) {
				mDict = dict;
			}
			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"), Description("Gets the number of elements contained.")]
			public int Count { get { return mDict.Count; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<Atom>.IsReadOnly { get { return true; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized { get { return false; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot { get { return ((ICollection)mDict).SyncRoot; } }
			internal ReadOnlyCollection<Atom> Items {
				get {
					Atom[] items = new Atom[Count];
					CopyTo(items, 0);
					return new ReadOnlyCollection<Atom>(items);
				}
			}
			/// <summary>
			/// Value membership is the dictionary's linear positional scan.
			/// </summary>
			bool ICollection<Atom>.Contains(Atom item) { return mDict.Contains(item); }
			void ICollection<Atom>.Clear() { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			void ICollection<Atom>.Add(Atom item) { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			bool ICollection<Atom>.Remove(Atom item) { throw new NotSupportedException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.ReadOnlyCollection); }
			/// <summary>
			/// Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"), Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex) {
				if (array == null) throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException("arrayIndex");
				int c = mDict.Count;
				if (arrayIndex + c > array.Length) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.DestArrayTooSmall);
				// Values are fetched by position, so this order matches the key order from
				// KeyCollection.CopyTo.
				for (int i = 0; i < c; ++i) array[arrayIndex + i] = mDict.EntryAt(i);
			}
			void ICollection.CopyTo(Array array, int index) {
				if (array == null) throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException("index");
				int c = mDict.Count;
				if (index + c > array.Length) throw new ArgumentException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.DestArrayTooSmall);
				for (int i = 0; i < c; ++i) array.SetValue(mDict.EntryAt(i), index + i);
			}
			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings"), Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator() { return new Enumerator(mDict.GetEnumerator()); }
			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator() { return GetEnumerator(); }
			IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
			/// <summary>
			/// Enumerates the elements of a DictAtom.ValueCollection.
			/// </summary>
			[StructLayout(LayoutKind.Auto), Category("Settings"), Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>, IEnumerator {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator mEnumerator;
				internal Enumerator(DictAtom.Enumerator enumerator) {
					mEnumerator = enumerator;
				}
				/// <summary>
				/// Releases all resources used by the DictAtom.ValueCollection.Enumerator.
				/// </summary>
				[Category("Settings"), Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose() {
					mEnumerator.Dispose();
				}
				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
				public Atom Current { get { return mEnumerator.Current.Value; } }
				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.ValueCollection.
				/// </summary>
				[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext() { return mEnumerator.MoveNext(); }
				object IEnumerator.Current { get { return Current; } }
				void IEnumerator.Reset() { ((IEnumerator)mEnumerator).Reset(); }
			}
		}
		Atom IDictionary<string, Atom>.this[string key] {
			get {
				Atom val = this[key];
				// The generic interface requires an exception for a missing key, so the null from
				// the public indexer becomes KeyNotFoundException; the setter overwrites like the
				// public one.
				if (val == null) throw new KeyNotFoundException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.KeyNotFoundDictionary);
				return val;
			}
			set {
				this[key] = value;
			}
		}
		bool IDictionary<string, Atom>.ContainsKey(string key) {
			return Contains(key);
		}
		bool IDictionary<string, Atom>.Remove(string key) {
			// Success is judged by Count dropping, since the public Remove reports nothing; an
			// empty dictionary returns false without a native call. For example, Count 4 before
			// and 3 after gives true, while an absent key leaves 4 and gives false.
			int initialCount = Count;
			if (initialCount <= 0) return false;
			Remove(key);
			return Count < initialCount;
		}
		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value) {
			// value receives null when the key is absent, and false is returned.
			value = this[key];
			return value != null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<string> IDictionary<string, Atom>.Keys { get { return Keys; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<Atom> IDictionary<string, Atom>.Values { get { return Values; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly { get { return false; } }
		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value) {
			Atom contained = this[value.Key];
			// A pair is contained only when its key is present and the stored atom Equals the
			// given value.
			return contained != null && contained.Equals(value.Value);
		}
		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value) {
			// Duplicates throw ArgumentException through the public Add.
			Add(value.Key, value.Value);
		}
		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value) {
			int initialCount = Count;
			if (initialCount <= 0) return false;
			Atom contained = this[value.Key];
			// The value must match before anything is removed, so a pair with the right key but a
			// different atom leaves the dictionary unchanged and returns false.
			if (contained == null || !contained.Equals(value.Value)) return false;
			Remove(value.Key);
			return Count < initialCount;
		}
		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator() {
			return GetEnumerator();
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsReadOnly { get { return false; } }
		object IDictionary.this[object key] {
			get {
				// A key that is neither null nor a string yields null instead of throwing; a null
				// key goes on to the string indexer unchanged.
				if (key != null && (key is string) != true) return null;
				return this[(string)key];
			}
			set {
				// Unlike the getter, the setter casts directly, so a non-string key or a non-Atom
				// value throws InvalidCastException.
				this[(string)key] = (Atom)value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Keys { get { return Keys; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Values { get { return Values; } }
		void IDictionary.Add(object key, object value) {
			// Direct casts, so a wrongly typed key or value throws InvalidCastException; a
			// duplicate key throws ArgumentException.
			Add((string)key, (Atom)value);
		}
		bool IDictionary.Contains(object key) {
			// Keys of any type other than string count as absent.
			if (key != null && (key is string) != true) return false;
			return Contains((string)key);
		}
		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetEnumerator();
		}
		void IDictionary.Remove(object key) {
			// Keys of any type other than string are ignored; null still goes on to the string
			// Remove.
			if ((key == null) != true && (key is string) != true) return;
			Remove((string)key);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) {
			int len = Count;
			// An empty dictionary returns at once without touching the array.
			if (len <= 0) return;
			// Pairs are written first when the element type is unknown, can hold a KeyValuePair
			// (for instance object[] or KeyValuePair<string, Atom>[]), or cannot hold a
			// DictionaryEntry. Only arrays that accept DictionaryEntry but not the pair, such as
			// DictionaryEntry[], go straight to the second loop.
			Type type = array.GetType().GetElementType();
			if (type == null
				|| type.IsAssignableFrom(typeof(KeyValuePair<string, Atom>))
				|| type.IsAssignableFrom(typeof(DictionaryEntry)) != true) {
				try {
					for (int i = 0; i < len; ++i) {
						array.SetValue(new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)), index);
						++index;
					}
					return;
				} catch (InvalidCastException) {}
			}
			// Reached for arrays that take DictionaryEntry, or after writing a pair raised
			// InvalidCastException; other exceptions from SetValue propagate to the caller.
			for (int i = 0; i < len; ++i) {
				array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
				++index;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		/// <summary>
		/// Test whether the two DictAtoms are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two DictAtoms are the same.")]
		public bool Equals(DictAtom other) { return base.Equals(other); }
		/// <summary>
		/// Ordering, like equality above, defers to the Atom base class.
		/// </summary>
		public int CompareTo(DictAtom other) { return base.CompareTo(other); }
		/// <summary>
		/// Enumerates the elements of a DictAtom.
		/// </summary>
		[StructLayout(LayoutKind.Auto), Category("Settings"), Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IEnumerator, IDictionaryEnumerator, IDisposable {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom mDict;
			/// <summary>
			/// Position of the current entry: -1 before the first MoveNext and int.MinValue once
			/// the end is reached, which makes later MoveNext calls return false until Reset.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int mIndex;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string mKey;
			/// <summary>
			/// Atom at mIndex; it is null before the first MoveNext and after the end, which the
			/// generic Current uses to detect an invalid position.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom mValue;
			/// <summary>
			/// Starts before the first entry, the same state Reset restores.
			/// </summary>
			internal Enumerator(DictAtom dict) {
				mDict = dict;
				mIndex = -1;
				mKey = null;
				mValue = null;
			}
			/// <summary>
			/// Releases all resources used by the DictAtom.Enumerator.
			/// </summary>
			[Category("Settings"), Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose() {
			}
			/// <summary>
			/// Gets the element at the current position of the enumerator.
			/// </summary>
			[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current {
				get {
					// Reading Current before the first MoveNext or after the end throws, because
					// mValue is null at those times.
					if (mValue == null) throw new InvalidOperationException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.EnumerationInvalid);
					return new KeyValuePair<string, Atom>(mKey, mValue);
				}
			}
			/// <summary>
			/// Advances the enumerator to the next element of the DictAtom.
			/// </summary>
			[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext() {
				// The end is not found by comparing with Count: MoveNext asks EntryAt for the next
				// position and stops at the first null, then parks mIndex at int.MinValue. If
				// EntryAt yields entries at 0 and 1 and null at 2, successive calls return true,
				// true, false, and every later call returns false.
				if (mIndex == int.MinValue) return false;
				mValue = mDict.EntryAt(++mIndex);
				if (mValue == null) {
					mKey = null;
					mIndex = int.MinValue;
					return false;
				}
				// The key is read only after a non-null value, so mKey and mValue come from the
				// same position.
				mKey = mDict.KeyAt(mIndex);
				return true;
			}
			object IEnumerator.Current {
				get {
					// The non-generic accessors test mKey instead of mValue; both are set to null
					// together by the constructor, by Reset and at the end.
					if (mKey == null) throw new InvalidOperationException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.EnumerationInvalid);
					return new DictionaryEntry(mKey, mValue);
				}
			}
			DictionaryEntry IDictionaryEnumerator.Entry {
				get {
					if (mKey == null) throw new InvalidOperationException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.EnumerationInvalid);
					return new DictionaryEntry(mKey, mValue);
				}
			}
			void IEnumerator.Reset() {
				// Restores the starting state, including after the end marker has been set.
				mIndex = -1;
				mKey = null;
				mValue = null;
			}
			object IDictionaryEnumerator.Key {
				get {
					if (mKey == null) throw new InvalidOperationException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.EnumerationInvalid);
					return mKey;
				}
			}
			object IDictionaryEnumerator.Value {
				get {
					if (mKey == null) throw new InvalidOperationException(WebAlvetor.ABCpdf14.Atoms.LocalMessages.EnumerationInvalid);
					return mValue;
				}
			}
		}
		/// <summary>
		/// A null native handle becomes null, which is what MoveNext relies on to find the end of
		/// the entries.
		/// </summary>
		internal Atom EntryAt(int index) {
			NAtom atom = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);
			if (!atom.IsNull) return Atom.CreateFromIntPtr(atom);
			return null;
		}
		internal string KeyAt(int index) {
			// Reads the name stored at the given position, the counterpart of EntryAt for the same
			// index.
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Key, index));
		}
	}
}
