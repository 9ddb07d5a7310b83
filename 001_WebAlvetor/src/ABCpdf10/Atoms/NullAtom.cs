/*
 * Wraps a native atom of the Null type, which carries no value. Beyond creating it, the class only
 * exposes typed Equals and CompareTo methods, and both forward to the base Atom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// A null atom.
    /// </summary>
    [Category("Component")]
    [Description("A null atom.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class NullAtom : Atom, IEquatable<NullAtom>, IComparable<NullAtom>
    {

        #region Constructors

        /// <summary>
        /// Adopts an existing native atom through the base constructor.
        /// </summary>
        internal NullAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a null atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create a null atom.")]
        public NullAtom()
        {
            // Creates a fresh native Null atom; it has no property that needs setting.
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Null);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Test whether the two NullAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two NullAtoms are the same.")]
        public bool Equals(NullAtom other)
        {
            return (base.Equals(other));
        }

        public int CompareTo(NullAtom other)
        {
            // Ordering comes entirely from Atom.CompareTo.
            return (base.CompareTo(other));
        }

        #endregion
    }
}
