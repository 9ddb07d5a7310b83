/*
 * Wraps a native atom of the Ref type that stores the ID and generation of an IndirectObject. The
 * constructor and Assign copy both numbers from an IndirectObject, and the ID and Gen properties
 * read and write them one at a time. Resolve asks an ObjectSoup to turn this reference back into
 * an object. Each native call is followed by a keep-alive on this wrapper, so it is not collected
 * before the call on mAtom completes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// An atom which references an IndirectObject.
    /// </summary>
    [Category("Component")]
    [Description("An atom which references an IndirectObject.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom>
    {

        #region Constructors

        /// <summary>
        /// Adopts an existing native reference atom through the base constructor.
        /// </summary>
        internal RefAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a reference atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create a reference atom.")]
        public RefAtom()
        {
            // Creates a reference whose ID and generation are not set here.
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
        }

        /// <summary>
        /// Create a reference atom pointing to a IndirectObject.
        /// </summary>
        [Category("Settings")]
        [Description("Create a reference atom pointing to a IndirectObject.")]
        public RefAtom(WebAlvetor.ABCpdf10.Objects.IndirectObject value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
            // With a null value the reference is created, but its ID and generation are not set
            // here.
            if (value != null)
            {
                // ID and generation are written as two separate calls, and the target is
                // identified by the pair.
                mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
                mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
            }
            GC.KeepAlive(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The ID of the referenced IndirectObject.
        /// </summary>
        [Category("Settings")]
        [Description("The ID of the referenced IndirectObject.")]
        public int ID
        {
            // Reads the RefID slot, the same one that the constructor and Assign write from
            // IndirectObject.ID.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID,0)); }
            set { mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The generation of the referenced IndirectObject.
        /// </summary>
        [Category("Settings")]
        [Description("The generation of the referenced IndirectObject.")]
        public int Gen
        {
            // Reads the RefGen slot, which is written from IndirectObject.Gen.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen,0)); }
            set { mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Set the IndirectObject that the reference should point to.
        /// </summary>
        [Category("Settings")]
        [Description("Set the IndirectObject that the reference should point to.")]
        public void Assign(WebAlvetor.ABCpdf10.Objects.IndirectObject value)
        {
            // Unlike the constructor, Assign has no null check, so value must not be null.
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get the IndirectObject that the reference is pointing to.
        /// </summary>
        [Category("Settings")]
        [Description("Get the IndirectObject that the reference is pointing to.")]
        public WebAlvetor.ABCpdf10.Objects.IndirectObject Resolve(WebAlvetor.ABCpdf10.Objects.ObjectSoup objects)
        {
            // Without an ObjectSoup there is nothing to resolve against, so null is returned.
            if (objects != null)
            {
                // The lookup is delegated to ObjectSoup.ResolveObject, which receives this whole
                // atom and not just its ID.
                return objects.ResolveObject(this);
            }
            return null;
        }

        /// <summary>
        /// Test whether the two RefAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two RefAtoms are the same.")]
        public bool Equals(RefAtom other)
        {
            // Equality is decided entirely by Atom.Equals.
            return (base.Equals(other));
        }

        public int CompareTo(RefAtom other)
        {
            return (base.CompareTo(other));
        }
        #endregion
    }
}
