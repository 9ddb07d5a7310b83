using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    //Entries shared by all action dictionaries
    //Thread actions
    /// <since>PDF 1.1</since>
    public class ThreadActionElement : ActionElement
    {
        #region Member

        /// <summary>
        /// The entry caches are filled lazily by their getters and reset together in ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF = null; // optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD = null; // required
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryB = null; // optional
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the ThreadActionElement class.
        /// </summary>
        public ThreadActionElement()
        {
        }
        /// <summary>
        /// Initializes a new instance of the ThreadActionElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the ThreadActionElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a ThreadActionElement.</exception>
        public ThreadActionElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // The constructor throws when Assign rejects the pair.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new ThreadActionElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new ThreadActionElement.</param>
        public ThreadActionElement(Objects.IndirectObject obj)
            : this()
        {
            // The constructor throws when Assign rejects the object.
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the ThreadActionElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public ThreadActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Unlike the other elements, this one sets no indirect default, so Default keeps the
            // base class setting.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        /// <include file='Examples2.xml' path='//method[@name="Clone"]/*'/>
        public override object Clone() => Element.Clone(this, Indirect);

        // Return entry names that correspond to any entry in the PDF specification required
        // for this element type, this version or any previous version.
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two keys are added as required on top of the action base list.
            entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1512994389) });
        }

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take priority over the local table.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512988249))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512980394))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512994389))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512982751))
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
                validation.Start(StringTable.Get(1512988249));
                var EntryS_ = EntryS;
                if (EntryS_ == null) validation.ReportMissingRequiredEntry(); // required
                // The action type must equal the one expected value. A null value was already
                // reported as missing.
                if (EntryS_ != StringTable.Get(1512993136)) if (EntryS_ != null) validation.ReportIncorrectEntryValue(EntryS_);
                //--
                validation.Start(StringTable.Get(1512980394));
                var EntryF_ = EntryF;
                // The file specification is optional and validated only when present.
                if (EntryF_ != null) EntryF_.Validate(validation); // optional, indirect allowed
                //--
                validation.Start(StringTable.Get(1512994389));
                var EntryD_ = EntryD;
                // D may be a number, a string or a thread dictionary. For a number or a string,
                // the value is read only so that a bad atom throws here under this entry.
                if (EntryD_ != null && EntryD_.Atom is Atoms.NumAtom) { var value = (EntryD_.Atom as Atoms.NumAtom).Num; }
                if (EntryD_ != null && EntryD_.Atom is Atoms.StringAtom) { var value = (EntryD_.Atom as Atoms.StringAtom).Text; }
                // Non-null values of every kind are then validated as elements.
                if (EntryD_ != null && EntryD_ != null) EntryD_.Validate(validation);
                //--
                validation.Start(StringTable.Get(1512982751));
                var EntryB_ = EntryB;
                // B may be a number or a bead dictionary. A numeric atom is read first, like D.
                if (EntryB_ != null && EntryB_.Atom is Atoms.NumAtom) { var value = (EntryB_.Atom as Atoms.NumAtom).Num; }
                if (EntryB_ != null && EntryB_ != null) EntryB_.Validate(validation);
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
        /// A file specification identifying the target PDF document; if this entry is omitted, the thread
        /// shall be in the current document.
        /// </value>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public FileSpecificationElement EntryF
        {
            get
            {
                // The cached file specification is built on first read only. False marks it as
                // direct.
                if (mEntryF == null) mEntryF = GetElement <FileSpecificationElement>(StringTable.Get(1512980394), false, ElementFactories.FileSpecificationFactory); // optional, indirect allowed
                return mEntryF;
            }
            set => mEntryF = SetElement(StringTable.Get(1512980394), false, ElementFactories.FileSpecificationFactory, value); // optional, indirect allowed
        }

        /// <value>
        /// An atom denoting target thread in either.
        /// </value>
        /// <remarks>
        /// <para>
        /// Whose <code>Threads</code> array is located by the <code>F</code> entry, an indirect
        /// reference to a thread dictionary (PDF 1.1) (for backward compatibility), or the
        /// <code>TI</code> entry in the document information dictionary (PDF 1.6) (for
        /// forward compatibility).
        /// </para>
        /// <para>
        /// If this entry is missing or cannot resolve the destination in any of the target threads,
        /// the viewer shall attempt to follow the first thread that appears in the <code>Threads</code>
        /// array.  If there are no threads in the <code>Threads</code> array, the viewer shall
        /// otherwise ignore the action.
        /// </para>
        /// </remarks>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The raw entry may be a reference; Resolve is used only to pick the wrapper,
                    // while the element keeps the unresolved entry.
                    var entry = DictAtom[StringTable.Get(1512994389)];
                    var value = Host.Resolve(entry);
                    if (value != null)
                    {
                        // Numbers and strings are wrapped as plain elements. Anything else is
                        // treated as a thread dictionary.
                        if (value is Atoms.NumAtom)
                            mEntryD = new Element(entry, Host);
                        else if (value is Atoms.StringAtom)
                            mEntryD = new Element(entry, Host);
                        else
                            mEntryD = GetElement<ThreadElement>(StringTable.Get(1512994389), true); // required
                    }
                }
                // Null means the entry is absent or resolves to nothing. A null result is not
                // cached, so the next read tries again.
                return mEntryD;
            }
            set
            {
                // Numbers and strings are stored directly through autodetection. A ThreadElement
                // is stored indirectly with no factory, and other elements are stored indirectly
                // through autodetection.
                if (value != null && value.Atom is Atoms.NumAtom) mEntryD = SetElement(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value); // required
                else if (value != null && value.Atom is Atoms.StringAtom) mEntryD = SetElement(StringTable.Get(1512994389), false, ElementFactories.AutodetectFactory, value); // required
                else if (value is ThreadElement) mEntryD = SetElement(StringTable.Get(1512994389), true, null, value as ThreadElement); // required
                else if (value != null) mEntryD = SetElement(StringTable.Get(1512994389), true, ElementFactories.AutodetectFactory, value); // required
                else mEntryD = SetElement<Element>(StringTable.Get(1512994389), false, null, null); // required
            }
        }

        /// <value>
        /// A bead dictionary in the destination thread identifying the destination
        /// rectangle..
        /// </value>
        /// <remarks>
        /// <para>
        /// If the target
        /// thread is the current one, it may be an atom denoting B.
        /// </para>
        /// <para>
        /// If the B entry is missing or refers to a nonexistent bead dictionary, the viewer shall attempt to
        /// follow the first bead in the thread.
        /// </para>
        /// </remarks>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public Element EntryB
        {
            get
            {
                if (mEntryB == null)
                {
                    // The same lookup as D: resolve only to pick the wrapper, and keep the
                    // original entry.
                    var entry = DictAtom[StringTable.Get(1512982751)];
                    var value = Host.Resolve(entry);
                    if (value != null)
                    {
                        // A number is wrapped as a plain element; anything else is treated as a
                        // bead dictionary.
                        if (value is Atoms.NumAtom)
                            mEntryB = new Element(entry, Host);
                        else
                            mEntryB = GetElement<BeadElement>(StringTable.Get(1512982751), true); // optional, indirect allowed
                    }
                }
                // An absent entry yields null and is not cached.
                return mEntryB;
            }
            set
            {
                // Numbers are stored directly. A BeadElement is stored indirectly with no factory,
                // other elements are stored indirectly through autodetection, and null removes the
                // entry.
                if (value != null && value.Atom is Atoms.NumAtom) mEntryB = SetElement(StringTable.Get(1512982751), false, ElementFactories.AutodetectFactory, value); // optional, indirect allowed
                else if (value is BeadElement) mEntryB = SetElement(StringTable.Get(1512982751), true, null, value as BeadElement); // optional, indirect allowed
                else if (value != null) mEntryB = SetElement(StringTable.Get(1512982751), true, ElementFactories.AutodetectFactory, value); // optional, indirect allowed
                else mEntryB = SetElement<Element>(StringTable.Get(1512982751), false, null, null); // optional, indirect allowed
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // All three caches are dropped so that the next reads reflect the dictionary.
            mEntryF = null;
            mEntryD = null;
            mEntryB = null;
        }
    }
}
