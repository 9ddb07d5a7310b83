/*
 * Wraps a native reference atom holding the ID and generation pair that identifies an
 * IndirectObject. Constructors create the native atom with NAtom.NewFromType(AtomType.Ref). The
 * object-taking constructor and Assign copy the target's ID and Gen into the RefID and RefGen
 * properties, and the ID and Gen properties read or write those two values directly. Resolve does
 * no lookup itself but hands the atom to an ObjectSoup, which finds the target.
 */
namespace WebAlvetor.ABCpdf8.Atoms
{
    using System;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf8.Objects;

    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("An atom which references an IndirectObject.")]

    public sealed class RefAtom : Atom
    {
        internal RefAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Create a reference atom.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a reference atom.")]
        public RefAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Ref);
        }

        /// <summary>
        /// Create a reference atom pointing to a IndirectObject.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a reference atom pointing to a IndirectObject.")]
        public RefAtom(IndirectObject value)
        {
            mAtom = NAtom.NewFromType(AtomType.Ref);
            // A null target is accepted here: the atom is still created, but RefID and RefGen are
            // left unwritten. Assign, by contrast, requires a non-null argument.
            if (value != null)
            {
                // Assign makes the same two writes in the same order, so a reference built here
                // holds the same fields as one assigned later.
                mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
                mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The ID of the referenced IndirectObject.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The ID of the referenced IndirectObject.")]
        public int ID
        {
            get
            {
                return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefID, 0));
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.RefID, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The generation of the referenced IndirectObject.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The generation of the referenced IndirectObject.")]
        public int Gen
        {
            get
            {
                return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefGen, 0));
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Set the IndirectObject that the reference should point to.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Set the IndirectObject that the reference should point to.")]
        public void Assign(IndirectObject value)
        {
            // Precondition: value must be non-null, since its ID is read directly. Both RefID and
            // RefGen are overwritten, which replaces any earlier target entirely.
            mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
            mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get the IndirectObject that the reference is pointing to.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Get the IndirectObject that the reference is pointing to.")]
        public IndirectObject Resolve(ObjectSoup objects)
        {
            // With no ObjectSoup there is nothing to search, so null is returned. Otherwise the
            // soup's ResolveObject receives this atom, and its result is returned unchanged, so
            // what a missing target yields depends on ResolveObject.
            return objects == null ? null : objects.ResolveObject(this);
        }
    }
}
