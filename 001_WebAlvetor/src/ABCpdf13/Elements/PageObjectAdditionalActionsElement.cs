using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Wraps a page additional actions dictionary with O and C action entries, both reported as PDF
    /// 1.2 and cached until ClearCache.
    /// </summary>
    public class PageObjectAdditionalActionsElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageObjectAdditionalActionsElement" /> class.
        /// </summary>
        public PageObjectAdditionalActionsElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageObjectAdditionalActionsElement" /> class with the specifed atom and host.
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
        public PageObjectAdditionalActionsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign rejects atoms that are not dictionaries, which becomes an ArgumentException
            // here.
            if (Assign(atom, host) == false)
            {
                throw new ArgumentException(Resources.ElementfromAtom);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageObjectAdditionalActionsElement" /> class with the specifed indirect object.
        /// </summary>
        /// <param name="obj">
        /// An <see cref="Objects.IndirectObject" /> with which to initialize the element.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the <paramref name="obj" /> is not of the correct type.
        /// </exception>
        public PageObjectAdditionalActionsElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false)
            {
                throw new ArgumentException(Resources.ElementfromObject);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageObjectAdditionalActionsElement" /> class as a child of the specified element,
        /// and with the specified options.
        /// </summary>
        /// <param name="relation">
        /// An existing element to use as the root of the file specification element tree.
        /// </param>
        /// <param name="options">
        /// The options to be used when creating the element.
        /// </param>
        public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            :this()
        {
            // Indirect is set before Create so the new dictionary is placed as requested; Default
            // leaves it unchanged.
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

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both the base assignment and the dictionary type test must succeed.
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
            return Element.Clone<PageObjectAdditionalActionsElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // A non-default version from the base class takes priority over this class's keys.
            if (result != default(PDFVersion))
            {
                return result;
            }
            switch (entry)
            {
                case "O":
                case "C":
                    return PDFVersion.PDF12;
                default:
                    break;
            }
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips the checks, yet the finally block still pairs it with
                // Finish.
                if (validation.Start(this) == false)
                {
                    return;
                }

                base.Validate(validation);

                // Set before the getters run so problems met while reading O and C are reported to
                // this run.
                ValidationContext = validation;

                validation.Start("O");
                ActionElement o = EntryO;
                // Missing actions are allowed and skipped; present ones are validated with the
                // same run.
                if (o != null)
                {
                    o.Validate(validation);
                }

                validation.Start("C");
                ActionElement c = EntryC;
                if (c != null)
                {
                    c.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported against this element and not rethrown.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared in every path so a later getter call does not report into a finished
                // run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryO;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryC;

        /// <summary>
        /// Gets or sets the Action O.
        /// </summary>
        public ActionElement EntryO
        {
            get
            {
                if (mEntryO == null)
                {
                    // The autodetect factory picks the concrete action type; the result is cached
                    // for later reads.
                    mEntryO = GetElement<ActionElement>("O", false, ElementFactories.AutodetectFactory);
                }
                return mEntryO;
            }
            set
            {
                // The cache takes the setter's return value so it matches what the dictionary now
                // holds.
                mEntryO = SetElement<ActionElement>("O", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Gets or sets the Action C.
        /// </summary>
        public ActionElement EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    // Resolved lazily like O, and cached until ClearCache.
                    mEntryC = GetElement<ActionElement>("C", false, ElementFactories.AutodetectFactory);
                }
                return mEntryC;
            }
            set
            {
                mEntryC = SetElement<ActionElement>("C", false, ElementFactories.AutodetectFactory, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();

            // Cached actions are dropped with the base cache so the next read comes from the
            // current atoms.
            mEntryO = null;
            mEntryC = null;
        }
    }
}
