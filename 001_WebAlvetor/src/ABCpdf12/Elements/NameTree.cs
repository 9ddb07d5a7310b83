/*
 * Models one node of a PDF name tree whose values are elements of type T. It exposes the node's
 * child-node array, its flat key/value array and its limits array as wrappers that are built on
 * first use and then cached. Kids are wrapped as nodes of the same type that copy this node's
 * ElementFactory, so a custom factory set on the root reaches every descendant read through
 * EntryKids. Validate walks the three arrays in order, recursing into child nodes and into each
 * value. NameTree<T> binds such a node as the root of the generic tree base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class NameTreeNodeElement<T> : TreeNodeElement where T : Element, new() {
		#region Variables
		/// <summary>
		/// Cached child-node wrapper; it stays null until EntryKids is first read or set, and later
		/// reads return this same instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ArrayElement<NameTreeNodeElement<T>> mEntryKids;		// Optional.		Only in non-leaf nodes - G.3					- _G.3.9.6_ - v1.0
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ArrayElement<Element> mEntryNames;						// Optional.		Only in leaf nodes - G.3						- _G.3.9.6_ - v1.0
		/// <summary>
		/// Key range of the node, read as plain strings rather than element wrappers; Validate
		/// expects exactly two of them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<string> mEntryLimits;					// Optional, ARRAY	(Required in inter mediate and roots, otherwise both or neither) G.3 - _G.3.9.6_ - v1.0
		#endregion

		/// <summary>
		/// Nodes default to indirect objects; only the Element-relation constructor can switch this
		/// off, by passing Direct.
		/// </summary>
		public NameTreeNodeElement() { Indirect = true; }
		public NameTreeNodeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882)); }
		public NameTreeNodeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830)); }
		/// <summary>
		/// With Default neither branch runs, so the indirect setting made by this() stays; the node
		/// is then created in the relation's host.
		/// </summary>
		public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		public override PDFVersion GetEntryVersion(string entry) {
			// Base entries take precedence; the three tree entries are mapped, each to PDF 1.0,
			// only when the base returns None.
			PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.None) return ver;
			if (entry == StringTable.Get(1512965796)) return PDFVersion.PDF10; // mEntryKids
			if (entry == StringTable.Get(1512965828)) return PDFVersion.PDF10; // mEntryNames
			if (entry == StringTable.Get(1513006645)) return PDFVersion.PDF10; // mEntryLimits
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) { // 7.7.4.3
			try {
				// A false Start ends this node's validation early, and the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(StringTable.Get(1512965796));
				{// Optional, ARRAY - G.3
					ArrayElement<NameTreeNodeElement<T>> arr = this.EntryKids;
					if (arr != null) { // can be an invalid type
						try {
							arr.ValidationContext = validation;

							int n = arr.Count;
							for (int i = 0; i < n; i++) {
								NameTreeNodeElement<T> itm = arr[i];
								// Null items are skipped; each present child validates itself the
								// same way, so the whole subtree below this node is visited.
								if (itm != null) itm.Validate(validation);
							}
						} finally { arr.ValidationContext = null; }
					}
				}
				validation.Start(StringTable.Get(1512965828));
				{ // Optional, ARRAY - G.3
					ArrayElement<Element> arr = this.EntryNames;
					if (arr != null) { // can be an invalid type
						try {
							arr.ValidationContext = validation;

							int n = arr.Count;
							// Names holds alternating key/value pairs, so an odd count means the
							// last key has no value; for example n = 5 is reported as expecting 6.
							if (n % 2 == 1) validation.ReportIncorrectNumberOfEntries(n, n + 1);
							for (int i = 0; i < n; i++) {
								Element itm = arr[i];
								if (itm != null) {
									// Even positions are keys: each is marked seen and must carry
									// a string atom, otherwise its actual atom type is reported.
									if (i % 2 == 0) {
										validation.Start(i);
										validation.Seen(itm.Ref);
										if (itm.StringAtom == null) validation.ReportIncorrectItemType(typeof(NameAtom).Name, itm.Atom.GetType().Name, itm.Atom);
									}
									// Odd positions are values: a T is validated recursively,
									// while any other type is reported at its index with its
									// actual type name.
									if (i % 2 == 1) {
										if (itm is T) {
											itm.Validate(validation);
										} else {
											validation.Start(i);
											validation.ReportIncorrectItemType(typeof(T).Name, itm.GetType().Name, itm.Atom);
										}
									}
								}
							}
						} finally { arr.ValidationContext = null; }
					}
				}
				validation.Start(StringTable.Get(1513006645));
				{ // (Required in intermediate and root nodes; otherwise optional) ARRAY - G.3
					IList<string> arr = this.EntryLimits;
					if (arr != null) { // can be an invalid type
						try {
							mEntryLimits.ValidationContext = validation;

							int n = arr.Count;
							// Any count other than two is reported; for example 3 items are
							// reported as expected 2, found 3.
							if (n != 2) validation.ReportIncorrectNumberOfEntries(2, n);
							for (int i = 0; i < n; i++) {
								string itm = arr[i];
							}
						} finally { mEntryLimits.ValidationContext = null; }
					}
				}
			} catch (Exception ex) { validation.ReportException(this, ex);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		public ArrayElement<NameTreeNodeElement<T>> EntryKids {
			// The factory resolves the atom in its host before wrapping it; a child that fails
			// Assign becomes null, and a successful one receives this node's ElementFactory so
			// custom value creation carries down the tree.
			get { return mEntryKids ?? (mEntryKids = GetArrayElement<NameTreeNodeElement<T>>(StringTable.Get(1512965796), false, false, false, (atom, host, refs) => { host.Resolve(atom); var node = new NameTreeNodeElement<T>(); if (node.Assign(atom, host)) { node.ElementFactory = this.ElementFactory; return node; } return null; })); } // Option, ARRAY
			// Uses the same node factory as the getter and replaces the cache with whatever
			// SetArrayElement returns.
			set { mEntryKids = SetArrayElement<NameTreeNodeElement<T>>(StringTable.Get(1512965796), false, false, false, (atom, host, refs) => { host.Resolve(atom); var node = new NameTreeNodeElement<T>(); if (node.Assign(atom, host)) { node.ElementFactory = this.ElementFactory; return node; } return null; }, value); }
		}
		public ArrayElement<Element> EntryNames {
			// The wrapper is chosen by position: even indexes (keys) become plain Elements; odd
			// indexes (values) use this node's ElementFactory if one is set, else the
			// file-specification factory for FileSpecificationElement, the autodetect factory for
			// RenditionElement, WebCaptureContentSetElement or Element, and otherwise a new T
			// through CreateValue. For example, index 3 in a tree of FileSpecificationElement with
			// no custom factory goes to FileSpecificationFactory.
			get { return mEntryNames ?? (mEntryNames = GetArrayElement<Element>(StringTable.Get(1512965828), false, false, false, (atom, host, refs) => ((int)refs) % 2 == 0? new Element(atom, host): (this.ElementFactory != null? this.ElementFactory(atom, host, refs): (typeof(T) == typeof(FileSpecificationElement)? ElementFactories.FileSpecificationFactory(atom, host, refs) : (typeof(T) == typeof(RenditionElement)? ElementFactories.AutodetectFactory(atom, host, refs) : (typeof(T) == typeof(WebCaptureContentSetElement)? ElementFactories.AutodetectFactory(atom, host, refs) : (typeof(T) == typeof(Element)? ElementFactories.AutodetectFactory(atom, host, refs) : CreateValue(atom, host)))))))); }
			// Repeats the getter's position-based factory chain, so values set here are wrapped by
			// the same rules as values read.
			set { mEntryNames = SetArrayElement<Element>(StringTable.Get(1512965828), false, false, false, (atom, host, refs) => ((int)refs) % 2 == 0? new Element(atom, host): (this.ElementFactory != null? this.ElementFactory(atom, host, refs): (typeof(T) == typeof(FileSpecificationElement)? ElementFactories.FileSpecificationFactory(atom, host, refs) : (typeof(T) == typeof(RenditionElement)? ElementFactories.AutodetectFactory(atom, host, refs) : (typeof(T) == typeof(WebCaptureContentSetElement)? ElementFactories.AutodetectFactory(atom, host, refs) : (typeof(T) == typeof(Element)? ElementFactories.AutodetectFactory(atom, host, refs) : CreateValue(atom, host)))))), value); } } // Option, ARRAY as list of key/values
		/// <summary>
		/// Builds a blank T through its parameterless constructor and keeps it only if Assign
		/// accepts the atom; otherwise the value slot gets null.
		/// </summary>
		private static Element CreateValue(Atom atom, IndirectObject host) { T value = Activator.CreateInstance<T>(); return value.Assign(atom, host) ? value : null; }
		public IList<string> EntryLimits {
			// Read as an atomic string array with no element factory; the cached list is returned
			// on later reads.
			get { return mEntryLimits ?? (mEntryLimits = GetAtomicArrayElement<string>(StringTable.Get(1513006645), false, AtomicTypes.Strings)); } // (Required in intermediate and root nodes; otherwise optional) Option, ARRAY
			// The current cache is handed to SetAtomicArrayElement together with the new list, and
			// its result becomes the new cache.
			set { mEntryLimits = SetAtomicArrayElement<string>(StringTable.Get(1513006645), AtomicTypes.Strings, mEntryLimits, value); }
		}
	}
	/// <summary>
	/// Binds a root name-tree node to the generic name-or-number tree base with string keys.
	/// </summary>
	public class NameTree<T> : NameOrNumberTree<string, T> where T : Element, new() {
		public NameTree(NameTreeNodeElement<T> root) { Root = root; }
	}
}
