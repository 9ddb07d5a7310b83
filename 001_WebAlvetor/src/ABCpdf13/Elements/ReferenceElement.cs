using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// ReferenceElement represents a Reference dictionary that is found in
    /// some streams and file specification dictionaries.
    /// </summary>
    public class ReferenceElement : Element
    {
        #region Protected Variables
        /// <summary>
        /// The EntryF variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// The EntryPage variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryPage;
        /// <summary>
        /// The EntryID variable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryID;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ReferenceElement class.
        /// </summary>
        public ReferenceElement()
        { }

        /// <summary>
        /// Initializes a new instance of the ReferenceElement class.
        /// </summary>
        /// <param name="atom">Atom this element is to wrap around. The atom 
        /// must actually be a DictAtom, ArrayAtom, or IndirectAtom to a 
        /// DictAtom or ArrayAtom, otherwise the creation will fail.</param>
        /// <param name="host">The host document/object of the atom and this new 
        /// element.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom is 
        /// not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom or 
        /// ArrayAtom.</exception>
        public ReferenceElement(Atom atom, IndirectObject host) :
            this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the ReferenceElement class.
        /// </summary>
        /// <param name="obj">Indirect object this element is to wrap 
        /// around.</param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom 
        /// or ArrayAtom.</exception>
        public ReferenceElement(IndirectObject obj) :
            this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create element!");
        }

        /// <summary>
        /// Initializes a new instance of the ReferenceElement class.
        /// </summary>
        /// <param name="relation">Exisiting child element that is to be the 
        /// parent's sibling. This element must be fully formed.</param>
        /// <param name="options">Whether to create a direct of indirect object.
        /// </param>
        /// <exception cref="System.ArgumentException">Thrown if the atom of the 
        /// object is not a DictAtom, ArrayAtom, or IndirectAtom to a DictAtom 
        /// or ArrayAtom.</exception>
        public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) :
            this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }
        #endregion

        #region Public Properties, Indexers, Methods
        /// <summary>
        /// Assign the element a new atom and host.
        /// </summary>
        /// <returns>True if assignment succeeds otherwise false.</returns>
        /// <param name="atom">Atom the element is to wrap around. If the element 
        /// will not accept the atom it returns false.</param>
        /// <param name="host">The host document/object of the atom and this new 
        /// element.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; afterwards only a dictionary atom is accepted, so an
            // array atom that the base would take is rejected here.
            return base.Assign(atom, host) &&
                Atom is DictAtom;
        }

        /// <summary>
        /// Clones the element.
        /// </summary>
        /// <returns>Cloned ReferenceElement.</returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// Gets a list of all required entries.
        /// </summary>
        /// <param name="entries">List to be loaded with required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            // F and Page are required; ID is optional.
            entries.AddRange(new string[] {
				"F",
				"Page",
			});
        }

        /// <summary>
        /// Gets the version of the specified entry in the context of this object.
        /// </summary>
        /// <returns>PDFVersion of the specified entry in the context of this object.</returns>
        /// <param name="entry">Key for dictionary.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Only entries the base class leaves at None reach the switch, and every case in it
            // yields PDF10.
            PDFVersion rc = base.GetEntryVersion(entry);
            if (PDFVersion.None != rc)
                return rc;
            switch (entry)
            {
                case "F":
                    rc = PDFVersion.PDF10;
                    break;
                case "Page":
                    rc = PDFVersion.PDF10;
                    break;
                case "ID":
                    rc = PDFVersion.PDF10;
                    break;
            }
            return rc;
        }

        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Object to record validation issues.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                this.ValidationContext = validation;

                validation.Start("F");
                {
                    FileSpecificationElement val = EntryF;
                    if (null == val)
                        validation.ReportMissingRequiredEntry();
                    // F is validated as a full file specification only when it is present; a
                    // missing F is reported just above.
                    if (null != val) val.Validate(validation);
                }
                validation.Start("Page");
                {
                    Element val = EntryPage;
                    if (null == val)
                        validation.ReportMissingRequiredEntry();
                    // Reading Num or Text makes a malformed value throw into the outer catch. Page
                    // of any other type yields a null element and is reported as missing, as
                    // GetRequiredEntries lists it.
                    if (null != val && val.Atom is NumAtom) _ = ((NumAtom)val.Atom).Num;
                    if (null != val && val.Atom is StringAtom) _ = ((StringAtom)val.Atom).Text;
                }
                validation.Start("ID");
                {
                    IList<string> val = EntryID;
                    if (null != val)
                    {
                        var count = val.Count;
                        // ID must hold exactly two strings; a wrong count is reported, but the
                        // items that are present are still read.
                        if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                        try
                        {
                            mEntryID.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var o = val[i];
                            }
                        }
                        finally
                        {
                            mEntryID.ValidationContext = null;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #region Entries
        /// <summary>
        /// (Required) The file containing the content identified by Page.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (null == mEntryF)
                    mEntryF = GetFileSpecificationElement("F", false);
                return mEntryF;
            }
            // Passing FileSpecificationFactory lets the setter build the matching wrapper for a
            // value given as any element.
            set { mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value); }
        }
        /// <summary>
        /// (Required) Either a page number (zero-based) or string name that 
        /// identifies the page containing the referenced content.
        /// </summary>
        public Element EntryPage
        {
            get
            {
                if (null == mEntryPage)
                {
                    // Page is resolved through the host so that an indirect reference to a number
                    // or string is accepted, while the element keeps the unresolved atom.
                    Atom atom = DictAtom["Page"];
                    Atom test = Host.Resolve(atom);
                    // A missing Page, or a Page that is neither a number nor a string, leaves the
                    // cache null, so the entry is resolved again on the next get.
                    if (test != null)
                    {
                        if (test is NumAtom)
                            mEntryPage = new Element(atom, Host);
                        else if (test is StringAtom)
                            mEntryPage = new Element(atom, Host);
                    }
                }
                return mEntryPage;
            }
            set
            {
                // Every non-null value is stored the same way, whatever its atom type; only null
                // takes the last branch, which removes the entry.
                if (null != value && value.Atom is NumAtom)
                    mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
                else
                    if (null != value && value.Atom is StringAtom)
                    mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
                else
                        if (null != value)
                    mEntryPage = SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryPage = SetElement<Element>("Page", false, null, null);
            }
        }
        /// <summary>
        /// An array of two byte strings constituting a file identifier for the 
        /// file containing the target content stream.
        /// </summary>
        public IList<string> EntryID
        {
            get
            {
                if (null == mEntryID)
                    mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
                return mEntryID;
            }
            set { mEntryID = SetAtomicArrayElement<string>("ID", AtomicTypes.Strings, mEntryID, value); }
        }
        #endregion
        /// <summary>
        /// Clears the cache of all elements. This only recursively walks
        /// loaded child elements. If a child is lazily loaded it won't be
        /// cleared. It's for advanced users that are optimising performance.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // After clearing, F, Page and ID are reloaded from the dictionary on their next get.
            mEntryF = null;
            mEntryPage = null;
            mEntryID = null;
        }
        #endregion
    }
}
