using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// An atom which references an IndirectObject.
	/// </summary>
	[Category("Component")]
	[Description("An atom which references an IndirectObject.")]
	public sealed class RefAtom : Atom
	{
		internal RefAtom(NAtom inAtom) : base(inAtom) { }
	
		/// <summary>
		/// Create a reference atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a reference atom.")]
		public RefAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Ref);
		}
		
		/// <summary>
		/// Create a reference atom pointing to a IndirectObject.
		/// </summary>
		/// <param name="value">the object to which the atom should point.</param>
		[Category("Settings")]
		[Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(IndirectObject value)
		{
			mAtom = NAtom.NewFromType(AtomType.Ref);
			if (value != null)
			{
				// A null object leaves ID and Gen at their native defaults instead of throwing, so
				// an unset reference can be created.
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			}
            GC.KeepAlive(this);
		}
		
		/// <summary>
		/// The ID of the referenced IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the referenced IndirectObject.")]
		public int ID
		{
            // ID and Gen are independent settings. Changing one does not update the other, so both
            // should be set to point at a different object.
            get { int retVal = mAtom.get_PropInt32(AtomMethod.RefID, 0); return XUtils.KeepAlive(this, retVal); }
            set { mAtom.set_PropInt32(AtomMethod.RefID, 0, value); GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The generation of the referenced IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The generation of the referenced IndirectObject.")]
		public int Gen
		{
            get { int retVal = mAtom.get_PropInt32(AtomMethod.RefGen, 0); return XUtils.KeepAlive(this, retVal); }
            set { mAtom.set_PropInt32(AtomMethod.RefGen, 0, value); GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// Set the IndirectObject that the reference should point to.
		/// </summary>
		/// <param name="value">Set the IndirectObject that the reference should point to.</param>
		[Category("Settings")]
		[Description("Set the IndirectObject that the reference should point to.")]
		public void Assign(IndirectObject value)
		{
			// Unlike the constructor, Assign has no null check, so a null value throws
			// NullReferenceException when value.ID is read.
			mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
			mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Get the IndirectObject that the reference is pointing to.
		/// </summary>
		/// <param name="objects">the pool of objects that should be searched for the referenced object.</param>
		/// <returns>the IndirectObject that the reference is pointing to.</returns>
		[Category("Settings")]
		[Description("Get the IndirectObject that the reference is pointing to.")]
		public IndirectObject Resolve(ObjectSoup objects)
		{
			// A null pool gives null rather than an exception. The lookup itself is delegated to
			// the pool, which resolves by this atom's ID and generation.
			return objects == null ? null : objects.ResolveObject(this);
		}
	}
}
