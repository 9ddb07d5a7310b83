namespace WebAlvetor.ABCpdf12.Objects {
	using System;
	using System.IO;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// An EmbeddedFile represents a file stream embedded inside a PDF 
	/// document. However it is primarily related to file data.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile:StreamObject,System.IEquatable<EmbeddedFile> {

		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) 
			: base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Wraps the object that already exists with this id in the soup, rather than creating a
		/// new one.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup):base(soup.GetObjectPtr(id), soup) {
		}

		/// <summary>
		///  Constructs a new instance of the EmbeddedFile object.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup):base(StreamObject.EmbeddedFileAtm) {
			if(soup != null)soup.Add(this);
		}

		/// <summary>
		///  Constructs a new instance of the EmbeddedFile object.
		///  The path parameter is required and must be a valid path to a
		///  file on the file system.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path):base(path, StreamObject.EmbeddedFileAtm) {
			if (soup != null) soup.Add(this);
			// Runs after the add, since the description attribute says metadata can only be
			// updated once the file belongs to an ObjectSoup.
			UpdateMetadata(path);
			// Compresses last, after the metadata is set from the original file on disk.
			CompressFlate();
		}

		/// <summary>
		///  Constructs a new instance of the EmbeddedFile object.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data):base(data, StreamObject.EmbeddedFileAtm) {
			if (soup != null) soup.Add(this);
			// Built from raw bytes there are no file dates, so no metadata is set.
			CompressFlate();
		}

		/// <summary>
		/// Tests whether the supplied EmbeddedFile is this instance.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other) {
			return base.Equals((StreamObject)other);
		}

		/// <summary>
		/// Updates meta data fold if data is updated becuase the file class
		/// is specialized for embedding files, there is some additional
		/// functionality which helps in doing this. It can be useful when
		/// a file changes, the length, checksum, creation and modification dates
		/// can all be stored in the PDF file as meta data. This function
		/// updates that meta data.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path) {
			// A null path clears every metadata entry, so stale values from an earlier file are
			// not left behind.
			if (path == null) {
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
			} else {
				FileInfo fi = new FileInfo(path);
				// The cast truncates files of 2 GB or more: the high bits are dropped, so the size
				// can come out wrong or negative.
				Size = (int)fi.Length;
				CreationDate = fi.CreationTime;
				ModificationDate = fi.LastWriteTime;
				// Checksum and the Mac fields are cleared rather than worked out, since the new
				// contents would make any old values out of date.
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
			}
		}

		/// <summary>
		/// Gets a the subtype of the embedded file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The subtype of the embedded file.")]
		public string Subtype {
			// The high 16 bits give the atom kind (3 for a name) and the low bits give the entry
			// key. For example, 3 << 16 | 0x009D0001 comes to 0x009F0001.
			get{return GetNullableName((3 /*NameAtm*/ << 16) | 0x009D0001);}
			set{SetNullableName((3 /*NameAtm*/ << 16) | 0x009D0001, value);}
		}

		/// <summary>
		/// Gets the size of the embedded file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The size of the embedded file.")]
		public int? Size {
			// Kind 12 marks a number atom. The key 0x009D0009 sits in the same 0x009D group as the
			// other entries of this object.
			get{return GetNullableInt((12 /*NumAtm*/ << 16) | 0x009D0009);}
			set{SetNullableInt((12 /*NumAtm*/ << 16) | 0x009D0009, value);}
		}

		/// <summary>
		/// Gets a the creation date of the embedded file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The creation date of the embedded file.")]
		public DateTime? CreationDate {
			// Dates are held as string atoms (kind 2) and converted to and from DateTime by the
			// nullable accessors.
			get{return GetNullableDateTime((2 /*StrAtm*/ << 16) | 0x009D000A);}
			set{SetNullableDateTime((2 /*StrAtm*/ << 16) | 0x009D000A, value);}
		}

		/// <summary>
		/// Gets a the modification date of the embedded file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate {
			get{return GetNullableDateTime((2 /*StrAtm*/ << 16) | 0x009D000B);}
			set{SetNullableDateTime((2 /*StrAtm*/ << 16) | 0x009D000B, value);}
		}

		/// <summary>
		/// Gets the 16 byte checksum for the embedded file.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The 16 byte checksum for the embedded file.")]
		public string Checksum {
			get{return GetNullableString((2 /*StrAtm*/ << 16) | 0x009D000C);}
			set{SetNullableString((2 /*StrAtm*/ << 16) | 0x009D000C, value);}
		}

		/// <summary>
		/// Gets the Macintosh file type - a four char code represented as an integer.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Equals(System.String,System.StringComparison)"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1020:AvoidNamespacesWithFewTypes")]
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType {
			get{return GetNullableInt((12 /*NumAtm*/ << 16) | 0x009D000E);}
			set{SetNullableInt((12 /*NumAtm*/ << 16) | 0x009D000E, value);}
		}

		/// <summary>
		/// Gets the Macintosh file creator - a four char code represented as an integer.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator {
			get{return GetNullableInt((12 /*NumAtm*/ << 16) | 0x009D000D);}
			set{SetNullableInt((12 /*NumAtm*/ << 16) | 0x009D000D, value);}
		}

		/// <summary>
		/// Gets the Macintosh resource forks stream for this file.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork {
			// Kind 6 marks a reference. An object that is not a StreamObject gives null because of
			// the "as" cast.
			get{return GetIndirectObject((6 /*RefAtm*/ << 16) | 0x009D000F) as StreamObject;}
			set{SetIndirectObject((6 /*RefAtm*/ << 16) | 0x009D000F, value);}
		}
	}
}
