/*
 * Wraps a file specification that is stored as a bare string atom rather than a dictionary. Its
 * text is read and written through EntryString.
 */
using ns2 = WebAlvetor.ABCpdf11.Objects;
using ns4 = WebAlvetor.ABCpdf11.Atoms;
using ns5 = System;

namespace WebAlvetor.ABCpdf11.Elements
{
    #region StringFileSpecificationElement

    public class StringFileSpecificationElement : FileSpecificationElement
    {
        // constructor(s)

        public StringFileSpecificationElement() : base()
        {
        }

        public StringFileSpecificationElement(ns4::Atom atom, ns2::IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ns5::ArgumentException(StringTable.Get(1512992882));
        }

        public StringFileSpecificationElement(ns2::IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ns5::ArgumentException(StringTable.Get(1512992830));
        }

        public StringFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        // method(s) : Element

        // method Create (Element)
        protected override void Create(ns2::IndirectObject host)
        {
            // The new element is backed by an empty StringAtom in the given host. The result of
            // Assign is not checked here.
            Assign(new ns4::StringAtom(), host);
        }

        // method Assign : Element
        public override bool Assign(ns4::Atom atom, ns2::IndirectObject host)
        {
            // The base assignment runs first. Its result is then rejected unless the assigned atom
            // is a StringAtom, so the atom-and-host constructor throws for a non-string atom.
            return base.Assign(atom, host) && Atom is ns4::StringAtom;
        }

        // properties : Element

        // property EntryString
        public string EntryString { get { return StringAtom.Text; } set { StringAtom.Text = value; } }
    }
    #endregion
}
