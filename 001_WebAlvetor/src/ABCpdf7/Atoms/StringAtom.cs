using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// An atom representing a textual value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a textual value.")]
	public sealed class StringAtom : Atom
	{
		internal StringAtom(NAtom inAtom) : base(inAtom) { }
	
		/// <summary>
		/// Create a string atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom.")]
		public StringAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.String);
		}
		
		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		[Category("Settings")]
		[Description("Create a string atom from a string.")]
		public StringAtom(string value)
		{
			mAtom = NAtom.NewFromType(AtomType.String);
			// Text and raw byte data share the same Text slot, so either constructor fills the
			// value that the Text property reads back.
			mAtom.set_PropString(AtomMethod.Text, 0, value);
            GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Create a string atom from an array of bytes.
		/// </summary>
		/// <param name="value">the initial data to store in the string.</param>
		[Category("Settings")]
		[Description("Create a string atom from an array of bytes.")]
		public StringAtom(byte[] value)
		{
			mAtom = NAtom.NewFromType(AtomType.String);
			// A null array returns early and leaves the string with the native default content. It
			// also skips the KeepAlive, which is harmless here because no native call follows.
			if (value == null) return;
			// The whole array is passed with its length, so every byte is stored, not just a
			// prefix.
			mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
            GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the string.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the string.")]
		public string Text
		{
			get
			{
				// KeepAlive holds the wrapper until the native string read completes.
				string retVal = mAtom.get_PropString(AtomMethod.Text, 0);
				return XUtils.KeepAlive(this, retVal);
			}

			set
			{
				mAtom.set_PropString(AtomMethod.Text, 0, value);
                GC.KeepAlive(this);
			}
		}
	}
}
