using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Atoms;

/// <summary>
/// A null atom.
/// </summary>
[Category("Component")]
[Description("A null atom.")]
[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
public sealed class NullAtom : Atom, IEquatable<NullAtom>, IComparable<NullAtom>
{
    /// <summary>
    /// Wraps an existing native atom; a null atom carries no value to set.
    /// </summary>
    internal NullAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
    {
        // nothing to do
    }

    /// <summary>
    /// Create a null atom.
    /// </summary>
    [Category("Settings")]
    [Description("Create a null atom.")]
    public NullAtom()
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Null);
    }

    /// <summary>
    /// Test whether the two NullAtoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two NullAtoms are the same.")]
    public bool Equals(NullAtom? other)
    {
        // Delegates to the base Atom comparison, so all null atoms are compared the same way as
        // other atoms.
        return base.Equals(other);
    }

    /// <summary>
    /// Test the ordering of two atoms.
    /// </summary>
    public int CompareTo(NullAtom? other)
    {
        return base.CompareTo(other);
    }
}
