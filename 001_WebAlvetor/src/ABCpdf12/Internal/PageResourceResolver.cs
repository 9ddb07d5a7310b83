/*
 * Looks up named PDF resources for a single page. The search checks an optional independent object
 * first, then the page itself, and then each ancestor in the page's parent chain, nearest first.
 * ObjectResources wraps one indirect object and caches where its resource dictionary was found.
 * The ancestor lookups are cached in two parallel arrays indexed by level. A successful lookup
 * returns the resource atom plus a ResourcePath that records which object holds it and, when the
 * dictionary sits inline, the key path inside that object.
 */
using PdfAtoms = WebAlvetor.ABCpdf12.Atoms;
using PdfObjects = WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal
{
    namespace Render
    {
        /// <summary>
        /// Wraps a Page IndirectObject to form a ResourceResolver.
        /// </summary>
        sealed internal class PageResourceResolver : ResourceResolver
        {
            /// <summary>
            /// Wraps one indirect object and caches the location of its resource dictionary in
            /// mResources, so repeated lookups against the same wrapper skip the dictionary search.
            /// </summary>
            private sealed class ObjectResources<T> where T : WebAlvetor.ABCpdf12.Objects.IndirectObject
            {
                private T mObject;
                private WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.IdResources mResources;
                /// <summary>
                /// Set on the first lookup, so the object's dictionary is searched for the key at
                /// most once per wrapper, even when nothing is found.
                /// </summary>
                private bool mLoaded;
                public ObjectResources(T obj)
                {
                    mObject = obj;
                }
                public T GetObject()
                {
                    return mObject;
                }
                /// <summary>
                /// Delegates to the wrapped object's collection, which may replace atom in place; a
                /// non-null result supplies the object ID that the path-building code below uses.
                /// </summary>
                public WebAlvetor.ABCpdf12.Objects.IndirectObject ResolveObject(ref WebAlvetor.ABCpdf12.Atoms.Atom atom)
                {
                    WebAlvetor.ABCpdf12.Atoms.RefAtom refAtom;
                    return mObject.mObjects.ResolveObject(ref atom, out refAtom);
                }
                public WebAlvetor.ABCpdf12.Atoms.Atom GetAtom(WebAlvetor.ABCpdf12.Internal.Render.ResourceType type, string name, out WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourcePath path, out bool missing)
                {
                    WebAlvetor.ABCpdf12.Atoms.Atom atom;
                    WebAlvetor.ABCpdf12.Objects.IndirectObject obj;
                    WebAlvetor.ABCpdf12.Atoms.DictAtom dict;
                    // A null Dict means either not yet loaded or known to be absent; mLoaded tells
                    // the two apart.
                    if (mResources.Dict == null)
                    {
                        if (!mLoaded)
                        {
                            mLoaded = true;
                            dict = mObject.Atom as WebAlvetor.ABCpdf12.Atoms.DictAtom;
                            if (dict != null && mResources.Id == 0)
                            {
                                // If the value under this fixed key resolves to its own object,
                                // that object's ID locates the dictionary; otherwise the
                                // dictionary is inline, so it is located by the wrapped object's
                                // ID plus the key as Path.
                                atom = dict[ae.amy(-1438950921)];
                                obj = ResolveObject(ref atom);
                                if (obj != null)
                                {
                                    mResources.Id = obj.ID;
                                }
                                else
                                {
                                    mResources.Id = mObject.ID;
                                    mResources.Path = ae.amy(-1438950921);
                                }
                                mResources.Dict = atom as WebAlvetor.ABCpdf12.Atoms.DictAtom;
                            }
                        }
                        // Setting missing to true tells the caller the object has no resource
                        // dictionary at all, which differs from a dictionary that lacks the name;
                        // PageResourceResolver.GetAtom relies on this distinction.
                        if (mResources.Dict == null)
                        {
                            path = new WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourcePath(mResources.Id, mResources.Path, (string)null);
                            missing = true;
                            return null;
                        }
                    }
                    missing = false;
                    // Two-level lookup: first the sub-dictionary for the resource type, then the
                    // entry for the name inside it.
                    string typeName = WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourceTypeToString(type);
                    atom = mResources.Dict[typeName];
                    obj = ResolveObject(ref atom);
                    dict = atom as WebAlvetor.ABCpdf12.Atoms.DictAtom;
                    if (dict != null)
                    {
                        atom = dict[name];
                        if (atom != null)
                        {
                            // If the type sub-dictionary is its own object, for example ID 12, the
                            // path is just ResourcePath(12); otherwise it keeps the owner's Id and
                            // Path plus typeName, which GetPath later joins with the name.
                            path = (obj != null) ? new WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourcePath(obj.ID) : new WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourcePath(mResources.Id, mResources.Path, typeName);
                            return atom;
                        }
                    }
                    // Not found: the path still points at the resource dictionary itself, with no
                    // type segment.
                    path = new WebAlvetor.ABCpdf12.Internal.Render.ResourceResolver.ResourcePath(mResources.Id, mResources.Path, (string)null);
                    return null;
                }
            }
            /// <summary>
            /// An optional object searched before the page; replaced and restored through
            /// SetIndependentObject and UnsetIndependentObject.
            /// </summary>
            private ObjectResources<WebAlvetor.ABCpdf12.Objects.IndirectObject> mIndependent;
            private ObjectResources<WebAlvetor.ABCpdf12.Objects.Page> mPage;
            /// <summary>
            /// Filled lazily, one level per ancestor; index 0 is the page's direct parent, and
            /// mParentResources uses the same index.
            /// </summary>
            private WebAlvetor.ABCpdf12.Objects.Pages[] mParents;
            private IdResources[] mParentResources;
            /// <summary>
            /// Set once the top of the parent chain is reached, so later lookups stop without
            /// walking the chain again.
            /// </summary>
            private bool mNoMoreParents;
            public PageResourceResolver(WebAlvetor.ABCpdf12.Objects.Page page)
            {
                mPage = new ObjectResources<WebAlvetor.ABCpdf12.Objects.Page>(page);
            }
            public override ResourceResolver SetIndependentObject(WebAlvetor.ABCpdf12.Objects.IndirectObject obj, out IndependentObjectReversal reversal)
            {
                // The reversal captures the previous wrapper before any change, so Revert restores
                // exactly the earlier state, including null.
                reversal = new IndependentObjectReversal(this, mIndependent);
                if (obj == null)
                {
                    mIndependent = null;
                }
                else if (mIndependent == null || mIndependent.GetObject() != obj)
                {
                    mIndependent = new ObjectResources<WebAlvetor.ABCpdf12.Objects.IndirectObject>(obj);
                }
                return this;
            }
            protected override void UnsetIndependentObject(object data)
            {
                mIndependent = (ObjectResources<WebAlvetor.ABCpdf12.Objects.IndirectObject>)data;
            }
            /// <summary>
            /// Every lookup, including those on ancestors, resolves references through the page's
            /// collection.
            /// </summary>
            protected override WebAlvetor.ABCpdf12.Objects.IndirectObject ResolveObject(ref WebAlvetor.ABCpdf12.Atoms.Atom atom)
            {
                return mPage.ResolveObject(ref atom);
            }
            /// <summary>
            /// Search order is independent object, then page, then ancestors. An independent object
            /// that has a resource dictionary hides the page and ancestors, even when the name is
            /// absent from it.
            /// </summary>
            protected override WebAlvetor.ABCpdf12.Atoms.Atom GetAtom(ResourceType type, string name, out ResourcePath path)
            {
                bool missing;
                if (mIndependent != null)
                {
                    PdfAtoms.Atom atom = mIndependent.GetAtom(type, name, out path, out missing);
                    if (missing != true)
                    {
                        return atom;
                    }
                }
                // The page's path stays in place when the ancestors yield nothing, because
                // GetInheritedAtom writes path only when it finds the atom.
                return mPage.GetAtom(type, name, out path, out missing) ?? GetInheritedAtom(type, name, ref path);
            }
            private PdfAtoms.Atom GetInheritedAtom(ResourceType type, string name, ref ResourcePath path)
            {
                PdfObjects.Pages parent;
                // The first call checks for a direct parent and, if there is one, allocates both
                // 100-slot caches.
                if (mParentResources == null)
                {
                    if (mNoMoreParents)
                    {
                        return null;
                    }
                    parent = mPage.GetObject().Parent;
                    if (parent == null)
                    {
                        mNoMoreParents = true;
                        return null;
                    }
                    mParents = new PdfObjects.Pages[100];
                    mParents[0] = parent;
                    mParentResources = new IdResources[100];
                }
                // Walks at most 100 levels, nearest ancestor first, and returns null beyond that.
                // mParents[0] is always set, so the level - 1 read happens only from level 1
                // upward.
                for (int level = 0; level < 100; level++)
                {
                    PdfAtoms.Atom atom;
                    PdfObjects.IndirectObject obj;
                    PdfAtoms.DictAtom dict;
                    PdfAtoms.DictAtom resources = mParentResources[level].Dict;
                    if (resources == null)
                    {
                        parent = mParents[level];
                        // The next ancestor is fetched from the previous level's Parent only when
                        // the walk first reaches this level.
                        if (parent == null)
                        {
                            if (mNoMoreParents)
                            {
                                return null;
                            }
                            parent = mParents[level - 1].Parent;
                            if (parent == null)
                            {
                                mNoMoreParents = true;
                                return null;
                            }
                            mParents[level] = parent;
                        }
                        dict = parent.Atom as PdfAtoms.DictAtom;
                        // This uses the same Id scheme as ObjectResources; once Id is non-zero
                        // this level is not loaded again, even if no dictionary was found.
                        if (dict != null && mParentResources[level].Id == 0)
                        {
                            atom = dict[ae.amy(-1438950921)];
                            obj = mPage.ResolveObject(ref atom);
                            if (obj != null)
                            {
                                mParentResources[level].Id = obj.ID;
                            }
                            else
                            {
                                mParentResources[level].Id = parent.ID;
                                mParentResources[level].Path = ae.amy(-1438950921);
                            }
                            mParentResources[level].Dict = resources = atom as PdfAtoms.DictAtom;
                        }
                    }
                    // An ancestor without a resource dictionary, or without the name, is skipped
                    // and the walk continues upward.
                    if (resources != null)
                    {
                        string typeName = ResourceTypeToString(type);
                        atom = resources[typeName];
                        obj = mPage.ResolveObject(ref atom);
                        dict = atom as PdfAtoms.DictAtom;
                        if (dict != null)
                        {
                            atom = dict[name];
                            if (atom != null)
                            {
                                // The path is built as in ObjectResources: the type
                                // sub-dictionary's own ID when it is an object, or else this
                                // level's Id and Path plus typeName.
                                path = (obj != null) ? new ResourcePath(obj.ID) : new ResourcePath(mParentResources[level].Id, mParentResources[level].Path, typeName);
                                return atom;
                            }
                        }
                    }
                }
                return null;
            }
        }
    }
}
