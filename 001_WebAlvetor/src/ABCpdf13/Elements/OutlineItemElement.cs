#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed view over an outline item dictionary. Entry properties cache the child elements they
	/// resolve, so repeated reads of one entry return the same instance until ClearCache or a
	/// setter replaces it.
	/// </summary>
	public class OutlineItemElement : Element
	{
		public OutlineItemElement()
		{
			// Outline items default to indirect objects because the sibling and child links of
			// other items refer to them by reference.
			Indirect = true;
		}

		public OutlineItemElement(Atom atom, IndirectObject host)
			:
			this()
		{
			// Assign succeeds only when the atom is a dictionary, so any other atom kind makes
			// this constructor throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(@"Assignment failed");
			}
		}

		public OutlineItemElement(IndirectObject obj)
			:
			this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(@"Assignment failed");
			}
		}

		/// <summary>
		/// Default leaves the indirect setting from this(), so a new outline item is indirect
		/// unless Direct is passed.
		/// </summary>
		public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default)
			:
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the relation's host document, so relation must not
			// be null.
			Create(relation.Host);
		}
		
		/// <summary>
		/// The base assignment runs first, so Atom is already set when the dictionary check reads
		/// it.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone()
		{
			// The clone keeps this element's direct or indirect form.
			return base.Clone<OutlineItemElement>(this, Indirect);
		}

		/// <summary>
		/// Intended for internal use only
	    /// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Every key named here is added whether or not the dictionary holds it, including
			// Prev, Next, First, Last and Count.
			entries.AddRange(new string[] { "Title", "Parent", "Prev", "Next", "First", "Last", "Count" });
		}
				
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A version known to the base class for a shared key takes precedence over the table
			// below.
			if(ver != PDFVersion.Unknown)
			{
				return ver;
			}
			switch(entry)
			{
				case "Title": return PDFVersion.PDF10;
				case "Parent": return PDFVersion.PDF10;
				case "Prev": return PDFVersion.PDF10;
				case "Next": return PDFVersion.PDF10;
				case "First": return PDFVersion.PDF10;
				case "Last": return PDFVersion.PDF10;
				case "Count": return PDFVersion.PDF10;
				case "Dest": return PDFVersion.PDF10;
				case "A": return PDFVersion.PDF11;
				case "SE": return PDFVersion.PDF13;
				case "C": return PDFVersion.PDF14;
				case "F": return PDFVersion.PDF14;
			}
			// Keys not listed fall through and return Unknown.
			return ver;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start rejects this element, the finally block still runs, so Finish pairs
				// with every Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only for the duration of this call so that nested array
				// checks can report into it, and it is cleared in finally.
				ValidationContext = validation;
				validation.Start("Title");
				if (EntryTitle == null) validation.ReportMissingRequiredEntry();
				validation.Start("Parent");
				Element entryParent = EntryParent;
				if (entryParent != null) entryParent.Validate(validation);
				validation.Start("Prev");
				// A Prev value that does not resolve to an outline item is skipped here rather
				// than reported.
				if (EntryPrev is OutlineItemElement entryPrev)
				{
					// The sibling and child links are expected to be indirect references, and a
					// direct dictionary is reported here without stopping validation.
					if (entryPrev.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryPrev.Validate(validation);
				}
				validation.Start("Next");
				if (EntryNext is OutlineItemElement entryNext)
				{
					if (entryNext.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryNext.Validate(validation);
				}
				validation.Start("First");
				if (EntryFirst is OutlineItemElement entryFirst)
				{
					if (entryFirst.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryFirst.Validate(validation);
				}
				validation.Start("Last");
				if (EntryLast is OutlineItemElement entryLast)
				{
					if (entryLast.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryLast.Validate(validation);
				}
				validation.Start("Count");
				// Count is read only so that a malformed value raises inside the try and is
				// reported as an exception.
				var entryCount = EntryCount;
				validation.Start("Dest");
				Element entryDest = EntryDest;
				// A named or string destination holds no dictionary, so only its text is read.
				if (entryDest is Element destBase && destBase.Atom is NameAtom destName)
				{
					var name = destName.Text;
				}
				if (entryDest is Element destBase2 && destBase2.Atom is StringAtom destString)
				{
					var str = destString.Text;
				}
				// Every non-null Dest, including names and strings, is passed on to its own
				// Validate.
				if (entryDest is Element oel4 && oel4 != null) oel4.Validate(validation);
				validation.Start("A");
				ActionElement entryA = EntryA;
				if (entryA != null) entryA.Validate(validation);
				validation.Start("SE");
				if (EntrySE is Element entrySE)
				{
					if (entrySE.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entrySE.Validate(validation);
				}
				validation.Start("C");
				IList<double> entryC = EntryC;
				if (entryC != null)
				{
					int savi7 = entryC.Count;
					// A wrong length is reported once, and then every component present is still
					// range checked.
					if (savi7 != 3) validation.ReportIncorrectNumberOfEntries(3, savi7);
					try
					{
						// The array element receives the context so that errors raised while
						// reading its items are attributed to this entry.
						mEntryC.ValidationContext = ValidationContext;
						for (int savi8 = 0; savi8 < savi7; savi8++)
						{
							double savi9 = entryC[savi8];
							// Each component must lie between 0 and 1 inclusive. For example, 1.2
							// and -0.1 are each reported once.
							if (savi9 < 0) validation.ReportIncorrectEntryValue(savi9.ToString());
							if (savi9 > 1) validation.ReportIncorrectEntryValue(savi9.ToString());
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
				validation.Start("F");
				var entryF = EntryF;
			}
			catch (Exception e)
			{
				// Any exception while reading entries is recorded against this element instead of
				// escaping, so validation of the rest of the document goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// 
		///   Entry: Title
		///   Type: string
		///   Required: True
		///   Notes: The text that will be displayed for this item on the screen.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public string EntryTitle /* Entry: Title:Required:1.0 */
		{
			get
			{
				return GetString(@"Title");
			}
			set
			{
				SetString(@"Title", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: Parent
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: The outline item's parent in the outline hierarchy.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public Element EntryParent /* Entry: Parent: Optional : 1.0 */
		{
			get
			{
				// A null cache triggers a fresh lookup, so an absent entry is looked up again on
				// every read.
				if (mEntryParent == null)
				{
					Atom vAtom = DictAtom[@"Parent"];
					Atom rAtom = Host.Resolve(vAtom);
					if (rAtom != null)
					{
						// A parent dictionary with no Parent key of its own is taken to be the
						// outline root. Any other parent is read as another outline item.
						if (rAtom is DictAtom rAtomDA && rAtomDA[@"Parent"] == null)
							mEntryParent = GetElement<OutlineElement>(@"Parent", true, null);
						else
							mEntryParent = GetElement<OutlineItemElement>(@"Parent", true, null);
					}
				}
				return mEntryParent;
			}
			set
			{
				// The setter checks the root type before the item type, so each value is stored
				// under its own concrete type, and null removes the key.
				if (value is OutlineElement)
					mEntryParent = SetElement<OutlineElement>(@"Parent", true, null, value as OutlineElement);
				else if (value is OutlineItemElement)
					mEntryParent = SetElement<OutlineItemElement>(@"Parent", true, null, value as OutlineItemElement);
				else if (value != null)
					mEntryParent = SetElement<Element>(@"Parent", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryParent = SetElement<Element>(@"Parent", false, null, null);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryParent;
		
		/// <summary>
		/// 
		///   Entry: Prev
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: The previous outline item at the same level as this one.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public OutlineItemElement EntryPrev /* Entry: Prev: Optional : 1.0 */
		{
			get
			{
				// Only a non-null result is cached, so a Prev added to the dictionary later is
				// picked up on the next read.
				if (mEntryPrev == null)
				{
					mEntryPrev = GetElement<OutlineItemElement>(@"Prev", true, null);
				}
				return mEntryPrev;
			}
			set
			{
				mEntryPrev = SetElement<OutlineItemElement>(@"Prev", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryPrev;
		
		/// <summary>
		/// 
		///   Entry: Next
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: The next outline item at the same level as this one.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public OutlineItemElement EntryNext /* Entry: Next: Optional : 1.0 */
		{
			get
			{
				if (mEntryNext == null)
				{
					mEntryNext = GetElement<OutlineItemElement>(@"Next", true, null);
				}
				return mEntryNext;
			}
			set
			{
				mEntryNext = SetElement<OutlineItemElement>(@"Next", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryNext;
		
		/// <summary>
		/// 
		///   Entry: First
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: The outline item's first child in the outline hierarchy.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public OutlineItemElement EntryFirst /* Entry: First: Optional : 1.0 */
		{
			get
			{
				if (mEntryFirst == null)
				{
					mEntryFirst = GetElement<OutlineItemElement>(@"First", true, null);
				}
				return mEntryFirst;
			}
			set
			{
				mEntryFirst = SetElement<OutlineItemElement>(@"First", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;
		
		/// <summary>
		/// 
		///   Entry: Last
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: The outline item's last child in the outline hierarchy.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public OutlineItemElement EntryLast /* Entry: Last: Optional : 1.0 */
		{
			get
			{
				if (mEntryLast == null)
				{
					mEntryLast = GetElement<OutlineItemElement>(@"Last", true, null);
				}
				return mEntryLast;
			}
			set
			{
				mEntryLast = SetElement<OutlineItemElement>(@"Last", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;
		
		/// <summary>
		/// 
		///   Entry: Count
		///   Type: int?
		///   Required: False
		///   Notes: The number of the entry's immediate children.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public int? EntryCount /* Entry: Count: Optional : 1.0 */
		{
			get
			{
				return GetNum(@"Count");
			}
			set
			{
				SetNum(@"Count", value);
			}
		}

		/// <summary>
		/// 
		///   Entry: Dest
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetObject
		///   Main: True
		///   Self: False
		///   Notes: A destination to be displayed when this item is activated.
		///   Min PDF Version: 1.0
		///   
		/// </summary>
		public Element EntryDest /* Entry: Dest : Optional : 1.0 */
		{
			get
			{
				if (mEntryDest == null)
				{
					Atom vAtom = DictAtom[@"Dest"];
					Atom rAtom = Host.Resolve(vAtom);
					if (rAtom != null)
					{
						// A name or string destination is wrapped in a plain Element around the
						// unresolved atom, so the reference stays symbolic.
						if (rAtom is NameAtom rAtomOA)
						{
							mEntryDest = new Element(vAtom, Host);
						}
						else if (rAtom is StringAtom rAtomOAStr)
						{
							mEntryDest = new Element(vAtom, Host);
						}
						else
						{
							// Any other value, such as an explicit destination array, is built by
							// the autodetecting factory as a direct element.
							mEntryDest = GetElement<DestinationElement>(@"Dest", false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDest;
			}
			set
			{
				// Names and strings are tested before the DestinationElement type, so a symbolic
				// destination is always written as given.
				if (value != null && value.Atom is NameAtom valueAtomOA)
				{
					mEntryDest = SetElement<Element>(@"Dest", false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom valueAtomOAstr)
				{
					mEntryDest = SetElement<Element>(@"Dest", false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is DestinationElement)
				{
					mEntryDest = SetElement<DestinationElement>(@"Dest", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				}
				else if (value != null)
				{
					mEntryDest = SetElement<Element>(@"Dest", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryDest = SetElement<Element>(@"Dest", false, null, null);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDest;
		
		/// <summary>
		/// 
		///   Entry: A
		///   Type: ActionElement
		///   Array: False
		///   Required: False
		///   Macro: GetObject
		///   Main: True
		///   Self: False
		///   Notes: An action to be performed when this item is activated.
		///   Min PDF Version: 1.1
		///   
		/// </summary>
		public ActionElement EntryA /* Entry: A : Optional : 1.1 */
		{
			get
			{
				if (mEntryA == null)
				{
					mEntryA = GetElement<ActionElement>(@"A", false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(@"A", false, ElementFactories.AutodetectFactory, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		
		/// <summary>
		/// 
		///   Entry: SE
		///   Type: Element
		///   Array: False
		///   Required: False
		///   Macro: GetElement
		///   Main: True
		///   Self: False
		///   Notes: A structure element to be associated with this item.
		///   Min PDF Version: 1.3
		///   
		/// </summary>
		public Element EntrySE /* Entry: SE: Optional : 1.3 */
		{
			get
			{
				if (mEntrySE == null)
				{
					Atom vAtom = DictAtom[@"SE"];
					Atom rAtom = Host.Resolve(vAtom);
					if (rAtom != null)
					{
						// A Type of StructTreeRoot selects the root type, and any other resolved
						// value is read as a structure element.
						if (rAtom is DictAtom rAtomDA && rAtomDA[@"Type"] is NameAtom rAtomDAType && rAtomDAType.Text == @"StructTreeRoot")
							mEntrySE = GetElement<StructureTreeRootElement>(@"SE", true, null);
						else
							mEntrySE = GetElement<StructureElementElement>(@"SE", true, null);
					}
				}
				return mEntrySE;
			}
			set
			{
				if (value is StructureElementElement)
					mEntrySE = SetElement<StructureElementElement>(@"SE", true, null, value as StructureElementElement);
				else if (value is StructureTreeRootElement)
					mEntrySE = SetElement<StructureTreeRootElement>(@"SE", true, null, value as StructureTreeRootElement);
				else if (value != null)
					mEntrySE = SetElement<Element>(@"SE", true, ElementFactories.AutodetectFactory, value);
				else
					mEntrySE = SetElement<Element>(@"SE", false, null, null);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySE;
		
		/// <summary>
		/// 
		///   Entry: C
		///   Type: IList<double>
		///   Array: True
		///   Required: False
		///   ArrayKind: Real
		///   ArrayFixedSize: 3
		///   Default: [ 0.0 0.0 0.0 ]
		///   Notes: An array of three numbers in the range 
		///   0.0 to 1.0, representing the components in the 
		///   DeviceRGB colour space of the colour to be used for 
		///   the outline entry's text.  If this entry is absent, 
		///   the outline item is drawn in black.
		///   Min PDF Version: 1.4
		///   
		/// </summary>
		public IList<double> EntryC /* Entry: C : Optional : 1.4 */
		{
			get
			{
				if (mEntryC == null)
				{
					// A missing C returns null rather than the default black.
					mEntryC = GetAtomicArrayElement<double>(@"C", false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set
			{
				// The current cached array is passed in so that the setter can update or replace
				// it.
				mEntryC = SetAtomicArrayElement<double>(@"C", AtomicTypes.Numbers, mEntryC, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		
		/// <summary>
		/// 
		///   Entry: F
		///   Type: int?
		///   Required: False
		///   Notes: A set of flags specifying style options for the 
		///   outline item's text.
		///   The flags have these meanings:
		///   bit 0: if set, display the outline item's text in italic font.
		///   bit 1: if set, display the outline item's text in bold font.
		///   Min PDF Version: 1.4
		///   
		/// </summary>
		public int? EntryF /* Entry: F: Optional : 1.4 */
		{
			get
			{
				// F is a bit field: 1 is italic, 2 is bold, and 3 is both.
				return GetNum(@"F");
			}
			set
			{
				SetNum(@"F", value);
			}
		}
		
		/// <summary>
		/// 
		/// Clears all cached elements, ensuring they are recreated if required
		///
		/// When many operations are performed on the same element, object identity is usually preserved
		/// (so the same object is returned every time for a given entry).  No two objects of the same
		/// element type are ever created that reference the same underlying object.  This is a very
		/// important assumption, especially when saving.  However when objects are "Unpresented" they
		/// can have their identity reset, which will cause a problem.  To avoid this, an internal parent
		/// is maintained when creating new Element instances.  This parent will always be valid 
		/// (since any updates to an Unpresented parent will reset their alternate child sets).
		/// Note however that even "fixing identity by association" in this manner is no substitute
		/// for holding on to object references if it is important to have them.  In particular, object
		/// references are never held for indirect objects, so if an Unpresented object is then added
		/// to its file the new and old references will never be the same.
		/// Broadly speaking you should design your code such that a single reference to the object
		/// is held and used throughout its; then calls to ClearCache and other "Unpresent" calls
		/// will be of no consequence.  You will then avoid the high memory costs holding on to a strong
		/// reference of lazily acquired objects for their lifetime (possibly preventing them from
		/// being freed)
		/// </summary>
		public override void ClearCache()
		{
			// Only cached child elements are dropped. Plain values like Title, Count and F are
			// read from the dictionary every time and have no cache.
			base.ClearCache();
			mEntryParent = null;
			mEntryPrev = null;
			mEntryNext = null;
			mEntryFirst = null;
			mEntryLast = null;
			mEntryDest = null;
			mEntryA = null;
			mEntrySE = null;
			mEntryC = null;
		}
	}
}
