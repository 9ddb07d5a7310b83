using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using System.ComponentModel;
using IO = System.IO;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.
    /// </summary>
    [Category("Component")]
    [Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
    public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile>
    {
        internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }

        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [Category("Settings")]
        [Description("StreamObject constructor.")]
        public EmbeddedFile(ObjectSoup soup) : base("EmbeddedFile")
        {
            if (soup != null) soup.Add(this);
        }


        /// <summary>
        /// EmbeddedFile constructor.
        /// </summary>
        [Category("Settings")]
        [Description("EmbeddedFile constructor.")]
        public EmbeddedFile(ObjectSoup soup, string path) : base(path, "EmbeddedFile")
        {
            // The stream must be added to the soup before UpdateMetadata runs, because the
            // metadata setters need it.
            if (soup != null) soup.Add(this);
            UpdateMetadata(path);
            // Compression runs last, after the data and metadata are in place.
            CompressFlate();
        }

        /// <summary>
        /// EmbeddedFile constructor.
        /// </summary>
        [Category("Settings")]
        [Description("EmbeddedFile constructor.")]
        public EmbeddedFile(ObjectSoup soup, byte[] data) : base(data, "EmbeddedFile")
        {
            if (soup != null) soup.Add(this);
            CompressFlate();
        }

        /// <summary>
        /// Test whether the two EmbeddedFiles are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two EmbeddedFiles are the same.")]
        public bool Equals(EmbeddedFile other) => base.Equals(other);

        /// <summary>
        /// Update properties like the ModificationDate, CreationDate and Size to reflect the file values.
        /// The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
        /// </summary>
        [Category("Settings")]
        [Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
        public void UpdateMetadata(string path) 
        {
            // A null path clears every metadata entry rather than throwing.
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
            IO.FileInfo fi = new IO.FileInfo(path);
            // The length is cast to int, so a file larger than int.MaxValue bytes overflows to a
            // wrong Size value.
            Size = (int)fi.Length;
            // Both dates are local times from FileInfo. For a missing file FileInfo reports a
            // length error before reaching this line.
            CreationDate = fi.CreationTime;
            ModificationDate = fi.LastWriteTime;
            // Checksum and the Mac entries are cleared so that no values from an earlier file
            // remain.
            Checksum = null;
            MacType = null;
            MacCreator = null;
            MacResFork = null;
        }
            
        // Params
        // --------------------------------------------------------------
        /// <summary>
        /// The subtype of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The subtype of the embedded file.")]
        public string Subtype 
        { 
            get { return GetNullableName("Subtype"); } 
            set { SetNullableName("Subtype", value); } 
        }

        /// <summary>
        /// The size of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The size of the embedded file.")]
        public int? Size 
        { 
            get { return GetNullableInt("Size"); } 
            set { SetNullableInt("Size", value); } 
        }

        /// <summary>
        /// The creation date of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The creation date of the embedded file.")]
        public DateTime? CreationDate 
        { 
            get { return GetNullableDateTime("CreationDate"); } 
            set { SetNullableDateTime("CreationDate", value); } 
        }

        /// <summary>
        /// The modification date of the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The modification date of the embedded file.")]
        public DateTime? ModificationDate 
        { 
            // The property is named ModificationDate but is stored under the PDF key ModDate.
            get { return GetNullableDateTime("ModDate"); } 
            set { SetNullableDateTime("ModDate", value); } 
        }

        /// <summary>
        /// The 16 byte checksum for the embedded file.
        /// </summary>
        [Category("Settings")]
        [Description("The 16 byte checksum for the embedded file.")]
        public string Checksum 
        { 
            // This is stored under the key CheckSum with a capital S.
            get { return GetNullableString("CheckSum"); } 
            set { SetNullableString("CheckSum", value); } 
        }

        /// <summary>
        /// The Macintosh file type - a four char code represented as an integer.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh file type - a four char code represented as an integer.")]
        public int? MacType 
        { 
            // The dotted key addresses Subtype inside the nested Mac dictionary.
            get { return GetNullableInt("Mac.Subtype"); } 
            set { SetNullableInt("Mac.Subtype", value); } 
        }

        /// <summary>
        /// The Macintosh file creator - a four char code represented as an integer.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh file creator - a four char code represented as an integer.")]
        public int? MacCreator 
        { 
            get { return GetNullableInt("Mac.Creator"); } 
            set { SetNullableInt("Mac.Creator", value); } 
        }

        /// <summary>
        /// The Macintosh resource forks stream for this file.
        /// </summary>
        [Category("Settings")]
        [Description("The Macintosh resource forks stream for this file.")]
        public StreamObject MacResFork 
        { 
            get { return GetIndirectObject("Mac.ResFork") as StreamObject; } 
            // The resource fork is stored as an indirect reference, not inline.
            set { SetIndirectObject("Mac.ResFork", value); } 
        }

    }
}
