using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing a textual value.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An atom representing a textual value.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
	{
		internal StringAtom(NAtom inAtom) : base(inAtom) {
		}
		/// <summary>
		/// Create a string atom.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom.")]
		public StringAtom() {
			mAtom = NAtom.NewFromType(AtomType.String);
		}
		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom from a string.")]
		public StringAtom(string value) {
			mAtom = NAtom.NewFromType(AtomType.String);
			mAtom.set_PropString(AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Create a string atom from an array of bytes.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom from an array of bytes.")]
		public StringAtom(byte[] value) {
			mAtom = NAtom.NewFromType(AtomType.String);
			// A null array leaves an empty string atom instead of throwing; the Data setter has no
			// such check.
			if (value == null) {
				return;
			}
			mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The text of the string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The text of the string.")]
		public string Text {
			get {
				return XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod.Text, 0));
			}
			set {
				mAtom.set_PropString(AtomMethod.Text, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The raw un-encoded bytes of the string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The raw un-encoded bytes of the string.")]
		public byte[] Data {
			get {
				return XUtils.KeepAlive<byte[]>(this, ObjectUtils.GetPropData(mAtom, AtomMethod.Text, 0, 0, 0));
			}
			set {
				mAtom.set_PropData(AtomMethod.Text, 0, value, value.Length);
				GC.KeepAlive(this);
			}
		}
		internal void SetData(byte[] data, bool preserveStyles) {
			// The second argument passes 1 when styles should be preserved and 0 otherwise, the
			// same slot Data's setter always sets to 0.
			mAtom.set_PropData(AtomMethod.Text, preserveStyles ? 1 : 0, data, data.Length);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Test whether the two StringAtoms are the same.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two StringAtoms are the same.")]
		public bool Equals(StringAtom other) {
			return base.Equals((Atom)other);
		}
		/// <summary>
		/// Compare this StringAtom with another.
		/// </summary>
		public int CompareTo(StringAtom other) {
			return base.CompareTo(other);
		}
		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a normal or simple font.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
		public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder) {
			// A null builder is replaced with a new one, so callers may pass null and use the
			// returned builder.
			if (builder == null) {
				builder = new StringBuilder();
			}
			return ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
		}
		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
		public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder) {
			if (builder == null) {
				builder = new StringBuilder();
			}
			return ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
		}
		/// <summary>
		/// Decode a PDF encoded string into a plain string format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Decode a PDF encoded string into a plain string format.")]
		public static StringBuilder Decode(string text, StringBuilder builder) {
			if (builder == null) {
				builder = new StringBuilder();
			}
			// The atom is disposed after its text is copied, so only the builder outlives this
			// call.
			using (Atom atom = Atom.FromString(text)) {
				StringAtom stringAtom = atom as StringAtom;
				// Input that parses as some other kind of atom is rejected with an exception.
				if (stringAtom == null) {
					throw PDFException.Create(am.bkj(1512967933));
				}
				builder.Append(stringAtom.Text);
				return builder;
			}
		}
		/// <summary>
		/// Decode a double byte PDF encoded string into a plain string format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Decode a double byte PDF encoded string into a plain string format.")]
		public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder) {
			if (builder == null) {
				builder = new StringBuilder();
			}
			using (Atom atom = Atom.FromString(text)) {
				StringAtom stringAtom = atom as StringAtom;
				if (stringAtom == null) {
					throw PDFException.Create(am.bkj(1512967933));
				}
				string bytes = stringAtom.Text;
				// Each pair of characters forms one code, high byte first: characters 0x01 and
				// 0x41 give 0x0141. An odd trailing character is dropped.
				int count = bytes.Length / 2;
				for (int i = 0; i < count; i++) {
					int code = bytes[i * 2] * 256 + bytes[i * 2 + 1];
					builder.Append((char)code);
				}
				return builder;
			}
		}
		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString(string format) {
			// A null format leaves options at 0.
			int options = 0;
			if (format != null) {
				// Matching ignores case because the format is lowercased first.
				format = format.ToLowerInvariant();
				int lowBits = 0;
				// Low bits are 3 when both markers appear, otherwise 1 or 2 for either one alone;
				// within the middle and high groups the first listed marker takes precedence.
				if (format.Contains(am.bkj(1512983359)) && format.Contains(am.bkj(1513027117))) {
					lowBits = 3;
				} else if (format.Contains(am.bkj(1513027117))) {
					lowBits = 1;
				} else if (format.Contains(am.bkj(1512983359))) {
					lowBits = 2;
				}
				int midBits = 0;
				if (format.Contains(am.bkj(1513027109))) {
					midBits = 1;
				} else if (format.Contains(am.bkj(1513027122))) {
					midBits = 2;
				}
				int highBits = 0;
				if (format.Contains(am.bkj(1513027083))) {
					highBits = 1;
				} else if (format.Contains(am.bkj(1513027072))) {
					highBits = 2;
				}
				// Each group gets its own byte: low in bits 0 to 7, middle shifted by 8, high by
				// 16. Low 3, middle 1 and high 2 give 0x20103.
				options = lowBits | midBits << 8 | highBits << 16;
			}
			return XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod._ToString, options));
		}
		/// <summary>
		/// Convert a DateTime into a standard PDF date string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Convert a DateTime into a standard PDF date string.")]
		public static string DateToString(DateTime dateTime) {
			return Utilities.FormatPdfDate(dateTime);
		}
		/// <summary>
		/// Convert a standard PDF date string into a DateTime.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Convert a standard PDF date string into a DateTime.")]
		public static DateTime StringToDate(string dateTime) {
			// The false argument is passed through to the parser unchanged.
			return Utilities.ParsePdfDate(dateTime, false);
		}
	}
}
