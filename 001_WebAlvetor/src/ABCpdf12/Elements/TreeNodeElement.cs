/*
 * Wraps one node of a tree and classifies it as root, intermediate or leaf from the keys its
 * dictionary holds. A node is root when one key is absent; among non-roots, holding a second key
 * makes it intermediate and lacking it makes it a leaf. Assign also switches off Indirect for
 * non-root nodes that hold any of three keys, before binding.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class TreeNodeElement : Element
	{
		#region Inheritance
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Element.Factory mElementFactory;
		internal Element.Factory ElementFactory
		{
			get {return mElementFactory;}
			set {mElementFactory = value;}
		}
		#endregion
		
		#region Convenience
			public bool IsRoot
			{
				// With no dictionary, IsRoot, IsIntermediate and IsLeaf are all false; otherwise
				// each non-root node is exactly one of intermediate or leaf.
				get {return (DictAtom != null &&
											DictAtom[am.bkj(1513006645)] == null);}
			}

			public bool IsIntermediate
			{
				get {return (!IsRoot &&
										DictAtom != null && 
											DictAtom[am.bkj(1512965796)] != null);}
			}

			public bool IsLeaf
			{
				get {return (!IsRoot &&
										DictAtom != null && 
											DictAtom[am.bkj(1512965796)] == null);}
			}
		#endregion
		#region Construction
		public TreeNodeElement() : base()
		{
			Indirect = true;
		}

		public TreeNodeElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public TreeNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			DictAtom dictAtom = host.Resolve(atom) as DictAtom;
			// Empty or non-dictionary atoms skip this check and keep the Indirect = true set by
			// the constructor; Indirect is changed before base.Assign, so the change stays even if
			// binding then fails.
			if (dictAtom != null && dictAtom.Count > 0)
			{
				if (dictAtom.Contains(am.bkj(1512965796)) ||
						dictAtom.Contains(am.bkj(1512965828)) ||
							dictAtom.Contains(am.bkj(1513006904)))
				{
					if (!dictAtom.Contains(am.bkj(1513006645)))
						Indirect = false;
				}
			}
			return base.Assign(atom, host) &&
				Atom is Atoms.DictAtom;
		}
		#endregion
	}
}
