/*
 * Wraps a PDF dictionary atom as a page-tree node, with typed accessors for its entries and a
 * Validate pass over them. The constructors either attach to an existing atom or indirect object
 * through Assign, throwing ArgumentException when that fails, or create a fresh dictionary in the
 * host of a related element. Element-valued getters build their wrapper on first read and keep it
 * in an m-field; setters store whatever SetElement or SetArrayElement returns, and ClearCache
 * drops these fields so the next read rebuilds them from the atom. Validate checks the entries in
 * a fixed order and recurses into the parent, the kids, the resources and both boxes.
 * ValidateAsRoot must be set before Validate runs, because it decides whether a parent entry is
 * forbidden or required.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class PageTreeNodeElement : Element
	{
		private static class FactoryHolder
		{
			public static Factory Instance;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mValidateAsRoot;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryKids;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PageTreeNodeElement() : base()
		{
			// The other constructors chain here first, so a node starts as indirect before Assign
			// or Create runs; only CreationOptions.Direct in the relation constructor turns it
			// back to false.
			Indirect = true;
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PageTreeNodeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				// Assign returns false when the base rejects the atom or when the atom is not a
				// DictAtom.
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PageTreeNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so the node keeps the Indirect = true
			// set by the default constructor.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// A null relation throws NullReferenceException here, before any atom is created.
			Create(relation.Host);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// Takes a nonindirect PDF Atom object and tries to connect to it, rather than creating a new Atom.
		/// If the input is invalid, the function returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test runs only after base.Assign has
			// succeeded and set Atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<PageTreeNodeElement>(this, Indirect);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base keys come first; the four added are the keys that Validate reports as missing
			// for EntryType, EntryParent, EntryKids and EntryCount.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1512978064),
				am.bkj(1512976456),
				am.bkj(1512965796),
				am.bkj(1513006385)
			});
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class gets the first say, and only an Unknown result falls through to this
			// class's own keys.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown)
			{
				return result;
			}
			if (entry == null)
			{
				return result;
			}
			// These are the eight keys behind the Entry properties. For example, the key read by
			// EntryRotate yields PDF10, while any other key leaves the result Unknown.
			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512965796)
				|| entry == am.bkj(1512976456)
				|| entry == am.bkj(1513005885)
				|| entry == am.bkj(1513006385)
				|| entry == am.bkj(1512976504)
				|| entry == am.bkj(1513019904)
				|| entry == am.bkj(1512991417))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ValidateAsRoot
		{
			get
			{
				return mValidateAsRoot;
			}
			set
			{
				mValidateAsRoot = value;
			}
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so ValidationContext is cleared
				// and validation.Finish is called. Apart from this check, nothing in the method
				// stops the recursion into the parent and the kids from reaching a node again.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is set after base.Validate, so it is in place for the entry checks
				// below and for ReportNotIndirectObject.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null type is reported only once, as missing; a type that is present but not
				// the expected constant is reported as incorrect.
				if (!(entryType == am.bkj(1512991566)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1512976456));
				PageTreeNodeElement entryParent = EntryParent;
				// With ValidateAsRoot true, a parent is reported as an unknown entry; with it
				// false, a missing parent is reported as required. A root without a parent, or a
				// non-root with one, reports nothing.
				if (ValidateAsRoot && entryParent != null)
				{
					validation.ReportUnknownEntryName(am.bkj(1512976456));
				}
				else if (!ValidateAsRoot && entryParent == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryParent != null)
				{
					// A parent without a Ref is a direct object, which is reported as an error
					// here.
					if (entryParent.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryParent.Validate(validation);
				}
				validation.Start(am.bkj(1512965796));
				ArrayElement<Element> entryKids = EntryKids;
				if (entryKids == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryKids != null)
				{
					// The count is read once; the loop skips null kids.
					int num = entryKids.Count;
					int i;
					try
					{
						// This uses the field rather than the local, but the EntryKids getter has
						// just filled the field, so both refer to the same object. The finally
						// block clears the kids' context even if a kid's Validate throws.
						mEntryKids.ValidationContext = ValidationContext;
						for (i = 0; i < num; i++)
						{
							Element element = entryKids[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513006385));
				// Only the presence of the count is checked.
				if (!EntryCount.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512976504));
				ResourceElement entryResources = EntryResources;
				if (entryResources != null)
				{
					entryResources.Validate(validation);
				}
				validation.Start(am.bkj(1513019904));
				RectangleElement entryMediaBox = EntryMediaBox;
				if (entryMediaBox != null)
				{
					entryMediaBox.Validate(validation);
				}
				validation.Start(am.bkj(1512991417));
				RectangleElement entryCropBox = EntryCropBox;
				if (entryCropBox != null)
				{
					entryCropBox.Validate(validation);
				}
				validation.Start(am.bkj(1513005885));
				// The getter runs inside the try, so any exception it throws is passed to
				// ReportException.
				int? entryRotate = EntryRotate;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		public PageTreeNodeElement EntryParent
		{
			get
			{
				if (mEntryParent == null)
				{
					// A null result is not cached, so an absent parent is looked up again on every
					// read.
					mEntryParent = GetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null);
				}
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null, value);
			}
		}

		public ArrayElement<Element> EntryKids
		{
			get
			{
				if (mEntryKids == null)
				{
					// PageOrPageNodeFactory builds each array item, so a kid may be either kind of
					// element; the array type is therefore Element.
					mEntryKids = GetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory);
				}
				return mEntryKids;
			}
			set
			{
				mEntryKids = SetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory, value);
			}
		}

		public int? EntryCount
		{
			get
			{
				// Numeric and name entries are read straight from the atom each time and have no
				// cache field.
				return GetNum(am.bkj(1513006385));
			}
			set
			{
				SetNum(am.bkj(1513006385), value);
			}
		}

		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<ResourceElement>(am.bkj(1512976504), false, null);
				}
				return mEntryResources;
			}
			set
			{
				mEntryResources = SetElement<ResourceElement>(am.bkj(1512976504), false, null, value);
			}
		}

		public RectangleElement EntryMediaBox
		{
			get
			{
				if (mEntryMediaBox == null)
				{
					mEntryMediaBox = GetElement<RectangleElement>(am.bkj(1513019904), false, null);
				}
				return mEntryMediaBox;
			}
			set
			{
				mEntryMediaBox = SetElement<RectangleElement>(am.bkj(1513019904), false, null, value);
			}
		}

		public RectangleElement EntryCropBox
		{
			get
			{
				if (mEntryCropBox == null)
				{
					mEntryCropBox = GetElement<RectangleElement>(am.bkj(1512991417), false, null);
				}
				return mEntryCropBox;
			}
			set
			{
				mEntryCropBox = SetElement<RectangleElement>(am.bkj(1512991417), false, null, value);
			}
		}

		public int? EntryRotate
		{
			get
			{
				return GetNum(am.bkj(1513005885));
			}
			set
			{
				SetNum(am.bkj(1513005885), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the cached wrapper fields are reset here; if the atom changes underneath
			// without this call, the getters keep returning stale wrappers.
			mEntryParent = null;
			mEntryKids = null;
			mEntryResources = null;
			mEntryMediaBox = null;
			mEntryCropBox = null;
		}
	}
}
