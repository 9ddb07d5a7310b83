using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Atoms;

/// <summary>
/// An atom representing a name.
/// </summary>
[Category("Component")]
[Description("An atom representing a name.")]
[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
public sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom>
{
    /// <summary>
    /// Wraps an existing native atom supplied by the base class rather than allocating a new one.
    /// </summary>
    internal NameAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
    {
        // nothing to do
    }

    /// <summary>
    /// Create a name atom.
    /// </summary>
    [Category("Settings")]
    [Description("Create a name atom.")]
    public NameAtom()
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
    }

    /// <summary>
    /// Create a name atom from a string.
    /// </summary>
    [Category("Settings")]
    [Description("Create a name atom from a string.")]
    public NameAtom(string? value)
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
        // The null-forgiving operator only silences the compiler; a null value is passed through
        // unchanged.
        mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, 0, value!);
        // Keeps this wrapper alive until the native call returns, so a finalizer cannot release
        // mAtom mid-call.
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The text of the name.
    /// </summary>
    [Category("Settings")]
    [Description("The text of the name.")]
    public string? Text
    {
        get
        {
            // KeepAlive returns the native result while holding this object reachable until the
            // read completes.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, 0))!;
        }
        set
        {
            mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, 0, value!);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Test whether the two NameAtoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two NameAtoms are the same.")]
    public bool Equals(NameAtom? other)
    {
        // Equality is decided by the base Atom comparison, not by comparing Text here.
        return base.Equals(other);
    }

    /// <summary>
    /// Test the ordering of two atoms.
    /// </summary>
    public int CompareTo(NameAtom? other)
    {
        return base.CompareTo(other);
    }
}
