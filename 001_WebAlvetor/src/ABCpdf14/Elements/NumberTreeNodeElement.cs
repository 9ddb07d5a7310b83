/*
 * Wraps one node of a PDF number tree whose values are elements of type T, plus a NumberTree
 * wrapper that holds a root node. Kids, Nums and Limits are each read on first access into private
 * cache fields. Nums alternates integer keys at even positions with values at odd positions, and
 * NumsFactory uses the same parity to decide what kind of element to build. Validate descends into
 * every child node, checks that Nums holds key/value pairs with number keys and T values, and
 * requires Limits to have exactly two numbers. A custom ElementFactory set on a node is copied to
 * each child built by KidsFactory, so it applies to values throughout the subtree.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region NumberTreeNodeElement
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class NumberTreeNodeElement<T> : TreeNodeElement where T: Element, new()
	{
        /// <summary>
        /// Cache for the Kids array, filled on first read of EntryKids.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<NumberTreeNodeElement<T>> mEntryKids;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<Element> mEntryNums;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<int> mEntryLimits;

		#region Constructors

		public NumberTreeNodeElement() : base()
		{
			// New tree nodes default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Binds to an existing atom. Throws ArgumentException when Assign returns false.
		/// </summary>
		public NumberTreeNodeElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		public NumberTreeNodeElement(Objects.IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("ElementNoAssign"));
		}
		/// <summary>
		/// Indirect or Direct overrides the indirect default. The node is created in the relation's
		/// host.
		/// </summary>
		public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		/// <inherit/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version =base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
			// Kids, Nums and Limits all map to PDF 1.0. Other keys fall back to None once the base
			// returns None.
			if(entry == EPDF.Kids || entry == EPDF.Nums || entry == EPDF.Limits)
				#pragma warning restore SYSLIB0013
                return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		/// <inherit/>
		public override void Validate(Validation validation)
		{
			try{
				// A refused Start still runs finally, which clears the context and calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				#pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
				validation.Start(EPDF.Kids);
				#pragma warning restore SYSLIB0013
                ArrayElement<NumberTreeNodeElement<T>> Kids = EntryKids;
	            if(Kids != null)
                {
                    try
                    {
                        // The context is set on the array while its items are read and cleared in
                        // finally, even if a child throws.
                        Kids.ValidationContext = validation;
                        int count = Kids.Count;
                        for(int i=0; i<count; i++)
                        {
                            NumberTreeNodeElement<T> node = Kids[i];
                            // Each child node is validated recursively. Null items, which
                            // KidsFactory returns when assignment fails, are skipped.
                            node?.Validate(validation);
                        }
                    }
                    finally
                    {
                        Kids.ValidationContext = null;
                    }
                }
                #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                validation.Start(EPDF.Nums);
				#pragma warning restore SYSLIB0013
                ArrayElement<Element> Nums = EntryNums;
	            if(Nums != null)
                {
                    try
                    {
                        Nums.ValidationContext = validation;
                        int count = Nums.Count;
                        // An odd count leaves a key without a value. For example, 5 items are
                        // reported with the arguments 5 and 6.
                        if(count%2 == 1)
                            validation.ReportIncorrectNumberOfEntries(count, count+1);
                        for(int i=0; i<count; i++)
                        {
                            Element item =Nums[i];
                            // Null items are skipped without a report.
                            if(item != null)
                            {
                                // Even positions are keys. For [3, a, 7, b], positions 0 and 2
                                // hold 3 and 7 and must be number atoms, otherwise the actual atom
                                // type is reported.
                                if(i%2 == 0)
                                {                                
                                    validation.Start(i);
                                    validation.Seen(item.Ref);
                                    if(item.NumAtom == null)
                                        validation.ReportIncorrectItemType(typeof(NumAtom).Name, item.Atom.GetType().Name, item.Atom);
                                }
                                // Odd positions are values. A T value is validated recursively,
                                // and any other element type is reported as the wrong item type
                                // under that position's scope.
                                if(i%2 == 1)
                                {
                                    if(item is T)
                                        item.Validate(validation);
                                    else
                                    {
                                        validation.Start(i);
                                        validation.ReportIncorrectItemType(typeof(T).Name, item.GetType().Name, item.Atom);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        Nums.ValidationContext = null;
                    }
                }
                #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
                validation.Start(EPDF.Limits);
				#pragma warning restore SYSLIB0013
                System.Collections.Generic.IList<int> Limits  = EntryLimits;
	            if(Limits != null)
                {
                    try
                    {
                        // EntryLimits has just filled mEntryLimits, so the field is non-null.
                        // Setting its context makes the item reads below report into this
                        // validation.
                        mEntryLimits.ValidationContext = validation;
                        int count = Limits.Count;
                        // Limits must have exactly two numbers. A count of 3, for example, is
                        // reported with 2 as the expected count.
                        if(count != 2)
                            validation.ReportIncorrectNumberOfEntries(2, count);
                        for(int i=0; i<count; i++)
                        {
                            // Each limit is read only to run its conversion under the validation
                            // context.
                            _ = Limits[i];
                        }
                    }
                    finally
                    {
                        mEntryLimits.ValidationContext = null;
                    }
                }
			}
			catch(Exception e){validation.ReportException(this, e);}
			finally{ValidationContext = null; validation.Finish(this);}
		}

		#region Helper Methods
		public ArrayElement<NumberTreeNodeElement<T>> EntryKids
		{
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
            // Kids is read lazily, and each item is built by KidsFactory as a node of the same T.
            get{if(mEntryKids == null)mEntryKids = GetArrayElement<NumberTreeNodeElement<T>>(EPDF.Kids, false, false, false, KidsFactory); return mEntryKids;}
			set{mEntryKids = SetArrayElement<NumberTreeNodeElement<T>>(EPDF.Kids, false, false, false, KidsFactory, value);}
			#pragma warning restore SYSLIB0013
		}
		/// <summary>
		/// Resolves the atom through the host before building a child node. Returns null when the
		/// child cannot be assigned, and otherwise copies this node's ElementFactory to the child.
		/// </summary>
		private Element KidsFactory(Atom a, IndirectObject b, object c)
		{
			b.Resolve(a);
			NumberTreeNodeElement<T> node = new NumberTreeNodeElement<T>();
			if(node.Assign(a, b))
			{
				node.ElementFactory = ElementFactory;
				return node;
			}
			return null;
		}

		public ArrayElement<Element> EntryNums
		{
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
            // Nums is read lazily, and each item is built by NumsFactory according to its
            // position.
            get{if(mEntryNums == null)mEntryNums = GetArrayElement<Element>(EPDF.Nums, false, false, false, NumsFactory); return mEntryNums;}
			set{mEntryNums = SetArrayElement<Element>(EPDF.Nums, false, false, false, NumsFactory, value);}
			#pragma warning restore SYSLIB0013
		}
		/// <summary>
		/// c is unboxed to int, so a non-int argument throws InvalidCastException. Its parity
		/// chooses between a key and a value, matching the even/odd layout that Validate checks.
		/// </summary>
		private Element NumsFactory(Atom a, IndirectObject b, object c)
		{
			// Keys at even positions are wrapped as plain Element, which is why Validate checks
			// their NumAtom.
			if((int)c % 2 == 0)
                return new Element(a, b);
			// A custom ElementFactory takes priority over every type-based choice for values.
			if(ElementFactory != null)
                return ElementFactory(a, b, c);
			// File specification values have a dedicated factory. Rendition, web capture content
			// set and plain Element values use the autodetect factory.
			if(typeof(T) == typeof(FileSpecificationElement))
                return ElementFactories.FileSpecificationFactory(a, b, c);
			if(typeof(T) == typeof(RenditionElement))
                return ElementFactories.AutodetectFactory(a, b, c);
			if(typeof(T) == typeof(WebCaptureContentSetElement))
                return ElementFactories.AutodetectFactory(a, b, c);
			if(typeof(T) == typeof(Element))
                return ElementFactories.AutodetectFactory(a, b, c);
			// Any other T is built directly. If the atom cannot be assigned, null is returned and
			// Validate skips the item.
			T item = new T();
			return item.Assign(a, b) ? item : null;
		}

        public System.Collections.Generic.IList<int> EntryLimits
		{
            #pragma warning disable SYSLIB0013 // Type, member, or parameter is obsolete
            // Limits is read lazily as an array of numbers, with the same false flag used for Kids
            // and Nums.
            get{if(mEntryLimits == null)mEntryLimits = GetAtomicArrayElement<int>(EPDF.Limits, false, AtomicTypes.Numbers); return mEntryLimits;}
			// The current cache is passed in so the setter can work from the existing array before
			// the cache is replaced.
			set{mEntryLimits = SetAtomicArrayElement<int>(EPDF.Limits, AtomicTypes.Numbers, mEntryLimits, value);}
			#pragma warning restore SYSLIB0013
		}
		#endregion Helper Methods
	}
	#endregion NumberTreeNodeElement

	#region NumberTree
	/// <summary>
	/// Exposes a number tree through NameOrNumberTree with int keys, starting at the given root
	/// node.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tree")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class NumberTree<T>: NameOrNumberTree<int, T> where T: Element, new()
	{
		public NumberTree(NumberTreeNodeElement<T> root)
		{
			// The root is stored as given, with no null check.
			Root = root;
		}
	}
	#endregion NumberTree
}
