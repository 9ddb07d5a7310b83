/*
 * Wraps native PDF object handles in managed classes and lets those objects read, write and
 * resolve values inside the PDF object collection (the soup) they belong to. IndirectObjectFactory
 * inspects each native object's type and picks the managed subclass that wraps it. Each
 * IndirectObject holds the native handle plus an optional soup reference; without the soup,
 * reference resolution and linking degrade to null results or exceptions. Most members call
 * GC.KeepAlive after touching the handle so the finalizer, which deletes it, cannot run mid-call.
 * Typed nullable helpers read and write values through string paths via GetInfo and SetInfo, an
 * enumerator walks the soup by index, and Layer adds a bounds rectangle.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;

namespace WebAlvetor.ABCpdf9.Objects
{
////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// A PDF Indirect Object.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A PDF Indirect Object.")]
	public class IndirectObject : System.ICloneable, System.IDisposable
	{
		// native
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal NIndirectObject mIndirectObject;

		// reference to doc to allow resolution
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal ObjectSoup mObjects;
		
		// construct IndirectObject given a native IndirectObject
		internal IndirectObject( NIndirectObject inIndirectObject, ObjectSoup objects )
		{
			// Dispose and the finalizer call Delete on this handle, so the wrapper takes over
			// ownership of the native object it is given.
			mIndirectObject = inIndirectObject;
			// May be null, in which case Resolve passes only non-reference atoms through,
			// ResolveRef, ResolveObj and Doc return null, and AddIndirectObject throws.
			mObjects = objects;
			// Keeps the wrapper reachable up to this point so its finalizer cannot delete the
			// native handle while a native call on it is still running; the same pattern follows
			// native access throughout the class.
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Chains with a null soup, so the result is detached from any Doc.
		/// </summary>
		internal IndirectObject( string value ) : this( value, null ) {}
		internal IndirectObject( string value, ObjectSoup objects )
		{
			mIndirectObject = NIndirectObject.NewFromString( value );
			mObjects = objects;
			GC.KeepAlive( this );
		}

		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IndirectObject constructor.")]
		public IndirectObject() 
		{
			mIndirectObject = NIndirectObject.NewFromString( null );
			mObjects = null;
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		/// <param name="value">
		/// The value to use for the string.
		/// </param>
		/// <returns>
		/// The constructed object.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString( string value )
		{
			// Unlike the constructors, this goes through the factory, so the result may be a
			// subclass such as Page or StreamObject that matches the parsed type; it has no soup
			// attached.
			return IndirectObjectFactory.Create( NIndirectObject.NewFromString( value ), null );
		}

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IndirectObject destructor.")]
		~IndirectObject()
		{
			// The finalizer passes false, but Dispose(bool) deletes the native handle whatever the
			// flag, so an undisposed object still releases it here.
			Dispose( false );
		}

		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="obj">
		/// The other IndirectObject.
		/// </param>
		/// <returns>
		/// Whether the two are the same.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals( object obj )
		{
			// Runtime types must match exactly, so a Page and a plain IndirectObject are never
			// equal even when wrapping the same native object.
			if ( ( null == obj ) || ( GetType() != obj.GetType() ) )
			{
				return false; // can't be equal
			}

			IndirectObject io = (IndirectObject)obj;
			// Equality is decided natively on the two handles; GetHashCode also comes from the
			// native side, and the two must agree for dictionary and set use.
			var ret = NIndirectObject.NativeSame( mIndirectObject, io.mIndirectObject );
			GC.KeepAlive( this );
			GC.KeepAlive( io );
			return ret;
		}

		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		/// <returns>
		/// A deep copy of the current IndirectObject.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			// The native object is cloned and wrapped with a null soup, so the copy is detached:
			// Doc returns null and references inside it cannot be resolved through it.
			var ret = IndirectObjectFactory.Copy( mIndirectObject );
			GC.KeepAlive( this );
			return ret;
		}

		internal IndirectObject Transcode()
		{
			// The result keeps this object's soup, and is null when native transcoding yields a
			// null or minus-one handle.
			var ret = IndirectObjectFactory.Transcode( mIndirectObject, mObjects );
			GC.KeepAlive( this );
			return ret;
		}

		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		/// <returns>
		/// A hash code for the IndirectObject.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			return XUtils.KeepAlive( this, mIndirectObject.Hash );
		}

		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		/// <returns>
		/// The string representation of the IndirectObject.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The string representation of the IndirectObject.")]
		public override String ToString()
		{
			// The text comes from the native Value property at index 0.
			return XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.Value, 0 ) );
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			Dispose( true );
			// The native object is already deleted, so the finalizer has nothing left to do.
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		/// <param name="disposing">
		/// Whether we are disposing.
		/// </param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose( bool disposing )
		{
			// must do!
			if ( false == mIndirectObject.IsNull )
			{
				// call native destructor!
				mIndirectObject.Delete();
				// Replaces the deleted handle with a default value, so a later Dispose tests
				// IsNull on that value rather than on the deleted handle.
				mIndirectObject = new NIndirectObject();
			}
			GC.KeepAlive( this );
		}

		internal static bool NativeSame( IndirectObject v0, IndirectObject v1 )
		{
			// Two nulls count as the same, one null as different, and otherwise the native
			// comparison decides.
			var ret = null == v0 
				? null == v1 
				: null != v1 && NIndirectObject.NativeSame( v0.mIndirectObject, v1.mIndirectObject );
			GC.KeepAlive( v0 );
			GC.KeepAlive( v1 );
			return ret;
		}
		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The ID of the PDF object.")]
		public int ID
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.ID ); }
		}

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Generation of the PDF object.")]
		public int Gen
		{
			get { return XUtils.KeepAlive( this, mIndirectObject.Gen ); }
		}

		/// <summary>
		/// The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
		public int Revision
		{
			// Read through the generic integer property getter rather than a dedicated native
			// accessor.
			get { return XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Revision, 0 ) ); }
		}

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			// The native value is offset by 10 from the public one: a stored 17 reads as 7, and
			// setting 4 stores 14.
			get { return XUtils.KeepAlive( this, mIndirectObject.Version ) - 10; }
			set { mIndirectObject.Version = value + 10; GC.KeepAlive( this );  }
		}
		
		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel
		{
			get 
			{ 
				int version = 0;
				int level = 0;
				// A false return means no extension level is recorded, and the getter then returns
				// null.
				if ( false == mIndirectObject.get_AdbeExtLevel( ref version, ref level ) )
				{
					return null;
				}
				GC.KeepAlive( this );
				// The version is shifted by the same offset of 10 used by Version; the level is
				// returned unchanged.
				return new int[]{ version - 10, level }; 
			}
			set 
			{ 
				if ( value == null )
				{
					// Null clears the setting by passing 0 and int.MinValue to the native side.
					mIndirectObject.set_AdbeExtLevel( 0, int.MinValue );
				}
				else if ( ( 2 <= value.Length ) && ( value[ 0 ] > 0 ) && ( value[ 1 ] >= 0 ) )
				{
					mIndirectObject.set_AdbeExtLevel( value[ 0 ] + 10, value[ 1 ] );
				}
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the IndirectObject is currently alive.")]
		public bool Alive
		{
			// The native flag is an integer, and any nonzero value means alive.
			get { return XUtils.KeepAlive(this, mIndirectObject.Alive ) != 0; }
		}

		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			// A new Atom wrapper is created from the native pointer on every read.
			get { return Atom.CreateFromIntPtr( XUtils.KeepAlive( this, mIndirectObject.get_Atom() ) ); }
			set
			{
				if ( false == Equals( value ) )
				{
					// What gets stored is the insertable form returned by GetInsertable, which may
					// be a different atom from the one assigned.
					value = value.GetInsertable();
					mIndirectObject.set_Atom( value.mAtom );
					GC.KeepAlive( this );
					GC.KeepAlive( value );
				}
			}
		}

		///<inheritdoc cref="Clone"/>
		object System.ICloneable.Clone() { return Clone(); }


		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		/// <param name="atom">
		/// The atom to resolve.
		/// </param>
		/// <returns>
		/// The final Atom.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve( Atom atom )
		{
			if ( null == mObjects )
			{
				// Without a soup there is nothing to look references up in, so a RefAtom gives
				// null and any other atom is returned unchanged.
				return atom is RefAtom ? null : atom;
			}
			return mObjects.Resolve( atom );
		}

		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		/// <param name="atom">
		/// The atom to resolve.
		/// </param>
		/// <returns>
		/// The final RefAtom.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef( Atom atom )
		{
			if ( null == mObjects )
			{
				// Detached objects cannot follow references.
				return null;
			}
			return mObjects.ResolveRef( atom );
		}
		
		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		/// <param name="atom">
		/// The atom to resolve.
		/// </param>
		/// <returns>
		/// The final IndirectObject.
		/// </returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj( Atom atom )
		{
			if ( null == mObjects )
			{
				return null;
			}
			return mObjects.ResolveObject( atom );
		}

		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Doc containing this IndirectObject.")]
		public Doc Doc
		{
			get
			{
				// Null for detached objects such as clones or results of FromString.
				if ( null == mObjects )
				{
					return null;
				}
				return mObjects.Doc;
			}
		}

		internal static IndirectObject[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return MakeArray<IndirectObject>( inIDs, inObjects );
		}
		internal static ObjT[] MakeArray<ObjT>( int[] inIDs, ObjectSoup inObjects ) where ObjT : IndirectObject
		{
			// The output is as long as the input and aligned with it; an ID whose object is
			// missing or not an ObjT gives null. For example, with ObjT as Page, IDs {4, 9} where
			// 9 is a plain object give {Page, null}.
			ObjT[] arr = new ObjT[ inIDs.Length ];
			for ( int i = 0; i != inIDs.Length; i++ )
			{
				var io = inObjects[ inIDs[ i ] ]; 
				arr[ i ] = io as ObjT;
			}
			return arr;
		}

		/// <summary>
		/// Recursively collects the entries of one resource category, such as fonts, for an object
		/// and, depending on the flags, its XObjects, patterns, annotation appearances and parents.
		/// Skip holds the IDs already visited and is shared across the recursion. Set receives
		/// every value found, and map keeps the first value seen for each key.
		/// </summary>
		internal void GetResourcesByType( int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set, IDictionary<string, Atom> map )
		{
			if ( skip.Contains( objWithResID ) )
			{
				return;
			}
			// Marking the ID before recursing means a cycle that leads back here, such as a form
			// XObject referring to itself, stops at the check above.
			skip.Add( objWithResID );

			// The object is fetched by ID from the soup, so it need not be this object, and a soup
			// is required.
			var io = mObjects[ objWithResID ];
			if ( null == io )
			{
				return;
			}

			// gather contents
			DictAtom ro = io.Resolve( Atom.GetItem( io.Atom, Types.Resources ) ) as DictAtom;
			// The object's own entries come first; since map never overwrites, they shadow
			// same-named entries found later in XObjects, patterns, annotations or parents. If a
			// page and one of its forms both define F1, map keeps the page's value.
			DictAtom r = io.Resolve( Atom.GetItem( ro, type ) ) as DictAtom;
			if ( null != r )
			{
				foreach ( var kv in r )
				{
					if ( null != set )
					{
						set.Add( kv.Value );
					}
					if ( null != map && ! map.ContainsKey( kv.Key ) )
					{
						map[ kv.Key ] = kv.Value;
					}
				}
			}
			if ( includeXObj )
			{
				DictAtom cs = io.Resolve( Atom.GetItem( ro, Types.XObject ) ) as DictAtom;
				if ( null != cs )
				{
					foreach ( var kv in cs )
					{
						// Only entries that resolve to indirect objects are followed, because
						// recursion works by object ID.
						var child = io.ResolveObj( kv.Value );
						if ( null != child )
						{
							GetResourcesByType( child.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map );
						}
					}
				}
			}
			if ( includePatterns )
			{
				DictAtom cs = io.Resolve( Atom.GetItem( ro, Types.Pattern ) ) as DictAtom;
				if ( null != cs )
				{
					foreach ( var kv in cs )
					{
						var child = io.ResolveObj( kv.Value );
						if ( null != child )
						{
							GetResourcesByType( child.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map );
						}
					}
				}
			}
			if ( includeAnnots )
			{
				// Annotations are read from the object's own dictionary, not from its resources.
				ArrayAtom aa = io.Resolve( Atom.GetItem( io.Atom, Types.Annots ) ) as ArrayAtom;
				if ( null != aa )
				{
					for ( int p = aa.Count, i = 0; i != p ; i++ )
					{
						var annot = io.ResolveObj( aa[ i ] );
						if ( null != annot )
						{
							DictAtom ap = io.Resolve( Atom.GetItem( annot.Atom, Types.AP ) ) as DictAtom;
							if ( null != ap )
							{
								foreach ( var kv in ap )
								{
									// An appearance entry is either a direct reference to an
									// appearance stream, which is recursed into, or a dictionary
									// of appearance states whose referenced streams are each
									// recursed into.
									var child = io.ResolveObj( kv.Value );
									if ( null != child )
									{
										GetResourcesByType( child.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map );
										// A direct stream has been handled, so the
										// state-dictionary check is skipped for this entry.
										continue;
									}
									var dict = io.Resolve( kv.Value ) as DictAtom;
									if ( null != dict )
									{
										foreach ( var kv2 in dict )
										{
											child = io.ResolveObj( kv2.Value );
											if ( null != child )
											{
												GetResourcesByType( child.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map );
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if ( includeParents )
			{
				// Walking up the parent chain reaches tree nodes that may hold inherited
				// resources; skip stops the walk if a Parent loop exists.
				var parent = io.ResolveObj( Atom.GetItem( io.Atom, Types.Parent ) );
				if ( null != parent )
				{
					GetResourcesByType( parent.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map );
				}
			}
		}

		/// <summary>
		/// Links io to this object's soup: a null io passes through, a detached io is added, an io
		/// already in this soup is left alone, and one in another soup throws. Returns io for
		/// chaining.
		/// </summary>
		internal IndirectObject AddIndirectObject( IndirectObject io )
		{
			if ( null != io )
			{
				if ( null == mObjects )
				{
					throw new InvalidOperationException( "Object is not connected to a Doc." );
				}
				if ( null == io.mObjects )
				{
					// add it
					mObjects.Add( io );
				}
				else if ( object.ReferenceEquals( io.mObjects, mObjects ) )
				{
					// do nothing, already added
				}
				else
				{
					throw new InvalidOperationException( "Object is already connected to another Doc." );
				}
			}
			return io;
		}

		internal IndirectObject GetIndirectObject( string path )
		{
			int id;
			// Reads the object ID stored at the path; if the text does not parse as an integer,
			// null is returned.
			if ( Utilities.TryParseInt32( GetInfo( path + ".ID" ), out id ) )
			{
				return mObjects[ id ];
			}
			return null;
		}

		internal void SetIndirectObject( string path, IndirectObject io )
		{
			if ( null == io )
			{
				// Each nullable setter handles null by writing an empty string to the path's
				// ".Position" suffix instead of its typed suffix.
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			// Linking first ensures the ID written below names an object in this document; it
			// throws if io belongs to another one.
			AddIndirectObject( io );
			SetInfo( path + ".ID", io.ID.ToString() );
		}

		internal string GetNullableString( string path )
		{
			// The raw text is read through the ".LF" suffix, and ObjectUtils.GetNullableString
			// decides when it counts as null.
			return ObjectUtils.GetNullableString( GetInfo( path + ".LF" ) );
		}

		internal void SetNullableString( string path, string value )
		{
			if ( null == value )
			{
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			SetInfo( path + ".String", value );
		}

		internal string GetNullableName( string path )
		{
			string ret = GetInfo( path + ".Name" );
			// An empty name is indistinguishable from a missing one, and both give null.
			if ( string.IsNullOrEmpty( ret ) )
			{
				return null;
			}
			return ret;
		}

		internal void SetNullableName( string path, string value )
		{
			if ( null == value )
			{
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			SetInfo( path + ".Name", value );
		}
		
		internal int? GetNullableInt( string path )
		{
			int value;
			// Unparsable or missing text gives null rather than zero.
			if ( Utilities.TryParseInt32( GetInfo( path + ".Int" ), out value ) )
			{
				return value;
			}
			else
			{
				return null;
			}
		}

		internal void SetNullableInt( string path, int? value  )
		{
			if ( null == value )
			{
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			SetInfo( path + ".Double", value.Value.ToString() );
		}
		
		internal DateTime? GetNullableDateTime( string path )
		{
			string str = GetInfo( path + ".Time" );
			if ( string.IsNullOrEmpty( str ) )
			{
				return null;
			}
			var value = Utilities.ParsePdfDate( str, false );
			// ParsePdfDate returns DateTime.MinValue for text it cannot parse, which is treated
			// here as no value.
			if ( DateTime.MinValue == value )
			{
				return null;
			}
			return value;
		}

		internal void SetNullableDateTime( string path, DateTime? value  )
		{
			if ( null == value )
			{
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			SetInfo( path + ".Time", Utilities.FormatPdfDate( value.Value ) );
		}
		
		internal bool? GetNullableBool( string path )
		{
			string value = GetInfo( path + ".KeyB" );
			// Only the exact ordinal strings "B1" and "B0" map to true and false; any other text
			// gives null.
			if ( value.Equals( "B1", StringComparison.Ordinal ) )
			{
				return true;
			}
			else if ( value.Equals( "B0", StringComparison.Ordinal ) )
			{
				return false;
			}
			return null;
		}

		internal void SetNullableBool( string path, bool? value  )
		{
			if ( null == value )
			{
				SetInfo( path + ".Position", string.Empty );
				return;
			}
			SetInfo( path + ".KeyB", value.Value ?  "B1" : "B0" );
		}
		
		internal string GetInfo( string type )
		{
			return XUtils.KeepAlive( this, mIndirectObject.GetInfo( type, null ) );
		}
		
		internal int GetInfoInt( string type )
		{
			int ret;
			// The parse result is ignored, so unparsable text returns whatever TryParseInt32
			// leaves in ret.
			Utilities.TryParseInt32( GetInfo( type ), out ret );
			return ret;
		}
		
		internal DateTime GetInfoDate( string type )
		{
			return GetInfoDate( type, false );
		}
		
		internal DateTime GetInfoDate( string type, bool allowLocal )
		{
			// The single-argument overload passes false for allowLocal.
			return Utilities.ParsePdfDate( GetInfo( type ), allowLocal );
		}
		
		internal void SetInfo( string type, string value )
		{
			mIndirectObject.SetInfo( type, value );
			GC.KeepAlive( this );
		}
		
		internal void SetInfoInt( string type, int info )
		{
			SetInfo( type, info.ToString() );
		}
		
		internal void SetInfoDate( string type, DateTime info )
		{
			// Dates are written in the PDF date format produced by Utilities.FormatPdfDate, which
			// GetInfoDate parses back.
			SetInfo( type, Utilities.FormatPdfDate( info ) );
		}
	}

	/// <summary>
	/// Walks a soup by index from zero up to the count captured at construction, returning the
	/// object at each index.
	/// </summary>
	sealed class IndirectObjectEnumerator : System.Collections.Generic.IEnumerator<IndirectObject>, System.Collections.IEnumerator, System.IDisposable
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		ObjectSoup mCollection;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		int mIndex;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		int mCount;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		IndirectObject mCurrent;

		public IndirectObjectEnumerator( ObjectSoup col )
		{
			mCollection = col;
			mIndex = -1;
			// The snapshot lets MoveNext detect additions or removals made during enumeration.
			mCount = mCollection.Count;
			mCurrent = null;
		}
		
		void System.IDisposable.Dispose()
		{
		}

		/// <summary/>
		public IndirectObject Current  { get { return mCurrent; } }
		object System.Collections.IEnumerator.Current { get { return this.Current; } }
		
		/// <summary/>
		public bool MoveNext()
		{
			mIndex++;
			// Current is cleared before the checks, so it is null once enumeration ends or throws.
			mCurrent = null;
			// Any change in the soup's count since construction throws, including after Reset,
			// because mCount is not refreshed there.
			if ( mCount != mCollection.Count )
			{
				throw new System.InvalidOperationException();
			}
			if ( mIndex < 0 || mIndex >= mCount )
			{
				return false;
			}
			mCurrent = mCollection[ mIndex ];
			return true;
		}
		
		/// <summary/>
		public void Reset()
		{
			// Restarts from the beginning but keeps the original count snapshot.
			mIndex = -1;
			mCurrent = null;
		}
	}

////////////////////////////////////////////////////////////////////////////////

	static class IndirectObjectFactory
	{
		internal static IndirectObject Create( NIndirectObject inIndirectObject, ObjectSoup inObjects )
		{
			// Several native types share the StreamObject wrapper, Gecko and Layer both map to
			// Layer, and EMF maps to ViewLayer.
			switch ( inIndirectObject.TypeEx.Type )
			{
				case ObjectType.Catalog: return new Catalog( inIndirectObject, inObjects );
				case ObjectType.Pages: return new Pages( inIndirectObject, inObjects );
				case ObjectType.Page: return new Page( inIndirectObject, inObjects );
				case ObjectType.Annotation: return new Annotation( inIndirectObject, inObjects ); 
				case ObjectType.Stream: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.Outline: return new Outline( inIndirectObject, inObjects );
				case ObjectType.Font: return new FontObject( inIndirectObject, inObjects );
				case ObjectType.Bookmark: return new Bookmark( inIndirectObject, inObjects );
				case ObjectType.Image: return new ImageLayer( inIndirectObject, inObjects );
				case ObjectType.PixMap: return new PixMap( inIndirectObject, inObjects );
				case ObjectType.Text: return new TextLayer( inIndirectObject, inObjects );
				case ObjectType.Graphic: return new GraphicLayer( inIndirectObject, inObjects );
				case ObjectType.EMF: return new ViewLayer( inIndirectObject, inObjects );
				case ObjectType.Gecko: return new Layer( inIndirectObject, inObjects );
				case ObjectType.Layer: return new Layer( inIndirectObject, inObjects );
				case ObjectType.Grid: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.EPS: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.ColorSpace: return new ColorSpace( inIndirectObject, inObjects );
				case ObjectType.ICCProfile: return new IccProfile( inIndirectObject, inObjects );
				case ObjectType.XRef: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.GraphicsState: return new GraphicsState( inIndirectObject, inObjects );
				case ObjectType.ObjStm: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.FormXObject: return new FormXObject( inIndirectObject, inObjects );
				case ObjectType.TilingPattern: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.StreamShading: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.StreamFunction: return new StreamObject( inIndirectObject, inObjects );
				case ObjectType.EmbeddedFile: return new StreamObject( inIndirectObject, inObjects );
			}
			// Any other type that carries a stream still gets stream support; everything else
			// becomes a plain IndirectObject.
			if ( inIndirectObject.TypeEx.IsStreamObj )
			{
				return new StreamObject( inIndirectObject, inObjects );
			}
			return new IndirectObject( inIndirectObject, inObjects );
		}

		internal static IndirectObject Copy( NIndirectObject inIndirectObject )
		{
			// The clone is wrapped with no soup, which is why Clone returns a detached object.
			return Create( inIndirectObject.Clone(), null );
		}

		internal static IndirectObject Transcode( NIndirectObject inIndirectObject, ObjectSoup inObjects )
		{
			var transcoded = inIndirectObject.Transcode();
			// Null or minus-one handles both signal that transcoding produced nothing.
			if ( transcoded.IsNull || transcoded.IsMinusOne )
			{
				return null;
			}
			return Create( transcoded, inObjects );
		}
	}

////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// A layer of visible content.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A layer of visible content.")]
	public class Layer : StreamObject
	{
		internal Layer( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects ) {}

		/// <summary>
		/// The rect defining the bounds of the visible content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rect defining the bounds of the visible content.")]
		public XRect Rect
		{
			// The bounds come back from the native side as text and are parsed by XRect.
			get { return new XRect( XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.Rect, 0 ) ) ); }
		}

		internal void SetRect( double x, double y, double w, double h )
		{
			ObjectUtils.SetRect( mIndirectObject, x, y, w, h );
			GC.KeepAlive( this );
		}

		internal static Layer[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			// Entries that are missing or not layers become null at their positions.
			return IndirectObject.MakeArray<Layer>( inIDs, inObjects );
		}
	}

////////////////////////////////////////////////////////////////////////////////
}
