/*
 * Wraps a native numeric atom that can be created empty, from an int or from a double, and read or
 * written as either type. Each constructor first creates the native atom with
 * NAtom.NewFromType(AtomType.Num) and stores it in the inherited mAtom field. Value constructors
 * and setters then write through set_PropInt32 or set_PropDouble, and getters read through the
 * matching get call. After each native write, GC.KeepAlive(this) keeps the wrapper reachable until
 * that call has returned.
 */
namespace WebAlvetor.ABCpdf8.Atoms
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf8.Objects;

    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("An atom representing a numeric value.")]

    public sealed class NumAtom : Atom
    {
        /// <summary>
        /// Adopts an existing native atom, handed to the base constructor, instead of creating a
        /// new one; being internal, it is only reachable from within the assembly.
        /// </summary>
        internal NumAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        /// <summary>
        /// Create a number atom.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a number atom.")]
        public NumAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
        }

        /// <summary>
        /// Create a number atom from an integer.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a number atom from an integer.")]
        public NumAtom(int value)
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
            // The integer is stored under the IntValue key, while the double constructor and Real
            // use DblValue, so Num and Real are separate accessors over the same native atom.
            mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Create a number atom from a floating point value.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Create a number atom from a floating point value.")]
        public NumAtom(double value)
        {
            mAtom = NAtom.NewFromType(AtomType.Num);
            mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The integer value of the number.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The integer value of the number.")]
        public int Num
        {
            get
            {
                // The value is read from the native atom first and then returned through
                // XUtils.KeepAlive together with this.
                return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IntValue, 0));
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The floating point value of the number.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The floating point value of the number.")]
        public double Real
        {
            get
            {
                return XUtils.KeepAlive(this, mAtom.get_PropDouble(AtomMethod.DblValue, 0));
            }
            set
            {
                mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
                GC.KeepAlive(this);
            }
        }
    }
}
