using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
    /// <summary>
    /// An indirect object with a data stream, such as a Page content stream,
    /// a form XObject, or a PixMap XObject.
    /// </summary>
    [Category("Component")]
	[Description("A PDF data stream.")]
    public class StreamObject : IndirectObject {

		#region Implementation			
        /// <summary>
        /// Internal; base for every indirect object that carries stream data.
        /// </summary>
        internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
        
        /// <summary>
        /// Rebuilt on every access from mIndirectObject. Subclasses such as PixMap wrap it again
        /// and hold no state of their own.
        /// </summary>
        internal NStreamObject mStreamObj => new NStreamObject(mIndirectObject);

		#endregion
	
		/// <summary>
		/// The number of bytes of encoded stream data.
		/// </summary>
		[Category("Settings")]
		[Description("The number of bytes of encoded stream data.")]
		public int Length {
			// The encoded size, so it changes after Compress, Decompress, SetData or ClearData.
			get => XUtils.KeepAlive(this, mStreamObj.Length);
		}
	
		/// <summary>
		/// Whether the stream data is compressed or otherwise encoded.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed {
			get => XUtils.KeepAlive(this, mStreamObj.Compressed);
		}

		/// <summary>
		/// Get the raw binary content of the stream.
		/// </summary>
		[Category("Settings")]
		[Description("Get the raw binary content of the stream.")]
		public byte[] GetData() {
			// Returns the stored, possibly still encoded, bytes. Call Decompress first to get
			// decoded data.
			return XUtils.KeepAlive(this, mStreamObj.GetData());
		}
	
		/// <summary>
		/// Set the raw binary content of the stream.
		/// </summary>
	    [Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public void SetData(byte[] value) {
		    mStreamObj.SetData(value);
            GC.KeepAlive(this);
		}
	
		/// <summary>
		/// Get the raw content of the stream as a string.
		/// </summary>
		[Category("Settings")]
		[Description("Get the raw content of the stream as a string.")]
		public string GetText() {
			return XUtils.KeepAlive(this, mStreamObj.GetText());
		}

		/// <summary>
		/// Set the raw content of the stream as a string.
		/// </summary>
		[Category("Settings")]
		[Description("Set the raw content of the stream as a string.")]
		public void SetText(string value) {
		    mStreamObj.SetText(value);
            GC.KeepAlive(this);
		}

        /// <summary>
		/// Compress the data in the stream.
		/// </summary>
		[Category("Settings")]
		[Description("Compress the data in the stream.")]
		public void Compress() {
            mStreamObj.Compress();
            GC.KeepAlive(this);
		}

        /// <summary>
		/// Decompress the data in the stream.
		/// </summary>
		[Category("Settings")]
		[Description("Decompress the data in the stream.")]
		public bool Decompress() {
            // The result comes from the native call. Callers should check it, because the stream
            // may stay encoded.
            return XUtils.KeepAlive(this, mStreamObj.Decompress());
		}

        /// <summary>
		/// Clear the data and compression settings for the stream.
		/// </summary>
		[Category("Settings")]
		[Description("Clear the data and compression settings for the stream.")]
		public void ClearData() {
            // Removes both the data and the compression settings, so Compressed reads from the
            // cleared state.
            mStreamObj.ClearData();
            GC.KeepAlive(this);
		}

		internal new static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<StreamObject>(inIDs, inObjects);
		}
	}
}
