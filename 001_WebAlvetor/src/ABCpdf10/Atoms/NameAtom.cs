/*
 * Wraps a native atom of the Name type in a managed class. Constructors either adopt an existing
 * native atom or create a fresh one, and the Text property reads and writes the name string stored
 * on it. Each call into the native atom is followed by GC.KeepAlive or XUtils.KeepAlive on this
 * object, so the wrapper stays reachable until that call returns. Equality and ordering are left
 * to the base Atom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// An atom representing a name.
    /// </summary>
    [Category("Component")]
    [Description("An atom representing a name.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom>
    {

        #region Constructors

        /// <summary>
        /// Wraps an existing native atom as it is; the base constructor receives it and no new atom
        /// is created.
        /// </summary>
        internal NameAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a name atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create a name atom.")]
        public NameAtom()
        {
            // Creates a fresh name atom; its text is not set here.
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
        }

        /// <summary>
        /// Create a name atom from a string.
        /// </summary>
        [Category("Settings")]
        [Description("Create a name atom from a string.")]
        public NameAtom(string value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
            // The string goes into the Name property slot at index 0, the same slot that Text
            // reads and writes.
            mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, 0, value);
            // Keeps this wrapper reachable until the native setter above has returned.
            GC.KeepAlive(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The text of the name.
        /// </summary>
        [Category("Settings")]
        [Description("The text of the name.")]
        public string Text
        {
            // XUtils.KeepAlive returns the fetched string and also keeps this object alive through
            // the native read.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name,0)); }
            set { mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Test whether the two NameAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two NameAtoms are the same.")]
        public bool Equals(NameAtom other)
        {
            // Comparison is delegated wholly to Atom.Equals; this typed overload adds no logic of
            // its own.
            return (base.Equals(other));
        }

        public int CompareTo(NameAtom other)
        {
            return (base.CompareTo(other));
        }

        #endregion
    }
}
