namespace WebAlvetor.ABCpdf12.Objects {
	using System;
	using System.IO;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// A D3DStream represents a 3D stream.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("A 3D stream.")]
	public class D3DStream:StreamObject,System.IEquatable<D3DStream> {

		internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) 
			: base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Constructs a new instance of the D3DStream object.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup):base(ObjectType.Stream) {
			if(soup != null)soup.Add(this);
		}

		/// <summary>
		/// Constructs a new instance of the D3DStream object.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, string path):base(ObjectType.Stream) {
			// The data is set before the stream is added to the soup, so a bad path throws before
			// the soup holds a half-built object.
			SetFile(path);
			if(soup != null) soup.Add(this);
		}

		/// <summary>
		/// Constructs a new instance of the D3DStream object from an array of raw bytes. 
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, byte[] data):base(ObjectType.Stream) {
			SetData(data);
			if(soup != null) soup.Add(this);
		}

		/// <summary>
		/// Tests whether this instance is equal to other.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two D3DStream objects are the same.")]
		public bool Equals(D3DStream other) {
			return base.Equals((StreamObject)other);
		}

		/// <summary>
		/// Exposes the raw data type and data for a 3D stream.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The 3D data in U3D or PRC format.")]
		virtual internal void SetData3D(byte[] value) {
			// The type is checked first, so invalid data leaves the old content in place.
			// ClearData runs only once the new data is known to be usable.
			if (!TryInferDataType(value)) throw WebAlvetor.ABCpdf14.PDFException.Create("ABCpdf9.D3DStream.DataTypeUnknown");
			ClearData();
			SetData(value);
		}

		/// <summary>
		/// Sets the 3D content of the stream from data embedded in a file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Set the 3D content of the stream from data embedded in a file.")]
		public void SetFile3D(string path) {		
			// The file is opened only to check that it exists and can be read; the native side
			// reads it again from the path.
			using(var fileStream=System.IO.File.OpenRead(path)) {
				mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
			}
			// Errors from the native setter come back through LastError rather than an exception,
			// so it must be checked after every set.
			String verr = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
			if(verr!=null && verr.Length>0) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(verr);
			}
			// Keeps this object, and so mIndirectObject, from being collected before the native
			// calls finish.
			GC.KeepAlive(this);
		}

		internal void InferDataType() {
			byte[] head=new byte[16];
			// Copies up to 16 decompressed bytes. Fewer than 5 means there is too little data to
			// identify the format.
			if (CopyDecompressedData(head, 0, head.Length) < 5) throw WebAlvetor.ABCpdf14.PDFException.Create("ABCpdf8.EmbeddedFile.DataTooShort");
			if (!TryInferDataType(head)) throw WebAlvetor.ABCpdf14.PDFException.Create("ABCpdf9.D3DStream.DataTypeUnknown");
		}

		internal bool TryInferDataType(byte[] head) {
			// Only the first three bytes are checked, but at least five must be present. This also
			// holds when called with the whole data from SetData3D.
			if (head.Length < 5) return false;
			// A match sets Subtype as a side effect, so a successful check also records the
			// format.
			if (head[0] == (byte)'U' && head[1] == (byte)'3' && head[2] == (byte)'D') { Atom.SetItem(Atom, "Subtype", new NameAtom("U3D")); return true; };
			if (head[0] == (byte)'P' && head[1] == (byte)'R' && head[2] == (byte)'C') { Atom.SetItem(Atom, "Subtype", new NameAtom("PRC")); return true; };
			return false;
		}
	}
}
