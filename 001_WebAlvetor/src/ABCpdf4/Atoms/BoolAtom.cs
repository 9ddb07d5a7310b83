using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// An Atom containing a boolean value.
	/// </summary>
	[Category("Component"),Description("An Atom containing a boolean value.")]
	public sealed class BoolAtom : Atom
	{
		internal BoolAtom(NAtom inAtom) : 
			base(inAtom)
		{
		}

		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Category("Settings"),Description("Create a boolean atom.")]
		public BoolAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		[Category("Settings"),Description("Create a boolean atom from a boolean value.")]
		public BoolAtom(bool value)
		{
			mAtom = NAtom.NewFromType(AtomType.Bool);
			mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Category("Settings"),Description("Whether the boolean is true or false.")]
		public bool Truth {
			// Any non-zero native value reads as true.
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0; }
			set { mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0); GC.KeepAlive(this); }}
	}
}
