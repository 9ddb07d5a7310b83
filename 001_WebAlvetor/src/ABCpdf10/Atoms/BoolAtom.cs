/*
 * Wraps a native atom handle, mAtom, so managed code can create, read and write a boolean value.
 * The value is stored as an integer property, where 1 means true and 0 means false. Equality and
 * ordering are handed to the base Atom methods.
 */
namespace WebAlvetor.ABCpdf10.Atoms {
/// <summary>
/// An Atom containing a boolean value.
/// </summary>
[System.ComponentModel.Category("Component")]
[System.ComponentModel.Description("An Atom containing a boolean value.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class BoolAtom : Atom, System.IEquatable<BoolAtom>, System.IComparable<BoolAtom>
{
/// <summary>
/// Adopts an existing native atom instead of allocating a new Bool atom.
/// </summary>
internal BoolAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom) {}

[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Create a boolean atom.")]
public BoolAtom()
{
mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Bool);
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Create a boolean atom from a boolean value.")]
public BoolAtom(bool value)
{
mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Bool);
mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.BoolValue, 0, (value == true) ? 1 : 0);
// GC.KeepAlive keeps this wrapper reachable until the native call that uses mAtom has returned.
System.GC.KeepAlive(this);
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Whether the boolean is true or false.")]
public bool Truth
{
get {
// Any nonzero stored integer reads as true, so a stored 2 yields true.
return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.BoolValue, 0)) != 0;
}
set {
mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.BoolValue, 0, (value == true) ? 1 : 0);
System.GC.KeepAlive(this);
}}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Test whether the two BoolAtoms are the same.")]
public bool Equals(BoolAtom other)
{
// The cast makes this call the base Atom.Equals overload.
return base.Equals((Atom)other);
}
public int CompareTo(BoolAtom other)
{
return base.CompareTo(other);
}
}
}
