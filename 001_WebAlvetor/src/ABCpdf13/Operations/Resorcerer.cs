/*
 * Finds a named resource of one category, such as Font or XObject, in an object's Resources
 * dictionary. When the owner is a page, the search walks up its Parent chain, and it falls back to
 * a separate page when one is given. Lookups through GetResource are cached by owner id, category
 * and name, and misses are cached as null too, until ClearCache is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
	public class Resorcerer {
		static Resorcerer() {
			// The order must match the numeric values of ResourceType, because GetRez indexes this
			// array with (Int32)type; for example, a value of 4 selects "XObject".
			sTypeNames = new String[] { "ExtGState", "ColorSpace", "Pattern", "Shading", "XObject", "Font", "Properties", "Encoding" };
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<ResourceKey, AtomAndObject> mCache = new Dictionary<ResourceKey, AtomAndObject>();
		/// <summary>
		/// The key acts as its own equality comparer, so two lookups with the same owner id, type
		/// and name share one cache entry.
		/// </summary>
		struct ResourceKey : IEqualityComparer<ResourceKey> {
			public ResourceKey(Int32 id, ResourceType type, String name) {
				this.Id = id;
				this.Type = type;
				this.Name = name;
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public readonly Int32 Id;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public readonly ResourceType Type;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public readonly String Name;
			public Boolean Equals(ResourceKey x, ResourceKey y) {
				return x.Id == y.Id && x.Type == y.Type && x.Name == y.Name;
			}
			public Int32 GetHashCode(ResourceKey obj) {
				return (((391 + obj.Id.GetHashCode()) * 23) + obj.Type.GetHashCode()) * 23 + obj.Name.GetHashCode();
			}
			public override Boolean Equals(Object obj) {
				if (!(obj is ResourceKey)) return false;
				return this.Equals(this, (ResourceKey)obj);
			}
			public override Int32 GetHashCode() {
				return this.GetHashCode(this);
			}
		}
		public void ClearCache() {
			mCache.Clear();
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] static String[] sTypeNames;

		public AtomAndObject GetResource(IndirectObject owner, ResourceType type, String name) {
			return GetResource(owner, null, type, name);
		}
		public AtomAndObject GetResource(IndirectObject owner, Page page, ResourceType type, String name) {
			ResourceKey key = new ResourceKey(owner.ID, type, name);
			AtomAndObject obj;
			// A cached null also returns here, so a resource that was not found is not searched
			// for again.
			if (mCache.TryGetValue(key, out obj)) return obj;
			Atom atom = GetRez(owner, page, type, name);
			obj = atom != null ? new AtomAndObject(atom, owner.ResolveObj(atom)) : null;
			mCache[key] = obj;
			return obj;
		}
		internal static Atom GetRez(IndirectObject owner, Page page, ResourceType type, String name) {
			return GetRez(owner, page, sTypeNames[(Int32)type], name);
		}
		/// <summary>
		/// The owner and its ancestors are searched first; the page is searched only if it is a
		/// different object from the owner.
		/// </summary>
		internal static Atom GetRez(IndirectObject owner, Page page, String type, String name) {
			if (owner == null) return null;
			Atom atom = GetRez(owner, type, name);
			if (atom != null) return atom;
			if (page == null || page.ID == owner.ID) return null;
			return GetRez(page, type, name);
		}
		internal static Atom GetRez(IndirectObject owner, String type, String name) {
			IndirectObject ownerRoot = owner;
			HashSet<Int32> visited = new HashSet<Int32>();
			while (owner != null) {
				DictAtom resources = owner.Resolve(Atom.GetItem(owner.Atom, "Resources")) as DictAtom;
				DictAtom typed = owner.Resolve(Atom.GetItem(resources, type)) as DictAtom;
				Atom result = Atom.GetItem(typed, name);
				if (result != null) {
					// An inline font dictionary is copied into a new indirect object, and the
					// entry is replaced with a reference to it, so the value returned is that
					// reference.
					if (type == "Font" && result is DictAtom) {
						Int32 length = owner.Doc.AddObject(result.ToString());
						IndirectObject obj = owner.Doc.ObjectSoup[length];
						result = Atom.SetItem(typed, name, new RefAtom(obj));
					}
					return result;
				}
				// Only a Page climbs to its Parent; any other owner stops after checking its own
				// resources.
				if (owner is Page) {
					visited.Add(owner.ID);
					owner = owner.ResolveObj(Atom.GetItem(owner.Atom, "Parent")) as Page; // see if there's a parent page
					// Stops when the chain leads back to a page already searched, which ends any
					// Parent cycle.
					if (owner == ownerRoot || (owner != null && visited.Contains(owner.ID))) break; // must be a cycle
				} else {
					break;
				}
			}
			return null;
		}
	}
}
