#region Using directives
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;
#endregion

namespace WebAlvetor.ABCpdf10.Objects {
	#region class EmbeddedFile
	/// <summary>
	/// An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.
	/// </summary>
	[Category("Component"), Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile> {
		#region Internal methods
		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Wraps the object already stored under this id in the soup. Nothing is added to it.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) {
		}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		[Category("Settings"), Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup) : base(Doc.kLib.kIndirectObjectMakeNames) {
			// must add this object to the soup, so it has an id number
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings"), Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path) : base(path, Doc.kLib.kIndirectObjectMakeNames) {
			// must add this object to the soup, so it has an id number
			if (soup != null) soup.Add(this);
			// UpdateMetadata sets entries through the soup, so it must run after soup.Add; without
			// a soup the setters throw.
			UpdateMetadata(path);
			// Size holds the length of the file on disk, so it stays the uncompressed length after
			// the stream is compressed.
			CompressFlate();
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings"), Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data) : base(data, Doc.kLib.kIndirectObjectMakeNames) {
			// must add this object to the soup, so it has an id number
			if (soup != null) soup.Add(this);
			// Raw bytes carry no file details, so no metadata is set here. Only compression is
			// applied.
			CompressFlate();
		}
		#endregion
		#region Public methods
		
		/// <summary>
		/// Test whether the two EmbeddedFiles are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other) {
			return base.Equals(other);
		}

		/// <summary>
		/// Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
		/// </summary>
		[Category("Settings"), Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path) {
			// A null path clears every metadata entry instead of reading a file.
			if (path == null) {
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
				return;
			}
			FileInfo fi = new FileInfo(path);
			// The unchecked cast wraps lengths over int.MaxValue. For example, a 3,221,225,472
			// byte file stores -1,073,741,824.
			Size = unchecked((int)fi.Length);
			CreationDate = fi.CreationTime;
			ModificationDate = fi.LastWriteTime;
			// FileInfo gives no checksum or Mac details, so these are cleared. Otherwise values
			// left from an earlier file would stay with the new data.
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResFork = null;
		}
		#endregion
		#region Public properties
				
		[Category("Settings"), Description("The subtype of the embedded file.")]
		public string Subtype { get { return GetNullableName(Doc.kLib.kFileEmbeddedGetSubtype); } set { SetNullableName(Doc.kLib.kFileEmbeddedSetSubtype, value); } }
				
		[Category("Settings"), Description("The size of the embedded file.")]
		public int? Size { get { return GetNullableInt(Doc.kLib.kFileEmbeddedGetEmbeddedSize); } set { SetNullableInt(Doc.kLib.kFileEmbeddedSetEmbeddedSize, value); } }
				
		[Category("Settings"), Description("The creation date of the embedded file.")]
		public DateTime? CreationDate { get { return GetNullableDateTime(Doc.kLib.kFileEmbeddedGetCreationDate); } set { SetNullableDateTime(Doc.kLib.kFileEmbeddedSetCreationDate, value); } }
				
		[Category("Settings"), Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate { get { return GetNullableDateTime(Doc.kLib.kFileEmbeddedGetModificationDate); } set { SetNullableDateTime(Doc.kLib.kFileEmbeddedSetModificationDate, value); } }
				
		[Category("Settings"), Description("The 16 byte checksum for the embedded file.")]
		public string Checksum { get { return GetNullableString(Doc.kLib.kFileEmbeddedGetChecksum); } set { SetNullableString(Doc.kLib.kFileEmbeddedSetChecksum, value); } }
				
		[Category("Settings"), Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType { get { return GetNullableInt(Doc.kLib.kFileEmbeddedGetMacType); } set { SetNullableInt(Doc.kLib.kFileEmbeddedSetMacType, value); } }
				
		[Category("Settings"), Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator { get { return  GetNullableInt(Doc.kLib.kFileEmbeddedGetMacCreator); } set { SetNullableInt(Doc.kLib.kFileEmbeddedSetMacCreator, value); } }
				
		[Category("Settings"), Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork { get { return GetIndirectObject(Doc.kLib.kFileEmbeddedGetMacResFork) as StreamObject; } set { SetIndirectObject(Doc.kLib.kFileEmbeddedSetMacResFork, value); } }
				
		#endregion
	}
	#endregion
}
