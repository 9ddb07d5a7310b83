/*
 * Wraps a native object-soup handle as a list of IndirectObject wrappers, where the list index is
 * the PDF object ID rather than a dense position. Reads go through the native soup and a
 * dictionary of wrappers shared with Dispose. Add and the indexer setter clone any object that
 * already belongs to a soup, then claim the stored object for this soup. The Resolve family
 * follows RefAtom references to their target objects and atoms. The GC.KeepAlive calls keep this
 * wrapper, and any wrapper passed in, from being finalized while a native call is still using
 * their handles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WI = WebAlvetor.ABCpdf14.Internal;
using WA = WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[System.ComponentModel.Category( "Component" ),System.ComponentModel.Description( "The collection of IndirectObjects for a PDF." )]
	public sealed partial class ObjectSoup : IList< IndirectObject >, ICollection< IndirectObject >, IEnumerable< IndirectObject >, IEnumerable, IList, ICollection, IDisposable
	{
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private Converter mConvert;
		/// <summary>
		/// Native handle behind every count, lookup, add and remove; Dispose sets it back to its
		/// default (null) value.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		internal WI.NSoup mSoup;
		/// <summary>
		/// Owning document, or null; when it is null, Dispose deletes the native soup itself, and
		/// Catalog returns null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private Doc mDoc;
		/// <summary>
		/// Maps object IDs to IndirectObject wrappers; it is handed to XUtils for lookups, and each
		/// wrapper in it is disposed in Dispose.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private ObjectMap mObjectMap;

		internal ObjectSoup( WI.NSoup inSoup, Doc inOwner )
		{
			mSoup = inSoup;
			mDoc = inOwner;
			// The map starts empty; wrappers enter it only through the XUtils lookups below.
			mObjectMap = new ObjectMap( new Dictionary< int, IndirectObject >() );
			// Created last so the converter receives a fully set up soup.
			Convert = new Converter( this );
		}

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "ObjectSoup destructor." )]
		~ObjectSoup()
		{
			Dispose( false );
		}

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Dispose of the Collection." )]
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Runs from both Dispose and the finalizer, so a second call finds a null handle and does
		/// not delete the native soup again.
		/// </summary>
		internal void Dispose( bool disposing )
		{
			if( !mSoup.IsNull ) {
				if( mDoc == null ) {
					// With an owner, only this handle is dropped and the native soup is left in
					// place.
					mSoup.Delete();
				}
				mSoup = default( WI.NSoup );
			}
			mDoc = null;
			if( !mObjectMap.erf() ) {
				// Each non-null cached wrapper is disposed, then the map is reset to its default,
				// whose Objects is null.
				foreach( KeyValuePair< int, IndirectObject > pair in mObjectMap.Objects ) {
					if( pair.Value != null ) {
						pair.Value.Dispose();
					}
				}
				mObjectMap = default( ObjectMap );
			}
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Gets a converter which can be used for accessing and resolving Atom values.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets a converter which can be used for accessing and resolving Atom values." )]
		public Converter Convert
		{
			get { return mConvert; }
			private set { mConvert = value; }
		}

		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets the number of items in the Collection." )]
		public int Count
		{
			get { return WI.XUtils.KeepAlive< int >( this, mSoup.Count ); }
		}

		/// <summary>
		/// Gets the number of incremental updates. No object in the collection will have a Revision higher than this.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets the number of incremental updates. No object in the collection will have a Revision higher than this." )]
		public int Revisions
		{
			get { return WI.XUtils.KeepAlive< int >( this, mSoup.Revisions ); }
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		internal long[] RevisionEOFs
		{
			get {
				long lastEOF = 0L;
				// GetRevisions returns the revision count and writes the final EOF offset into
				// lastEOF; the array has one slot per revision.
				long[] eofs = new long[ mSoup.GetRevisions( ref lastEOF ) ];
				if( eofs.Length != 0 ) {
					eofs[ eofs.Length - 1 ] = lastEOF;
					if( eofs.Length > 1 ) {
						// Offsets for the earlier slots come from GetRevisionEOFs; from the index
						// it returns up to the second-to-last slot, each entry is set to -1. For
						// example, with 3 revisions and a return of 1, the result is {first, -1,
						// lastEOF}.
						for( int i = mSoup.GetRevisionEOFs( 1, eofs, eofs.Length - 1 ); i < eofs.Length - 1; i++ ) {
							eofs[ i ] = -1L;
						}
					}
				}
				GC.KeepAlive( this );
				return eofs;
			}
		}

		internal ReadOnlyCollection< IndirectObject > Items
		{
			// ReadOnlyCollection wraps this soup rather than copying it, so it reflects later adds
			// and removes.
			get { return new ReadOnlyCollection< IndirectObject >( this ); }
		}

		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Copies the objects in the Collection to an Array." )]
		public void CopyTo( IndirectObject[] array, int index )
		{
			int count = mSoup.Count;
			GC.KeepAlive( this );
			// Indices 0 to Count-1 are read through the indexer and written one after another into
			// array, starting at index.
			for( int i = 0; i < count; i++ ) {
				array.SetValue( this[ i ], index );
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets or sets the object at the specified index." )]
		public IndirectObject this[ int index ]
		{
			get {
				// The lookup is passed to XUtils.GetObject along with the object map, so wrappers
				// come from the same map that Dispose later disposes.
				return WI.XUtils.GetObject< ObjectMap, IndirectObject, ObjectSoup >( mObjectMap.ere(), mObjectMap, this, mSoup, index, true, ( WI.ManagedResource.ManagedResourceManager.InvokeDelegate )null );
			}
			set {
				// Negative IDs are rejected, and ID 0 is ignored without error, so writes to slot
				// 0 have no effect.
				if( index < 0 ) {
					throw new ArgumentOutOfRangeException( am.bkj(1513025032) );
				}
				if( index == 0 ) {
					return;
				}
				// An object already owned by a soup is cloned, so the original stays where it is
				// and only the copy is stored here.
				if( ( value != null ) && ( value.mObjects != null ) ) {
					value = value.Clone();
				}
				WI.NIndirectObject ptr = ( value == null ) ? default( WI.NIndirectObject ) : value.mIndirectObject;
				mSoup.put_Item( index, ptr );
				GC.KeepAlive( this );
				GC.KeepAlive( value );
				if( value != null ) {
					// The stored object is marked as owned, so adding or assigning it again later
					// causes another clone.
					value.mObjects = this;
				}
			}
		}

		internal IndirectObject GetObjectOfType( int index, WI.ObjectType[] types )
		{
			// A null types array is passed with a length of 0. A null handle yields null;
			// otherwise the factory builds the wrapper.
			WI.NIndirectObject ptr = WI.XUtils.GetObjectOfType( mSoup, index, true, false, types, types == null ? 0 : types.Length );
			GC.KeepAlive( this );
			if( !ptr.IsNull ) {
				return IndirectObjectFactory.Create( ptr, this );
			}
			return null;
		}

		internal StreamObject GetStreamObjectOfType( int index, WI.ObjectType[] types )
		{
			// Same lookup as GetObjectOfType but with the stream flag set; the result is cast with
			// as, so a non-stream object gives null.
			WI.NIndirectObject ptr = WI.XUtils.GetObjectOfType( mSoup, index, true, true, types, types == null ? 0 : types.Length );
			GC.KeepAlive( this );
			if( ptr.IsNull ) {
				return null;
			}
			return IndirectObjectFactory.Create( ptr, this ) as StreamObject;
		}

		internal WI.NIndirectObject GetObjectPtr( int index )
		{
			WI.NIndirectObject ptr = default( WI.NIndirectObject );
			// IDs of 0 or less are never looked up and return a null handle; a minus-one handle
			// from the soup is also turned into null.
			if( index > 0 ) {
				ptr = mSoup.get_Item( index, null );
				GC.KeepAlive( this );
				if( ptr.IsMinusOne ) {
					ptr = default( WI.NIndirectObject );
				}
			}
			return ptr;
		}

		/// <summary>
		/// Resolves only to get the reference; the IndirectObject wrapper it creates is disposed at
		/// once.
		/// </summary>
		internal WA.RefAtom ResolveRef( WA.Atom atom )
		{
			WA.RefAtom refAtom;
			IndirectObject io = ResolveObject( ref atom, out refAtom );
			if( io != null ) {
				io.Dispose();
			}
			return refAtom;
		}

		/// <summary>
		/// Same as ResolveRef, but returns the resolved atom, which is the input itself when it was
		/// not a RefAtom.
		/// </summary>
		internal WA.Atom Resolve( WA.Atom atom )
		{
			WA.RefAtom refAtom;
			IndirectObject io = ResolveObject( ref atom, out refAtom );
			if( io != null ) {
				io.Dispose();
			}
			return atom;
		}

		internal IndirectObject ResolveObject( WA.Atom atom )
		{
			WA.RefAtom refAtom;
			return ResolveObject( ref atom, out refAtom );
		}

		internal IndirectObject ResolveObject( ref WA.Atom atom, out WA.RefAtom outRefAtom )
		{
			// Anything other than a RefAtom leaves atom unchanged and gives a null object and a
			// null reference.
			if( !( atom is WA.RefAtom ) ) {
				outRefAtom = null;
				return null;
			}
			IndirectObject io = null;
			WI.NIndirectObject ptr = default( WI.NIndirectObject );
			WI.NAtom resolved = atom.mAtom;
			WI.NAtom refPtr = default( WI.NAtom );
			try {
				ptr = WI.XUtils.ResolveObject( mSoup, ref resolved, out refPtr );
				GC.KeepAlive( this );
				GC.KeepAlive( atom );
			}
			finally {
				// This runs in finally so both outputs are set even if the native resolve throws.
				// When the native reference equals the input, the existing RefAtom is reused
				// instead of creating a second wrapper.
				outRefAtom = refPtr.IsNull ? null : ( WA.RefAtom )( refPtr == atom.mAtom ? atom : WA.Atom.CreateFromIntPtr( refPtr ) );
				// atom is replaced only when resolution moved to a different native atom; a null
				// result sets it to null.
				if( resolved != atom.mAtom ) {
					atom = resolved.IsNull ? null : WA.Atom.CreateFromIntPtr( resolved );
				}
				if( !ptr.IsNull ) {
					io = IndirectObjectFactory.Create( ptr, this );
				}
			}
			return io;
		}

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Adds an object to the Collection." )]
		public int Add( IndirectObject value )
		{
			// Like the indexer setter, but the soup chooses the ID and Add returns it.
			if( ( value != null ) && ( value.mObjects != null ) ) {
				value = value.Clone();
			}
			WI.NIndirectObject ptr = ( value == null ) ? default( WI.NIndirectObject ) : value.mIndirectObject;
			int id = mSoup.Add( ptr );
			GC.KeepAlive( this );
			GC.KeepAlive( value );
			if( value != null ) {
				value.mObjects = this;
			}
			return id;
		}

		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Removes all objects from the Collection." )]
		public void Clear()
		{
			int count = Count;
			// Starts at ID 1, so slot 0 is never removed; the count is read once, before removal
			// begins.
			for( int i = 1; i < count; i++ ) {
				mSoup.Remove( i );
			}
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Determines whether the Collection contains a specific object." )]
		public bool Contains( IndirectObject value )
		{
			// The check goes by native handle, so a clone of an object in this soup gives false.
			bool found = mSoup.Contains( value.mIndirectObject );
			GC.KeepAlive( this );
			GC.KeepAlive( value );
			return found;
		}

		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Determines the index of a specific object." )]
		public int IndexOf( IndirectObject value )
		{
			if( Contains( value ) ) {
				// Position and object ID are the same thing here, so the index is the object's ID.
				return value.ID;
			}
			return -1;
		}

		/// <summary>
		/// Inserts an object into the Collection at the specified position.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Inserts an object into the Collection at the specified position." )]
		public void Insert( int index, IndirectObject value )
		{
			// Every insert throws; an object gets its position only from Add.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes an object from the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Removes an object from the Collection." )]
		public bool Remove( IndirectObject value )
		{
			if( !Contains( value ) ) {
				return false;
			}
			// Removal goes by the object's ID, which Contains has just confirmed is in this soup.
			RemoveAt( value.ID );
			return true;
		}

		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Removes an object at a specified position from the Collection." )]
		public void RemoveAt( int index )
		{
			int removed = mSoup.Remove( index );
			GC.KeepAlive( this );
			// The soup returns the ID it actually removed; any other value, such as for a missing
			// ID, is reported as out of range.
			if( removed != index ) {
				throw new ArgumentOutOfRangeException( am.bkj(1513025031) );
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets an enumerator for the Collection." )]
		public IEnumerator< IndirectObject > GetEnumerator()
		{
			return new IndirectObjectEnumerator( this );
		}

		/// <summary>
		/// The Catalog for the document.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "The Catalog for the document." )]
		public Catalog Catalog
		{
			get {
				if( mDoc != null ) {
					// Looks up the document's Root ID; the result is null if that object is not a
					// Catalog.
					return this[ mDoc.Root ] as Catalog;
				}
				return null;
			}
		}

		/// <summary>
		/// The Trailer or XRef for the document.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "The Trailer or XRef for the document." )]
		public StreamObject Trailer
		{
			get {
				// The trailer lookup also goes through the object map; a result that is not a
				// StreamObject gives null.
				return WI.XUtils.GetTrailer< ObjectMap, IndirectObject, ObjectSoup >( mObjectMap.ere(), mObjectMap, this, mSoup, ( WI.ManagedResource.ManagedResourceManager.InvokeDelegate )null ) as StreamObject;
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		bool ICollection< IndirectObject >.IsReadOnly
		{
			get { return false; }
		}

		void ICollection< IndirectObject >.Add( IndirectObject value )
		{
			Add( value );
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		bool IList.IsFixedSize
		{
			get { return false; }
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[ int index ]
		{
			get { return this[ index ]; }
			// A value that is not an IndirectObject throws InvalidCastException here.
			set { this[ index ] = ( IndirectObject )value; }
		}

		int IList.Add( object value )
		{
			return Add( ( IndirectObject )value );
		}

		bool IList.Contains( object value )
		{
			// Other types give false without a cast; null is passed on to the typed Contains.
			if( ( value != null ) && !( value is IndirectObject ) ) {
				return false;
			}
			return Contains( ( IndirectObject )value );
		}

		int IList.IndexOf( object value )
		{
			if( ( value != null ) && !( value is IndirectObject ) ) {
				return -1;
			}
			return IndexOf( ( IndirectObject )value );
		}

		void IList.Insert( int index, object value )
		{
			Insert( index, ( IndirectObject )value );
		}

		void IList.Remove( object value )
		{
			// Values of other types are ignored without error.
			if( ( value == null ) || ( value is IndirectObject ) ) {
				Remove( ( IndirectObject )value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		object ICollection.SyncRoot
		{
			// The owning document serves as the lock object; it is null without an owner or after
			// Dispose.
			get { return mDoc; }
		}

		void ICollection.CopyTo( Array array, int index )
		{
			int count = mSoup.Count;
			GC.KeepAlive( this );
			// Same copy as the typed CopyTo; SetValue throws if the array's element type cannot
			// hold an IndirectObject.
			for( int i = 0; i < count; i++ ) {
				array.SetValue( this[ i ], index );
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		internal Doc Doc
		{
			get { return mDoc; }
		}

		#region Nested types
		private partial struct ObjectMap : WI.XUtils.ObjMap< IndirectObject, ObjectSoup >
		{
			[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
			public readonly Dictionary< int, IndirectObject > Objects;

			public ObjectMap( Dictionary< int, IndirectObject > objects )
			{
				// The dictionary is stored as given, not copied.
				Objects = objects;
			}
		}
		#endregion
	}
}
