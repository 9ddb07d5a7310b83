using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Atoms {
/// <summary>
/// An atom which references an IndirectObject.
/// </summary>
[Category("Component")]
[Description("An atom which references an IndirectObject.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class RefAtom: Atom, IEquatable<RefAtom>, IComparable<RefAtom>
{
  /// <summary>
  /// Wraps an existing native atom rather than allocating a new one; used when the library already
  /// holds the underlying value.
  /// </summary>
  internal RefAtom(NAtom inAtom) : base(inAtom)
  {
  }
  #region Public Constructors

  /// <summary>
  /// Create a reference atom.
  /// </summary>
  [Category("Settings")]
  [Description("Create a reference atom.")]
  public RefAtom()
  {
    this.mAtom = NAtom.NewFromType(AtomType.Ref);
  }

  /// <summary>
  /// Create a reference atom pointing to a IndirectObject.
  /// </summary>
  [Category("Settings")]
  [Description("Create a reference atom pointing to a IndirectObject.")]
  public RefAtom(IndirectObject value)
  {
    // A null value leaves a reference with whatever ID and generation the native atom starts with.
    this.mAtom = NAtom.NewFromType(AtomType.Ref);
    if(value != null)
    {
      this.mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
      this.mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
    }
    // Keeps this wrapper reachable until the native setters finish, so finalization cannot release
    // mAtom mid-call.
    GC.KeepAlive(this);
  }
  #endregion Public Constructors

  #region Public Properties

  /// <summary>
  /// The ID of the referenced IndirectObject.
  /// </summary>
  [Category("Settings")]
  [Description("The ID of the referenced IndirectObject.")]
  public int ID
  {
    get
    {
      // The value is read before KeepAlive returns it, so the wrapper outlives the native read.
      return XUtils.KeepAlive(this, this.mAtom.get_PropInt32(AtomMethod.RefID, 0));
    }
    set
    {
      this.mAtom.set_PropInt32(AtomMethod.RefID, 0, value);
      GC.KeepAlive(this);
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
      return XUtils.KeepAlive(this, this.mAtom.get_PropInt32(AtomMethod.RefGen, 0));
    }
    set
    {
      this.mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);
      GC.KeepAlive(this);
    }
  }
  
  #endregion
  #region Public Methods

  /// <summary>
  /// Set the IndirectObject that the reference should point to.
  /// </summary>
  [Category("Settings")]
  [Description("Set the IndirectObject that the reference should point to.")]
  public void Assign(IndirectObject value)
  {
    // Unlike the constructor, a null value is not checked here and throws on the ID access.
    this.mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
    this.mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Get the IndirectObject that the reference is pointing to.
  /// </summary> 
  [Category("Settings")]
  [Description("Get the IndirectObject that the reference is pointing to.")]
  public IndirectObject Resolve(ObjectSoup objects)
  {
    // Without an object collection there is nothing to look the reference up in, so null is
    // returned rather than thrown.
    if(objects != null)
    {
      return objects.ResolveObject(this);
    }
    return null;
  }
  /// <summary>
  /// Test whether the two RefAtoms are the same.
  /// </summary>
  [Category("Settings")]
  [Description("Test whether the two RefAtoms are the same.")]
  public bool Equals(RefAtom other)
  {
    // Equality and ordering come entirely from the base atom comparison; no ID or generation logic
    // is added here.
    return base.Equals(other);
  }
  public int CompareTo(RefAtom other)
  {
    return base.CompareTo(other);
  }
  #endregion Public Methods
}
}
