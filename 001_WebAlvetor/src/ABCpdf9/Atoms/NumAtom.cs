using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Atoms;

/// <summary>
/// An atom representing a numeric value.
/// </summary>
[Category("Component")]
[Description("An atom representing a numeric value.")]
[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
public sealed class NumAtom : Atom, IEquatable<NumAtom>, IComparable<NumAtom>
{
    internal NumAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
    {
        // nothing to do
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
        // An integer constructor stores through IntValue, a double one through DblValue; both
        // share one native atom.
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
        mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value);
        // Holds the wrapper reachable until the native setter has finished with mAtom.
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Create a number atom from a floating point value.
    /// </summary>
    [Category("Settings")]
    [Description("Create a number atom from a floating point value.")]
    public NumAtom(double value)
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Num);
        mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, 0, value);
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The integer value of the number.
    /// </summary>
    [Category("Settings")]
    [Description("The integer value of the number.")]
    public int Num
    {
        get
        {
            // Num and Num64 both read the IntValue slot, one as 32-bit and one as 64-bit.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0));
        }
        set
        {
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The integer value of the number.
    /// </summary>
    [Category("Settings")]
    [Description("The integer value of the number.")]
    public long Num64
    {
        get
        {
            // Reads the same IntValue slot as Num, so a value set through Num64 is visible through
            // Num and vice versa.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt64(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0));
        }
        set
        {
            mAtom.set_PropInt64(WebAlvetor.ABCpdf14.Internal.AtomMethod.IntValue, 0, value);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The floating point value of the number.
    /// </summary>
    [Category("Settings")]
    [Description("The floating point value of the number.")]
    public double Real
    {
        get
        {
            // Real reads DblValue, a different accessor from Num, so setting one form and reading
            // the other relies on the native atom to convert.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, 0));
        }
        set
        {
            mAtom.set_PropDouble(WebAlvetor.ABCpdf14.Internal.AtomMethod.DblValue, 0, value);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Test whether the two NumAtoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two NumAtoms are the same.")]
    public bool Equals(NumAtom? other)
    {
        return base.Equals(other);
    }

    /// <summary>
    /// Test the ordering of two atoms.
    /// </summary>
    public int CompareTo(NumAtom? other)
    {
        // Ordering comes from the base Atom comparison.
        return base.CompareTo(other);
    }
    /// <summary>
    /// Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.
    /// </summary>
    [Category("Settings")]
    [Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
    public static string Encode(double value)
    {
        // A temporary atom is used only to reuse its ToString formatting; the using block disposes
        // it before returning.
        using (var a = new NumAtom(value))
        {
            // The result is the atom's own text form, the same as shown by the debugger display.
            return a.ToString()!;
        }
    }
}
