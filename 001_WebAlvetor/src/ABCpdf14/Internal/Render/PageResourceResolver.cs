/*
 * Looks up a named resource of a given type while a page is rendered. The search runs first in an
 * optional independent object's resources, then in the page's own resources, then up through its
 * parent Pages nodes. Each level's resource dictionary is found once and cached, together with the
 * ID and key path of the object that holds it. The returned ResourcePath therefore says where the
 * entry lives. SetIndependentObject swaps the independent object in, and the reversal it returns
 * restores the previous one.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

internal sealed class PageResourceResolver : ResourceResolver
{
	/// <summary>
	/// Lazily finds and caches the resource dictionary of one indirect object.
	/// </summary>
	private sealed class ObjectResources<T0> where T0 : IndirectObject
	{
		private T0 mObject;

		private IdResources mResources;

		/// <summary>
		/// Set on the first lookup, so the search is not repeated even when no dictionary exists.
		/// </summary>
		private bool mLoaded;

		public ObjectResources(T0 obj)
		{
			mObject = obj;
		}

		public T0 GetObject()
		{
			return mObject;
		}

		public IndirectObject ResolveObject(ref Atom atom)
		{
			RefAtom refAtom;
			return mObject.mObjects.ResolveObject(ref atom, out refAtom);
		}

		public Atom GetAtom(ResourceType type, string name, out ResourcePath outPath, out bool outNoResources)
		{
			Atom atom;
			IndirectObject indirectObject;
			DictAtom dict;
			if (mResources.Dict == null)
			{
				if (!mLoaded)
				{
					mLoaded = true;
					dict = mObject.Atom as DictAtom;
					// An Id of 0 means the cache has not been filled yet.
					if (dict != null && mResources.Id == 0)
					{
						atom = dict[am.bkj(1512976504)];
						// When the entry resolves to an object, that object's ID roots the path.
						// Otherwise the dictionary is inline, so the path is this object's ID plus
						// the key from am.bkj(1512976504).
						indirectObject = ResolveObject(ref atom);
						if (indirectObject != null)
						{
							mResources.Id = indirectObject.ID;
						}
						else
						{
							mResources.Id = mObject.ID;
							mResources.Path = am.bkj(1512976504);
						}
						mResources.Dict = atom as DictAtom;
					}
				}
				if (mResources.Dict == null)
				{
					outPath = new ResourcePath(mResources.Id, mResources.Path, null);
					// Tells the caller the object has no dictionary at all, which differs from a
					// dictionary that lacks the name.
					outNoResources = true;
					return null;
				}
			}
			outNoResources = false;
			string text = ResourceTypeToString(type);
			atom = mResources.Dict[text];
			// The same rule applies to the per-type subdictionary: a resolved object gives a path
			// of its bare ID, while an inline one appends the type key.
			indirectObject = ResolveObject(ref atom);
			dict = atom as DictAtom;
			if (dict != null)
			{
				atom = dict[name];
				if (atom != null)
				{
					outPath = ((indirectObject != null) ? new ResourcePath(indirectObject.ID) : new ResourcePath(mResources.Id, mResources.Path, text));
					return atom;
				}
			}
			outPath = new ResourcePath(mResources.Id, mResources.Path, null);
			return null;
		}
	}

	/// <summary>
	/// Null when no independent object is set, so lookups go straight to the page.
	/// </summary>
	private ObjectResources<IndirectObject> mIndependent;

	private ObjectResources<Page> mPage;

	private global::WebAlvetor.ABCpdf14.Objects.Pages[] mAncestors;

	private IdResources[] mAncestorResources;

	private bool mNoMoreAncestors;

	public PageResourceResolver(Page page)
	{
		mPage = new ObjectResources<Page>(page);
	}

	public override ResourceResolver SetIndependentObject(IndirectObject obj, out IndependentObjectReversal outReversal)
	{
		// Captures the prior state, including null, so Revert can put it back.
		outReversal = new IndependentObjectReversal(this, mIndependent);
		if (obj == null)
		{
			mIndependent = null;
		}
		else if (mIndependent == null || mIndependent.GetObject() != obj)
		{
			// A new cache is built only when a different object is set, so setting the same object
			// again keeps its loaded dictionary.
			mIndependent = new ObjectResources<IndirectObject>(obj);
		}
		return this;
	}

	protected override void UnsetIndependentObject(object data)
	{
		mIndependent = (ObjectResources<IndirectObject>)data;
	}

	protected override IndirectObject ResolveObject(ref Atom atom)
	{
		// References are always resolved through the page's object table, even for the independent
		// object.
		return mPage.ResolveObject(ref atom);
	}

	protected override Atom GetAtom(ResourceType type, string name, out ResourcePath outPath)
	{
		bool arg;
		if (mIndependent != null)
		{
			Atom result = mIndependent.GetAtom(type, name, out outPath, out arg);
			// An independent object that has resources is final, even if the name is missing. The
			// page and its ancestors are searched only when that object has no dictionary.
			if (!arg)
			{
				return result;
			}
		}
		// If an ancestor has no match either, outPath keeps the page's path.
		return mPage.GetAtom(type, name, out outPath, out arg) ?? GetInheritedAtom(type, name, ref outPath);
	}

	private Atom GetInheritedAtom(ResourceType resType, string name, ref ResourcePath path)
	{
		global::WebAlvetor.ABCpdf14.Objects.Pages parent;
		if (mAncestorResources == null)
		{
			if (mNoMoreAncestors)
			{
				return null;
			}
			parent = mPage.GetObject().Parent;
			if (parent == null)
			{
				mNoMoreAncestors = true;
				return null;
			}
			// Ancestors and their cached dictionaries sit in fixed 100-slot arrays, so deeper
			// levels are never searched.
			mAncestors = new global::WebAlvetor.ABCpdf14.Objects.Pages[100];
			mAncestors[0] = parent;
			mAncestorResources = new IdResources[100];
		}
		// Walks from the nearest parent outward, so the closest definition wins. Each slot's
		// dictionary is located only once.
		for (int num = 0; num < 100; num++)
		{
			ref IdResources source = ref mAncestorResources[num];
			DictAtom dictAtom = source.Dict;
			if (dictAtom == null)
			{
				parent = mAncestors[num];
				if (parent == null)
				{
					if (mNoMoreAncestors)
					{
						break;
					}
					// The next slot is filled from the previous ancestor's Parent. Reaching the
					// root sets mNoMoreAncestors, which stops later calls from walking again.
					parent = mAncestors[num - 1].Parent;
					if (parent == null)
					{
						mNoMoreAncestors = true;
						break;
					}
					mAncestors[num] = parent;
				}
				DictAtom dictAtom2 = parent.Atom as DictAtom;
				if (dictAtom2 != null && source.Id == 0)
				{
					Atom atom = dictAtom2[am.bkj(1512976504)];
					IndirectObject indirectObject = mPage.ResolveObject(ref atom);
					if (indirectObject != null)
					{
						source.Id = indirectObject.ID;
					}
					else
					{
						source.Id = parent.ID;
						source.Path = am.bkj(1512976504);
					}
					source.Dict = (dictAtom = atom as DictAtom);
				}
			}
			if (dictAtom != null)
			{
				string text = ResourceTypeToString(resType);
				Atom atom = dictAtom[text];
				IndirectObject indirectObject = mPage.ResolveObject(ref atom);
				DictAtom dictAtom3 = atom as DictAtom;
				if (dictAtom3 != null)
				{
					atom = dictAtom3[name];
					if (atom != null)
					{
						path = ((indirectObject != null) ? new ResourcePath(indirectObject.ID) : new ResourcePath(source.Id, source.Path, text));
						return atom;
					}
				}
			}
		}
		return null;
	}
}
