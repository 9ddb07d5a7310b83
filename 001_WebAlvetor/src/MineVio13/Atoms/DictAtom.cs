/*
 * DictAtom is a string-keyed dictionary of Atoms whose entries live behind an NAtom handle (mAtom)
 * rather than in managed fields. Each read or write is a call on that handle chosen by an
 * AtomMethod value, followed by GC.KeepAlive so the wrapper stays reachable until the call
 * returns. Typed indexers store integers, doubles, strings and names under a key and use sentinel
 * results to mean "missing". Index-based EntryAt and KeyAt drive enumeration, copying and value
 * search. KeyCollection, ValueCollection and the explicit interface members are thin adapters over
 * these same accessors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.MineVio14.Internal;

namespace WebAlvetor.MineVio13.Atoms
{
	/**<summary>An Atom containing a dictionary of other Atoms indexed by name.</summary>*/
    [Category("Component")]
    [Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class DictAtom: Atom, IDictionary<string, Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom>
	{
		/// <summary>
		/// Created on first use of Keys and then reused; the collection holds this dictionary and
		/// reads it live, so caching it never goes stale.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private KeyCollection _keyCollection;
		/// <summary>
		/// Cached the same way as _keyCollection by the Values getter; it is a live view, not a
		/// copy of the values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ValueCollection _valueCollection;

		#region constructors
		/// <summary>
		/// Wraps an NAtom that already exists, handing it to the base class instead of creating a
		/// new dictionary handle.
		/// </summary>
		internal DictAtom(NAtom inAtom):base(inAtom) {}		

		/**<summary>DictAtom constructor.</summary>*/
        [Category("Settings")]
        [Description("DictAtom constructor.")]
		public DictAtom()
		{
			// Creates a new, empty handle of the dictionary type and stores it in the inherited
			// mAtom, which every other member here reads through.
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}
		#endregion

		#region Atom override
		#region public properties
		/**<summary>Get the number of elements in the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Get the number of elements in the dictionary.")]
		public int Count
		{
			// The count comes from the DictCount property on the handle. XUtils.KeepAlive passes
			// that value back, so the read does not need its own GC.KeepAlive line.
			get { return XUtils.KeepAlive(this, (Int32)mAtom.get_PropInt32(AtomMethod.DictCount, 0)); }
		}

		internal ReadOnlyCollection<KeyValuePair<string, Atom>> Items
		{
			// The List constructor enumerates this dictionary through Enumerator, so the result is
			// a snapshot. Entries added or removed afterwards are not reflected in it.
			get { return new ReadOnlyCollection<KeyValuePair<string, Atom>>(new List<KeyValuePair<string, Atom>>(this)); }
		}
		#endregion

		#region public methods
		/**<summary>Copies the Atoms into an array.</summary>*/
        [Category("Settings")]
        [Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Count is read once into i, and entries are written from position index onward. There
			// are no argument checks: a null array or too small an array fails inside SetValue.
			for (int i = Count, j = 0; j < i; ++j)
			{
				array.SetValue(this.EntryAt(j), index);
				++index;
			}	
		}
		
		/**<summary>Copies the names and Atoms into an array.</summary>*/
        [Category("Settings")]
        [Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			for (int i = Count, j = 0; j < i; ++j)
			{
                // Each pair is built from KeyAt and EntryAt at the same position j, so keys and
                // Atoms stay paired by index order.
                array[index] = new KeyValuePair<string, Atom>(this.KeyAt(j), this.EntryAt(j));
				++index;
			}	
		}
		#endregion
		#endregion

		#region IDictionary Members

        /**<summary>Get or set the Atom with the specified key.</summary>*/
        [Category("Settings")]
        [Description("Get or set the Atom with the specified key.")]
		public Atom this[string key]
		{
			get 
			{	
				// A key that is absent gives a null handle, and the getter returns null instead of
				// throwing. Contains and TryGetValue depend on this.
				NAtom lInt = mAtom.get_NamedAtom(AtomMethod.Item, key);
				GC.KeepAlive(this);
				// CreateFromIntPtr turns the returned handle into a managed Atom wrapper.
				return lInt.IsNull ? null : CreateFromIntPtr(lInt); 
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
				// The value is replaced by the result of GetInsertable before its handle is
				// stored, and that result is the object kept alive afterwards.
				value =  GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

        /**<summary>Get or set the integer with the specified key.</summary>*/
        [Category("Settings")]
        [Description("Get or set the integer with the specified key.")]
        public int this[string key, int def] // Defaulted property
		{
			get 
			{	
				// Reads from the integer table of the handle. Int32.MinValue is treated as the
				// missing marker, so for an absent key with def 5 the getter returns 5.
				int i = mAtom.get_NamedInt32(AtomMethod.Integers, key);
				GC.KeepAlive(this);
				return i == Int32.MinValue ? def : i; 
			}
			set 
			{
				// The setter ignores the def argument; it only matters for choosing this overload.
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
				GC.KeepAlive(this);
			}
		}

        /**<summary>Get or set the double with the specified key.</summary>*/
        [Category("Settings")]
        [Description("Get or set the double with the specified key.")]
        public double this[string key, double def] // Defaulted property
		{
			get 
			{	
				// double.MaxValue is the missing marker here. For an absent key with def 1.5 the
				// getter returns 1.5.
				double r = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				return r == double.MaxValue ? def : r; 
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
				GC.KeepAlive(this);
			}
		}

        /**<summary>Get or set the string with the specified key.</summary>*/
        [Category("Settings")]
        [Description("Get or set the string with the specified key.")]
        public string this[string key, string def] // Defaulted property
		{
			get 
			{	
				// A null string from the handle means the key is absent, and def is returned in
				// its place.
				string str = mAtom.get_NamedString(AtomMethod.Strings, key);
				GC.KeepAlive(this);
				return str == null ? def : str; 
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedString(AtomMethod.Strings, key, value);
				GC.KeepAlive(this);
			}
		}

        /**<summary>Get or set the name with the specified key.</summary>*/
        [Category("Settings")]
        [Description("Get or set the name with the specified key.")]
        public string this[string key, Enum def] // Defaulted property
		{
			get 
			{	
				// Names are stored as strings in a table of their own (AtomMethod.Names), separate
				// from the one used by the plain string indexer.
				string str = mAtom.get_NamedString(AtomMethod.Names, key);
				GC.KeepAlive(this);
                // When the key is absent, the enum default is turned into its name with ToString.
                // A null def gives null.
                return str == null ? def == null ? null : def.ToString() : str; 
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedString(AtomMethod.Names, key, value);
				GC.KeepAlive(this);
			}
		}

        /**<summary>Add an Atom to the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if (key == null) throw new ArgumentNullException("key");
			// Contains checks only the Atom view of the key (AtomMethod.Item), and a present key
			// makes Add throw before anything is written.
			if (Contains(key)) throw new ArgumentException("An element with the same key already exists in the dictionary.");

			this[key] = value;
		}

        /**<summary>Add an integer to the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Add an integer to the dictionary.")]
        public void Add(string key, int value) // Overloaded Method
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("An element with the same key already exists in the dictionary.");

			// Int32.MaxValue only selects the integer indexer overload. Its setter never reads
			// that argument.
			this[key, Int32.MaxValue] = value;
		}

        /**<summary>Add a double to the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Add a double to the dictionary.")]
        public void Add(string key, double value) // Overloaded Method
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("An element with the same key already exists in the dictionary.");

			// double.MaxValue only selects the double indexer overload. The setter stores value
			// and ignores the second argument.
			this[key, double.MaxValue] = value;
		}

        /**<summary>Add a string to the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Add a string to the dictionary.")]
        public void Add(string key, string value) // Overloaded Method
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("An element with the same key already exists in the dictionary.");

			// string.Empty only selects the string indexer overload, so the value goes to the
			// string table and not the name table.
			this[key, string.Empty] = value;
		}

        /**<summary>Removes all elements from the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Removes all elements from the dictionary.")]
		public void Clear()
		{
			// The clear is issued through a property read on DictClear, and the returned integer
			// is discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}

        /**<summary>Determines whether the dictionary contains an element with a specific name.</summary>*/
        [Category("Settings")]
        [Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key)
		{
			// True exactly when the Atom indexer finds an entry, because that getter returns null
			// for an absent key.
			return this[key] != null;
		}

		/// <summary>
		/// A linear scan of every entry by index, using EntryAt and Equals, so cost grows with
		/// Count. A null value matches only an entry that EntryAt returns as null.
		/// </summary>
		private bool ContainsValue(Atom value)
		{
			for (int i = Count, j = 0; j < i; ++j)
			{
				Atom temp = this.EntryAt(j);
				if (temp == null)
				{
					if (value == null)
						return true; 
				}
				else
				{
					if (temp.Equals(value))
						return true; 
				}
			}
			return false;
		}

        /**<summary>Remove an element from the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// The key to delete is passed through a string property on the Delete method. The
			// explicit interface Remove methods measure success by comparing Count before and
			// after.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}

        /**<summary>Get an array of all the names in the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			// Count is read once, so the array length and the number of KeyAt calls agree even if
			// the count is queried again later.
			int l = Count;
			string[] keys = new string[l];
			for (int i = 0; i < l; ++i) keys[i] = this.KeyAt(i);
			return keys;
		}

        /**<summary>Get an array of all the Atoms in the dictionary.</summary>*/
        [Category("Settings")]
        [Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			// Same pattern as GetKeys, reading entries by index with EntryAt.
			int l = Count;
			Atom[] values = new Atom[l];
			for (int i = 0; i < l; ++i) values[i] = this.EntryAt(i);
			return values;
		}

        /**<summary>The keys in the dictionary.</summary>*/
        [Category("Settings")]
        [Description("The keys in the dictionary.")]
		public KeyCollection Keys
		{
			get
			{
				// Lazily creates the live key view. Later calls return the same instance.
				if (_keyCollection == null) _keyCollection = new KeyCollection(this);
				return _keyCollection;
			}
		}

        /**<summary>The Atoms in the dictionary.</summary>*/
        [Category("Settings")]
        [Description("The Atoms in the dictionary.")]
		public ValueCollection Values
		{
			get
			{
				// Lazily creates the live value view. Later calls return the same instance.
				if (_valueCollection == null) _valueCollection = new ValueCollection(this);
				return _valueCollection;
			}
		}

        /**<summary>Get an enumerator for the Dictionary.</summary>*/
        [Category("Settings")]
        [Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator()
		{
			// Returns the struct enumerator directly, so a foreach over DictAtom needs no boxing.
			return new Enumerator(this);
		}

		internal Atom EntryAt(int index)
		{
			// Reads the entry at a zero-based position. A null handle, as Enumerator.MoveNext
			// expects past the last entry, becomes null.
			NAtom item = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);
			return item.IsNull ? null : CreateFromIntPtr(item); 
		}

		internal string KeyAt(int index)
		{
			// Reads the key at the same position that EntryAt uses for the entry, so the two
			// together give one pair.
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Key, index));
		}

		Atom IDictionary<string, Atom>.this[string key]
		{
			get
			{
				// The generic interface contract needs an exception for an absent key, so the null
				// from the public indexer becomes KeyNotFoundException.
				Atom item = this[key];
				if (item != null)
					return item;
				throw new KeyNotFoundException();
			}
			set
			{
				this[key] = value;
			}
		}

		bool IDictionary<string, Atom>.ContainsKey(string key)
		{
			return Contains(key);
		}

		bool IDictionary<string, Atom>.Remove(string key)
		{
			// Success is judged from the count: with 3 entries, removing a present key leaves 2 <
			// 3 and gives true, while an absent key leaves 3 and gives false. An empty dictionary
			// returns false without calling Remove.
			int l = Count;
			if (l <= 0) return false;
			Remove(key);
			return Count < l;
		}

		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value)
		{
			// value is null whenever the key is absent, matching the false result.
			value = this[key];
			return value != null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<string> IDictionary<string, Atom>.Keys
		{
			get
			{
				return Keys;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<Atom> IDictionary<string, Atom>.Values
		{
			get
			{
				return Values;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			// A pair matches only if the key is present and its stored Atom equals the pair's
			// value.
			Atom temp = this[value.Key];
			return temp != null && temp.Equals(value.Value);
		}

		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value)
		{
			Add(value.Key, value.Value);
		}

		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			// Removes only when the stored Atom equals value.Value. The before and after Count
			// comparison then reports whether the delete took effect.
			int l = Count;
			if (l <= 0) return false;
			Atom temp = this[value.Key];
			if (temp == null || !temp.Equals(value.Value)) return false;
			Remove(value.Key);
			return Count < l;
		}

		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		/**<summary>Enumerates the elements of a DictAtom.</summary>*/
        [StructLayout(LayoutKind.Auto)]
        [Category("Settings")]
        [Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IDictionaryEnumerator
		{
			/// <summary>
			/// The dictionary being walked. The enumerator reads it live through EntryAt and KeyAt
			/// and holds no copy of its entries.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom _d;
			/// <summary>
			/// Current position. It is -1 before the first MoveNext, and int.MinValue marks an
			/// enumerator that has finished.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _i;
			/// <summary>
			/// Key of the current entry. It is null before the start and after the end, and the
			/// non-generic accessors test it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _k;
			/// <summary>
			/// Atom at the current position. It is null outside a valid position, and Current tests
			/// it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Atom _v;

			/// <summary>
			/// Starts one position before the first entry, so the first MoveNext reads index 0.
			/// </summary>
			internal Enumerator(DictAtom dict)
			{
				_d = dict;
				_i = -1;
				_k = null;
				_v = null;
			}

			#region IDisposable Members
            /**<summary>Releases all resources used by the DictAtom.Enumerator.</summary>*/
            [Category("Settings")]
            [Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose()
			{
			}
			#endregion

			#region IEnumerator Members
            /**<summary>Gets the element at the current position of the enumerator.</summary>*/
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current
			{				
				get 
				{
                    // Throws before the first MoveNext and after enumeration ends, because _v is
                    // null in both states.
                    if (this._v == null)
                        throw new System.InvalidOperationException(Localization.DictAtom_EnumeratorIndexInvalid);
					return new KeyValuePair<string, Atom>(_k, _v);
				}
			}

			/**<summary>Advances the enumerator to the next element of the DictAtom.</summary>*/
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// After the end is reached, further calls return false without querying the handle
				// again, until Reset.
				if (_i == int.MinValue) return false;
				// Advances first, then reads. The walk ends at the first null entry rather than at
				// Count, so an Atom stored as a null handle would also end it.
				_v = _d.EntryAt(++_i);
				if (_v == null)
				{
					// Clearing the key and setting the sentinel makes every accessor report an
					// invalid position from here on.
					_k = null;
					_i = int.MinValue;
					return false;
				}
				else
				{
					// The key is read only after a non-null entry confirms the position is valid.
					_k = _d.KeyAt(_i);
					return true;
				}
			}

			Object IEnumerator.Current
			{				
				get 
				{
                    // Checks _k rather than _v; both are set and cleared together in MoveNext and
                    // Reset, so the outcome is the same.
                    if (this._k == null)
                        throw new System.InvalidOperationException(Localization.DictAtom_EnumeratorIndexInvalid);
					return new DictionaryEntry(_k, _v);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{				
				get 
				{
                    if (this._k == null)
                        throw new System.InvalidOperationException(Localization.DictAtom_EnumeratorIndexInvalid);
					return new DictionaryEntry(_k, _v);
				}
			}

			void IEnumerator.Reset()
			{
				// Restores the state set by the constructor, which also clears the int.MinValue
				// end sentinel.
				_i = -1;
				_k = null;
				_v = null;
			}

			object IDictionaryEnumerator.Key
			{				
				get 
				{
                    if (this._k == null)
                        throw new System.InvalidOperationException(Localization.DictAtom_EnumeratorIndexInvalid);
					return _k;
				}
			}

			object IDictionaryEnumerator.Value
			{				
				get 
				{
                    if (this._k == null)
                        throw new System.InvalidOperationException(Localization.DictAtom_EnumeratorIndexInvalid);
					return _v;
				}
			}
			#endregion
		}
		#endregion

		#region KeyCollection
		/**<summary>The collection of names in a DictAtom.</summary>*/
        [Category("Settings")]
        [Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, ICollection
		{
			/// <summary>
			/// The dictionary whose keys this view exposes. Count and every key read go straight to
			/// it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom _d;

			/**<summary>Initializes a new instance that reflects the keys in the specified DictAtom.</summary>*/
            [Category("Settings")]
            [Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict)
			{
				_d = dict;
			}

			/**<summary>Gets the number of elements contained.</summary>*/
            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
			public int Count
			{
				get { return _d.Count; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<string>.IsReadOnly
			{
				// Reports read-only because the mutating ICollection members below throw
				// NotSupportedException.
				get { return true; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				// Shares the dictionary's sync object, which is the DictAtom itself.
				get { return ((ICollection)_d).SyncRoot; }
			}

			internal ReadOnlyCollection<string> Items
			{
				// Builds a snapshot array through CopyTo, so the size always equals the Count read
				// just before.
				get 
				{ 
					string[] keys = new String[Count];
					this.CopyTo(keys, 0);
					return new ReadOnlyCollection<string>(keys); 
				}
			}

			/// <summary>
			/// Key lookup goes through the dictionary's Atom indexer rather than scanning the keys.
			/// </summary>
			bool ICollection<String>.Contains(string item)
			{
				return _d.Contains(item);
			}

			void ICollection<String>.Clear()
			{
				throw new NotSupportedException();
			}

			void ICollection<String>.Add(string item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<String>.Remove(string item)
			{
				throw new NotSupportedException();
			}

			/**<summary>Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.</summary>*/
            [Category("Settings")]
            [Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null) throw new ArgumentNullException("array");
				// arrayIndex may equal array.Length, which is valid only when the dictionary is
				// empty.
				if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException("arrayIndex");
				int cnt = _d.Count;
				// Rejects arrays with too little room: length 5, index 3 and 3 keys give 6 > 5, so
				// an ArgumentException is thrown before anything is written.
				if (arrayIndex + cnt > array.Length) throw new ArgumentException(Localization.Args_SmallArray);
				for (int i = 0; i < cnt; ++i) array[arrayIndex + i] = this._d.KeyAt(i);
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null) throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException("index");
				int cnt = _d.Count;
				if (index + cnt > array.Length) throw new ArgumentException(Localization.Args_SmallArray);
				// Array.SetValue lets this overload fill any one-dimensional array whose element
				// type accepts strings.
				for (int i = 0; i < cnt; ++i) array.SetValue(this._d.KeyAt(i), index + i);
			}

			/**<summary>Returns an enumerator that iterates through the DictAtom.KeyCollection.</summary>*/
            [Category("Settings")]
            [Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator()
			{
				// Wraps a fresh DictAtom enumerator and exposes only the key of each pair.
				return new Enumerator(_d.GetEnumerator());
			}

			/**<summary>Enumerates the elements of a DictAtom.KeyCollection.</summary>*/
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings")]
            [Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>
			{
				/// <summary>
				/// A copy of the dictionary enumerator held in a mutable field, so MoveNext and
				/// Reset act on this stored copy.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom.Enumerator _e;

				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					_e = enumerator;
				}

				#region IDisposable Members
				/**<summary>Releases all resources used by the DictAtom.KeyCollection.Enumerator.</summary>*/
                [Category("Settings")]
                [Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				public void Dispose()
				{
					_e.Dispose();
				}
				#endregion

				#region IEnumerator
				/**<summary>Gets the element at the current position of the enumerator.</summary>*/
                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
				public string Current
				{
					// Goes through DictAtom.Enumerator.Current, so it throws the same
					// InvalidOperationException outside a valid position.
					get { return this._e.Current.Key; }
				}

				/**<summary>Advances the enumerator to the next element of the DictAtom.KeyCollection.</summary>*/
                [Category("Settings")]
                [Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext()
				{
					return _e.MoveNext();
				}

				object System.Collections.IEnumerator.Current
				{
					get { return this.Current; }
				}

				void System.Collections.IEnumerator.Reset()
				{
					((IEnumerator)_e).Reset();
				}
				#endregion
			}

			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
		#endregion

		#region ValueCollection
		/**<summary>The collection of Atoms in a DictAtom.</summary>*/
        [Category("Settings")]
        [Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
		{
			/// <summary>
			/// The dictionary whose Atoms this view exposes. It holds no copy of the values.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom _d;

			/**<summary>Initializes a new instance that reflects the values in the specified DictAtom.</summary>*/
            [Category("Settings")]
            [Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict)
			{
				_d = dict;
			}

			/**<summary>Gets the number of elements contained.</summary>*/
            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
			public int Count
			{
				get { return _d.Count; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<Atom>.IsReadOnly
			{
				get { return true; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				get { return ((ICollection)_d).SyncRoot; }
			}

			internal ReadOnlyCollection<Atom> Items
			{
				get 
				{ 
					// Snapshot of the Atoms in index order, built by this collection's CopyTo with
					// the same bounds checks.
					Atom[] values = new Atom[Count];
					this.CopyTo(values, 0);
					return new ReadOnlyCollection<Atom>(values); 
				}
			}

			bool ICollection<Atom>.Contains(Atom item)
			{
				// Delegates to the dictionary's linear value scan, because values are not indexed.
				return _d.ContainsValue(item);
			}

			void ICollection<Atom>.Clear()
			{
				throw new NotSupportedException();
			}

			void ICollection<Atom>.Add(Atom item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<Atom>.Remove(Atom item)
			{
				throw new NotSupportedException();
			}

			/**<summary>Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.</summary>*/
            [Category("Settings")]
            [Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex)
			{
				if (array == null) throw new ArgumentNullException("array");
				// Same bounds rules as KeyCollection.CopyTo, with the array filled from EntryAt
				// instead of KeyAt.
				if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException("arrayIndex");
				int cnt = _d.Count;
				if (arrayIndex + cnt > array.Length) throw new ArgumentException(Localization.Args_SmallArray);
				for (int i = 0; i < cnt; ++i) array[arrayIndex + i] = this._d.EntryAt(i);
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null) throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException("index");
				int cnt = _d.Count;
				if (index + cnt > array.Length) throw new ArgumentException(Localization.Args_SmallArray);
				for (int i = 0; i < cnt; ++i) array.SetValue(this._d.EntryAt(i), index + i);
			}

			/**<summary>Returns an enumerator that iterates through the DictAtom.ValueCollection.</summary>*/
            [Category("Settings")]
            [Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator()
			{
				// Wraps a fresh DictAtom enumerator and exposes only the Atom of each pair.
				return new Enumerator(_d.GetEnumerator());
			}

			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/**<summary>Enumerates the elements of a DictAtom.ValueCollection.</summary>*/
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings")]
            [Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom.Enumerator _e;

				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					_e = enumerator;
				}

				#region IDisposable Members
				/**<summary>Releases all resources used by the DictAtom.ValueCollection.Enumerator.</summary>*/
                [Category("Settings")]
                [Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose()
				{
					_e.Dispose();
				}
				#endregion

				#region IEnumerator
				/**<summary>Gets the element at the current position of the enumerator.</summary>*/
                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
				public Atom Current
				{
					// Throws outside a valid position, through DictAtom.Enumerator.Current.
					get { return this._e.Current.Value; }
				}

				/**<summary>Advances the enumerator to the next element of the DictAtom.ValueCollection.</summary>*/
                [Category("Settings")]
                [Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext()
				{
					return _e.MoveNext();
				}

				object System.Collections.IEnumerator.Current
				{
					get { return this.Current; }
				}

				void System.Collections.IEnumerator.Reset()
				{
					((System.Collections.IEnumerator)_e).Reset();
				}
				#endregion
			}
		}
		#endregion

		#region IDictionary Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsReadOnly
		{
			get { return false; }
		}

		object IDictionary.this[object key]
		{
			get 
			{
				// A key that is not a string yields null instead of a cast exception. A null key
				// is passed on to the string indexer.
				if (key != null && !(key is string)) return null;
				return this[(string)key];
			}
			set 
			{
				// The casts throw InvalidCastException for a key that is not a string or a value
				// that is not an Atom.
				this[(string)key] = (Atom)value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Keys
		{ 
			get { return Keys; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Values
		{ 
			get { return Values; }
		}

		void IDictionary.Add(object key, object value)
		{
			// A key or value of the wrong type fails in the cast, before the duplicate-key check
			// in Add runs.
			this.Add((String)key, (Atom)value);
		}

		bool IDictionary.Contains(object key)
		{
			// A key that is not a string can never be present, so the answer is false without
			// querying the handle.
			if (key != null && !(key is string)) return false;
			return this.Contains((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{			
			return this.GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			// Keys that are not strings are ignored silently. A null key is passed to Remove
			// unchanged.
			string sKey = key as string;
			if (key == null || sKey != null)
				this.Remove(sKey);
		}
		#endregion

		#region ICollection Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			// The dictionary is its own sync object, and both key and value views return it too.
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int i, cnt = Count;
			// An empty dictionary returns at once, before the array is examined at all.
			if (cnt <= 0)
				return;
			Type inArrayType = array.GetType().GetElementType();
			// Pairs are written when the element type accepts KeyValuePair (for example
			// KeyValuePair[] or object[]) or cannot hold a DictionaryEntry. A DictionaryEntry[]
			// skips straight to the loop below.
			if (inArrayType == null || inArrayType.IsAssignableFrom(typeof(KeyValuePair<String, Atom>)) || !inArrayType.IsAssignableFrom(typeof(DictionaryEntry)))
			{ // KVP or anything
				// If SetValue rejects the boxed KeyValuePair with InvalidCastException, control
				// falls through to the DictionaryEntry loop below.
				try
				{
					for (i = 0; i < cnt; i++)
					{
						array.SetValue(new KeyValuePair<String, Atom>(this.KeyAt(i), this.EntryAt(i)), index);
						++index;
					}
					return;
				}
				catch (InvalidCastException)
				{
					// We failed to convert, try DictionaryEntry
				}
			}
			// Writes DictionaryEntry items, continuing from the current value of index.
			for (i = 0; i < cnt; i++)
			{
				array.SetValue(new DictionaryEntry(this.KeyAt(i), this.EntryAt(i)), index);
				++index;
			}
		}
		#endregion

		#region IEnumerable Members
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		#region IEquatable Members
		/**<summary>Test whether the two DictAtoms are the same.</summary>*/
        [Category("Settings")]
        [Description("Test whether the two DictAtoms are the same.")]
		public bool Equals(DictAtom other)
		{
			// Equality is defined entirely by the base Atom implementation.
			return base.Equals(other);
		}
		#endregion

		#region IComparable Members
		/**<summary>Implementation of IComparable&lt;T&gt;.CompareTo method.</summary>*/
		public int CompareTo(DictAtom other)
		{
			// Ordering is defined entirely by the base Atom implementation.
			return base.CompareTo(other);
		}
		#endregion

	}
}
