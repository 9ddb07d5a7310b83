using System;
using ColModel = System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using System.IO;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A class representing a file stream embedded inside a PDF document. However it is primarily related to file data.
	/// </summary>
    [ColModel.Category("Component")]
    [ColModel.Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile>
	{
		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) 
		{}
		/// <summary>
		/// Wraps an object already in the soup by its id rather than creating a new stream.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup)
			: base(soup.GetObjectPtr(id), soup) {}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
        [ColModel.Category("Settings")]
        [ColModel.Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup)
			: base(AtomResourceNames.kEmbeddedFile)
		{
			if (soup != null) { soup.Add(this); }
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
		/// <param name="path">The path to the data file.</param>
        [ColModel.Category("Settings")]
        [ColModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path) 
			: base (path,AtomResourceNames.kEmbeddedFile)
		{
			// The object is added to the soup before UpdateMetadata, which requires the file to be
			// part of an ObjectSoup.
			if (soup != null) { soup.Add(this); }
			// Metadata is read from the file on disk before compression, so Size is the file
			// length, not the stored length.
			this.UpdateMetadata(path);
			this.CompressFlate();
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
		/// <param name="data">The binary data - a verbatim copy will be made.</param>
        [ColModel.Category("Settings")]
        [ColModel.Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data) 
			: base (data,AtomResourceNames.kEmbeddedFile)
		{
			if (soup != null) { soup.Add(this); }
			// No path is available here, so Size and dates stay unset unless UpdateMetadata is
			// called.
			this.CompressFlate();
		}

		/// <summary>
		/// Test whether the two EmbeddedFiles are the same. 
		/// </summary>
		/// <param name="other">The EmbeddedFile to compare against.</param>
		/// <returns>True if the 2 objects are the same.</returns>
        [ColModel.Category("Settings")]
        [ColModel.Description("Test whether the two EmbeddedFiles are the same.")]
        public bool Equals(EmbeddedFile other)
        {
            return base.Equals(other);
        }


		/// <summary>
		/// Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
		/// </summary>
		/// <param name="path">The path to the file to be embedded.</param>
        [ColModel.Category("Settings")]
        [ColModel.Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path)
		{
			// A null path clears every metadata entry rather than leaving old values in place.
			if (path == null)
			{
				this.Size = null;
				this.CreationDate = null;
				this.ModificationDate = null;
				this.Checksum = null;
				this.MacType = null;
				this.MacCreator = null;
				this.MacResFork = null;
				return;
			}
			FileInfo info = new FileInfo(path);
			// Length is a long, cast to int for the S entry.
			this.Size = (int)info.Length;
			// Local times from the file system, matching the local-time note on the date
			// properties.
			this.CreationDate = info.CreationTime;
			this.ModificationDate = info.LastWriteTime;
			// The checksum and Mac entries are cleared, so they never describe an earlier file's
			// data.
			this.Checksum = null;
			this.MacType = null;
			this.MacCreator = null;
			this.MacResFork = null;
		}

		/// <summary>
		/// Optionally holds additional information about the embedded file - for example the PDF version added in.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The subtype of the embedded file.")]
		public string Subtype 
		{
			get { return this.GetNullableName(AtomResourceNames.kSubtype);}
			set { this.SetNullableName(AtomResourceNames.kSubtype,value);}
		}

		/// <summary>
		/// Optionally holds the size of the embedded file in bytes.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The size of the embedded file.")]
		public int? Size
		{
			// Returns null when the S entry is absent.
			get { return this.GetNullableInt(AtomResourceNames.kS);}
			set { this.SetNullableInt(AtomResourceNames.kS,value);}
		}

		/// <summary>
		/// Optionally holds the date and time in local time when the embedded file was created.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The creation date of the embedded file.")]
		public DateTime? CreationDate
		{
			get { return this.GetNullableDateTime(AtomResourceNames.kCreationDate);}
			set { this.SetNullableDateTime(AtomResourceNames.kCreationDate,value);}
		}

		/// <summary>
		/// Optionally holds the date and time in local time when the embedded file was last modified.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate
		{
			get { return this.GetNullableDateTime(AtomResourceNames.kModDate);}
			set { this.SetNullableDateTime(AtomResourceNames.kModDate,value);}
		}

		/// <summary>
		/// Optionally holds a 16 byte checksum of the embedded file data. These bytes are represented in the PDF document as hexidecimal.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The 16 byte checksum for the embedded file.")]
		public string Checksum
		{
            get { return this.GetNullableString(AtomResourceNames.kChecksum); }
            set { this.SetNullableString(AtomResourceNames.kChecksum, value); }
		}

		/// <summary>
		/// Optionally holds the encoded four-character Macintosh file type.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType
		{
			get { return this.GetNullableInt("Mac.Subtype");}
			set { this.SetNullableInt("Mac.Subtype",value);}
		}

		/// <summary>
		/// Optionally holds the encoded four-character Macintosh file creator.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator
		{
			get { return this.GetNullableInt(AtomResourceNames.kCreator);}
			set { this.SetNullableInt(AtomResourceNames.kCreator,value);}
		}

		/// <summary>
		/// Optionally holds a stream containing the Macintosh resource fork of the embedded file.
		/// </summary>
        [ColModel.Category("Settings")]
        [ColModel.Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork
		{
			// Returns null both when the entry is absent and when it is not a stream.
			get { return this.GetIndirectObject(AtomResourceNames.kResourceFork) as StreamObject;}
			set { this.SetIndirectObject(AtomResourceNames.kResourceFork,value);}
		}
	}
}
