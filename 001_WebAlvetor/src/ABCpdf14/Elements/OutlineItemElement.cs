/*
 * Wraps a PDF outline item dictionary: it exposes the entries as typed properties, reports the PDF
 * version each entry needs, and checks the item against the rules in Validate. The constructors go
 * through Assign, which accepts only a dictionary atom. Element-valued getters resolve their entry
 * once through Host.Resolve. They choose a wrapper type from the resolved atom's shape and keep it
 * in a protected cache field. Setters store through SetElement and recache what it returns, and
 * ClearCache empties those fields so the next read resolves again. Validate visits the entries in
 * a fixed order, calling validation.Start for each key before checking it.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An element representing an outline item.
	/// </summary>
	public class OutlineItemElement : Element
	{
		#region Cache
		/// <summary>
		/// Holds the resolved /Parent, typed as Element because the getter may store either an
		/// OutlineElement or an OutlineItemElement. A null value is never treated as cached, so the
		/// getter retries resolution on every access until something is found.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryParent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryPrev;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryNext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;
		/// <summary>
		/// Typed as Element because a name or string destination is held as a plain Element, while
		/// other values become a DestinationElement.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDest;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		/// <summary>
		/// May hold a StructureElementElement or a StructureTreeRootElement, depending on the
		/// resolved dictionary's /Type.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySE;
		/// <summary>
		/// Kept as the concrete array element so Validate can lend it the ValidationContext, and so
		/// the setter can hand the current wrapper back to SetAtomicArrayElement.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructs a new OutlineItemElement element.
		/// </summary>
		public OutlineItemElement()
		{
			// Outline items default to indirect; the atom and object constructors chain here, so
			// the flag is set before Assign runs.
			Indirect = true;
		}
		
		/// <summary>
		/// Constructs a new OutlineItemElement element from an atom.
		/// The atom is not validated.
		/// </summary>
		/// <param name="atom"> The atom containing the OutlineItemElement element. </param>
        /// <param name="host"> The object hosting the atom. </param>
		public OutlineItemElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the base assignment fails or the atom is not a dictionary, and the
			// constructor then throws rather than returning a half-assigned element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am._("CouldNotValidateAsType"));
			}
		}
		
		/// <summary>
		/// Constructs a new OutlineItemElement element from an indirect object.
		/// </summary>
		/// <param name="obj"> The object containing the OutlineItemElement. </param>
		public OutlineItemElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am._("CouldNotValidateAsType"));
			}
		}
		
		/// <summary>
		/// Constructs a new OutlineItemElement element as an extension of an
        /// existing element.
		/// </summary>
		/// <param name="relation"> The existing element. </param>
        /// <param name="options"> Creation options for the extended element. </param>
		public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
		    // CreationOptions.Default matches neither test, so Indirect stays true from the
		    // chained constructor; relation supplies only the host passed to Create.
		    if (options == CreationOptions.Indirect) Indirect = true;
		    if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
        }
		#endregion
		
		#region Assign
		/// <summary>
		/// Assigns an atom to the OutlineItemElement element.
		/// </summary>
		/// <param name="atom"> The atom to assign. </param>
        /// <param name="host"> The object hosting the atom. </param>
		/// <returns> If the assignment could be carried out without error. </returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
            // The && short-circuits, so the dictionary test runs only after base.Assign has
            // succeeded and set Atom.
            return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Returns a copy of the OutlineItemElement, copied using the
        /// element's current indirect status.
		/// </summary>
		/// <returns> A copy of the OutlineItemElement </returns>
		public override object Clone()
		{
			return Clone<OutlineItemElement>(this, Indirect);
		}
		#endregion
		
		#region GetRequiredEntries
        /// <summary>
        /// Gets a list of required entries.
        /// </summary>
        /// <param name="entries">the list of required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			// Title, Parent, Prev, Next, First, Last and Count are listed; Dest, A, SE, C and F
			// are left out. Validate below reports a missing entry only for Title.
			entries.AddRange(new string[] {Singletons.S_Title, Singletons.S_Parent, Singletons.S_Prev, Singletons.S_Next, Singletons.S_First, Singletons.S_Last, Singletons.S_Count});
        }
        #endregion

        #region GetEntryVersion
        /// <summary>
        /// Gets the PDF version an entry was introduced.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion baseVersion = base.GetEntryVersion(entry);
            // A version reported by the base class for an inherited entry takes precedence. The
            // table below is consulted only when the base class reports None.
            if (baseVersion != PDFVersion.None) return baseVersion;
            // Example: "A" maps to PDF11, "SE" to PDF13, and "C" and "F" to PDF14.
            switch (entry)
			{
			    case Singletons.S_Title:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Parent:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Prev:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Next:
			    	return PDFVersion.PDF10;
			    case Singletons.S_First:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Last:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Count:
			    	return PDFVersion.PDF10;
			    case Singletons.S_Dest:
			    	return PDFVersion.PDF10;
			    case Singletons.S_A:
			        return PDFVersion.PDF11;
			    case Singletons.S_SE:
			        return PDFVersion.PDF13;
			    case Singletons.S_C:
			        return PDFVersion.PDF14;
			    case Singletons.S_F:
			        return PDFVersion.PDF14;
            }
            // Entries not listed here keep the base answer, None.
            return baseVersion;
        }
        #endregion

        #region Validate
		/// <summary>
		/// Validates the OutlineItemElement.
		/// </summary>
		/// <param name="validation"> The validation to use. </param>
		public override void Validate(Validation validation)
		{
			try
			{
			// Returning here still runs the finally block, so ValidationContext is cleared and
			// Finish(this) is called even when Start declines the element. Recursion into Parent,
			// Prev, Next, First and Last re-enters this same method and its Start check.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set after base.Validate so the ReportNotIndirectObject calls below have a context;
			// it is cleared again in the finally block.
			ValidationContext = validation;
			// Each Start(key) comes before that key's checks, so the reports that follow are made
			// while that key is current.
			validation.Start(Singletons.S_Title);
			if (EntryTitle == null)
            {
                validation.ReportMissingRequiredEntry();
            }
			validation.Start(Singletons.S_Parent);
			if (EntryParent != null) EntryParent.Validate(validation);
			validation.Start(Singletons.S_Prev);
			if (EntryPrev != null)
            {
                // Prev must be an indirect reference. An inline item (Ref null) is reported, but
                // it is still validated.
                if (EntryPrev.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                EntryPrev.Validate(validation);
            }
			validation.Start(Singletons.S_Next);
			if (EntryNext != null)
            {
                if (EntryNext.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                EntryNext.Validate(validation);
            }
			validation.Start(Singletons.S_First);
			if (EntryFirst != null)
            {
                if (EntryFirst.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                EntryFirst.Validate(validation);
            }
			validation.Start(Singletons.S_Last);
			if (EntryLast != null)
            {
                if (EntryLast.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                EntryLast.Validate(validation);
            }
			validation.Start(Singletons.S_Count);
			int? n1 = EntryCount;
			validation.Start(Singletons.S_Dest);
			// Dest may be a name, a string or a destination element; in each case it is validated
			// through Element.Validate.
			Element elem12 = EntryDest;
            if (elem12 != null && elem12.Atom is NameAtom) { String test = ((NameAtom)elem12.Atom).Text; }
            if (elem12 != null && elem12.Atom is StringAtom) { String test = ((StringAtom)elem12.Atom).Text; }
			if (elem12 != null) elem12.Validate(validation);
			validation.Start(Singletons.S_A);
			ActionElement actionDict = EntryA;
			if (actionDict != null) actionDict.Validate(validation);
			validation.Start(Singletons.S_SE);
			Element elem14 = EntrySE;
			if (elem14 != null) 
            {
                // SE must be an indirect reference; an inline value is reported and then still
                // validated.
                if (elem14.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                elem14.Validate(validation);
            }
			validation.Start(Singletons.S_C);
			IList<double> array16 = EntryC;
			if (array16 != null) 
            {
                int array16_size = array16.Count;    
        		// C must hold exactly 3 numbers. A wrong count is reported, but the loop still
        		// checks every value present. Example: [0.2, 1.5] reports the count (3 expected, 2
        		// found) and then the value "1.5".
        		if (array16_size != 3) validation.ReportIncorrectNumberOfEntries(3, array16_size);
        		double value16_min = 0.0, value16_max = 1.0;
                try
                {
                    // mEntryC is non-null here because the EntryC getter filled it and returned it
                    // as array16. The try/finally removes the lent context even if reading a value
                    // throws.
                    mEntryC.ValidationContext = ValidationContext;
    				for (int i = 0; i < array16_size; i++)
    				{
    					double value16 = array16[i];
    					if (value16 < value16_min) validation.ReportIncorrectEntryValue(value16.ToString());
    					if (value16 > value16_max) validation.ReportIncorrectEntryValue(value16.ToString());
    				}
                }
                finally
                {
                    mEntryC.ValidationContext = null;
                }
            }
			validation.Start(Singletons.S_F);
			int? n17 = EntryF;
			}
			catch (Exception ex)
			{
				// Any exception thrown while reading entries is reported against this element
				// instead of propagating to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
        
        #region Entries
		public String EntryTitle
		{
			get
			{
				return GetString(Singletons.S_Title);
			}
			set
			{
				SetString(Singletons.S_Title, value);
			}
		}
		public Element EntryParent
		{
			get
			{
				// Only a null cache triggers resolution, so a missing /Parent is looked up again
				// on every call.
				if (mEntryParent == null)
				{
					Atom atom = DictAtom[Singletons.S_Parent];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						// A resolved parent dictionary that has no /Parent of its own is wrapped
						// as an OutlineElement; any other parent becomes an OutlineItemElement.
						// Example: a top-level item's parent, which has no /Parent, becomes an
						// OutlineElement.
						if (atom2 is DictAtom && ((DictAtom)atom2)[Singletons.S_Parent] == null)
						{
							mEntryParent = GetElement<OutlineElement>(Singletons.S_Parent, true, null);
						}
						else
						{
							mEntryParent = GetElement<OutlineItemElement>(Singletons.S_Parent, true, null);
						}
					}
				}
				return mEntryParent;
			}
			set
			{
				// The value's runtime type picks the SetElement instantiation, with OutlineElement
				// tested first. Any other non-null element goes through AutodetectFactory, and
				// null is passed with the flag false and no factory.
				if (value is OutlineElement)
					mEntryParent = SetElement<OutlineElement>(Singletons.S_Parent, true, null, value as OutlineElement);
				else if (value is OutlineItemElement)
					mEntryParent = SetElement<OutlineItemElement>(Singletons.S_Parent, true, null, value as OutlineItemElement);
				else if (value != null)
					mEntryParent = SetElement<Element>(Singletons.S_Parent, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryParent = SetElement<Element>(Singletons.S_Parent, false, null, null);
			}
		}
		public OutlineItemElement EntryPrev
		{
			get
			{
				// A null result is not cached, so an item without /Prev re-reads the dictionary on
				// each access; Next, First and Last behave the same way.
				if (mEntryPrev == null)
				{
					mEntryPrev = GetElement<OutlineItemElement>(Singletons.S_Prev, true, null);
				}
				return mEntryPrev;
			}
			set
			{
				mEntryPrev = SetElement<OutlineItemElement>(Singletons.S_Prev, true, null, value);
			}
		}
		public OutlineItemElement EntryNext
		{
			get
			{
				if (mEntryNext == null)
				{
					mEntryNext = GetElement<OutlineItemElement>(Singletons.S_Next, true, null);
				}
				return mEntryNext;
			}
			set
			{
				mEntryNext = SetElement<OutlineItemElement>(Singletons.S_Next, true, null, value);
			}
		}
		public OutlineItemElement EntryFirst
		{
			get
			{
				if (mEntryFirst == null)
				{
					mEntryFirst = GetElement<OutlineItemElement>(Singletons.S_First, true, null);
				}
				return mEntryFirst;
			}
			set
			{
				mEntryFirst = SetElement<OutlineItemElement>(Singletons.S_First, true, null, value);
			}
		}
		public OutlineItemElement EntryLast
		{
			get
			{
				if (mEntryLast == null)
				{
					mEntryLast = GetElement<OutlineItemElement>(Singletons.S_Last, true, null);
				}
				return mEntryLast;
			}
			set
			{
				mEntryLast = SetElement<OutlineItemElement>(Singletons.S_Last, true, null, value);
			}
		}
		public int? EntryCount
		{
			get
			{
				return GetNum(Singletons.S_Count);
			}
			set
			{
				SetNum(Singletons.S_Count, value);
			}
		}
		public Element EntryDest
		{
			get
			{
				if (mEntryDest == null)
				{
					Atom atom = DictAtom[Singletons.S_Dest];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						// Name and string destinations are wrapped from the original atom, not the
						// resolved one, in a plain Element. Any other resolved value becomes a
						// DestinationElement through AutodetectFactory with the flag false.
						if (atom2 is NameAtom)
						{
							mEntryDest = new Element(atom, Host);
						}
						else if (atom2 is StringAtom)
						{
							mEntryDest = new Element(atom, Host);
						}
						else
						{
							mEntryDest = GetElement<DestinationElement>(Singletons.S_Dest, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDest;
			}
			set
			{
				// Name and string atoms are tested before the DestinationElement case so they stay
				// plain Elements, matching what the getter produces.
				if (value != null && value.Atom is NameAtom)
					mEntryDest = SetElement<Element>(Singletons.S_Dest, false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryDest = SetElement<Element>(Singletons.S_Dest, false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement)
					mEntryDest = SetElement<DestinationElement>(Singletons.S_Dest, false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryDest = SetElement<Element>(Singletons.S_Dest, false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDest = SetElement<Element>(Singletons.S_Dest, false, null, null);
			}
		}
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					mEntryA = GetElement<ActionElement>(Singletons.S_A, false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(Singletons.S_A, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public Element EntrySE
		{
			get
			{
				if (mEntrySE == null)
				{
					Atom atom = DictAtom[Singletons.S_SE];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						// Only a dictionary whose /Type is the name StructTreeRoot becomes a
						// StructureTreeRootElement. A non-dictionary, a missing /Type or a /Type
						// of any other value falls to StructureElementElement.
						if (!(atom2 is DictAtom) || !(((DictAtom)atom2)[Singletons.S_Type] is NameAtom) || ((NameAtom)((DictAtom)atom2)[Singletons.S_Type]).Text != Singletons.S_StructTreeRoot)
						{
							mEntrySE = GetElement<StructureElementElement>(Singletons.S_SE, true, null);
						}
						else
						{
							mEntrySE = GetElement<StructureTreeRootElement>(Singletons.S_SE, true, null);
						}
					}
				}
				return mEntrySE;
			}
			set
			{
				// StructureElementElement is tested before StructureTreeRootElement. A null value
				// clears the entry through SetElement with the flag false.
				if (value is StructureElementElement)
					mEntrySE = SetElement<StructureElementElement>(Singletons.S_SE, true, null, value as StructureElementElement);
				else if (value is StructureTreeRootElement)
					mEntrySE = SetElement<StructureTreeRootElement>(Singletons.S_SE, true, null, value as StructureTreeRootElement);
				else if (value != null)
					mEntrySE = SetElement<Element>(Singletons.S_SE, true, ElementFactories.AutodetectFactory, value);
				else
					mEntrySE = SetElement<Element>(Singletons.S_SE, false, null, null);
			}
		}
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					// The array is read with AtomicTypes.Numbers, so the elements are exposed as
					// doubles.
					mEntryC = GetAtomicArrayElement<double>(Singletons.S_C, false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set
			{
				// The current cached wrapper is passed along with the new values, and the returned
				// wrapper replaces the cache.
				mEntryC = SetAtomicArrayElement<double>(Singletons.S_C, AtomicTypes.Numbers, mEntryC, value);
			}
		}
		public int? EntryF
		{
			get
			{
				return GetNum(Singletons.S_F);
			}
			set
			{
				SetNum(Singletons.S_F, value);
			}
		}
		#endregion
		#region ClearCache
		/// <summary>
		/// Resets every cached entry so the next getter call resolves from the dictionary again.
		/// Title, Count and F have no cache and are always read directly.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			{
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
		#endregion
	}
}
