using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Atoms
{
	/// <summary>An Atom containing an array of other Atoms.</summary>
	[Category("Component"), Description("An Atom containing an array of other Atoms.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class ArrayAtom
		: Atom, System.Collections.Generic.IList<Atom>, System.Collections.IList, IEquatable<ArrayAtom>, IComparable<ArrayAtom>
	{
		internal ArrayAtom( NAtom inAtom ) : base( inAtom ) {}

		#region Constructors...
		/// <summary>ArrayAtom constructor.</summary>
		[Category("Settings"), Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			mAtom = NAtom.NewFromType( AtomType.Array );
		}

		[Category("Settings"), Description("Create an ArrayAtom from a XRect representation.")]
		public static ArrayAtom FromXRect( XRect value )
		{
			// Parses the rectangle's string form wrapped in brackets. The result is null if the
			// text does not parse as an array.
			return Atom.FromString( "[" + value.ToString() + "]" ) as ArrayAtom;
		}

		[Category("Settings"), Description("Create an ArrayAtom from a XTransform representation.")]
		public static ArrayAtom FromXTransform( XTransform value )
		{
			return Atom.FromString( "[" + value.ToString() + "]" ) as ArrayAtom;
		}

		/// <summary>Create an array of Atoms from a string containing a sequence of PDF objects.</summary> 
		/// <param name="value">A string (e.g. "/Type/Page/Resources &lt;&lt; /XObject &lt;&lt; /X2 12 0 R&gt;&gt;&gt;&gt;").</param>
		/// <returns>An ArrayAtom (e.g. "[/Type /Page /Resources  &lt;&lt; /XObject  &lt;&lt; /X2 12 0 R&gt;&gt;&gt;&gt;]").</returns>
		[Category("Settings"), Description("Create an array of Atoms from a string containing a sequence of PDF objects.")]
		public static ArrayAtom FromContentStream( string value )
		{
			return FromContentStream( ObjectUtils.ContentStreamToBytes( value ) );
		}
		
		/// <summary>Create an array of Atoms from a byte array containing a sequence of PDF objects.</summary> 
		/// <param name="value">A byte array representation of a string (e.g. "/Type/Page/Resources &lt;&lt; /XObject &lt;&lt; /X2 12 0 R&gt;&gt;&gt;&gt;"). </param>
		/// <returns>An ArrayAtom.</returns>
		[Category("Settings"), Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
		public static ArrayAtom FromContentStream( byte[] value )
		{
			// A parsed content stream is flagged as such, and serialization breaks lines every 20
			// items.
			ArrayAtom a = (ArrayAtom) Atom.CreateFromIntPtr( NAtom.NewArrayFromStream( value, value.Length ) );
			a.IsContentStream = true;
			a.ItemsPerLine = 20;
			return a;
		}

		/// <summary>Create an array of Atoms from a byte array containing a sequence of PDF objects.</summary> 
		/// <param name="value">A byte array representation of a string (e.g. "/Type/Page/Resources &lt;&lt; /XObject &lt;&lt; /X2 12 0 R&gt;&gt;&gt;&gt;"). </param>
		/// <param name="offsets">An array of offsets that represent where each atom was found in the value array.</param>
		/// <returns>An ArrayAtom.</returns>
		[Category("Settings"), Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
		public static ArrayAtom FromContentStream( byte[] value, out IList<int> offsets )
		{
			ArrayAtom a = (ArrayAtom) Atom.CreateFromIntPtr( NAtom.NewArrayFromStream( value, value.Length, out offsets ) );
			a.IsContentStream = true;
			a.ItemsPerLine = 20;
			return a;
		}

		internal static ArrayAtom FromContentLayer( StreamObject layer ) {
			IList<int> offsets;
			return FromContentLayer( layer, false, out offsets );
		}

		internal static ArrayAtom FromContentLayer( StreamObject layer, out IList<int> offsets ) {
			return FromContentLayer( layer, true, out offsets );
		}

		static ArrayAtom FromContentLayer( StreamObject layer, bool wantOffsets, out IList<int> offsets ) {
			string error = null;
			NAtom atom;
			if ( wantOffsets ) {
				atom = NAtom.NewArrayFromLayers( new IntPtr[] { layer.mIndirectObject.P }, 1, out offsets, out error );
			} else {
				offsets = null;
				atom = NAtom.NewArrayFromLayers( new IntPtr[] { layer.mIndirectObject.P }, 1, out error );
			}
			// Keeps the layer, and so its native indirect object, reachable until the native call
			// has finished with the pointer taken from it.
			GC.KeepAlive( layer );
			// A native error takes precedence over the result and is raised as a PDFException. A
			// null native atom without an error yields null, not an empty array.
			if ( error!=null ) {
				throw PDFException.Create( error );
			}
			if ( atom.IsNull ) {
				return null;
			}
			ArrayAtom result = (ArrayAtom) Atom.CreateFromIntPtr( atom );
			result.IsContentStream = true;
			result.ItemsPerLine = 20;
			return result;
		}

		internal static ArrayAtom FromContentLayers( IList<StreamObject> layers ) {
			IList<int> offsets;
			return FromContentLayers( layers, false, out offsets );
		}

		internal static ArrayAtom FromContentLayers( IList<StreamObject> layers, out IList<int> offsets ) {
			return FromContentLayers( layers, true, out offsets );
		}
		static ArrayAtom FromContentLayers( IList<StreamObject> layers, bool wantOffsets, out IList<int> offsets ) {
			IntPtr[] pointers = null;
			// A null list becomes a null pointer array with a count of 0.
			if ( layers!=null ) {
				pointers = new IntPtr[layers.Count];
				for ( int i = 0; i<layers.Count; i++ ) {
					StreamObject so = layers[i];
					if ( so==null ) {
						throw new Exception( "Invalid layers contain null objects." );
					}
					// Raw native pointers are passed, so the list must stay reachable until after
					// the native call; the KeepAlive below does this.
					pointers[i] = so.mIndirectObject.P;
				}
			}
			string error = null;
			NAtom atom;
			if ( wantOffsets ) {
				atom = NAtom.NewArrayFromLayers( pointers, layers==null ? 0 : layers.Count, out offsets, out error );
			} else {
				offsets = null;
				atom = NAtom.NewArrayFromLayers( pointers, layers==null ? 0 : layers.Count, out error );
			}
			GC.KeepAlive( layers );
			if ( error!=null ) {
				throw PDFException.Create( error );
			}
			if ( atom.IsNull ) {
				return null;
			}
			ArrayAtom result = (ArrayAtom) Atom.CreateFromIntPtr( atom );
			result.IsContentStream = true;
			result.ItemsPerLine = 20;
			return result;
		}

		/// <summary>Create an array of NameAtoms from an array containing a list of strings.</summary> 
		/// <param name="items">A list of names (e.g. "A","B").</param>
		/// <returns>An ArrayAtom (e.g. "[/A /B]").</returns>
		[Category("Settings"), Description("Create an array of NameAtoms from an array containing a list of strings.")]
		public static ArrayAtom FromNames( IList<string> items )
		{
			if ( items == null ) return null;
			ArrayAtom a = new ArrayAtom();
			foreach ( string s in items ) {
				a.Add( new NameAtom( s ) );
			}
			return a;
		}
		
		/// <summary>Create an array of StringAtoms from an array containing a list of strings.</summary> 
		/// <param name="items">A list of strings (e.g. "A","B").</param>
		/// <returns>An ArrayAtom (e.g. "[(A) (B)]").</returns>
		[Category("Settings"), Description("Create an array of StringAtoms from an array containing a list of strings.")]
		public static ArrayAtom FromStrings( IList<string> items )
		{
			if ( items == null ) return null;
			ArrayAtom a = new ArrayAtom();
			foreach ( string s in items ) {
				a.Add( new StringAtom( s ) );
			}
			return a;
		}
		
		/// <summary>Create an array of NumAtoms from an array containing a list of integers.</summary>
		/// <param name="items">A list of integers (e.g. 1,2).</param>
		/// <returns>An ArrayAtom (e.g. [1 2]).</returns>
		[Category("Settings"), Description("Create an array of NumAtoms from an array containing a list of integers.")]
		public static ArrayAtom FromNums( IList<int> items )
		{
			if ( items == null ) return null;
			ArrayAtom a = new ArrayAtom();
			foreach ( int i in items ) {
				a.Add( new NumAtom( i ) );
			}
			return a;
		}

		/// <summary>Create an array of NumAtoms from an array containing a list of doubles.</summary>
		/// <param name="items">A list of doubles (e.g. 1.1,2.2).</param>
		/// <returns>An ArrayAtom (e.g. [1.1 2.2]).</returns>
		[Category("Settings"), Description("Create an array of NumAtoms from an array containing a list of doubles.")]
		public static ArrayAtom FromNums( IList<double> items )
		{
			if ( items == null ) return null;
			ArrayAtom a = new ArrayAtom();
			foreach ( double d in items ) {
				a.Add( new NumAtom( d ) );
			}
			return a;
		}
		#endregion

		#region Properties...
		/// <summary>The number of Atoms in the array.</summary>
		[Category("Settings"), Description("The number of Atoms in the array.")]
		public int Count
		{
			get
			{
				return XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) );
			}
		}

		internal ReadOnlyCollection<Atom> Items
		{
			get
			{
				return new ReadOnlyCollection<Atom>( this );
			}
		}
		#endregion

		#region Collection methods...
		/// <summary>Copies the Atoms into an array.</summary>
		[Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo( Atom[] array, int index )
		{
			// Copies Count items starting at array[index]. The array must have room for them, or
			// SetValue throws.
			for ( int i = Count, j = 0; j<i; j++ ) {
				array.SetValue( this[j], index );
				index++;
			}
		}
		
		/// <summary>Gets or sets the Atom at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the Atom at the specified index.")]
		public Atom this[int index]
		{
			get
			{
				NAtom pA = mAtom.get_PropAtom( AtomMethod.Item, index );
				GC.KeepAlive( this );
				// A null native atom means the index is outside 0..Count-1.
				if ( pA.IsNull ) {
					throw new ArgumentOutOfRangeException();
				}
				// Items read from a content-stream array are created with the content-stream flag
				// passed through twice.
				bool isContent = this.IsContentStream;
				return Atom.CreateFromIntPtr( pA, isContent, isContent );
			}
			set
			{
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				// GetInsertable may return a different Atom than the one passed in, so the
				// returned atom is the one stored and kept alive.
				value = Atom.GetInsertable( value );
				mAtom.set_PropAtom( AtomMethod.Item, index, value.mAtom );
				GC.KeepAlive( this );
				GC.KeepAlive( value );
			}
		}
		
		/// <summary>Gets or sets the integer at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the integer at the specified index.")]
		public int this[int index, int def]
		{
			get
			{
				// The native getter signals "not an integer" with int.MinValue. A stored value
				// equal to int.MinValue therefore also returns def.
				int i = mAtom.get_PropInt32( AtomMethod.Integers, index );
				GC.KeepAlive( this );
				if ( i != int.MinValue ) return i;
				return def;
			}
			set
			{
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				mAtom.set_PropInt32( AtomMethod.Integers, index, value );
				GC.KeepAlive( this );
			}
		}
		
		/// <summary>Gets or sets the double at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the double at the specified index.")]
		public double this[int index, double def]
		{
			get
			{
				// double.MaxValue is the not-a-number-item sentinel, so a stored double.MaxValue
				// reads back as def.
				double d = mAtom.get_PropDouble( AtomMethod.Doubles, index );
				GC.KeepAlive( this );
				if ( d != double.MaxValue ) return d;
				return def;
			}
			set
			{
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				mAtom.set_PropDouble( AtomMethod.Doubles, index, value );
				GC.KeepAlive( this );
			}
		}
		
		/// <summary>Gets or sets the string at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the string at the specified index.")]
		public string this[int index, string def] {
			get {
				string s = mAtom.get_PropString( AtomMethod.Strings, index );
				System.GC.KeepAlive( this );
				// kNoString is compared by reference identity here, which marks an item that is
				// not a string.
				if ( s != ObjectUtils.kNoString ) return s;
				return def;
			}
			set
			{
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				mAtom.set_PropString( AtomMethod.Strings, index, value );
				GC.KeepAlive( this );
			}
		}

		/// <summary>Gets or sets the name at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the name at the specified index.")]
		public string this[int index, System.Enum def] {
			get {
				string s = mAtom.get_PropString( AtomMethod.Names, index );
				System.GC.KeepAlive( this );
				if ( s != ObjectUtils.kNoString ) return s;
				// The enum default is returned by its ToString name, for example an enum value
				// Page yields "Page".
				return def==null ? null : def.ToString();
			}
			set {
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				mAtom.set_PropString( AtomMethod.Names, index, value );
				GC.KeepAlive( this );
			}
		}
		
		/// <summary>Gets or sets the data at the specified index.</summary>
		[Category("Settings"), Description("Gets or sets the data at the specified index.")]
		public byte[] this[int index, byte[] def]
		{
			get
			{
				// A null result means the item holds no data, so def is returned.
				byte[] bytes = ObjectUtils.GetPropData( mAtom, AtomMethod.Text, index, 0, 0 );
				GC.KeepAlive( this );
				if ( bytes != null ) return bytes;
				return def;
			}
			set
			{
				if ( index < 0 || index >= mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
					throw new ArgumentOutOfRangeException();
				}
				// A null value throws NullReferenceException here, after the range check.
				mAtom.set_PropData( AtomMethod.Text, index, value, value.Length );
				GC.KeepAlive( this );
			}
		}

		/// <summary>Add an Atom to the end of the array.</summary>
		[Category("Settings"), Description("Add an Atom to the end of the array.")]
		public int Add( Atom value )
		{
			value = Atom.GetInsertable( value );
			mAtom.set_PropAtom( AtomMethod.Append, 0, value.mAtom );
			GC.KeepAlive( this );
			GC.KeepAlive( value );
			return Count - 1;
		}

		/// <summary>Add an integer to the end of the array.</summary>
		[Category("Settings"), Description("Add an integer to the end of the array.")]
		public int Add( int value )
		{
			// int.MaxValue as the index means append. The new item's index is returned as Count -
			// 1.
			mAtom.set_PropInt32( AtomMethod.Integers, int.MaxValue, value );
			GC.KeepAlive( this );
			return Count - 1;
		}
		
		/// <summary>Add a double to the end of the array.</summary>
		[Category("Settings"), Description("Add a double to the end of the array.")]
		public int Add( double value )
		{
			mAtom.set_PropDouble( AtomMethod.Doubles, int.MaxValue, value );
			GC.KeepAlive( this );
			return Count - 1;
		}

		/// <summary>Add a string to the end of the array.</summary>
		[Category("Settings"), Description("Add a string to the end of the array.")]
		public int Add( string value )
		{
			mAtom.set_PropString( AtomMethod.Strings, int.MaxValue, value );
			GC.KeepAlive( this );
			return Count - 1;
		}
		
		/// <summary>Removes all Atoms from the array.</summary>
		[Category("Settings"), Description("Removes all Atoms from the array.")]
		public void Clear()
		{
			// Clear runs through a property getter; the returned int is ignored.
			mAtom.get_PropInt32( AtomMethod.ArrayClear, 0 );
			GC.KeepAlive( this );
		}

		/// <summary>Determines whether the array contains a specific Atom.</summary>
		[Category("Settings"), Description("Determines whether the array contains a specific Atom.")]
		public bool Contains( Atom value )
		{
			return IndexOf( value ) >= 0;
		}
		
		/// <summary>Determines the index of a specific Atom.</summary>
		[Category("Settings"), Description("Determines the index of a specific Atom.")]
		public int IndexOf( Atom value )
		{
			if ( value != null ) {
				for ( int i = Count, j = 0; j<i; j++ ) {
					Atom a = this[j];
					// Uses Atom.Equals, so the match is by value, not by reference. A null value
					// never matches.
					if ( a.Equals( value ) ) return j;
				}
			}
			return -1;
		}
		
		/// <summary>Inserts an Atom into the array at the specified position.</summary>
		[Category("Settings"), Description("Inserts an Atom into the array at the specified position.")]
		public void Insert( int index, Atom value )
		{
			// index == Count is allowed and appends.
			if ( index < 0 || index > mAtom.get_PropInt32( AtomMethod.ArrayCount, 0 ) ) {
				throw new ArgumentOutOfRangeException();
			}
			value = Atom.GetInsertable( value );
			mAtom.set_PropAtom( AtomMethod.Insert, index, value.mAtom );
			GC.KeepAlive( this );
			GC.KeepAlive( value );
		}

		/// <summary>Removes an Atom from the array.</summary> 
		/// <returns>true if Atom is successfully removed; otherwise, false. 
		///  This method also returns false if value was not found in the array.</returns>
		[Category("Settings"), Description("Removes an Atom from the array.")]
		public bool Remove( Atom value )
		{
			int ix = IndexOf( value );
			if ( ix < 0 ) return false;
			RemoveAt( ix );
			return true;
		}
		
		/// <summary>Removes an Atom at a specified position from the array.</summary> 
		[Category("Settings"), Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt( int index )
		{
			// Range checking is done natively. A zero result means the index was not removed.
			int result = mAtom.get_PropInt32( AtomMethod.RemoveAt, index );
			GC.KeepAlive( this );
			if ( result == 0 ) {
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>Gets an enumerator for the Collection.</summary> 
		/// <returns>An IEnumerator for the Collection.</returns>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Atom> GetEnumerator()
		{
			return new ArrayAtomEnumerator( this );
		}
		#endregion

		#region ICollection<Atom> Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.Generic.ICollection<Atom>.IsReadOnly { get { return false; } }
		void System.Collections.Generic.ICollection<Atom>.Add( Atom value ) { Add( value ); }
		#endregion

		#region IList Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsReadOnly { get { return false; } }
		object System.Collections.IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (Atom) value; }
		}
		int System.Collections.IList.Add( object value ) { return Add( (Atom) value ); }
		bool System.Collections.IList.Contains( object value ) {
			// Non-Atom values are never contained. A null value is passed on and yields false.
			if ( value != null && (!(value is Atom) )) return false;
			return Contains( (Atom) value );
		}
		int System.Collections.IList.IndexOf( object value ) {
			if ( value != null && (!(value is Atom) )) return -1;
			return IndexOf( (Atom) value );
		}

		void System.Collections.IList.Insert( int index, object value ) {
			Insert( index, (Atom) value );
		}

		void System.Collections.IList.Remove( object value ) {
			// Non-Atom values are ignored silently, as IList.Remove allows.
			if ( value==null || (value is Atom) ) {
				Remove( (Atom) value );
			}
		}
		#endregion

		#region ICollection Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(System.Array array, int index) {
			for ( int i = Count, j = 0; j<i; j++ ) {
				array.SetValue( this[j], index );
				index++;
			}
		}
		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
		#endregion

		#region More methods...
		/// <summary>Test whether the two ArrayAtoms are the same.</summary>
		[Category("Settings"), Description("Test whether the two ArrayAtoms are the same.")]
		public bool Equals( ArrayAtom other ) { return base.Equals( (Atom) other ); }
		public int CompareTo( ArrayAtom other ) { return base.CompareTo( other );  }

		public void InsertRange( int index, ArrayAtom array )
		{
			if ( array == null ) {
				throw new ArgumentNullException();
			}
			if ( index < 0 || index > Count ) {
				throw new ArgumentOutOfRangeException();
			}
			mAtom.InsertRange( index, array.mAtom, 0, array.Count );
			GC.KeepAlive( this );
			GC.KeepAlive( array );
		}

		public void InsertRange( int index, System.Collections.Generic.ICollection<Atom> collection ) {
			// An ArrayAtom source is copied natively in one InsertRange call, and the null check
			// is not needed before this cast because as yields null.
			ArrayAtom aa = collection as ArrayAtom;
			if ( aa!=null ) {
				InsertRange( index, aa );
				return;
			}
			if ( collection == null ) {
				throw new ArgumentNullException();
			}
			if ( index < 0 || index > Count ) {
				throw new ArgumentOutOfRangeException();
			}
			int j;
			int T = collection.Count;
			// An empty or negative-count collection inserts nothing and is not an error.
			if ( T <= 0 ) return;
			j = 0;
			System.Collections.Generic.IList<Atom> a = collection as System.Collections.Generic.IList<Atom>;
			// A single item goes through Insert, which skips reserving a range.
			if ( T == 1 ) {
				if ( a != null ) {
					Insert( index, a[0] );
					return;
				}
				Atom aT;
				using ( System.Collections.Generic.IEnumerator<Atom> e = collection.GetEnumerator() ) {
					if ( e.MoveNext() ) {
						aT = e.Current;
						if ( !e.MoveNext() ) {
							Insert( index, aT );
							return;
						}
					}
				}
			} else {
				// Reserve T empty slots in one native call. The return value must equal index + T,
				// so any shortfall is treated as an allocation failure before anything is written.
				if ( mAtom.AllocateRange( index, T ) != ( index + T ) ) {
					throw new OutOfMemoryException();
				}
				try {
					if ( a != null ) {
						for ( ; j < T; j++ ) {
							Atom aT = Atom.GetInsertable( a[j] );
							mAtom.set_PropAtom( AtomMethod.Item, index + j, aT.mAtom );
							System.GC.KeepAlive( aT );
						}
					} else {
						foreach ( Atom aT in collection ) {
							// The enumerator yielded more items than Count reported. Bumping j
							// past T makes j != T, which triggers the rollback below and the
							// ArgumentException.
							if ( j >= T ) {
								j++;
								break;
							}
							Atom aV = Atom.GetInsertable( aT );
							mAtom.set_PropAtom( AtomMethod.Item, index + j, aV.mAtom );
							System.GC.KeepAlive( aV );
							j++;
						}
					}
				} finally {
					// If fewer than T items were written (an exception, or an enumerated count
					// that differs from Count), the whole reserved block of T slots is removed so
					// the array keeps its prior contents and length.
					if ( j != T ) mAtom.set_PropInt32( AtomMethod.RemoveRange, index, T );
				}
			}
			// This also fires when T == 1 and a non-IList enumerator yields zero or several items.
			// No slot was reserved in that branch, so nothing needs rolling back.
			if ( j != T ) throw new ArgumentException( "Collection was modified during insertion.", "collection" );
		}

		public void AddRange( ArrayAtom array ) { InsertRange( Count, array ); }
		public void AddRange( System.Collections.Generic.ICollection<Atom> collection ) { InsertRange( Count, collection ); }

		public ArrayAtom GetRange( int index, int count )
		{
			if ( index<0 || count<0 ) throw new ArgumentOutOfRangeException();
			// index + count must not pass Count. For example, with Count 5, GetRange(3,2) is
			// allowed and GetRange(3,3) throws. The copy is made natively.
			if ( index+count>Count ) throw new ArgumentException();
			ArrayAtom result = new ArrayAtom();
			result.mAtom.InsertRange( 0, mAtom, index, count );
			GC.KeepAlive( this );
			return result;
		}

		public void RemoveRange( int index, int count )
		{
			if ( index<0 || count<0 ) throw new ArgumentOutOfRangeException();
			if ( index+count>Count ) throw new ArgumentException();
			mAtom.set_PropInt32( AtomMethod.RemoveRange, index, count );
			GC.KeepAlive( this );
		}

		/// <summary>The string representation of the Atom as it would appear in a PDF.</summary> 
		[Category("Settings"), Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString( string format ) {
			// A format containing 'n' followed by digits, for example "n3", passes that number to
			// native serialization. Otherwise 0 is passed. Case is ignored.
			int sectionCount = 0;
			if ( format != null ) {
				format = format.ToLowerInvariant();
				int iN = format.IndexOf( 'n' );
				if ( iN >= 0 ) {
					iN++;
					int nLength = 0;
					for ( int i = iN; i < format.Length; i++ ) {
						if ( !Char.IsDigit( format[i] ) ) {
							break;
						}
						nLength++;
					}
					if ( nLength > 0 ) {
						int sectionIndex;
						// TryParse fails on digit runs too large for int, so the value stays 0.
						if ( Int32.TryParse( format.Substring( iN, nLength ), out sectionIndex ) ) {
							sectionCount = sectionIndex;
						}
					}
				}
			}
			return XUtils.KeepAlive( this, mAtom.get_PropString( AtomMethod._ToString, sectionCount ) );
		}
		#endregion

		#region Internal properties...
		/// <summary>Determines whether the ArrayAtom represents a content stream or not.</summary>
		[Category("Settings"), Description("Determines whether the ArrayAtom represents a content stream or not.")]
		public bool IsContentStream
		{
			get
			{
				return XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.IsContentStream, 0 ) ) != 0;
			}
			set
			{
				mAtom.set_PropInt32(AtomMethod.IsContentStream, 0, value ? 1 : 0);
				GC.KeepAlive(this);
			}
		}

		/// <summary>Determines the number of items that will be output per line when serializing an array.</summary>
		[Category("Settings"), Description("Determines the number of items that will be output per line when serializing an array.")]
		public int ItemsPerLine
		{
			get
			{
				return XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.ItemsPerLine, 0 ) );
			}
			set
			{
				mAtom.set_PropInt32(AtomMethod.ItemsPerLine, 0, value);
				GC.KeepAlive(this);
			}
		}
		#endregion
	}

	internal sealed class ArrayAtomEnumerator : IEnumerator<Atom> {
		#region Generic Enumerator members...
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ArrayAtom mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Atom mCurrentPage;

		public ArrayAtomEnumerator( ArrayAtom col )
		{
			mCollection = col;
			mIndex = -1;
			// The count is captured once. MoveNext throws if Count changes, which catches
			// insertions and removals but not in-place replacement.
			mCount = mCollection.Count;
			mCurrentPage = null;
		}
		#endregion
	
		#region IDisposable Members
		void System.IDisposable.Dispose()
		{
		}
		#endregion

		#region IEnumerator<Atom> Members
		/// <summary>Current Property.</summary>
		public Atom Current
		{
			get
			{
				// Current throws before the first MoveNext, after the end, and after Reset.
				if ( mCurrentPage == null ) {
					throw new InvalidOperationException();
				}
				return mCurrentPage;
			}
		}
		#endregion
		
		#region IEnumerator Members
		/// <summary>Current Property.</summary>
		object System.Collections.IEnumerator.Current 
		{
			get
			{
				return this.Current;
			}
		}
		
		/// <summary>MoveNext method.</summary>
		public bool MoveNext()
		{
			mIndex++;
			mCurrentPage = null;
			// The count is checked before the bounds, so a modified array throws even after the
			// last item.
			if ( mCount != mCollection.Count ) {
				throw new InvalidOperationException();
			}
			if ( mIndex < 0 || mIndex >= mCount ) return false;
			mCurrentPage = mCollection[mIndex];
			return true;
		}
		
		/// <summary>Reset method.</summary>
		public void Reset()
		{
			mIndex = -1;
			mCurrentPage = null;
		}
		#endregion
	}
}
