#region Using

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

#endregion

namespace WebAlvetor.ABCpdf7.Atoms {
	/// <summary>
	/// An atom representing a name.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a name.")]
	public sealed class NameAtom : Atom {
		#region Fields

		#endregion

		#region Construction


		/// <summary>
		/// Wraps an existing native atom rather than creating a new one.
		/// </summary>
		internal NameAtom(NAtom inAtom)
			: base(inAtom) {
		}

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a name atom.")]
		public NameAtom()
			: base() {
			mAtom = NAtom.NewFromType(AtomType.Name);
		}

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		/// <param name="value">The string value.</param>
		[Category("Settings")]
		[Description("Create a name atom from a string.")]
		public NameAtom(string value)
			: base() {
			mAtom = NAtom.NewFromType(AtomType.Name);
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			// Calling KeepAlive after the property set keeps this wrapper reachable until the
			// native call returns, so a finalizer cannot release mAtom while it is still in use.
			GC.KeepAlive(this);
		}
		#endregion

		#region Methods

		#endregion

		#region Properties
		/// <summary>
		/// The text of the name.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the name.")]
		public new string Text {
			// The string is read first and passed through KeepAlive, so the wrapper stays alive
			// for the whole native read.
			get { return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Name, 0)); }
			set { mAtom.set_PropString(AtomMethod.Name, 0, value); GC.KeepAlive(this); }
		}
		#endregion
	}
}
