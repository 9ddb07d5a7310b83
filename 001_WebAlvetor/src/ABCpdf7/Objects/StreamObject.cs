namespace WebAlvetor.ABCpdf7.Objects
{
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Internal;
    using System;

    /// <summary>
    ///  <para>
    /// 		A PDF data stream. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Component")]
    [global::System.ComponentModel.Description("A PDF data stream.")]
    public class StreamObject : IndirectObject
    {
        /// <summary>
        /// A new wrapper is built on every access rather than cached, so each call sees the current
        /// state of the underlying indirect object.
        /// </summary>
        internal NStreamObject mStreamObj { get { return new NStreamObject(mIndirectObject); } }

        /// <summary>
        ///  <para>
        /// 		The number of bytes of encoded stream data. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The number of bytes of encoded stream data.")]
        public int Length { get { return XUtils.KeepAlive(this, mStreamObj.Length); } }

        /// <summary>
        ///  <para>
        /// 		Whether the stream data is compressed or otherwise encoded. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Whether the stream data is compressed or otherwise encoded.")]
        public bool Compressed { get { return XUtils.KeepAlive(this, mStreamObj.Compressed); } }

        /// <summary>
        ///  <para>
        /// 		The primary compression type. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The primary compression type.")]
        public CompressionType Compression
        {
            get
            {
                // The native layer reports the compression as a raw integer.
                Int32 retVal;
                retVal = this.mStreamObj.Compression;
                // Keeps this wrapper reachable until the native read has finished, so a finalizer
                // cannot release the underlying object mid-call.
                GC.KeepAlive(this);
                // Values outside the CompressionType enum map to Unknown rather than producing an
                // undefined enum value for callers.
                if (!global::System.Enum.IsDefined(typeof(CompressionType), retVal)) 
                    return CompressionType.Unknown;
                else
                    return (CompressionType)retVal;
            }
        }

        /// <summary>
        ///  <para>
        /// 		Get the raw binary content of the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Get the raw binary content of the stream.")]
        public Byte[] GetData() { return XUtils.KeepAlive(this, mStreamObj.GetData()); }

        /// <summary>
        ///  <para>
        /// 		Set the raw binary content of the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public virtual void SetData(Byte[] value)
        {
            // Virtual so subclasses can intercept writes; SetFile and the data constructors route
            // through this method and so pick up any override.
            this.mStreamObj.SetData(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        ///  <para>
        /// 		Set the raw binary content of the stream from data embedded in a file. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Set the raw binary content of the stream from data embedded in a file.")]
        public void SetFile(String path) {
            Byte[] data;
            // Library exceptions pass through unchanged; any other failure from reading the file
            // is converted to a PDFException, so callers only need to catch one exception type.
            try { data = FileUtils.ReadDataFromFile(path); } catch (PDFException) { throw; } catch (Exception e) {
                throw PDFException.Transcode(e, false);
            }
            // The data is read in full before it is assigned, so a failed read leaves the existing
            // stream content untouched.
            this.SetData(data);
        }

        /// <summary>
        ///  <para>
        /// 		Get the raw content of the stream as a string. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Get the raw content of the stream as a string.")]
        public String GetText() { return XUtils.KeepAlive(this, mStreamObj.GetText()); }

        /// <summary>
        ///  <para>
        /// 		Set the raw content of the stream as a string. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Set the raw content of the stream as a string.")]
        public void SetText(String value)
        {
            this.mStreamObj.SetText(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        ///  <para>
        /// 		Compress the data in the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Compress the data in the stream.")]
        public void Compress()
        {
            this.mStreamObj.Compress();
            GC.KeepAlive(this);
        }

        /// <summary>
        ///  <para>
        /// 		Decompress the data in the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Decompress the data in the stream.")]
        public Boolean Decompress() { return XUtils.KeepAlive(this, mStreamObj.Decompress()); }

        /// <summary>
        ///  <para>
        /// 		Clear the data and compression settings for the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Clear the data and compression settings for the stream.")]
        public void ClearData()
        {
            this.mStreamObj.ClearData();
            GC.KeepAlive(this);
        }

        /// <summary>
        ///  <para>
        /// 		Clear the cached, decompressed data for the stream. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Clear the cached, decompressed data for the stream.")]
        public void ClearCachedDecompressed()
        {
            // Acts on the indirect object directly; only the cached decoded copy is dropped, not
            // the encoded stream data.
            this.mIndirectObject.ClearStreamRawData();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps an existing native object that already belongs to the given soup.
        /// </summary>
        internal StreamObject(NIndirectObject inIndirectObject,
            ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// The type name is inserted into the dictionary unescaped, so it must be a bare PDF name
        /// with no delimiters or spaces.
        /// </summary>
        internal StreamObject(String type) : base("<</Type/" + type + ">>stream")
        {
        }

        internal StreamObject(String path, String type) : base("<</Type/" + type + ">>stream")
        {
            // Runs after the base constructor has built the stream, so the file data replaces the
            // empty body.
            SetFile(path);
        }

        internal StreamObject(byte[] data, String type) : base("<</Type/" + type + ">>stream")
        {
            SetData(data);
        }

        /// <summary>
        ///  <para>
        /// 		StreamObject constructor. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup) : base("<<>>stream")
        {
            // A null soup leaves the stream detached; the caller must add it to a soup before it
            // becomes part of a document.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        ///  <para>
        /// 		StreamObject constructor. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, String path) : base("<<>>stream")
        {
            // The file is loaded before the object joins the soup, so a failed read throws before
            // the soup is changed.
            SetFile(path);
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        ///  <para>
        /// 		StreamObject constructor. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, Byte[] data) : base("<<>>stream")
        {
            // As with the path constructor, the data is set first and the object is only added to
            // the soup afterwards.
            SetData(data);
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// Turns object IDs into typed wrappers using the shared generic helper.
        /// </summary>
        internal static StreamObject[] MakeArray(Int32[] inIDs,
            ObjectSoup inObjects)
        {
            return MakeArray<StreamObject>(inIDs, inObjects);
        }
    }
}
