/*
 * Represents an action dictionary whose target entry can take three shapes: a string, an array of
 * elements, or a single element wrapped as an annotation. EntryT looks at the resolved atom to
 * choose a wrapper and caches it, and the setter picks the matching Set call from the value's
 * runtime type. Validate checks the action name, walks the target in whichever shape it has, and
 * reads the boolean flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class HideActionElement : ActionElement
    {
        /// <summary>
        /// Cache for EntryT. It holds whichever wrapper the getter or setter chose, and ClearCache
        /// resets it.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected Element mEntryT;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public HideActionElement() { }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public HideActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public HideActionElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Clone<HideActionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both the key validated through EntryS and the key read by EntryT are required, in
            // addition to the keys the base class lists.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512991442) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // Keys known to ActionElement keep the base version. The three keys here map to PDF10,
            // and any other key returns PDFVersion.None.
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991442)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991810)) version = PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                { string value = EntryS; if (value == null) validation.ReportMissingRequiredEntry(); if (value != am.bkj(1512993232) && value != null) validation.ReportIncorrectEntryValue(value); }
                validation.Start(am.bkj(1512991442));
                { var value = EntryT; if (value != null && value.Atom is Atoms.StringAtom) { string validate = ((Atoms.StringAtom)value.Atom).Text; } if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) { IList<Element> array = (IList<Element>)value; if (array != null) { for (int i = 0, n = array.Count; i < n; i++) { var e = array[i]; if (e != null) e.Validate(validation); } } } if (value != null) { var e = value; if (e != null) e.Validate(validation); } }
                validation.Start(am.bkj(1512991810));
                { bool? value = EntryH; }
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// T entry.
        /// </summary>
        public Element EntryT
        {
            get
            {
                if (mEntryT == null)
                {
                    // The raw atom is used to build the string wrapper, while the resolved value
                    // decides the shape. A reference to a string therefore yields an Element
                    // around the reference.
                    var atom = DictAtom[am.bkj(1512991442)];
                    var res = Host.Resolve(atom);
                    // When nothing resolves, mEntryT stays null and the lookup is repeated on the
                    // next read.
                    if (res != null)
                    {
                        if (res is Atoms.StringAtom) mEntryT = new Element(atom, Host);
                        else if (res is Atoms.ArrayAtom) mEntryT = GetArrayElement<Element>(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory);
                        else mEntryT = GetElement<AnnotationElement>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryT;
            }
            // Checks run in order: a string-atom element, then ArrayElement<Element>, then
            // AnnotationElement, then any other element. Null is passed on with a null factory and
            // value. A string value is stored with the flag set to false, and the other non-null
            // shapes are stored with it set to true.
            set { if (value != null && value.Atom is Atoms.StringAtom) mEntryT = SetElement<Element>(am.bkj(1512991442), false, ElementFactories.AutodetectFactory, value); else if (value is ArrayElement<Element>) mEntryT = SetArrayElement<Element>(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>); else if (value is AnnotationElement) mEntryT = SetElement<AnnotationElement>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value as AnnotationElement); else if (value != null) mEntryT = SetElement<Element>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value); else mEntryT = SetElement<Element>(am.bkj(1512991442), false, null, null); }
        }
        /// <summary>
        /// H entry.
        /// </summary>
        public bool? EntryH
        {
            get { return GetBool(am.bkj(1512991810)); }
            set { SetBool(am.bkj(1512991810), value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Drops the cached target so the next read chooses its shape again from the current
            // dictionary.
            mEntryT = null;
        }
    }
}
