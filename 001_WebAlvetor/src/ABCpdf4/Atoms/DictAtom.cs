using System;
using System.ComponentModel;
using System.Collections;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// An Atom containing a dictionary of other Atoms indexed by name.
	/// </summary>
	[Category("Component"),Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	public sealed class DictAtom : Atom, IDictionary
	{
		/// <summary>
		/// Wraps a native atom that already exists; this is used when a stream is exposed through
		/// its dictionary.
		/// </summary>
		internal DictAtom(NAtom inAtom) : 
			base(inAtom)
		{
		}

		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings"),Description("DictAtom constructor.")]
		public DictAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}

		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings"),Description("Get the number of elements in the dictionary.")]
		public int Count { 
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.DictCount, 0)); }}

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"),Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// Only the values are copied, in index order; the keys are dropped.
				array.SetValue(this.EntryAt(i), index);
				index++;
			}
		}

		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings"),Description("Get or set the Atom with the specified key.")]
		public Atom this[string key] { 
			get
			{
				// A missing key gives a null handle, and the getter returns null instead of
				// throwing.
				NAtom atom = mAtom.get_NamedAtom(AtomMethod.Item, key);
				GC.KeepAlive(this);
				if (!atom.IsNull)
					return CreateFromIntPtr(atom);
				return null; 
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");
				// The value goes through the same rule as ArrayAtom: null is stored as a NullAtom
				// and an attached atom is cloned. An existing key is overwritten.
				value = GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings"),Description("Get or set the integer with the specified key.")]
		public int this[string key, int def]
		{
			get 
			{
				int result = mAtom.get_NamedInt32(AtomMethod.Integers, key);
				GC.KeepAlive(this);
				// int.MinValue marks a missing or non-integer entry, so a stored int.MinValue also
				// yields def.
				if (result != int.MinValue)
					return result;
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
		[Category("Settings"),Description("Get or set the double with the specified key.")]
		public double this[string key, double def]
		{
			get 
			{	
				double result = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				// double.MaxValue marks a missing or non-numeric entry, so a stored
				// double.MaxValue also yields def.
				if (result != double.MaxValue)
					return result;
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
		[Category("Settings"),Description("Get or set the string with the specified key.")]
		public string this[string key, string def]
		{
			get 
			{
				string result = mAtom.get_NamedString(AtomMethod.Strings, key);
				GC.KeepAlive(this);
				if (result != null)
					return result;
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
		[Category("Settings"),Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			// Add refuses duplicates, whereas the indexers overwrite. A key whose entry is a
			// NullAtom still counts as present here.
			if (this.Contains(key))
				throw new ArgumentException("key");
			this[key] = value;
		}

		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings"),Description("Add an integer to the dictionary.")]
		public void Add(string key, int value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (this.Contains(key))
				throw new ArgumentException("key");
			// The def argument only chooses the int overload and is ignored when setting.
			this[key, int.MaxValue] = value;
		}

		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings"),Description("Add a double to the dictionary.")]
		public void Add(string key, double value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (this.Contains(key))
				throw new ArgumentException("key");
			this[key, double.MaxValue] = value;
		}

		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings"),Description("Add a string to the dictionary.")]
		public void Add(string key, string value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (this.Contains(key))
				throw new ArgumentException("key");
			// string.Empty only picks the string overload; it is not stored.
			this[key, string.Empty] = value;
		}
		
		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings"),Description("Removes all elements from the dictionary.")]
		public void Clear()
		{
			this.mAtom.get_PropInt32(AtomMethod.DictClear, 0);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings"),Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key)
		{
			// The lookup creates a wrapper only to test it for null.
			return (this[key] != null);
		}

		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>
		[Category("Settings"),Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// The key travels in the string argument, so the index is unused.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings"),Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			int count = this.Count;
			string[] result = new string[count];
			for (int i = 0; i < count; i++)
				result[i] = this.KeyAt(i);
			return result;
		}

		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings"),Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			int count = this.Count;
			Atom[] result = new Atom[count];
			for (int i = 0; i < count; i++)
				result[i] = this.EntryAt(i);
			return result;
		}
		
		/// <summary>
		/// The keys in the dictionary.
		/// </summary>
		[Category("Settings"),Description("The keys in the dictionary.")]
		public ICollection Keys {
			// Returns a snapshot array, so later changes to the dictionary do not show up in it.
			get { return this.GetKeys(); }}

		/// <summary>
		/// The Atoms in the dictionary.
		/// </summary>
		[Category("Settings"),Description("The Atoms in the dictionary.")]
		public ICollection Values {
			get { return this.GetValues(); }}
		
		/// <summary>
		/// Get an enumerator for the Dictionary.
		/// </summary>
		[Category("Settings"),Description("Get an enumerator for the Dictionary.")]
		public IDictionaryEnumerator GetEnumerator()
		{
			return new DictAtomEnumerator(this);
		}

		/// <summary>
		/// Reads by position, not by key; an index out of range returns null.
		/// </summary>
		internal Atom EntryAt(int index)
		{
			NAtom atom = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);
			if (!atom.IsNull)
				return Atom.CreateFromIntPtr(atom);
			return null;
		}

		internal string KeyAt(int index)
		{
			// An index out of range returns null, and the enumerator relies on this to find the
			// end.
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Key, index));
		}

		bool IDictionary.IsFixedSize {
			get { return false; }}
		bool IDictionary.IsReadOnly {
			get { return false; }}
		object IDictionary.this[object key] {
			// A non-string key returns null rather than throwing.
			get { return (key == null || key is string) ? this[(string)key] : null; }
			set { this[(string)key] = (Atom)value; }}
		ICollection IDictionary.Keys {
			get { return this.GetKeys(); }}
		ICollection IDictionary.Values {
			get { return this.GetValues(); }}

		void IDictionary.Add(object key, object value)
		{
			this.Add((string)key, (Atom)value);
		}

		void IDictionary.Clear()
		{
			this.Clear();
		}

		bool IDictionary.Contains(object key)
		{
			// A non-string key can never be present, so the result is false instead of a cast
			// failure.
			return (key != null && !(key is string)) ? false : this.Contains((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			if (key == null || key is string)
				this.Remove((string)key);
		}

		int ICollection.Count {
			get { return this.Count; }}
		bool ICollection.IsSynchronized {
			get { return false; }}
		object ICollection.SyncRoot {
			get { return this; }}
		
		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// The non-generic copy writes key and value pairs, unlike the typed CopyTo, which
				// copies values only.
				array.SetValue(new DictionaryEntry(this.KeyAt(i), this.EntryAt(i)), index);
				index++;
			}
		}
		
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>
	/// Walks the dictionary by position through KeyAt and EntryAt, reading it live at each step.
	/// </summary>
	internal sealed class DictAtomEnumerator : IDictionaryEnumerator
	{
		private DictAtom mDict;
		private int mIndex;
		private string mKey;
		private Atom mValue;
		
		public DictAtomEnumerator(DictAtom col)
		{
			mDict = col;
			mIndex = -1;
			mKey = null;
			mValue = null;
		}
		
		object IEnumerator.Current { 
			get {
				if (mKey == null)
					throw new InvalidOperationException();
				return new DictionaryEntry(mKey, mValue);
			}}
		
		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mKey = mDict.KeyAt(mIndex);
			mValue = mDict.EntryAt(mIndex);
			// A null key marks the end, so mKey being null also means Current is not valid.
			return mKey != null;
		}
		
		void IEnumerator.Reset()
		{
			mIndex = -1;
			mKey = null;
			mValue = null;
		}
	
		object IDictionaryEnumerator.Key {
			get {
				if (mKey == null)
					throw new InvalidOperationException();
				return mKey;
			}
		}
		
		object IDictionaryEnumerator.Value {
			get {
				if (mKey == null)
					throw new InvalidOperationException();
				return mValue;
			}
		}
		
		DictionaryEntry IDictionaryEnumerator.Entry {
			get {
				if (mKey == null)
					throw new InvalidOperationException();
				return new DictionaryEntry(mKey, mValue);
			}
		}
	}

}
