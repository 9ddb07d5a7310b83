/*
 * Represents a file specification held as a string rather than a dictionary. Create makes a new
 * StringAtom, Assign refuses any atom that is not one, and EntryString reads and writes the
 * string's text.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class StringFileSpecificationElement :   // 7.11.3
        FileSpecificationElement
    {
        public StringFileSpecificationElement()
            : base()
        {
        }

        public StringFileSpecificationElement(
            Atoms.Atom atom,
            Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom: atom, host: host))
                throw new ArgumentException("Bad assign");
        }

        public StringFileSpecificationElement(
            Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj: obj))
                throw new ArgumentException("Bad assign");
        }

        public StringFileSpecificationElement(
            Element relation,
             CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        protected override void Create(
            Objects.IndirectObject host)
        {
            Assign(new Atoms.StringAtom(), host);
        }

        /// <summary>
        /// The base assignment runs first and the type test is on Atom afterwards; any non-string
        /// atom gives false, which the constructors turn into ArgumentException.
        /// </summary>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            if (!base.Assign(atom, host))
                return false;
            if (Atom is not Atoms.StringAtom)
                return false;
            return true;
        }

        /// <summary>
        /// Goes straight to StringAtom.Text rather than to a dictionary entry.
        /// </summary>
        public string EntryString
        {
            get
            {
                return StringAtom.Text;
            }

            set
            {
                StringAtom.Text = value;
            }
        }
    }
}
