/*
 * Wraps a numeric atom that can be read or written as a 32-bit integer, a 64-bit integer or a
 * double, and formats plain doubles for direct use in a content stream. Integer access for both
 * Num and Num64 goes through the IntValue slot of the underlying atom, while floating point access
 * goes through DblValue. Each accessor calls the underlying atom first and then keeps the wrapper
 * reachable until that call has returned. The static Encode depends only on the thresholds and
 * format string exposed by PDFLimits.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// An atom representing a numeric value.
    /// </summary>
    #region Help
    /// <include file='..\..\..\..\Common\docs.xml' path='//Type[@name="NumAtom"]/Help/*' />
    #endregion
    [DebuggerDisplay("{ToString()}")]
    [Category("Component")]
    [Description("An atom representing a numeric value.")]
    public sealed class NumAtom : Atom, IEquatable<NumAtom>, IComparable<NumAtom>
    {
        /// <summary>
        /// Adopts an already existing underlying atom rather than creating a fresh numeric one.
        /// </summary>
        internal NumAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Creates a new NumAtom.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="0"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a number atom.")]
        public NumAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
        }

        /// <summary>
        /// Creates a new NumAtom.
        /// </summary>
        /// <param name="value">An integer.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="1" and @params="Int32"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a number atom from an integer.")]
        public NumAtom(int value)
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
            // The integer constructor stores through IntValue, so Num and Num64 read it back,
            // while the double constructor below stores through DblValue for Real.
            mAtom.PropInt32(AtomMethod.IntValue, 0, value);
            // Keeps this wrapper reachable until the property write on its atom has returned, so
            // the wrapper cannot be collected while its atom is still in use.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Creates a new NumAtom.
        /// </summary>
        /// <param name="value">A floating point number.</param>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Constructor[@name="1" and @params="Double"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Create a number atom from a floating point value.")]
        public NumAtom(double value)
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
            mAtom.PropDouble(AtomMethod.DblValue, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The integer value of the number.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Num"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The integer value of the number.")]
        public int Num
        {
            get { return XUtils.KeepAlive(this, mAtom.PropInt32(AtomMethod.IntValue, 0)); }
            set
            {
                mAtom.PropInt32(AtomMethod.IntValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The integer value of the number.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Num64"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The integer value of the number.")]
        public long Num64
        {
            // Reads and writes the same IntValue slot as Num, but at 64-bit width.
            get { return XUtils.KeepAlive(this, mAtom.PropInt64(AtomMethod.IntValue, 0)); }
            set
            {
                mAtom.PropInt64(AtomMethod.IntValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The floating point value of the number.
        /// </summary>
        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Property[@name="Real"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("The floating point value of the number.")]
        public double Real
        {
            get { return XUtils.KeepAlive(this, mAtom.PropDouble(AtomMethod.DblValue, 0)); }
            set
            {
                mAtom.PropDouble(AtomMethod.DblValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Equals" and @params="NumAtom other"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Test whether the two NumAtoms are the same.")]
        public bool Equals(NumAtom other)
        {
            return base.Equals(other);
        }

        public int CompareTo(NumAtom other)
        {
            return base.CompareTo(other);
        }

        #region Help
        /// <include file='..\..\..\..\Common\docs.xml' path='//Method[@name="Encode"]/Help/*' />
        #endregion
        [Category("Settings")]
        [Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
        public static string Encode(double value)
        {
            // NaN and both infinities have no PDF number form, so they are written as zero; for
            // example, double.NaN encodes as "0".
            if (double.IsNaN(value) || double.IsInfinity(value))
                value = 0.0;
            // Values within half an epsilon of zero, including tiny negatives, print as a bare
            // "0".
            if (value > -PDFLimits.HalfEpsilon && value < PDFLimits.HalfEpsilon)
                return "0";
            // Values in the half-open band from one minus to one plus half an epsilon print as
            // "1".
            if (value >= PDFLimits.OneMinusHalfEpsilon && value < PDFLimits.OnePlusHalfEpsilon)
                return "1";
            // Everything else uses the configured float format with the invariant culture, so the
            // decimal separator is a dot whatever the current locale.
            return value.ToString(PDFLimits.FloatFormat, System.Globalization.NumberFormatInfo.InvariantInfo);
        }
    }
}
