/*
 * Wraps an underlying atom of the null type so it can be created, compared and ordered like the
 * other atom kinds. It carries no value of its own, so it has no properties beyond what the base
 * Atom provides.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// A null atom.
    /// </summary>
    #region Help
    /// <include file='..\..\..\..\Common\docs.xml' path='//Type[@name="NullAtom"]/Help/*' />
    #endregion
    [DebuggerDisplay("{ToString()}")]
    [Category("Component")]
    [Description("A null atom.")]
    public sealed class NullAtom : Atom, IEquatable<NullAtom>, IComparable<NullAtom>
    {
        /// <summary>
        /// Adopts an already existing underlying atom rather than creating a new one.
        /// </summary>
        internal NullAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Creates a new NullAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="0"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a null atom.")]
        public NullAtom()
        {
            // A fresh underlying atom of the null type; there is nothing further to set.
            mAtom = NAtom.NewFromType(AtomType.Null);
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Equals" and @params="NullAtom other"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Test whether the two NullAtoms are the same.")]
        public bool Equals(NullAtom other)
        {
            // Equality and ordering are both delegated to the base Atom, so a NullAtom compares
            // the same way as any other atom kind.
            return base.Equals(other);
        }

        public int CompareTo(NullAtom other)
        {
            return base.CompareTo(other);
        }
    }
}
