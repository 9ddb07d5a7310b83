/*
 * Wraps an ICC colour profile stream. It is built from an existing document object, a file path or
 * a byte buffer. The file and buffer constructors add the new object to the given soup when one is
 * supplied. SetData checks the raw bytes before storing them, and UpdateProfile returns the native
 * SetProfile property as a boolean.
 */
using System;
using System.ComponentModel;

using X = WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf7.Objects {

	/// <summary>
	/// An ICC Color Profile.
	/// </summary>
	[Category("Component"), Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject {

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		// internal
		internal IccProfile(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {

		}

		// constructor from file
		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		[Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, ps.s2(2444)) {
			// With a null soup the profile is built but not added to any soup here.
			if (soup != null) {
				soup.Add(this);
			}
		}
		
		// constructor from buffer
		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		[Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, ps.s2(2444)) {
			if (soup != null) {
				soup.Add(this);
			}
		}

		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
		[Category("Settings"), Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value) {
			// Compressed data is rejected before the header checks below read bytes by offset.
			if (Compressed) {
				throw ABCpdf14.PDFException.Create(ps.s2(2548));
			}
			// An ICC profile header is 128 bytes long, so shorter data cannot hold the signature
			// tested next. A null value fails on value.Length.
			if (value.Length < 128) {
				throw ABCpdf14.PDFException.Create(ps.s2(2535));
			}
			// Bytes 36 to 39 must hold the ICC signature acsp. A 128-byte buffer passes the length
			// test but still fails here if those bytes differ.
			if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p') {
				throw ABCpdf14.PDFException.Create(ps.s2(2521));
			}
			base.SetData(value);
			GC.KeepAlive(this);
		}

		// internal
		internal bool UpdateProfile() {
			return X.KeepAlive(this, mIndirectObject.get_PropBool(ABCpdf14.Internal.ObjectMethod.SetProfile, 0));
		}

		// internal
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
		}
	}
}
