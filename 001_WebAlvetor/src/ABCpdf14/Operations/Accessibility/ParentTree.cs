using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations.Accessibility
{
	/// <summary>
	/// Holds a lazily loaded, in-memory copy of the number tree that maps integer keys to structure
	/// targets, plus the objects that point into it by key. Edits stay in memory until Commit
	/// writes them back.
	/// </summary>
	public class ParentTree
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Structure structure;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DictAtom treeRoot;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<int, Atom> tree;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int nextKey;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<int, Structure.StructParent> parents;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool pagesAssigned;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool CommitRequired;

		ParentTree()
		{
		}

		internal ParentTree(Structure structure)
		{
			this.structure = structure;
			// Only the root reference is read here; Load parses the tree itself on demand.
			treeRoot = this.structure.Catalog.Resolve(Atom.GetItem(this.structure.Root.Atom, am.bkj(1513016018))) as DictAtom;
		}

		/// <summary>
		/// Runs once per instance, and later calls return false. It writes a page reference into
		/// resolved targets. A page with StructParentsID fills every entry of its array, and an
		/// annotation without it fills its single target with the annotation's page.
		/// </summary>
		internal bool AssignPagesToStructItems()
		{
			if (pagesAssigned)
			{
				return false;
			}
			Load();
			foreach (KeyValuePair<int, Structure.StructParent> structParent in parents)
			{
				int key = structParent.Key;
				IndirectObject owner = structParent.Value.Owner;
				if (structParent.Value.StructParentsID != null)
				{
					if (owner is Page)
					{
						Atom entry;
						// A missing key or a non-array value gives a count of zero, so that page
						// is skipped.
						ArrayAtom arrayAtom = tree.TryGetValue(key, out entry) ? structure.Catalog.Resolve(entry) as ArrayAtom : null;
						int count = (arrayAtom != null) ? arrayAtom.Count : 0;
						for (int i = 0; i < count; i++)
						{
							Atom atom = structure.Catalog.Resolve(arrayAtom[i]);
							if (atom != null)
							{
								Atom.SetItem(atom, am.bkj(1513005823), new RefAtom(owner));
							}
						}
					}
				}
				else if (owner is Annotation)
				{
					Page page = ((Annotation)owner).Page;
					Atom atom2 = structure.Catalog.Resolve(tree[key]);
					if (atom2 != null)
					{
						Atom.SetItem(atom2, am.bkj(1513005823), new RefAtom(page));
					}
				}
			}
			pagesAssigned = true;
			return true;
		}

		public int AddStructParent(IndirectObject parent, IndirectObject target, bool commit = true)
		{
			return AddParent(parent, new RefAtom(target), true, commit);
		}

		public int AddStructParents(IndirectObject parent, ArrayAtom target, bool commit = true)
		{
			return AddParent(parent, target, false, commit);
		}

		[Obsolete("Use AddStructParent(IndirectObject parent, IndirectObject target) instead")]
		public int AddStructParents(IndirectObject parent, bool commit = true)
		{
			return AddStructParents(parent, null, commit);
		}

		[Obsolete("Use AddStructParent(IndirectObject parent, IndirectObject target) instead")]
		public int AddStructParent(IndirectObject io, bool commit = true)
		{
			return AddStructParent(io, io, commit);
		}

		/// <summary>
		/// The public Add methods all route through here. single selects which key entry is written
		/// on parent. A null target still uses up a key and records the parent, but adds no tree
		/// entry.
		/// </summary>
		int AddParent(IndirectObject parent, Atom target, bool single, bool commit)
		{
			Load();
			// With keys 0 to 4 loaded, nextKey is 5, so this call returns 5 and leaves nextKey at
			// 6.
			int num = nextKey++;
			if (target != null)
			{
				tree.Add(num, target);
			}
			Atom.SetItem(parent.Atom, single ? am.bkj(1512994313) : am.bkj(1513008032), new NumAtom(num));
			parents[num] = new Structure.StructParent(parent, parent);
			// Passing commit as false lets callers add several parents and then write the tree
			// once through Commit.
			CommitRequired = true;
			if (commit)
			{
				Commit();
			}
			return num;
		}

		/// <summary>
		/// Rebuilds the whole number tree from the map and stores it, with the next key, on the
		/// structure root. Does nothing if nothing was added since the last write.
		/// </summary>
		internal void Commit()
		{
			if (CommitRequired)
			{
				IndirectObject numberTree = StructUtils.SaveNumberTree(tree, structure.Catalog.Soup);
				Atom.SetItem(structure.Root.Atom, am.bkj(1513016018), new RefAtom(numberTree));
				Atom.SetItem(structure.Root.Atom, am.bkj(1513015984), new NumAtom(nextKey));
				CommitRequired = false;
			}
		}

		void Load()
		{
			if (tree != null)
			{
				return;
			}
			tree = StructUtils.LoadNumberTree(structure.Catalog, treeRoot);
			// Starting at -1 means an empty tree gives a nextKey of 0 after the increment below.
			nextKey = -1;
			foreach (KeyValuePair<int, Atom> item in tree)
			{
				nextKey = Math.Max(nextKey, item.Key);
			}
			nextKey++;
			parents = FindStructParents();
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Atom> Tree
		{
			get
			{
				Load();
				return tree;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Structure.StructParent> Parents
		{
			get
			{
				Load();
				return parents;
			}
		}

		/// <summary>
		/// Visits every page, its annotations and their appearances, and the page's resources of
		/// one type fetched with all recursion flags set. Each object that holds a key is
		/// registered.
		/// </summary>
		Dictionary<int, Structure.StructParent> FindStructParents()
		{
			Dictionary<int, Structure.StructParent> result = new Dictionary<int, Structure.StructParent>();
			// The visited set, keyed by object ID, stops an object reached from several pages from
			// being registered twice.
			HashSet<int> hashSet = new HashSet<int>();
			foreach (Page item3 in structure.Catalog.Pages.GetPageArrayAll())
			{
				RegisterStructParent(item3, result, hashSet);
				foreach (Annotation item4 in item3.GetAnnotations())
				{
					RegisterStructParent(item4, result, hashSet);
					foreach (FormXObject item in item4.GetAppearances())
					{
						RegisterStructParent(item, result, hashSet);
					}
				}
				var resourcesByType = item3.GetResourcesByType(am.bkj(1512967730), true, true, true, true, null);
				foreach (Atom atom in resourcesByType)
				{
					RegisterStructParent(structure.Catalog.ResolveObj(atom), result, hashSet);
				}
			}
			return result;
		}

		bool RegisterStructParent(IndirectObject obj, Dictionary<int, Structure.StructParent> result, HashSet<int> visited)
		{
			if (obj == null)
			{
				return false;
			}
			if (visited.Contains(obj.ID))
			{
				return true;
			}
			visited.Add(obj.ID);
			Structure.StructParent structParent = new Structure.StructParent(obj, obj);
			// StructParentID takes precedence over StructParentsID. A later object with the same
			// key replaces the earlier entry in result.
			if (structParent.StructParentID != null)
			{
				result[structParent.StructParentID.Num] = structParent;
			}
			else
			{
				if (structParent.StructParentsID == null)
				{
					return false;
				}
				result[structParent.StructParentsID.Num] = structParent;
			}
			return true;
		}
	}
}
