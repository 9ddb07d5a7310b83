/*
 * Presents a native dictionary handle (mAtom, an Internal.NAtom) as a .NET dictionary of names to
 * Atoms, and forwards every read and write to a native property call chosen by an AtomMethod code.
 * Typed indexers read and write integers, doubles and strings directly. Each of them maps a fixed
 * marker value from the native side to a caller-supplied default. Positional access through KeyAt
 * and EntryAt drives the copy methods, the key and value arrays and the struct enumerator, which
 * the KeyCollection and ValueCollection views wrap and reuse. Most native calls are followed by
 * GC.KeepAlive on the wrapper, so the object holding the handle stays reachable until the call
 * returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Internal = WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf11.Atoms
{
	/// <summary>
	/// An Atom containing a dictionary of other Atoms indexed by name.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom>
	{
		/// <summary>
		/// Wraps a native atom that already exists and hands it to the base constructor. The public
		/// constructor instead creates a new dictionary.
		/// </summary>
		internal DictAtom(Internal.NAtom inAtom)
		: base(inAtom)
		{

		}
		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("DictAtom constructor.")]
		public DictAtom()
		{
			// The new native atom is created by type, so the wrapper starts with an empty
			// dictionary.
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Dict);
		}
		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get the number of elements in the dictionary.")]
		public int Count
		{
			get {
				// The native count is passed together with this through XUtils.KeepAlive, which
				// returns the native result and keeps the wrapper reachable until the native read
				// has finished.
				return Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(Internal.AtomMethod.DictCount, 0)); 
			}
		}
		/// <summary>
		/// A snapshot built by enumerating this dictionary into a new List. Later changes to the
		/// dictionary do not show in a collection already returned.
		/// </summary>
		internal ReadOnlyCollection<KeyValuePair<string, Atom>> Items
		{
			get {
				return new ReadOnlyCollection<KeyValuePair<string, Atom>>(new List<KeyValuePair<string, Atom>>(this)); 
			}
		}
		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Count is read once before the loop. No null or range check comes first, so an array
			// that is too short fails inside SetValue after the earlier slots are already written.
			// With count 3 and index 2, slots 2, 3 and 4 are filled.
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this.EntryAt(i), index);
				++index;
			}
		}
		/// <summary>
		/// Copies the names and Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// The key and the Atom are both read at the same position i, so the pairs line up
				// only while the dictionary is not changed during the copy.
				array[index] = new KeyValuePair<string, Atom>(this.KeyAt(i), this.EntryAt(i));
				++index;
			}
		}
		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the Atom with the specified key.")]
		public Atom this[string key]
		{
			get {
				// A missing key gives a null handle, and this getter turns that into a null Atom
				// instead of throwing. The explicit IDictionary<string, Atom> indexer adds the
				// throwing behavior on top of this.
				Internal.NAtom natom = mAtom.get_NamedAtom(Internal.AtomMethod.Item, key);
				GC.KeepAlive(this);
				if (!natom.IsNull)
				{
					return Atom.CreateFromIntPtr(natom);
				}
				return null;
			}
			set {
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				// Only the setter rejects a null key. The value goes through Atom.GetInsertable,
				// and the handle it returns is what gets stored.
				value = Atom.GetInsertable(value);
				mAtom.set_NamedAtom(Internal.AtomMethod.Item, key, value.mAtom);
				// Both wrappers are kept reachable until set_NamedAtom returns, because only their
				// native handles were passed to the call.
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}
		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the integer with the specified key.")]
		public int this[string key, int def]
		{
			get {
				// Reads through the Integers method. The def argument is not sent to the native
				// side; it is used only below.
				int num = mAtom.get_NamedInt32(Internal.AtomMethod.Integers, key);
				GC.KeepAlive(this);
				// An Int32.MinValue result is taken as meaning there is no integer under key, and
				// def is returned in its place.
				if (num != Int32.MinValue)
				{
					return num;
				}
				return def;
			}
			set {
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				// The def slot of the indexer is ignored when setting. Only key and value reach
				// the native call.
				mAtom.set_NamedInt32(Internal.AtomMethod.Integers, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Get or set the double with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the double with the specified key.")]
		public double this[string key, double def]
		{
			get {
				double num = mAtom.get_NamedDouble(Internal.AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				// A Double.MaxValue result is taken as meaning there is no double under key, and
				// def is returned in its place.
				if (num != Double.MaxValue)
				{
					return num;
				}
				return def;
			}
			set {
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				mAtom.set_NamedDouble(Internal.AtomMethod.Doubles, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Get or set the string with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the string with the specified key.")]
		public string this[string key, string def]
		{
			get {
				string str = mAtom.get_NamedString(Internal.AtomMethod.Strings, key);
				GC.KeepAlive(this);
				// The native read yields a fixed marker string when there is no usable string.
				// Only an exact match with that marker returns def; any other result, including an
				// empty string, is returned as it is.
				if (!(str == "¡"))
				{
					return str;
				}
				return def;
			}
			set {
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				mAtom.set_NamedString(Internal.AtomMethod.Strings, key, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Add an Atom to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			// Contains goes through the Atom indexer, so any key for which that lookup returns an
			// Atom counts as a duplicate. The exception message matches the wording of the
			// standard generic dictionary.
			if (this.Contains(key))
			{
				throw new ArgumentException("An element with the same key has already been added.");
			}
			this[key] = value;
		}
		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer to the dictionary.")]
		public void Add(string key, int value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (this.Contains(key))
			{
				throw new ArgumentException("An element with the same key has already been added.");
			}
			// Int32.MaxValue here only selects the integer overload of the two-argument indexer.
			// The setter ignores that argument.
			this[key, Int32.MaxValue] = value;
		}
		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add a double to the dictionary.")]
		public void Add(string key, double value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (this.Contains(key))
			{
				throw new ArgumentException("An element with the same key has already been added.");
			}
			// Double.MaxValue only selects the double overload. It is not stored.
			this[key, Double.MaxValue] = value;
		}
		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add a string to the dictionary.")]
		public void Add(string key, string value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (this.Contains(key))
			{
				throw new ArgumentException("An element with the same key has already been added.");
			}
			// String.Empty only selects the string overload of the two-argument indexer. The
			// setter writes value under key.
			this[key, String.Empty] = value;
		}
		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all elements from the dictionary.")]
		public void Clear()
		{
			// The clear is requested by reading an integer property with the DictClear code. The
			// returned number is thrown away; the call is made only for its effect.
			mAtom.get_PropInt32(Internal.AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key)
		{
			// A key is present when the Atom indexer returns non-null. A null key is not checked
			// here and goes to the native lookup as it is.
			return this[key] != null;
		}
		/// <summary>
		/// Walks the entries by position, which costs one native call per entry. A null tag matches
		/// a null entry. Any other tag is compared with Atom.Equals and the first match stops the
		/// scan.
		/// </summary>
		bool ContainsValue(Atom tag)
		{
			int count = this.Count;
			for (int i = 0; i < count; ++i)
			{
				Atom atom = this.EntryAt(i);
				if (atom == null)
				{
					if (tag == null)
					{
						return true;
					}
				}
				else if (atom.Equals(tag))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// Deletion is a string property write with the Delete code, and the key is the value
			// written. Nothing is returned, so the interface Remove overloads compare Count before
			// and after the call to learn whether an entry went away.
			mAtom.set_PropString(Internal.AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			// Count is read once, and each slot is then filled from KeyAt at the same position.
			int count = this.Count;
			string[] array = new string[count];
			int i = 0;

			while (i < count)
			{
				array[i] = this.KeyAt(i);
				i++;
			}
			return array;
		}
		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			// Same scheme as GetKeys, with EntryAt. A slot can be null if the native side returns
			// no entry at that position.
			int count = this.Count;
			Atom[] array = new Atom[count];
			int i = 0;

			while (i < count)
			{
				array[i] = this.EntryAt(i);
				i++;
			}
			return array;
		}
		/// <summary>
		/// The keys in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("The keys in the dictionary.")]
		public KeyCollection Keys
		{
			get {
				// The view is created on the first call and then cached in mKeys. It reads through
				// the dictionary every time, so it reflects later changes.
				if (this.mKeys == null)
				{
					this.mKeys = new KeyCollection(this);
				}
				return this.mKeys;
			}
		}
		/// <summary>
		/// The Atoms in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("The Atoms in the dictionary.")]
		public ValueCollection Values
		{
			get {
				if (this.mValues == null)
				{
					// Cached in mValues in the same way as Keys. The view stays live rather than
					// holding a copy.
					this.mValues = new ValueCollection(this);
				}
				return this.mValues;
			}
		}
		/// <summary>
		/// Get an enumerator for the Dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator()
		{
			// Returns a fresh struct positioned before the first entry. The first MoveNext moves
			// it to position 0.
			return new Enumerator(this);
		}
		internal Atom EntryAt(int index)
		{
			// Reads the value at a position through the Value method. A null handle becomes null,
			// and the enumerator uses that null as its end signal.
			Internal.NAtom natom = mAtom.get_PropAtom(Internal.AtomMethod.Value, index);
			GC.KeepAlive(this);
			if (!natom.IsNull)
			{
				return Atom.CreateFromIntPtr(natom);
			}
			return null;
		}
		internal string KeyAt(int index)
		{
			// Reads the name at a position through the Key method. XUtils.KeepAlive keeps the
			// wrapper reachable until the read has finished.
			return Internal.XUtils.KeepAlive(this, mAtom.get_PropString(Internal.AtomMethod.Key, index)); 
		}
		Atom IDictionary<string, Atom>.this[string key]
		{
			get {
				// Unlike the public indexer, this interface indexer throws KeyNotFoundException
				// when the lookup returns null.
				Atom atom = this[key];
				if (atom == null)
				{
					throw new KeyNotFoundException("Key not found.");
				}
				return atom;
			}
			set {
				this[key] = value;
			}
		}
		bool IDictionary<string, Atom>.ContainsKey(string key)
		{
			return this.Contains(key);
		}
		bool IDictionary<string, Atom>.Remove(string key)
		{
			// An empty dictionary returns false without any native call. Otherwise success is
			// decided by comparing counts: with 3 entries, removing an existing key leaves 2 and
			// returns true, while an absent key leaves 3 and returns false.
			int count = this.Count;
			if (count <= 0)
			{
				return false;
			}
			this.Remove(key);
			return this.Count < count;
		}
		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value)
		{
			// The out value is null whenever false is returned.
			value = this[key];
			return value != null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<string> IDictionary<string, Atom>.Keys
		{
			get {
				return this.Keys;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<Atom> IDictionary<string, Atom>.Values
		{
			get {
				return this.Values;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly
		{
			get {
				return false;
			}
		}
		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			// The key must resolve to an Atom, and that Atom must equal the pair's value under
			// Atom.Equals.
			Atom atom = this[value.Key];
			return atom != null && atom.Equals(value.Value);
		}
		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value)
		{
			this.Add(value.Key, value.Value);
		}
		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			// The value is matched first, and only then is the key removed. Success comes from the
			// same before-and-after count comparison used by Remove(string).
			int count = this.Count;
			if (count <= 0)
			{
				return false;
			}
			Atom atom = this[value.Key];
			if (atom != null && atom.Equals(value.Value))
			{
				this.Remove(value.Key);
				return this.Count < count;
			}
			return false;
		}
		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsFixedSize
		{
			get {
				return false;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsReadOnly
		{
			get {
				return false;
			}
		}
		object IDictionary.this[object key]
		{
			get {
				string text = key as string;
				// A null key is passed on as a null string. A key that is not a string returns
				// null instead of throwing.
				if (key == null || text != null)
				{
					return this[text];
				}
				return null;
			}
			set {
				// Casting a key that is not a string, or a value that is not an Atom, throws
				// InvalidCastException.
				this[(string)key] = (Atom)value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Keys
		{
			get {
				return this.Keys;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Values
		{
			get {
				return this.Values;
			}
		}
		void IDictionary.Add(object key, object value)
		{
			// Goes through the typed Add, so null-key and duplicate-key checks still apply after
			// the casts.
			this.Add((string)key, (Atom)value);
		}
		bool IDictionary.Contains(object key)
		{
			string text = key as string;
			// A key that is not a string gives false. A null key is checked like any other string
			// key.
			return (key == null || text != null) && this.Contains(text);
		}
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		void IDictionary.Remove(object key)
		{
			string text = key as string;
			// A key that is not a string is ignored and nothing is removed.
			if (key == null || text != null)
			{
				this.Remove(text);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get {
				return false;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get {
				// The dictionary itself serves as the lock object, and both collection views
				// return it as well.
				return this;
			}
		}
		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			if (count > 0)
			{
				// A target whose element type accepts DictionaryEntry but not KeyValuePair<string,
				// Atom>, such as a DictionaryEntry[], gets DictionaryEntry items. An object[]
				// accepts a boxed KeyValuePair, so it goes to the loop below instead.
				Type elementType = array.GetType().GetElementType();
				if (elementType != null && !elementType.IsAssignableFrom(typeof(KeyValuePair<string, Atom>)) && elementType.IsAssignableFrom(typeof(DictionaryEntry)))
				{
					for (int i = 0; i < count; i++)
					{
						array.SetValue(new DictionaryEntry(this.KeyAt(i), this.EntryAt(i)), index);
						++index;
					}
					return;
				}
				try
				{
					// Tries KeyValuePair items first. If SetValue throws InvalidCastException, the
					// catch block writes DictionaryEntry items instead.
					for (int j = 0; j < count; j++)
					{
						array.SetValue(new KeyValuePair<string, Atom>(this.KeyAt(j), this.EntryAt(j)), index);
						++index;
					}
				}
				catch (InvalidCastException)
				{
					for (int k = 0; k < count; k++)
					{
						array.SetValue(new DictionaryEntry(this.KeyAt(k), this.EntryAt(k)), index);
						++index;
					}
				}
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		/// <summary>
		/// Test whether the two DictAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two DictAtoms are the same.")]
		public bool Equals(DictAtom other)
		{
			// The cast to Atom selects the Atom overload of base.Equals rather than the object
			// overload.
			return base.Equals((Atom)other);
		}
		public int CompareTo(DictAtom other)
		{
			// Delegates to the Atom comparison, passing the DictAtom as an Atom.
			return base.CompareTo(other);
		}

		/// <summary>
		/// Enumerates the elements of a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Enumerates the elements of a DictAtom.")]
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IEnumerator, IDisposable, IDictionaryEnumerator
		{
			/// <summary>
			/// The dictionary being walked. The enumerator reads positions from it one at a time
			/// through EntryAt and KeyAt.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom mDict;
			/// <summary>
			/// Holds -1 before the first MoveNext and Int32.MinValue once the end has been reached.
			/// Any other value is the current position.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int offset;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string key;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom value;
			internal Enumerator(DictAtom dict)
			{
				this.mDict = dict;
				// Starts at -1 so that the pre-increment in MoveNext reads position 0 first.
				this.offset = -1;
				this.key = null;
				this.value = null;
			}
			/// <summary>
			/// Releases all resources used by the DictAtom.Enumerator.
			/// </summary>
			[Category("Settings")]
			[Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose()
			{

			}
			/// <summary>
			/// Gets the element at the current position of the enumerator.
			/// </summary>
			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current
			{
				get {
					// Before the first MoveNext and after the end, value is null, so this throws
					// in both cases.
					if (this.value == null)
					{
						throw new InvalidOperationException("Enumerator not started.");
					}
					return new KeyValuePair<string, Atom>(this.key, this.value);
				}
			}
			/// <summary>
			/// Advances the enumerator to the next element of the DictAtom.
			/// </summary>
			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// Once the end has been reached, every further call returns false until Reset.
				if (this.offset == Int32.MinValue)
				{
					return false;
				}
				// The end is found when EntryAt returns null, not by comparing with Count. With 2
				// entries, positions 0 and 1 return true; position 2 gives null, offset becomes
				// Int32.MinValue, and the call returns false.
				this.value = this.mDict.EntryAt(++this.offset);
				if (this.value == null)
				{
					this.key = null;
					this.offset = Int32.MinValue;
					return false;
				}
				this.key = this.mDict.KeyAt(this.offset);
				return true;
			}
			object IEnumerator.Current
			{
				get {
					// These non-generic members test key rather than value. Both fields are set to
					// null together at the end and on Reset.
					if (this.key == null)
					{
						throw new InvalidOperationException("Enumerator not started.");
					}
					return new DictionaryEntry(this.key, this.value);
				}
			}
			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get {
					if (this.key == null)
					{
						throw new InvalidOperationException("Enumerator not started.");
					}
					return new DictionaryEntry(this.key, this.value);
				}
			}
			void IEnumerator.Reset()
			{
				// Restores the state the constructor sets up. It can only be reached through the
				// IEnumerator interface.
				this.offset = -1;
				this.key = null;
				this.value = null;
			}
			object IDictionaryEnumerator.Key
			{
				get {
					if (this.key == null)
					{
						throw new InvalidOperationException("Enumerator not started.");
					}
					return this.key;
				}
			}
			object IDictionaryEnumerator.Value
			{
				get {
					if (this.key == null)
					{
						throw new InvalidOperationException("Enumerator not started.");
					}
					return this.value;
				}
			}
		}
		/// <summary>
		/// The collection of names in a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, IEnumerable<string>, IEnumerable, ICollection
		{
			/// <summary>
			/// The dictionary this view reads from. Every member forwards to it, so the view holds
			/// no copy of the keys.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom dict;
			/// <summary>
			/// Initializes a new instance that reflects the keys in the specified DictAtom.
			/// </summary>
			[Category("Settings")]
			[Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict)
			{
				this.dict = dict;
			}
			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get {
					return this.dict.Count;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<string>.IsReadOnly
			{
				get {
					// The view rejects changes. Clear, Add and Remove below all throw
					// NotSupportedException.
					return true;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get {
					return false;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				get {
					return ((ICollection)this.dict).SyncRoot;
				}
			}
			/// <summary>
			/// A snapshot array filled through CopyTo, so it does not follow later changes.
			/// </summary>
			internal ReadOnlyCollection<string> Items
			{
				get {
					string[] array = new string[this.Count];
					this.CopyTo(array, 0);
					return new ReadOnlyCollection<string>(array);
				}
			}
			bool ICollection<string>.Contains(string item)
			{
				return this.dict.Contains(item);
			}
			void ICollection<string>.Clear()
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			void ICollection<string>.Add(string item)
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			bool ICollection<string>.Remove(string item)
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			/// <summary>
			/// Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings")]
			[Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				// arrayIndex may equal array.Length, which passes when the dictionary is empty.
				// With Length 5, arrayIndex 3 and a count of 3, the sum 6 exceeds 5 and the method
				// throws before anything is written.
				if (arrayIndex < 0 || arrayIndex > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				int count = this.dict.Count;
				if (arrayIndex + count > array.Length)
				{
					throw new ArgumentException("Destination array was not large enough. Check array index and length.");
				}
				for (int i = 0; i < count; i++)
				{
					array[arrayIndex + i] = this.dict.KeyAt(i);
				}
			}
			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				// Same bounds rules as the typed CopyTo. SetValue additionally throws if the
				// array's element type cannot hold a string.
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				int count = this.dict.Count;
				if (index + count > array.Length)
				{
					throw new ArgumentException("Destination array was not large enough. Check array index and length.");
				}
				for (int i = 0; i < count; i++)
				{
					array.SetValue(this.dict.KeyAt(i), index + i);
				}
			}
			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator()
			{
				// Wraps a new DictAtom enumerator and reports only the Key of each pair.
				return new Enumerator(this.dict.GetEnumerator());
			}
			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			/// <summary>
			/// Enumerates the elements of a DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings")]
			[Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<string>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator enumerator;
				/// <summary>
				/// The struct is copied in, so each key enumerator advances its own cursor.
				/// </summary>
				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					this.enumerator = enumerator;
				}
				/// <summary>
				/// Releases all resources used by the DictAtom.KeyCollection.Enumerator.
				/// </summary>
				[Category("Settings")]
				[Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				public void Dispose()
				{
					this.enumerator.Dispose();
				}
				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public string Current
				{
					get {
						// Reads the inner Current, so it throws before the first MoveNext and
						// after the end, in the same way as DictAtom.Enumerator.
						return this.enumerator.Current.Key;
					}
				}
				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.KeyCollection.
				/// </summary>
				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext()
				{
					return this.enumerator.MoveNext();
				}
				object IEnumerator.Current
				{
					get {
						return this.Current;
					}
				}
				void IEnumerator.Reset()
				{
					((IEnumerator)this.enumerator).Reset();
				}
			}
		}
		/// <summary>
		/// The collection of Atoms in a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, IEnumerable<Atom>, IEnumerable, ICollection
		{
			/// <summary>
			/// The dictionary this view reads from. Count and every read forward to it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom dict;
			/// <summary>
			/// Initializes a new instance that reflects the values in the specified DictAtom.
			/// </summary>
			[Category("Settings")]
			[Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict)
			{
				this.dict = dict;
			}
			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get {
					return this.dict.Count;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<Atom>.IsReadOnly
			{
				get {
					return true;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get {
					return false;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				get {
					return ((ICollection)this.dict).SyncRoot;
				}
			}
			internal ReadOnlyCollection<Atom> Items
			{
				get {
					// A snapshot array filled through CopyTo. Slots follow the dictionary's
					// positional order.
					Atom[] array = new Atom[this.Count];
					this.CopyTo(array, 0);
					return new ReadOnlyCollection<Atom>(array);
				}
			}
			bool ICollection<Atom>.Contains(Atom item)
			{
				// Uses the dictionary's linear scan, so the cost grows with the number of entries.
				return this.dict.ContainsValue(item);
			}
			void ICollection<Atom>.Clear()
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			void ICollection<Atom>.Add(Atom item)
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			bool ICollection<Atom>.Remove(Atom item)
			{
				throw new NotSupportedException("Collection is read-only.");
			}
			/// <summary>
			/// Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings")]
			[Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				// Bounds rules match KeyCollection.CopyTo. An index equal to array.Length is
				// accepted only when nothing has to be written.
				if (arrayIndex < 0 || arrayIndex > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				int count = this.dict.Count;
				if (arrayIndex + count > array.Length)
				{
					throw new ArgumentException("Destination array was not large enough. Check array index and length.");
				}
				for (int i = 0; i < count; i++)
				{
					array[arrayIndex + i] = this.dict.EntryAt(i);
				}
			}
			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				int count = this.dict.Count;
				if (index + count > array.Length)
				{
					throw new ArgumentException("Destination array was not large enough. Check array index and length.");
				}
				for (int i = 0; i < count; i++)
				{
					array.SetValue(this.dict.EntryAt(i), index + i);
				}
			}
			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator()
			{
				// Wraps a new DictAtom enumerator and reports only the Value of each pair.
				return new Enumerator(this.dict.GetEnumerator());
			}
			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator()
			{
				return this.GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			/// <summary>
			/// Enumerates the elements of a DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings")]
			[Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<Atom>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator enumerator;
				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					this.enumerator = enumerator;
				}
				/// <summary>
				/// Releases all resources used by the DictAtom.ValueCollection.Enumerator.
				/// </summary>
				[Category("Settings")]
				[Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose()
				{
					this.enumerator.Dispose();
				}
				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public Atom Current
				{
					get {
						// Throws before the first MoveNext and after the end, because the inner
						// Current checks for a null value.
						return this.enumerator.Current.Value;
					}
				}
				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.ValueCollection.
				/// </summary>
				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext()
				{
					return this.enumerator.MoveNext();
				}
				object IEnumerator.Current
				{
					get {
						return this.Current;
					}
				}
				void IEnumerator.Reset()
				{
					((IEnumerator)this.enumerator).Reset();
				}
			}
		}
		/// <summary>
		/// Cache of the key view, filled the first time Keys is read. It is null until then.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		KeyCollection mKeys;
		/// <summary>
		/// Cache of the value view, filled the first time Values is read. It is null until then.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ValueCollection mValues;
	}
}
