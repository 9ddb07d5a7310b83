using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WA = WebAlvetor.ABCpdf12.Atoms;


namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.
	/// </summary>
	[System.ComponentModel.Category( "Component" ),System.ComponentModel.Description( "A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection." )]
	public sealed class ObjectSoupSubset
	{
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private ObjectSoup mSoup;
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private ObjectFilter mFilter = new ObjectFilter( RemapByType );
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private Dictionary< string, int > mRemapTypes = new Dictionary< string, int >();
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private IDictionary< int, int > mRemapIDs = new SortedDictionary< int, int >();
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private IDictionary< int, IndirectObject > mObjects = new SortedDictionary< int, IndirectObject >();

		private ObjectSoupSubset()
        {
		}

		/// <summary>
		/// ObjectSet constructor.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "ObjectSet constructor." )]
        public ObjectSoupSubset( ObjectSoup soup )
        {
			mSoup = soup;
		}

		/// <summary>
		/// Gets a dictionary used to redirect all objects of a specific type to a specific object ID.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets a dictionary used to redirect all objects of a specific type to a specific object ID." )]
		public IDictionary< string, int > RemapTypes
		{
			get { return mRemapTypes; }
		}

		/// <summary>
		/// Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called." )]
		public IDictionary< int, int > RemapIDs
		{
			get { return mRemapIDs; }
		}

		/// <summary>
		/// Gets the collection of IndirectObjects currently contained in the subset.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Gets the collection of IndirectObjects currently contained in the subset." )]
		public ICollection< IndirectObject > Objects
		{
			get { return mObjects.Values; }
		}

		/// <summary>
		/// Add a parent object along with all objects it refers to.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Add a parent object along with all objects it refers to." )]
		public int AddFamily( IndirectObject parent )
		{
			int num = mObjects.Count;
			// 100 is the nesting limit; a deeper structure makes AddAtomFamily throw.
			AddObjectFamily( parent, 100 );
			return mObjects.Count - num;
		}

		/// <summary>
		/// Add all the objects this dictionary refers to.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Add all the objects this dictionary refers to." )]
		public int AddFamily( WA.DictAtom parent )
		{
			int num = mObjects.Count;
			// A bare dictionary has no object of its own, so the catalog is used as the context
			// for resolving its references.
			IndirectObject inObjt = mSoup.Catalog;
			AddAtomFamily( inObjt, parent, 100 );
			return mObjects.Count - num;
		}

		private void AddObjectFamily( IndirectObject inObjt, int depth )
		{
			// Recursion stops at objects that are already present or rejected by the filter, which
			// ends reference cycles.
			if( AddOnlyOne( inObjt ) ) {
				AddAtomFamily( inObjt, inObjt.Atom, depth );
			}
		}

		private void AddAtomFamily( IndirectObject inObjt, WA.Atom atom, int depth )
		{
			// Depth drops at every nested dict, array and reference, so deep chains throw rather
			// than overflow the stack.
			if( depth < 0 ) {
				throw new Exception( am.bkj(1512976687) );
			}
			WA.DictAtom da = atom as WA.DictAtom;
			if( da != null ) {
				foreach( KeyValuePair< string, WA.Atom > pair2 in da ) {
					AddAtomFamily( inObjt, pair2.Value, depth - 1 );
				}
				return;
			}
			WA.ArrayAtom array = atom as WA.ArrayAtom;
			if( array != null ) {
				foreach( WA.Atom atom2 in array ) {
					AddAtomFamily( inObjt, atom2, depth - 1 );
				}
				return;
			}
			WA.RefAtom refAtom = atom as WA.RefAtom;
			if( refAtom != null ) {
				IndirectObject io = inObjt.ResolveObj( refAtom );
				AddObjectFamily( io, depth - 1 );
			}
		}

		/// <summary>
		/// Add just this object ignoring any objects it may refer to.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Add just this object ignoring any objects it may refer to." )]
		public bool AddOnlyOne( IndirectObject io )
		{
			if( io == null ) {
				return false;
			}
			if( ( io.Doc == null ) || ( io.Doc.ObjectSoup == null ) ) {
				throw new Exception( am.bkj(1512976645) );
			}
			// Objects must come from the soup this subset was built for, since the IDs are keys
			// into that soup.
			if( io.Doc.ObjectSoup != mSoup ) {
				throw new Exception( am.bkj(1512978119) );
			}
			if( mObjects.ContainsKey( io.ID ) ) {
				return false;
			}
			bool flag = mFilter( this, io );
			if( flag ) {
				// Keys are source IDs, so CopyTo walks the objects in ascending ID order.
				mObjects[ io.ID ] = io;
			}
			return flag;
		}

		private static bool RemapByType( ObjectSoupSubset io, IndirectObject inObjt )
		{
			string text;
			WA.NameAtom atom = inObjt.Resolve( WA.Atom.GetItem( inObjt.Atom, am.bkj(1512978064) ) ) as WA.NameAtom;
			text = ( atom != null ) ? atom.Text : string.Empty;
			// Objects of types that are not remapped are accepted into the subset.
			if( !io.RemapTypes.ContainsKey( text ) ) {
				return true;
			}
			// An object of a remapped type is left out of the subset; references to it are
			// redirected to the configured ID.
			io.RemapIDs[ inObjt.ID ] = io.RemapTypes[ text ];
			return false;
		}

		/// <summary>
		/// Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection." )]
		public void CopyTo( ObjectSoup soup )
		{
			List< IndirectObject > list = new List< IndirectObject >();
			foreach( KeyValuePair< int, IndirectObject > pair in mObjects ) {
				// All clones are added first so every new ID is known before any reference is
				// rewritten. Remapping in the same pass would miss objects that come later.
				IndirectObject item = pair.Value.Clone();
				mRemapIDs[ pair.Value.ID ] = soup.Add( item );
				list.Add( item );
			}
			foreach( IndirectObject iIO in list ) {
				// Only the clones are rewritten; the source objects keep their original
				// references.
				RemapAtom( iIO.Atom, mRemapIDs, 100 );
			}
		}

		private static bool RemapAtom( WA.Atom atom, IDictionary< int, int > map, int depth )
		{
			if( atom == null ) {
				return true;
			}
			if( depth < 0 ) {
				throw new Exception( am.bkj(1512976687) );
			}
			int num;
			int num2;
			WA.DictAtom dict = atom as WA.DictAtom;
			if( dict != null ) {
				int count = dict.Count;
				num = 0;
				while( num < count ) {
					if( !RemapAtom( dict.EntryAt( num ), map, depth - 1 ) ) {
						// A reference to an object outside the subset and the remaps is replaced
						// with null rather than left pointing at an unrelated object in the
						// target.
						dict[ dict.KeyAt( num ) ] = new WA.NullAtom();
					}
					num++;
				}
			}
			else {
				WA.ArrayAtom array = atom as WA.ArrayAtom;
				if( array != null ) {
					int num3 = array.Count;
					num2 = 0;
					while( num2 < num3 ) {
						if( !RemapAtom( array[ num2 ], map, depth - 1 ) ) {
							array[ num2 ] = new WA.NullAtom();
						}
						num2++;
					}
				}
				else {
					WA.RefAtom refAtom = atom as WA.RefAtom;
					if( refAtom != null ) {
						int outID = 0;
						bool hasKey = map.TryGetValue( refAtom.ID, out outID );
						// On a miss, ID is set to 0 and false is returned, so the parent replaces
						// the reference with a null.
						refAtom.ID = outID;
						return hasKey;
					}
				}
			}
			return true;
		}
		#region Nested types
		/// <summary>
		/// Returns true to accept the object into the subset; it may also record a remap as a side
		/// effect.
		/// </summary>
		private delegate bool ObjectFilter( ObjectSoupSubset subset, IndirectObject obj );
		#endregion
	}
}
