using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using ABC = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Atoms
{
	/// <summary>
	/// An atom representing a textual value.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An atom representing a textual value.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public sealed class StringAtom : Atom, IEquatable<StringAtom>, IComparable<StringAtom>
	{

		#region Constructors

		/// <exclude/>
		internal StringAtom(ABC.NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a string atom.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom.")]
		public StringAtom()
		{
			mAtom = ABC.NAtom.NewFromType(ABC.AtomType.String);
		}

		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom from a string.")]
		public StringAtom(string value)
		{
			mAtom = ABC.NAtom.NewFromType(ABC.AtomType.String);
			mAtom.set_PropString(ABC.AtomMethod.Text, 0, value);
			// KeepAlive holds this wrapper reachable until the native call returns, so a finalizer
			// cannot release mAtom while it is still in use.
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Create a string atom from an array of bytes.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Create a string atom from an array of bytes.")]
		public StringAtom(Byte[] value)
		{
			mAtom = ABC.NAtom.NewFromType(ABC.AtomType.String);

			// A null array leaves an empty string atom instead of throwing.
			if (value == null)
				return;

			// The explicit length makes the native side copy exactly value.Length bytes, so
			// embedded zero bytes are kept.
			mAtom.set_PropData(ABC.AtomMethod.Text, 0, value, value.Length);
			GC.KeepAlive(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The text of the string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The text of the string.")]
		public string Text
		{
			// The wrapper is kept alive until the property read has finished.
			get { return ABC.XUtils.KeepAlive(this, mAtom.get_PropString(ABC.AtomMethod.Text, 0)); }
			set { mAtom.set_PropString(ABC.AtomMethod.Text, 0, value); GC.KeepAlive(this); }
		}

		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Byte[] Data
		{
			get { return ABC.XUtils.KeepAlive(this, ABC.ObjectUtils.GetPropData(mAtom, ABC.AtomMethod.Text, 0, 0, 0)); }
			// Unlike the constructor, this setter does not check for null, so value.Length throws
			// on a null array.
			set { mAtom.set_PropData(ABC.AtomMethod.Text, 0, value, value.Length); GC.KeepAlive(this); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Test whether the two StringAtoms are the same.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two StringAtoms are the same.")]
		public bool Equals(StringAtom other) { return base.Equals(other); }

		/// <exclude/>
		public int CompareTo(StringAtom other) { return base.CompareTo(other); }

		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a normal or simple font. Typically you will obtain an appropriate encoding from a FontObject.")]
		public static StringBuilder Encode(string text, IDictionary<char, char> encoding, StringBuilder builder)
		{
			// With a null builder, a new builder is created and returned, so callers should use
			// the return value.
			if (builder == null)
				builder = new StringBuilder();

			return ABC.ObjectUtils.EncodeIntoPdfString(text, encoding, builder);
		}

		/// <summary>
		/// Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Encode a string into a PDF string format for use in a content stream using a Composite font with a double byte CMap.")]
		public static StringBuilder EncodeDoubleByte(string text, IDictionary<char, char> encoding, StringBuilder builder)
		{
			if (builder == null)
				builder = new StringBuilder();

			return ABC.ObjectUtils.EncodeIntoPdfHexString(text, encoding, builder);
		}

		/// <summary>
		/// Decode a PDF encoded string into a plain string format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Decode a PDF encoded string into a plain string format.")]
		public static StringBuilder Decode(string text, StringBuilder builder)
		{
			if (builder == null)
				builder = new StringBuilder();

			// The parsed atom is disposed once its text has been copied into the builder.
			using (Atom atomStr = Atom.FromString(text))
			{
				StringAtom stringAtom = atomStr as StringAtom;
				// Input that parses to any other atom type, such as a name or number, is rejected
				// here rather than appended.
				if (stringAtom == null)
					throw PDFException.Create(am.bkj(1512967933));
				
				builder.Append(stringAtom.Text);
			}

			return builder;
		}

		/// <summary>
		/// Decode a double byte PDF encoded string into a plain string format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Decode a double byte PDF encoded string into a plain string format.")]
		public static StringBuilder DecodeDoubleByte(string text, StringBuilder builder)
		{
			if (builder == null)
				builder = new StringBuilder();

			using (Atom atomStr = Atom.FromString(text))
			{
				StringAtom stringAtom = atomStr as StringAtom;
				// This tests atomStr rather than stringAtom, but both tests reject the same
				// inputs, so stringAtom is non-null past this point.
				if (!(atomStr is StringAtom))
					throw PDFException.Create(am.bkj(1512967933));
				
				string input = stringAtom.Text;
				// An odd trailing char is dropped, so "ABC" yields one char; empty input appends
				// nothing.
				int len = input.Length / 2;
				
				for (int i = 0; i < len; i++)
				{
					// Each pair of chars forms one UTF-16 unit, high byte first: chars 0x00 and
					// 0x41 give 0x0041, 'A'. This assumes each char holds a value of at most 255.
					int c = (((int) input[i * 2]) * 256) + ((int) input[(i * 2) + 1]);
					builder.Append((char) c);
				}
			}

			return builder;
		}

		/// <summary>
		/// Convert a DateTime into a standard PDF date string.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Convert a DateTime into a standard PDF date string.")]
		public static string DateToString(DateTime dateTime)
		{
			return ABC.Utilities.FormatPdfDate(dateTime);
		}

		/// <summary>
		/// Convert a standard PDF date string into a DateTime.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Convert a standard PDF date string into a DateTime.")]
		public static DateTime StringToDate(string dateTime)
		{
			return ABC.Utilities.ParsePdfDate(dateTime, false);
		}
		
		#endregion

	}

}
