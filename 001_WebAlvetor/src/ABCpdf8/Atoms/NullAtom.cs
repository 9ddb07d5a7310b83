using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using XSettings = WebAlvetor.ABCpdf14.Objects.XSettings;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <summary>
	/// A null atom.
	/// </summary>
	/// <example>Opening a PDF from disk and creating a new Null Atom:
	/// <code language="C#">  // create a new Null Atom
	///  WebAlvetor.ABCpdf8.Atoms.NullAtom theNull = new WebAlvetor.ABCpdf8.Atoms.NullAtom();
	/// </code>
	/// $example_operation_footer</example>
	[Category("Component"),
	 Description("A null atom.")]
	[SuppressMessage("", "CA1724")]
	public sealed class NullAtom : Atom
	{
		internal NullAtom(NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Category("Settings"),
		 Description("Create a null atom.")]
		public NullAtom() => mAtom = NAtom.NewFromType(AtomType.Null);
	}
}
