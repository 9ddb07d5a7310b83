using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// An atom representing a number.
    /// </summary>
    [Category("Component")]
    [Description("An atom representing a numeric value.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class NumAtom : Atom, IEquatable<NumAtom>, IComparable<NumAtom>
    {

        #region Constructors

        /// <summary>
        /// Wraps a native number atom that already exists, for example one read from a parsed
        /// object.
        /// </summary>
        internal NumAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
        {
        }

        /// <summary>
        /// Create a number atom.
        /// </summary>
        [Category("Settings")]
        [Description("Create a number atom.")]
        public NumAtom()
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
        }

        /// <summary>
        /// Create a number atom from an integer.
        /// </summary>
        [Category("Settings")]
        [Description("Create a number atom from an integer.")]
        public NumAtom(int value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
            // Stores through the integer property. Reading Real afterwards goes through the native
            // layer's own conversion.
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value);
            // Keeps this object reachable until the native setter completes.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Create a number atom from a floating point value.
        /// </summary>
        [Category("Settings")]
        [Description("Create a number atom from a floating point value.")]
        public NumAtom(double value)
        {
            mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
            // Stores through the double property. Num and Num64 read the same atom through their
            // integer accessors.
            mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, 0, value);
            GC.KeepAlive(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The integer value of the number.
        /// </summary>
        [Category("Settings")]
        [Description("The integer value of the number.")]
        public int Num
        {
            // Reads the integer view of the value. For a value stored as a double, the result
            // comes from the native conversion.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue,0)); }
            set { mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The integer value of the number.
        /// </summary>
        [Category("Settings")]
        [Description("The integer value of the number.")]
        public long Num64
        {
            // A 64-bit view of the same value, for integers outside the int range that Num cannot
            // hold.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt64(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue,0)); }
            set { mAtom.set_PropInt64(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The floating point value of the number.
        /// </summary>
        [Category("Settings")]
        [Description("The floating point value of the number.")]
        public double Real
        {
            // Reads the floating point view of the same value that Num and Num64 expose.
            get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue,0)); }
            set { mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Test whether the two NumAtoms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two NumAtoms are the same.")]
        public bool Equals(NumAtom other)
        {
            return (base.Equals(other));
        }

        public int CompareTo(NumAtom other)
        {
            return (base.CompareTo(other));
        }
        #endregion

        #region Encoding

        /// <summary>
        /// Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.
        /// </summary>
        [Category("Settings")]
        [Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
        static public string Encode(double value)
        {
            // A temporary atom is built only to reuse its PDF text formatting. The using block
            // releases it once the text has been produced.
            using (var atom = new NumAtom(value))
            {
                return atom.ToString();
            }
        }
        #endregion

    }
}
