using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Name tree node.
	/// </summary>
	public class NameTreeNodeElement<T> : TreeNodeElement where T : Element, new()
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of an element from an atom at the given host.  The
		/// atom must be resolved.
		/// </summary>
		/// <param name="atom">The element's atom</param>
		/// <param name="host">The element's host</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NameTreeNodeElement(Atom atom, IndirectObject host) : this()
		{
			// Assign decides whether the atom fits this element; a false result is turned into an
			// exception so that a constructed node is always usable.
			if (!Assign(atom, host))
				throw new ArgumentException(DecrypterInternal.bkj(1512992882));
		}

		/// <summary>
		/// Creates a new instance of an element from the atom of an existing indirect
		/// dictionary object.
		/// </summary>
		/// <param name="obj">The object whose atom will form the new element</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NameTreeNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DecrypterInternal.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new instance of an element with the same host as the given element.
		/// </summary>
		/// <param name="relation">An existing element</param>
		/// <param name="options">Optional creation options</param>
		public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Options are applied before Create so that the new node is made direct or indirect as
			// asked; Default leaves the indirect setting from the parameterless constructor.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new instance of an element.
		/// </summary>
		public NameTreeNodeElement()
		{
			// Name tree nodes default to indirect objects; only CreationOptions.Direct in the
			// relation constructor overrides this.
			Indirect = true;
		}

		#endregion //Constructors

		#region Version

		/// <summary>
		/// Gets the minimum version of the entry.
		/// </summary>
		/// <param name="entry">The entry's key</param>
		/// <returns>The minimum effected version of the entry</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry known to the base class keeps the base version; only keys it does not know
			// fall through to the checks below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if ((entry == DecrypterInternal.bkj(1512965796)) || (entry == DecrypterInternal.bkj(1512965828)) || (entry == DecrypterInternal.bkj(1513006645)))
				return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		///<summary>
		/// Validates this element.
		///</summary>
		///<param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be checked, for instance when
				// it has already been visited, which stops endless recursion through cyclic Kids.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base validation and cleared in the outer finally, so
				// nested lookups report against this node.
				ValidationContext = validation;

				validation.Start(DecrypterInternal.bkj(1512965796)); //Kids
				ArrayElement<NameTreeNodeElement<T>> kids = EntryKids;
				if (kids != null)
				{
					try
					{
						kids.ValidationContext = validation;
						int kidCount = kids.Count;
						// Null kids are skipped rather than reported, so a kid that fails to
						// resolve does not stop the remaining kids from being checked.
						for (int i = 0; i < kidCount; i += 1)
						{
							NameTreeNodeElement<T> kid = kids[i];
							if (kid != null)
								kid.Validate(validation);
						}
					}
					finally
					{
						kids.ValidationContext = null;
					}
				}

				int index;

				validation.Start(DecrypterInternal.bkj(1512965828)); //Names
				ArrayElement<Element> names = EntryNames;
				if (names != null)
				{
					try
					{
						names.ValidationContext = validation;
						int pairs = names.Count;
						// Names must hold key/value pairs. An odd count such as 5 is reported as
						// one short of 6, and the loop still checks every item.
						if (pairs % 2 == 1)
							validation.ReportIncorrectNumberOfEntries(pairs, pairs + 1);
						for (index = 0; index < pairs; index += 1)
						{
							Element el = names[index];
							if (el == null)
								continue;
							// Even positions hold keys and must be strings; odd positions hold
							// values of type T, as built by NamesFactory.
							if ((index % 2) == 0) //key
							{
								validation.Start(index);
								// Seen records the key's reference against this validation.
								validation.Seen(el.Ref);
								if (el.StringAtom == null)
									validation.ReportIncorrectItemType(typeof(NameAtom).Name, el.Atom.GetType().Name, el.Atom);
							}
							if ((index % 2) == 1) //value
							{
								if (el is T)
									el.Validate(validation);
								else
								{
									validation.Start(index);
									validation.ReportIncorrectItemType(typeof(T).Name, el.GetType().Name, el.Atom);								
								}
							}
						}
					}
					finally
					{
						names.ValidationContext = null;
					}
				}


				validation.Start(DecrypterInternal.bkj(1513006645)); //Limits
				IList<string> limits = EntryLimits;
				if (limits != null)
				{
					try
					{
						// The check uses the cached atomic array behind EntryLimits so that its
						// context is set and cleared on the same object that was read.
						atoLimits.ValidationContext = validation;
						int limitCount = limits.Count;
						// Limits must hold exactly two strings, the least key and the greatest
						// key.
						if (limitCount != 2)
							validation.ReportIncorrectNumberOfEntries(2, limitCount);
						for (index = 0; index < limitCount; index += 1)
						{
							string name = limits[index];
						}
					}
					finally
					{
						atoLimits.ValidationContext = null;
					}
				}

			}
			catch (Exception exception)
			{
				// Any failure during the checks is reported rather than thrown, so validating a
				// tree never aborts part-way.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				// Finish always runs to pair with Start, even after an early return or an
				// exception.
				validation.Finish(this);
			}
		}

		#endregion //Version

		#region Entries

		/// <summary>
		/// Gets/sets the child nodes of this node.
		/// </summary>
		public ArrayElement<NameTreeNodeElement<T>> EntryKids { get { if (mEntryKids == null) mEntryKids = GetArrayElement<NameTreeNodeElement<T>>(DecrypterInternal.bkj(1512965796), false, false, false, KidsFactory); return mEntryKids; } set { mEntryKids = SetArrayElement<NameTreeNodeElement<T>>(DecrypterInternal.bkj(1512965796), false, false, false, KidsFactory, value); } }

		/// <summary>
		/// Gets/sets the key and value pairs of this node.
		/// </summary>
		public ArrayElement<Element> EntryNames { get { if (mEntryNames == null) mEntryNames = GetArrayElement<Element>(DecrypterInternal.bkj(1512965828), false, false, false, NamesFactory); return mEntryNames; } set { mEntryNames = SetArrayElement<Element>(DecrypterInternal.bkj(1512965828), false, false, false, NamesFactory, value); } }

		/// <summary>
		/// Gets/sets the least and greatest keys below this node.
		/// </summary>
		public IList<string> EntryLimits { get { if (atoLimits == null) atoLimits = GetAtomicArrayElement<string>(DecrypterInternal.bkj(1513006645), false, AtomicTypes.Strings); return atoLimits; } set { atoLimits = SetAtomicArrayElement<string>(DecrypterInternal.bkj(1513006645), AtomicTypes.Strings, atoLimits, value); } }

		#endregion //Entries

		#region Internal

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ArrayElement<NameTreeNodeElement<T>> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ArrayElement<Element> mEntryNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] AtomicArrayElement<string> atoLimits;

		Element KidsFactory(Atom atom, IndirectObject host, object context)
		{
			// The kid atom is resolved before Assign, because Assign expects a resolved atom.
			host.Resolve(atom);
			NameTreeNodeElement<T> node = new NameTreeNodeElement<T>();
			if (node.Assign(atom, host))
			{
				// Kids share the parent's ElementFactory, so values deep in the tree are built the
				// same way as values at the root.
				node.ElementFactory = ElementFactory;
				return node;
			}
			return null;
		}

		Element NamesFactory(Atom atom, IndirectObject host, object context)
		{
			// The context is the array index. Even indexes are keys and get a plain Element; odd
			// indexes are values and go through the factories below.
			if ((int)context % 2 == 0)
				return new Element(atom, host);
			// A caller-supplied factory takes priority over the type-based defaults.
			if (ElementFactory != null)
				return ElementFactory(atom, host, context);
			if (typeof(T) == typeof(FileSpecificationElement))
				return ElementFactories.FileSpecificationFactory(atom, host, context);
			if (typeof(T) == typeof(RenditionElement))
				return ElementFactories.AutodetectFactory(atom, host, context);
			if (typeof(T) == typeof(WebCaptureContentSetElement))
				return ElementFactories.AutodetectFactory(atom, host, context);
			if (typeof(T) == typeof(Element))
				return ElementFactories.AutodetectFactory(atom, host, context);
			// For other types the value is built directly; it comes out null when the atom does
			// not fit T.
			T value = new T();
			return value.Assign(atom, host) ? value : null;
		}

		#endregion //Internal

	}


	/// <summary>
	/// Name tree.
	/// </summary>
	public class NameTree<T> : NameOrNumberTree<string, T> where T : Element, new()
	{

		#region Constructors

		/// <summary>
		/// Create a new named destination tree from a root named destination node element.
		/// </summary>
		/// <param name="root">The root node</param>
		public NameTree(NameTreeNodeElement<T> root)
		{
			Root = root;
		}

		#endregion //Constructors

	}

}
