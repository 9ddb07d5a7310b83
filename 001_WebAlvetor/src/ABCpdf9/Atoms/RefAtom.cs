using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Atoms;

/// <summary>
/// An atom which references an IndirectObject.
/// </summary>
[Category("Component")]
[Description("An atom which references an IndirectObject.")]
[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom>
{
    internal RefAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom)
    {
        // nothing to do
    }

    /// <summary>
    /// Create a reference atom.
    /// </summary>
    [Category("Settings")]
    [Description("Create a reference atom.")]
    public RefAtom()
    {
        // Creates a reference with no ID or Gen set.
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
    }

    /// <summary>
    /// Create a reference atom pointing to a IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("Create a reference atom pointing to a IndirectObject.")]
    public RefAtom(IndirectObject? value)
    {
        mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
        // A null object leaves ID and Gen unset, giving the same atom as the parameterless
        // constructor.
        if (value != null)
        {
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
        }

        // Called on both paths so the wrapper stays reachable past the native calls.
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The ID of the referenced IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("The ID of the referenced IndirectObject.")]
    public int ID
    {
        get
        {
            // ID and Gen are stored separately; changing one does not change the other.
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0));
        }
        set
        {
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The generation of the referenced IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("The generation of the referenced IndirectObject.")]
    public int Gen
    {
        get
        {
            return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0));
        }
        set
        {
            mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value);
            System.GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Set the IndirectObject that the reference should point to.
    /// </summary>
    [Category("Settings")]
    [Description("Set the IndirectObject that the reference should point to.")]
    public void Assign(IndirectObject value)
    {
        // Unlike the constructor, a null value is not checked here and its ID is read directly.
        mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
        mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
        // Keeps this wrapper reachable until both native setters have completed.
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Get the IndirectObject that the reference is pointing to.
    /// </summary>
    [Category("Settings")]
    [Description("Get the IndirectObject that the reference is pointing to.")]
    public IndirectObject? Resolve(ObjectSoup? objects)
    {
        if (objects != null)
        {
            // Lookup is by this reference's ID and Gen inside the given object collection.
            return objects.ResolveObject(this);
        }

        // Without a collection there is nothing to resolve against, so null is returned rather
        // than an exception.
        return null;
    }

    /// <summary>
    /// Test whether the two RefAtoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two RefAtoms are the same.")]
    public bool Equals(RefAtom? other)
    {
        // Equality is decided by the base Atom comparison.
        return base.Equals(other);
    }

    /// <summary>
    /// Test the ordering of two atoms.
    /// </summary>
    public int CompareTo(RefAtom? other)
    {
        return base.CompareTo(other);
    }
}
