namespace WebAlvetor.ABCpdf6.Atoms
{
	using System;
	using System.ComponentModel;
	using WebAlvetor.ABCpdf6.Objects;
	using xu = WebAlvetor.ABCpdf14.Internal.XUtils;

	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// An <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> which references an <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/>.
	/// </summary>
	[Category("Component")]
	[Description("An atom which references an IndirectObject.")]
	public sealed class RefAtom : Atom
	{
		internal RefAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// Create a reference atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a reference atom.")]
		public RefAtom() 
		{
			mAtom = NA.NewFromType(AtomType.Ref);
		}

		/// <summary>
		/// Create a reference atom pointing to a <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/>.
		/// </summary>
		/// <param name="value">The <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/> to point to.</param>
		[Category("Settings")]
		[Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(IndirectObject value) 
		{
			mAtom = NA.NewFromType(AtomType.Ref);
			// A null object leaves ID and Gen at whatever a new Ref atom holds.
			if (value != null) 
			{
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			}
			GC.KeepAlive(this);
		}
///<summary>
///The ID of the referenced <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/>.
///</summary>
[Category("Settings")]
[Description("The ID of the referenced IndirectObject.")]
public int ID
{
	get
	{
		return xu.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefID, 0));
	}
	set
	{
		mAtom.set_PropInt32(AtomMethod.RefID, 0, value);

        GC.KeepAlive(this);
	}
}

///<summary>
///The generation of the referenced <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/>.
///</summary>
[Category("Settings")]
[Description("The generation of the referenced IndirectObject.")]
public int Gen
{
	get
	{
		return xu.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefGen, 0));
	}
	set
	{
		mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);

        GC.KeepAlive(this);
	}
}

///<summary>
///Set the <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/> that the reference should point to.
///</summary>
[Category("Settings")]
[Description("Set the IndirectObject that the reference should point to.")]
public void Assign(IndirectObject value)
{			
	// Unlike the constructor, a null value here throws NullReferenceException.
	mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
	mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);

        GC.KeepAlive(this);
}

///<summary>
///Get the <see cref="WebAlvetor.ABCpdf6.Objects.IndirectObject"/> that the reference is pointing to.
///</summary>
[Category("Settings")]
[Description("Get the IndirectObject that the reference is pointing to.")]
public IndirectObject Resolve(ObjectSoup objects) 
{					
    Atom atm = this;
    IndirectObject obj = null;
    if (objects != null) 
    {
        // The chain is followed at most 20 steps, so a cycle of references cannot loop forever.
        for (int i = 0; i < 20; i++) 
        {
            if (!(atm is RefAtom)) break;
            // Lookup uses ID only; Gen is not checked.
            obj = objects[((RefAtom)atm).ID];
            // When a link is missing the result is null, even if earlier links resolved.
            if (obj == null) break;
            atm = obj.Atom;
        }
    }				
    // Returns the first object whose atom is not a RefAtom, or the 20th object reached, or null
    // when objects is null.
    return obj;
}
	}
}
