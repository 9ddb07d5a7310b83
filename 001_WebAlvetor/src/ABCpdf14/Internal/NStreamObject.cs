/*
 * Views an NIndirectObject as a stream object. Every property and data operation forwards to the
 * wrapped object's typed property accessors, keyed by ObjectMethod codes, or to ObjectUtils
 * helpers that move byte blocks. The struct holds no pointer of its own: Delete deletes the
 * wrapped object, and equality and hashing come from it. Several operations, such as Compress and
 * ClearData, call a property getter only for its side effect and drop the result. InsertData packs
 * a batch of insertions and removals into one pinned buffer and hands it over in a single call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Auto)]
	internal struct NStreamObject : INOwnedPtr, INPtr
	{
		/// <summary>
		/// The only state; copies of this struct share the same native object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NIndirectObject mObject;
		
		internal NStreamObject(NIndirectObject obj) {mObject=obj;}

		public bool IsNull {get{return mObject.IsNull;}}
		public NIndirectObject Obj {get {return mObject;}}

		public override bool Equals(object obj) {return obj is NStreamObject && this==(NStreamObject)obj;}
		public override int GetHashCode() {return mObject.GetHashCode();}
		public static bool operator ==(NStreamObject v0,NStreamObject v1) {return v0.mObject==v1.mObject;}
		public static bool operator !=(NStreamObject v0,NStreamObject v1) {return v0.mObject!=v1.mObject;}

		public void Delete() {mObject.Delete();}
		public int ID {get {return mObject.ID;}}
		public int Gen {get {return mObject.Gen;}}
				
		internal int get_PropInt32(int type,int index) {return mObject.get_PropInt32(type,index);}
		internal void set_PropInt32(int type,int index,int val) {mObject.set_PropInt32(type,index,val);}
		internal bool get_PropBool(int type,int index) {return mObject.get_PropBool(type,index);}
		internal void set_PropBool(int type,int index,bool val) {mObject.set_PropBool(type,index,val);}
		internal string get_PropString(int type,int index) {return mObject.get_PropString(type,index);}
		internal void set_PropString(int type,int index,string val) {mObject.set_PropString(type,index,val);}
		public int Length {get {return mObject.get_PropInt32(ObjectMethod.Length,0);}}
		public bool Compressed {get {return mObject.get_PropBool(ObjectMethod.Encoded,0);}}
		public int Compression {get {return mObject.get_PropInt32(ObjectMethod.EncodingFormat,0);}}
		/// <summary>
		/// Returns every encoding format of the stream as one byte array read through GetPropData.
		/// </summary>
		public byte[] Compressions {get {return ObjectUtils.GetPropData(mObject,ObjectMethod.AllEncodingFormats,0,(byte[])null,0);}}
		
		public byte[] GetData() {return ObjectUtils.GetPropData(mObject,ObjectMethod.Data,0,(byte[])null,0);}
		public void CopyData(NStreamObject stream) {mObject.CopyData(stream.mObject);}
		public void SetData(byte[] data)
		{
			// A null array becomes a count of zero rather than an exception; AppendData and
			// CopyData do the same.
			SetData(data,0,data==null ? 0 : data.Length);
		}
		public void SetData(byte[] data,int index,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.Data,0,data,index,count);
		}
		public void SetData(nint data,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.Data,0,data,count);
		}
		public void AppendData(byte[] data)
		{
			AppendData(data,0,data==null ? 0 : data.Length);
		}
		public void AppendData(byte[] data,int index,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.AppendData,0,data,index,count);
		}
		public void AppendData(nint data,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.AppendData,0,data,count);
		}
		/// <summary>
		/// Builds a single buffer with an int header followed by the text to insert. The header
		/// holds the removeList count, then a (position, length) pair for each posList entry. A
		/// position of zero or more takes its length from the next insert string, and a negative
		/// position takes the next removeList value. For example, posList [10, -1], insertList
		/// ["ab"] and removeList [3] give the ints 1, 10, 2, -1, 3, then "ab" at bytes 20 and 21,
		/// 22 bytes in all.
		/// </summary>
		public void InsertData(ref byte[] buffer,IList<string> insertList,IList<int> removeList,IList<int> posList)
		{
			int i,j;
			nint setbuf;
			int sofs=Marshal.SizeOf(typeof(int));
			int dst,st,len00,len10,sti,stj;
			int alen=insertList==null ? 0 : insertList.Count;
			string tmp;
			int count=removeList==null ? 0 : removeList.Count;
			// The header size is one int plus two per position; with 4-byte ints, three positions
			// give 7 × 4 = 28 bytes, where the text starts.
			dst=(1+posList.Count*2)*sofs;
			len00=dst;
			for(st=0;st<alen;st++) len00+=insertList[st].Length;
			// buffer is only replaced when too small, so the caller can reuse it across calls; the
			// stale bytes past len00 are not sent.
			if(buffer==null || buffer.Length<len00) buffer=new byte[len00];
			for(st=0;st<alen;st++)
			{
				tmp=insertList[st];
				for(len10=0;len10<tmp.Length;len10++)
				{
					// Each char keeps only its low 8 bits when cast to a byte.
					buffer[dst]=(byte)tmp[len10];
					dst++;
				}
			}
			System.Runtime.InteropServices.GCHandle gh=new System.Runtime.InteropServices.GCHandle();
			try
			{
				// The buffer is pinned so that its address stays fixed while the header is written
				// and the engine reads it; the handle is freed in finally even on failure.
				gh=SafeUtils.GCHandle_Alloc(buffer,System.Runtime.InteropServices.GCHandleType.Pinned);
				setbuf=SafeUtils.GCHandle_AddrOfPinnedObject(ref gh);
				SafeUtils.Marshal_WriteInt32(setbuf,count);
				sti=0;
				stj=0;
				for(i=0;i<posList.Count;i++)
				{
					SafeUtils.Marshal_WriteInt32(setbuf,(1+i*2)*sofs,posList[i]);
					// Insert strings and removeList values are consumed in order, so insertList
					// needs one entry per nonnegative position and removeList one per negative
					// position, or the indexers throw.
					if(posList[i]>=0)
					{
						tmp=insertList[sti];
						SafeUtils.Marshal_WriteInt32(setbuf,(1+i*2+1)*sofs,tmp.Length);
						sti++;
					}
					else
					{
						SafeUtils.Marshal_WriteInt32(setbuf,(1+i*2+1)*sofs,removeList[stj]);
						stj++;
					}
				}
				// posList.Count goes in the index slot and len00 is the byte size of the whole
				// buffer.
				ObjectUtils.SetPropData(mObject,ObjectMethod.InsertData,posList.Count,setbuf,len00);
			}
			finally
			{
				if(gh.IsAllocated) SafeUtils.GCHandle_Free(ref gh);
			}
		}
				
		/// <summary>
		/// A negative count is clamped to 0 before it reaches the engine.
		/// </summary>
		public void ResetData(int count) {mObject.set_PropInt32(ObjectMethod.ResetData,0,Math.Max(0,count));}
		
		public void CopyData(int dataIndex,byte[] data)
		{
			CopyData(dataIndex,data,0,data==null ? 0 : data.Length);
		}
		public void CopyData(int dataIndex,byte[] data,int index,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.CopyData,dataIndex,data,index,count);
		}
		public void CopyData(int dataIndex,nint data,int count)
		{
			ObjectUtils.SetPropData(mObject,ObjectMethod.CopyData,dataIndex,data,count);
		}
		
		/// <summary>
		/// Reads stream data starting at dataIndex into data, from index on, for count bytes.
		/// </summary>
		public void CopyDataTo(int dataIndex,byte[] data,int index,int count)
		{
			ObjectUtils.GetPropData(mObject,ObjectMethod.Data,dataIndex,data,index,count);
		}

		public string GetText() {return mObject.get_PropString(ObjectMethod.Data,0);}
		public void SetText(string value) {mObject.set_PropString(ObjectMethod.Data,0,value);}
		
		/// <summary>
		/// The getter is called only for its effect, and its result is dropped; ClearData works the
		/// same way.
		/// </summary>
		public void Compress() {mObject.get_PropInt32(ObjectMethod.Compress,0);}
		public bool CompressFlate(bool force,int compressionLevelPercentage=-1)
		{
			return mObject.CompressFlate(force,compressionLevelPercentage);
		}
		public int CompressBrotli(int compressionLevel) {return mObject.get_PropInt32(ObjectMethod.CompressBrotli,compressionLevel);}
		/// <summary>
		/// The force flag travels as the property index, 1 or 0; the two calls below do the same.
		/// </summary>
		public bool CompressAsciiHex(bool force) {return mObject.get_PropBool(ObjectMethod.CompressAsciiHex,force ? 1 : 0);}
		public bool CompressAscii85(bool force) {return mObject.get_PropBool(ObjectMethod.CompressAscii85,force ? 1 : 0);}
		public bool CompressRunLength(bool force) {return mObject.get_PropBool(ObjectMethod.CompressRunLength,force ? 1 : 0);}
		public bool Decompress() {return mObject.get_PropBool(ObjectMethod.Decompress,0);}
		public void ClearData() {mObject.get_PropInt32(ObjectMethod.ClearData,0);}
	}
}
