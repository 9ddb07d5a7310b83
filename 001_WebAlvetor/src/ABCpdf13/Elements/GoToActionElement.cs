    namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// See PDF specification 12.6.4.2.
    /// An action that changes the view to a specified destination.
    /// </summary>
    public class GoToActionElement : ActionElement
    {

        /// <summary>
        /// Required. The destination to jump to. May be a Destination element (PDF 1.1), a name object referring to a 
        /// destination in the document's Dests name tree (PDF 1.2), or a 
        /// string object referring to a destination in the document's Dests 
        /// dictionary (implementation option in PDF 1.1).
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;

        /// <summary>
        /// (PDF 2.0) A structure destination (see 12.3.2.3, "Structure destinations") 
        /// identifying the location to be jumped to.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DestinationElement mEntrySD;

        /// <summary>
        /// Initializes element.
        /// </summary>
        public GoToActionElement() { }

        /// <summary>
        /// Throws if the atom cannot be bound to this element type.
        /// </summary>
        public GoToActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        public GoToActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Initializes element.
        /// </summary>
        /// <param name="relation">Element from which the new object will inherit its document and owner (if direct, cf. <see cref="CreationOptions"/>).</param>
        public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as is. An explicit option must be applied before Create.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Creates a deep working copy of this element.
        /// </summary>
        /// <returns>Clone.</returns>
        public override object Clone() { return Clone<GoToActionElement>(this, Indirect); }

        /// <summary>
        /// The action type and the destination are required in addition to the base entries.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512994389) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by the specified entry.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>Required version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take precedence. The structure destination is the only entry here that
            // needs a later version.
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            if (entry == am.bkj(1512988249)
                || entry == am.bkj(1512994389)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513007513)) version = PDFVersion.PDF20;
            return version;
        }

        /// <summary>
        /// Validates element to PDF/A or PDF/X standard (cf. <see cref="Doc.Validate"/>).
        /// </summary>
        /// <param name="validation">Validation parameters and log.</param>
        public override void Validate(Validation validation)
        {
            // The return on a declined Start still reaches the finally, so Finish is always
            // called.
            try { if (!validation.Start(this)) return; base.Validate(validation);

            ValidationContext = validation;

            validation.Start(am.bkj(1512988249));
            var entryS = EntryS;
            if (entryS == null) validation.ReportMissingRequiredEntry();
            // The action type must be present and must equal one fixed name. Absent and wrong
            // values are reported separately.
            if (entryS != am.bkj(1512993221) && entryS != null) validation.ReportIncorrectEntryValue(entryS);

            validation.Start(am.bkj(1512994389));
            var entryD = EntryD;
            // Named and string destinations are not looked up in the document, so a dangling name
            // is not reported here.
            if (entryD != null && entryD.Atom is NameAtom) { var s_ = ((NameAtom)entryD.Atom).Text; }
            if (entryD != null && entryD.Atom is StringAtom) { var s_ = ((StringAtom)entryD.Atom).Text; }
            // The destination is required, so a missing one is reported. When present, it is
            // validated in whatever form it takes.
            if (entryD == null) validation.ReportMissingRequiredEntry();
            if (entryD != null) if (entryD != null) entryD.Validate(validation);

            validation.Start(am.bkj(1513007513));
            var entrySD = EntrySD;
            // The structure destination is optional and only validated when present.
            if (entrySD != null) entrySD.Validate(validation);

            } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// Required. The destination to jump to. May be a Destination element (PDF 1.1), a name object referring to a 
        /// destination in the document's Dests name tree (PDF 1.2), or a 
        /// string object referring to a destination in the document's Dests 
        /// dictionary (implementation option in PDF 1.1).
        /// </summary>
        public Element EntryD
        {
            // Any non-null value is stored through the autodetect factory. A null value removes
            // the entry.
            set { if (value != null && value.Atom is NameAtom) { mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value); return; } else if (value != null && value.Atom is StringAtom) { mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value); return; } else if (value is DestinationElement) { mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement); return; } else if (value != null) { mEntryD = SetElement(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value); return; } else mEntryD = SetElement(am.bkj(1512994389), false, default(Element.Factory), default(Element)); }
            // Name and string atoms are wrapped unresolved, so a reference stays a reference. Any
            // other resolved value is read as a destination through autodetection. An absent entry
            // leaves the field null and is looked up again next time.
            get { if (mEntryD == null) { var a = DictAtom[(am.bkj(1512994389))]; var xa = Host.Resolve(a); if (xa != null) { if (xa is NameAtom) { mEntryD = new Element(a, Host); } else if (xa is StringAtom) { mEntryD = new Element(a, Host); } else { mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory); } } } return mEntryD; }
        }

        /// <summary>
        /// (PDF 2.0) A structure destination (see 12.3.2.3, "Structure destinations") 
        /// identifying the location to be jumped to.
        /// </summary>
        public DestinationElement EntrySD
        {
            set { mEntrySD = SetElement(am.bkj(1513007513), false, default(Element.Factory), value); }
            get { if (mEntrySD == null) mEntrySD = GetElement<DestinationElement>(am.bkj(1513007513), false, default(Element.Factory)); return mEntrySD; }
        }

        /// <summary>
        /// Releases internally cached data (descendant element objects).
        /// </summary>
        public override void ClearCache()
        {
            // Clearing both fields forces the destinations to be re-read from the dictionary.
            base.ClearCache();
            mEntryD = null;
            mEntrySD = null;
        }
    }
}
