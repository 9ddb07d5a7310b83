using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// The LinearizationParameterElement class is a PDF element associated with a Dictionary.
    /// It stores the linear param.
    /// </summary>
    public class LinearizationParameterElement : Element
    {
        /// <summary>
        /// (Required) If this dict contains an array entry H, this specifies the offset
        /// within the file at which the primary hint table begins.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryH;
        /// <summary>
        /// Constructs a default LinearizationParameterElement with no Atom and no Host associated with it.
        /// </summary>
        public LinearizationParameterElement() : base()
        {
        }
        /// <summary>
        /// Constructs a LinearizationParameterElement representation of the Atom and associates the Atom with the given host.
        /// </summary>
        /// <param name="atom">The Atom to associate with the new object. Passing a null value means that the default Atom for the object should be created.</param>
        /// <param name="host">The IndirectObject to which the new object belongs. Can be null.</param>
        /// <exception cref="System.ArgumentException">The type or content of the atom is incompatible with this object type.</exception>
        public LinearizationParameterElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
        {
            if (Assign(atom, host) == false)
            {
                throw new System.ArgumentException("SystemResources.InvalidConstructParameters");
            }
        }
        ///<Summary>
        ///Constructs a LinearizationParameterElement representation of an indirect object. 
        ///</Summary>
        ///<param = "obj"> The @Objects.IndirectObject to which the new object belongs.</param>
        ///<exception cref="ArgumentException">The type or content of the object is incompatible with this object type.</exception> 
        public LinearizationParameterElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
        {
            if (Assign(obj) == false)
            {
                throw new System.ArgumentException("SystemResources.InvalidConstructParameters");
            }
        }
        /// <summary>
        /// Constructs a LinearizationParameterElement associated with the same host and container as a given Element.
        /// </summary>
        /// <param name="relation">An Element whose Host and Surface will be set to the new LinearizationParameterElement.</param>
        /// <param name="options">Specifies whether the new element should be indirect or direct.</param>
        public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {




            // With Default, Indirect keeps whatever the base constructor set, because this
            // constructor never assigns it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // The host is taken from relation, so relation must not be null.
            Create(relation.Host);
        }

        /// <summary>
        /// Link any library atoms to the given host.
        /// </summary>
        /// <param name="atom">The Atom to link to the document.</param>
        /// <param name="host">The IndirectObject representing the document host.</param>
        /// <returns>true if the assignment is successful, otherwise false.</returns>
        public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
        {
            // The element only accepts a dictionary atom. For any other atom type, Assign returns
            // false and the constructors throw.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
        }
        /// <summary>
        /// Clones this LinearizationParameterElement.
        /// cloned indirect object will have no siblings either; otherwise siblings are preserved.
        /// </summary>
        /// <returns>A clone of this element.</returns>
        public override Object Clone()
        {
            return Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // P is left out because it is optional.
            entries.AddRange(new string[] { "Linearized", "L", "H", "O", "E", "N", "T" });
        }

        /// <summary>
        /// Return which version of PDF specification the entry applies to.
        /// </summary>
        /// <param name="entry">The entry name.</param>
        /// <returns>The PDF version the entry applies to.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pdfVersion = base.GetEntryVersion(entry);

            //if the base class has not yet provided the version, we do
            if (pdfVersion == PDFVersion.None)
            {
                switch (entry)
                {
                    case "Linearized":
                    case "L":
                    case "H":
                    case "O":
                    case "E":
                    case "N":
                    case "T":
                    case "P":
                        {
                            // Every key this dictionary defines gets version 1.2. Any other key
                            // keeps Unknown.
                            pdfVersion = PDFVersion.PDF12;
                            break;
                        }
                }
            }

            return pdfVersion;
        }
        public override void Validate(Validation validation)
        {
            int i;
            try
            {
                // Returning here still runs the finally block, so Finish is called exactly once.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Linearized");
                double? linearized = EntryLinearized;
                // Only the presence of Linearized is checked. Its numeric value is not examined.
                if (linearized == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("L");
                int? l = EntryL;
                if (l == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("H");
                IList<int> h = EntryH;
                if (h == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Each item is read under the shared context so the array element can report items
                // that are not numbers. The item count itself is not checked.
                if (h != null)
                {
                    int n = h.Count;
                    try
                    {
                        mEntryH.ValidationContext = ValidationContext;
                        for (i = 0; i < n; i++)
                        {
                            int value = h[i];
                        }
                    }
                    finally
                    {
                        mEntryH.ValidationContext = null;
                    }
                }

                validation.Start("O");
                int? o = EntryO;
                if (o == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("E");
                int? e = EntryE;
                if (e == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("N");
                int? n1 = EntryN;
                if (n1 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("T");
                // Like the other required offsets, T is only checked for presence. Its range and
                // its consistency with L are not checked.
                int? t = EntryT;
                if (t == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("P");
                // P is optional, so it is only read. Any integer or no value is accepted.
                int? p = EntryP;
            }
            catch (Exception e)
            {
                // An exception from reading an entry is reported against this dictionary, and the
                // finally block still clears the context.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every exit path, so the shared validation is always finished and
                // detached.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// (Required) A number identifying this as a linearization parameter dictionary 
        /// </summary>
        public double? EntryLinearized
        {
            get
            {
                return GetReal("Linearized");
            }
            set
            {
                SetReal("Linearized", value);
            }
        }
        /// <summary>
        /// (Required) The length of the entire file, in bytes
        /// </summary>
        public int? EntryL
        {
            get
            {
                // Integer entries are read straight from the dictionary on each access, so they
                // need no cache reset.
                return GetNum("L");
            }
            set
            {
                SetNum("L", value);
            }
        }
        /// <summary>
        /// (Required) An array of two numbers giving the offset and length, respectively, in bytes, 
        /// of the primary hint table.
        /// </summary>
        public IList<int> EntryH
        {
            get
            {
                if (mEntryH == null)
                {
                    // The array is read once and cached. ClearCache or the setter replaces it.
                    mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);
                }
                return mEntryH;
            }
            set
            {
                mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value);
            }
        }
        /// <summary>
        /// (Required) The object number of the first object in the first page
        /// </summary>
        public int? EntryO
        {
            get
            {
                return GetNum("O");
            }
            set
            {
                SetNum("O", value);
            }
        }
        /// <summary>
        /// (Required)
        /// </summary>
        public int? EntryE
        {
            get
            {
                return GetNum("E");
            }
            set
            {
                SetNum("E", value);
            }
        }
        /// <summary>
        /// (Required) The number of page objects in the document. Must equal the value of the Count key
        /// in the file’s page tree
        /// </summary>
        public int? EntryN
        {
            get
            {
                return GetNum("N");
            }
            set
            {
                SetNum("N", value);
            }
        }
        /// <summary>
        /// (Required) The first byte position of the last cross-reference.
        /// </summary>
        public int? EntryT
        {
            get
            {
                return GetNum("T");
            }
            set
            {
                SetNum("T", value);
            }
        }
        /// <summary>
        /// (Optional; should be direct, not referenced by indirect object)
        /// </summary>
        public int? EntryP
        {
            get
            {
                return GetNum("P");
            }
            set
            {
                SetNum("P", value);
            }
        }

        /// <summary>
        /// Clears the cached value of any entries that have not been loaded from the underlying dictionary, 
        /// so that they will be explicitly updated on the next read and recreated on the next write.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            // H is the only cached entry in this class, so it is the only one reset.
            mEntryH = null;
        }
    }
}
