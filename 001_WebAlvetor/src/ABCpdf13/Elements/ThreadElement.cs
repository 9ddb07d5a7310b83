using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    // Entries in a thread dictionary
    /// <since>PDF 1.1</since>
    public class ThreadElement : Element
    {
        #region Member

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BeadElement mEntryF = null; // required
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentInformationElement mEntryI = null; // optional
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the ThreadElement class.
        /// </summary>
        public ThreadElement()
        {
            // Threads default to indirect objects.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of the ThreadElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the ThreadElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a ThreadElement.</exception>
        public ThreadElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // The constructor throws when Assign rejects the pair.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new ThreadElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new ThreadElement.</param>
        public ThreadElement(Objects.IndirectObject obj)
            : this()
        {
            // The constructor throws when Assign rejects the object.
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the ThreadElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public ThreadElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the indirect setting.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion
        
        //--
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // A non-dictionary atom is rejected even when base.Assign succeeds, which makes the
            // atom constructor throw.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <include file='Examples2.xml' path='//method[@name="Clone"]/*'/>
        public override object Clone() => Element.Clone(this, Indirect);

        // Return entry names that correspond to any entry in the PDF specification required
        // for this element type, this version or any previous version.
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the first-bead key is required; the type key stays optional.
            entries.AddRange(new string[] { StringTable.Get(1512980394) });
        }

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take priority; all three local keys map to PDF 1.0.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512978064))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512980394))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512993850))
                ver = PDFVersion.PDF10;
            return ver;
        }

        // Validate this element.
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1512978064));
                var EntryType_ = EntryType;
                // Type is optional. Only a present value that differs from the expected one is
                // reported.
                if (EntryType_ != StringTable.Get(1512993136)) if (EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);
                //--
                validation.Start(StringTable.Get(1512980394));
                var EntryF_ = EntryF;
                if (EntryF_ == null) validation.ReportMissingRequiredEntry(); // required
                // The first bead must be held by reference; a direct bead is reported but still
                // validated.
                if (EntryF_ != null) { if (EntryF_.Ref == null && this.ValidationContext != null)  this.ValidationContext.ReportNotIndirectObject();  EntryF_.Validate(validation); } // required, indirect required
                //--
                validation.Start(StringTable.Get(1512993850));
                var EntryI_ = EntryI;
                // The information dictionary is optional and validated only when present.
                if (EntryI_ != null) EntryI_.Validate(validation); // optional, indirect allowed
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--
        /// <value>
        /// The type of PDF object that this dictionary describes; must be <var>Thread</var> for a thread dictionary.
        /// </value>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public string EntryType
        {
            get => GetName(StringTable.Get(1512978064)); // optional
            set => SetName(StringTable.Get(1512978064), value); // optional
        }

        /// <value>
        /// An indirect reference to the first bead of the thread.
        /// </value>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public BeadElement EntryF
        {
            get
            {
                // True marks the bead as indirect, as the entry demands.
                if (mEntryF == null) mEntryF = GetElement<BeadElement>(StringTable.Get(1512980394), true); // required, indirect required
                return mEntryF;
            }
            // The as cast yields null in the cache when SetElement returns a different element
            // type.
            set => mEntryF = SetElement(StringTable.Get(1512980394), true, null, value) as BeadElement; // required, indirect required
        }

        /// <value>
        /// An information dictionary providing the title and author of the <code>Thread</code>.
        /// </value>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public DocumentInformationElement EntryI
        {
            get
            {
                // The information dictionary may be direct.
                if (mEntryI == null) mEntryI = GetElement<DocumentInformationElement>(StringTable.Get(1512993850), false); // optional, indirect allowed
                return mEntryI;
            }
            set => mEntryI = SetElement(StringTable.Get(1512993850), false, null, value) as DocumentInformationElement; // optional, indirect allowed
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Both caches are dropped so that the next reads come from the dictionary.
            mEntryF = null;
            mEntryI = null;
        }
    }

}
