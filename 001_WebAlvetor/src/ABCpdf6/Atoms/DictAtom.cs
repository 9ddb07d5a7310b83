namespace WebAlvetor.ABCpdf6.Atoms
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using WebAlvetor.ABCpdf6.Objects;
	using WebAlvetor.ABCpdf6;
	using am = WebAlvetor.ABCpdf6.Internal.Async;
	using xu = WebAlvetor.ABCpdf14.Internal.XUtils;
	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// A <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> containing a dictionary of other Atoms indexed by name.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	public sealed class DictAtom : Atom, IDictionary
	{
		internal DictAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("DictAtom constructor.")]
		public DictAtom() 
		{
			this.mAtom = NA.NewFromType(AtomType.Dict);
		}
///<summary>
///Get the number of elements in the dictionary.
///</summary>
[Category("Settings")]
[Description("Get the number of elements in the dictionary.")]
public int Count
{
	get
	{
		return xu.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.DictCount, 0));
	}
}

///<summary>
///Copies the Atoms into an array.
///</summary>
[Category("Settings")]
[Description("Copies the Atoms into an array.")]
public void CopyTo(Atom[] array, int index) 
{
	// Count is read once, so entries added during the copy are not included.
	for (int pos = this.Count, i = 0; i < pos; i++)
	{
		// There is no bounds check here; the array must have room for Count items from index on.
		array.SetValue(EntryAt(i), index);
		++index;
    }
}

///<summary>
///Get or set the <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> with the specified key.
///</summary>
[Category("Settings")]
[Description("Get or set the Atom with the specified key.")]
public new Atom this[string key] {
	get 
	{
		NA atom = mAtom.get_NamedAtom(AtomMethod.Item, key);
		GC.KeepAlive(this);
		if (!atom.IsNull) return Atom.CreateFromIntPtr(atom);
		return null;
	}
	set 
	{
		if (key == null) throw new ArgumentNullException(am.bkj(1512672830));
		// The value is replaced by whatever GetInsertable returns, and that object's handle is
		// what gets stored.
		value = Atom.GetInsertable(value);
		mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
		GC.KeepAlive(this);
		// Both wrappers stay reachable until the native call has finished with their handles.
		GC.KeepAlive(value);
	}
}

///<summary>
///Get or set the integer with the specified key.
///</summary>
[Category("Settings")]
[Description("Get or set the integer with the specified key.")]
public int this[string key, int def]
{
	get
	{
		// A stored value of int.MinValue cannot be told apart from a missing key, so the getter
		// returns def for it.
		int num = mAtom.get_NamedInt32(AtomMethod.Integers, key);
		GC.KeepAlive(this);
		if (num != int.MinValue) return num;
		return def;
	}
	set
	{
		if (key == null) throw new ArgumentNullException(am.bkj(1512672821));
		mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
		GC.KeepAlive(this);
	}
}

///<summary>
///Get or set the double with the specified key.
///</summary>
[Category("Settings")]
[Description("Get or set the double with the specified key.")]
public double this[string key, double def]
{
	get
	{
		double num = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
		GC.KeepAlive(this);
		// double.MaxValue marks a missing key, so a stored double.MaxValue also comes back as def.
		if (num != double.MaxValue) return num;
		return def;
	}
	set
	{
		if (key == null) throw new ArgumentNullException(am.bkj(1512672768));
		mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
		GC.KeepAlive(this);
	}
}

///<summary>
///Get or set the string with the specified key.
///</summary>
[Category("Settings")]
[Description("Get or set the string with the specified key.")]
public string this[string key, string def]
{
	get
	{
		string s = mAtom.get_NamedString(AtomMethod.Strings, key);
		GC.KeepAlive(this);
		// A missing key is detected by comparing against a fixed marker string, so a stored value
		// equal to that marker also yields def.
		if (s != am.bkj(1512966897)) return s;
		return def;
	}
	set
	{
		if (key == null) throw new ArgumentNullException(am.bkj(1512672799));
		mAtom.set_NamedString(AtomMethod.Strings, key, value);
		GC.KeepAlive(this);
	}
}

///<summary>
///Add an <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> to the dictionary.
///</summary>
[Category("Settings")]
[Description("Add an Atom to the dictionary.")]
public void Add(string key, Atom value)
{
	if (key == null) throw new ArgumentNullException(am.bkj(1512673258));
	// Contains only sees entries that the Atom indexer returns, so a key is a duplicate only if
	// that lookup finds it.
	if (Contains(key)) throw new ArgumentException(am.bkj(1512966343));
	this[key] = value;
}

///<summary>
///Add an integer to the dictionary.
///</summary>
[Category("Settings")]
[Description("Add an integer to the dictionary.")]
public void Add(string key, int value)
{
	if (key == null) throw new ArgumentNullException(am.bkj(1512673249));
	if (Contains(key)) throw new ArgumentException(am.bkj(1512966343));
	// The default passed here is ignored by the setter and only selects the integer overload.
	this[key, int.MaxValue] = value;
}

///<summary>
///Add a double to the dictionary.
///</summary>
[Category("Settings")]
[Description("Add a double to the dictionary.")]
public void Add(string key, double value)
{
	if (key == null) throw new ArgumentNullException(am.bkj(1512673276));
	if (Contains(key)) throw new ArgumentException(am.bkj(1512966343));
	// The default only selects the double overload; the setter never reads it.
	this[key, double.MaxValue] = value;
}

///<summary>
///Add a string to the dictionary.
///</summary>
[Category("Settings")]
[Description("Add a string to the dictionary.")]
public void Add(string key, string value)
{
	if (key == null) throw new ArgumentNullException(am.bkj(1512673227));
	if (Contains(key)) throw new ArgumentException(am.bkj(1512966343));
	// string.Empty only selects the string overload; the setter never reads it.
	this[key, string.Empty] = value;
}

///<summary>
///Removes all elements from the dictionary.
///</summary>
[Category("Settings")]
[Description("Removes all elements from the dictionary.")]
public void Clear() 
{
	mAtom.get_PropInt32(AtomMethod.DictClear, 0);
	GC.KeepAlive(this);
}

///<summary>
///Determines whether the dictionary contains an element with a specific name.
///</summary>
[Category("Settings")]
[Description("Determines whether the dictionary contains an element with a specific name.")]
public new bool Contains(string key) 
{
	// A null key passes straight to the Atom getter, which has no null check of its own.
	return (this[key] != null);
}

///<summary>
///Remove an element from the dictionary.
///</summary>
[Category("Settings")]
[Description("Remove an element from the dictionary.")]
public void Remove(string key) 
{
	mAtom.set_PropString(AtomMethod.Delete, 0, key);
	GC.KeepAlive(this);
}

///<summary>
///Get an array of all the names in the dictionary.
///</summary>
[Category("Settings")]
[Description("Get an array of all the names in the dictionary.")]
public string[] GetKeys() 
{
	int count = this.Count;
	string[] array = new string[count];
	for (int i = 0; i < count ; i++) 
	{
		array[i] = KeyAt(i);
    }
	return array;
}

///<summary>
///Get an array of all the Atoms in the dictionary.
///</summary>
[Category("Settings")]
[Description("Get an array of all the Atoms in the dictionary.")]
public Atom[] GetValues() 
{
	int count = this.Count;
	Atom[] array = new Atom[count];
	for (int i = 0; i < count ; i++) 
	{
		array[i] = EntryAt(i);
    }
	return array;
}

///<summary>
///The keys in the dictionary.
///</summary>
[Category("Settings")]
[Description("The keys in the dictionary.")]
public new ICollection Keys 
{ 
	get 
	{
		return this.GetKeys();
	}
}

///<summary>
///The Atoms in the dictionary.
///</summary>
[Category("Settings")]
[Description("The Atoms in the dictionary.")]
public new ICollection Values 
{ 
	get 
	{
		return this.GetValues();
	}
}

///<summary>
///Get an enumerator for the Dictionary.
///</summary>
[Category("Settings")]
[Description("Get an enumerator for the Dictionary.")]
public IDictionaryEnumerator GetEnumerator() 
{
	return new DictAtomEnumerator(this);
}

		/// <summary>
		/// Returns null when the native lookup gives a null handle for this position.
		/// </summary>
		internal Atom EntryAt(int index)
		{
			NA atom = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);
			if (!atom.IsNull) return Atom.CreateFromIntPtr(atom);
			return null;
		}

		internal string KeyAt(int index)
		{
			// KeyAt past the end is expected to give null; the enumerator relies on that to stop.
			return xu.KeepAlive(this, mAtom.get_PropString(AtomMethod.Key, index));
		}

		bool IDictionary.IsFixedSize { get { return false; } }

		bool IDictionary.IsReadOnly { get { return false; } }

		object IDictionary.this[object key] 
		{ 
			// A non-string key reads as missing instead of throwing; a null key still goes to the
			// string lookup.
			get { return (key != null && !(key is string)) ? null : this[(string)key]; } 
			// A non-Atom value or non-string key fails the cast with InvalidCastException.
			set { this[(string)key] = (Atom)value; }
		}

		ICollection IDictionary.Keys { get { return GetKeys(); } }

		ICollection IDictionary.Values { get { return GetValues(); } }

		void IDictionary.Add(object key, object value)
		{
			Add((string)key, (Atom)value);
		}

		void IDictionary.Clear()
		{
			Clear();
		}

		bool IDictionary.Contains(object key)
		{
			// A non-string key is reported as absent rather than throwing.
			return (key != null && !(key is string)) ? false : Contains((string)key);
		}

		

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			// Non-string keys are ignored, so removing one is a no-op.
			if (key == null || key is string) Remove((string)key);
		}


		#region ICollection Members

		int ICollection.Count { get { return Count; } }

		bool ICollection.IsSynchronized { get { return false; } }

		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index) 
		{
			for (int pos = Count, i = 0; i < pos; i++) 
			{
				// Entries are copied as DictionaryEntry pairs, not as bare Atoms.
				array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
				++index;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		#endregion
	}




	/// <summary>
	/// Walks the dictionary by position and ends at the first position whose key comes back null.
	/// </summary>
	internal sealed class DictAtomEnumerator: IDictionaryEnumerator
	{
		/// <summary>
		/// DictAtomEnumerator constructor.
		/// </summary>
		/// <param name="col">DictAtom to enumerate.</param>
		public DictAtomEnumerator(DictAtom col) 
		{ 
			_col = col;
			_ind = -1;
			_key = null;
			_value = null;
		}

		#region IEnumerator Members

		object IEnumerator.Current 
		{
			get
			{
				// A null key means MoveNext has not been called yet, the end was reached, or Reset
				// ran.
				if (_key == null) throw new InvalidOperationException();
				return new DictionaryEntry(_key , _value);
			}
		}

		bool IEnumerator.MoveNext()
		{
			++_ind;
			// Each step queries the live dictionary, so changes during enumeration can skip or
			// repeat entries.
			_key = _col.KeyAt(_ind);
			_value = _col.EntryAt(_ind);
			return (_key != null);
		}

		void IEnumerator.Reset()
		{
			_ind = -1;
			_key = null;
			_value = null;;
		}

		#endregion

		#region IDictionaryEnumerator Members

		object IDictionaryEnumerator.Key
		{
			get
			{
				if (_key == null) throw new InvalidOperationException();
				return _key;
			}
		}

		object IDictionaryEnumerator.Value
		{
			get
			{
				if (_key == null) throw new InvalidOperationException();
				return _value;
			}
		}

		DictionaryEntry IDictionaryEnumerator.Entry
		{
			get
			{
				if (_key == null) throw new InvalidOperationException();
				return new DictionaryEntry(_key , _value);
			}
		}
		#endregion

		DictAtom _col;
		int _ind;
		string _key;
		Atom _value;
	}
}
