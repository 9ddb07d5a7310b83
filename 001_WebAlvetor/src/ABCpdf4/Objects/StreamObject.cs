using System;
#if WPFCOMPAT
using System.Windows;
#endif
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf4.Objects {
	///<summary>
	///A PDF data stream.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A PDF data stream.")]
	public class StreamObject : WebAlvetor.ABCpdf4.Objects.IndirectObject {
		internal StreamObject(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		internal NStreamObject mStreamObj {
			get {
				return new NStreamObject(mIndirectObject);
			}
		}
		///<summary>
		///The number of bytes of encoded stream data.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of bytes of encoded stream data.")]
		public int Length {
			get {
				return XUtils.KeepAlive(this,mStreamObj.Length);
			}
		}
		///<summary>
		///Whether the stream data is compressed or otherwise encoded.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the stream data is compressed or otherwise encoded.")]
		public bool Compressed {
			get {
				return XUtils.KeepAlive(this,mStreamObj.Compressed);
			}
		}
		///<summary>
		///Get the raw binary content of the stream.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Get the raw binary content of the stream.")]
		public byte[] GetData() {
			return XUtils.KeepAlive(this,mStreamObj.GetData());
		}
		///<summary>
		///Set the raw binary content of the stream.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw binary content of the stream.")]
		public void SetData(byte[] value) {
			mStreamObj.SetData(value);
			GC.KeepAlive(this);
		}
		///<summary>
		///Get the raw content of the stream as a string.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Get the raw content of the stream as a string.")]
		public string GetText() {
			return XUtils.KeepAlive(this,mStreamObj.GetText());
		}
		///<summary>
		///Set the raw content of the stream as a string.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the raw content of the stream as a string.")]
		public void SetText(string value) {
			mStreamObj.SetText(value);
			GC.KeepAlive(this);
		}
		///<summary>
		///Compress the data in the stream.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Compress the data in the stream.")]
		public void Compress() {
			mStreamObj.Compress();
			GC.KeepAlive(this);
		}
		///<summary>
		///Decompress the data in the stream.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Decompress the data in the stream.")]
		public bool Decompress() {
			return XUtils.KeepAlive(this,mStreamObj.Decompress());
		}
		///<summary>
		///Clear the data and compression settings for the stream.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Clear the data and compression settings for the stream.")]
		public void ClearData() {
			mStreamObj.ClearData();
			GC.KeepAlive(this);
		}
		internal static StreamObject[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<StreamObject>(inIDs,inObjects);
		}
	}
}
