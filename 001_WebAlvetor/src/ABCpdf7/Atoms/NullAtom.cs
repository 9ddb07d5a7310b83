/*
 * Wraps a native null atom, either adopting one passed in or creating a fresh one, and adds
 * nothing beyond the constructors.
 */
#region Using

using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

#endregion

namespace WebAlvetor.ABCpdf7.Atoms {
	/// <summary>
	/// A null atom.
	/// </summary>
	[Category("Component")]
	[Description("A null atom.")]
	public sealed class NullAtom : Atom {
		#region Fields

		#endregion

		#region Construction


		/// <summary>
		/// Hands an existing native atom to the base constructor instead of creating one.
		/// </summary>
		internal NullAtom(NAtom inAtom)
			: base(inAtom) {
		}

		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a null atom.")]
		public NullAtom()
			: base() {
			// Backs this wrapper with a newly created native atom of the Null type.
			mAtom = NAtom.NewFromType(AtomType.Null);
		}
		#endregion

		#region Methods

		#endregion

		#region Properties
		#endregion
	}
}
