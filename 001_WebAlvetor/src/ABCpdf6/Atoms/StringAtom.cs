namespace WebAlvetor.ABCpdf6.Atoms
{
	using System;
	using System.ComponentModel;
	using xu = WebAlvetor.ABCpdf14.Internal.XUtils;

	using NA = WebAlvetor.ABCpdf14.Internal.NAtom;
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// An <see cref="WebAlvetor.ABCpdf6.Atoms.Atom"/> representing a textual value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a textual value.")]
	public sealed class StringAtom : Atom
	{
		internal StringAtom(NA inAtom) : base(inAtom) {}

		/// <summary>
		/// Create a string atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom.")]
		public StringAtom() 
		{
			mAtom = NA.NewFromType(AtomType.String);
		}

		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		/// <param name="value">The value to give the atom.</param>
		[Category("Settings")]
		[Description("Create a string atom from a string.")]
		public StringAtom(string value) 
		{
			mAtom = NA.NewFromType(AtomType.String);
			// The text is written after the handle exists, and GC.KeepAlive holds the wrapper
			// through that call.
			mAtom.set_PropString(AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}
///<summary>
///The text of the string.
///</summary>
[Category("Settings")]
[Description("The text of the string.")]
public string Text
{
	get
	{
		// Reads go to the native atom every time, so the value reflects any later change.
		return xu.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0));
	}
	set
	{
		mAtom.set_PropString(AtomMethod.Text, 0, value);
		GC.KeepAlive(this);
	}
}
	}
}
