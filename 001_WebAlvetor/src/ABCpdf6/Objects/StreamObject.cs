using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
    /// <summary>
    /// PDF objects which have associated binary data.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Stream objects may contain any binary data, although text
    ///   content is common. The decoded/decompressed length of the
    ///   data may be accessed with the <see cref="Length"/> property.
    ///   The entire block of raw data may be accessed with the
    ///   <see cref="GetData"/> and <see cref="SetData"/> methods
    ///   or through the <see cref="GetText"/> and <see cref="SetText"/>
    ///   methods if ASCII content is expected.
    /// </para>
    /// <para>
    ///   The raw data in the stream may be optionally encoded when it
    ///   is saved. The <see cref="Compress"/> method applies the best
    ///   kind of encoding automatically. The <see cref="Decompress"/>
    ///   method may be used to correct the encoding after importing a
    ///   document. The encoding type may be accessed via the <see cref="Compressed"/>
    ///   or <see cref="Compression"/> properties. These properties are useful
    ///   for editing streams without loss of quality and detecting
    ///   when the encoding type will require manual decoding.
    /// </para>
    /// </remarks>
    [Description("A PDF data stream.")]
    [Category("Component")]
    public class StreamObject : IndirectObject {
        /// <exclude/>
        internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }

        /// <exclude/>
        internal StreamObject(string type) : base("<</Type /" + type + ">>") { }

        /// <exclude/>
        internal StreamObject(string path, string type) : this(type) {
            // A file path is loaded through SetData, so subclass overrides apply.
            SetFile(path);
        }

        /// <exclude/>
        internal StreamObject(byte[] data, string type) : this(type) {
            // The data goes through virtual SetData.
            SetData(data);
        }

        /// <summary>
        /// Allocate a new StreamObject.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   If a soup is supplied the new stream object is added to it.
        /// </para>
        /// </remarks>
        /// <seealso cref="IndirectObject.Clone"/>
        /// <seealso cref="ObjectSoup.Add(IndirectObject)"/>
        /// <param name="soup">The ObjectSoup containing the new object.</param>
        [Description("StreamObject constructor.")]
        [Category("Settings")]
        public StreamObject(ObjectSoup soup) : base("<</Type /Stream>>") {
            // A null soup leaves the object unattached.
            if (soup != null) {
                soup.Add(this);
            }
        }

        /// <summary>
        /// Allocate a new StreamObject initialized with data from a file.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   If a soup is supplied the new stream object is added to it.
        /// </para>
        /// </remarks>
        /// <seealso cref="IndirectObject.Clone"/>
        /// <seealso cref="ObjectSoup.Add(IndirectObject)"/>
        /// <param name="soup">The ObjectSoup containing the new object.</param>
        /// <param name="path">The path to a file containing the initial stream data.</param>
        [Description("StreamObject constructor.")]
        [Category("Settings")]
        public StreamObject(ObjectSoup soup, string path) : this("Stream") {
            // Data is loaded before the object is added, so a failed read adds nothing to the
            // soup.
            SetFile(path);
            if (soup != null) {
                soup.Add(this);
            }
        }

        /// <summary>
        /// Allocate a new StreamObject initialized with some data.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   If a soup is supplied the new stream object is added to it.
        /// </para>
        /// </remarks>
        /// <seealso cref="IndirectObject.Clone"/>
        /// <seealso cref="ObjectSoup.Add(IndirectObject)"/>
        /// <param name="soup">The ObjectSoup containing the new object.</param>
        /// <param name="data">The initial data for the stream.</param>
        [Description("StreamObject constructor.")]
        [Category("Settings")]
        public StreamObject(ObjectSoup soup, byte[] data) : this("Stream") {
            // Data is set before the object is added to the soup.
            SetData(data);
            if (soup != null) {
                soup.Add(this);
            }
        }

        /// <exclude/>
        internal NStreamObject mStreamObj {
            get {
                // A new native wrapper is created on every access.
                return new NStreamObject(mIndirectObject);
            }
        }

        /// <summary>
        /// Get the length of the encoded data in the stream.
        /// </summary>
        [Description("The number of bytes of encoded stream data.")]
        [Category("Settings")]
        public int Length {
            get {
                // The length is of the encoded data, not the decoded data.
                return XUtils.KeepAlive(this, mStreamObj.Length);
            }
        }

        /// <summary>
        /// Determine whether the data in the stream is compressed.
        /// </summary>
        [Description("Whether the stream data is compressed or otherwise encoded.")]
        [Category("Settings")]
        public bool Compressed {
            get {
                return XUtils.KeepAlive(this, mStreamObj.Compressed);
            }
        }

        /// <summary>
        /// Determine the method used to compress the data in the stream.
        /// </summary>
        /// <seealso cref="CompressionType">StreamObject.CompressionType</seealso>
        /// <seealso cref="Compressed"/>
        [Description("The primary compression type.")]
        [Category("Settings")]
        public CompressionType Compression {
            get {
                // The raw native code is read before the liveness guard.
                int ret = mStreamObj.Compression;
                GC.KeepAlive(this);
                // Codes outside the enum map to Unknown rather than producing an undefined enum
                // value.
                if (!Enum.IsDefined(typeof(CompressionType), ret)) {
                    return CompressionType.Unknown;
                }
                return (CompressionType)ret;
            }
        }

        /// <summary>
        /// Gets the raw binary data in the current stream object.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="SetText">StreamObject.SetText</seealso>
        /// <seealso cref="SetData">StreamObject.SetData</seealso>
        /// <seealso cref="GetText">StreamObject.GetText</seealso>
        /// <example>
        /// <code>
        /// <![CDATA[theStrm.SetData(theStrm.GetData());]]>
        /// </code>
        /// </example>
        [Description("Get the raw binary content of the stream.")]
        [Category("Settings")]
        public byte[] GetData() {
            return XUtils.KeepAlive(this, mStreamObj.GetData());
        }

        /// <summary>
        /// Sets the raw binary data in the current stream object.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="SetText">StreamObject.SetText</seealso>
        /// <seealso cref="GetText">StreamObject.GetText</seealso>
        /// <seealso cref="GetData"/>
        /// <example>
        /// <code>
        /// <![CDATA[theStrm.SetData(System.Text.Encoding.ASCII.GetBytes("Brand new, whole stream data."));]]>
        /// </code>
        /// </example>
        [Description("Set the raw binary content of the stream.")]
        [Category("Settings")]
        public virtual void SetData(byte[] value) {
            mStreamObj.SetData(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the content of the current stream from a file.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="SetData">StreamObject.SetData</seealso>
        /// <seealso cref="GetData"/>
        [Description("Set the raw binary content of the stream from data embedded in a file.")]
        [Category("Settings")]
        public void SetFile(string path) {
            byte[] dat;
            try {
                // File errors become PDFExceptions; library errors pass through unchanged.
                dat = FileUtils.ReadDataFromFile(path);
            } catch (PDFException) {
                throw;
            } catch (Exception ex) {
                throw PDFException.Transcode(ex, false);
            }
            SetData(dat);
        }

        /// <summary>
        /// Gets the raw data in the current stream as a string.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="SetText">StreamObject.SetText</seealso>
        /// <seealso cref="SetData">StreamObject.SetData</seealso>
        /// <seealso cref="GetData">StreamObject.GetData</seealso>
        /// <example>
        /// <code>
        /// <![CDATA[theStrm.SetText(theStrm.GetText());]]>
        /// </code>
        /// </example>
        [Description("Get the raw content of the stream as a string.")]
        [Category("Settings")]
        public string GetText() {
            return XUtils.KeepAlive(this, mStreamObj.GetText());
        }

        /// <summary>
        /// Sets the raw data of the current stream from a string.
        /// </summary>
        /// <seealso cref="SetData">StreamObject.SetData</seealso>
        /// <seealso cref="GetData">StreamObject.GetData</seealso>
        /// <seealso cref="GetText">StreamObject.GetText</seealso>
        /// <example>
        /// <code>
        /// <![CDATA[theStrm.SetText("Brand new, whole stream data.");]]>
        /// </code>
        /// </example>
        [Description("Set the raw content of the stream as a string.")]
        [Category("Settings")]
        public void SetText(string value) {
            mStreamObj.SetText(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Compresses the binary data in the current stream.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="Compressed"/>
        /// <seealso cref="CompressionType">StreamObject.CompressionType</seealso>
        [Description("Compress the data in the stream.")]
        [Category("Settings")]
        public void Compress() {
            mStreamObj.Compress();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Decompresses the binary data in the current stream.
        /// </summary>
        /// <seealso cref="Length"/>
        /// <seealso cref="Compressed"/>
        /// <seealso cref="CompressionType">StreamObject.CompressionType</seealso>
        [Description("Decompress the data in the stream.")]
        [Category("Settings")]
        public bool Decompress() {
            return XUtils.KeepAlive(this, mStreamObj.Decompress());
        }

        /// <summary>
        /// Removes any stream data or extra data from the current stream.
        /// </summary>
        [Description("Clear the data and compression settings for the stream.")]
        [Category("Settings")]
        public void ClearData() {
            mStreamObj.ClearData();
            GC.KeepAlive(this);
        }

        /// <exclude/>
        internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
            // Wraps each object ID in the soup as a StreamObject.
            return MakeArray<StreamObject>(inIDs, inObjects);
        }
    }
}
