using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.
	/// </summary>
	[Category("Component")]
	[Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile>
	{
		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup)
		{
		}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup) : base(am.bkj(1512979251))
		{
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings")]
		[Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path) : base(path, am.bkj(1512979251))
		{
			// The object is added to the soup before UpdateMetadata, since the summary requires
			// soup membership for that call; with a null soup the metadata update may therefore
			// throw.
			if (soup != null)
			{
				soup.Add(this);
			}
			UpdateMetadata(path);
			// The data is compressed only after the metadata is set, so Size is taken from the
			// file on disk, not from the compressed stream.
			CompressFlate();
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings")]
		[Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data) : base(data, am.bkj(1512979251))
		{
			if (soup != null)
			{
				soup.Add(this);
			}
			// No metadata is set for raw data, so Size and the dates stay unset unless
			// UpdateMetadata is called.
			CompressFlate();
		}

		/// <summary>
		/// Test whether the two EmbeddedFiles are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
		/// </summary>
		[Category("Settings")]
		[Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path)
		{
			// A null path clears every metadata entry instead of throwing.
			if (path == null)
			{
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
				return;
			}
			FileInfo fileInfo = new FileInfo(path);
			// The cast to int wraps silently for files of 2 GB or more, so Size is only meaningful
			// below int.MaxValue bytes.
			Size = (int)fileInfo.Length;
			// CreationTime and LastWriteTime are local times, not UTC.
			CreationDate = fileInfo.CreationTime;
			ModificationDate = fileInfo.LastWriteTime;
			// Checksum and the Macintosh details cannot be derived from FileInfo, so they are
			// cleared rather than left describing an earlier file.
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResFork = null;
		}

		/// <summary>
		/// The subtype of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The subtype of the embedded file.")]
		public string Subtype
		{
			get
			{
				return GetNullableName(am.bkj(1512979206));
			}
			set
			{
				SetNullableName(am.bkj(1512979206), value);
			}
		}

		/// <summary>
		/// The size of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The size of the embedded file.")]
		public int? Size
		{
			get
			{
				return GetNullableInt(am.bkj(1512979217));
			}
			set
			{
				SetNullableInt(am.bkj(1512979217), value);
			}
		}

		/// <summary>
		/// The creation date of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The creation date of the embedded file.")]
		public DateTime? CreationDate
		{
			get
			{
				return GetNullableDateTime(am.bkj(1512978661));
			}
			set
			{
				SetNullableDateTime(am.bkj(1512978661), value);
			}
		}

		/// <summary>
		/// The modification date of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate
		{
			get
			{
				return GetNullableDateTime(am.bkj(1512978625));
			}
			set
			{
				SetNullableDateTime(am.bkj(1512978625), value);
			}
		}

		/// <summary>
		/// The 16 byte checksum for the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The 16 byte checksum for the embedded file.")]
		public string Checksum
		{
			get
			{
				return GetNullableString(am.bkj(1512978600));
			}
			set
			{
				SetNullableString(am.bkj(1512978600), value);
			}
		}

		/// <summary>
		/// The Macintosh file type - a four char code represented as an integer.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType
		{
			get
			{
				return GetNullableInt(am.bkj(1512978608));
			}
			set
			{
				SetNullableInt(am.bkj(1512978608), value);
			}
		}

		/// <summary>
		/// The Macintosh file creator - a four char code represented as an integer.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator
		{
			get
			{
				return GetNullableInt(am.bkj(1512978588));
			}
			set
			{
				SetNullableInt(am.bkj(1512978588), value);
			}
		}

		/// <summary>
		/// The Macintosh resource forks stream for this file.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork
		{
			// Returns null when the entry is missing or does not refer to a stream.
			get
			{
				return GetIndirectObject(am.bkj(1512978552)) as StreamObject;
			}
			set
			{
				SetIndirectObject(am.bkj(1512978552), value);
			}
		}
	}
}
