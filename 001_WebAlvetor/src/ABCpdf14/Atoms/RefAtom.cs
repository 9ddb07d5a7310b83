using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom which references an IndirectObject.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An atom which references an IndirectObject.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom>
	{
		internal RefAtom(NAtom inAtom) : base(inAtom) {
		}
		/// <summary>
		/// Create a reference atom.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a reference atom.")]
		public RefAtom() {
			mAtom = NAtom.NewFromType(AtomType.Ref);
		}
		/// <summary>
		/// Create a reference atom pointing to a IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(IndirectObject value) {
			// A null value leaves a reference atom with its default ID and generation.
			mAtom = NAtom.NewFromType(AtomType.Ref);
			if (value != null) {
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			}
			// GC.KeepAlive keeps this wrapper alive until the native calls finish, so mAtom is not
			// finalized mid-call; the same pattern recurs in every accessor below.
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The ID of the referenced IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The ID of the referenced IndirectObject.")]
		public int ID {
			get {
				// KeepAlive returns the value read while holding this wrapper alive until after
				// the native read.
				return XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.RefID, 0));
			}
			set {
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The generation of the referenced IndirectObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The generation of the referenced IndirectObject.")]
		public int Gen {
			get {
				return XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.RefGen, 0));
			}
			set {
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Set the IndirectObject that the reference should point to.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the IndirectObject that the reference should point to.")]
		public void Assign(IndirectObject value) {
			// Unlike the constructor, a null value is not tolerated here; dereferencing it throws.
			mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
			mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get the IndirectObject that the reference is pointing to.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Get the IndirectObject that the reference is pointing to.")]
		public IndirectObject Resolve(ObjectSoup objects) {
			// With no object soup there is nothing to look up in, so null is returned rather than
			// throwing.
			if (objects != null) {
				return objects.ResolveObject(this);
			}
			return null;
		}
		/// <summary>
		/// Test whether the two RefAtoms are the same.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two RefAtoms are the same.")]
		public bool Equals(RefAtom other) {
			// Equality and ordering come from the Atom base, so they follow that implementation
			// rather than comparing ID and Gen here.
			return base.Equals((Atom)other);
		}
		/// <summary>
		/// Compare this RefAtom with another.
		/// </summary>
		public int CompareTo(RefAtom other) {
			return base.CompareTo(other);
		}
	}
}
