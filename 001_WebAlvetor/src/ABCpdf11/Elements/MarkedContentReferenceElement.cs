using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Encapsulates an MarkedContentReference Dictionary.
    /// </summary>
    public class MarkedContentReferenceElement : Element
    {

        #region ## Internal Classes

        #endregion

        #region ## Internal Variables

        /// <summary>
        /// Fast access to the Entry. [Optional]. Page object containing marked content sequence.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected          PageObjectElement mEntryPg;
        /// <summary>
        /// Fast access to the Entry. [Optional]. Form XObject containing marked content sequence.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected       FormXObjectElement mEntryStm;
        /// <summary>
        /// Fast access to the Entry. [Optional]. Content stream containing marked content sequence; shall be a content stream that is accessible from this dictionary's parent structure element through its Pg and/or its Stm entry, or one of their ancestors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected                 Element mEntryStmOwn;

        #endregion

        #region ## Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedContentReferenceElement"/> class.
        /// </summary>
        public MarkedContentReferenceElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedContentReferenceElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
        {
            // The atom must be accepted by Assign, which requires a dictionary here; any other
            // atom type makes construction fail rather than leaving a half-assigned element.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedContentReferenceElement"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MarkedContentReferenceElement(IndirectObject obj) : this()
        {
            // Fails the same way when the indirect object cannot be assigned, so a constructed
            // instance always wraps an accepted atom.
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedContentReferenceElement"/> class.
        /// </summary>
        /// <param name="relation">The Relation.</param>
        /// <param name="options">Indirectness to use for Element. Default uses the default for the derived type. </param>
        public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only explicit Indirect or Direct options override the indirectness; Default keeps
            // whatever the parameterless constructor set for this type.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new element is created in the same host as the relation, so references between
            // them stay within one document.
            Create(relation.Host);
        }

        #endregion

        #region ## Element Members

        /// <summary>
        /// Assigns the atom to the element.
        /// </summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The host to use.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment runs first so Atom is set before its type is tested; a
            // non-dictionary atom yields false even though the base call succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Deep-clones the element.
        /// </summary>
        /// <returns>Cloned Element.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Appends to the base list rather than replacing it, so inherited required entries are
        /// kept alongside these two.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512978064),
                am.bkj(1513005792),
            });
        }

        /// <summary>
        /// Gets the PDFVersion of the entry.
        /// </summary>
        /// <param name="entry">The Dictionary entry.</param>
        /// <returns>The PDF version in which the entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A nonzero base version wins, so an entry known to the base class is never overridden
            // here; zero means neither level knows the entry.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005823)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005812)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005762)) result = PDFVersion.PDF10;
            if (entry == am.bkj(1513005792)) result = PDFVersion.PDF10;
            return result;
        }

        /// <summary>
        /// Checks the validity of the element.
        /// </summary>
        /// <param name="validation">The Validation environment.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips all checks, while the finally block still clears the context
                // and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation so the base class cannot leave its own context in
                // place; the property getters below may report against it.
                ValidationContext = validation;
                // Each Start names the entry that the following reports belong to, so the order of
                // Start calls decides where each problem is attributed.
                validation.Start(am.bkj(1512978064));
                var entry_Type = this.EntryType;
                if (entry_Type == null) validation.ReportMissingRequiredEntry();
                if (entry_Type != null && entry_Type != am.bkj(1513009915)) validation.ReportIncorrectEntryValue(entry_Type);
                validation.Start(am.bkj(1513005823));
                var entry_Pg = this.EntryPg;
                if (entry_Pg != null)
                {
                    // A page reference has to be an indirect object, so a direct page dictionary
                    // is reported here before its own contents are checked.
                    if (entry_Pg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry_Pg.Validate(validation);
                }
                validation.Start(am.bkj(1513005812));
                var entry_Stm = this.EntryStm;
                if (entry_Stm != null)
                {
                    if (entry_Stm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry_Stm.Validate(validation);
                }
                validation.Start(am.bkj(1513005762));
                var entry_StmOwn = this.EntryStmOwn;
                // This entry is only marked as seen and not validated recursively.
                if (entry_StmOwn != null && ValidationContext != null) ValidationContext.Seen(entry_StmOwn.Ref);
                validation.Start(am.bkj(1513005792));
                var entry_MCID = this.EntryMCID;
                // A missing integer is reported here; a present value is not range-checked.
                if (entry_MCID == null) validation.ReportMissingRequiredEntry();
            }
            catch (Exception e)
            {
                // Exceptions are reported against this element instead of propagating, so one bad
                // entry does not stop validation of the rest of the document.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared in finally so the context never outlives a validation pass, even after
                // an early return or exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ## Entry Properties

        /// <summary>
        /// Gets or sets the EntryType Entry of the <see cref="MarkedContentReferenceElement"/> dictionary. [Required]. The type of PDF object that this dictionary describes.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// Gets or sets the EntryPg Entry of the <see cref="MarkedContentReferenceElement"/> dictionary. [Optional]. Page object containing marked content sequence.
        /// </summary>
        public PageObjectElement EntryPg
        {
            get
            {
                // The first read caches the wrapper; later reads return it until ClearCache, even
                // if the dictionary was changed directly.
                if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>(am.bkj(1513005823), true, null);
                return mEntryPg;
            }
            // The setter stores whatever SetElement returns, keeping the cache in step with the
            // dictionary.
            set { mEntryPg = SetElement<PageObjectElement>(am.bkj(1513005823), true, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryStm Entry of the <see cref="MarkedContentReferenceElement"/> dictionary. [Optional]. Form XObject containing marked content sequence.
        /// </summary>
        public FormXObjectElement EntryStm
        {
            get
            {
                if (mEntryStm == null) mEntryStm = GetElement<FormXObjectElement>(am.bkj(1513005812), true, null);
                return mEntryStm;
            }
            set { mEntryStm = SetElement<FormXObjectElement>(am.bkj(1513005812), true, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryStmOwn Entry of the <see cref="MarkedContentReferenceElement"/> dictionary. [Optional]. Content stream containing marked content sequence; shall be a content stream that is accessible from this dictionary's parent structure element through its Pg and/or its Stm entry, or one of their ancestors.
        /// </summary>
        public Element EntryStmOwn
        {
            get
            {
                if (mEntryStmOwn == null) mEntryStmOwn = GetElement<Element>(am.bkj(1513005762), false, null);
                return mEntryStmOwn;
            }
            set { mEntryStmOwn = SetElement<Element>(am.bkj(1513005762), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the EntryMCID Entry of the <see cref="MarkedContentReferenceElement"/> dictionary. [Required]. Integer identifier of marked content sequence within content stream.
        /// </summary>
        public int? EntryMCID
        {
            get { return GetNum(am.bkj(1513005792)); }
            set { SetNum(am.bkj(1513005792), value); }
        }

        #endregion

        #region ## Cache Methods

        /// <summary>
        /// Clears all the internal batched up changes. Forces changes to be applied to atoms.
        /// </summary>
        public override void ClearCache()
        {
            // Dropping the cached wrappers makes the next property read rebuild them from the
            // current atoms.
            base.ClearCache();
            mEntryPg = null;
            mEntryStm = null;
            mEntryStmOwn = null;
        }

        #endregion
    }
}
