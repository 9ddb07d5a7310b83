    namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// See PDF specification 12.6.4.9.
    /// An action that sets the current view of a 3D annotation.
    /// </summary>
    public class GoTo3DViewActionElement : ActionElement
    {

        /// <summary>
        /// The 3D annotation whose current view is to be set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AnnotationElement mEntryTA;

        /// <summary>
        /// A number or text string that specifies the 3D view that shall be set when this action is invoked. 
        /// If given as a number, it is treated as a zero-based index into the VA array of the 3D annotation; if given as a text string, it should match that of an entry in the ADBE_3DVIEWS array in the name tree under the 3DViews name in the document’s name dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryV;

        /// <summary>
        /// Initializes element.
        /// </summary>
        public GoTo3DViewActionElement() { }

        /// <summary>
        /// Throws if the atom cannot be bound to this element type.
        /// </summary>
        public GoTo3DViewActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        public GoTo3DViewActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Initializes element.
        /// </summary>
        /// <param name="relation">Element from which the new object will inherit its document and owner (if direct, cf. <see cref="CreationOptions"/>).</param>
        public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect untouched. The flag must be set before Create builds the
            // object.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Creates a deep working copy of this element.
        /// </summary>
        /// <returns>Clone.</returns>
        public override object Clone() { return Clone<GoTo3DViewActionElement>(this, Indirect); }

        /// <summary>
        /// The three entries added here are the ones Validate reports as missing when absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1513009624), am.bkj(1512991402) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by the specified entry.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>Required version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions win. Every entry this class adds needs only the oldest version, and
            // any other name returns the default.
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            if (entry == am.bkj(1512988249)
                || entry == am.bkj(1513009624)
                || entry == am.bkj(1512991402)) version = PDFVersion.PDF10;
            return version;
        }

        /// <summary>
        /// Validates element to PDF/A or PDF/X standard (cf. <see cref="Doc.Validate"/>).
        /// </summary>
        /// <param name="validation">Validation parameters and log.</param>
        public override void Validate(Validation validation)
        {
            // Finish runs even when Start declines the element, because the return is inside the
            // try.
            try { if (!validation.Start(this)) return; base.Validate(validation);

            ValidationContext = validation;

            validation.Start(am.bkj(1512988249));
            var entryS = EntryS;
            if (entryS == null) validation.ReportMissingRequiredEntry();
            // The action type entry must be present and must equal one fixed name.
            if (entryS != am.bkj(1512993051) && entryS != null) validation.ReportIncorrectEntryValue(entryS);

            validation.Start(am.bkj(1513009624));
            var entryTA = EntryTA;
            // The target annotation is required and is validated recursively when present.
            if (entryTA == null) validation.ReportMissingRequiredEntry();
            if (entryTA != null) entryTA.Validate(validation);

            validation.Start(am.bkj(1512991402));
            var entryV = EntryV;
            // Numbers are accepted as they stand. No range check is made against the annotation's
            // view array.
            if (entryV != null && entryV.Atom is NumAtom) { var n_ = ((NumAtom)entryV.Atom).Num; }
            // Name values must be one of a fixed set. Text strings, checked below, are not
            // compared against anything.
            if (entryV != null && entryV.Atom is NameAtom) { var s_ = ((NameAtom)entryV.Atom).Text; if (s_ != am.bkj(1512980394) && s_ != am.bkj(1512998431) && s_ != am.bkj(1512993842) && s_ != am.bkj(1512964928) && s_ != am.bkj(1512994389) && s_ != null) validation.ReportIncorrectEntryValue(s_); }
            if (entryV != null && entryV.Atom is StringAtom) { var s_ = ((StringAtom)entryV.Atom).Text; }
            // Whatever form the value takes, its element is validated after the type-specific
            // checks.
            if (entryV != null) if (entryV != null) entryV.Validate(validation);

            } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// The 3D annotation whose current view is to be set.
        /// </summary>
        public AnnotationElement EntryTA
        {
            // The autodetect factory picks the concrete annotation subtype from the dictionary.
            set { mEntryTA = SetElement(am.bkj(1513009624), false, ElementFactories.AutodetectFactory, value); }
            get { if (mEntryTA == null) mEntryTA = GetElement<AnnotationElement>(am.bkj(1513009624), false, ElementFactories.AutodetectFactory); return mEntryTA; }
        }

        /// <summary>
        /// A number or text string that specifies the 3D view that shall be set when this action is invoked. 
        /// If given as a number, it is treated as a zero-based index into the VA array of the 3D annotation; if given as a text string, it should match that of an entry in the ADBE_3DVIEWS array in the name tree under the 3DViews name in the document’s name dictionary.
        /// </summary>
        public Element EntryV
        {
            // Every non-null value is stored, including types outside number, name, string and
            // view. A null value passes a null element, which removes the entry.
            set { if (value != null && value.Atom is NumAtom) { mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value); return; } else if (value != null && value.Atom is NameAtom) { mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value); return; } else if (value != null && value.Atom is StringAtom) { mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value); return; } else if (value is D3DViewElement) { mEntryV = SetElement(am.bkj(1512991402), false, default(Element.Factory), value as D3DViewElement); return; } else if (value != null) { mEntryV = SetElement(am.bkj(1512991402), false, ElementFactories.AutodetectFactory, value); return; } else mEntryV = SetElement(am.bkj(1512991402), false, default(Element.Factory), default(Element)); }
            // The raw entry is resolved only to choose a type. Numbers, names and strings are
            // wrapped around the unresolved atom, and anything else is read as a view dictionary.
            // An absent entry leaves the field null.
            get { if (mEntryV == null) { var a = DictAtom[(am.bkj(1512991402))]; var xa = Host.Resolve(a); if (xa != null) { if (xa is NumAtom) { mEntryV = new Element(a, Host); } else if (xa is NameAtom) { mEntryV = new Element(a, Host); } else if (xa is StringAtom) { mEntryV = new Element(a, Host); } else { mEntryV = GetElement<D3DViewElement>(am.bkj(1512991402), false, default(Element.Factory)); } } } return mEntryV; }
        }

        /// <summary>
        /// Releases internally cached data (descendant element objects).
        /// </summary>
        public override void ClearCache()
        {
            // Drops the cached target and view so the next read goes back to the dictionary.
            base.ClearCache();
            mEntryTA = null;
            mEntryV = null;
        }
    }
}
