namespace WebAlvetor.ABCpdf6.Atoms
{
	using System;
	using System.ComponentModel;
	using xu = WebAlvetor.ABCpdf14.Internal.XUtils;

	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// A  <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> representing a name.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a name.")]
	public sealed class NameAtom : Atom
	{
		internal NameAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a name atom.")]
		public NameAtom() 
		{
			mAtom = NA.NewFromType(AtomType.Name);
		}

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		/// <param name="value">The value to give the atom.</param>
		[Category("Settings")]
		[Description("Create a name atom from a string.")]
		public NameAtom(string value) 
		{
			mAtom = NA.NewFromType(AtomType.Name);
			// The name text is set after the handle exists; GC.KeepAlive holds the wrapper until
			// this call returns.
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			GC.KeepAlive(this);
		}
///<summary>
///The text of the name.
///</summary>
[Category("Settings")]
[Description("The text of the name.")]
public string Text
{
	get
	{
		// Each read fetches the text from the native atom, so there is no cached copy here.
		return xu.KeepAlive(this, mAtom.get_PropString(AtomMethod.Name, 0));
	}
	set
	{
		mAtom.set_PropString(AtomMethod.Name, 0, value);
		GC.KeepAlive(this);
	}
}
	}
}
