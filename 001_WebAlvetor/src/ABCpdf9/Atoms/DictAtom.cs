/*
 * Wraps a native dictionary atom, held in the inherited mAtom, as a .NET dictionary of Atoms keyed
 * by name. Every read and write is forwarded to mAtom with an AtomMethod selector, and
 * GC.KeepAlive after each call keeps the wrapper reachable until that call returns. Typed indexers
 * store integers, doubles and strings directly and turn a sentinel "no value" result into the
 * caller's default. Positional access through KeyAt and EntryAt drives the copy methods, GetKeys,
 * GetValues and the struct Enumerator. The nested KeyCollection and ValueCollection wrap that
 * enumerator to expose only names or only Atoms. The generic and non-generic collection interfaces
 * are implemented explicitly on top of the same public members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Atoms
{
	/// <summary>
	/// DictAtom represents a PDF dictionary object.
	/// </summary>
	[Category("Component"), Description("An Atom containing a dictionary of other Atoms indexed by name."), DebuggerDisplay("{ToString()}")]
	public sealed class DictAtom : Atom, IDictionary<string,Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom>
	{
		/// <summary>
		/// Wraps an existing native atom instead of creating a new one, unlike the public
		/// constructor below.
		/// </summary>
		internal DictAtom (NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings"), Description("DictAtom constructor.")]
		public DictAtom() {
			// Creates a fresh, empty native dictionary atom and stores it in mAtom, which every
			// other member goes through.
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}

		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get the number of elements in the dictionary.")]
		public int Count {
			#region accessors
			// The count is fetched from the native atom on every call, not cached, so it follows
			// adds and removes at once.
			get { return XUtils.KeepAlive(this,mAtom.get_PropInt32(AtomMethod.DictCount,0)); }
			#endregion
		}
		
		/// <summary>
		/// Takes a snapshot: the List constructor walks this dictionary's Enumerator once, so later
		/// changes do not show in the returned collection.
		/// </summary>
		internal ReadOnlyCollection<KeyValuePair<string,Atom>> Items {
			get { return new ReadOnlyCollection<KeyValuePair<string,Atom>>(new List<KeyValuePair<string,Atom>>(this)); }
		}

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index) {
			// Writes values in positional order through Array.SetValue with no bounds check of its
			// own, so a null array, a bad index or too short an array surfaces as the exception
			// SetValue throws. The local Count shadows the property and fixes the loop length at
			// the start.
			for (int Count=this.Count,i=0;i<Count;i++) { array.SetValue(EntryAt(i),index); index++; }
		}

		/// <summary>
		/// Copies the names and Atoms into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string,Atom>[] array, int index)
		{
			// Count is read once; KeyAt and EntryAt at the same position form each pair, and the
			// array indexer throws if index runs past the end.
			int Count=this.Count;
			for (int i=0;i<Count;i++)
			{
				array[index]=new KeyValuePair<string, Atom>(KeyAt(i),EntryAt(i));
				index++;
			}
		}

		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the Atom with the specified key.")]
		public Atom this[string key] {
			#region accessors
			get {
				// Looks up the entry by name; a missing key comes back as a null handle rather
				// than an exception.
				NAtom namedAtom=mAtom.get_NamedAtom(AtomMethod.Item,key);
				GC.KeepAlive(this);
				// Absent keys give null, which Contains, TryGetValue and the interface indexers
				// rely on as the not-found signal.
				if (!namedAtom.IsNull) return CreateFromIntPtr(namedAtom);
				return null;
			}
			set {
				// A null key is refused before anything reaches the native atom.
				if (key==null) throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6d3c9d>>"));
				// The result of GetInsertable, not the original argument, is what gets stored and
				// kept alive.
				value=GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item,key,value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
			#endregion
		}

		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the integer with the specified key.")]
		public int this[string key,int def] {
			#region accessors
			get {
				int i=mAtom.get_NamedInt32(AtomMethod.Integers,key);
				GC.KeepAlive(this);
				// int.MinValue is treated as "no value", so a stored int.MinValue reads back as
				// def just like a missing entry. For example, this["N",0] on a dictionary without
				// N returns 0.
				if (i!=int.MinValue) return i;
				return def;
			}
			set {
				if (key==null) throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca7a9>>"));
				// The setter never uses def, so callers may pass any integer merely to pick this
				// overload.
				mAtom.set_NamedInt32(AtomMethod.Integers,key,value);
				GC.KeepAlive(this);
			}
			#endregion
		}
		
		/// <summary>
		/// Get or set the double with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the double with the specified key.")]
		public double this[string key,double def] {
			#region accessors
			get {
				double d=mAtom.get_NamedDouble(AtomMethod.Doubles,key);
				GC.KeepAlive(this);
				// double.MaxValue is the "no value" marker here, so a stored double.MaxValue also
				// reads back as def.
				if (d!=double.MaxValue) return d;
				return def;
			}
			set {
				if (key==null) throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca7ab>>"));
				mAtom.set_NamedDouble(AtomMethod.Doubles,key,value);
				GC.KeepAlive(this);
			}
			#endregion
		}
		
		/// <summary>
		/// Get or set the string with the specified key.
		/// </summary>
		[Category("Settings"), Description("Get or set the string with the specified key.")]
		public string this[string key,string def] {
			#region accessors
			get {
				string s=mAtom.get_NamedString(AtomMethod.Strings,key);
				GC.KeepAlive(this);
				// The marker for strings is the text of int.MinValue; a stored string equal to it
				// reads back as def. A null from the native read is not the marker, so it is
				// returned as null rather than def.
				if (s!=int.MinValue.ToString()) return s;
				return def;
			}
			set {
				if (key==null) throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c4f94>>"));
				mAtom.set_NamedString(AtomMethod.Strings,key,value);
				GC.KeepAlive(this);
			}
			#endregion
		}

		/// <summary>
		/// Add an Atom to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add an Atom to the dictionary.")]
		public void Add(string key,Atom value) {
			// All four Add overloads follow the same order: null key check, duplicate check, then
			// a store through the matching indexer.
			if (key == null)
				throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c423a>>"));
			// Contains tests through the Atom indexer, so an existing entry of any kind under this
			// name blocks the add.
			if (Contains(key))
				throw new ArgumentException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c4625>>"));
			// Storing through the indexer means GetInsertable runs on value exactly as for a plain
			// set.
			this[key] = value;
		}

		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add an integer to the dictionary.")]
		public void Add(string key,int value) {
			if (key == null)
				throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c47b1>>"));
			if (Contains(key))
				throw new ArgumentException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c4625>>"));
			// int.MaxValue only selects the integer indexer; its setter ignores the default.
			this[key,int.MaxValue]=value;
		}

		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add a double to the dictionary.")]
		public void Add(string key,double value) {
			if (key == null)
				throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c41c4>>"));
			if (Contains(key))
				throw new ArgumentException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c4625>>"));
			// double.MaxValue only selects the double indexer; the stored number is value.
			this[key,double.MaxValue]=value;
		}

		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings"), Description("Add a string to the dictionary.")]
		public void Add(string key,string value) {
			if (key == null)
				throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c5156>>"));
			if (Contains(key))
				throw new ArgumentException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6c4625>>"));
			// string.Empty only selects the string indexer; the default plays no part in the set.
			this[key,string.Empty]=value;
		}

		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings"), Description("Removes all elements from the dictionary.")]
		public void Clear() {
			// Clearing is triggered through a property read with the DictClear selector; the
			// returned integer is discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear,0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings"), Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key) { return this[key]!=null; }

		/// <summary>
		/// Linear search over positions 0 to Count-1 using Atom.Equals; a null argument matches
		/// only a null entry. It backs ValueCollection.Contains, so that check costs one native
		/// read per entry.
		/// </summary>
		private bool AtomEquals(Atom a) {
			for (int Count=this.Count,i=0;i<Count;i++) {
				Atom item=EntryAt(i);
				if (item==null) { if (a==null) return true; }
				else if (item.Equals(a)) return true;
			}
			return false;
		}

		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>
		[Category("Settings"), Description("Remove an element from the dictionary.")]
		public void Remove(string key) {
			// Nothing is returned, so callers that need to know whether an entry was deleted
			// compare Count before and after, as the explicit interface Remove methods do.
			mAtom.set_PropString(AtomMethod.Delete,0,key);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get an array of all the names in the dictionary.")]
		public String[] GetKeys() {
			// Count is taken once to size the array; names come back in KeyAt's positional order.
			int Count=this.Count;
			String[] keys=new String[Count];
			for (int i=0;i<Count;i++) keys[i]=KeyAt(i);
			return keys;
		}

		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings"), Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues() {
			// Positions match GetKeys, so keys[i] and values[i] from two calls with no change in
			// between describe the same entry.
			int Count=this.Count;
			Atom[] values=new Atom[Count];
			for (int i=0;i<Count;i++) values[i]=EntryAt(i);
			return values;
		}

		// DICTIONARY ATOMS
		[Category("Settings"), Description("The keys in the dictionary.")]
		public KeyCollection Keys { get { return keys??(keys=new KeyCollection(this)); } }
		/// <summary>
		/// Both views are created on first use and cached in the fields below. They hold only a
		/// reference to this dictionary, so they reflect its current entries rather than a copy.
		/// </summary>
		[Category("Settings"), Description("The Atoms in the dictionary.")]
		public ValueCollection Values { get { return values??(values=new ValueCollection(this)); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] KeyCollection keys=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ValueCollection values=null;

		/// <summary>
		/// Returns the struct enumerator so foreach over a DictAtom needs no boxing; the interface
		/// GetEnumerator methods box it.
		/// </summary>
		[Category("Settings"), Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator() { return new Enumerator(this); }

		// INTERNAL
		internal Atom EntryAt(int index) // Items[index].Value
		{
			// Reads the value at a position rather than by name; the enumerator relies on a null
			// result here to find the end of the entries.
			NAtom a=mAtom.get_PropAtom(AtomMethod.Value,index);
			GC.KeepAlive(this);
			if (!a.IsNull) return CreateFromIntPtr(a);
			return null;
		}

		internal string KeyAt(int index) // Items[index].Key
		{
			// Name at a position, always paired with EntryAt for the same index in the copy and
			// enumeration code.
			return XUtils.KeepAlive(this,mAtom.get_PropString(AtomMethod.Key,index));
		}
		#region IDictionary<object,Atom> Members
		/// <summary>
		/// The generic interface requires KeyNotFoundException for a missing key, so this indexer
		/// turns the null from the public indexer into that exception.
		/// </summary>
		Atom IDictionary<string,Atom>.this[string key] { get {
				Atom value=this[key];
				if (value == null) throw new KeyNotFoundException();
				return value; 
			} set { this[key]=value; } }
		bool IDictionary<string, Atom>.ContainsKey(string key) { return Contains(key); }
		/// <summary>
		/// Success is inferred from the count. With 3 entries, removing an existing key leaves 2
		/// and returns true, while a missing key leaves 3 and returns false. An empty dictionary
		/// returns false without calling Remove.
		/// </summary>
		bool IDictionary<string, Atom>.Remove(string key) { int c=Count; if (c<=0) return false; Remove(key); return (Count<c); }
		/// <summary>
		/// A null from the public indexer doubles as the not-found result.
		/// </summary>
		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value) { value=this[key]; return (value!=null); }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<string> IDictionary<string, Atom>.Keys { get { return Keys; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<Atom> IDictionary<string, Atom>.Values { get { return Values; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<KeyValuePair<string,Atom>>.IsReadOnly { get { return false; } }
		/// <summary>
		/// A pair matches only if the name exists and the stored Atom Equals the pair's value.
		/// </summary>
		bool ICollection<KeyValuePair<string,Atom>>.Contains(KeyValuePair<string,Atom> value) { Atom item=this[value.Key]; return (item!=null && item.Equals(value.Value)); }
		/// <summary>
		/// Routes to Add(string,Atom), so a duplicate name throws ArgumentException.
		/// </summary>
		void ICollection<KeyValuePair<string,Atom>>.Add(KeyValuePair<string,Atom> value) { Add(value.Key,value.Value); }
		/// <summary>
		/// Removes only when the stored Atom equals the given value, then confirms the removal by
		/// the drop in Count, as the keyed Remove does.
		/// </summary>
		bool ICollection<KeyValuePair<string,Atom>>.Remove(KeyValuePair<string,Atom> value) { int c=Count; if (c <= 0) return false; Atom item=this[value.Key]; if (item==null || !item.Equals(value.Value)) return false; Remove(value.Key); return (Count<c); }
		IEnumerator<KeyValuePair<string,Atom>> IEnumerable<KeyValuePair<string,Atom>>.GetEnumerator() { return GetEnumerator(); }
		#endregion
		#region IDictionary Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IDictionary.IsReadOnly { get { return false; } }
		/// <summary>
		/// Non-string keys read as null instead of throwing. The setter casts both key and value,
		/// so a wrong type there raises InvalidCastException.
		/// </summary>
		object IDictionary.this[object key] { get { return key==null || key is string ? this[(string)key] : null; } set { this[(string)key]=(Atom)value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Keys { get { return Keys; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection IDictionary.Values { get { return Values; } }
		/// <summary>
		/// The casts run first, so a non-string key or non-Atom value throws InvalidCastException
		/// before Add's own checks.
		/// </summary>
		void IDictionary.Add(object key, object value) { Add((string)key,(Atom)value); }
		/// <summary>
		/// A non-string key can never be present, so this returns false rather than casting.
		/// </summary>
		bool IDictionary.Contains(object key) { return key==null || key is string ? Contains((string)key) : false; }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return GetEnumerator(); }
		/// <summary>
		/// Non-string keys are ignored without error.
		/// </summary>
		void IDictionary.Remove(object key) { if (key==null || key is string) Remove((string)key); }
		#endregion
		#region ICollection Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		/// <summary>
		/// The dictionary itself is the sync root, and both nested collections return this same
		/// object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index)
		{
			int count=Count;
			// An empty dictionary returns without touching the array, so even a null array passes
			// when Count is 0.
			if (count>0)
			{
				// Picks the entry type from the target's element type. An object[] can hold a
				// KeyValuePair and gets pairs; a DictionaryEntry[] cannot, but can hold a
				// DictionaryEntry, so it gets entries.
				var t=array.GetType().GetElementType();
				if (t!=null && !t.IsAssignableFrom(typeof(KeyValuePair<string,Atom>)) && t.IsAssignableFrom(typeof(DictionaryEntry)))
				{
					for (int i=0;i<count;i++)
					{
						array.SetValue(new DictionaryEntry(KeyAt(i),EntryAt(i)),index);
						index++;
					}
				}
				else try
				{
					// For any other array, pairs are tried first. All elements share one type, so
					// a failing cast throws on the first SetValue, before index has moved, and the
					// fallback loop below then writes DictionaryEntry values from the caller's
					// start.
					for (int i=0;i<count;i++)
					{
						array.SetValue(new KeyValuePair<string,Atom>(KeyAt(i),EntryAt(i)),index);
						index++;
					}
				} catch (InvalidCastException) {
					for(int i = 0; i < count; i++)
					{
						array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
						index++;
					}
				}
			}
		}
		/// <summary>
		/// Non-generic enumeration yields DictionaryEntry objects through the boxed enumerator's
		/// IEnumerator.Current.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		#endregion
		/// <summary>
		/// Test whether the two DictAtoms are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two DictAtoms are the same.")]
		public bool Equals(DictAtom other) { return base.Equals(other); }
		
		/// <summary>
		/// Compare the two DictAtoms, returning an integer that indicates their relative position in the sort order.
		/// </summary>
		public int CompareTo(DictAtom other) { return base.CompareTo(other); }
		#region Enumerator
		/// <summary>
		/// Enumerates the elements of a DictAtom.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings"), Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string,Atom>>, IDictionaryEnumerator
		{
			/// <summary>
			/// index is the current position. key and value cache the entry read by the last
			/// successful MoveNext, so Current does not call back into the dictionary.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom dict;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int index;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string key;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Atom value;
			/// <summary>
			/// index starts at -1 so the first MoveNext reads position 0. key and value stay null
			/// until then, which is how the Current accessors reject reads before the first
			/// MoveNext.
			/// </summary>
			internal Enumerator(DictAtom dict) { this.dict=dict; index=-1; key=null; value=null; }

			/// <summary>
			/// Releases all resources used by the DictAtom.Enumerator.
			/// </summary>
			[Category("Settings"), Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose() { }

			/// <summary>
			/// Gets the element at the current position of the enumerator.
			/// </summary>
			[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string,Atom> Current { 
				get {
					// The generic Current checks value while the non-generic members below check
					// key. After a successful MoveNext both are set; before the first call or
					// after the end both are null.
					if (value==null) throw new InvalidOperationException();
					return new KeyValuePair<string,Atom>(key,value);
				}
			}

			/// <summary>
			/// Advances the enumerator to the next element of the DictAtom.
			/// </summary>
			[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext() {
				// int.MinValue marks a finished enumeration, so later calls return false without
				// touching the dictionary again.
				if (index==int.MinValue) return false;
				// There is no Count check: enumeration ends at the first position whose EntryAt is
				// null. With two entries, positions 0 and 1 return true, then position 2 yields
				// null and the call returns false.
				value=dict.EntryAt(++index);
				if (value==null) { key=null; index=int.MinValue; return false; }
				// The key is read only after the value is known to exist, so KeyAt is never called
				// past the end.
				key=dict.KeyAt(index);
				return true;
			}
			/// <summary>
			/// Boxes the current entry as a DictionaryEntry for non-generic callers, including
			/// IDictionary enumeration.
			/// </summary>
			object System.Collections.IEnumerator.Current { get { if (key==null) throw new InvalidOperationException(); return new DictionaryEntry(key,value); } }
			DictionaryEntry IDictionaryEnumerator.Entry { get { if (key==null) throw new InvalidOperationException(); return new DictionaryEntry(key,value); } }
			/// <summary>
			/// Clears the int.MinValue end marker too, so enumeration can run again over the
			/// current contents.
			/// </summary>
			void System.Collections.IEnumerator.Reset() { index=-1; key=null; value=null; }
			object System.Collections.IDictionaryEnumerator.Key { get { if (key==null) throw new InvalidOperationException(); return key;} }
			object System.Collections.IDictionaryEnumerator.Value { get { if (key==null) throw new InvalidOperationException(); return value; } }
		}
		#endregion
		#region KeyCollection
		/// <summary>
		/// The collection of names in a DictAtom.
		/// </summary>
		[Category("Settings"), Description("The collection of names in a DictAtom.")]
		public sealed class KeyCollection : ICollection<string>, ICollection
		{
			/// <summary>
			/// Holds only a reference to the dictionary; names are read only when a copy or
			/// enumeration runs.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom dict;
			/// <summary>
			/// Initializes a new instance that reflects the keys in the specified DictAtom.
			/// </summary>
			[Category("Settings"), Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict) { this.dict=dict; }

			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"), Description("Gets the number of elements contained.")]
			public int Count { get { return dict.Count; } }
			#region ICollection<string> Members
			/// <summary>
			/// Read-only because names cannot be added or removed through this view; the mutating
			/// members below throw NotSupportedException.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<string>.IsReadOnly { get { return true; } }
			#endregion
			#region ICollection Members
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized { get { return false; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot { get { return ((ICollection)dict).SyncRoot; } }
			#endregion
			/// <summary>
			/// Snapshot of the names at the time of the call, sized from Count and filled by
			/// CopyTo.
			/// </summary>
			internal ReadOnlyCollection<string> Items { get { string[] keys=new string[Count]; CopyTo(keys,0); return new ReadOnlyCollection<string>(keys); } }
			/// <summary>
			/// Uses the dictionary's lookup by name rather than scanning the names.
			/// </summary>
			bool ICollection<string>.Contains(string item) { return dict.Contains(item); }
			void ICollection<string>.Clear() { throw new NotSupportedException(); }
			void ICollection<string>.Add(string item) { throw new NotSupportedException(); }
			bool ICollection<string>.Remove(string item) { throw new NotSupportedException(); }

			/// <summary>
			/// Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"), Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex) {
				// A null array, a start outside 0 to array.Length, or too little room all throw
				// before anything is written.
				if (array == null)
					throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca9be>>"));
				if ( (arrayIndex<0) || (arrayIndex>array.Length) )
					throw new ArgumentOutOfRangeException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca9df>>"));
				int count=dict.Count;
				// Room check example: an array of length 5 with arrayIndex 3 has space for 2
				// names, so a dictionary of 3 gives 3+3=6>5 and throws ArgumentException.
				if (arrayIndex+count>array.Length)
					throw new ArgumentException();
				for (int i=0;i<count;i++)
					array[arrayIndex+i]=dict.KeyAt(i);
			}
			/// <summary>
			/// Same checks as the typed CopyTo, but it writes through Array.SetValue, so an array
			/// whose element type cannot hold a string throws InvalidCastException on the first
			/// write.
			/// </summary>
			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca90e>>"));
				if ((index<0) || (index>array.Length))
					throw new ArgumentOutOfRangeException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca90f>>"));
				int count=dict.Count;
				if (index+count>array.Length)
					throw new ArgumentException();
				for (int i=0;i<count;i++)
					array.SetValue(dict.KeyAt(i),index+i);
			}

			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.KeyCollection.
			/// </summary>
			[Category("Settings"), Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator() { return new Enumerator(dict.GetEnumerator()); }
			/// <summary>
			/// Both interface forms box the struct enumerator, which wraps a fresh
			/// DictAtom.Enumerator.
			/// </summary>
			IEnumerator<string> IEnumerable<string>.GetEnumerator() { return GetEnumerator(); }
			IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

			/// <summary>
			/// Enumerates the elements of a DictAtom.KeyCollection.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings"), Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>
			{
				/// <summary>
				/// Each pair is reduced to its key, so ending, and errors before the first
				/// MoveNext, come from DictAtom.Enumerator.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom.Enumerator enumerator;
				internal Enumerator(DictAtom.Enumerator enumerator) { this.enumerator=enumerator; }

				/// <summary>
				/// Releases all resources used by the DictAtom.KeyCollection.Enumerator.
				/// </summary>
				[Category("Settings"), Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				public void Dispose() { enumerator.Dispose(); }

				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
				public string Current { get { return enumerator.Current.Key; } }

				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.KeyCollection.
				/// </summary>
				[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				public bool MoveNext() { return enumerator.MoveNext(); }
				object System.Collections.IEnumerator.Current { get { return Current; } }
				void System.Collections.IEnumerator.Reset() { ((IEnumerator)enumerator).Reset(); }
			}
		}
		#endregion
		#region ValueCollection
		/// <summary>
		/// The collection of Atoms in a DictAtom.
		/// </summary>
		[Category("Settings"), Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
		{
			/// <summary>
			/// Like KeyCollection, this holds only a reference to the dictionary and reads its
			/// values on demand.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom dict;
			/// <summary>
			/// Initializes a new instance that reflects the values in the specified DictAtom.
			/// </summary>
			[Category("Settings"), Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict) { this.dict=dict; }

			/// <summary>
			/// Gets the number of elements contained.
			/// </summary>
			[Category("Settings"), Description("Gets the number of elements contained.")]
			public int Count { get { return dict.Count; } }
			#region ICollection<Atom> Members
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<Atom>.IsReadOnly { get { return true; } }
			#endregion
			#region ICollection Members
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized { get { return false; } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot { get { return ((ICollection)dict).SyncRoot; } }
			#endregion
			/// <summary>
			/// Snapshot of the Atoms in positional order at the time of the call, taken through
			/// CopyTo.
			/// </summary>
			internal ReadOnlyCollection<Atom> Items { get { Atom[] values=new Atom[Count]; CopyTo(values,0); return new ReadOnlyCollection<Atom>(values); } }
			/// <summary>
			/// Unlike the key view, there is no lookup by value, so membership is a linear scan
			/// with Atom.Equals through AtomEquals.
			/// </summary>
			bool ICollection<Atom>.Contains(Atom item) { return dict.AtomEquals(item); }
			void ICollection<Atom>.Clear() { throw new NotSupportedException(); }
			void ICollection<Atom>.Add(Atom item) { throw new NotSupportedException(); }
			bool ICollection<Atom>.Remove(Atom item) { throw new NotSupportedException(); }

			/// <summary>
			/// Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
			/// </summary>
			[Category("Settings"), Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex) {
				// Same argument checks and room rule as KeyCollection.CopyTo; entries are fetched
				// by position with EntryAt.
				if (array == null)
					throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca6be>>"));
				if ( (arrayIndex<0) || (arrayIndex>array.Length) )
					throw new ArgumentOutOfRangeException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca6d9>>"));
				int count=dict.Count;
				if (arrayIndex+count>array.Length)
					throw new ArgumentException();
				for (int i=0;i<count;i++)
					array[arrayIndex+i]=dict.EntryAt(i);
			}
			/// <summary>
			/// Writes through Array.SetValue, so the target's element type must accept Atom or the
			/// first write throws InvalidCastException.
			/// </summary>
			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca60c>>"));
				if ((index<0) || (index>array.Length))
					throw new ArgumentOutOfRangeException(Macro.Expand("<<3c694dfe-3874-7502-c71f-93824d6ca60d>>"));
				int count=dict.Count;
				if (index+count>array.Length)
					throw new ArgumentException();
				for (int i=0;i<count;i++)
					array.SetValue(dict.EntryAt(i),index+i);
			}

			/// <summary>
			/// Returns an enumerator that iterates through the DictAtom.ValueCollection.
			/// </summary>
			[Category("Settings"), Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator() { return new Enumerator(dict.GetEnumerator()); }
			/// <summary>
			/// Both interface forms return the boxed struct enumerator over a fresh
			/// DictAtom.Enumerator.
			/// </summary>
			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator() { return GetEnumerator(); }
			IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

			/// <summary>
			/// Enumerates the elements of a DictAtom.ValueCollection.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings"), Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>
			{
				/// <summary>
				/// Each pair is reduced to its Atom, so Current throws InvalidOperationException
				/// before the first MoveNext and after the end, as the inner enumerator does.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DictAtom.Enumerator enumerator;
				internal Enumerator(DictAtom.Enumerator enumerator) { this.enumerator=enumerator; }

				/// <summary>
				/// Releases all resources used by the DictAtom.ValueCollection.Enumerator.
				/// </summary>
				[Category("Settings"), Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose() { enumerator.Dispose(); }

				/// <summary>
				/// Gets the element at the current position of the enumerator.
				/// </summary>
				[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
				public Atom Current { get { return enumerator.Current.Value; } }

				/// <summary>
				/// Advances the enumerator to the next element of the DictAtom.ValueCollection.
				/// </summary>
				[Category("Settings"), Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext() { return enumerator.MoveNext(); }
				object System.Collections.IEnumerator.Current { get { return Current; } }
				void System.Collections.IEnumerator.Reset() { ((IEnumerator)enumerator).Reset(); }
			}
		}
		#endregion
	}
}
