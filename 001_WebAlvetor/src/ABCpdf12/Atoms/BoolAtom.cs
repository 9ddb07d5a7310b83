/*
 * Wraps a native boolean atom, storing its value as the integer 1 or 0 in the native BoolValue
 * property and exposing it as Truth. Equality and ordering are left to Atom's value comparison.
 */
#pragma warning disable 1591

using System;
using WebAlvetor.ABCpdf14.Internal;
using J = WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Atoms
{
	[Category("Component"), Description("An Atom containing a boolean value.")]
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class BoolAtom : Atom, IEquatable<BoolAtom>, IComparable<BoolAtom>
	{
		/// <summary>
		/// Wraps a handle already known to be of type Bool, as CreateFromIntPtr does.
		/// </summary>
		internal BoolAtom(NAtom inAtom) : base(inAtom)
		{
		}

        // Creation

        [Category("Settings"), Description("Create a boolean atom.")]
        public BoolAtom()
        {
            mAtom = NAtom.NewFromType(AtomType.Bool);
        }

        [Category("Settings"), Description("Create a boolean atom from a boolean value.")]
        public BoolAtom(bool value)
        {
            mAtom = NAtom.NewFromType(AtomType.Bool);
            // true is written as 1 and false as 0.
            mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
            GC.KeepAlive(this);
        }

        // Access

        [Category("Settings"), Description("Whether the boolean is true or false.")]
        public bool Truth
        {
            get
            {
                // Any nonzero stored value reads as true.
                return XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0;
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
                GC.KeepAlive(this);
            }
        }

        // IEquatable<BoolAtom>

        [Category("Settings"), Description("Test whether the two BoolAtoms are the same.")]
        public bool Equals(BoolAtom other)
        {
            // The cast selects Atom's value equality, so a null other gives false.
            return base.Equals((Atom)other);
        }

        public int CompareTo(BoolAtom other)
        {
            return base.CompareTo(other);
        }
    }
}
