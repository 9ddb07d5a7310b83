namespace WebAlvetor.ABCpdf6.Atoms
{
	using System.ComponentModel;

	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// A null atom.
	/// </summary>
	[Category("Component")]
	[Description("A null atom.")]
	public sealed class NullAtom : Atom
	{
		internal NullAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a null atom.")]
		public NullAtom() 
		{
			// A fresh handle of the Null type; it holds no value of its own.
			mAtom = NA.NewFromType(AtomType.Null);
		}
	}
}
