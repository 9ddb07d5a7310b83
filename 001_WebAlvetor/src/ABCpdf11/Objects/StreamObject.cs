/*
 * Wraps a PDF stream held by a native indirect object. Each member gets a fresh NStreamObject view
 * through mStreamObj, forwards the call, and then keeps this wrapper reachable with GC.KeepAlive
 * or XUtils.KeepAlive until the native call has returned. Constructors either wrap an existing
 * native object or create a new one from a definition string, and may then load the data from a
 * file or a byte array. The public constructors also add the new object to the soup they are
 * given. CopyDecompressedData is the one member that works through a disposable DecompressedStream
 * rather than the view.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
	[Category("Component")]
	[Description("A PDF data stream.")]
	public class StreamObject : IndirectObject, IEquatable<StreamObject>
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The internal constructors put the caller's type between two fixed strings to build the
		/// definition. The public constructors use a single fixed definition instead.
		/// </summary>
		internal StreamObject(string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658))
		{
		}

		internal StreamObject(string path, string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658))
		{
			// If the file can't be read, SetFile throws a PDFException, so construction fails and
			// no object is created.
			SetFile(path);
		}

		internal StreamObject(byte[] data, string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658))
		{
			SetData(data);
		}

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup) : base(am.bkj(1512974632))
		{
			// A null soup is allowed: the object is then created but not added to any soup.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, string path) : base(am.bkj(1512974632))
		{
			// The file is read before the soup is touched, so a read failure throws before the
			// soup holds this object.
			SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings"), Description("StreamObject constructor.")]
		public StreamObject(ObjectSoup soup, byte[] data) : base(am.bkj(1512974632))
		{
			SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings"), Description("Test whether the two StreamObjects are the same.")]
		public bool Equals(StreamObject other)
		{
			// Equality is IndirectObject's equality. The as cast passes a null other through
			// unchanged.
			return base.Equals(other as IndirectObject);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NStreamObject mStreamObj {
			get
			{
				return new NStreamObject(this.mIndirectObject);
			}
		}

		[Category("Settings"), Description("The number of bytes of encoded stream data.")]
		public int Length {
			get
			{
				// The value is read from the native view, and this wrapper is kept alive until
				// that read is complete.
				return XUtils.KeepAlive(this, this.mStreamObj.Length);
			}
		}

		[Category("Settings"), Description("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed {
			get
			{
				return XUtils.KeepAlive(this, this.mStreamObj.Compressed);
			}
		}

		[Category("Settings"), Description("The primary compression type.")]
		public CompressionType Compression
		{
			get
			{
				int inValue = this.mStreamObj.Compression;
				GC.KeepAlive(this);
				// A native value with no matching CompressionType member comes back as
				// CompressionType.Unknown rather than as an undefined enum value.
				return !Enum.IsDefined(typeof(CompressionType), inValue) ? CompressionType.Unknown : (CompressionType)inValue;
			}
		}

		[Category("Settings"), Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
		public CompressionType[] Compressions
		{
			get
			{
				byte[] compressions = this.mStreamObj.Compressions;
				GC.KeepAlive(this);
				CompressionType[] array = new CompressionType[compressions.Length];
				for (int i = 0; i < compressions.Length; i++)
				{
					// Each byte is cast straight to CompressionType with no IsDefined check,
					// unlike Compression above.
					array[i] = (CompressionType)compressions[i];
				}
				return array;
			}
		}

		[Category("Settings"), Description("Get the raw binary content of the stream.")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive(this, this.mStreamObj.GetData());
		}

		[Category("Settings"), Description("Get the decompressed binary content of the stream without altering the StreamObject itself.")]
		public int CopyDecompressedData(byte[] destination = null, int startIndex = 0, int maxLength = int.MaxValue)
		{
			int result;
			// The using block disposes the decompressed buffer once the copy is done, including
			// when an exception is thrown.
			using (DecompressedStream streamRawData = this.GetStreamRawData(false))
			{
				if (streamRawData == null)
				{
					// A stream with no raw data gives an ArgumentException that includes this
					// object's ID.
					throw new ArgumentException(am.bkj(1512974477) + this.ID.ToString() + am.bkj(1512971238));
				}
				// A zero data pointer is treated as empty data, whatever Size reports.
				uint num = (streamRawData.Data == IntPtr.Zero) ? 0U : streamRawData.Size;
				// The size must fit in an int before it is cast for Math.Min and the copy.
				if (num > 2147483647U)
				{
					throw new ArgumentException(am.bkj(1512974439) + this.ID.ToString() + am.bkj(1512974452));
				}
				int num2 = Math.Min((int)num, maxLength);
				if (num > 0U && destination != null)
				{
					SafeUtils.Marshal_Copy(streamRawData.Data, destination, startIndex, num2);
				}
				result = num2;
			}
			return result;
		}

		[Category("Settings"), Description("Set the raw binary content of the stream from data held in another StreamObject.")]
		public virtual void SetData(StreamObject value)
		{
			this.mStreamObj.CopyData(value.mStreamObj);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] value)
		{
			this.mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Set the raw binary content of the stream.")]
		public virtual void SetData(byte[] value, int index, int count)
		{
			this.mStreamObj.SetData(value, index, count);
			GC.KeepAlive(this);
		}

		internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count)
		{
			// The arguments are passed to the native view without any change.
			this.mStreamObj.CopyDataTo(dataIndex, value, index, count);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Set the raw binary content of the stream from data embedded in a file.")]
		public void SetFile(string path)
		{
			byte[] value;
			try
			{
				value = FileUtils.ReadDataFromFile(path);
			}
			catch (PDFException)
			{
				// A PDFException is rethrown as it is. Any other failure is converted by
				// PDFException.Transcode, so callers see only PDFException from the file read.
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
			// The data is set only after the whole file has been read without error.
			this.SetData(value);
		}

		[Category("Settings"), Description("Get the raw content of the stream as a string.")]
		public string GetText()
		{
			return XUtils.KeepAlive(this, this.mStreamObj.GetText());
		}

		[Category("Settings"), Description("Set the raw content of the stream as a string.")]
		public void SetText(string value)
		{
			this.mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Compress the data in the stream.")]
		public void Compress()
		{
			this.mStreamObj.Compress();
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate()
		{
			// Each overload without a parameter calls its force overload with false.
			return this.CompressFlate(false);
		}

		[Category("Settings"), Description("Compress the data in the stream using Flate compression.")]
		public bool CompressFlate(bool force)
		{
			// The -1 is passed to the native method without change.
			return XUtils.KeepAlive(this, this.mStreamObj.CompressFlate(force, -1));
		}

		[Category("Settings"), Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex()
		{
			return this.CompressAsciiHex(false);
		}

		[Category("Settings"), Description("Compress the data in the stream using ASCII Hex compression.")]
		public bool CompressAsciiHex(bool force)
		{
			return XUtils.KeepAlive(this, this.mStreamObj.CompressAsciiHex(force));
		}

		[Category("Settings"), Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85()
		{
			return this.CompressAscii85(false);
		}

		[Category("Settings"), Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
		public bool CompressAscii85(bool force)
		{
			return XUtils.KeepAlive(this, this.mStreamObj.CompressAscii85(force));
		}

		[Category("Settings"), Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength()
		{
			return this.CompressRunLength(false);
		}

		[Category("Settings"), Description("Compress the data in the stream using run length compression.")]
		public bool CompressRunLength(bool force)
		{
			return XUtils.KeepAlive(this, this.mStreamObj.CompressRunLength(force));
		}

		[Category("Settings"), Description("Decompress the data in the stream.")]
		public bool Decompress()
		{
			return XUtils.KeepAlive(this, this.mStreamObj.Decompress());
		}

		[Category("Settings"), Description("Clear the data and compression settings for the stream.")]
		public void ClearData()
		{
			this.mStreamObj.ClearData();
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Clear the cached, decompressed data for the stream.")]
		public void ClearCachedDecompressed()
		{
			// This clears the cache on the indirect object itself, not through the stream view.
			this.mIndirectObject.ClearStreamRawData();
			GC.KeepAlive(this);
		}

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
		}
	}
}
