using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// MarkedContentReferenceElement is a wrapper for a Marked Content Reference Dictionary. 
    /// For additional details see ClassElement, 
    /// StructureElement and the namespace documentation.
    /// </summary>
	public class MarkedContentReferenceElement : Element
	{
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectElement mEntryPg;
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FormXObjectElement mEntryStm;
        /// <summary>
        /// Used internally.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryStmOwn;

        /// <summary>
        /// Constructs new uninitialized instance of MarkedContentReferenceElement .
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkedContentReferenceElement() : base() { }

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkedContentReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}

        /// <summary>
        /// MarkedContentReferenceElement constructor 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}



		/// <summary>
        /// Used to change the MarkedContentReferenceElement wrapper to refer to a new atom and host... 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>
        /// Deep copy
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<MarkedContentReferenceElement>(this, Indirect);
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Type and MCID must be present; Pg, Stm and StmOwn are optional.
            entries.AddRange(new string[] { am.bkj(1512978064), am.bkj(1513005792) });
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0) return v;
            if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10; // "Type"
            else if (entry == am.bkj(1513005823)) v = PDFVersion.PDF10; // "Pg"
            else if (entry == am.bkj(1513005812)) v = PDFVersion.PDF10; // "Stm"
            else if (entry == am.bkj(1513005762)) v = PDFVersion.PDF10; // "StmOwn"
            else if (entry == am.bkj(1513005792)) v = PDFVersion.PDF10; // "MCID"

            return v;
        }

		/// <summary>
		/// Used internally.
		/// </summary>
		public override void Validate(Validation validation)
		{
            try 
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512978064));
                string t = EntryType;
                // A missing Type is reported once; the value check below skips null so it is not
                // reported a second time.
                if (t == null) validation.ReportMissingRequiredEntry();
                // The only accepted value is MCR, and the leading false makes it easy to add
                // further alternatives.
                if (!(false
                    || t == am.bkj(1513009915) // MCR
                    ) && t != null) validation.ReportIncorrectEntryValue(t);

                validation.Start(am.bkj(1513005823));
                PageObjectElement cPg = EntryPg;
                if (cPg != null)
                {
                    // Pg must be an indirect reference; a page written inline is reported but is
                    // still validated.
                    if (cPg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cPg.Validate(validation);
                }
                validation.Start(am.bkj(1513005812));
                FormXObjectElement cStm = EntryStm;
                if (cStm != null)
                {
                    // Stm must also be an indirect reference.
                    if (cStm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cStm.Validate(validation);
                }
                validation.Start(am.bkj(1513005762));
                Element cStmOwn = EntryStmOwn;
                if (cStmOwn != null)
                {
                    // StmOwn is only marked as seen and is not validated in depth, because it may
                    // be an annotation or an XObject of any kind.
                    if (ValidationContext != null) ValidationContext.Seen(cStmOwn.Ref);
                }
                validation.Start(am.bkj(1513005792));
                // MCID is required but no range check is applied, so any integer is accepted.
                if (!EntryMCID.HasValue) validation.ReportMissingRequiredEntry();
            } 
            catch(Exception ex) 
            {
				validation.ReportException(this, ex);
            } 
            finally 
            {
                ValidationContext = null;
                validation.Finish(this);
            }
		}

        /// <summary>
        /// (Required) The type of PDF object that this dictionary describes; must be MCR for a marked-content reference dictionary.
        /// </summary> 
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

        /// <summary>
        /// (Optional) A page object representing the page on which the graphics belonging to the marked-content sequence appear.
        /// </summary>
        public PageObjectElement EntryPg
        {
            get
            {
                // The wrapper is cached; a null result is not cached, so a missing entry is looked
                // up again on each read.
                if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>(am.bkj(1513005823), true);
                return mEntryPg;
            }
            set
            {
                // The setter replaces the cache with the wrapper that SetElement returns, so the
                // cache keeps matching the stored entry.
                mEntryPg = SetElement<PageObjectElement>(am.bkj(1513005823), true, null, value);
            }
        }

        /// <summary>
        /// (Optional) A content stream object representing the stream owning the marked-content sequence.
        /// </summary> 
        /// <remarks>
        /// If not present, the owning content stream is assumed to be the content stream of the page object designated by Pg or represented by the parent of StructElem.
        /// </remarks>
        public FormXObjectElement EntryStm
        {
            get
            {
                if (mEntryStm == null) mEntryStm = GetElement<FormXObjectElement>(am.bkj(1513005812), true);
                return mEntryStm;
            }
            set
            {
                mEntryStm = SetElement<FormXObjectElement>(am.bkj(1513005812), true, null, value);
            }
        }

        /// <summary>
        /// (Optional) An object representing an annotation or an XObject that owns a content stream with the marked-content sequence.
        /// </summary>
        public Element EntryStmOwn
        {
            get
            {
                // Passing false here allows StmOwn to be stored inline, unlike Pg and Stm, which
                // are written as indirect references.
                if (mEntryStmOwn == null) mEntryStmOwn = GetElement<Element>(am.bkj(1513005762), false);
                return mEntryStmOwn;
            }
            set
            {
                mEntryStmOwn = SetElement<Element>(am.bkj(1513005762), false, null, value);
            }
        }

        /// <summary>
        /// (Required) Marked-content identifier of the marked-content sequence.
        /// </summary>
        /// <remarks>
        /// Marked contents shall always specify this entry.
        /// </remarks>
        public int? EntryMCID
        {
            get
            {
                return GetNum(am.bkj(1513005792));
            }
            set
            {
                SetNum(am.bkj(1513005792), value);
            }
        }
        
        /// <summary>
        /// Used internally.
        /// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
            // Clearing the cached wrappers makes the next read rebuild them from the current atom.
            mEntryPg = null;
            mEntryStm = null;
            mEntryStmOwn = null;

        }

	}
}
