using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Class representing a PDF data stream.
	/// </summary>
	/// <remarks>StreamObjects and derived objects are usually created and managed automatically. Creating stream objects explicitly is usually only needed to create embedded font objects or internal image objects.</remarks>
	[Category("Component")]
	[Description("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		/// <exclude/>
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// The type string is placed unescaped into the dictionary, so it must be a valid PDF name
		/// without the leading slash.
		/// </summary>
		internal StreamObject(string type)
		: base("<</Type /" + type + ">>")
		{
		}
		internal StreamObject(string path, string type)
		: base("<</Type /" + type + ">>")
		{
			SetFile(path);
		}
		internal StreamObject(byte[] data, string type)
		: base("<</Type /" + type + ">>")
		{
			SetData(data);
		}
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup)
		: base("<<>>")
		{
			// A null soup leaves the stream unattached, so it can be added to a soup later.
			if (soup != null)
				soup.Add(this);
		}
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path)
		: base("<<>>")
		{
			// The data is loaded before the object is added to the soup. A file read failure
			// therefore throws before the soup is changed.
			SetFile(path);
			if (soup != null)
				soup.Add(this);
		}
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data)
		: base("<<>>")
		{
			SetData(data);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Test whether the two StreamObjects are the same.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>true if this object and the specified object are complete aliases (i.e. this == other); otherwise, false.</returns>
		[Category("Settings")]
		[Description("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other)
		{
			return base.Equals(other);
		}

		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj
		{
			// A new wrapper is built on each access and is not cached. Each use is followed by a
			// keep-alive on this, so the underlying object stays alive until the native call
			// finishes.
			get { return new NStreamObject(mIndirectObject); }
		}

		/// <summary>
		/// The number of bytes of encoded stream data.
		/// </summary>
		/// <remarks>This value represents the [presumably compressed] length of the stream data.</remarks>
		[Category("Settings")]
		[Description("The number of bytes of encoded stream data.")]
		public int Length
		{
			get { return XUtils.KeepAlive(this, mStreamObj.Length); }
		}

		/// <summary>
		/// Whether the stream data is compressed or otherwise encoded.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed
		{
			get { return XUtils.KeepAlive(this, mStreamObj.Compressed); }
		}

		/// <summary>
		/// The primary compression type.
		/// </summary>
		/// <remarks>This property will return the primary style of compression applied to the data. It will return CompressionType.Unknown if ABCpdf is unable to recognize the compression method. ABCpdf can also deal with larger sequences of compressed data - use the Compressions property to retrieve all the individual encoding types in the order they must be applied for full decompression.</remarks>
		[Category("Settings")]
		[Description("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int tmpValue = mStreamObj.Compression;
				GC.KeepAlive(this);
				// Native compression codes that have no matching enum value are reported as
				// Unknown rather than cast through.
				if (!Enum.IsDefined(typeof(CompressionType), tmpValue)) return CompressionType.Unknown;
				return (CompressionType)tmpValue;
			}
		}

		/// <summary>
		/// All compression types, ordered in terms of the complete decompression sequence required for the stream.
		/// </summary>
		/// <remarks>If the stream data has been compressed successively to create a larger pipeline of transformed data, it is possible to retrieve all the individual compression methods using this property. If there is a single compression method the array returned will contain a single element.</remarks>
		[Category("Settings")]
		[Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				// Each byte in the result is one compression code, in decompression order.
				byte[] tmpValue = mStreamObj.Compressions;
				GC.KeepAlive(this);
				CompressionType[] tmpCompression = new CompressionType[tmpValue.Length];
				for (int i = 0; i < tmpValue.Length; i++)
				{
					// Unlike Compression, these codes are cast directly, so an unrecognized code
					// appears here as an undefined enum value.
					tmpCompression[i] = (CompressionType)tmpValue[i];
				}
				return tmpCompression;
			}
		}

		/// <summary>
		/// Get the raw binary content of the stream.
		/// </summary>
		/// <returns>A byte array containing the encoded data embedded as part of the stream.</returns>
		[Category("Settings")]
		[Description("Get the raw binary content of the stream.")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetData());
		}
		/// <summary>
		/// Decompressing runs twice: once to measure the length and once to copy the bytes. The
		/// cached decompressed data is then released, so this call leaves no cache behind.
		/// </summary>
		internal byte[] GetData(bool decompressed)
		{
			if (!decompressed)
				return GetData();

			int tmpLength = CopyDecompressedData();
			byte[] tmpData = new byte[tmpLength];
			CopyDecompressedData(tmpData);
			ClearCachedDecompressed();
			return tmpData;
		}

		/// <summary>
		/// Copy the decompressed binary content of the stream into a byte array.
		/// </summary>
		/// <param name="destination">The byte array that is the destination of the copy operation.</param>
		/// <param name="startIndex">A 32-bit integer that represents the index in the destination array at which storing begins.</param>
		/// <param name="maxLength">A 32-bit integer that represents the maximum number of bytes to be copied.</param>
		/// <returns>The number of bytes copied.</returns>
		/// <remarks>decompressedData.Length can be used to ascertain the required copy length if the destination array is allocated correctly.</remarks>
		[Category("Settings")]
		[Description("Copy the decompressed binary content of the stream into a byte array.")]
		public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = Int32.MaxValue)
		{
			using (DecompressedStream tmpRawData = GetStreamRawData(false))
			{
				if (tmpRawData == null)
					throw new ArgumentException("Object with internal id " + ID + " is does not contain decompressible data.");
				// A null data pointer is treated as an empty stream of length zero.
				UInt32 tmpObjLength = tmpRawData.Data == IntPtr.Zero ? 0 : tmpRawData.Size;
				// Data larger than Int32.MaxValue cannot be indexed by a byte array, so it is
				// rejected instead of being truncated.
				if (tmpObjLength > Int32.MaxValue)
					throw new ArgumentException("Object with internal id " + ID + " is too large to be returned as a byte array.");
				int tmpDataLength = Math.Min((int)tmpObjLength, maxLength);
				if (tmpObjLength > 0 && destination != null)
				{
					SafeUtils.Marshal_Copy(tmpRawData.Data, destination, startIndex, tmpDataLength);
				}
				return tmpDataLength;
			}
		}

		/// <summary>
		/// Set the raw binary content of the stream from data held in another StreamObject.
		/// </summary>
		/// <remarks>This method sets the raw data or content of the stream. This data should usually be encoded in some way - you can methods such as CompressFlate to encode the data (usually after setting it).</remarks>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void SetData(StreamObject value)
		{
			// The value must not be null, because its mStreamObj is dereferenced.
			mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
		/// <remarks>This method sets the raw data or content of the stream. This data should usually be encoded in some way - you can methods such as CompressFlate to encode the data (usually after setting it).</remarks>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] value)
		{
			mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
		/// <param name="buffer">A byte array containing the new data.</param>
		/// <param name="index">Data starting location in buffer.</param>
		/// <param name="count">Bytes of data to be read from buffer.</param>
		/// <remarks>This method sets the raw data or content of the stream. This data should usually be encoded in some way - you can methods such as CompressFlate to encode the data (usually after setting it).</remarks>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] buffer, int index, int count)
		{
			mStreamObj.SetData(buffer, index, count);
			GC.KeepAlive(this);
		}


		//---------------------------------------------------------------------
		internal virtual void SetData(byte[] buffer, bool clearFirst)
		{
			// Clearing first also resets the compression settings, so the new bytes are not
			// treated as encoded under the old filters.
			if (clearFirst) ClearData();
			SetData(buffer);
		}
		internal virtual void SetData(byte[] buffer, int index, int count, bool clearFirst)
		{
			if (clearFirst) ClearData();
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
		/// <param name="path">The full path and filename of the embeddable file.</param>
		/// <remarks>This method sets the raw data or content of the stream. This data should usually be encoded in some way - you can methods such as CompressFlate to encode the data (usually after setting it).</remarks>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream from data embedded in a file.")]
		public void SetFile(string path)
		{
			byte[] tmpData;
			try
			{
				// PDFExceptions are rethrown unchanged. Any other failure is converted to a
				// PDFException, so callers only need to handle one exception type.
				tmpData = FileUtils.ReadDataFromFile(path);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw PDFException.Transcode(exception, false);
			}
			SetData(tmpData);
		}


		/// <summary>
		/// Get the raw content of the stream as a string.
		/// </summary>
		/// <returns>A string containing the encoded data embedded as part of the stream.</returns>
		[Category("Settings")]
		[Description("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive(this, mStreamObj.GetText());
		}

		/// <summary>
		/// Set the raw content of the stream as a string.
		/// </summary>
		/// <remarks>This method sets the raw data or content of the stream. This data should usually be encoded in some way - you can methods such as CompressFlate to encode the data (usually after setting it).</remarks>
		[Category("Settings")]
		[Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
			mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compress the data in the stream.
		/// </summary>
		/// <remarks>The choice of compression method is up to ABCpdf, and will normally select the best compression method available - at the moment you can't set other compression types through the API.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream.")]
		public void Compress()
		{
			mStreamObj.Compress();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Compress the data in the stream using Flate compression.
		/// </summary>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>Flate compression is also known as Zip or Ziplib compression. It is the preferred compression type, and for best results should be applied in combination with predictor compression, which can be enabled through the stream's Dictionary. ABCpdf will automatically attempt to use both Flate and predictor compression where appropriate.
		///
		/// Using CompressFlate() can lead to more compressed streams than Compress(), which will not use predictor compression. If you have a stream that contains image data, then it is often beneficial to use CompressFlate() directly and enable predictor compression by setting the Predictor, Colors, Columns and BitsPerComponent fields in the stream's Dictionary.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate()
		{
			return CompressFlate(false);
		}

		/// <summary>
		/// Compress the data in the stream using Flate compression.
		/// </summary>
		/// <param name="force">If false, CompressFlate will ignore calls that attempt to compress data that is already compressed. If true, the stream will be compressed - this can be useful for bitmap data to which predictor compression has just been applied, since Amobe will not consider such data to be already compressed.</param>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>Flate compression is also known as Zip or Ziplib compression. It is the preferred compression type, and for best results should be applied in combination with predictor compression, which can be enabled through the stream's Dictionary. ABCpdf will automatically attempt to use both Flate and predictor compression where appropriate.
		///
		/// Using CompressFlate() can lead to more compressed streams than Compress(), which will not use predictor compression. If you have a stream that contains image data, then it is often beneficial to use CompressFlate() directly and enable predictor compression by setting the Predictor, Colors, Columns and BitsPerComponent fields in the stream's Dictionary.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force)
		{
			// The -1 is passed to the native Flate call alongside force and is left for that call
			// to interpret.
			return XUtils.KeepAlive(this, mStreamObj.CompressFlate(force, -1));
		}

		/// <summary>
		/// Compress the data in the stream using ASCII Hex compression.
		/// </summary>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>ASCII Hex compression is also known as Hexadecimal or Base16 compression.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex()
		{
			return CompressAsciiHex(false);
		}

		/// <summary>
		/// Compress the data in the stream using ASCII Hex compression.
		/// </summary>
		/// <param name="force">If false, CompressAsciiHex will ignore calls that attempt to compress data that is already compressed. If true, the stream will be compressed.</param>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>ASCII Hex compression is also known as Hexadecimal or Base16 compression.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressAsciiHex(force));
		}

		/// <summary>
		/// Compress the data in the stream using ASCII85 (Base85) compression.
		/// </summary>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>ASCII85 compression is also known as Base85 compression.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85()
		{
			return CompressAscii85(false);
		}

		/// <summary>
		/// Compress the data in the stream using ASCII85 (Base85) compression.
		/// </summary>
		/// <param name="force">If false, CompressAscii85 will ignore calls that attempt to compress data that is already compressed. If true, the stream will be compressed.</param>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>ASCII85 compression is also known as Base85 compression.</remarks>
		[Category("Settings")]
		[Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressAscii85(force));
		}

		/// <summary>
		/// Compress the data in the stream using run length compression.
		/// </summary>
		/// <returns>Whether or not the stream data has changed.</returns>
		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength()
		{
			return CompressRunLength(false);
		}

		/// <summary>
		/// Compress the data in the stream using run length compression.
		/// </summary>
		/// <param name="force">If false, CompressRunLength will ignore calls that attempt to compress data that is already compressed. If true, the stream will be compressed.</param>
		/// <returns>Whether or not the stream data has changed.</returns>
		[Category("Settings")]
		[Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength(bool force)
		{
			return XUtils.KeepAlive(this, mStreamObj.CompressRunLength(force));
		}

		/// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		/// <returns>Whether or not the stream data has changed.</returns>
		/// <remarks>Normally this method will not need to be called - ABCpdf will automatically decompress all streams when opening a PDF or adding a stream. However, if you have used SetData to create streams, this method can be used to reconcile the Length and Compressed properties of the stream with its actual data content.</remarks>
		[Category("Settings")]
		[Description("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive(this, mStreamObj.Decompress());
		}

		/// <summary>
		/// Clear the data and compression settings for the stream.
		/// </summary>
		/// <remarks>All stream data and compression settings are cleared.  You would not usually need to call this routine, but it can be useful to clear the data before setting the data with SetData if the existing data could be compressed and you don't want to have the final stream compressed.</remarks>
		[Category("Settings")]
		[Description("Clear the data and compression settings for the stream.")]
		public void ClearData()
		{
			mStreamObj.ClearData();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Clear the cached, decompressed data for the stream.
		/// </summary>
		/// <remarks>
		/// Once a client has finished working with a stream object, it is a good idea to call ClearCachedDecompressed(). This will release decompressed stream data that ABCpdf has placed in memory for later reuse. This call has no effect on the underlying PDF data or content, and ABCpdf will automatically decompress the data again for you if you later reference the stream. ClearCachedDecompressed() only deletes data that ABCpdf knows has been cached for some later reuse, so is a safe method to call.
		/// </remarks>
		[Category("Settings")]
		[Description("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed()
		{
			// This releases only the cached decompressed copy. The stream's stored data is left as
			// it is.
			mIndirectObject.ClearStreamRawData();
			GC.KeepAlive(this);
		}


		//---------------------------------------------------------------------
		/// <exclude/>
		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
		}

		//---------------------------------------------------------------------
	}
}
