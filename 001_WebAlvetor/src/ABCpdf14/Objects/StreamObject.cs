using WebAlvetor.ABCpdf14.Internal;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A PDF data stream.
	/// </summary>
	[Category("Component"), Description("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		/// <summary>
		/// The type name is put into the dictionary text exactly as given, so it must already be a
		/// valid PDF name.
		/// </summary>
		internal StreamObject(string type) : base("<</Type/" + type + ">>") { }
		internal StreamObject(string path, string type) : base("<</Type/" + type + ">>") { SetFile(path); }
		internal StreamObject(byte[] data, string type) : base("<</Type/" + type + ">>") { SetData(data); }

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup) : base("<</Type/StreamObject>>")
		{
			// A null soup leaves the stream unattached to any document.
			if (soup != null) soup.Add(this);
		}

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path) : base("<</Type/StreamObject>>")
		{
			// The data is set before the object joins the soup, so it is never in a soup without
			// its content.
			SetFile(path);
			if (soup != null) soup.Add(this);
		}

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data) : base("<</Type/StreamObject>>")
		{
			SetData(data);
			if (soup != null) soup.Add(this);
		}

		[Category("Settings"), Description("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other) { return base.Equals((IndirectObject) other); }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj
		{
			// A new wrapper is made on each access and holds no state of its own, so every call
			// goes straight to the current native object.
			get { return new NStreamObject(mIndirectObject); }
		}

		#region Accessors

		[Category("Settings"), Description("The number of bytes of encoded stream data.")]
		public int Length
		{
			// The native wrapper holds this object's handle, so this object is kept reachable
			// until the native value has been read.
			get { return XUtils.KeepAlive(this, mStreamObj.Length); }
		}

		[Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed
		{
			get { return XUtils.KeepAlive(this, mStreamObj.Compressed); }
		}

		[Category("Settings"), Description("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int value = mStreamObj.Compression;
				GC.KeepAlive(this);
				// A native code with no matching enum member is reported as Unknown rather than as
				// an undefined enum value.
				return (Enum.IsDefined(typeof(CompressionType), value) ? (CompressionType) value : CompressionType.Unknown);
			}
		}

		[Category("Settings"), Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				byte[] values = mStreamObj.Compressions;
				GC.KeepAlive(this);
				CompressionType[] compressions = new CompressionType[values.Length];
				// Keeps the native order, which is the sequence in which the filters must be
				// undone.
				for (int cp = 0; cp < values.Length; cp++) compressions[cp] = (CompressionType) values[cp];
				return compressions;
			}
		}

		#endregion

		#region Manipulators

		/// <summary>
		/// Get the raw binary content of the stream.
		/// </summary>
		[Category("Settings"), Description("Get the raw binary content of the stream.")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetData());
		}

        /// <summary>
        /// Get the decompressed binary content of the stream as a byte array.
        /// The decompressed stream data may be a maximum of 2147483647 bytes long. If larger, an exception will be thrown.
        /// </summary>
        [Category("Settings"), Description("Get the decompressed binary content of the stream as a byte array.")]
		public byte[] GetData(bool decompressed)
		{
			if (!decompressed) return GetData();

			// Two passes: a null destination copies nothing and returns only the size, so the
			// array can be allocated to exactly that length before the real copy.
			int length = CopyDecompressedData(null, 0);
			byte[] data = new byte[length];
			CopyDecompressedData(data, 0, length);
			// Drops the decompressed data cached by the two copies, so a large stream is not held
			// in memory after its bytes have been returned.
			ClearCachedDecompressed();
			return data;
		}

        /// <summary>
        /// Copy the decompressed binary content of the stream into a byte array.
        /// </summary>
        /// <returns>
        /// The number of bytes written.
        /// </returns>
        /// <param name="destination">Destination array (pass null to discover required size).</param>
        /// <param name="startIndex">Start index in the destination array.</param>
        /// <param name="maxLength">Maximum number of bytes to write to the destination array.</param>
        [Category("Settings"), Description("Copy the decompressed binary content of the stream into a byte array.")]
		public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = int.MaxValue)
		{
			using (var ds = GetStreamRawData(false))
			{
				if (ds == null) throw new ArgumentException("Unable to parse raw data for stream object " + ID + ".");

				// a stream can theoretically be up to 4GB in size
				uint size = ds.Data == IntPtr.Zero ? 0 : ds.Size;
				// The size is unsigned and can exceed int range; checking it before the int cast
				// keeps the cast from going negative.
				if (size > int.MaxValue)
                {
					throw new ArgumentException("Stream object " + ID + " has decompressed data which exceeds 2147483647 bytes.");
                }

                // The returned count is capped by maxLength even when destination is null. For
                // example, 5000 decompressed bytes with maxLength 4096 return 4096.
                int copySize = Math.Min((int)size, maxLength);
				// Nothing is copied when the stream is empty or only the size is being asked for.
				if (size > 0 && destination != null)
				{
					SafeUtils.Marshal_Copy(ds.Data, destination, startIndex, copySize);
				}
				return copySize;
			}
		}

		/// <summary>
		/// Set the raw binary content of the stream from data held in another StreamObject.
		/// </summary>
		[Category("Settings"), Description("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void SetData(StreamObject value)
		{
			mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}
        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] value)
		{
			mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, int index, int count)
		{
			mStreamObj.SetData(buffer, index, count);
			GC.KeepAlive(this);
		}

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, bool clearFirst)
		{
			// Clearing also resets the compression settings, so the new bytes are not read through
			// the old filters.
			if (clearFirst) ClearData();
			SetData(buffer);
		}

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        [Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
		{
			if (clearFirst) ClearData();
			SetData(buffer, index, count);
		}

		/// <summary>
		/// clearFirst also resets the compression settings before the buffer's bytes are written.
		/// </summary>
		internal void SetData(ByteSpan buffer, bool clearFirst = false)
		{
			if (clearFirst) ClearData();
			mStreamObj.SetData(buffer.Ptr, buffer.Len);
			GC.KeepAlive(this);
		}

		internal virtual void SetData(IntPtr value, int count)
		{
			mStreamObj.SetData(value, count);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(byte[] value)
		{
			mStreamObj.AppendData(value);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(byte[] value, int index, int count)
		{
			mStreamObj.AppendData(value, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void AppendData(IntPtr value, int count)
		{
			mStreamObj.AppendData(value, count);
			GC.KeepAlive(this);
		}

		internal virtual void ResetData(int count)
		{
			mStreamObj.ResetData(count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, byte[] value)
		{
			mStreamObj.CopyData(dataIndex, value);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, byte[] value, int index, int count)
		{
			mStreamObj.CopyData(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyData(int dataIndex, IntPtr value, int count)
		{
			mStreamObj.CopyData(dataIndex, value, count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			mStreamObj.CopyDataTo(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		#endregion

		#region Compression

		/// <summary>
		/// Set the raw binary content of the stream from data embedded in a file.
		/// </summary>
		[Category("Settings"), Description("Set the raw binary content of the stream from data embedded in a file.")]
		public void SetFile(string path)
		{
			byte[] data;
			// A PDFException passes through unchanged; any other failure from reading the file is
			// converted into a PDFException.
			try { data = FileUtils.ReadDataFromFile(path); }
			catch (PDFException) { throw; }
			catch (Exception e) { throw PDFException.Transcode(e, true); }

			SetData(data);
		}

		/// <summary>
		/// Get the raw content of the stream as a string.
		/// </summary>
		[Category("Settings"), Description("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetText());
		}

		/// <summary>
		/// Set the raw content of the stream as a string.
		/// </summary>
		[Category("Settings"), Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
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

		/// <summary>
		/// Compress the data in the stream using Flate compression.
		/// </summary>
		[Category("Settings"), Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force, int compressionLevel)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressFlate(force, compressionLevel));
		}

		/// <summary>
		/// Compress the data in the stream using Brotli compression.
		/// </summary>
		[Category("Settings"), Description("Compress the data in the stream using Brotli compression.")]
		public bool CompressBrotli(int compressionLevel = 11)
		{
			// The native Brotli call returns zero on success, and that is mapped to true here.
			return XUtils.KeepAlive(this, mStreamObj.CompressBrotli(compressionLevel)) == 0;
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
			return XUtils.KeepAlive(this, mStreamObj.CompressAsciiHex(force));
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
			return XUtils.KeepAlive(this, mStreamObj.CompressAscii85(force));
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
			return XUtils.KeepAlive(this, mStreamObj.CompressRunLength(force));
		}

		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		[Category("Settings"), Description("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive(this, mStreamObj.Decompress());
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
			// Only the cached decompressed copy is released; the stream's stored data is not
			// changed.
			ClearStreamRawData();
		}

		#endregion

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<StreamObject>(inIDs, inObjects);
		}
	}
}
