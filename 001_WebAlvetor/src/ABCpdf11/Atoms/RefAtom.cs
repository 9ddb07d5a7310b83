using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// An atom which references an IndirectObject.
    /// </summary>
    #region Help
    /// <include file='..\..\..\..\Common\docs.xml' path='//Type[@name="RefAtom"]/Help/*' />
    #endregion
    [DebuggerDisplay("{ToString()}")]
    [Category("Component")]
    [Description("An atom which references an IndirectObject.")]
    public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom>
    {
        /// <summary>
        /// Wraps an existing native atom, so the new object shares that atom's state.
        /// </summary>
        internal RefAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Creates a new RefAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="0"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a reference atom.")]
        public RefAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Ref);
        }

        /// <summary>
        /// Create a RefAtom pointing to an IndirectObject.
        /// </summary>
        /// <param name="value">The IndirectObject to points to.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="1" and @params="IndirectObject"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a reference atom pointing to a IndirectObject.")]
        public RefAtom(IndirectObject value)
        {
            mAtom = NAtom.NewFromType(AtomType.Ref);
            // A null object leaves the ID and generation at the native defaults instead of
            // throwing.
            if (value != null)
            {
                mAtom.PropInt32(AtomMethod.RefID, 0, value.ID);
                // ID and generation are both needed to identify an indirect object, so they are
                // always set together.
                mAtom.PropInt32(AtomMethod.RefGen, 0, value.Gen);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The ID of the referenced IndirectObject.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="ID"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The ID of the referenced IndirectObject.")]
        public int ID
        {
            // Reads the stored object number. It is not checked against any document.
            get { return XUtils.KeepAlive(this, mAtom.PropInt32(AtomMethod.RefID, 0)); }
            set
            {
                mAtom.PropInt32(AtomMethod.RefID, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The generation of the referenced IndirectObject.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Gen"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The generation of the referenced IndirectObject.")]
        public int Gen
        {
            get { return XUtils.KeepAlive(this, mAtom.PropInt32(AtomMethod.RefGen, 0)); }
            set
            {
                mAtom.PropInt32(AtomMethod.RefGen, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Points the RefAtom at an IndirectObject.
        /// </summary>
        /// <param name="value">The IndirectObject to points to.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Assign"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Set the IndirectObject that the reference should point to.")]
        public void Assign(IndirectObject value)
        {
            // Unlike the constructor, there is no null check here, so a null value throws before
            // anything is changed.
            mAtom.PropInt32(AtomMethod.RefID, 0, value.ID);
            mAtom.PropInt32(AtomMethod.RefGen, 0, value.Gen);
            // Keeps this object reachable until both native writes have finished.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Looks up the IndirectObject pointed to by the RefAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Resolve"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Get the IndirectObject that the reference is pointing to.")]
        public IndirectObject Resolve(ObjectSoup objects)
        {
            // Resolution depends on the supplied object soup. With no soup the result is null, and
            // the reference itself is not looked at.
            if (objects != null)
                return objects.ResolveObject(this);
            return null;
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Equals" and @params="RefAtom other"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Test whether the two RefAtoms are the same.")]
        public bool Equals(RefAtom other)
        {
            // Equality and ordering are those of the base atom.
            return base.Equals(other);
        }

        public int CompareTo(RefAtom other)
        {
            return base.CompareTo(other);
        }
    }
}
