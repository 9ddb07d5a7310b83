/*
 * Wraps a native atom of the Name type and exposes its name text as a string. Every read and write
 * goes through the wrapped mAtom using the AtomMethod.Name key. Each access keeps this wrapper
 * alive until the native call has finished.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf4.Atoms
{
	[CategoryAttribute("Component")]
	[DescriptionAttribute("An atom representing a name.")]
	/// <include file='ABCdocsPdf.xml' path='atoms/NameAtom/*' />
	public sealed class NameAtom: Atom
	{
		/// <summary>
		/// Wraps an existing native atom, whereas the public constructors create a fresh one
		/// through NAtom.NewFromType.
		/// </summary>
		internal NameAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom): base(inAtom) {}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a name atom.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NameAtom_New/*' />
		public NameAtom() 
		{ 
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a name atom from a string.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NameAtom_New_1/*' />
		public NameAtom(string value)
		{
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Name);
			mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, value);
			// Keeps this wrapper reachable until the native write on mAtom has returned.
			GC.KeepAlive(this);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The text of the name.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NameAtom_Text/*' />
		public string Text 
		{
			get 
			{
				return XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name));
			}
			set 
			{
				mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Name, value);
				GC.KeepAlive(this);
			}
		}
	}
}
