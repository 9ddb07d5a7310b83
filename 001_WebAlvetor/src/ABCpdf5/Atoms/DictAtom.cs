using WebAlvetor.ABCpdf5.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Atoms {
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	/// <remarks>
	/// Atoms appear within the Trailer, within Compressed Objects, or within Indirect Objects.
	/// </remarks>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "An Atom containing a dictionary of other Atoms indexed by name." )
	]
	public sealed class DictAtom : Atom, System.Collections.IDictionary {
		internal DictAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Making a new DictAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "DictAtom constructor." )
		]
		public DictAtom(){
			mAtom = NAtom.NewFromType( AtomType.Dict );}

		/// <summary>
		/// How many Atoms are there in this dictionary?
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get the number of elements in the dictionary." )
		]
		public int Count {
			get{
				// KeepAlive hands back the value while holding this object until the native read
				// has completed.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32( AtomMethod.DictCount, 0 ) );}
		}
		/// <summary>
		/// Copies the Atoms in the dictionary to an array, starting at a particular index.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Copies the Atoms into an array." )
		]
		public void CopyTo( Atom [] array, int index ) {
			// No bounds check is made here. A destination too short for index + Count makes
			// Array.SetValue throw after part of the array has been written.
			for( int count = Count, i = 0; i < count; i++ ) {
				array.SetValue( EntryAt( i ), index );
				index++;}}
		/// <summary>
		/// Gets the element with the specified key.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get or set the Atom with the specified key." )
		]
		public new Atom this [ string key ] {
			get {
				// Returns null when no entry has the key, and Contains depends on that.
				NAtom Atom = mAtom.get_NamedAtom( AtomMethod.Item, key );
				// KeepAlive holds this object until the native call has finished, so it can't be
				// collected while mAtom is still in use. Every native call in these classes
				// follows that pattern.
				System.GC.KeepAlive(this);
				if( !Atom.IsNull )
					return CreateFromIntPtr( Atom );
				return null;}
			set {
				if( key == null )
					throw new System.ArgumentNullException( am.bkj( 1512671580 ) );
				// The value goes through GetInsertable before it is stored, and KeepAlive on both
				// objects keeps their handles live until the native call has returned.
				value = GetInsertable( value );
				mAtom.set_NamedAtom( AtomMethod.Item, key, value.mAtom );
				System.GC.KeepAlive(this);
				System.GC.KeepAlive(value);}}

		/// <summary>
		/// Gets the int with the specified key.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get or set the integer with the specified key." )
		]
		public int this [ string key, int def] {
			get {
				// int.MinValue is the reply for a missing entry, so a stored int.MinValue can't be
				// told apart from a missing key and comes back as def.
				int val = mAtom.get_NamedInt32( AtomMethod.Integers , key);
				System.GC.KeepAlive(this);
				if( val != int.MinValue  )
					return val;
				return def;}
			set {
				if( key == null )
					throw new System.ArgumentNullException( am.bkj( 1512671531 ) );
                mAtom.set_NamedInt32( AtomMethod.Integers , key, value);
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// Gets the double with the specified key.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get or set the double with the specified key." )
		]
		public double this [ string key, double def ] {
			get {
				// double.MaxValue is the reply for a missing entry, so a stored double.MaxValue
				// reads back as def.
				double val = mAtom.get_NamedDouble( AtomMethod.Doubles , key);
				System.GC.KeepAlive(this);
				if( val != double.MaxValue  )
					return val;
				return def;}
			set {
				if( key == null )
					throw new System.ArgumentNullException( am.bkj( 1512671526 ) );
                mAtom.set_NamedDouble( AtomMethod.Doubles , key, value);
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// Gets the string with the specified key.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get or set the string with the specified key." )
		]
		public string this [ string key, string def ] {
			get {
				// Comparing against this sentinel string tells a missing key from a stored value,
				// so a stored value equal to the sentinel reads back as def.
				string val = mAtom.get_NamedString( AtomMethod.Strings , key);
				System.GC.KeepAlive(this);
				if( val != am.bkj( 1512966897 ) )
					return val;
				return def;}
			set {
				if( key == null )
					throw new System.ArgumentNullException( am.bkj( 1512671549 ) );
                mAtom.set_NamedString( AtomMethod.Strings , key, value);
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// Adds an element with the provided key and value to this dictionary.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Add an Atom to the dictionary." )
		]
		public void Add(string key, Atom value) {
			if( key==null ) throw new System.ArgumentNullException(am.bkj( 1512671496 ));
			// Add refuses a key that is already present. Contains only tests the Atom indexer, so
			// the duplicate check for the typed Add overloads depends on that indexer seeing
			// entries written through them.
			if( Contains(key) ) throw new System.ArgumentException(am.bkj( 1512966343 ));
			// This goes through the indexer setter, which would overwrite silently; the check
			// above is what makes Add fail on a duplicate.
			this[key] = value;}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Add an integer to the dictionary." )
		]
		public void Add(string key, int value) {
			if( key==null ) throw new System.ArgumentNullException(am.bkj( 1512671495 ));
			if( Contains(key) ) throw new System.ArgumentException(am.bkj( 1512966343 ));
			// The int.MaxValue default is ignored by the setter; the two-argument indexer only
			// picks the typed overload.
			this[key,int.MaxValue] = value;}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Add a double to the dictionary." )
		]
		public void Add(string key, double value) {
			if( key==null ) throw new System.ArgumentNullException(am.bkj( 1512671506 ));
			if( Contains(key) ) throw new System.ArgumentException(am.bkj( 1512966343 ));
			// The default only picks the double overload; the setter never reads it.
			this[key,double.MaxValue] = value;}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Add a string to the dictionary." )
		]
		public void Add(string key, string value) {
			if( key==null ) throw new System.ArgumentNullException(am.bkj( 1512673001 ));
			if( Contains(key) ) throw new System.ArgumentException(am.bkj( 1512966343 ));
			// The default only picks the string overload; the setter never reads it.
			this[key,string.Empty] = value;}
		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Removes all elements from the dictionary." )
		]
		public void Clear() {
			// Clearing is done by reading the DictClear property, and the returned value is thrown
			// away.
			mAtom.get_PropInt32( AtomMethod.DictClear , 0);
			System.GC.KeepAlive(this);}
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Determines whether the dictionary contains an element with a specific name." )
		]
		public bool Contains(string key) {
			// A null key reaches the native getter unchecked, since the getter, unlike the setter,
			// does no null test.
			return this[key] != null;}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Remove an element from the dictionary." )
		]
		public void Remove( string key) {
			// Removing a key that isn't present gets no check on this side.
			mAtom.set_PropString( AtomMethod.Delete , 0,  key);
			System.GC.KeepAlive(this);}

		/// <summary>
		///  Gets all of the names in the dictionary.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get an array of all the names in the dictionary." )
		]
		public string [] GetKeys() {
			// Count is read once, so keys and values stay the same length as long as the
			// dictionary isn't changed during the loop.
			int count = Count;
			string [] keys = new string[ count ];
			for( int i = 0; i < count; i++ )
				keys[ i ] = KeyAt( i );
			return keys;}

		/// <summary>
		///  Gets all of the Atoms in the dictionary.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get an array of all the Atoms in the dictionary." )
		]
		public Atom[] GetValues() {
			int count = Count;
			Atom[] values = new Atom[ count ];
			for( int i = 0; i < count; i++ )
				values[ i ] = EntryAt( i );
			return values;}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The keys in the dictionary." )
		]
		public System.Collections.ICollection Keys {
			get {
				return GetKeys();}}

		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The Atoms in the dictionary." )
		]
		public System.Collections.ICollection Values {
			get {
				return GetValues();}}
		/// <summary>
		/// Returns an enumerator that can iterate through the dictionary.
		/// </summary>
		/// <returns>An enumerator for the dictionary.</returns>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get an enumerator for the Dictionary." )
		]
		public System.Collections.IDictionaryEnumerator GetEnumerator() {
			return new DictAtomEnumerator(this);}

		internal Atom EntryAt( int index ) {
			NAtom Atom = mAtom.get_PropAtom( AtomMethod.Value, index);
			System.GC.KeepAlive(this);
			if( !Atom.IsNull )
				return CreateFromIntPtr( Atom );
			return null;}

		internal string KeyAt( int index ) {
			return XUtils.KeepAlive(this, mAtom.get_PropString( AtomMethod.Key, index ) );}

		bool System.Collections.IDictionary.IsFixedSize {
			get {
				return false;}}

		bool System.Collections.IDictionary.IsReadOnly {
			get {
				return false;}}

		object System.Collections.IDictionary.this[object key] {
			get {
				// A non-string key returns null instead of throwing, as the IDictionary contract
				// asks for a missing key.
				if( key != null && key.GetType() != typeof( string ) )
					return null;
				return this[(string) key];}
			set {
				// Here the casts are unchecked, so a non-string key or a non-Atom value throws
				// InvalidCastException.
				this[(string) key] = (Atom) value;}}

		System.Collections.ICollection	System.Collections.IDictionary.Keys {
			get {
				return GetKeys();}}

		System.Collections.ICollection	System.Collections.IDictionary.Values {
			get {
				return GetValues();}}
		void System.Collections.IDictionary.Add(object key, object value) {
			Add((string)key, (Atom)value);}

		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		void System.Collections.IDictionary.Clear() {
			Clear();}

		/// <summary>
		/// Determines whether the dictionary contains a specific element.
		/// </summary>
		/// <param name="key">The key to locate in the dictionary.</param>
		/// <returns>true if key is found in the dictionary; otherwise, false.</returns>
		bool System.Collections.IDictionary.Contains(object key) {
			if( key != null && key.GetType() != typeof( string ) )
				return false;
			return Contains((string)key);}

		/// <summary>
		/// Returns an enumerator that can iterate through the dictionary.
		/// </summary>
		/// <returns>An enumerator for the dictionary.</returns>
		System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
			return GetEnumerator();}

		/// <summary>
		/// Removes the element with the specified key from the dictionary.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		void System.Collections.IDictionary.Remove(object key) {
			// A non-string key is ignored without error, while a null key is passed on to Remove.
			if( key == null || key.GetType() == typeof( string ) )
				Remove((string)key);}
		int System.Collections.ICollection.Count {
			get {
				return Count;}}
		bool System.Collections.ICollection.IsSynchronized {
			get {
				return false;}}
		object System.Collections.ICollection.SyncRoot {
			get {
				// This object serves as its own SyncRoot, since no internal locking is done.
				return this;}}
		void System.Collections.ICollection.CopyTo( System.Array array, int index ) {
			for( int count = Count, i = 0; i < count; i++ ) {
				// The non-generic copy writes DictionaryEntry pairs, while the public CopyTo
				// writes bare Atoms.
				array.SetValue( new System.Collections.DictionaryEntry( KeyAt( i ), EntryAt( i ) ), index );
				index++;}}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();}
	}

	sealed class DictAtomEnumerator : System.Collections.IDictionaryEnumerator {
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never ) ]
		DictAtom mCol = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never ) ]
		int mIdx = 0;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never ) ]
		string mKey = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never ) ]
		Atom mValue = null;

		public DictAtomEnumerator( DictAtom col ) {
			mCol = col;
			mIdx = -1;
			mKey = null;
			mValue = null;}

		/// <summary>
		/// A null key marks the state before the first MoveNext, after Reset, or past the end, and
		/// any read in that state throws.
		/// </summary>
		object System.Collections.IEnumerator.Current {
			get {
				if( mKey == null )
					throw new System.InvalidOperationException();
				return new System.Collections.DictionaryEntry( mKey, mValue );}}
		/// <summary>
		/// The index walks past the end and relies on KeyAt returning null there to end the
		/// enumeration. The enumerator holds no snapshot, so adding or removing entries while
		/// enumerating changes what the following indexes point to.
		/// </summary>
		bool System.Collections.IEnumerator.MoveNext() {
			mIdx++;
			mKey = mCol.KeyAt( mIdx );
			mValue = mCol.EntryAt( mIdx );
			return mKey != null;}
		void System.Collections.IEnumerator.Reset() {
			mIdx = -1;
			mKey = null;
			mValue = null;}
		object System.Collections.IDictionaryEnumerator.Key {
			get {
				if( mKey == null )
					throw new System.InvalidOperationException();
				return mKey;}}
		object System.Collections.IDictionaryEnumerator.Value {
			get {
				if( mKey == null )
					throw new System.InvalidOperationException();
				return mValue;}}
		System.Collections.DictionaryEntry System.Collections.IDictionaryEnumerator.Entry {
			get {
				if( mKey == null )
					throw new System.InvalidOperationException();
				return new System.Collections.DictionaryEntry( mKey, mValue );}}
	}
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	/// <remarks>
	/// Atoms appear within the Trailer, within Compressed Objects, or within Indirect Objects.
	/// </remarks>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "An atom representing a name." )
	]
	public sealed class NameAtom : Atom {
		internal NameAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Create a NameAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a name atom." )
		]
		public NameAtom() {
			mAtom = NAtom.NewFromType( AtomType.Name );}

		/// <summary>
		/// Create a NameAtom from a string.
		/// </summary>
		/// <param name="value">The text of the name.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a name atom from a string." )
		]
		public NameAtom( string value ) {
			mAtom = NAtom.NewFromType( AtomType.Name );
			mAtom.set_PropString( AtomMethod.Name, 0, value );
			System.GC.KeepAlive(this);}

		/// <summary>
		/// The text of the name.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The text of the name." )
		]
		public string Text {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropString( AtomMethod.Name, 0 ) );}
			set {
				mAtom.set_PropString( AtomMethod.Name, 0, value );
				System.GC.KeepAlive(this);}}}
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	/// <remarks>
	/// Atoms appear within the Trailer, within Compressed Objects, or within Indirect Objects.
	/// </remarks>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "A null atom." )
	]
	public sealed class NullAtom : Atom {
		internal NullAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Create a NullAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a null atom." )
		]
		public NullAtom() {
			mAtom = NAtom.NewFromType( AtomType.Null );}
	}
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "An atom representing a numeric value.")
	]
	public sealed class NumAtom : Atom {
		internal NumAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Create a NumAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a number atom." )
		]
		public NumAtom() {
			mAtom = NAtom.NewFromType( AtomType.Num );}

		/// <summary>
		/// Create a NumAtom from an integer.
		/// </summary>
		/// <param name="value">The integer value of the number.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a number atom from an integer." )
		]
		public NumAtom( int value ) {
			mAtom = NAtom.NewFromType( AtomType.Num );
			mAtom.set_PropInt32( AtomMethod.IntValue, 0, value );
			System.GC.KeepAlive(this);}

		/// <summary>
		/// Create a NumAtom from a floating point value.
		/// </summary>
		/// <param name="value">The floating point value of the number.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a number atom from a floating point value." )
		]
		public NumAtom( double value ) {
			mAtom = NAtom.NewFromType( AtomType.Num );
			mAtom.set_PropDouble( AtomMethod.DblValue, 0, value );
			System.GC.KeepAlive(this);}

		/// <summary>
		/// The integer value of the number.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The integer value of the number." )
		]
		public int Num {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32( AtomMethod.IntValue, 0 ) );}
			set {
				mAtom.set_PropInt32( AtomMethod.IntValue, 0, value );
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// The floating point value of the number.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The floating point value of the number." )
		]
		public double Real {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropDouble( AtomMethod.DblValue, 0 ) );}
			set {
				mAtom.set_PropDouble( AtomMethod.DblValue, 0, value );
				System.GC.KeepAlive(this);}}}
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "An atom which references an IndirectObject." )
	]
	public sealed class RefAtom : Atom {
		internal RefAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Create a RefAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a reference atom." )
		]
		public RefAtom() {
			mAtom = NAtom.NewFromType( AtomType.Ref );}

		/// <summary>
		/// Create a RefAtom pointing to a IndirectObject.
		/// </summary>
		/// <param name="value">The IndirectObject that should be referenced.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a reference atom pointing to a IndirectObject." )
		]
		public RefAtom( IndirectObject value ) {
			mAtom = NAtom.NewFromType( AtomType.Ref );
			// A null object leaves a reference with ID and Gen at whatever NewFromType gives.
			// Assign below has no null check and throws on null.
			if( value != null ) {
				mAtom.set_PropInt32( AtomMethod.RefID, 0, value.ID );
				mAtom.set_PropInt32( AtomMethod.RefGen, 0, value.Gen );}
			System.GC.KeepAlive(this);}

		/// <summary>
		/// The ID of the referenced IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The ID of the referenced IndirectObject." )
		]
		public int ID {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32( AtomMethod.RefID, 0 ) );}
			set {
				mAtom.set_PropInt32( AtomMethod.RefID, 0, value );
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// The Generation of the referenced IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The generation of the referenced IndirectObject." )
		]
		public int Gen {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32( AtomMethod.RefGen, 0 ) );}
			set {
				mAtom.set_PropInt32( AtomMethod.RefGen, 0, value );
				System.GC.KeepAlive(this);}}

		/// <summary>
		/// Assign an IndirectObject to a RefAtom.
		/// </summary>
		/// <param name="value">The IndirectObject that should be referenced.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Set the IndirectObject that the reference should point to." )
		]
		public void Assign( IndirectObject value ) {
			mAtom.set_PropInt32( AtomMethod.RefID, 0, value.ID );
			mAtom.set_PropInt32( AtomMethod.RefGen, 0, value.Gen );
			System.GC.KeepAlive(this);}

		/// <summary>
		/// Resolve this reference to an IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Get the IndirectObject that the reference is pointing to." )
		]
		public IndirectObject Resolve(ObjectSoup objects) {
			// Follows a chain of references until it reaches an object whose atom is not a
			// RefAtom. The loop is capped at 20 hops, so a cycle of references ends after 20
			// lookups instead of looping forever. When the cap is hit, the object from the last
			// lookup is returned even if its atom is still a reference.
			Atom a = this;
			IndirectObject io = null;
			// With no soup there is nothing to look up, so the result is null.
			if (objects != null) {
				int i;
				for (i = 0; i < 20 ; i++) 
				{
					if (!(a is RefAtom)) break;
					io = objects[((RefAtom) a).ID];
					// A missing ID stops the walk and returns null, so one broken link anywhere in
					// the chain makes the whole resolve return null, not the last object found.
					// Only ID is used for the lookup; Gen is never compared.
					if (io == null) break;
					a = io.Atom;
				}
			}
			return io;}}
	/// <summary>
	/// The Atom is the fundamental data type of the PDF file format.
	/// </summary>
	/// <remarks>
	/// Atoms appear within the Trailer, within Compressed Objects, or within Indirect Objects.
	/// </remarks>
	[System.ComponentModel.Category( "Component" ),
	System.ComponentModel.Description( "An atom representing a textual value." )
	]
	public sealed class StringAtom : Atom {
		internal StringAtom( NAtom inAtom ) : base( inAtom ) {}

		/// <summary>
		/// Create a StringAtom.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a string atom." )
		]
		public StringAtom() {
			mAtom = NAtom.NewFromType( AtomType.String );}

		/// <summary>
		/// Create a StringAtom from a string.
		/// </summary>
		/// <param name="value">The text of the string.</param>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "Create a string atom from a string." )
		]
		public StringAtom( string value ) {
			mAtom = NAtom.NewFromType( AtomType.String );
			mAtom.set_PropString( AtomMethod.Text, 0, value );
			System.GC.KeepAlive(this);}

		/// <summary>
		/// The text of the string.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description( "The text of the string." )
		]
		public string Text {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropString( AtomMethod.Text, 0 ) );}
			set {
				mAtom.set_PropString( AtomMethod.Text, 0, value );
				System.GC.KeepAlive(this);}}
	}
}
