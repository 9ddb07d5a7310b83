/*
 * Presents a stream object as a view over an NIndirectObject. It holds no native handle of its
 * own, and each call goes to the wrapped object's property getters and setters or to
 * ObjectUtils.GetPropData/SetPropData, selected by an ObjectMethod code. Several actions, such as
 * Compress, ClearData and the Compress methods, run by reading a property, with the index argument
 * carrying options like force. Delete, equality and hashing pass straight to the wrapped object.
 */
namespace WebAlvetor.ABCpdf13.Internal;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

[StructLayout(LayoutKind.Auto)]
internal struct NStreamObject: INOwnedPtr, INPtr
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NIndirectObject mObject;
	internal NStreamObject(NIndirectObject obj) { mObject = obj; }
	public bool IsNull { get { return mObject.IsNull; } }
	public NIndirectObject Obj { get { return mObject; } } 
	public override bool Equals(object obj) { return obj is NStreamObject && this == (NStreamObject)obj; }
	public override int GetHashCode() { return mObject.GetHashCode(); }
	public static bool operator ==(NStreamObject v0, NStreamObject v1) { return v0.mObject == v1.mObject; }
	public static bool operator !=(NStreamObject v0, NStreamObject v1) { return v0.mObject != v1.mObject; }
	/// <summary>
	/// Deletes the wrapped object itself, so deleting both the view and Obj releases it twice.
	/// </summary>
	public void Delete() { mObject.Delete(); }
	public int ID { get { return mObject.ID; } }
	public int Gen { get { return mObject.Gen; } }
	internal int get_PropInt32(int type, int index) { return mObject.get_PropInt32(type, index); }
	internal void set_PropInt32(int type, int index, int val) { mObject.set_PropInt32(type, index, val); }
	internal bool get_PropBool(int type, int index) { return mObject.get_PropBool(type, index); }
	internal void set_PropBool(int type, int index, bool val) { mObject.set_PropBool(type, index, val); }
	internal string get_PropString(int type, int index) { return mObject.get_PropString(type, index); }
	internal void set_PropString(int type, int index, string val) { mObject.set_PropString(type, index, val); }
	public int Length { get { return mObject.get_PropInt32(ObjectMethod.Length, 0); } }
	public bool Compressed { get { return mObject.get_PropBool(ObjectMethod.Encoded, 0); } }
	public int Compression { get { return mObject.get_PropInt32(ObjectMethod.EncodingFormat, 0); } }
	public byte[] Compressions { get { return ObjectUtils.GetPropData(mObject, ObjectMethod.AllEncodingFormats, 0, null, 0, null); } }
	public byte[] GetData() { return ObjectUtils.GetPropData(mObject, ObjectMethod.Data, 0, null, 0, null); }
	public void CopyData(NStreamObject stream) { mObject.CopyData(stream.mObject); }
	/// <summary>
	/// A null array is forwarded with a count of 0 instead of throwing on data.Length; AppendData
	/// and CopyData do the same.
	/// </summary>
	public void SetData(byte[] data) { SetData(data, 0, data == null ? 0 : data.Length); }
	public void SetData(byte[] data, int index, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.Data, 0, data, index, count); }
	public void SetData(IntPtr data, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.Data, 0, data, count); }
	public void AppendData(byte[] data) { AppendData(data, 0, (data == null ? 0 : data.Length)); }
	public void AppendData(byte[] data, int index, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.AppendData, 0, data, index, count); }
	public void AppendData(IntPtr data, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.AppendData, 0, data, count); }
	/// <summary>
	/// Packs a batch of edits into one buffer: 1 + 2 × posList.Count ints, then the bytes of every
	/// insertList string in order. The first int is removeList's count. Position i then gets
	/// posList[i], followed by the next insert string's length when the position is 0 or more, or
	/// the next removeList value when it is negative.
	/// </summary>
	public void InsertData(ref byte[] buffer, IList<string> insertList, IList<int> removeList, IList<int> posList)
	{
		int i;
		IntPtr intPtr;
		int intSize = Marshal.SizeOf(typeof(int));
		int k, j, n;
		int length, pos, endPos, outLen, iIndex, dIndex;
		// Null insert and remove lists count as empty. posList must be non-null, and it must hold
		// no more non-negative entries than insertList has strings and no more negative ones than
		// removeList has values, or the indexing below throws.
		int insertCount = (insertList == null ? 0 : insertList.Count), removeCount = (removeList == null ? 0 : removeList.Count);
		string s;

		// Example: posList [10, -1], insertList ["ab"] and removeList [3] give a 20-byte header
		// ((1 + 2*2) * 4) and a length of 22. The header reads 1, 10, 2, -1, 3, and bytes 20–21
		// hold 'a' and 'b'.
		outLen = (1 + posList.Count * 2) * intSize;
		length = outLen;
		for (k = 0; k < insertCount; k++)
			length += insertList[k].Length;
		// A caller buffer that is long enough is reused and a short one is replaced, with the ref
		// parameter returning the new array; bytes past length are not sent.
		if (buffer == null || buffer.Length < length)
			buffer = new byte[length];
		for (j = 0; j < insertCount; j++)
		{
			s = insertList[j];
			for (n = 0; n < s.Length; n++)
			{
				// Each char keeps only its low byte.
				buffer[outLen] = (byte)s[n];
				outLen++;

			}
		}
		GCHandle gcHandle = new GCHandle();
		try
		{
			// Pinned so that the address given to native code stays fixed during SetPropData;
			// finally frees the handle even if a write or the native call throws.
			gcHandle = SafeUtils.GCHandle_Alloc(buffer, GCHandleType.Pinned);
			intPtr = SafeUtils.GCHandle_AddrOfPinnedObject(ref gcHandle);
			SafeUtils.Marshal_WriteInt32(intPtr, removeCount);
			iIndex = 0;
			dIndex = 0;
			for (i = 0; i < posList.Count; i++)
			{
				SafeUtils.Marshal_WriteInt32(intPtr, (1 + i * 2) * intSize, posList[i]);
				if (posList[i] >= 0)
				{
					s = insertList[iIndex];
					SafeUtils.Marshal_WriteInt32(intPtr, (1 + i * 2 + 1) * intSize, s.Length);
					iIndex++;
				}
				else
				{
					SafeUtils.Marshal_WriteInt32(intPtr, (1 + i * 2 + 1) * intSize, removeList[dIndex]);
					dIndex++;
				}
			}
			ObjectUtils.SetPropData(mObject, ObjectMethod.InsertData, posList.Count, intPtr, length);
		}
		finally
		{
			if (gcHandle.IsAllocated)
				SafeUtils.GCHandle_Free(ref gcHandle);
		}
	}
	/// <summary>
	/// Negative counts are clamped, e.g. -3 sends 0.
	/// </summary>
	public void ResetData(int count) { mObject.set_PropInt32(ObjectMethod.ResetData, 0, Math.Max(0, count)); }
	public void CopyData(int dataIndex, byte[] data) { CopyData(dataIndex, data, 0, (data == null ? 0 : data.Length)); }
	public void CopyData(int dataIndex, byte[] data, int index, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.CopyData, dataIndex, data, index, count); }
	public void CopyData(int dataIndex, IntPtr data, int count) { ObjectUtils.SetPropData(mObject, ObjectMethod.CopyData, dataIndex, data, count); }
	public void CopyDataTo(int dataIndex, byte[] data, int index, int count) { ObjectUtils.GetPropData(mObject, ObjectMethod.Data, dataIndex, data, index, count); }
	public string GetText() { return mObject.get_PropString(ObjectMethod.Data, 0); }
	public void SetText(string value) { mObject.set_PropString(ObjectMethod.Data, 0, value); }
	/// <summary>
	/// Reading this property performs the compression, and its int result is ignored; ClearData
	/// works the same way.
	/// </summary>
	public void Compress() { mObject.get_PropInt32(ObjectMethod.Compress, 0); }
	public bool CompressFlate(bool force, int compressionLevelPercentage = -1) { return mObject.CompressFlate(force, compressionLevelPercentage); }
	/// <summary>
	/// force travels as index 1 or 0.
	/// </summary>
	public bool CompressAsciiHex(bool force) { return mObject.get_PropBool(ObjectMethod.CompressAsciiHex, (force ? 1 : 0)); }
	public bool CompressAscii85(bool force) { return mObject.get_PropBool(ObjectMethod.CompressAscii85, (force ? 1 : 0)); }
	public bool CompressRunLength(bool force) { return mObject.get_PropBool(ObjectMethod.CompressRunLength, (force ? 1 : 0)); }
	public bool Decompress() { return mObject.get_PropBool(ObjectMethod.Decompress, 0); }
	public void ClearData() { mObject.get_PropInt32(ObjectMethod.ClearData, 0); }
}
