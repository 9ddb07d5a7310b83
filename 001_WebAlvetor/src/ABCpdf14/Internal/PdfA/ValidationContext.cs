/*
 * Describes one situation in which an object is validated: the definition it is checked against, a
 * shared DefScope, tree inheritance state, the page and Type 3 font resource dictionaries in
 * effect, and the containing dictionary or array. GetChild derives a context for each child item,
 * passes the resources down, and either shares or replaces the DefScope and TreeScope. The
 * DefScope is reference counted: the public copy constructor and GetChild take a reference with
 * AddRef, and Complete releases one with SubtractRef. ValidationComparer decides when two contexts
 * are equivalent, which lets ValidationObject drop duplicates.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Internal.PdfValidation;
	using WebAlvetor.ABCpdf14.Objects;

	internal sealed class ValidationContext
	{
		public readonly ObjectDef Def;

		/// <summary>
		/// Null for definitions that are not dictionary-like, unless EnsureDefScope creates one.
		/// </summary>
		private DefScope _defScope;

		/// <summary>
		/// Set only by GetChild for IsTreeRoot items; Signaled(-1) reports it.
		/// </summary>
		private bool _treeRoot;

		/// <summary>
		/// True when the parent had a tree scope that this child does not share; exposed as
		/// ParentHasTreeScope.
		/// </summary>
		private bool _treeChildrenOnly;

		private TreeScope _treeScope;

		/// <summary>
		/// Written only by the PageId setter, so copies and children start at zero.
		/// </summary>
		private int _pageId;

		/// <summary>
		/// The page resource dictionary.
		/// </summary>
		private IndirectObject _pageResourcesObject;

		private string _pageResourcesPath;

		private Atom _pageResources;

		/// <summary>
		/// The resource dictionary of the nearest ancestor Type 3 font dictionary.
		/// </summary>
		private IndirectObject _type3FontResourcesObject;

		private string _type3FontResourcesPath;

		private Atom _type3FontResources;

		/// <summary>
		/// Containing dictionary or array.
		/// </summary>
		private DirectParent _directParent;

		public ValidationContext(ObjectDef def, in ObjectAndAtom atom)
		{
			Def = def;
			// The second pair is default because a top-level context has no parent scope.
			_defScope = MakeDefScope(def, in atom, default);
		}

		private ValidationContext(ObjectDef ctx, DefScope defScope)
		{
			Def = ctx;
			_defScope = defScope;
		}

		/// <remarks>
		/// Typically for cloning an existing validation context, PDF-per-def.
		/// </remarks>
		public ValidationContext(ValidationContext context, ObjectDef def)
		{
			// Shares the source's DefScope and takes its own reference on it, so this copy has to
			// be completed separately. Only Def differs from the source.
			Def = def;
			_defScope = context._defScope;
			_defScope?.AddRef();
			_treeRoot = context._treeRoot;
			_treeChildrenOnly = context._treeChildrenOnly;
			_treeScope = context._treeScope;
			_pageResourcesObject = context._pageResourcesObject;
			_pageResourcesPath = context._pageResourcesPath;
			_pageResources = context._pageResources;
			_type3FontResourcesObject = context._type3FontResourcesObject;
			_type3FontResourcesPath = context._type3FontResourcesPath;
			_type3FontResources = context._type3FontResources;
			_directParent = context._directParent;
		}

		/// <remarks>
		/// For cloning.
		/// </remarks>
		private ValidationContext(ValidationContext context)
		{
			// Unlike the public copy constructor, this takes no reference on the shared DefScope.
			Def = context.Def;
			_defScope = context._defScope;
			_treeRoot = context._treeRoot;
			_treeChildrenOnly = context._treeChildrenOnly;
			_treeScope = context._treeScope;
			_pageResourcesObject = context._pageResourcesObject;
			_pageResourcesPath = context._pageResourcesPath;
			_pageResources = context._pageResources;
			_type3FontResourcesObject = context._type3FontResourcesObject;
			_type3FontResourcesPath = context._type3FontResourcesPath;
			_type3FontResources = context._type3FontResources;
			_directParent = context._directParent;
		}

		private static DefScope MakeDefScope(ObjectDef def, in ObjectAndAtom a, in ObjectAndAtom b)
		{
			// Only dictionary and variant definitions get a scope. Anything else yields null, and
			// Signaled then works only with index -1.
			if (def is DictDef or AbstractDictDef or AbstractVariantDef)
				return new DefScope(in a, in b);
			return null;
		}

		public bool ParentHasTreeScope
		{
			get
			{
				return _treeChildrenOnly;
			}
		}

		public int PageId
		{
			get
			{
				return _pageId;
			}
			set
			{
				_pageId = value;
			}
		}

		public IndirectObject PageResourcesObject
		{
			get
			{
				return _pageResourcesObject;
			}
		}

		public string PageResourcesPath
		{
			get
			{
				return _pageResourcesPath;
			}
		}

		public Atom PageResources
		{
			get
			{
				return _pageResources;
			}
		}

		public IndirectObject Type3FontResourcesObject
		{
			get
			{
				return _type3FontResourcesObject;
			}
		}

		public string Type3FontResourcesPath
		{
			get
			{
				return _type3FontResourcesPath;
			}
		}

		public Atom Type3FontResources
		{
			get
			{
				return _type3FontResources;
			}
		}

		public Atom DirectParent
		{
			get
			{
				return _directParent.Atom;
			}
		}

		public string DirectEntry
		{
			get
			{
				return _directParent.Entry;
			}
		}

		public int DirectIndex
		{
			get
			{
				return _directParent.Index;
			}
		}

		public void SetPageResources(IndirectObject obj, string path, Atom atom)
		{
			_pageResourcesObject = obj;
			_pageResourcesPath = path;
			_pageResources = atom;
		}

		public void SetType3FontResources(IndirectObject obj, string path, Atom atom)
		{
			_type3FontResourcesObject = obj;
			_type3FontResourcesPath = path;
			_type3FontResources = atom;
		}

		public void SetDirectParent(ref DirectParent v)
		{
			_directParent = v;
		}

		public void SetDirectParent(ValidationContext context)
		{
			_directParent = context._directParent;
		}

		public void Complete()
		{
			// Each call releases one reference on the shared scope.
			_defScope?.SubtractRef();
		}

		public DefScope DefScope
		{
			get
			{
				return _defScope;
			}
		}

		public TreeScope TreeScope
		{
			get
			{
				return _treeScope;
			}
		}

		public bool Signaled(int index)
		{
			// Index -1 stands for the tree root rather than a DefScope signal; any other index
			// needs a DefScope.
			if (index == -1)
				return _treeRoot;
			return _defScope.GetSignal(index) is not null;
		}

		public Signal GetSignal(int index)
		{
			// Index -1 never has a Signal object, even when the context is a tree root.
			return (index == -1) ? null : _defScope.GetSignal(index);
		}

		public DefScope EnsureDefScope()
		{
			// Created with empty object pairs, for contexts whose definition got no scope.
			if (_defScope is null)
				_defScope = new DefScope(default, default);
			return _defScope;
		}

		/// <remarks>
		/// Become the parent shared by multiple child Objects.
		/// </remarks>
		public ValidationContext CloneTreeScope()
		{
			// The copy shares every other field, including the DefScope, without AddRef.
			var c = new ValidationContext(this);
			// Requires an existing tree scope. The copy is rooted at this context's DefScope
			// object, or at default when there is none, and starts with the same inherited
			// entries.
			c._treeScope = _treeScope.Clone(_defScope?.ObjectAndAtom ?? default);
			return c;
		}

		public ValidationContext GetChild(ObjectDef def, ItemFlags flags, in ObjectAndAtom atom, bool isItemRef)
		{
			// Item references get a fresh DefScope for atom, linked to this scope's object only
			// when the definition references its parent. Inline items share this context's
			// DefScope.
			var child = new ValidationContext(def, isItemRef ?
				MakeDefScope(def, in atom, (def.ReferencesParent && _defScope is not null) ? _defScope.ObjectAndAtom : default) :
				_defScope);
			// Resource dictionaries pass down unchanged; the direct parent and PageId do not.
			child._pageResourcesObject = _pageResourcesObject;
			child._pageResourcesPath = _pageResourcesPath;
			child._pageResources = _pageResources;
			child._type3FontResourcesObject = _type3FontResourcesObject;
			child._type3FontResourcesPath = _type3FontResourcesPath;
			child._type3FontResources = _type3FontResources;
			if (!isItemRef)
				_defScope?.AddRef();
			// A tree root starts a new, empty tree scope.
			if ((flags & ItemFlags.IsTreeRoot) != 0)
			{
				child._treeRoot = true;
				child._treeScope = new TreeScope(default);
			}
			else if (isItemRef && (flags & (ItemFlags.IsTreeChild | ItemFlags.IsTreeSibling | ItemFlags.IsTreeLeafCount)) == 0)
			{
				if (_treeScope is not null)
					child._treeChildrenOnly = true;
			}
			else
			{
				// Inline items and tree links share the parent's scope, which may be null.
				child._treeScope = _treeScope;
			}
			return child;
		}

		public sealed class ValidationComparer
		{
			private ValidationContext _v;

			public ValidationComparer(ValidationContext v)
			{
				_v = v;
			}

			public bool EqualTo(ValidationContext v)
			{
				return Equal(_v, v);
			}

			private static Atom AtomFor(DefScope defScope)
			{
				return defScope?.Parent;
			}

			public static bool Equal(ValidationContext v0, ValidationContext v1)
			{
				// Both null counts as equal. Otherwise the contexts must use the same Def
				// instance, have NativeSame DefScope parents and the same tree-root flag, and have
				// tree scopes that are either both absent or have NativeSame parents. Resources,
				// the direct parent and PageId are not compared.
				return v0 is not null ?
					(v1 is not null && ReferenceEquals(v0.Def, v1.Def) && Atom.NativeSame(AtomFor(v0._defScope), AtomFor(v1._defScope)) && v0._treeRoot == v1._treeRoot &&
						((v0._treeScope is not null) ? (v1._treeScope is not null && Atom.NativeSame(v0._treeScope.Parent, v1._treeScope.Parent)) : (v1._treeScope is null))) :
					(v1 is null);
			}
		}
	}
}
