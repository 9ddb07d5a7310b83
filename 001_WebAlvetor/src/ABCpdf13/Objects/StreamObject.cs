using System;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf13.Objects 
{
    /// <summary>
    /// A PDF data stream.
    /// </summary>
	[Category("Component"), Description("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
			{}
		/// <summary>
		/// These internal constructors build the object's dictionary from the given type before any
		/// data is set.
		/// </summary>
		internal StreamObject(String type) : base(Internal.MibConfig.bkj(1512974706) + type + Internal.MibConfig.bkj(1512974658))
			{}
		internal StreamObject(string path, String type) : base(Internal.MibConfig.bkj(1512974706) + type + Internal.MibConfig.bkj(1512974658))
			{SetFile(path);}
		internal StreamObject(byte[] data, String type) : base(Internal.MibConfig.bkj(1512974706) + type + Internal.MibConfig.bkj(1512974658))
			{SetData(data);}
        /// <summary>
        /// StreamObject constructor.
        /// </summary>
		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup) : base(Internal.MibConfig.bkj(1512974632))
		{
			// A null soup is allowed; the stream is then created without being added to any soup.
			if (soup != null)
			{
				soup.Add(this);
			}
		}
        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [Category("Settings"), Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, String path) : base(Internal.MibConfig.bkj(1512974632))
		{
			// The data is loaded before the object is added to the soup.
			SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}
        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [Category("Settings"), Description("StreamObject constructor.")]
        public StreamObject(ObjectSoup soup, byte[] data) : base(Internal.MibConfig.bkj(1512974632))
		{
			SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

        /// <summary>
        /// Test whether the two StreamObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two StreamObjects are the same.")]
        public bool Equals(StreamObject other)
        {
            return base.Equals(other);
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj
		{
			get {
				// A new wrapper is made on every access and holds no state of its own.
				return new NStreamObject(mIndirectObject);
			}
		}

        /// <summary>
        /// The number of bytes of encoded stream data.
        /// </summary>
        [Category("Settings"), Description("The number of bytes of encoded stream data.")]
        public int Length
        {
            get {
                // KeepAlive stops this object being collected while the call underneath is still
                // running.
                return KeepAlive(this, mStreamObj.Length);
            }
        }
        /// <summary>
        /// Whether the stream data is compressed or otherwise encoded.
        /// </summary>
        [Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")]
        public bool Compressed
        {
            get {
                return KeepAlive(this, mStreamObj.Compressed);
            }
        }
        /// <summary>
        /// The primary compression type.
        /// </summary>
        [Category("Settings"), Description("The primary compression type.")]
        public CompressionType Compression
        {
            get {
                int v = mStreamObj.Compression;
                GC.KeepAlive(this);
                // Codes that are not members of the enumeration are reported as Unknown rather
                // than cast.
                return Enum.IsDefined(typeof(CompressionType), v) ? (CompressionType)v : CompressionType.Unknown;
            }
        }

        /// <summary>
        /// All compression types, ordered in terms of the complete decompression sequence required for the stream.
        /// </summary>
        [Category("Settings"), Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
        public CompressionType[] Compressions
        {
            get {
                byte[] vs = mStreamObj.Compressions;
                GC.KeepAlive(this);
                CompressionType[] res = new CompressionType[vs.Length];
                for (int ii = 0; ii < vs.Length; ++ii)
                {
                    // Unlike Compression, these values are cast without checking, so codes that
                    // are not defined pass through as unnamed enumeration values.
                    res[ii] = (CompressionType)vs[ii];
                }
                return res;
            }
        }

        /// <summary>
        /// Get the raw binary content of the stream. For the decompressed bytes call method <see cref="GetData(bool)"/>
        /// </summary>
        /// <returns>the (raw, possibly compressed) stream content as a byte array</returns>
        [Category("Settings"), Description("Get the raw binary content of the stream.")]
        public Byte[] GetData()
        {
            return KeepAlive(this, mStreamObj.GetData());
        }

        /// <summary>
        /// Get the possibly decompressed binary content of the stream as a byte array.
        /// </summary>
        /// <param name="decompressed">true to get the decompressed content, false to get the raw (possibly compressed) content</param>
        /// <returns>the possibly decompressed stream content as a byte array</returns>
        [Category("Settings"), Description("Get the decompressed binary content of the stream as a byte array.")]
        public Byte[] GetData(bool decompressed)
        {
            if (!decompressed)
            {
                return GetData();
            }
            // The first call only measures the size; the second copies into a buffer of that size.
            int noRead = CopyDecompressedData();
            Byte[] res = new Byte[noRead];
            CopyDecompressedData(res, 0, noRead);
            // The cached decompressed data is cleared after copying, so each call to this method
            // decompresses again.
            ClearCachedDecompressed();
            return res;
        }

        /// <summary>
        /// Copy the (possibly partially) decompressed binary content of the stream into the destination.
        /// </summary>
        /// <param name="destination">An existing buffer to fill. When not specified, or null is used, just report how much data to expect.</param>
        /// <param name="startIndex">A position to start filling the destination from, zero based.</param>
        /// <param name="maxLength">Number of bytes to read. The default value should read the whole decompressed stream.</param>
        /// <returns>The number of copied bytes into the given buffer, or the number of available bytes when the buffer is not specified.</returns>
        [Category("Settings"), Description("Copy the decompressed binary content of the stream into a byte array.")]
        public int CopyDecompressedData(Byte[] destination = null, int startIndex = 0, int maxLength = int.MaxValue)
        {
			// Passing false asks for decompressed data, which is also left in a cache that
			// ClearCachedDecompressed releases.
			using (DecompressedStream ds = GetStreamRawData(false))
			{
				if (ds == null)
				{
					throw new ArgumentException(Internal.MibConfig.bkj(1512974477) + (ID) + Internal.MibConfig.bkj(1512971238));
				}
				// A null data pointer is treated as zero bytes whatever the reported size is.
				uint size = (ds.Data == IntPtr.Zero ? 0 : ds.Size);
				// Sizes above int.MaxValue cannot be held in a .NET byte array, so they are
				// rejected.
				if (size > int.MaxValue)
				{
					throw new ArgumentException(Internal.MibConfig.bkj(1512974439) + (ID) + Internal.MibConfig.bkj(1512974452));
				}
				// The result is the smaller of the stream size and maxLength; startIndex does not
				// reduce it, so the destination must have room from startIndex onward.
				int availableSize = Math.Min((int)size, maxLength);
				// With a null destination nothing is copied and only the size is returned.
				if (size > 0 && destination != null)
				{
                    SafeUtils.Marshal_Copy(ds.Data, destination, startIndex, availableSize);
				}
				return availableSize;
			}
		}

        /// <summary>
        /// Set the raw binary content of the stream from data held in another StreamObject.
        /// </summary>
        /// <param name="value">The stream object to read the data from.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream from data held in another StreamObject.")]
        public virtual void SetData(StreamObject value)
        {
            mStreamObj.CopyData(value.mStreamObj);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        /// <param name="value">The bytes of data to set.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] value)
        {
            mStreamObj.SetData(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        /// <param name="buffer">A byte array containing the data.</param>
        /// <param name="index">An offset into the byte array.</param>
        /// <param name="count">A number of bytes to copy from the buffer, starting at the offset index.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, int index, int count)
        {
            mStreamObj.SetData(buffer, index, count);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        /// <param name="buffer">A byte array containing the data.</param>
        /// <param name="clearFirst">When true, ClearData is called first.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, bool clearFirst)
        {
            // Without clearFirst, the data is written over the current contents, and whether the
            // compression settings are kept depends on the underlying object.
            if (clearFirst)
            {
                ClearData();
            }
            SetData(buffer);
        }

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        /// <param name="buffer">A byte array containing the data.</param>
        /// <param name="index">A section of the buffer to write from.</param>
        /// <param name="count">A section of the buffer to write from.</param>
        /// <param name="clearFirst">When true, ClearData is called first.</param>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
        public virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
        {
            if (clearFirst)
            {
                ClearData();
            }
            SetData(buffer, index, count);
        }
        
        internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
        {
            mStreamObj.CopyDataTo(dataIndex, value, index, count);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the raw binary content of the stream from data embedded in a file.
        /// </summary>
        /// <param name="path">A file path from which to load the data. (The application must have file system permissions to access this file.)</param>
        [Category("Settings"), Description("Set the raw binary content of the stream from data embedded in a file.")]
        public void SetFile(String path)
        {
            byte[] bits;
            try 
            {
                // PDFException is rethrown unchanged, and any other failure while reading the file
                // is converted to a PDFException.
                bits = FileUtils.ReadDataFromFile(path);
            } 
            catch (PDFException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw PDFException.Transcode(ex, false);
            }
            SetData(bits);
        }

        /// <summary>
        /// Get the raw content of the stream as a string.
        /// </summary>
        [Category("Settings"), Description("Get the raw content of the stream as a string.")]
        public String GetText()
        {
            return KeepAlive(this, mStreamObj.GetText());
        }

        /// <summary>
        /// Set the raw content of the stream as a string.
        /// </summary>
        [Category("Settings"), Description("Set the raw content of the stream as a string.")]
        public void SetText(String value)
        {
            mStreamObj.SetText(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Compress the data in the stream.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream.")]
        public void Compress()
        {
            mStreamObj.Compress();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Compress the data in the stream using Flate compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using Flate compression.")]
        public bool CompressFlate()
        {
            // A level of -1 leaves the compression level to the underlying call.
            return CompressFlate(false, -1);
        }
        /// <summary>
        /// Compress the data in the stream using Flate compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using Flate compression.")]
        public bool CompressFlate(bool force)
        {
            return CompressFlate(force, -1);
        }

        internal bool CompressFlate(bool force, int compressionLevelPercentage)
        {
            return KeepAlive(this, mStreamObj.CompressFlate(force, compressionLevelPercentage));
        }

        /// <summary>
        /// Compress the data in the stream using ASCII Hex compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using ASCII Hex compression.")]
        public bool CompressAsciiHex()
        {
            return CompressAsciiHex(false);
        }
        /// <summary>
        /// Compress the data in the stream using ASCII Hex compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using ASCII Hex compression.")]
        public bool CompressAsciiHex(bool force)
        {
            return KeepAlive(this, mStreamObj.CompressAsciiHex(force));
        }

        /// <summary>
        /// Compress the data in the stream using ASCII85 (Base85) compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
        public bool CompressAscii85()
        {
            return CompressAscii85(false);
        }
        /// <summary>
        /// Compress the data in the stream using ASCII85 (Base85) compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
        public bool CompressAscii85(bool force)
        {
            return KeepAlive(this, mStreamObj.CompressAscii85(force));
        }

        /// <summary>
        /// Compress the data in the stream using run length compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using run length compression.")]
        public bool CompressRunLength()
        {
            return CompressRunLength(false);
        }
        /// <summary>
        /// Compress the data in the stream using run length compression.
        /// </summary>
        [Category("Settings"), Description("Compress the data in the stream using run length compression.")]
        public bool CompressRunLength(bool force)
        {
            return KeepAlive(this, mStreamObj.CompressRunLength(force));
        }

        /// <summary>
        /// Decompress the data in the stream.
        /// </summary>
        [Category("Settings"), Description("Decompress the data in the stream.")]
        public bool Decompress()
        {
            return KeepAlive(this, mStreamObj.Decompress());
        }

        /// <summary>
        /// Clear the data and compression settings for the stream.
        /// </summary>
        [Category("Settings"), Description("Clear the data and compression settings for the stream.")]
        public void ClearData()
        {
            mStreamObj.ClearData();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clear the cached, decompressed data for the stream.
        /// </summary>
        [Category("Settings"), Description("Clear the cached, decompressed data for the stream.")]
        public void ClearCachedDecompressed()
        {
            // Only the decompressed cache is released; the stored stream data is left as it is.
            mIndirectObject.ClearStreamRawData();
            GC.KeepAlive(this);
        }

        internal static new StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return (StreamObject[])IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
        }
    }
}
