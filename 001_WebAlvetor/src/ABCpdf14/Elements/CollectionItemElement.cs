using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Struct class describing a PDF collection item.
    /// </summary>
    public class CollectionItemElement : Element
    {

        /// <summary>
        /// Creates a new CollectionItemElement.
        /// </summary>
        public CollectionItemElement()
            : base()
        {
            // An item defaults to indirect, and an explicit Direct option in the relation
            // constructor can still override it.
            this.Indirect = true;
            // AnyEntryOK lets an item carry entries beyond Type, whose names and values are not
            // fixed here.
            this.AnyEntryOK = true;
        }

        /// <summary>
        /// Creates a CollectionItemElement from an existing 'atom'.
        /// </summary>
        /// <param name="atom">Source atom.</param>
        /// <param name="host">Host indirect object.</param>
        public CollectionItemElement(Atom atom, IndirectObject host)
            : this()
        {
            // The Indirect and AnyEntryOK defaults are already set by the chained constructor
            // before Assign runs.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates a CollectionItemElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">Existing object.</param>
        public CollectionItemElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new CollectionItemElement and initializes it with a 'relation'.
        /// </summary>
        /// <param name="relation">An element located in the same document or XRef stream.</param>
        /// <param name="options">Indirect or direct object.</param>
        public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                && (this.Atom is DictAtom);
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            // Only Type has a known version; any other entry keeps whatever the base class
            // returns.
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
            return ver;
        }
        

        /// <summary>
        /// Checks this element satisfies PDF specifications.
        /// </summary>
        /// <param name="validation">The context used for validating.</param>
        /// <remarks>This method is intended for diagnostic purposes. Most users will just use Doc.Validate.</remarks>
        /// <seealso cref="Doc.Validate()"/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var type = EntryType;
                // Type is the only entry checked; a missing one passes, and a present one must
                // equal the single allowed name.
                if (type != am.bkj(1512992248) && type != null)
                {
                    validation.ReportIncorrectEntryValue(type);
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared and Finish called on every exit, including the early
                // return when Start declines.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the 'Type' entry (Optional).
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// Clear the cached values of all descendant elements.
        /// If you update an element via the API, any other variables you have containing
        /// elements that are descendants of the updated element are likely to be stale.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
