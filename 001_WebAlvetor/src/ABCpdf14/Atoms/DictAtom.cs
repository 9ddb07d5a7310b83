/*
 * Wraps a native dictionary atom, a PDF dictionary of atoms keyed by name, and exposes it through
 * the generic and non-generic .NET dictionary and collection interfaces. Reads and writes go to
 * the native object in mAtom, and entries are not cached on the managed side: the Keys and Values
 * views, enumerators and copy methods all read through the index-based KeyAt and EntryAt helpers.
 * The typed indexers read integers, doubles, strings and names through separate native channels.
 * They turn a sentinel result into a caller-supplied default. After each native call, GC.KeepAlive
 * keeps the wrapper reachable until that call has returned.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Atoms
{
	#region DictAtom

	///<container name="Atoms">Atoms are the storage elements in PDF documents. They are similar in concept to objects, except that they are not live and cannot have methods.</container>
	[Category("Component")]
	[Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom>
	{
		/// <summary>
		/// Wraps an existing native atom rather than creating one, so it shares whatever that
		/// handle already holds.
		/// </summary>
		internal DictAtom(NAtom inAtom) : base(inAtom) { }

        [Category("Settings")]
        [Description("DictAtom constructor.")]
        public DictAtom()
        {
            // Creates a fresh, empty native dictionary for this wrapper to own.
            mAtom = NAtom.NewFromType(AtomType.Dict);
        }

		[Category("Settings")]
		[Description("Get the number of elements in the dictionary.")]
		public int Count
		{
			// The count comes from the native dictionary on each call, so it tracks additions and
			// removals made through any path.
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.DictCount, 0)); }
		}

        internal ReadOnlyCollection<KeyValuePair<string, Atom>> Items
        {
            get
            {
                // Enumerates this dictionary once into a list, so the collection is a snapshot:
                // later changes to the dictionary do not show in it.
                return new ReadOnlyCollection<KeyValuePair<string, Atom>>(new List<KeyValuePair<string, Atom>>(this));
            }
        }

		#region Search methods

        [Category("Settings")]
        [Description("Copies the Atoms into an array.")]
        public void CopyTo(Atom[] array, int index)
		{
			// Count is read once before the loop, and entries go into consecutive slots starting
			// at index. With three entries and index 2 they land in slots 2, 3 and 4. The array's
			// own index checks reject slots past its end.
			for (int value = Count, i = 0; i < value; i++)
			{
				array.SetValue(EntryAt(i), index);
				++index;
			}
		}

        [Category("Settings")]
        [Description("Copies the names and Atoms into an array.")]
        public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			// Pairs KeyAt and EntryAt for the same position, so each key stays matched with its
			// value in the native order.
			for (int value = Count, i = 0; i < value; i++)
			{
				array[index] = new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i));
				++index;
			}
		}

		#endregion

		#region Accessibility

        /// <summary>
        /// The entry name of the dictionary held under category, as in a resource dictionary
        /// (/ColorSpace, /ExtGState, ...); null when either is missing.
        /// </summary>
        internal Atom Lookup(string category, string name)
        {
            // The as cast also gives null when the category entry exists but is not a dictionary,
            // so a wrongly typed entry reads as missing rather than throwing.
            DictAtom dict = this[category] as DictAtom;
            return dict != null ? dict[name] : null;
        }

        [Category("Settings")]
        [Description("Get or set the Atom with the specified key.")]
        public Atom this[string key]
        {
	        get
	        {
		        // A null native handle means no entry under the key, and it maps to a null result
		        // rather than an exception. The explicit IDictionary implementation below layers
		        // its KeyNotFoundException on top of this.
		        NAtom atom = mAtom.get_NamedAtom(AtomMethod.Item, key);
		        GC.KeepAlive(this);
		        return !atom.IsNull ? CreateFromIntPtr(atom) : null;
	        }
	        set
	        {
		        // Only the setter rejects a null key. The getter passes the key straight to the
		        // native lookup.
		        if (key == null)
			        throw new ArgumentNullException(StringResources.GetString(1513043396));
		        // The value is first converted by GetInsertable, and the native handle of that
		        // result is stored, not necessarily the handle of the atom the caller passed.
		        value = GetInsertable(value);
		        mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
		        GC.KeepAlive(this);
		        // Both wrappers must stay reachable until the native store has used their handles,
		        // hence the two KeepAlive calls.
		        GC.KeepAlive(value);
	        }
        }

        [Category("Settings")]
        [Description("Get or set the integer with the specified key.")]
        public int this[string key, int def]
        {
	        get
	        {
		        // Integers are read through their own native channel, distinct from the Atom,
		        // double and string channels.
		        int namedPropInt = mAtom.get_NamedInt32(AtomMethod.Integers, key);
		        GC.KeepAlive(this);
		        // int.MinValue is the native "not present or not an integer" result, so a stored
		        // int.MinValue reads back as def.
		        if (namedPropInt != int.MinValue)
			        return namedPropInt;
		        // When the native call reports int.MinValue, def is returned. For example,
		        // this[key, 0] gives 0 when the key is absent.
		        return def;
	        }
	        set
	        {
		        if (key == null)
			        throw new ArgumentNullException(StringResources.GetString(1513043411));
		        mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
		        GC.KeepAlive(this);
	        }
        }

        [Category("Settings")]
        [Description("Get or set the double with the specified key.")]
        public double this[string key, double def]
        {
	        get
	        {
		        // Doubles use a separate native channel. The setter below ignores def, which only
		        // selects this overload.
		        double namedDouble = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
		        GC.KeepAlive(this);
		        // double.MaxValue is the native sentinel for "absent or not a number", so a stored
		        // double.MaxValue reads back as def.
		        if (namedDouble != double.MaxValue)
			        return namedDouble;
		        return def;
	        }
	        set
	        {
		        if (key == null)
			        throw new ArgumentNullException(StringResources.GetString(1513043374));
		        mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
		        GC.KeepAlive(this);
	        }
        }

        [Category("Settings")]
        [Description("Get or set the string with the specified key.")]
        public string this[string key, string def]
        {
	        get
	        {
		        // String values are read through the Strings channel, which is separate from the
		        // Names channel used by the Enum-keyed indexer below.
		        string namedString = mAtom.get_NamedString(AtomMethod.Strings, key);
		        GC.KeepAlive(this);
		        // The native call signals a missing value with a sentinel string from the resource
		        // table. Any other result, including one equal to def, is returned as read.
		        if (!(namedString == StringResources.GetString(1512966897)))
			        return namedString;
		        return def;
	        }
	        set
	        {
		        if (key == null)
			        throw new ArgumentNullException(StringResources.GetString(1513043365));
		        mAtom.set_NamedString(AtomMethod.Strings, key, value);
		        GC.KeepAlive(this);
	        }
        }

        [Category("Settings")]
        [Description("Get or set the name with the specified key.")]
        public string this[string key, Enum def]
        {
	        get
	        {
		        // This reads through the Names channel, so a name entry and a string entry under
		        // the same key are read by different overloads.
		        string namedString = mAtom.get_NamedString(AtomMethod.Names, key);
		        GC.KeepAlive(this);
		        if (!(namedString == StringResources.GetString(1512966897)))
			        return namedString;
		        // When the name is absent, def is turned into text with Enum.ToString, and a null
		        // def yields null. The setter ignores def, which only picks this overload.
		        if (def != null)
			        return def.ToString();
		        return null;
	        }
	        set
	        {
		        if (key == null)
			        throw new ArgumentNullException(StringResources.GetString(1513043376));
		        mAtom.set_NamedString(AtomMethod.Names, key, value);
		        GC.KeepAlive(this);
	        }
        }

        [Category("Settings")]
        [Description("Add an Atom to the dictionary.")]
        public void Add(string key, Atom value)
		{
			// Every Add overload checks the key for null before the duplicate test, so a null key
			// always produces ArgumentNullException rather than a lookup.
			if (key == null)
				throw new ArgumentNullException(StringResources.GetString(1513043343));
			// Contains goes through the Atom indexer, so a key holding a value of any type counts
			// as present and blocks the add.
			if (Contains(key))
				throw new ArgumentException(StringResources.GetString(1512966343));
			this[key] = value;
		}

        [Category("Settings")]
        [Description("Add an integer to the dictionary.")]
        public void Add(string key, int value)
		{
			if (key == null)
				throw new ArgumentNullException(StringResources.GetString(1513043354));
			if (Contains(key))
				throw new ArgumentException(StringResources.GetString(1512966343));
			// int.MaxValue here is only the def argument that selects the integer indexer. The
			// setter discards it and stores value.
			this[key, int.MaxValue] = value;
		}

        [Category("Settings")]
        [Description("Add a double to the dictionary.")]
        public void Add(string key, double value)
		{
			if (key == null)
				throw new ArgumentNullException(StringResources.GetString(1513043345));
			if (Contains(key))
				throw new ArgumentException(StringResources.GetString(1512966343));
			// The double.MaxValue argument only routes to the double setter, which ignores it.
			this[key, double.MaxValue] = value;
		}

        [Category("Settings")]
        [Description("Add a string to the dictionary.")]
        public void Add(string key, string value)
		{
			if (key == null)
				throw new ArgumentNullException(StringResources.GetString(1513043308));
			if (Contains(key))
				throw new ArgumentException(StringResources.GetString(1512966343));
			// string.Empty only selects the string-valued indexer rather than the Enum one. The
			// setter stores value and ignores def.
			this[key, string.Empty] = value;
		}

		#endregion

		#region Editing

        [Category("Settings")]
        [Description("Removes all elements from the dictionary.")]
        public void Clear()
		{
			// The clear is triggered through a native property read, and the returned integer is
			// discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}

		internal int Clear(string key, string value)
		{
			// When value is given it is joined to key with a separator from the resource table
			// before the native call. With a null value only key is sent. The native integer
			// result is returned to the caller.
			return XUtils.KeepAlive(this, mAtom.get_NamedInt32(AtomMethod.DictClear, value == null ? key : key + StringResources.GetString(1513043323) + value));
		}

        [Category("Settings")]
        [Description("Determines whether the dictionary contains an element with a specific name.")]
        public bool Contains(string key)
		{
			// Presence is a non-null result from the Atom indexer, so this costs a full native
			// lookup that also builds a wrapper.
			return this[key] != null;
		}

		private bool Contains(Atom a)
		{
			// Linear scan by position using Atom.Equals. Cost grows with Count, and the result
			// reflects the first match in native order.
			for (int value = Count, i = 0; i < value; i++)
			{
				Atom b = EntryAt(i);
				// A null entry counts as a match only when the value sought is also null.
				if (b == null)
				{
					if (a == null)
						return true;
				}
				else if (b.Equals(a))
                {
                    return true;
                }
            }
			return false;
		}

        [Category("Settings")]
        [Description("Remove an element from the dictionary.")]
        public void Remove(string key)
		{
			// Deletion is keyed by name through the native Delete method. The generic Remove
			// overloads detect success by comparing Count before and after.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}
		
		#endregion

		#region Copy back to .NET
        [Category("Settings")]
        [Description("Get an array of all the names in the dictionary.")]
        public string[] GetKeys()
		{
			// Count is read once, and the array is a snapshot that later edits to the dictionary
			// do not change.
			int value = Count;
			string[] array = new string[value];
			for (int i = 0; i < value; i++)
			{
				array[i] = KeyAt(i);
			}
			return array;
		}

        [Category("Settings")]
        [Description("Get an array of all the Atoms in the dictionary.")]
        public Atom[] GetValues()
		{
			// The values are a snapshot in the same native order as GetKeys, so element i here
			// pairs with key i there, as long as nothing changes between the calls.
			int value = Count;
			Atom[] array = new Atom[value];
			for (int i = 0; i < value; i++)
			{
				array[i] = EntryAt(i);
			}
			return array;
		}

		#endregion

		#region Collection classes

        [Category("Settings")]
        [Description("The keys in the dictionary.")]
        public KeyCollection Keys
        {
            get
			{
				// The view is created on first use and cached. It holds only a reference to this
				// dictionary, so it always reads the current contents.
				if (mKeys == null)
					mKeys = new KeyCollection(this);
				return mKeys;
			}
		}

		/// <summary>
		/// Backing field for the lazily created Keys view. It stays null until Keys is first read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection mKeys;

        [Category("Settings")]
        [Description("The Atoms in the dictionary.")]
        public ValueCollection Values
        {
            get
			{
				if (mValues == null)
					mValues = new ValueCollection(this);
				return mValues;
			}
		}

		/// <summary>
		/// Backing field for the lazily created Values view, created on first access and reused
		/// after that.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection mValues;
		
		#endregion

		#region Enumerator class

		/// <summary>
		/// Walks entries by position through EntryAt and KeyAt. It is a struct, so each copy keeps
		/// its own position, and it takes no snapshot: entries added or removed during a walk
		/// affect what later steps see.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings")]
		[Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IDictionaryEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictAtom mDict;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int mIndex;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string mKey;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom mValue;

			internal Enumerator(DictAtom dict)
			{
				mDict = dict;
				// -1 is the position before the first entry. The first MoveNext raises it to 0.
				mIndex = -1;
				mKey = null;
				mValue = null;
			}

            [Category("Settings")]
            [Description("Releases all resources used by the DictAtom.Enumerator.")]
            public void Dispose()
			{
			}

            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public KeyValuePair<string, Atom> Current
            {
	            get
	            {
		            // mValue is null before the first MoveNext and after the end, so reading
		            // Current outside a valid position throws.
		            if (mValue == null)
			            throw new InvalidOperationException(StringResources.GetString(1512966787));
		            return new KeyValuePair<string, Atom>(mKey, mValue);
	            }
            }

			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// int.MinValue marks an enumerator that has already hit the end, so later calls
				// return false without asking the native dictionary again.
				if (mIndex == int.MinValue)
					return false;
				// The index advances before the lookup. The end is found when EntryAt returns
				// null, not by comparing against Count.
				mValue = mDict.EntryAt(++mIndex);
				if (mValue == null)
				{
					mKey = null;
					// Parking the index at int.MinValue makes the end sticky until Reset restores
					// -1.
					mIndex = int.MinValue;
					return false;
				}
				// The key is read only after a non-null value is found, so mKey and mValue always
				// describe the same position.
				mKey = mDict.KeyAt(mIndex);
				return true;
			}
			#region Explicit implementations

			/// <summary>
			/// The non-generic views test mKey rather than mValue. Both become null together at the
			/// end and after Reset, so they throw in the same states.
			/// </summary>
			object System.Collections.IEnumerator.Current
			{
				get
				{
					if (mKey == null)
						throw new InvalidOperationException(StringResources.GetString(1512966787));
					return new DictionaryEntry(mKey, mValue);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					if (mKey == null)
						throw new InvalidOperationException(StringResources.GetString(1512966787));
					return new DictionaryEntry(mKey, mValue);
				}
			}

			void System.Collections.IEnumerator.Reset()
			{
				// Restoring -1, even from the int.MinValue end state, lets the next MoveNext start
				// again at position 0.
				mIndex = -1;
				mKey = null;
				mValue = null;
			}

			object IDictionaryEnumerator.Key
			{
				get
				{
					if (mKey == null)
						throw new InvalidOperationException(StringResources.GetString(1512966787));
					return mKey;
				}
			}

			object IDictionaryEnumerator.Value
			{
				get
				{
					if (mKey == null)
						throw new InvalidOperationException(StringResources.GetString(1512966787));
					return mValue;
				}
			}
			#endregion
		}
		#endregion

		#region KeyCollection sub-class

		/// <summary>
		/// A read-only, live view over the parent's keys. Count and contents come from the
		/// dictionary on each call, and any attempt to change the view throws
		/// NotSupportedException.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictAtom mDict;

			[Category("Settings")]
			[Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict)
			{
				mDict = dict;
			}

            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
            public int Count
			{
				get { return mDict.Count; }
			}

			/// <summary>
			/// A snapshot of the keys taken through CopyTo, so it follows the same native order as
			/// KeyAt.
			/// </summary>
			internal ReadOnlyCollection<string> Items
			{
				get
				{
					string[] array = new string[Count];
					CopyTo(array, 0);
					return new ReadOnlyCollection<string>(array);
				}
			}
			#region ICollection<string> Members

			/// <summary>
			/// Key membership is checked with the dictionary's name lookup, not by scanning the
			/// keys.
			/// </summary>
			bool ICollection<string>.Contains(string item)
			{
				return mDict.Contains(item);
			}

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection<string>.IsReadOnly
			{
				get { return true; }
			}

            /// <summary>
            /// Clear, Add and Remove on the view all throw, which matches IsReadOnly returning
            /// true. Changes must go through the dictionary itself.
            /// </summary>
            void ICollection<string>.Clear()
			{
				throw new NotSupportedException(StringResources.GetString(1512966780));
			}

			void ICollection<string>.Add(string item)
			{
				throw new NotSupportedException(StringResources.GetString(1512966780));
			}

			bool ICollection<string>.Remove(string item)
			{
				throw new NotSupportedException(StringResources.GetString(1512966780));
			}

            [Category("Settings")]
            [Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException(StringResources.GetString(1513043004));

				// arrayIndex equal to array.Length is allowed, so an empty dictionary can be
				// copied to the end of an array.
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException(StringResources.GetString(1513042955));

				int count = mDict.Count;
				// The space check uses the current Count. With an array of length 5, arrayIndex 3
				// and three keys, 3 + 3 > 5 throws before anything is written.
				if (arrayIndex + count > array.Length)
					throw new ArgumentException(StringResources.GetString(1512966684));

				for (int i = 0; i < count; i++)
				{
					array[arrayIndex + i] = mDict.KeyAt(i);
				}
			}

			#endregion

			#region ICollection Members

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.ICollection.IsSynchronized
			{
				get { return false; }
			}

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object System.Collections.ICollection.SyncRoot
			{
				// Shares the dictionary's sync object, which is the dictionary itself, so locking
				// on the view and on the dictionary uses the same lock.
				get { return ((ICollection)mDict).SyncRoot; }
			}

			/// <summary>
			/// Same checks as the typed CopyTo, but writes through Array.SetValue so that it also
			/// accepts non-string arrays such as object[].
			/// </summary>
			void System.Collections.ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException(StringResources.GetString(1513042950));

				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException(StringResources.GetString(1513042973));

				int value = mDict.Count;
				if (index + value > array.Length)
					throw new ArgumentException(StringResources.GetString(1512966684));

				for (int i = 0; i < value; i++)
				{
					array.SetValue(mDict.KeyAt(i), index + i);
				}
			}

            #endregion

			#region GetEnumerator
			///<summary>Returns an enumerator that iterates through the DictAtom.KeyCollection.</summary>
			///<returns>An enumerator that iterates through the DictAtom.KeyCollection.</returns>
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public KeyCollection.Enumerator GetEnumerator()
			{
				// Each call creates a fresh wrapper around a new dictionary enumerator positioned
				// before the first entry.
				return new KeyCollection.Enumerator(mDict.GetEnumerator());
			}
			#endregion
			#region Explicit implementations

			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			#endregion

			#region Enumerator sub-class

			///<summary>Enumerates the elements of a DictAtom.KeyCollection.</summary>
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings")]
			[Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>
            {
                /// <summary>
                /// The wrapped dictionary enumerator does the work. This struct only projects the
                /// key out of each pair.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private DictAtom.Enumerator mEnumerator;
				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					mEnumerator = enumerator;
				}

                [Category("Settings")]
                [Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
                public void Dispose()
				{
					mEnumerator.Dispose();
				}

                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
                public string Current
                {
	                // Reading Key from the wrapped Current means the same
	                // InvalidOperationException is thrown before the first MoveNext or after the
	                // end.
	                get { return mEnumerator.Current.Key; }
                }

				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext()
				{
					return mEnumerator.MoveNext();
				}
				#region Explicit implementations

				object System.Collections.IEnumerator.Current
				{
					get { return Current; }
				}

				void System.Collections.IEnumerator.Reset()
				{
					((System.Collections.IEnumerator)mEnumerator).Reset();
				}
				#endregion
			}
			#endregion
		}
		#endregion

		#region ValueCollection sub-class

		/// <summary>
		/// The value counterpart of KeyCollection: a live, read-only view that reads entries by
		/// position from the parent dictionary and rejects every change with NotSupportedException.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictAtom mDict;

			[Category("Settings")]
			[Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict)
			{
				mDict = dict;
			}

            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
            public int Count
			{
				get { return mDict.Count; }
			}

			internal ReadOnlyCollection<Atom> Items
			{
				get
				{
					// The snapshot is filled by position through EntryAt, matching the order of
					// the key snapshot.
					Atom[] array = new Atom[Count];
					CopyTo(array, 0);
					return new ReadOnlyCollection<Atom>(array);
				}
			}
			#region ICollection<Atom> Members

			bool ICollection<Atom>.Contains(Atom item)
			{
				// Value membership uses the private linear scan with Atom.Equals, unlike the key
				// view, which does a lookup by name.
				return mDict.Contains(item);
			}

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection<Atom>.IsReadOnly
			{
				get { return true; }
			}

            void ICollection<Atom>.Clear()
			{
				throw new NotSupportedException(StringResources.GetString(1512967060));
			}

			void ICollection<Atom>.Add(Atom item)
			{
				throw new NotSupportedException(StringResources.GetString(1512967060));
			}

			bool ICollection<Atom>.Remove(Atom item)
			{
				throw new NotSupportedException(StringResources.GetString(1512967060));
			}

            [Category("Settings")]
            [Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(Atom[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException(StringResources.GetString(1513043432));

				// Same range rules as the key view. An index equal to the array length is accepted
				// when there is nothing to copy.
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException(StringResources.GetString(1513043431));

				int count = mDict.Count;
				if (arrayIndex + count > array.Length)
					throw new ArgumentException(StringResources.GetString(1512966684));

				for (int i = 0; i < count; i++)
				{
					array[arrayIndex + i] = mDict.EntryAt(i);
				}
			}

			#endregion

			#region ICollection Members

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.ICollection.IsSynchronized
			{
				get { return false; }
			}

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object System.Collections.ICollection.SyncRoot
			{
				get { return ((ICollection)mDict).SyncRoot; }
			}

			/// <summary>
			/// Writes through Array.SetValue, so the target element type must accept Atom or the
			/// call throws while copying.
			/// </summary>
			void System.Collections.ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException(StringResources.GetString(1513043442));

				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException(StringResources.GetString(1513043401));

				int value = mDict.Count;
				if (index + value > array.Length)
					throw new ArgumentException(StringResources.GetString(1512966684));

				for (int i = 0; i < value; i++)
				{
					array.SetValue(mDict.EntryAt(i), index + i);
				}
			}

			#endregion
			#region GetEnumerator
			///<summary>Returns an enumerator that iterates through the DictAtom.ValueCollection.</summary>
			///<returns>An enumerator that iterates through the DictAtom.ValueCollection.</returns>
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public ValueCollection.Enumerator GetEnumerator()
			{
				// The underlying dictionary enumerator drives the position, and this wrapper only
				// yields the Value part of each pair.
				return new ValueCollection.Enumerator(mDict.GetEnumerator());
			}
			#endregion
			#region Explicit implementations

			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator()
			{
				return GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			#endregion

			#region Enumerator sub-class

			[StructLayout(LayoutKind.Auto)]
			[Category("Settings")]
			[Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private DictAtom.Enumerator mEnumerator;
				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					mEnumerator = enumerator;
				}

                [Category("Settings")]
                [Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
                public void Dispose()
				{
					mEnumerator.Dispose();
				}

                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
                public Atom Current
                {
	                // Value is read from the wrapped Current, so calling this outside a valid
	                // position throws just as the dictionary enumerator does.
	                get { return mEnumerator.Current.Value; }
                }

				///<summary>Advances the enumerator to the next element of the DictAtom.ValueCollection.</summary>
				///<returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext()
				{
					return mEnumerator.MoveNext();
				}
				#region Explicit implementations

				object System.Collections.IEnumerator.Current
				{
					get { return Current; }
				}

				void System.Collections.IEnumerator.Reset()
				{
					((System.Collections.IEnumerator)mEnumerator).Reset();
				}
				#endregion
			}
			#endregion
		}
		#endregion
		
		#region IDictionary<string, Atom> Members

		/// <summary>
		/// Unlike the public indexer, the interface getter treats a null result as a missing key
		/// and throws KeyNotFoundException, as IDictionary&lt;TKey, TValue&gt; expects.
		/// </summary>
		Atom IDictionary<string, Atom>.this[string key]
		{
			get
			{
				Atom a = this[key];
				if (a == null)
					throw new KeyNotFoundException(StringResources.GetString(1512966322));
				return a;
			}
			set { this[key] = value; }
		}

		bool IDictionary<string, Atom>.ContainsKey(string key)
		{
			return Contains(key);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<string> IDictionary<string, Atom>.Keys
		{
			get { return Keys; }
		}

		bool IDictionary<string, Atom>.Remove(string key)
		{
			// Removal is detected by comparing Count before and after. An empty dictionary returns
			// false at once without a native delete.
			int count = Count;
			if (count <= 0)
				return false;
			Remove(key);
			return Count < count;
		}

		/// <summary>
		/// Uses the public indexer's null result as the miss signal. On a miss, value is set to
		/// null and false is returned.
		/// </summary>
		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value)
		{
			value = this[key];
			return value != null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<Atom> IDictionary<string, Atom>.Values
		{
			get { return Values; }
		}
		#endregion

		#region ICollection<KeyValuePair<string, Atom>> Members

		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			// A pair matches only when the key is present and its stored atom equals the given
			// value under Atom.Equals.
			Atom a = this[value.Key];
			return a != null && a.Equals(value.Value);
		}

		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value)
		{
			Add(value.Key, value.Value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			int count = Count;
			if (count <= 0)
				return false;
			// The value must match before anything is removed, so a pair with the right key but a
			// different atom leaves the dictionary unchanged and returns false.
			Atom a = this[value.Key];
			if (a == null || !a.Equals(value.Value))
				return false;
			Remove(value.Key);
			return Count < count;
		}
		#endregion

		#region IEnumerable<KeyValuePair<string, Atom>> Members

        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, WebAlvetor.ABCpdf14.Atoms.Atom>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, WebAlvetor.ABCpdf14.Atoms.Atom>>.GetEnumerator()
        {
            return GetEnumerator();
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
			// A non-string key gives null instead of an exception. A null key goes on to the
			// string indexer.
			get { return key == null || key is string ? this[(string)key] : null; }
			// The setter casts directly, so a non-string key or a non-Atom value throws
			// InvalidCastException before the dictionary is touched.
			set { this[(string)key] = (Atom)value; }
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
			Add((string)key, (Atom)value);
		}

		bool IDictionary.Contains(object key)
		{
			// Non-string keys are reported as absent. Null and string keys use the name lookup.
			return key == null || key is string ? Contains((string)key) : false;
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			// Non-string keys are ignored quietly, while null and string keys go to the native
			// delete.
			if (key == null || key is string)
				Remove((string)key);
		}

		#endregion

		#region ICollection Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool System.Collections.ICollection.IsSynchronized
		{
			get { return false; }
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object System.Collections.ICollection.SyncRoot
		{
			// The dictionary acts as its own lock object, and the Keys and Values views return
			// this same object.
			get { return this; }
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			// An empty dictionary writes nothing and returns before the array is examined at all.
			if (count <= 0)
				return;

			Type t = array.GetType().GetElementType();
			// DictionaryEntry is chosen up front only when the element type can take a
			// DictionaryEntry but not a KeyValuePair. A DictionaryEntry[] target gets entries,
			// while object[] can take either and gets KeyValuePair values.
			bool useEntries = t != null && !t.IsAssignableFrom(typeof(KeyValuePair<string, Atom>)) && t.IsAssignableFrom(typeof(DictionaryEntry));

			// Otherwise KeyValuePair values are tried first. If the array rejects them with
			// InvalidCastException, the loop below writes DictionaryEntry values instead.
			if (!useEntries)
			{
				try
				{
					for (int i = 0; i < count; i++)
					{
						array.SetValue(new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)), index);
						++index;
					}
					return;
				}
				catch (InvalidCastException)
				{
				}
			}

			for (int i = 0; i < count; i++)
			{
				// Each key and atom from the same position go into one DictionaryEntry, in native
				// order.
				array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
				++index;
			}
		}

		#endregion

		#region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        [Category("Settings")]
        [Description("Test whether the two DictAtoms are the same.")]
        public bool Equals(DictAtom other) { return base.Equals(other); }
        /// <summary>
        /// Ordering and equality both defer to the base Atom implementation, so DictAtom adds no
        /// dictionary-specific comparison.
        /// </summary>
        public int CompareTo(DictAtom other) { return base.CompareTo(other); }
        #region Atom class extension

        [Category("Settings")]
        [Description("Get an enumerator for the Dictionary.")]
        public Enumerator GetEnumerator()
        {
            // Returns a struct enumerator so a foreach on a DictAtom variable can use it without
            // boxing. The interface overloads box it.
            return new Enumerator(this);
        }

        #region Private methods

        internal Atom EntryAt(int index)
        {
            // Reads the value at a native position. A null handle maps to null, which the
            // enumerator uses to detect the end.
            NAtom atom = mAtom.get_PropAtom(AtomMethod.Value, index);
            GC.KeepAlive(this);
            return !atom.IsNull ? CreateFromIntPtr(atom) : null;
        }

        internal string KeyAt(int index)
		{
			// Reads the name at a native position. Callers pair it with EntryAt for the same index
			// to rebuild key-value pairs.
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Key, index));
		}
		#endregion

		#endregion
	}

	#endregion
}
