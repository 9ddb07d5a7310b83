/*
 * Wraps a collection subitem dictionary whose D entry may hold either a number or a string and
 * whose P entry holds a text string. EntryD resolves D through the host and wraps it in a plain
 * Element only when it resolves to one of those two kinds, caching the wrapper in mEntryD until
 * ClearCache. Validate checks Type, then reads D's value in the matching form and reads P, so
 * conversion problems are reported under the entry being validated.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class CollectionSubItemElement : Element
    {
        /// <summary>
        /// Cached wrapper for D; it stays null when D is absent or resolves to something other than
        /// a number or a string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        public CollectionSubItemElement() : base()
        {
        }

        public CollectionSubItemElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public CollectionSubItemElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if ((v != PDFVersion.None))
                return v;
            // Base versions win; Type, D and P map to PDF10, and anything else maps to None.
            if ((entry == "Type"))
                v = PDFVersion.PDF10;
            else if ((entry == "D"))
                v = PDFVersion.PDF10;
            else if ((entry == "P"))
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
                if ((s != "CollectionSubitem") && (s != null))
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(@"D");
                Element d = this.EntryD;
                // At most one of the two reads applies, chosen by the kind of the wrapped atom;
                // the value is discarded and is read only for any report it produces.
                if ((d != null) && (d.Atom is NumAtom))
                    _ = ((NumAtom)d.Atom).Real;
                if ((d != null) && (d.Atom is StringAtom))
                    _ = ((StringAtom)d.Atom).Text;
                validation.Start(@"P");
                _ = this.EntryP;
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
        public Element EntryD
        {
            get
            {
                if (this.mEntryD == null)
                {
                    Atom atom = this.DictAtom[@"D"];
                    // Resolving follows an indirect reference, but the wrapper keeps the original
                    // atom, so a reference stays a reference.
                    Atom resolved = this.Host.Resolve(atom);
                    // A missing or differently typed D leaves the cache null, so the lookup
                    // repeats on the next read.
                    if (resolved != null)
                    {
                        if (resolved is NumAtom)
                            this.mEntryD = new Element(atom, this.Host);
                        else if (resolved is StringAtom)
                            this.mEntryD = new Element(atom, this.Host);
                    }
                }
                return this.mEntryD;
            }
            set
            {
                // A number, a string and any other non-null element all go through the same
                // autodetecting SetElement call; null is passed on with a null factory and a null
                // value.
                if ((value != null) && (value.Atom is NumAtom))
                {
                    this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if ((value != null) && (value.Atom is StringAtom))
                {
                    this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                if (value != null)
                {
                    this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
                    return;
                }
                this.mEntryD = this.SetElement<Element>(@"D", false, null, null);
            }
        }
        public string EntryP
        {
            get
            {
                // P is read only as a string, while D may be either a number or a string.
                return this.GetString(@"P");
            }
            set
            {
                this.SetString(@"P", value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Forces EntryD to rebuild from the dictionary on its next read.
            this.mEntryD = null;
        }
    }

}
