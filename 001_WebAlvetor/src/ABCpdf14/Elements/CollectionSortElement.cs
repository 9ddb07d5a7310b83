/*
 * Wraps a collection sort dictionary holding S, a required array of names, and A, an optional
 * array of booleans, each exposed as a list view cached in a field until ClearCache. The getters
 * build the list wrappers on first use, and the setters write the entry and keep the wrapper that
 * comes back, so reads and writes share one cached object. Validate walks Type, S and A in turn,
 * starting each entry on the Validation object before reading it so that problems are reported
 * under that key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class CollectionSortElement : Element
    {
        /// <summary>
        /// Cache for S; it is null until EntryS is first read or set, and ClearCache resets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryS;
        /// <summary>
        /// Cache for A, with the same lifetime as mEntryS.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<bool> mEntryA;
        public CollectionSortElement()
        {
        }

        public CollectionSortElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public CollectionSortElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            this.Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S is the only entry this class adds to the required set gathered by the base
            // classes.
            entries.AddRange(new string[]{@"S"});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            // Base versions take precedence; Type, S and A all map to PDF10, and anything else
            // stays None.
            if ((v != PDFVersion.None))
                return v;
            if ((entry == "Type"))
                v = PDFVersion.PDF10;
            else if ((entry == "S"))
                v = PDFVersion.PDF10;
            else if ((entry == "A"))
                v = PDFVersion.PDF10;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (! validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start("Type");
                string s = this.EntryType;
                if ((s != "CollectionSort") && (s != null))
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(@"S");
                // Reading EntryS fills mEntryS, which the loop below depends on when it sets the
                // wrapper's context.
                System.Collections.Generic.IList<string> s1 = this.EntryS;
                // A missing S is reported once; an empty array counts as present and passes this
                // check.
                if (s1 == null)
                    validation.ReportMissingRequiredEntry();
                if (s1 != null)
                {
                    int count = s1.Count;
                    try
                    {
                        // Each indexed read converts one array item, so with the context set any
                        // item that does not convert is reported under S; the values themselves
                        // are discarded.
                        this.mEntryS.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                            _ = s1[i];
                    }
                    finally
                    {
                        // Cleared in finally so that an item which throws does not leave the
                        // wrapper tied to this validation run.
                        this.mEntryS.ValidationContext = null;
                    }
                }
                validation.Start(@"A");
                // A is optional, so a null list is skipped without a report.
                System.Collections.Generic.IList<bool> a = this.EntryA;
                if (a != null)
                {
                    int count = a.Count;
                    try
                    {
                        this.mEntryA.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                            _ = a[i];
                    }
                    finally
                    {
                        this.mEntryA.ValidationContext = null;
                    }
                }
                return;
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
        public string EntryType
        {
            get
            {
                return this.GetName(@"Type");
            }
            set
            {
                this.SetName(@"Type", value);
            }
        }
        public System.Collections.Generic.IList<string> EntryS
        {
            get
            {
                if (this.mEntryS == null)
                    this.mEntryS = this.GetAtomicArrayElement<string>(@"S", true, AtomicTypes.Names);
                return this.mEntryS;
            }
            set
            {
                // Passes the current wrapper in and stores whatever comes back, so the cache
                // follows the written value.
                this.mEntryS = this.SetAtomicArrayElement<string>(@"S", AtomicTypes.Names, this.mEntryS, value);
            }
        }
        public System.Collections.Generic.IList<bool> EntryA
        {
            get
            {
                if (this.mEntryA == null)
                    this.mEntryA = this.GetAtomicArrayElement<bool>(@"A", true, AtomicTypes.Booleans);
                return this.mEntryA;
            }
            set
            {
                this.mEntryA = this.SetAtomicArrayElement<bool>(@"A", AtomicTypes.Booleans, this.mEntryA, value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping both wrappers makes the next read rebuild them from the dictionary.
            this.mEntryS = null;
            this.mEntryA = null;
        }
    }

}
