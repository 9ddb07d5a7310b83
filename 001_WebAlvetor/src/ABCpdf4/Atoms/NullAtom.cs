/*
 * Wraps a native atom of the Null type, which carries no value, so there is nothing to read or
 * write beyond creating or wrapping the native atom.
 */
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf4.Atoms
{
	[CategoryAttribute("Component")]
	[DescriptionAttribute("A null atom.")]
	/// <include file='ABCdocsPdf.xml' path='atoms/NullAtom/*' />
	public sealed class NullAtom: Atom
	{
		internal NullAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom): base(inAtom) {}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a null atom.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/NullAtom_New/*' />
		public NullAtom() 
		{ 
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Null);
		}
	}
}
