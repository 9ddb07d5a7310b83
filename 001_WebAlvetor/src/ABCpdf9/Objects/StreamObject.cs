using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf9.Encryption;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects 
{
	/// <summary>A PDF data stream.</summary>
	[Category("Component"), Description("A PDF data stream.")]
	public class StreamObject : IndirectObject 
	{
		internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		/// <summary>
		/// The type name is inserted into the dictionary unescaped, so it must already be a valid
		/// PDF name.
		/// </summary>
		internal StreamObject(string type) : base("<</Type/" + type + ">>stream\r\n") {}
		internal StreamObject(string path, string type) : base("<</Type/" + type + ">>stream\r\n") 
		{
			SetFile(path);
		}
		internal StreamObject(byte[] data, string type) : base("<</Type/" + type + ">>stream\r\n") 
		{
			SetData(data);
		}

		/// <summary>StreamObject constructor.</summary>
		[ Category ( "Settings" ), Description ( "StreamObject constructor." ) ]
		public StreamObject(ObjectSoup soup) : base("stream\r\n") 
		{
			// A null soup leaves the object unattached to any document.
			if (soup != null) soup.Add(this);
		}

		/// <summary>StreamObject constructor.</summary>
		[ Category ( "Settings" ), Description ( "StreamObject constructor." ) ]
		public StreamObject(ObjectSoup soup, string path) : base("stream\r\n")
		{
			// Data is loaded before the object joins the soup, so a failed read never adds it.
			SetFile(path);
			if (soup != null) soup.Add(this);
		}

		/// <summary>StreamObject constructor.</summary>
		[ Category ( "Settings" ), Description ( "StreamObject constructor." ) ]
		public StreamObject(ObjectSoup soup, byte[] data) : base("stream\r\n") 
		{
			// Data is set before the object joins the soup, so a failure leaves the soup
			// unchanged.
			SetData(data);
			if (soup != null) soup.Add(this);
		}

		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] 
		internal NStreamObject mStreamObj
		{
			// A fresh wrapper is built on every access. No state is kept between calls.
			get { return new NStreamObject(mIndirectObject); }
		}
		
		/// <summary>The number of bytes of encoded stream data.</summary>
		[ Category ( "Settings" ), Description ( "The number of bytes of encoded stream data." ) ]
		public int Length 
		{
			// Every native call is wrapped in KeepAlive so this object, and the native data it
			// holds, stay alive until the call returns.
			get { return XUtils.KeepAlive ( this, mStreamObj.Length ); }
		}
		
		/// <summary>Whether the stream data is compressed or otherwise encoded.</summary>
		[ Category ( "Settings" ), Description ( "Whether the stream data is compressed or otherwise encoded." ) ]
		public bool Compressed 
		{
			get { return XUtils.KeepAlive ( this, mStreamObj.Compressed ); }
		}
		
		/// <summary>The primary compression type.</summary>
		[ Category ( "Settings" ), Description ( "The primary compression type." ) ]
		public CompressionType Compression
		{
			get 
			{
				var compression = mStreamObj.Compression;
				GC.KeepAlive ( this );
                // Values missing from CompressionType map to Unknown rather than being cast
                // blindly.
                return Enum.IsDefined(typeof(CompressionType), compression) ? (CompressionType)compression : CompressionType.Unknown;
			}
		}

		/// <summary>All compression types, ordered in terms of the complete decompression sequence required for the stream.</summary>
		[ Category ( "Settings" ), Description ( "All compression types, ordered in terms of the complete decompression sequence required for the stream." ) ]
		public CompressionType[] Compressions 
		{
			get 
			{
				// These values are cast without the IsDefined check used for Compression, so
				// unknown values pass through as they are.
				var compressions = mStreamObj.Compressions;
				GC.KeepAlive ( this );

				// Listed in decompression order. An empty array means the stream has no filters.
				var cs = new CompressionType [ compressions.Length ];
				for ( var i = 0; i < compressions.Length; i ++ )
					cs [ i ] = (CompressionType) compressions [ i ];

				return cs;
			}
		}

		/// <summary>Get the raw binary content of the stream.</summary>
		[ Category ( "Settings" ), Description ( "Get the raw binary content of the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here")]
		public byte[] GetData() 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.GetData() ); 
		}

		/// <summary>Set the raw binary content of the stream.</summary>
		[ Category ( "Settings" ), Description ( "Set the raw binary content of the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public virtual void SetData(byte[] value) 
		{ 
			mStreamObj.SetData(value);
			GC.KeepAlive ( this );
		}

		internal virtual void SetData ( byte[] value, int index, int count ) 
		{ 
			mStreamObj.SetData ( value, index, count );
			GC.KeepAlive ( this );
		}

		/// <summary>Set the raw binary content of the stream from data embedded in a file.</summary>
		[ Category ( "Settings" ), Description ( "Set the raw binary content of the stream from data embedded in a file." ) ]
		public void SetFile(string path) 
		{ 
			byte [ ] data;
			try
			{
				// File errors are converted to PDFExceptions. The stream keeps its previous data
				// if reading fails.
				data = FileUtils.ReadDataFromFile ( path );
	        }
			catch ( PDFException )
			{
				throw;
			} 
			catch ( Exception e )
			{
				throw PDFException.Transcode ( e, false );
			} 

			SetData ( data );
		}

		/// <summary>Get the raw content of the stream as a string.</summary>
		[ Category ( "Settings" ), Description ( "Get the raw content of the stream as a string." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public string GetText() 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.GetText() ); 
		}

		/// <summary>Set the raw content of the stream as a string.</summary>
		[ Category ( "Settings" ), Description ( "Set the raw content of the stream as a string." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void SetText(string value) 
		{ 
			mStreamObj.SetText(value);
			GC.KeepAlive ( this );
		}
		
		/// <summary>Compress the data in the stream.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void Compress() 
		{ 
			mStreamObj.Compress();
			GC.KeepAlive ( this );
		}
		
		/// <summary>Compress the data in the stream using Flate compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using Flate compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressFlate() 
		{ 
			return CompressFlate(false);
		}
		
		/// <summary>Compress the data in the stream using Flate compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using Flate compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressFlate(bool force) 
		{ 
			// -1 is passed to the native call as is.
			return XUtils.KeepAlive ( this, mStreamObj.CompressFlate(force, -1) );
		}
		
		/// <summary>Compress the data in the stream using ASCII Hex compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using ASCII Hex compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressAsciiHex() 
		{ 
			return CompressAsciiHex(false);
		}
		
		/// <summary>Compress the data in the stream using ASCII Hex compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using ASCII Hex compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressAsciiHex(bool force) 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.CompressAsciiHex(force) ); 
		}
		
		/// <summary>Compress the data in the stream using ASCII85 (Base85) compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using ASCII85 (Base85) compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressAscii85() 
		{ 
			return CompressAscii85(false);
		}
		
		/// <summary>Compress the data in the stream using ASCII85 (Base85) compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using ASCII85 (Base85) compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressAscii85(bool force) 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.CompressAscii85(force) ); 
		}
		
		/// <summary>Compress the data in the stream using run length compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using run length compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressRunLength() 
		{ 
			return CompressRunLength(false);
		}
		
		/// <summary>Compress the data in the stream using run length compression.</summary>
		[ Category ( "Settings" ), Description ( "Compress the data in the stream using run length compression." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool CompressRunLength(bool force) 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.CompressRunLength(force) ); 
		}
		
		/// <summary>Decompress the data in the stream.</summary>
		[ Category ( "Settings" ), Description ( "Decompress the data in the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public bool Decompress() 
		{ 
			return XUtils.KeepAlive ( this, mStreamObj.Decompress() ); 
		}

		/// <summary>Clear the data and compression settings for the stream.</summary>
		[ Category ( "Settings" ), Description ( "Clear the data and compression settings for the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void ClearData() 
		{ 
			mStreamObj.ClearData();
			GC.KeepAlive ( this ); 
		}

		/// <summary>Clear the cached, decompressed data for the stream.</summary>
		[ Category ( "Settings" ), Description ( "Clear the cached, decompressed data for the stream." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void ClearCachedDecompressed() 
		{
			// Clears only the decompressed cache. The encoded stream data is left unchanged.
			mIndirectObject.ClearStreamRawData();
			GC.KeepAlive ( this );
		}

		internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects); }
	}
}
