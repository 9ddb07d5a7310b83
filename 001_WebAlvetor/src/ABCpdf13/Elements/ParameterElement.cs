using System;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Generic parameter dictionary with no typed entries; it supplies only construction, cloning
    /// and the dictionary check.
    /// </summary>
    public class ParameterElement : Element
    {
        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public ParameterElement()
        : base()
        {
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public ParameterElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public ParameterElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Any dictionary is accepted; no entries are checked or required.
            return base.Assign(atom, host)
                // atom must be a DictAtom, otherwise assignment fails
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone<ParameterElement>(this, Indirect);
        }




        /// <summary>
        /// Removes any cached element wrappers. This may be useful if a wrapper is no longer attached
        /// to a document.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached wrappers at this level, so only the base cache is cleared.
            base.ClearCache();
        }



    }
}
