using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Class that represents ParameterElement in the PDF documnet.
    /// </summary>
    public class ParameterElement : Element
    {
        #region constructors

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public ParameterElement() : base()
        {
        }
		/// <summary>
		/// Creates an element by assigning it with the atom object.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> object to be assigned to the element.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
		public  ParameterElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the base rejects the atom or it is not a dictionary; the
            // constructor turns that into an exception.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Creates an element by assigning it with the object.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/> to be assigned to the element.</param>
        public  ParameterElement(IndirectObject obj) : this()
        {
            // Same rule as the atom constructor, applied to a whole indirect object.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Creates an element with the object.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> to be assigned to the element.</param>
        /// <param name="options">Append options.</param>
        public  ParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the Indirect value set by the base; only the explicit options override
            // it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // The element is created in the host of the related element, so both belong to one
            // document.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns the <see cref="Atom"/> with the <see cref="DictAtom"/> to the element.
        /// </summary>
        /// <param name="atom">Atom being tested.</param>
        /// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Any dictionary is accepted; no typed entries, required keys or version table are
            // defined, so the base behaviour applies to them.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clones the <see cref="ParameterElement"/>.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps the same direct or indirect form.
            return Element.Clone<ParameterElement>(this, Indirect);
        }
        #endregion

        #region entry getters

        #region standard entries
        /// <summary>
        /// Deletes the cached value for the each of the entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion

        #region protected declarations

        #endregion
        #endregion
    }

}
