using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///  Contains dictionary atom that holds the PDF file attachment.
	/// </summary>
	public class FileSpecificationElement : Element
    {
        /// <summary>
        /// Pdf Entry constructor, sets the inherited Indirect flag "true".
        /// </summary>
        public FileSpecificationElement()
        {
            // New file specifications default to indirect; the relation constructor can still
            // override this with the Direct option.
            Indirect = true;
        }
        /// <summary>
        /// Constructor taking the element Atom and it's containing Host object
        /// </summary>
        /// <param name="atom">The atom of file specification element, must be a DictAtom or a StringAtom.</param>
        /// <param name="host">The IndirectObject host containing the given Atom.</param>
        public FileSpecificationElement(Atom atom, IndirectObject host) : this()
        {
            // assign up parent
            if (!Assign(atom, host))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// Constructor taking the Atom containing IndirectObject.
        /// </summary>
        /// <param name="obj">the IndirectObject wrapper for the element Atom.</param>
        public FileSpecificationElement(IndirectObject obj) : this()
        {
            // assign up parent
            if (!Assign(obj))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// An Element constructor which creates a blank Element and adds it to the document of this element.
        /// </summary>
        /// <param name="relation">an Element from a document of which the new created blank element will be part.</param>
        /// <param name="options">The new element is directly added to document if <see cref="CreationOptions.Indirect"/> option is passed. Otherwise, the element is added as an indirect element.</param>
        public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the indirect flag set by the parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an existing Atom and host to the Element.
        /// Can only assign a Dict or String atom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
          // The atom is checked after base assignment, so a false result can follow a successful
          // base assign when the atom is neither a dictionary nor a string.
          return base.Assign(atom, host) && (Atom is DictAtom || Atom is StringAtom);
        }

        /// <summary>
        /// Clone the FileSpecificationElement to an independent duplicate copy.
        /// </summary>
        /// <returns>The cloned FileSpecificationElement element.</returns>
        public override System.Object Clone()
        {
            return Clone(this, Indirect);
        }
		/// <summary>
		///  Clear current objects found of this type in the elements element collection cache.
		///  These objects will then be rebuilt to correspond to the revised structure.
		/// </summary>
        public override void ClearCache()
		{
			// This class caches no entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
