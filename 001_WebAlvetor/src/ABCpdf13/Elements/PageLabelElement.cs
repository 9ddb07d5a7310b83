using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Wraps a page label dictionary; all four keys are reported as PDF 1.0 and only Type and S are
    /// checked against fixed values.
    /// </summary>
    public class PageLabelElement
        : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageLabelElement" /> class.
        /// </summary>
        public PageLabelElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLabelElement" /> class with the specifed atom and host.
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
        public PageLabelElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails for atoms that are not dictionaries, and the constructor turns that
            // into an ArgumentException.
            if (Assign(atom, host) == false)
            {
                throw new ArgumentException(Resources.ElementfromAtom);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLabelElement" /> class with the specifed indirect object.
        /// </summary>
        /// <param name="obj">
        /// An <see cref="Objects.IndirectObject" /> with which to initialize the element.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the <paramref name="obj" /> is not of the correct type.
        /// </exception>
        public PageLabelElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false)
            {
                throw new ArgumentException(Resources.ElementfromObject);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLabelElement" /> class as a child of the specified element,
        /// and with the specified options.
        /// </summary>
        /// <param name="relation">
        /// An existing element to use as the root of the file specification element tree.
        /// </param>
        /// <param name="options">
        /// The options to be used when creating the element.
        /// </param>
        public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default)
            :this()
        {
            // Only Indirect and Direct change placement; Default keeps the base setting.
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
            // The dictionary check runs after base assignment because Atom is only set there.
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
            return Element.Clone<PageLabelElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Keys the base class already knows keep its version; this switch covers the rest.
            if (result != default(PDFVersion))
            {
                return result;
            }
            switch (entry)
            {
                case "Type":
                case "S":
                case "P":
                case "St":
                    return PDFVersion.PDF10;
                default:
                    break;
            }
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false the method returns early, but the finally block still
                // calls Finish.
                if (validation.Start(this) == false)
                {
                    return;
                }

                base.Validate(validation);

                // Set before the entries are read so getter problems go to this validation run.
                ValidationContext = validation;

                validation.Start("Type");
                String type = EntryType;
                // A missing Type is allowed; any other value than PageLabel is reported.
                if (type != "PageLabel" && type != null)
                {
                    validation.ReportIncorrectEntryValue(type);
                }

                validation.Start("S");
                String s1  = EntryS;
                // Missing S is allowed; other values must be one of the five names, compared
                // case-sensitively, so R and r are distinct.
                if (s1 != "D" && s1 != "R" && s1 != "r" && s1 != "A" && s1 != "a" && s1 != null)
                {
                    validation.ReportIncorrectEntryValue(s1);
                }

                validation.Start("P");
                // P and St are only read, so a bad value surfaces through the getter, not a value
                // check.
                String p = EntryP;

                validation.Start("St");
                Int32? st  = EntrySt;
            }
            catch (Exception e)
            {
                // Exceptions are reported, not thrown, so validation of other elements can go on.
                validation.ReportException(this, e);
            }
            finally
            {
                // Reset even on early return or exception so later reads do not report into this
                // run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the string Type.
        /// </summary>
        public String EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the string S.
        /// </summary>
        public String EntryS
        {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }

        /// <summary>
        /// Gets or sets the string P.
        /// </summary>
        public String EntryP
        {
            get { return GetString("P"); }
            set { SetString("P", value); }
        }

        /// <summary>
        /// Gets or sets the integer St.
        /// </summary>
        public Int32? EntrySt
        {
            get { return GetNum("St"); }
            set { SetNum("St", value); }
        }

        public override void ClearCache()
        {
            // No entries are cached here, so only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
