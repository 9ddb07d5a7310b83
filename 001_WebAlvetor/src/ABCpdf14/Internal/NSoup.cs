/*
 * Wraps a native handle to a soup of indirect objects and forwards each operation to the native
 * library. Every call picks the 32-bit or 64-bit entry point from Product.Uses32Bit. The struct
 * holds only the pointer, so copies share one native soup. NewFromThing registers the pointer with
 * ManagedInvoke.AddRef, and Delete frees the native soup and then calls DecRef, so such a handle
 * needs one Delete. Objects are read and written by id through get_Item and put_Item. Revision and
 * cross-reference queries report the layout of the underlying file, and the stream-data helpers
 * copy raw bytes from a file position.
 */
using System;
using System.Buffers;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NSoup : INOwnedPtr, INPtr
	{
		/// <summary>
		/// The raw native pointer, where zero means no soup; equality and hashing look only at this
		/// value, so two copies of one handle compare equal.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private nint mPtr;
		
		/// <summary>
		/// Used by NewFromThing; the AddRef here is what Delete's DecRef later balances.
		/// </summary>
		private NSoup(nint ptr)
		{
			mPtr=ptr;
			
			ManagedInvoke.AddRef(mPtr);
		}
		
		/// <summary>
		/// Adopts p as it is, with no AddRef; the ownPtr argument is never read.
		/// </summary>
		internal NSoup(bool ownPtr, nint p)
		{
			mPtr=p;
		}

		public bool IsNull {get {return mPtr==System.IntPtr.Zero;}}
		internal nint P {get {return mPtr;}}
		
		public override bool Equals(object obj) {return obj is NSoup && this==(NSoup)obj;}
		public override int GetHashCode() {return mPtr.GetHashCode();}
		public static bool operator ==(NSoup v0,NSoup v1) {return v0.mPtr==v1.mPtr;}
		public static bool operator !=(NSoup v0, NSoup v1) { return !(v0 == v1); }
		
		/// <summary>
		/// Frees the native soup first, then drops the pointer from ManagedInvoke's counts; mPtr is
		/// not cleared, so this struct and its copies still hold the old value afterwards.
		/// </summary>
		public void Delete()
		{
			if(Product.Uses32Bit) NativeMethods.Delete32(mPtr); else NativeMethods.Delete64(mPtr);
			ManagedInvoke.DecRef(mPtr);
		}
		public int Count {get {return Product.Uses32Bit ? NativeMethods.GetCount32(mPtr) : NativeMethods.GetCount64(mPtr);}}
				
		public int Revisions
		{
			get
			{
				// Only a sink for the three-argument overload; the end of file it receives is
				// thrown away.
				long eof=0;
				return GetRevisions(ref eof);
			}
		}
		public int GetRevisions(ref long outEof)
		{
			// pos and wid are sinks too, so of the three values the engine writes only outEof
			// reaches the caller.
			long pos=0;
			long wid=0;
			return GetRevisions(ref outEof,ref pos,ref wid);
		}
				
		/// <summary>
		/// Reads size raw bytes from pos and widens each byte to one char, so byte values 0 to 255
		/// map to U+0000 to U+00FF; bytes 0x41 0x42 give "AB". A size of zero or less returns an
		/// empty string without a native call.
		/// </summary>
		public string GetUnderlyingStreamDataAsString(long pos, int size)
		{
			if(size<=0) return string.Empty;
			// string.Create writes straight into the new string's buffer; the tuple carries the
			// struct, the position and the length into the callback.
			return string.Create(size, (this, pos, size), (c,v) => 
			{
				var (s, p, z) = v;
				byte[] d=new byte[size];
				s.GetUnderlyingStreamData(p, size, d, 0);
				for(int i=0; i!=z; ++i) c[i]=(char)d[i];
			});
		}
		
		/// <summary>
		/// Looks up obj.ID in this soup and asks the native side whether the object found there is
		/// the very one passed in; a null obj answers false without a lookup.
		/// </summary>
		public bool Contains(NIndirectObject obj)
		{
			if(obj.IsNull) return false;
			// Starts as a default, null wrapper, so if GetObject throws, the finally block has
			// nothing to delete.
			NIndirectObject cmp=new NIndirectObject();
			try
			{
				cmp=XUtils.GetObject(this,obj.ID,false,null);
				return NIndirectObject.NativeSame(obj,cmp);
			}
			finally
			{
				// The looked-up object belongs to this method and is deleted even when NativeSame
				// throws.
				if(!cmp.IsNull) cmp.Delete();
			}
		}
		
		/// <summary>
		/// The ID -2 asks put_Item to add the object rather than replace a given ID; the returned
		/// int comes straight from that call.
		/// </summary>
		/// <summary>
		/// The object with that id, as get_Item gives it.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		public NIndirectObject this[int id, ManagedResourceManager.InvokeDelegate invoke] {get {return get_Item(id,invoke);}}
		/// <summary>
		/// Wraps whatever pointer the native call returns; the invoke delegate is handed straight
		/// to the engine.
		/// </summary>
		public NIndirectObject get_Item(int id, ManagedResourceManager.InvokeDelegate invoke) {return new NIndirectObject(Product.Uses32Bit ? NativeMethods.GetItem32(mPtr,id,invoke) : NativeMethods.GetItem64(mPtr,id,invoke));}
		/// <summary>
		/// An id of -2 adds the object under a new id; the answer is the id used.
		/// </summary>
		public int put_Item(int id, NIndirectObject obj) {NativeInvoke.NI(); return Product.Uses32Bit ? NativeMethods.PutItem32(mPtr,id,obj.P) : NativeMethods.PutItem64(mPtr,id,obj.P);}
		public NIndirectObject GetOfType(int start, bool streamOnly, ObjectType[] types, int count) {return new NIndirectObject(Product.Uses32Bit ? NativeMethods.GetOfType32(mPtr,start,streamOnly,types,count) : NativeMethods.GetOfType64(mPtr,start,streamOnly,types,count));}
		public int GetRevisionEOFs(int start, long[] eofs, int count) {return Product.Uses32Bit ? NativeMethods.GetRevisionEOFs32(mPtr,start,eofs,count) : NativeMethods.GetRevisionEOFs64(mPtr,start,eofs,count);}
		/// <summary>
		/// The end of file offset of one revision, counted from 1.
		/// </summary>
		public long GetRevisionEOF(int revision) {long eof=0; if(Product.Uses32Bit) NativeMethods.GetRevisionEOFs32(mPtr,revision,ref eof,1); else NativeMethods.GetRevisionEOFs64(mPtr,revision,ref eof,1); return eof;}
		/// <summary>
		/// The error text comes back from the engine as a BSTR and is marshalled into a managed
		/// string.
		/// </summary>
		public long GetXREFPosFromEOF(long eof, out string error) {return Product.Uses32Bit ? NativeMethods.GetXRefPosFromEof32(mPtr,eof,out error) : NativeMethods.GetXRefPosFromEof64(mPtr,eof,out error);}
		/// <summary>
		/// Reads the cross-reference section at pos with the given reader; the engine answers the
		/// object found and writes the reader to use next.
		/// </summary>
		public NXRefReader GetXREFFromPos(NXRefReader reader, int index, long pos, out NIndirectObject obj, ref long outStart, ref long outEnd, ref long outPrev, ref long outSize, ref long outLength, out string error)
		{
			NativeInvoke.NI();
			// next starts as the current reader, so if the engine leaves it unchanged the caller
			// gets the same reader back.
			nint next = reader.P;
			nint found = Product.Uses32Bit ? NativeMethods.GetXRefFromPos32(mPtr,reader.P,index,pos,ref next,ref outStart,ref outEnd,ref outPrev,ref outSize,ref outLength,out error) : NativeMethods.GetXRefFromPos64(mPtr,reader.P,index,pos,ref next,ref outStart,ref outEnd,ref outPrev,ref outSize,ref outLength,out error);
			// The found object and the next reader are both wrapped from raw pointers; neither
			// wrapper gets an AddRef here.
			obj = new NIndirectObject(found);
			return new NXRefReader(next);
		}
		/// <summary>
		/// chars is narrowed to a char and passed by reference; any value the engine writes back to
		/// it is dropped, and the long result is returned as it is.
		/// </summary>
		public long GetUnderlyingStreamData(long pos, long size, byte[] data, int chars) {char ch=(char)chars; return Product.Uses32Bit ? NativeMethods.GetUnderlyingStreamData32(mPtr,pos,size,data,ref ch) : NativeMethods.GetUnderlyingStreamData64(mPtr,pos,size,data,ref ch);}
		/// <summary>
		/// The soup of the objects an indirect object holds, such as an object stream.
		/// </summary>
		public static NSoup NewFromThing(NIndirectObject thing) {NativeInvoke.NI(); return new NSoup(Product.Uses32Bit ? NativeMethods.NewFromThing32(ManagedInvoke.Data,thing.P) : NativeMethods.NewFromThing64(ManagedInvoke.Data,thing.P));}
		/// <summary>
		/// The number of revisions; the engine writes the end of file, cross-reference position
		/// and offset width of the last.
		/// </summary>
		public int GetRevisions(ref long outEof, ref long outPos, ref long outWidth) {return Product.Uses32Bit ? NativeMethods.GetRevisions32(mPtr,ref outEof,ref outPos,ref outWidth) : NativeMethods.GetRevisions64(mPtr,ref outEof,ref outPos,ref outWidth);}
		/// <summary>
		/// A size of zero or less gives an empty array and no native call; otherwise the array is
		/// exactly size bytes long, and the count from GetUnderlyingStreamData is not passed on.
		/// </summary>
		public byte[] GetUnderlyingStreamDataAsBytes(long pos, long size)
		{
			byte[] data = new byte[size > 0 ? size : 0];
			if (data.Length > 0) GetUnderlyingStreamData(pos, size, data, 0);
			return data;
		}
		/// <summary>
		/// Uses put_Item's -2 id, so the returned int is the id that was assigned.
		/// </summary>
		public int Add(NIndirectObject obj) {return put_Item(-2,obj);}
		public int Remove(int id) {NativeInvoke.NI(); return Product.Uses32Bit ? NativeMethods.Remove32(mPtr,id) : NativeMethods.Remove64(mPtr,id);}
		
		/// <summary>
		/// Lazily attaches an ObjectSoup to obj. Once obj.mObjects is set, later calls return at
		/// once, so at most one soup is built per object. When the engine gives no soup, mObjects
		/// stays null and can be tried again on the next call.
		/// </summary>
		public static void ReadyObjectSoup(Objects.IndirectObject obj)
		{
			if(obj.mObjects!=null) return;
			NSoup us=NewFromThing(obj.mIndirectObject);
			if(us.IsNull) return;
			// The new native handle passes to the ObjectSoup and is not deleted here.
			obj.mObjects=new Objects.ObjectSoup(us,null);
		}
		
		/// <summary>
		/// An opaque reader pointer carried from one GetXREFFromPos call to the next; nothing here
		/// deletes it or counts references to it.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct NXRefReader
		{
			internal nint P;
			internal NXRefReader(nint p) {P = p;}
		}	
		
		/// <summary>
		/// Each export is declared twice with the same entry point, once for each library bitness;
		/// the wrappers above choose between them on every call.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint New32(nint doc);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint New64(nint doc);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_NewFromThing", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint NewFromThing32(nint doc, nint thing);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_NewFromThing", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint NewFromThing64(nint doc, nint thing);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern void Delete32(nint soup);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern void Delete64(nint soup);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_get_Count", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetCount32(nint soup);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_get_Count", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetCount64(nint soup);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_get_Revisions", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisions32(nint soup, ref long eof, ref long pos, ref long width);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_get_Revisions", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisions64(nint soup, ref long eof, ref long pos, ref long width);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetRevisionEOFs", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisionEOFs32(nint soup, int start, long[] eofs, int count);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetRevisionEOFs", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisionEOFs64(nint soup, int start, long[] eofs, int count);
			/// <summary>
			/// A ref long overload of the same export lets GetRevisionEOF read a single end of
			/// file, with count 1, without allocating an array.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetRevisionEOFs", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisionEOFs32(nint soup, int start, ref long eofs, int count);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetRevisionEOFs", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int GetRevisionEOFs64(nint soup, int start, ref long eofs, int count);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetXREFPosFromEOF", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern long GetXRefPosFromEof32(nint soup, long eof, [MarshalAs(UnmanagedType.BStr)] out string error);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetXREFPosFromEOF", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern long GetXRefPosFromEof64(nint soup, long eof, [MarshalAs(UnmanagedType.BStr)] out string error);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetXREFFromPos", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetXRefFromPos32(nint soup, nint reader, int index, long pos, ref nint nextReader, ref long outStart, ref long outEnd, ref long outPrev, ref long outSize, ref long outLength, [MarshalAs(UnmanagedType.BStr)] out string error);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetXREFFromPos", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetXRefFromPos64(nint soup, nint reader, int index, long pos, ref nint nextReader, ref long outStart, ref long outEnd, ref long outPrev, ref long outSize, ref long outLength, [MarshalAs(UnmanagedType.BStr)] out string error);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetUnderlyingStreamData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern long GetUnderlyingStreamData32(nint soup, long pos, long size, byte[] data, ref char chars);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetUnderlyingStreamData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern long GetUnderlyingStreamData64(nint soup, long pos, long size, byte[] data, ref char chars);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_get_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetItem32(nint soup, int id, ManagedResourceManager.InvokeDelegate invoke);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_get_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetItem64(nint soup, int id, ManagedResourceManager.InvokeDelegate invoke);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_put_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int PutItem32(nint soup, int id, nint obj);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_put_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int PutItem64(nint soup, int id, nint obj);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_GetOfType", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetOfType32(nint soup, int start, bool flag, ObjectType[] types, int count);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_GetOfType", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern nint GetOfType64(nint soup, int start, bool flag, ObjectType[] types, int count);
			[DllImport("ABCpdf14-32.dll", EntryPoint="NSoup_Remove", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int Remove32(nint soup, int id);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NSoup_Remove", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)] public static extern int Remove64(nint soup, int id);
		}
	}
}
