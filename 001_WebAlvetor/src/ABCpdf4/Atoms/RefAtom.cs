/*
 * Wraps a native reference atom that holds the ID and generation of an indirect object, stored
 * under the RefID and RefGen keys of mAtom. Constructing from an IndirectObject or calling Assign
 * copies both numbers across, and ID and Gen expose them directly. Resolve turns the reference
 * back into an object by looking the ID up in an ObjectSoup and following chains of references.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf4.Objects;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf4.Atoms
{
	[CategoryAttribute("Component")]
	[DescriptionAttribute("An atom which references an IndirectObject.")]
    /// <include file='ABCdocsPdf.xml' path='atoms/RefAtom/*' />
    public sealed class RefAtom: Atom
	{
		internal RefAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom): base(inAtom) {}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a reference atom.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_New/*' />
		public RefAtom() 
		{ 
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a reference atom pointing to a IndirectObject.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_New_1/*' />
		public RefAtom(IndirectObject value) 
		{ 		
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
			// A null object is allowed here and leaves RefID and RefGen as NewFromType created
			// them. Assign has no such check and needs a non-null value.
			if (value != null)
			{
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, value.ID);
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, value.Gen);
			}
			GC.KeepAlive(this);
		}
		   
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The ID of the referenced IndirectObject.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_ID/*' />
		public int ID
		{
			get 
			{
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID));
			}
			set 
			{
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, value);
				GC.KeepAlive(this);
			}
		}		
		
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The generation of the referenced IndirectObject.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_Gen/*' />
		public int Gen
		{
			get 
			{
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen));
			}
			set 
			{
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, value);
				GC.KeepAlive(this);
			}
		}		
	
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Set the IndirectObject that the reference should point to.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_Assign/*' />
		public void Assign(IndirectObject value) 
		{ 		
			mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, value.ID);
			mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, value.Gen);   
			GC.KeepAlive(this);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Get the IndirectObject that the reference is pointing to.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/RefAtom_Resolve/*' />
		public IndirectObject Resolve(ObjectSoup objects) 
		{ 		
			Atom resAtom = this;
			IndirectObject resObj = null;

			// Only allow certain recursions until resolved...
			if (objects != null)
			{
				// Follows at most 20 hops, so a cycle ends instead of looping. For example, object
				// 5 whose atom refers to 5 again returns object 5 once the hops run out.
				for (int i = 0; i < 20; ++i)
				{
					if (!(resAtom is RefAtom))
						break;
					// The lookup uses only the ID and ignores Gen. If it fails, resObj becomes
					// null, so a broken chain returns null even after earlier hops succeeded. For
					// example, a reference to 5, whose atom refers to 7 when there is no object 7,
					// yields null.
					resObj = objects[((RefAtom)resAtom).ID];
					if (resObj == null)
						break;
					resAtom = resObj.Atom;	
				}
			}
			// Also null when objects is null, because the loop never runs.
			return resObj;
		}
	}
}
