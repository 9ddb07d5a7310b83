using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Wraps an output profile dictionary whose entries are all reported as PDF 2.0; array entries
    /// are cached in fields that ClearCache drops so they are read again from the atom.
    /// </summary>
    public class OutputProfilesElement
        : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputProfilesElement" /> class.
        /// </summary>
        public OutputProfilesElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputProfilesElement" /> class with the specifed atom and host.
        /// </summary>
        /// <param name="atom">
        /// An Atom describing an initial state. 
        /// </param>
        /// <param name="host">
        /// An <see cref="Objects.IndirectObject" /> owning the specified atom.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the <paramref name="atom" /> wasn't parsed in the context of the specified <paramref name="host" />, or sits at a location 
        /// incompatible with this element.
        /// </exception>
        public OutputProfilesElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the atom is not a dictionary, so a non-dictionary atom never
            // yields a usable element.
            if (Assign(atom, host) == false)
            {
                throw new ArgumentException(Resources.ElementfromAtom);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputProfilesElement" /> class with the specifed indirect object.
        /// </summary>
        /// <param name="obj">
        /// An <see cref="Objects.IndirectObject" /> with which to initialize the element.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the <paramref name="obj" /> is not of the correct type.
        /// </exception>
        public OutputProfilesElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false)
            {
                throw new ArgumentException(Resources.ElementfromObject);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputProfilesElement" /> class as a child of the specified element,
        /// and with the specified options.
        /// </summary>
        /// <param name="relation">
        /// An existing element to use as the root of the file specification element tree.
        /// </param>
        /// <param name="options">
        /// The options to be used when creating the element.
        /// </param>
        public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default)
            :this()
        {
            // Default leaves Indirect at whatever the base class sets; only the explicit options
            // override it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create must run after Indirect is set so the new dictionary is placed directly or as
            // its own object as requested.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment runs first so Atom is populated before the dictionary type test;
            // both must hold.
            return (base.Assign(atom, host) && (Atom is DictAtom));
        }

        /// <summary>
        /// Creates a duplicate of this element.
        /// </summary>
        /// <returns>
        /// The <see cref="Elements.Element" /> that this method creates.
        /// </returns>
        public override Object Clone()
        {
            return Element.Clone<OutputProfilesElement>(this, Indirect);
        }

        /// <summary>
        /// Adds this dictionary's keys to those the base class already lists, so derived lists stay
        /// cumulative.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[]
            {
                "C",
                "Subtype",
            });
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // A version known to the base class wins; only when it returns the default value are
            // this class's own keys checked.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != default(PDFVersion))
            {
                return result;
            }
            switch (entry)
            {
                case "C":
                case "ColorantTable":
                case "Version":
                case "Subtype":
                case "OutputConditionIdentifier":
                case "URLs":
                    // All six keys share one version, so a new key added here needs its own case
                    // if it differs.
                    return PDFVersion.PDF20;
                default:
                    break;
            }
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be checked again, and Finish in
                // the finally block still runs.
                if (validation.Start(this) == false)
                {
                    return;
                }

                base.Validate(validation);

                // Entry getters read ValidationContext while it is set, so problems they meet are
                // reported to this validation run.
                ValidationContext = validation;

                validation.Start("C");
                // Reading the entry is the check itself; the value is not used further.
                String checkSum = EntryCheckSum;

                validation.Start("ColorantTable");
                IList<String> colorantTable = EntryColorantTable;
                // A missing ColorantTable gives null and is skipped, not reported.
                if (colorantTable != null)
                {
                    Int32 len = colorantTable.Count;
                    try
                    {
                        // The cached array shares the context only for the loop; the finally block
                        // clears it even if an item read throws.
                        mEntryColorantTable.ValidationContext = ValidationContext;
                        for (int i = 0; i < len; ++i)
                        {
                            // Each item is read so that a bad array member is reported through the
                            // context.
                            String item = colorantTable[i];
                        }
                    }
                    finally
                    {
                        mEntryColorantTable.ValidationContext = null;
                    }
                }

                validation.Start("Version");
                String version = EntryICCVersion;

                validation.Start("Subtype");
                String subtype = EntryProfileCS;

                validation.Start("OutputConditionIdentifier");
                String outputConditionIdentifier  = EntryProfileName;

                validation.Start("URLs");
                // Each non-null file specification is validated in turn, reusing the same
                // validation run.
                ArrayElement<FileSpecificationElement> urLs = EntryURLs;
                if (urLs != null)
                {
                    Int32 len = urLs.Count;
                    try
                    {
                        mEntryURLs.ValidationContext = ValidationContext;
                        for (int i = 0; i < len; ++i)
                        {
                            FileSpecificationElement item = urLs[i];
                            // Null items are skipped rather than reported.
                            if (item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryURLs.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is reported against this element instead of escaping, so one bad
                // entry does not stop the caller.
                validation.ReportException(this, e);
            }
            finally
            {
                // Clearing the context here keeps later getter calls outside validation from
                // reporting into a finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryColorantTable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryURLs;

        /// <summary>
        /// Gets or sets the string CheckSum.
        /// </summary>
        public String EntryCheckSum
        {
            get { return GetString("C"); }
            set { SetString("C", value); }
        }

        /// <summary>
        /// Gets or sets the list of string ColorantTable.
        /// </summary>
        public IList<String> EntryColorantTable
        {
            get
            {
                if (mEntryColorantTable == null)
                {
                    // Read lazily on first access; the array is typed as names.
                    mEntryColorantTable = GetAtomicArrayElement<String>("ColorantTable", false, AtomicTypes.Names);
                }
                return mEntryColorantTable;
            }
            set
            {
                // Setting replaces the cached array with whatever the setter returns, so the field
                // stays in step with the dictionary.
                mEntryColorantTable = SetAtomicArrayElement("ColorantTable", AtomicTypes.Names, mEntryColorantTable, value);
            }
        }

        /// <summary>
        /// Gets or sets the string ICCVersion.
        /// </summary>
        public String EntryICCVersion
        {
            get { return GetString("Version"); }
            set { SetString("Version", value); }
        }

        /// <summary>
        /// Gets or sets the string ProfileCS.
        /// </summary>
        public String EntryProfileCS
        {
            get { return GetString("Subtype"); }
            set { SetString("Subtype", value); }
        }

        /// <summary>
        /// Gets or sets the string ProfileName.
        /// </summary>
        public String EntryProfileName
        {
            get { return GetString("OutputConditionIdentifier"); }
            set { SetString("OutputConditionIdentifier", value); }
        }

        /// <summary>
        /// Gets or sets the list of FileSpecificationElement URLs.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryURLs
        {
            get
            {
                if (mEntryURLs == null)
                {
                    mEntryURLs = GetArrayElement<FileSpecificationElement>("URLs", false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryURLs;
            }
            set
            {
                mEntryURLs = SetArrayElement<FileSpecificationElement>("URLs", false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();

            // Cached arrays must be dropped with the base cache or they would point at stale
            // atoms.
            mEntryColorantTable = null;
            mEntryURLs = null;
        }
    }
}
