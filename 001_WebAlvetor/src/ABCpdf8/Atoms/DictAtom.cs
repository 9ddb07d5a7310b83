using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using XSettings = WebAlvetor.ABCpdf14.Objects.XSettings;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <summary>
	/// An Atom containing a dictionary of other Atoms indexed by name.
	/// </summary>
	/// <example>Opening a PDF from disk, reading a dictionary, and writing the dictionary to console:
	/// <code language="C#">  // create a Doc object from a file
	///  WebAlvetor.ABCpdf8.Doc theDoc = new WebAlvetor.ABCpdf8.Doc();
	///  theDoc.Read( @"C:\test.pdf" );
	///
	///  // set Doc Atom to first PDF page Atom
	///  theDoc.Atom = theDoc.ObjectSoup[theDoc.Page];
	///
	///  // get the first child Dict Atom (assume is resources dictionary)
	///  WebAlvetor.ABCpdf8.Atoms.DictAtom theDict = (WebAlvetor.ABCpdf8.Atoms.DictAtom)theDoc.Atom.SubAtom( 0 );
	///
	///  // write the dictionary to the console
	///  WebAlvetor.ABCpdf8.Atoms.DictAtom.DictDump( theDict, Console.Out );
	/// </code>
	/// $example_operation_footer</example>
	/// <example>Enumerating all dictionaries in a Doc and writing some attributes to console:
	/// <code language="C#">  // create a Doc object from a file
	///  WebAlvetor.ABCpdf8.Doc theDoc = new WebAlvetor.ABCpdf8.Doc();
	///  theDoc.Read( @"C:\test.pdf" );
	///  
	///  // loop through each Atom in the Doc
	///  foreach( int theId in theDoc.ObjectSoup )
	///  {
	///      // get the Atom
	///      WebAlvetor.ABCpdf8.Atoms.Atom theAtom = theDoc.ObjectSoup[theId];
	///      
	///      // only output dictionary Atoms
	///      if ( theAtom is WebAlvetor.ABCpdf8.Atoms.DictAtom )
	///      {
	///          // fetch and write some dictionary attributes
	///          Console.Out.WriteLine( "Dict, Height = " + theAtom["Height"] + ", Width = " + theAtom["Width"] );
	///      }
	///  }
	/// </code>
	/// $example_operation_footer</example>
	[Category("Component"),
	 Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	public sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary
	{
		/// <summary>
		/// Created on first use of Keys and then reused, so every call returns the same live view
		/// over this dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		KeyCollection kc;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ValueCollection vc;

		internal DictAtom(NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings"),
		 Description("DictAtom constructor.")]
		public DictAtom() => mAtom = NAtom.NewFromType(AtomType.Dict);

		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Get the number of elements in the dictionary.")]
		public int Count => XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.DictCount, 0));

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"),
		 Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// The count is read once, so entries added or removed during the copy are not seen and
			// the array must already hold Count slots from index.
			int count = Count;

			for (int i = 0; i < count; i++)
			{
				array.SetValue(EntryAt(i), index);
				index++;
			}
		}

		/// <summary>
		/// Copies the names and Atoms into an array.
		/// </summary>
		[Category("Settings"),
		 Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			// Keys and values are paired by position, so both KeyAt and EntryAt must use the same
			// index order for each pair to match.
			int count = Count;

			for (int i = 0; i < count; i++)
			{
				array[index] = new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i));
				index++;
			}
		}

		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings"),
		 Description("Get or set the Atom with the specified key.")]
		public Atom this[string key]
		{
			get
			{
				// A missing key comes back as a null native handle, which this getter turns into a
				// null Atom instead of throwing.
				NAtom theAtom = mAtom.get_NamedAtom(AtomMethod.Item, key);
				// Keeps this wrapper reachable until the native call returns, so its native atom
				// cannot be finalized in the middle of the call.
				GC.KeepAlive(this);

				if (!theAtom.IsNull)
					return Atom.CreateFromIntPtr(theAtom);
				else
					return null;
			}
			set
			{
				// Only the setter rejects a null key; the getter passes a null key through to the
				// native lookup.
				if (key == null)
					throw new ArgumentNullException("key");

				// The value is swapped for an insertable form before storing, and the native store
				// takes the atom of that returned object, not of the one passed in.
				value = GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);

				GC.KeepAlive(this);
				// Both the dictionary and the stored value must stay alive until the native set
				// has finished.
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings"),
		 Description("Get or set the integer with the specified key.")]
		public int this[string key, int def]
		{
			get
			{
				int val = mAtom.get_NamedInt32(AtomMethod.Integers, key);
				GC.KeepAlive(this);
				// Int32.MinValue is the native signal for missing or non-integer, so a stored
				// Int32.MinValue is read back as def.
				if (val != Int32.MinValue)
					return val;
				else
					return def;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");

				mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Get or set the double with the specified key.
		/// </summary>
		[Category("Settings"),
		 Description("Get or set the double with the specified key.")]
		public double this[string key, double def]
		{
			get
			{
				double val = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				// Double.MaxValue is the native signal for missing, so a stored Double.MaxValue is
				// read back as def.
				if (val != Double.MaxValue)
					return val;
				else
					return def;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");

				mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Get or set the string with the specified key.
		/// </summary>
		[Category("Settings"),
		 Description("Get or set the string with the specified key.")]
		public string this[string key, string def]
		{
			get
			{
				string val = mAtom.get_NamedString(AtomMethod.Strings, key);
				GC.KeepAlive(this);
				// XConstants.NotSetS marks a missing entry, so a stored string equal to it is read
				// back as def.
				if (val != XConstants.NotSetS)
					return val;
				else
					return def;
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");

				mAtom.set_NamedString(AtomMethod.Strings, key, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Add an Atom to the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			// A duplicate key throws, unlike the indexer, which silently replaces the existing
			// entry.
			if (Contains(key))
				throw new ArgumentException(XError.DuplicateDictAtom);
			this[key] = value;
		}

		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Add an integer to the dictionary.")]
		public void Add(string key, int value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (Contains(key))
				throw new ArgumentException(XError.DuplicateDictAtom);
			// The second index only selects the integer overload; in a setter the default value is
			// ignored.
			this[key, Int32.MaxValue] = value;
		}

		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Add a double to the dictionary.")]
		public void Add(string key, double value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (Contains(key))
				throw new ArgumentException(XError.DuplicateDictAtom);
			// The second index only selects the double overload; its value is not used when
			// setting.
			this[key, Double.MaxValue] = value;
		}

		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Add a string to the dictionary.")]
		public void Add(string key, string value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (Contains(key))
				throw new ArgumentException(XError.DuplicateDictAtom);
			// String.Empty only selects the string overload; it has no effect on what is stored.
			this[key, String.Empty] = value;
		}

		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Removes all elements from the dictionary.")]
		public void Clear()
		{
			// Clearing goes through a property read whose result is thrown away; the call itself
			// has the effect.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings"),
		 Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key) => this[key] != null;

		/// <summary>
		/// Determines whether the dictionary contains a specific value of Atom.
		/// </summary>
		bool ContainsValue(Atom value)
		{
			// A linear scan that calls EntryAt and Equals once per entry, so its cost grows with
			// the size of the dictionary.
			int count = Count;

			for (int i = 0; i < count; i++)
			{
				Atom theAtom = EntryAt(i);
				if (theAtom == null)
				{
					if (value == null)
						return true;
				}
				else
				{
					if (theAtom.Equals(value))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// Removing a missing key gives no signal here; callers that need to know compare Count
			// before and after.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			int count = Count;
			string[] keys = new string[count];

			for (int i = 0; i < count; i++)
				keys[i] = KeyAt(i);

			return keys;
		}

		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			int count = Count;
			Atom[] vals = new Atom[count];

			for (int i = 0; i < count; i++)
				vals[i] = EntryAt(i);

			return vals;
		}

		/// <summary>
		/// The keys in the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("The keys in the dictionary.")]
		public KeyCollection Keys
		{
			get
			{
				// Created once, so repeated Keys calls return the same live view.
				kc ??= new KeyCollection(this);

				return kc;
			}
		}

		/// <summary>
		/// The Atoms in the dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("The Atoms in the dictionary.")]
		public ValueCollection Values
		{
			get
			{
				vc ??= new ValueCollection(this);

				return vc;
			}
		}

		/// <summary>
		/// Get an enumerator for the Dictionary.
		/// </summary>
		[Category("Settings"),
		 Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator() => new Enumerator(this);

		/// <summary>
		/// An index past the end yields a null native atom and so returns null; the Enumerator
		/// relies on this to detect the end.
		/// </summary>
		internal Atom EntryAt(int index)
		{
			NAtom theAtom = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);

			if (!theAtom.IsNull)
				return Atom.CreateFromIntPtr(theAtom);
			else
				return null;
		}

		internal string KeyAt(int index) => XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod.Key, index));

		#region IDictionary<string,Atom> Members

		Atom IDictionary<string, Atom>.this[string key]
		{
			get
			{
				Atom theAtom = this[key];
				// The generic interface requires KeyNotFoundException for a missing key, whereas
				// the public indexer returns null.
				if (theAtom == null)
					throw new KeyNotFoundException(XError.AtomNotInDict);
				return theAtom;
			}
			set => this[key] = value;
		}

		bool IDictionary<string, Atom>.ContainsKey(string key) => Contains(key);

		bool IDictionary<string, Atom>.Remove(string key)
		{
			int count = Count;
			// An empty dictionary returns false at once and skips the native delete.
			if (count <= 0)
				return false;
			Remove(key);
			// The return value comes from comparing counts, because the native delete does not say
			// whether anything was removed.
			return (Count < count);
		}

		/// <summary>
		/// Null means not found, so a key that maps to null is reported as missing.
		/// </summary>
		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value) { value = this[key]; return (value != null); }

		ICollection<string> IDictionary<string, Atom>.Keys => Keys;

		ICollection<Atom> IDictionary<string, Atom>.Values => Values;

		#endregion

		#region ICollection<KeyValuePair<string,Atom>> Members

		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly => false;

		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			Atom theAtom = this[value.Key];
			return theAtom != null && theAtom.Equals(value.Value);
		}

		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value) => Add(value.Key, value.Value);

		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			int count = Count;
			if (count <= 0)
				return false;
			Atom theAtom = this[value.Key];
			if (theAtom == null || !theAtom.Equals(value.Value))
				return false;
			Remove(value.Key);
			return (Count < count);
		}

		#endregion

		#region IEnumerable<KeyValuePair<string,Atom>> Members

		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator() => (IEnumerator<KeyValuePair<string, Atom>>)GetEnumerator();

		#endregion

		#region IDictionary Members

		bool IDictionary.IsFixedSize => false;

		bool IDictionary.IsReadOnly => false;

		object IDictionary.this[object key]
		{
			get
			{
				// A non-string key cannot be a name and returns null rather than throwing; a null
				// key falls through to the string indexer.
				if (key != null && !(key is String))
					return null;
				return this[(string)key];
			}
			// Unlike the getter, a wrong key or value type throws InvalidCastException.
			set => this[(string)key] = (Atom)value;
		}

		ICollection IDictionary.Keys => Keys;

		ICollection IDictionary.Values => Values;

		void IDictionary.Add(object key, object value) => Add((string)key, (Atom)value);

		bool IDictionary.Contains(object key)
		{
			if (key != null && !(key is String))
				return false;
			return Contains((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() => (IDictionaryEnumerator)GetEnumerator();

		void IDictionary.Remove(object key)
		{
			// Non-string keys are ignored, as the non-generic contract allows.
			if (key == null || key is String)
				Remove((string)key);
		}

		#endregion

		#region ICollection Members

		bool ICollection.IsSynchronized => false;

		object ICollection.SyncRoot => this;

		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;

			if (count <= 0)
				return;

			Type arrayType = array.GetType().GetElementType();
			// KeyValuePair pairs are written when the element type can hold them or cannot hold
			// DictionaryEntry; otherwise DictionaryEntry is used. For example, object[] gets
			// KeyValuePair and DictionaryEntry[] gets DictionaryEntry.
			bool specialCase = (arrayType == null) ||
								arrayType.IsAssignableFrom(typeof(KeyValuePair<string, Atom>)) ||
								!arrayType.IsAssignableFrom(typeof(DictionaryEntry));

			if (specialCase)
			{
				try
				{
					for (int i = 0; i < count; i++)
					{
						array.SetValue(new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)), index);
						index++;
					}
				}
				catch (InvalidCastException) { specialCase = false; }
			}

			if (!specialCase)
			{
				for (int i = 0; i < count; i++)
				{
					array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
					index++;
				}
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() => (IEnumerator)GetEnumerator();

		#endregion

		/// <summary>
		/// Enumerates the elements of a DictAtom.
		/// </summary>
		[Category("Settings"),
		 Description("Enumerates the elements of a DictAtom.")]
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IDictionaryEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom dict;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int index;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string key;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom value;

			internal Enumerator(DictAtom dict)
			{
				this.dict = dict;
				// -1 places the enumerator before the first entry, so the first MoveNext moves to
				// index 0.
				index = -1;
				key = null;
				value = null;
			}

			/// <summary>
			/// Releases all resources used by the DictAtom.Enumerator.
			/// </summary>
			[Category("Settings"),
			 Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose() { }

			/// <summary>
			/// Gets the element at the current position of the enumerator.
			/// </summary>
			[Category("Settings"),
			 Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current
			{
				get
				{
					// A null value means MoveNext has not returned true yet, or the end has been
					// passed.
					if (value == null)
						throw new InvalidOperationException(XError.EnumeratorStart);

					return new KeyValuePair<string, Atom>(key, value);
				}
			}

			/// <summary>
			/// Advances the enumerator to the next element of the DictAtom.
			/// </summary>
			[Category("Settings"),
			 Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// Int32.MinValue marks the end for good, so later MoveNext calls return false
				// without calling native code; only Reset clears it.
				if (index == Int32.MinValue)
					return false;

				// The end is found when EntryAt returns null, not by comparing with Count, so
				// changes to the dictionary during enumeration change what is visited.
				value = dict.EntryAt(++index);
				if (value == null)
				{
					key = null;
					index = Int32.MinValue;
					return false;
				}

				key = dict.KeyAt(index);
				return true;
			}

			object IEnumerator.Current
			{
				get
				{
					// The non-generic members test key rather than value; both are cleared
					// together at the start and at the end.
					if (key == null)
						throw new InvalidOperationException(XError.EnumeratorStart);
					return new DictionaryEntry(key, value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					if (key == null)
						throw new InvalidOperationException(XError.EnumeratorStart);
					return new DictionaryEntry(key, value);
				}
			}

			void IEnumerator.Reset()
			{
				index = -1;
				key = null;
				value = null;
			}

			object IDictionaryEnumerator.Key
			{
				get
				{
					if (key == null)
						throw new InvalidOperationException(XError.EnumeratorStart);
					return key;
				}
			}

			object IDictionaryEnumerator.Value
			{
				get
				{
					if (key == null)
						throw new InvalidOperationException(XError.EnumeratorStart);
					return value;
				}
			}
		}

		/// <summary>
		/// The collection of names in a DictAtom.
		/// </summary>
		[Category("Settings"),
		 Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, ICollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom dict;

			/// <summary>
			/// Initializes a new instance that reflects the keys in the specified DictAtom.
			/// </summary>
			[Category("Settings"),
			 Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict) => this.dict = dict;

			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"),
			 Description("Gets the number of elements contained.")]
			public int Count => dict.Count;

			#region ICollection<string> Members

			/// <summary>
			/// Read-only because this is a view; change entries through the DictAtom itself.
			/// </summary>
			bool ICollection<string>.IsReadOnly => true;

			bool ICollection<string>.Contains(string item) => dict.Contains(item);

			void ICollection<string>.Clear() => throw new NotSupportedException(XError.CollectionClear);

			void ICollection<string>.Add(string item) => throw new NotSupportedException(XError.CollectionAdd);

			bool ICollection<string>.Remove(string item) => throw new NotSupportedException(XError.CollectionRemove);

			/// <summary>
			/// Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"),
			 Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				// An index equal to array.Length is allowed, which fits an empty dictionary; Count
				// then decides whether everything fits.
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");

				int count = dict.Count;
				if (arrayIndex + count > array.Length)
					throw new ArgumentException(XError.Destination);

				for (int i = 0; i < count; i++)
					array[arrayIndex + i] = dict.KeyAt(i);
			}
			#endregion

			#region ICollection Members

			bool ICollection.IsSynchronized => false;

			/// <summary>
			/// The lock object is shared with the owning dictionary, so locking either view locks
			/// the same object.
			/// </summary>
			object ICollection.SyncRoot => ((ICollection)dict).SyncRoot;

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");

				int count = dict.Count;
				if (index + count > array.Length)
					throw new ArgumentException(XError.Destination);

				for (int i = 0; i < count; i++)
					array.SetValue(dict.KeyAt(i), index + i);
			}
			#endregion

			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings"),
			 Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator() => new Enumerator(dict.GetEnumerator());

			#region IEnumerable<string> Members

			IEnumerator<string> IEnumerable<string>.GetEnumerator() => (IEnumerator<string>)GetEnumerator();

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() => (IEnumerator)GetEnumerator();

			#endregion

			/// <summary>
			/// Enumerates the elements of a DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings"),
			 Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<string>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator dictEnum;

				internal Enumerator(DictAtom.Enumerator enumerator) => dictEnum = enumerator;

				/// <summary>
				/// Releases all resources used by the DictAtom.KeyCollection.Enumerator.
				/// </summary>
				[Category("Settings"),
				 Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				public void Dispose() => dictEnum.Dispose();

				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"),
				 Description("Gets the element at the current position of the enumerator.")]
				public string Current => dictEnum.Current.Key;

				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.KeyCollection.
				/// </summary>
				[Category("Settings"),
				 Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext() => dictEnum.MoveNext();

				object IEnumerator.Current => Current;

				void IEnumerator.Reset() => ((IEnumerator)dictEnum).Reset();
			}
		}

		/// <summary>
		/// The collection of Atoms in a DictAtom.
		/// </summary>
		[Category("Settings"),
		 Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictAtom dict;

			/// <summary>
			/// Initializes a new instance that reflects the values in the specified DictAtom.
			/// </summary>
			[Category("Settings"),
			 Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict) => this.dict = dict;

			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"),
			 Description("Gets the number of elements contained.")]
			public int Count => dict.Count;

			#region ICollection<Atom> Members

			/// <summary>
			/// Read-only because this is a view; change entries through the DictAtom.
			/// </summary>
			bool ICollection<Atom>.IsReadOnly => true;

			/// <summary>
			/// Uses the linear value scan, so each call walks the whole dictionary.
			/// </summary>
			bool ICollection<Atom>.Contains(Atom item) => dict.ContainsValue(item);

			void ICollection<Atom>.Clear() => throw new NotSupportedException(XError.CollectionClear);

			void ICollection<Atom>.Add(Atom item) => throw new NotSupportedException(XError.CollectionAdd);

			bool ICollection<Atom>.Remove(Atom item) => throw new NotSupportedException(XError.CollectionRemove);

			/// <summary>
			/// Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"),
			 Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");

				int count = dict.Count;
				if (arrayIndex + count > array.Length)
					throw new ArgumentException(XError.Destination);

				for (int i = 0; i < count; i++)
					array[arrayIndex + i] = dict.EntryAt(i);
			}
			#endregion

			#region ICollection Members

			bool ICollection.IsSynchronized => false;

			object ICollection.SyncRoot => ((ICollection)dict).SyncRoot;

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");

				int count = dict.Count;
				if (index + count > array.Length)
					throw new ArgumentException(XError.Destination);

				for (int i = 0; i < count; i++)
					array.SetValue(dict.EntryAt(i), index + i);
			}
			#endregion

			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings"),
			 Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator() => new Enumerator(dict.GetEnumerator());

			#region IEnumerable<Atom> Members

			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator() => (IEnumerator<Atom>)GetEnumerator();

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() => (IEnumerator)GetEnumerator();

			#endregion

			/// <summary>
			/// Enumerates the elements of a DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings"),
			 Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<Atom>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				DictAtom.Enumerator dictEnum;

				internal Enumerator(DictAtom.Enumerator enumerator) => dictEnum = enumerator;

				/// <summary>
				/// Releases all resources used by the DictAtom.ValueCollection.Enumerator.
				/// </summary>
				[Category("Settings"),
				 Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose() => dictEnum.Dispose();

				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"),
				 Description("Gets the element at the current position of the enumerator.")]
				public Atom Current => dictEnum.Current.Value;

				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.ValueCollection.
				/// </summary>
				[Category("Settings"),
				 Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext() => dictEnum.MoveNext();

				object IEnumerator.Current => Current;

				void IEnumerator.Reset() => ((IEnumerator)dictEnum).Reset();
			}
		}
	}
}
