using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf13;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// A name atom.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a name.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class NameAtom : Atom,
		IEquatable<NameAtom>, IComparable<NameAtom> {

		/// <summary>
		/// Wraps an existing native atom; the public constructors below create a new one instead.
		/// </summary>
		internal NameAtom(Internal.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a name atom.")]
		public NameAtom() {
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Name);
		}

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		/// <param name="value">The value to use.</param>
		[Category("Settings")]
		[Description("Create a name atom from a string.")]
		public NameAtom(string value) {
			// The new atom is created before the text is set, so the text is stored on a
			// name-typed atom.
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Name);
			mAtom.set_PropString(Internal.AtomMethod.Name, 0, value);
			// Keeps this object alive until the native call has returned, so its native atom is
			// not finalized mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the name.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the name.")]
		public string Text {
			// XUtils.KeepAlive holds this object alive until the native read has finished, then
			// passes the value through.
			get { return Internal.XUtils.KeepAlive(this, mAtom.get_PropString(Internal.AtomMethod.Name, 0)); }
			set { mAtom.set_PropString(Internal.AtomMethod.Name, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Test whether the two NameAtoms are the same.
		/// </summary>
		/// <param name="other">The object to compare against.</param>
		/// <returns>Whether the two objects are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two NameAtoms are the same.")]
		public bool Equals(NameAtom other) {
			return base.Equals(other);
		}

		public int CompareTo(NameAtom other) { return base.CompareTo(other); }

		/// <summary>
		/// Encode text into a PDF name. This format may be needed for direct insertion into a content stream.
		/// </summary>
		/// <param name="value">The string.</param>
		/// <returns>The encoded string.</returns>
		[Category("Settings")]
		[Description("Encode text into a PDF name. This format may be needed for direct insertion into a content stream.")]
		public static string Encode(string value) {
			// Stays false for an empty string, so an empty value takes the NameAtom path rather
			// than returning a bare "/".
			bool safe = false;
			for (int i = 0; i < value.Length; i++) {
				var c = value[i];
				// Only ASCII letters and digits are written unchanged; any other character stops
				// the scan.
				safe = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9');
				if (!safe) break;
			}
			// Every character is alphanumeric, so the text is prefixed with "/" and needs no
			// escaping.
			if (safe) return "/" + value;
			else {
				// Other text is passed to a temporary atom so its ToString does the PDF name
				// escaping; the using statement disposes it afterwards.
				using var tmp = new NameAtom(value);
				return tmp.ToString();
			}
		}

	}
}
