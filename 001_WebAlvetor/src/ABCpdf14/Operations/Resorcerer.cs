/*
 * Looks up a named resource of a given type for a PDF object and caches the answers. Both
 * GetResource overloads go through rezGet, which keys the cache on owner ID, type and name and
 * stores misses as null. On a cache miss, GetRez reads the owner's resource dictionary, then the
 * sub-dictionary for the type, then the name. For a page it also follows a link to further owners
 * until a match, a non-page owner, a null owner or a repeated ID. ClearCache empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	public class Resorcerer
	{
		#region Data

		/// <summary>
		/// Indexed by (int)ResourceType, so the order of these eight entries must match the enum's
		/// values.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		static string[] rezType = new string[]
		{
			am.bkj(1512977546),
			am.bkj(1512977562),
			am.bkj(1512979390),
			am.bkj(1512977515),
			am.bkj(1512967730),
			am.bkj(1512967825),
			am.bkj(1513021315),
			am.bkj(1513021362),
		};

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		Dictionary<ResourceKey, AtomAndObject> tcache = new Dictionary<ResourceKey, AtomAndObject>();

		/// <summary>
		/// The dictionary is built without a comparer, so it uses the overridden Equals and
		/// GetHashCode, which delegate to the IEqualityComparer methods here.
		/// </summary>
		struct ResourceKey: IEqualityComparer<ResourceKey>
		{
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public readonly int id;
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public readonly ResourceType type;
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public readonly string name;

			public ResourceKey( int id, ResourceType type, string name )
			{
				this.id = id;
				this.type = type;
				this.name = name;
			}

			public bool Equals( ResourceKey x, ResourceKey y )
			{
				return x.id == y.id && x.type == y.type && x.name == y.name;
			}

			public int GetHashCode( ResourceKey z )
			{
				// For id 5 this gives (391 + 5) * 23 = 9108. The type hash is then added and the
				// sum multiplied by 23, and the name hash is added last. Overflow wraps in default
				// unchecked arithmetic.
				int h = 391;
				h = (h + z.id.GetHashCode())*23;
				h = (h + z.type.GetHashCode())*23;
				h = (h + z.name.GetHashCode());
				return h;
			}

			public override bool Equals( object obj )
			{
				if ( !(obj is ResourceKey) )
				{
					return false;
				}
				else
				{
					return this.Equals( this, (ResourceKey)obj );
				}
			}

			public override int GetHashCode()
			{
				return this.GetHashCode( this );
			}
		}

		#endregion

		#region Ctor

		public Resorcerer()
		{

		}

		#endregion 

		#region Methods

		public void ClearCache()
		{
			this.tcache.Clear();
		}

		public AtomAndObject GetResource( IndirectObject owner, ResourceType type, string name )
		{
			if ( owner == null )
			{
				throw new ArgumentNullException( am.bkj(1512673690) );
			}

			return this.rezGet( owner, type, name );
		}

		public AtomAndObject GetResource( IEnumerable<IndirectObject> callChain, ResourceType type, string name )
		{
			if ( callChain == null )
			{
				throw new ArgumentNullException( am.bkj(1512673681) );
			}

			// Owners are tried in order, null entries are skipped and the first non-null hit wins.
			// The result is null if no owner has the resource.
			foreach ( IndirectObject owner in callChain )
			{
				if ( owner != null )
				{
					AtomAndObject res = this.rezGet( owner, type, name );
					if ( res != null )
					{
						return res;
					}
				}
			}

			return null;
		}

		AtomAndObject rezGet( IndirectObject owner, ResourceType type, string name )
		{
			ResourceKey key = new ResourceKey( owner.ID, type, name );

			AtomAndObject res = null;

			// A cached null also counts as a hit, so a resource added after a miss stays unseen
			// until ClearCache.
			if ( this.tcache.TryGetValue( key, out res ) )
			{
				return res;
			}

			// A type value outside rezType's eight entries throws IndexOutOfRangeException.
			Atom rez = Resorcerer.GetRez( owner, Resorcerer.rezType[(int)type], name );
			res = rez != null ? new AtomAndObject( rez, owner.ResolveObj( rez ) ) : null;

			this.tcache[key] = res;

			return res;
		}

		/// <summary>The key of an owner's resource dictionary, as GetRez reads it.</summary>
		internal static readonly string ResourcesKey = am.bkj(1512976504);

		internal static string ResourceTypeToPdfKeyString( ResourceType type )
		{
			return rezType[(int)type];
		}

		internal static Atom GetRez( IndirectObject owner, string type, string name )
		{
			// Whether to climb past the first owner is decided once, from the original owner.
			bool isPage = owner is Page;

			HashSet<int> seenIDs = null;

			while ( owner != null )
			{
				DictAtom resources = owner.Resolve( Atom.GetItem( owner.Atom, am.bkj(1512976504) ) ) as DictAtom;
				DictAtom typed_resource = owner.Resolve( Atom.GetItem( resources, type ) ) as DictAtom;
				Atom rez = Atom.GetItem( typed_resource, name );
				if ( rez != null )
				{
					// A font entry stored as a direct dictionary is copied into a new document
					// object, and the entry is replaced by a reference to it. The value returned
					// is whatever SetItem gives back.
					if ( type == am.bkj(1512967825) && rez is DictAtom )
					{
						int objID = owner.Doc.AddObject( rez.ToString() );
						IndirectObject new_font = owner.Doc.ObjectSoup[objID];
						rez = Atom.SetItem( typed_resource, name, new RefAtom( new_font ) );
					}
					return rez;
				}
				// A non-page owner only looks in its own resources.
				if ( !isPage )
				{
					break;
				}
				if ( seenIDs == null )
				{
					seenIDs = new HashSet<int>();
				}
				// An ID seen twice means the chain loops back on itself, so the walk stops and
				// returns null.
				if ( !seenIDs.Add( owner.ID ) )
				{
					// Infinite loop
					break;
				}

				// Moves to the object referenced under another key of the current owner. A missing
				// link leaves owner null, which ends the loop.
				owner = owner.ResolveObj( Atom.GetItem( owner.Atom, am.bkj(1512976456) ) );
			}
			return null;
		}
		#endregion Methods
	}
}
