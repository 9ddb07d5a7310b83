/*
 * Wraps native handles from a 32-bit or 64-bit native library in small value types, and picks the
 * matching import on every call from Product.Uses32Bit. NSoup holds a collection of indirect
 * objects that are looked up by ID. Its constructors register the pointer with
 * ManagedInvoke.AddRef, and Delete frees the native object before calling DecRef. NStreamConvert
 * follows the same create, use and Delete pattern to convert byte ranges. NStreamObject has no
 * handle of its own: it forwards every stream operation to an NIndirectObject as a property read
 * or write keyed by an ObjectMethod code.
 */
using System;
using System.IO.Compression;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf12.Internal.ManagedResource;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal
{
	//==============================================================================
	#region NSoup
	[StructLayout( LayoutKind.Auto )]
	[SecuritySafeCritical]
	internal partial struct NSoup: INOwnedPtr
	{
		/// <summary>
		/// Native handle; zero means null. Struct copies share this pointer, so Delete must run
		/// only once for all the copies.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] nint mPtr;
		/// <summary>
		/// Registers the pointer through ManagedInvoke.AddRef, which Delete balances with DecRef.
		/// New and NewFromThing both create their values through this constructor.
		/// </summary>
		NSoup( nint fs ) { mPtr = fs; ManagedInvoke.AddRef( mPtr ); }
		/// <summary>
		/// Stores the pointer without calling AddRef; the bool only selects this overload.
		/// </summary>
		internal NSoup( bool dummy, nint fs ) { mPtr = fs; }
		public bool IsNull { get { return mPtr == default(nint); } }
		internal nint P { get { return mPtr; } }
		/// <summary>
		/// Equality is identity of the native pointer, so two wrappers around the same handle
		/// compare equal.
		/// </summary>
		public override bool Equals( object obj ) { return (obj is NSoup) && (this == (NSoup)obj); }
		public override int GetHashCode() { return mPtr.GetHashCode(); }
		public static bool operator==( NSoup fi, NSoup se ) { return fi.mPtr == se.mPtr; }
		/// <summary>
		/// Creates an empty native collection bound to ManagedInvoke.Data.
		/// </summary>
		public static NSoup New()
		{
			return new NSoup( Product.Uses32Bit?
				NativeMethods.New32( ManagedInvoke.Data ):
				NativeMethods.New64( ManagedInvoke.Data ) );
		}
		/// <summary>
		/// Builds a collection from an indirect object's pointer; ReadyObjectSoup checks the result
		/// with IsNull before using it.
		/// </summary>
		public static NSoup NewFromThing( NIndirectObject thing )
		{
			return new NSoup( Product.Uses32Bit?
				NativeMethods.NewFromThing32( ManagedInvoke.Data, thing.P ):
				NativeMethods.NewFromThing64( ManagedInvoke.Data, thing.P ));
		}
		/// <summary>
		/// The native object is freed first and the pointer is unregistered afterwards.
		/// </summary>
		public void Delete()
		{
			if ( Product.Uses32Bit )
			{ NativeMethods.Delete32( mPtr ); }
			else
			{ NativeMethods.Delete64( mPtr ); }
			ManagedInvoke.DecRef( mPtr );
		}
		public int Count { get {
			if ( Product.Uses32Bit )
			{ return NativeMethods.Count32( mPtr ); }
			return NativeMethods.Count64( mPtr ); } }
		public int Revisions { get {
			if ( Product.Uses32Bit )
			{ return NativeMethods.Revisions32( mPtr ); }
			return NativeMethods.Revisions64( mPtr ); } }
		/// <summary>
		/// index is passed to the native side unchecked; the result is a 64-bit file offset.
		/// </summary>
		public long GetRevisionEOF (int index) {
			if ( Product.Uses32Bit )
			{ return NativeMethods.GetRevisionEOF32( mPtr, index ); }
			return NativeMethods.GetRevisionEOF64( mPtr, index ); }
		/// <summary>
		/// pf is handed to the native lookup. The returned wrapper holds its own native object, so
		/// the caller must Delete it, as Contains does.
		/// </summary>
		public NIndirectObject get_Item( int id, ManagedResourceManager.InvokeDelegate pf )
		{
			return new NIndirectObject(
				Product.Uses32Bit?
				NativeMethods.GetItem32( mPtr, id, pf ):
				NativeMethods.GetItem64( mPtr, id, pf ) );
		}
		/// <summary>
		/// Add reuses this setter with a fixed id of -2, not a caller-supplied ID.
		/// </summary>
		public int put_Item( int id, NIndirectObject thing )
		{
			if ( Product.Uses32Bit )
			{ return NativeMethods.PutItem32( mPtr, id, thing.P ); }
			return NativeMethods.PutItem64( mPtr, id, thing.P );
		}
		/// <summary>
		/// nOt travels beside aOt as its element count, so it must not exceed aOt.Length.
		/// </summary>
		public NIndirectObject GetOfType( int id, bool bFollow, ObjectType[] aOt, int nOt )
		{
			return new NIndirectObject(
				Product.Uses32Bit?
				NativeMethods.GetOfType32( mPtr, id, bFollow, aOt, nOt ):
				NativeMethods.GetOfType64( mPtr, id, bFollow, aOt, nOt ) );
		}
		public int Remove( int id )
		{
			if ( Product.Uses32Bit )
			{ return NativeMethods.Remove32( mPtr, id ); }
			return NativeMethods.Remove64( mPtr, id );
		}
		/// <summary>
		/// A null match returns false without any lookup. Otherwise the object stored under
		/// match.ID is fetched and compared natively with match.
		/// </summary>
		public bool Contains( NIndirectObject match )
		{
			if ( match.IsNull )
			{ return false; }
			// Starts as default so that the finally block skips Delete if GetObject throws before
			// anything is assigned.
			NIndirectObject thing = default(NIndirectObject);
			try
			{
				thing = XUtils.GetObject( this, match.ID, false, null );
				return NIndirectObject.NativeSame( match, thing );
			}
			finally
			{
				// Releases the temporary lookup result even when NativeSame throws.
				if ( !thing.IsNull )
				{ thing.Delete(); }
			}
		}
		public int Add( NIndirectObject thing ) { return put_Item( -2, thing ); }
		/// <summary>
		/// Creates obj.mObjects lazily, at most once. If the native call yields a null soup,
		/// mObjects stays null and a later call tries again.
		/// </summary>
		public static void ReadyObjectSoup( IndirectObject obj )
		{
			if ( obj.mObjects != null )
			{ return; }
			NSoup soup = NewFromThing( obj.mIndirectObject );
			if ( !soup.IsNull )
			{ obj.mObjects = new ObjectSoup( soup, null ); }
		}
		#region "NativeMethods"
		/// <summary>
		/// Each entry point is imported twice under the same EntryPoint name, once from each DLL,
		/// with the cdecl calling convention and Unicode strings.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods
		{
			#region Imports
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_New",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint New32( nint pData );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_New",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint New64( nint pData );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_NewFromThing",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint NewFromThing32( nint pData, nint pi );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_NewFromThing",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint NewFromThing64( nint pData, nint pi );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_Delete",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void Delete32( nint pd );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_Delete",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void Delete64( nint pd );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Count",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Count32( nint ps );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Count",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Count64( nint ps );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Revisions",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Revisions32( nint ps );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Revisions",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Revisions64( nint ps );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_GetRevisionEOF",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern long GetRevisionEOF32( nint ps, int i );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_GetRevisionEOF",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern long GetRevisionEOF64( nint ps, int i );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Item",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint GetItem32( nint ps, int id, ManagedResourceManager.InvokeDelegate pf );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_get_Item",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint GetItem64( nint ps, int id, ManagedResourceManager.InvokeDelegate pf );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_put_Item",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int PutItem32( nint ps, int id, nint pi );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_put_Item",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int PutItem64( nint ps, int id, nint pi );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_GetOfType",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint GetOfType32( nint ps, int id, bool bFollow, ObjectType[] aOt, int nOt );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_GetOfType",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint GetOfType64( nint ps, int id, bool bFollow, ObjectType[] aOt, int nOt );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_Remove",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Remove32( nint ps, int id );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NSoup_Remove",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int Remove64( nint ps, int id );
			#endregion
		}
		#endregion
	}
	#endregion
	#region NStreamConvert
	[StructLayout( LayoutKind.Auto )]
	[SecuritySafeCritical]
	internal partial struct NStreamConvert: INOwnedPtr
	{
		/// <summary>
		/// Method code passed as the method argument of New.
		/// </summary>
		public const int Zlib = 2053925218;
		/// <summary>
		/// FlagCompress is zero, so it is the value used when no other flag bit is set.
		/// </summary>
		public const int FlagCompress = (int)0;
		public const int FlagDecompress = (int)1;
		public const int FlagAdvanced = (int)2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] nint mPtr;
		/// <summary>
		/// Registers the new pointer with AddRef; Delete releases it in the same order as NSoup.
		/// </summary>
		NStreamConvert( nint kt ) { mPtr = kt; ManagedInvoke.AddRef( mPtr ); }
		public bool IsNull { get { return mPtr == default(nint); } }
		public override bool Equals( object obj ) { return (obj is NStreamConvert) && (this == (NStreamConvert)obj); }
		public override int GetHashCode() { return mPtr.GetHashCode(); }
		public static bool operator==( NStreamConvert fi, NStreamConvert se ) { return fi.mPtr == se.mPtr; }
		/// <summary>
		/// data is marshalled as a Unicode string together with the method, flags and level values.
		/// </summary>
		public static NStreamConvert New( int method, int flags, int level, string data )
		{
			return new NStreamConvert( Product.Uses32Bit?
				NativeMethods.New32( ManagedInvoke.Data, method, flags, level, data ):
				NativeMethods.New64( ManagedInvoke.Data, method, flags, level, data ) );
		}
		public void Delete()
		{
			if ( Product.Uses32Bit )
			{ NativeMethods.Delete32( mPtr ); }
			else
			{ NativeMethods.Delete64( mPtr ); }
			ManagedInvoke.DecRef( mPtr );
		}
		/// <summary>
		/// Converts pbSrc[ibSrc, ibSrc+cbSrc) into pbDest[ibDest, ibDest+cbDest). The offsets are
		/// not checked here, so each range must lie inside its array. The int return value and
		/// pResult come straight from the native call.
		/// </summary>
		public int Convert( int flags, byte[] pbSrc, int ibSrc, int cbSrc, byte[] pbDest, int ibDest, int cbDest, out int pResult )
		{
			if ( Product.Uses32Bit )
			{ return NativeMethods.ConvertStream32( mPtr, flags, pbSrc, ibSrc, cbSrc, pbDest, ibDest, cbDest, out pResult ); }
			return NativeMethods.ConvertStream64( mPtr, flags, pbSrc, ibSrc, cbSrc, pbDest, ibDest, cbDest, out pResult );
		}
		#region "NativeMethods"
		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods
		{
			#region Imports
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_NewStreamConvert",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint New32( nint pDoc, int method, int flags, int level, string data );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_NewStreamConvert",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern nint New64( nint pDoc, int method, int flags, int level, string data );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_DeleteStreamConvert",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void Delete32( nint pkt );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_DeleteStreamConvert",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern void Delete64( nint pkt );
			[DllImport("ABCpdf12-32.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int ConvertStream32( nint pkt, int flags, byte[] pbSrc, int ibSrc, int cbSrc, byte[] pbDest, int ibDest, int cbDest, out int pResult );
			[DllImport("ABCpdf12-64.dll",CallingConvention=CallingConvention.Cdecl,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",CharSet=CharSet.Unicode,SetLastError=true)]
			public static extern int ConvertStream64( nint pkt, int flags, byte[] pbSrc, int ibSrc, int cbSrc, byte[] pbDest, int ibDest, int cbDest, out int pResult );
			#endregion
		}
		#endregion
	}
	#endregion
	#region NStreamObject
	/// <summary>
	/// Adds no ownership of its own: IsNull, Delete and equality all forward to the wrapped
	/// NIndirectObject.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	internal struct NStreamObject: INOwnedPtr
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] NIndirectObject mObject;
		internal NStreamObject( NIndirectObject obj ) { mObject = obj; }
		public bool IsNull { get { return mObject.IsNull; } }
		public NIndirectObject Obj { get { return mObject; } }
		public override bool Equals( object obj ) { return (obj is NStreamObject) && (this == (NStreamObject)obj); }
		public override int GetHashCode() { return mObject.GetHashCode(); }
		public static bool operator==( NStreamObject fi, NStreamObject se ) { return fi.mObject == se.mObject; }
		public static bool operator!=( NStreamObject fi, NStreamObject se ) { return fi.mObject != se.mObject; }
		public void Delete() { mObject.Delete(); }
		public int ID { get { return mObject.ID; } }
		public int Gen { get { return mObject.Gen; } }
		internal void set_PropInt32( int type, int id, int value ) { mObject.set_PropInt32( type, id, value ); }
		internal int get_PropInt32( int type, int id ) { return mObject.get_PropInt32( type, id ); }
		internal void set_PropBool( int type, int id, bool value ) { mObject.set_PropBool( type, id, value ); }
		internal bool get_PropBool( int type, int id ) { return mObject.get_PropBool( type, id ); }
		internal void set_PropString( int type, int id, string value ) { mObject.set_PropString( type, id, value ); }
		internal string get_PropString( int type, int id ) { return mObject.get_PropString( type, id ); }
		#region "XStreamObject"
		/// <summary>
		/// Each stream property is a property read on the wrapped object, keyed by an ObjectMethod
		/// code with id 0.
		/// </summary>
		public int Length { get { return mObject.get_PropInt32( ObjectMethod.Length, 0 ); } }
		public bool Compressed { get { return mObject.get_PropBool( ObjectMethod.Encoded, 0 ); } }
		public int Compression { get { return mObject.get_PropInt32( ObjectMethod.EncodingFormat, 0 ); } }
		/// <summary>
		/// Returns the raw bytes of the AllEncodingFormats property.
		/// </summary>
		public byte[] Compressions { get { return ObjectUtils.GetPropData( mObject, ObjectMethod.AllEncodingFormats, 0, null ); } }

		public byte[] GetData()
		{
			return ObjectUtils.GetPropData( mObject, ObjectMethod.Data, 0, null );
		}
		public void CopyData( NStreamObject source ) { mObject.CopyData( source.mObject ); }
		/// <summary>
		/// A null array becomes an empty range (offset 0, count 0) instead of throwing.
		/// </summary>
		public void SetData( byte[] pv ) { SetData( pv, 0, (pv == null? 0: pv.Length) ); }
		public void SetData( byte[] pv, int ib, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.Data, 0, pv, ib, cb ); }
		/// <summary>
		/// Takes an unmanaged pointer; cb bytes must be readable from pv.
		/// </summary>
		public void SetData( nint pv, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.Data, 0, pv, cb ); }
		/// <summary>
		/// Same null handling as SetData, but the bytes go to AppendData instead of replacing Data.
		/// </summary>
		public void AppendData( byte[] pv ) { AppendData( pv, 0, (pv == null? 0: pv.Length) ); }
		public void AppendData( byte[] pv, int ib, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.AppendData, 0, pv, ib, cb ); }
		public void AppendData( nint pv, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.AppendData, 0, pv, cb ); }
		/// <summary>
		/// Packs a header of 32-bit ints followed by the string bytes into pkv, then sends it
		/// through InsertData. Example: veloc={5,-1}, vstr={"ab"}, vloc={7} gives a 22-byte buffer.
		/// The ints at offsets 0..16 hold 1,5,2,-1,7 and bytes 20..21 hold 'a','b'. veloc must not
		/// be null.
		/// </summary>
		public void InsertData( ref byte[] pkv, IList<string> vstr, IList<int> vloc, IList<int> veloc )
		{
			nint ikv;
			// Four bytes per header int.
			int wdSz = Marshal.SizeOf( typeof(int) );
			int nvstr = (vstr == null? 0: vstr.Count);
			// One leading count int, plus two ints for each veloc entry.
			int nevalues = 1+veloc.Count*2;
			// ikb is where the string bytes start; icb grows to the total buffer size.
			int ikb = nevalues*wdSz, icb = ikb;
			string str;
			for ( int iis = 0; iis < nvstr; iis++ )
			{ icb += vstr[iis].Length; }
			//	There is an unfortunate amount of guesswork here only because we wanted to take an
			//	optional parameter and change it to (in,out).
			if ( pkv == null || pkv.Length < icb )
			{ pkv = new byte[icb]; }
			// Each char is truncated to its low byte, so only single-byte characters survive
			// unchanged.
			for ( int iis = 0; iis < nvstr; iis++ )
			{
				str = vstr[iis];
				for ( int ii = 0; ii < str.Length; ii++, ikb++ )
				{ pkv[ikb] = (byte)str[ii]; }
			}
			// Pins pkv so its address stays fixed while the header is written and the native side
			// reads it.
			GCHandle gch = default(GCHandle);
			try
			{
				gch = SafeUtils.GCHandle_Alloc( pkv, GCHandleType.Pinned );
				ikv = SafeUtils.GCHandle_AddrOfPinnedObject( ref gch );
				// The first int is the vloc count, or 0 when vloc is null.
				SafeUtils.Marshal_WriteInt32( ikv, (vloc == null? 0: vloc.Count) );
				// iis and ief advance separately. vstr needs at least as many entries as veloc has
				// non-negative values, and vloc at least as many as veloc has negative ones.
				for ( int ii = 0, iis=0, ief=0; ii < veloc.Count; ii++ )
				{
					SafeUtils.Marshal_WriteInt32( ikv, (1+ii*2)*wdSz, veloc[ii] );
					if ( veloc[ii] >= 0 )
					{	//veloc[ii] is a string length
						str = vstr[iis];
						SafeUtils.Marshal_WriteInt32( ikv, (1+ii*2+1)*wdSz, str.Length );
						++iis;
					}
					else
					{	// veloc[ii] is an enum for an iStream.Seek instruction
						SafeUtils.Marshal_WriteInt32( ikv, (1+ii*2+1)*wdSz, vloc[ief] );
						++ief;
					}
				}
				// veloc.Count goes in the id slot and icb as the length, so any spare bytes in a
				// reused larger pkv are not sent.
				ObjectUtils.SetPropData( mObject, ObjectMethod.InsertData, veloc.Count, ikv, icb );
			}
			finally
			{
				// Frees the handle only if pinning succeeded.
				if ( gch.IsAllocated )
				{ SafeUtils.GCHandle_Free( ref gch ); }
			}
		}
		/// <summary>
		/// Negative values are clamped, so -3 resets to 0.
		/// </summary>
		public void ResetData( int saved ) { mObject.set_PropInt32( ObjectMethod.ResetData, 0, Math.Max( 0, saved ) ); }
		/// <summary>
		/// A null array becomes a zero-length copy at start.
		/// </summary>
		public void CopyData( int start, byte[] pv ) { CopyData( start, pv, 0, pv == null? 0: pv.Length ); }
		public void CopyData( int start, byte[] pv, int ib, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.CopyData, start, pv, ib, cb ); }
		public void CopyData( int start, nint pv, int cb ) { ObjectUtils.SetPropData( mObject, ObjectMethod.CopyData, start, pv, cb ); }
		// data must be at least cbData in length or we will crash
		public void CopyDataTo( int ibData, byte[] data, int ibDest, int cbDest ) { ObjectUtils.GetPropData( mObject, ObjectMethod.Data, ibData, data, ibDest, cbDest ); }
		/// <summary>
		/// Reads and writes the same Data property as GetData and SetData, but as a string.
		/// </summary>
		public string GetText() { return mObject.get_PropString( ObjectMethod.Data, 0 ); }
		public void SetText( string psData ) { mObject.set_PropString( ObjectMethod.Data, 0, psData ); }
		/// <summary>
		/// Compression is triggered by reading the Compress property; the returned int is
		/// discarded.
		/// </summary>
		public void Compress() { mObject.get_PropInt32( ObjectMethod.Compress, 0 ); }
		/// <summary>
		/// The bool is passed in the id slot as 1 or 0; the return value reports the native result.
		/// </summary>
		public bool CompressFlate( bool fp ) { return mObject.get_PropBool( ObjectMethod.CompressFlate, fp? 1: 0 ); }
		public bool CompressAsciiHex( bool fp ) { return mObject.get_PropBool( ObjectMethod.CompressAsciiHex, fp? 1: 0 ); }
		public bool CompressAscii85( bool fp ) { return mObject.get_PropBool( ObjectMethod.CompressAscii85, fp? 1: 0 ); }
		public bool CompressRunLength( bool fp ) { return mObject.get_PropBool( ObjectMethod.CompressRunLength, fp? 1: 0 ); }
		public bool Decompress() { return mObject.get_PropBool( ObjectMethod.Decompress, 0 ); }
		/// <summary>
		/// Like Compress, the clear is triggered by a property read whose value is discarded.
		/// </summary>
		public void ClearData() { mObject.get_PropInt32( ObjectMethod.ClearData, 0 ); }
		#endregion
	}
	#endregion
}
