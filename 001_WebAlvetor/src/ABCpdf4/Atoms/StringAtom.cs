/*
 * Wraps a native atom of the String type and exposes its text through the AtomMethod.Text key of
 * mAtom. Reads and writes go straight to the native atom. Each one keeps this wrapper alive until
 * the native call has finished.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf4.Atoms
{
	[CategoryAttribute("Component")]
	[DescriptionAttribute("An atom representing a textual value.")]
	/// <include file='ABCdocsPdf.xml' path='atoms/StringAtom/*' />
	public sealed class StringAtom: Atom
	{
		internal StringAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom): base(inAtom) {}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a string atom.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/StringAtom_New/*' />
		public StringAtom() 
		{ 
			// Creates the native atom without setting its text.
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Create a string atom from a string.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/StringAtom_New_1/*' />
		public StringAtom(string value) 
		{ 		
			mAtom = NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.String);
			// Uses the Text key, whereas NameAtom stores its value under the Name key.
			mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, value);
			GC.KeepAlive(this);
		}
		 
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The text of the string.")]
		/// <include file='ABCdocsPdf.xml' path='atoms/StringAtom_Text/*' />
		public string Text 
		{
			get 
			{
				// The text read is passed back through XUtils.KeepAlive together with this.
				return XUtils.KeepAlive(this, mAtom.get_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text));
			}
			set 
			{
				mAtom.set_PropString(WebAlvetor.ABCpdf14.Internal.AtomMethod.Text, value);
				GC.KeepAlive(this);
			}
		}
	}
}
