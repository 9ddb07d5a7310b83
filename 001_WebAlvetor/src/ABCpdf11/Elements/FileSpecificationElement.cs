namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /Filespec element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008 7.11.3
    /// </remarks>
    public class FileSpecificationElement : Element
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FileSpecificationElement()
        {
            // File specifications default to indirect objects; the relation constructor can still
            // override this.
            Indirect = true;
        }

        /// <summary>
        /// Construct element from an atom given its host object.
        /// </summary>
        /// <remarks>
        /// The element takes ownership of the given atom and host object.
        /// Element's type is inferred from the atom's type.
        /// If the atom is not an indirect atom, the element will be direct.
        /// </remarks>
        /// <param name="atom">Associated Atom.</param>
        /// <param name="host">Associated Host Object.</param>
        public FileSpecificationElement(Atom atom, IndirectObject host): this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FileSpecificationElement(IndirectObject obj): this()
        {
            if (!Assign(obj))
                throw new ArgumentException( am.bkj(1512992830) );
        }

        /// <summary>
        /// Construct element based on existing element.
        /// </summary>
        /// <remarks>
        /// Construct element constructed from a base element, using creation context.
        /// For instance if new instance should be indirect, the base element itself can be direct.
        /// </remarks>
        /// <param name="relation">Element used to establish context for creation.</param>
        /// <param name="options">Creation options.</param>
        public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
                
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }
        
        /// <summary>
        /// Assign atom and associated object.
        /// </summary>
        /// <remarks>
        /// When atom is a dictionary, the type is set to DictSimple.
        /// Type can be refined if it is possible to infer it from a lower layer structure.
        /// Similarly when atom is an array, type is set to ArraySimple and can be refined for
        /// instance to ArrayText or ArrayStructured.
        /// </remarks>
        /// <param name="atom">Atom to assign to.</param>
        /// <param name="host">Associated host.</param>
        /// <returns><b>true</b> if successfully assigned, <b>false</b> otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A file specification can be a full dictionary or just a string, so both atom kinds
            // are accepted; any other kind makes Assign return false.
            return base.Assign(atom, host) && 
                    (Atom is DictAtom || Atom is StringAtom);
        }
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Copy of this element.</returns>
        /// <seealso cref="Element"/>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }


                
        /// <summary>
        /// Clear Element Cache.
        /// </summary>
        /// <remarks>
        /// Entry value cache is cleared when an entry is written directly to the atom.
        /// This method allow entry caches to be cleared manually.
        /// </remarks>
        public override void ClearCache()
        {
            // There are no cached entries of its own, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
