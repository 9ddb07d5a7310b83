/*
 * Represents one node of a name tree, and NameTree<T> wraps a root node. Each node reads its kid
 * nodes, key/value pairs and key limits from its dictionary on first access and caches them.
 * KidFactory builds each kid and hands it this node's ElementFactory, so kids build their values
 * the same way. NameFactory builds pair items: even positions become plain elements, and odd
 * positions get a factory chosen by ElementFactory and T. Validate checks kids recursively, then
 * the pairs array's length and item types, then the limits count, all against one shared
 * Validation object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

   /// <summary>
   /// Node of a name tree.
   /// </summary>
   public class NameTreeNodeElement<T> : TreeNodeElement
      where T : Element, new() {

      /// <summary>
      /// Null until EntryKids is first read; the setter replaces it with whatever SetArrayElement
      /// returns.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] ArrayElement<NameTreeNodeElement<T>> mEntryKids;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] ArrayElement<Element> mEntryNames;
      /// <summary>
      /// Filled by the EntryLimits getter; Validate uses this field directly once that getter has
      /// returned non-null.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] AtomicArrayElement<string> mEntryLimits;

      public NameTreeNodeElement() {
         // New nodes default to indirect objects; the relation constructor can override this
         // through its options.
         Indirect = true;
      }
      public NameTreeNodeElement(Atom atom,IndirectObject host)
         : this() {
         // Assign fails when the atom can't be bound, so the constructor throws rather than
         // leaving an unbound node.
         if (!Assign(atom,host))
            throw new ArgumentException(am.bkj(1512992882));
      }
      public NameTreeNodeElement(IndirectObject obj)
         : this() {
         if (!Assign(obj))
            throw new ArgumentException(am.bkj(1512992830));
      }
      public NameTreeNodeElement(Element relation,CreationOptions options = CreationOptions.Default)
         : this() {
         // With CreationOptions.Default neither branch runs, so the indirect default set by this()
         // stands; Create then makes the node in the relation's host.
         if (options == CreationOptions.Indirect) Indirect = true;
         if (options == CreationOptions.Direct) Indirect = false;
         Create(relation.Host);
      }

      /// <summary>
      /// Gets the version of P-DF required to support the specified entry.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         // The base class answers first; only keys it doesn't know fall through to the three keys
         // used by EntryKids, EntryNames and EntryLimits, all version 1.0.
         PDFVersion ret = base.GetEntryVersion(entry);
         if (ret != PDFVersion.None) return ret;
         if (entry == am.bkj(1512965796) || entry == am.bkj(1512965828) || entry == am.bkj(1513006645)) return PDFVersion.PDF10;
         return PDFVersion.None;
      }

      /// <summary>
      /// Checks for compliance with the P-DF standard.
      /// </summary>
      public override void Validate(Validation validation) {
         try {
            // A return here still runs the finally block, so Finish is called even when Start
            // declines this node.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start(am.bkj(1512965796));
            {
               ArrayElement<NameTreeNodeElement<T>> arr = EntryKids;
               if (arr != null) {
                  try {
                     // The array's context is set while its kids validate; the finally clears it
                     // even if a kid throws, and the outer catch reports the exception.
                     arr.ValidationContext = validation;
                     {
                        int i, l = arr.Count;
                        // Null kids are skipped; each other kid validates recursively with the
                        // same Validation, so the whole subtree is checked depth-first.
                        for (i = 0; i < l; i++) {
                           NameTreeNodeElement<T> o = arr[i];
                           if (o != null)
                              o.Validate(validation);
                        }
                     }
                  }
                  finally {
                     arr.ValidationContext = null;
                  }
               }
            }
            validation.Start(am.bkj(1512965828));
            {
               Element e;
               int i;
               int l;
               ArrayElement<Element> arr;
               arr = EntryNames;
               if (arr != null) {
                  try {
                     arr.ValidationContext = validation;
                     l = arr.Count;
                     // Items alternate key, value, so an odd count leaves a key without a value; 5
                     // items reports 5 and 6.
                     if (l % 2 == 1) validation.ReportIncorrectNumberOfEntries(l,l + 1);
                     for (i = 0; i < l; i++) {
                        e = arr[i];
                        if (e != null) {
                           // Even positions are keys: each is marked seen by its reference and
                           // must carry a string atom.
                           if (i % 2 == 0) {
                              validation.Start(i);
                              validation.Seen(e.Ref);
                              if (e.StringAtom == null) validation.ReportIncorrectItemType(typeof(NameAtom).Name,e.Atom.GetType().Name,e.Atom);
                           }
                           // Odd positions are values and must be instances of T; in a
                           // NameTree<FileSpecificationElement>, index 1 must be a
                           // FileSpecificationElement or it is reported with both type names.
                           if (i % 2 == 1) {
                              if (e is T)
                                 e.Validate(validation);
                              else {
                                 validation.Start(i);
                                 validation.ReportIncorrectItemType(typeof(T).Name,e.GetType().Name,e.Atom);
                              }
                           }
                        }
                     }
                  }
                  finally {
                     arr.ValidationContext = null;
                  }
               }
            }
            validation.Start(am.bkj(1513006645));
            {
               IList<string> strs = EntryLimits;
               String str;
               int i;
               int l;
               if (strs != null) {
                  try {
                     mEntryLimits.ValidationContext = validation;
                     l = strs.Count;
                     // Exactly two limits are expected; 3 items reports 2 and 3.
                     if (l != 2) validation.ReportIncorrectNumberOfEntries(2,l);
                     for (i = 0; i < l; i++) {
                        str = strs[i];
                     }
                  }
                  finally {
                     mEntryLimits.ValidationContext = null;
                  }
               }
            }
         }
         catch (Exception err) {
            // Exceptions from any check are recorded against this node instead of propagating; the
            // finally still clears the context and calls Finish.
            validation.ReportException(this,err);
         }
         finally {
            ValidationContext = null;
            validation.Finish(this);
         }
      }

#region Entries
      /// <summary>
      /// Gets or sets the immediate kid nodes of the current node.
      /// </summary>
      public ArrayElement<NameTreeNodeElement<T>> EntryKids {
         get {
            // Each item is built by KidFactory; later reads reuse the cached wrapper.
            if (mEntryKids == null) mEntryKids = GetArrayElement<NameTreeNodeElement<T>>(am.bkj(1512965796),false,false,false,new Element.Factory(KidFactory));
            return mEntryKids;
         }
         set {
            mEntryKids = SetArrayElement<NameTreeNodeElement<T>>(am.bkj(1512965796),false,false,false,new Element.Factory(KidFactory),value);
         }
      }
      /// <summary>
      /// Resolves the atom in host b before wrapping it and returns null when Assign rejects it;
      /// the third argument is ignored.
      /// </summary>
      private Element KidFactory(Atom a,IndirectObject b,object c) {
         b.Resolve(a); NameTreeNodeElement<T> ele = new NameTreeNodeElement<T>();
         if (ele.Assign(a,b)) {
            // Passing this node's factory down means kids at every depth build their values the
            // same way as the node they were read from.
            ele.ElementFactory = ElementFactory;
            return ele;
         }
         return null;
      }
      /// <summary>
      /// Gets or sets the name-object pairs of the current node.
      /// </summary>
      public ArrayElement<Element> EntryNames {
         get {
            if (mEntryNames == null) mEntryNames = GetArrayElement<Element>(am.bkj(1512965828),false,false,false,new Element.Factory(NameFactory));
            return mEntryNames;
         }
         set {
            mEntryNames = SetArrayElement<Element>(am.bkj(1512965828),false,false,false,new Element.Factory(NameFactory),value);
         }
      }
      private Element NameFactory(Atom a,IndirectObject b,object c) {
         // c is unboxed as an int, and its parity picks the branch. Even gives a plain Element,
         // matching the key positions Validate checks. Odd values use a custom ElementFactory
         // first, then shared factories for known T types, and otherwise a new T that must accept
         // the atom.
         if ((int)c % 2 == 0) return new Element(a,b);
         if (ElementFactory != null) return ElementFactory(a,b,c);
         if (typeof(T) == typeof(FileSpecificationElement)) return ElementFactories.FileSpecificationFactory(a,b,c);
         // With no ElementFactory set, a NameTree<RenditionElement> value at index 3 goes through
         // AutodetectFactory instead of a plain new T.
         if (typeof(T) == typeof(RenditionElement)) return ElementFactories.AutodetectFactory(a,b,c);
         if (typeof(T) == typeof(WebCaptureContentSetElement)) return ElementFactories.AutodetectFactory(a,b,c);
         if (typeof(T) == typeof(Element)) return ElementFactories.AutodetectFactory(a,b,c);
         T ele = new T();
         return ele.Assign(a,b) ? ele : null;
      }
      /// <summary>
      /// Gets or sets the lower and upper limits of keys included in the current node.
      /// </summary>
      public IList<string> EntryLimits {
         get {
            // Limits are read once as an array of strings and then cached.
            if (mEntryLimits == null) mEntryLimits = GetAtomicArrayElement<string>(am.bkj(1513006645),false,AtomicTypes.Strings);
            return mEntryLimits;
         }
         set {
            // The setter passes the current wrapper along with the new value.
            mEntryLimits = SetAtomicArrayElement<string>(am.bkj(1513006645),AtomicTypes.Strings,mEntryLimits,value);
         }
      }
#endregion

   }

   /// <summary>
   /// A name tree maps name objects to corresponding document objects.
   /// </summary>
   /// <typeparam name="T">The type of object associated with each name.</typeparam>
   public class NameTree<T> : NameOrNumberTree<String,T>
      where T : Element, new() {
      public NameTree(NameTreeNodeElement<T> root) : base() {
         // The given node becomes the root; string keys come from the NameOrNumberTree<String,T>
         // base.
         Root = root;
      }
   }
}
