using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Contains URI details.
    /// </summary>
    public class CatalogUriElement : Element
    {
        /// <summary>
        /// Constructs a new CatalogUriElement.
        /// </summary>
        public CatalogUriElement() : base() { }

        /// <summary>
        /// Creates a new CatalogUriElement from an existing Atom and IndirectObject host.
        /// </summary>
        /// <param name="atom">Atom to use</param>
        /// <param name="host">IndirectObject containing the Atom</param>
        public CatalogUriElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        /// <summary>
        /// Creates a new CatalogUriElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject to use</param>
        public CatalogUriElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Creates a new CatalogUriElement from an existing Element.
        /// </summary>
        /// <param name="relation">Existing element to relate the new element to</param>
        /// <param name="options">CreationOption to apply when creating the element</param>
        public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Points this Element at a new Atom and host.  Used when establishing a new Element or recycling an old one.
        /// </summary>
        /// <param name="atom">Atom to use.</param>
        /// <param name="host">IndirectObject containing the Atom.</param>
        /// <returns>True if Assign was performed successfully</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assign fails unless the base accepts the atom and host and the atom is a dictionary,
            // so the constructors throw on any other atom type.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a copy of the Element as a new added indirect object.
        /// </summary>
        public override object Clone()
        {
            return Clone<CatalogUriElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the earliest PDF version the given entry name is valid for.
        /// </summary>
        /// <param name="entry">Entry name to check against.</param>
        /// <returns>Earliest PDF version entry name is valid for.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first, so an entry it knows keeps the base version and the
            // local table only covers names the base reports as None.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None) return entryVersion;
            // Unknown names fall through and return None.
            if (entry == am.bkj(1512992467)) entryVersion = PDFVersion.PDF10;
            return entryVersion;
        }

        /// <summary>
        /// Validate this element against the PDF spec.
        /// </summary>
        /// <param name="validation">Validation process context.</param>
        public override void Validate(Validation validation)
        {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // The context is set so that getters called during validation report problems
                // against this element.
                ValidationContext = validation;
                validation.Start(am.bkj(1512992467));
                // The value is read only so that a wrong type or unreadable entry is reported
                // through the validation context.
                string tempBase = EntryBase;
                // Cleared here as well as in finally, so later code in this method never runs with
                // a stale context.
                ValidationContext = null;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// The URI to resolve partial URIs in the action URL to absolute URIs, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public string EntryBase
        {
            get { return GetString(am.bkj(1512992467)); }
            set { SetString(am.bkj(1512992467), value); }
        }
        override public void ClearCache()
        {
            base.ClearCache();
        }

    }
}
