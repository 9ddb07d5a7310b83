using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// An atom representing a name.
    /// </summary>
    #region Help
    /// <include file='..\..\..\..\Common\docs.xml' path='//Type[@name="NameAtom"]/Help/*' />
    #endregion
    [DebuggerDisplay("{ToString()}")]
    [Category("Component")]
    [Description("An atom representing a name.")]
    public sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom>
    {
        /// <summary>
        /// Wraps an existing native atom rather than creating a new one, so the new object shares
        /// that atom's state.
        /// </summary>
        internal NameAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Creates a new empty NameAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="0"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a name atom.")]
        public NameAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Name);
        }

        /// <summary>
        /// Creates a new NameAtom.
        /// </summary>
        /// <param name="value">The value of the name.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="1" and @params="String"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a name atom from a string.")]
        public NameAtom(string value)
        {
            // The native name atom must exist before its text can be set, so creation comes first.
            mAtom = NAtom.NewFromType(AtomType.Name);
            mAtom.PropString(AtomMethod.Name, 0, value);
            // Keeps this object reachable until the native call returns, so its native atom is not
            // released mid-call.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The text value of the name. Text is stored and exchanged as UTF-8.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Text"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The text of the name.")]
        public string Text
        {
            // KeepAlive returns the read value while holding this object alive until the native
            // read has finished.
            get { return XUtils.KeepAlive(this, mAtom.PropString(AtomMethod.Name, 0)); }
            set
            {
                mAtom.PropString(AtomMethod.Name, 0, value);
                GC.KeepAlive(this);
            }
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Equals" and @params="NameAtom other"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Test whether the two NameAtoms are the same.")]
        public bool Equals(NameAtom other)
        {
            // Equality and ordering come entirely from the base atom comparison, nothing
            // name-specific is added.
            return base.Equals(other);
        }

        public int CompareTo(NameAtom other)
        {
            return base.CompareTo(other);
        }
    }
}
