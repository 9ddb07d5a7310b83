/*
 * Wraps a raw pointer to an atom held by a native library and forwards most operations to that
 * library, picking the 32-bit or the 64-bit import on each call from Product.Uses32Bit. Each NAtom
 * built through the constructor registers its pointer with ManagedInvoke.AddRef, and Delete later
 * calls the native delete followed by ManagedInvoke.DecRef, so these two calls bracket the life of
 * a wrapped pointer. Values are read and written through get_/set_ accessors keyed by an integer
 * method selector plus an index or a name; the Get* overloads also take an NSoup pointer. Bulk
 * readers hand the native code a callback that fills a managed array or dictionary during the
 * call, and PinnedArray lets native code write directly into a pinned managed array.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal {
	/// <summary>
	/// Auto layout is enough because no import in Native takes the struct itself; every call passes
	/// the ptr field as a plain IntPtr.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal struct NAtom : INOwnedPtr, INPtr {

		/// <summary>
		/// Every factory and every atom getter below routes its raw native result through this
		/// constructor, so each NAtom they return has had AddRef called on its pointer, even when
		/// that pointer is zero.
		/// </summary>
		internal NAtom(IntPtr value) {
			ptr = value;
			ManagedInvoke.AddRef(ptr);
		}

		/// <summary>
		/// This method is static and tied to no atom: it hands the data pointer to the native
		/// NAtom_FreeData export together with the shared ManagedInvoke.Data context.
		/// </summary>
		public static void FreeData(IntPtr data) {
			// The same branch recurs in each native call in this struct: the _32 import is used
			// when Product.Uses32Bit is set and the _64 import otherwise. The two imports name
			// different DLLs, and the runtime loads a DLL only when one of its imports is first
			// called, so only the DLL for the chosen bitness is needed.
			if (Product.Uses32Bit) {
				Native.FreeData_32(ManagedInvoke.Data, data);
			}
			else {
				Native.FreeData_64(ManagedInvoke.Data, data);
			}
		}

		/// <summary>
		/// The raw pointer is hidden in the debugger; AddressString shows it as text instead.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;

		/// <summary>
		/// Checks only the wrapper pointer; it does not ask the native side whether the atom behind
		/// it is empty.
		/// </summary>
		public bool IsNull {
			get {
				return ptr == System.IntPtr.Zero;
			}
		}

		/// <summary>
		/// Gives a text form of the pointer for display, built by Utilities.GetAddressString; the
		/// native library is not called.
		/// </summary>
		public string AddressString {
			get {
				return Utilities.GetAddressString(ptr);
			}
		} 

		/// <summary>
		/// Exposes the raw pointer to other code in the assembly. No AddRef happens here, so the
		/// returned value carries no count of its own.
		/// </summary>
		internal IntPtr P {
			get {
				return ptr;
			}
		}

		/// <summary>
		/// Equality is identity of the wrapper pointer. Two wrappers that reach the same underlying
		/// atom through different pointers compare unequal here; NativeSame compares the unwrapped
		/// atoms, and ValueEquals compares contents.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is NAtom && this == (NAtom)obj;
		}

		/// <summary>
		/// Hashes the same field that == compares, so equal NAtoms always give equal hash codes, as
		/// Dictionary and HashSet require.
		/// </summary>
		public override int GetHashCode() {
			return ptr.GetHashCode();
		}

		/// <summary>
		/// Compares pointers only and never calls native code, so it is cheap and also works on
		/// null wrappers.
		/// </summary>
		public static bool operator ==(NAtom left, NAtom right) {
			return left.ptr == right.ptr;
		}

		/// <summary>
		/// Defined as the negation of == so the two operators cannot disagree.
		/// </summary>
		public static bool operator !=(NAtom left, NAtom right) {
			return !(left == right);
		}

		/// <summary>
		/// Compares the atoms behind two wrappers. If both are null the result is true; if exactly
		/// one is null it is false; only when both are non-null does it ask the native side for
		/// each UnwrappedAtom and compare those pointers.
		/// </summary>
		public static bool NativeSame(NAtom left, NAtom right) {
			// The null checks come first so that get_UnwrappedAtom is never called with a zero
			// pointer from here.
			if (left.IsNull) {
				return right.IsNull;
			}
			// right.IsNull is tested before the native calls, so for a non-null left and a null
			// right the result is false with no native call made.
			return !right.IsNull && left.UnwrappedAtom == right.UnwrappedAtom ;
		}

		/// <summary>
		/// The enum is passed as its int value together with the shared ManagedInvoke.Data context;
		/// the returned pointer goes through the constructor and so gets AddRef.
		/// </summary>
		public static NAtom NewFromType(AtomType type) {
			return new NAtom((!Product.Uses32Bit) ? 
				Native.NewFromType_64(ManagedInvoke.Data, (int)type) :
				Native.NewFromType_32(ManagedInvoke.Data, (int)type)
				);
		}
		/// <summary>
		/// With CharSet.Unicode the text reaches native code as a UTF-16 string that lives only for
		/// the duration of the call.
		/// </summary>
		public static NAtom NewFromString(string text) {
			return new NAtom((!Product.Uses32Bit) ? 
				Native.NewFromString_64(ManagedInvoke.Data, text) :
				Native.NewFromString_32(ManagedInvoke.Data, text)
				);
		}
		/// <summary>
		/// A null callback is passed, so no positions are reported back. length is passed
		/// separately, so fewer than data.Length bytes can be parsed.
		/// </summary>
		public static NAtom NewArrayFromStream(byte[] data, int length) {
			return new NAtom((!Product.Uses32Bit) ? 
				Native.NewArrayFromStream_64(ManagedInvoke.Data, data, length, null) :
				Native.NewArrayFromStream_32(ManagedInvoke.Data, data, length, null)
				);
		}
		/// <summary>
		/// Same as the overload above, but it also gathers every int that the native parser reports
		/// through the callback, in the order they arrive, and returns them as positions.
		/// </summary>
		public static NAtom NewArrayFromStream(byte[] data, int length, out System.Collections.Generic.IList<int> positions) {
			// The list is captured by the callback closure, so values added during the native call
			// land here.
			System.Collections.Generic.List<int> ints = new System.Collections.Generic.List<int>();
			// The capacity is only a presize: for 300 bytes it reserves 100 slots, and the list
			// grows if more values arrive. A null data throws NullReferenceException here, before
			// any native call.
			ints.Capacity = data.Length / 3;
			// The pointer argument p is ignored; only the int value is kept. The delegate stays
			// reachable while the synchronous native call runs, because the marshaller holds it
			// for that call.
			Native.IntCallback callback = new Native.IntCallback(delegate(IntPtr p, int v) {
				ints.Add(v);
			});
			// The parse runs synchronously, so all callback invocations finish before this
			// statement completes.
			NAtom nAtom = new NAtom((!Product.Uses32Bit) ? 
				Native.NewArrayFromStream_64(ManagedInvoke.Data, data, length, callback) :
				Native.NewArrayFromStream_32(ManagedInvoke.Data, data, length, callback)
			);
			// positions is the same List instance the callback filled, exposed as IList<int>; an
			// empty list means no value was reported.
			positions = ints;
			return nAtom;
		}

		/// <summary>
		/// Calls the native delete first and ManagedInvoke.DecRef afterwards, pairing the AddRef
		/// made in the constructor. ptr is left unchanged, so IsNull still reports false after
		/// Delete.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit) {
				Native.Delete_32(this.ptr);
			}
			else {
				Native.Delete_64(this.ptr);
			}
			// DecRef receives the same pointer value that was just passed to the native delete.
			ManagedInvoke.DecRef(this.ptr);
		}

		/// <summary>
		/// Asks the native side for the atom that this wrapper stands for. Unlike NativeSame, this
		/// property does not check for a null pointer before calling.
		/// </summary>
		public IntPtr UnwrappedAtom
		{
			get
			{
				return (!Product.Uses32Bit) ? 
					Native.get_UnwrappedAtom_64(this.ptr) : 
					Native.get_UnwrappedAtom_32(this.ptr);
			}
		}

		/// <summary>
		/// Calls the native compare with mode 1 and treats any nonzero result as equal.
		/// </summary>
		public bool ValueEquals(NAtom other)
		{
			return ((!Product.Uses32Bit) ? 
				Native.Compare_64(this.ptr, other.ptr, 1) :
				Native.Compare_32(this.ptr, other.ptr, 1)) != 0;
		}

		/// <summary>
		/// Calls the native compare with mode 0 and returns its int unchanged; what the sign or
		/// value means is decided by the native side.
		/// </summary>
		public int Compare(NAtom other)
		{
			return (!Product.Uses32Bit) ? Native.Compare_64(this.ptr, other.ptr, 0) : Native.Compare_32(this.ptr, other.ptr, 0);
		}

		/// <summary>
		/// Passes both raw pointers along with the index, start and count. The source wrapper gets
		/// no AddRef here.
		/// </summary>
		public void InsertRange(int index, NAtom source, int start, int count) {
			if (Product.Uses32Bit) {
				Native.InsertRange_32(this.ptr, index, source.ptr, start, count);
			}
			else {
				Native.InsertRange_64(this.ptr, index, source.ptr, start, count);
			}
		}

		/// <summary>
		/// The get_/set_Prop* accessors address a value by an integer method selector (for example
		/// AtomMethod.Type, as used by Type) and an index; the selector and index are forwarded
		/// unchanged.
		/// </summary>
		public int get_PropInt32(int method, int index) {
			return (!Product.Uses32Bit) ? 
				Native.get_PropInt32_64(this.ptr, method, index) : 
				Native.get_PropInt32_32(this.ptr, method, index);
		}

		/// <summary>
		/// Writes a 32-bit value at the selector and index.
		/// </summary>
		public void set_PropInt32(int method, int index, int value) {
			if (Product.Uses32Bit) {
				Native.set_PropInt32_32(this.ptr, method, index, value);
			}
			else {
				Native.set_PropInt32_64(this.ptr, method, index, value);
			}
		}
		/// <summary>
		/// long is 64 bits on both builds, so the value is never truncated, whichever DLL is used.
		/// </summary>
		public long get_PropInt64(int method, int index) {
			return (!Product.Uses32Bit) ? 
				Native.get_PropInt64_64(this.ptr, method, index) : 
				Native.get_PropInt64_32(this.ptr, method, index);
		}

		/// <summary>
		/// Writes a 64-bit value at the selector and index.
		/// </summary>
		public void set_PropInt64(int method, int index, long value) {
			if (Product.Uses32Bit) {
				Native.set_PropInt64_32(this.ptr, method, index, value);
			}
			else {
				Native.set_PropInt64_64(this.ptr, method, index, value);
			}
		}
		/// <summary>
		/// Reads a double at the selector and index.
		/// </summary>
		public double get_PropDouble(int method, int index) {
			return (!Product.Uses32Bit) ? 
				Native.get_PropDouble_64(this.ptr, method, index) : 
				Native.get_PropDouble_32(this.ptr, method, index);
		}
		/// <summary>
		/// Writes a double at the selector and index.
		/// </summary>
		public void set_PropDouble(int method, int index, double value) {
			if (Product.Uses32Bit) {
				Native.set_PropDouble_32(this.ptr, method, index, value);
			}
			else {
				Native.set_PropDouble_64(this.ptr, method, index, value);
			}
		}
		/// <summary>
		/// The import declares a BStr return, so the marshaller converts the native BSTR into a
		/// managed string and frees the BSTR; a null BSTR comes back as null.
		/// </summary>
		public string get_PropString(int method, int index) {
			return (!Product.Uses32Bit) ? 
				Native.get_PropString_64(this.ptr, method, index) :
				Native.get_PropString_32(this.ptr, method, index);
		}
		/// <summary>
		/// The value is passed as UTF-16 for the duration of the call only.
		/// </summary>
		public void set_PropString(int method, int index, string value) {
			if (Product.Uses32Bit) {
				Native.set_PropString_32(this.ptr, method, index, value);
			}
			else {
				Native.set_PropString_64(this.ptr, method, index, value);
			}
		}
		/// <summary>
		/// No managed copy is made. The caller receives the native address and length as returned
		/// and must read them with Marshal before relying on them.
		/// </summary>
		public void get_PropData(int method, int index, out IntPtr data, out int length) {
			if (Product.Uses32Bit) {
				Native.get_PropData_32(this.ptr, method, index, out data, out length);
			}
			else {
				Native.get_PropData_64(this.ptr, method, index, out data, out length);
			}
		}
		/// <summary>
		/// The managed array is marshalled for the duration of the call. length is forwarded
		/// separately, so only part of the array can be sent.
		/// </summary>
		public void set_PropData(int method, int index, byte[] data, int length) {
			if (Product.Uses32Bit) {
				Native.set_PropData_32(this.ptr, method, index, data, length);
			}
			else {
				Native.set_PropData_64(this.ptr, method, index, data, length);
			}		
		}
		/// <summary>
		/// The returned pointer is wrapped in a new NAtom, so AddRef runs on it even when it is
		/// zero; callers test IsNull on the result.
		/// </summary>
		public NAtom get_PropAtom(int method, int index) {
			return new NAtom((!Product.Uses32Bit) ? 
				Native.get_PropIntPtr_64(this.ptr, method, index) : 
				Native.get_PropIntPtr_32(this.ptr, method, index)
				);
		}
		/// <summary>
		/// Only value.ptr is passed; no AddRef or DecRef is made here for the stored atom.
		/// </summary>
		public void set_PropAtom(int method, int index, NAtom value) {
			if (Product.Uses32Bit) {
				Native.set_PropIntPtr_32(this.ptr, method, index, value.ptr);
			}
			else {
				Native.set_PropIntPtr_64(this.ptr, method, index, value.ptr);
			}		
		}
		/// <summary>
		/// Like get_PropAtom, but keyed by a name string instead of an index; the result likewise
		/// goes through the constructor.
		/// </summary>
		public NAtom get_NamedAtom(int method, string name) {
			return new NAtom((!Product.Uses32Bit) ? 
				Native.get_NamedIntPtr_64(this.ptr, method, name) : 
				Native.get_NamedIntPtr_32(this.ptr, method, name)
				);
		}
		/// <summary>
		/// Stores value.ptr under the name; as with set_PropAtom, no reference call is made here.
		/// </summary>
		public void set_NamedAtom(int method, string name, NAtom value) {
			if (Product.Uses32Bit) {
				Native.set_NamedIntPtr_32(this.ptr, method, name, value.ptr);
			}
			else {
				Native.set_NamedIntPtr_64(this.ptr, method, name, value.ptr);
			}				
		}
		/// <summary>
		/// Reads a 32-bit value by name.
		/// </summary>
		public int get_NamedInt32(int method, string name) {
			return (!Product.Uses32Bit) ? 
				Native.get_NamedInt32_64(this.ptr, method, name) : 
				Native.get_NamedInt32_32(this.ptr, method, name);
		}
		/// <summary>
		/// Writes a 32-bit value by name.
		/// </summary>
		public void set_NamedInt32(int method, string name, int value) {
			if (Product.Uses32Bit) {
				Native.set_NamedInt32_32(this.ptr, method, name, value);
			}
			else {
				Native.set_NamedInt32_64(this.ptr, method, name, value);
			}		
		}
		/// <summary>
		/// Reads a double by name.
		/// </summary>
		public double get_NamedDouble(int method, string name) {
			return (!Product.Uses32Bit) ?
				Native.get_NamedDouble_64(this.ptr, method, name) :
				Native.get_NamedDouble_32(this.ptr, method, name);
		}
		/// <summary>
		/// Writes a double by name.
		/// </summary>
		public void set_NamedDouble(int method, string name, double value) {
			if (Product.Uses32Bit) {
				Native.set_NamedDouble_32(this.ptr, method, name, value);
			}
			else {
				Native.set_NamedDouble_64(this.ptr, method, name, value);
			}		
		}
		/// <summary>
		/// The returned BSTR is converted and freed by the marshaller, as in get_PropString.
		/// </summary>
		public string get_NamedString(int method, string name) {
			return (!Product.Uses32Bit) ?
				Native.get_NamedString_64(this.ptr, method, name) :
				Native.get_NamedString_32(this.ptr, method, name);
		}
		/// <summary>
		/// Both the name and the value are passed as UTF-16 strings.
		/// </summary>
		public void set_NamedString(int method, string name, string value) {
			if (Product.Uses32Bit) {
				Native.set_NamedString_32(this.ptr, method, name, value);
			}
			else {
				Native.set_NamedString_64(this.ptr, method, name, value);
			}		
		}

		/// <summary>
		/// value is passed by ref, so the caller's starting value goes in and the native side may
		/// overwrite it. The bool return is marshalled by default as a 4-byte BOOL, so any nonzero
		/// native result reads as true.
		/// </summary>
		public bool GetInt32(NSoup soup, int method, ref int value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetInt32_64(this.ptr, soup.P, method, ref value) :
				Native.GetInt32_32(this.ptr, soup.P, method, ref value);
		}

		/// <summary>
		/// Same pattern as GetInt32, for a double.
		/// </summary>
		public bool GetDouble(NSoup soup, int method, ref double value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetDouble_64(this.ptr, soup.P, method, ref value) : 
				Native.GetDouble_32(this.ptr, soup.P, method, ref value);
		}

		/// <summary>
		/// The string comes back through BSTR marshalling; a null BSTR becomes null.
		/// </summary>
		public string GetString(NSoup soup, int method)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetString_64(this.ptr, soup.P, method) : 
				Native.GetString_32(this.ptr, soup.P, method);
		}

		/// <summary>
		/// The indexed form of GetInt32: it also forwards an item index, and value follows the same
		/// ref rules.
		/// </summary>
		public bool GetItemInt32(NSoup soup, int method, int index, ref int value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetIndexedItemInt32_64(this.ptr, soup.P, method, index, ref value) : 
				Native.GetIndexedItemInt32_32(this.ptr, soup.P, method, index, ref value);
		}

		/// <summary>
		/// The indexed form of GetDouble.
		/// </summary>
		public bool GetItemDouble(NSoup soup, int method, int index, ref double value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetIndexedItemDouble_64(this.ptr, soup.P, method, index, ref value) : 
				Native.GetIndexedItemDouble_32(this.ptr, soup.P, method, index, ref value);
		}

		/// <summary>
		/// The indexed form of GetString.
		/// </summary>
		public string GetItemString(NSoup soup, int method, int index)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetIndexedItemString_64(this.ptr, soup.P, method, index) : 
				Native.GetIndexedItemString_32(this.ptr, soup.P, method, index);
		}

		/// <summary>
		/// Fills an int array that native code writes directly. The native side calls pinned.Alloc
		/// with an element count, receives the address of a new pinned int[] and writes into it;
		/// afterwards the pin is released and the array is returned. If Alloc is never called, the
		/// result is null. defaultValue is forwarded unchanged.
		/// </summary>
		public int[] ToInt32Arr(NSoup soup, int method, int defaultValue) {
			// For example, Alloc(4) creates an int[4] and pins its 16 bytes until Free runs.
			PinnedArray<int> pinned = new PinnedArray<int>();
			// The try block ensures that the pin is released even if the native call throws.
			try {
				if (Product.Uses32Bit) {
					Native.GetArrFromIndexedInt32_32(this.ptr, soup.P, method, defaultValue, new Native.AllocCallback(pinned.Alloc));
				}
				else {
					Native.GetArrFromIndexedInt32_64(this.ptr, soup.P, method, defaultValue, new Native.AllocCallback(pinned.Alloc));
				}
			}
			finally {
				// Free does nothing when Alloc was never called, because it checks
				// Handle.IsAllocated first.
				pinned.Free();
			}
			// The array remains a valid managed object after being unpinned; only its fixed
			// address is given up.
			return pinned.Items;
		}
		/// <summary>
		/// The double counterpart of ToInt32Arr; each Alloc size gives a double[] of that length.
		/// </summary>
		public double[] ToDoubleArr(NSoup soup, int method, double defaultValue) {
			PinnedArray<double> pinned = new PinnedArray<double>();
			try {
				if (Product.Uses32Bit) {
					Native.GetArrFromIndexedDouble_32(this.ptr, soup.P, method, defaultValue, new Native.AllocCallback(pinned.Alloc));
				}
				else {
					Native.GetArrFromIndexedDouble_64(this.ptr, soup.P, method, defaultValue, new Native.AllocCallback(pinned.Alloc));
				}
			}
			finally {
				pinned.Free();
			}
			return pinned.Items;
		}
		/// <summary>
		/// Collects strings reported one at a time by a native enumeration. The array is sized from
		/// the count given in the first callback, and each item is stored at its reported index. If
		/// no callback arrives, the method returns null rather than an empty array.
		/// </summary>
		public string[] ToStringArr(NSoup soup, int method) {
			// The array is captured by the closure, so the callback can create it lazily.
			string[] strs = null;
			// The param pointer is ignored; count, index, length and value pointer are used.
			Native.IndexedStringCallback callback = delegate(int s, int i, int v, IntPtr vp, IntPtr lp) {
				// Only the first callback's count is used to size the array; an index at or beyond
				// that count throws IndexOutOfRangeException.
				if (strs == null) {
					strs = new string[s];
				}
				// Copies the characters out of native memory with Marshal.PtrToStringUni, so the
				// string does not depend on the buffer after the callback returns.
				strs[i] = Marshal.PtrToStringUni(vp, v * 2);
				// Returns true on every item; the result goes back to the native enumerator.
				return true;
			};
			if (Product.Uses32Bit) {
				Native.EnumIndexedString_32(this.ptr, soup.P, method, callback);
			}
			else {
				Native.EnumIndexedString_64(this.ptr, soup.P, method, callback);
			}
			// strs holds whatever the callbacks filled in; slots never reported stay null.
			return strs;
		}

		/// <summary>
		/// The keyed form of GetItemInt32: the item is found by a string key instead of an index.
		/// </summary>
		public bool GetItemInt32(NSoup soup, int method, string key, ref int value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetMappedItemInt32_64(this.ptr, soup.P, method, key, ref value) : 
				Native.GetMappedItemInt32_32(this.ptr, soup.P, method, key, ref value);
		}

		/// <summary>
		/// The keyed form of GetItemDouble.
		/// </summary>
		public bool GetItemDouble(NSoup soup, int method, string key, ref double value)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetMappedItemDouble_64(this.ptr, soup.P, method, key, ref value) : 
				Native.GetMappedItemDouble_32(this.ptr, soup.P, method, key, ref value);
		}

		/// <summary>
		/// The keyed form of GetItemString, returned through BSTR marshalling.
		/// </summary>
		public string GetItemString(NSoup soup, int method, string key)
		{
			return (!Product.Uses32Bit) ? 
				Native.GetMappedItemString_64(this.ptr, soup.P, method, key) : 
				Native.GetMappedItemString_32(this.ptr, soup.P, method, key);
		}

		/// <summary>
		/// Builds a dictionary from key and value pairs reported by native enumeration. An empty
		/// enumeration gives an empty dictionary, not null. defaultValue is forwarded unchanged.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,int> ToInt32Dict(NSoup soup, int method, int defaultValue) {
			System.Collections.Generic.Dictionary<string, int> dict = new System.Collections.Generic.Dictionary<string, int>();
			// Only the length, key pointer and value pointer are used; index and param are
			// ignored.
			Native.MappedValueCallback callback = delegate(int i, int v, IntPtr lp, IntPtr vp, IntPtr p) { 
				string key = Marshal.PtrToStringUni(lp, v * 2);
				// The value is read as a 4-byte int at vp. Dictionary.Add throws ArgumentException
				// if the same key is reported twice.
				dict.Add(key, Marshal.ReadInt32(vp));
				return true;
			};
			if (Product.Uses32Bit) {
				Native.EnumMappedInt32_32(this.ptr, soup.P, method, defaultValue, callback);
			}
			else {
				Native.EnumMappedInt32_64(this.ptr, soup.P, method, defaultValue, callback);
			}
			// Pairs appear in the dictionary only through the callback, so the result reflects
			// what the enumeration reported during the call.
			return dict;
		}
		/// <summary>
		/// The double counterpart of ToInt32Dict, with the same handling of duplicate keys and
		/// empty results.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,double> ToDoubleDict(NSoup soup, int method, double defaultValue) {
			System.Collections.Generic.Dictionary<string, double> dict = new System.Collections.Generic.Dictionary<string, double>();
			Native.MappedValueCallback callback = delegate(int i, int v, IntPtr lp, IntPtr vp, IntPtr p) { 
				string key = Marshal.PtrToStringUni(lp, v * 2);
				// The value at vp is read through Utilities.ReadDouble.
				dict.Add(key, Utilities.ReadDouble(vp));
				return true;
			};
			if (Product.Uses32Bit) {
				Native.EnumMappedDouble_32(this.ptr, soup.P, method, defaultValue, callback);
			}
			else {
				Native.EnumMappedDouble_64(this.ptr, soup.P, method, defaultValue, callback);
			}
			return dict;
		}
		/// <summary>
		/// Like ToInt32Dict, but both key and value are strings copied out of native memory.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,string> ToStringDict(NSoup soup, int method) {
			System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
			// The key and the value each come with their own length and pointer; index and param
			// are unused.
			Native.MappedStringCallback callback = delegate(int i, int v1, int v2, IntPtr lp1, IntPtr lp2, IntPtr p) {
				string key = Marshal.PtrToStringUni(lp1, v1 * 2);
				string val = Marshal.PtrToStringUni(lp2, v2 * 2);
				// A repeated key throws ArgumentException from Add.
				dict.Add(key, val);
				return true;
			};
			if (Product.Uses32Bit) {
				Native.EnumMappedString_32(this.ptr, soup.P, method, callback);
			}
			else {
				Native.EnumMappedString_64(this.ptr, soup.P, method, callback);
			}
			return dict;
		}

		/// <summary>
		/// Reads the type as the int property at selector AtomMethod.Type with index 0.
		/// </summary>
		public AtomType Type
		{
			get
			{
				// The enum cast does no validation, so an unknown native value becomes an AtomType
				// value with no named member.
				return (AtomType) get_PropInt32(AtomMethod.Type, 0);
			}
		}

		/// <summary>
		/// Lets native code write straight into a managed array. Alloc creates and pins the array
		/// on the first call and returns its address; Free releases the pin.
		/// </summary>
		private sealed class PinnedArray<T> {
			/// <summary>
			/// Items stays null until Alloc runs; if it was already set, Alloc reuses it instead of
			/// creating a new array.
			/// </summary>
			public T[] Items;
			/// <summary>
			/// GCHandle is a struct, so SafeUtils receives it by ref and changes it in place;
			/// passing a copy would leave this field's state unchanged.
			/// </summary>
			public GCHandle Handle;

			/// <summary>
			/// Only the first call creates and pins the array. A later call returns the same
			/// address without resizing: after Alloc(5), a call to Alloc(8) still gets the
			/// 5-element array.
			/// </summary>
			public IntPtr Alloc(int size) {
				// The check keeps a second call from pinning the array a second time and losing
				// the first handle.
				if (!Handle.IsAllocated) {
					// A preset Items is pinned as it is, and its size argument is ignored.
					if (Items == null) {
						Items = new T[size];
					}
					// Pinning fixes the array in memory, so the garbage collector cannot move it
					// while native code holds its address.
					Handle = SafeUtils.GCHandle_Alloc(Items, GCHandleType.Pinned);
				}
				// The address is read from the handle each time, so repeated calls return the same
				// value.
				return SafeUtils.GCHandle_AddrOfPinnedObject(ref Handle);
			}

			/// <summary>
			/// Releases the pin only if one exists, so calling Free again, or calling it without
			/// Alloc, does nothing.
			/// </summary>
			public void Free() {
				if (Handle.IsAllocated) {
					SafeUtils.GCHandle_Free(ref Handle);
				}
			}
		}

		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's per-call security stack walk for these
		/// imports. Each export is declared twice with the same EntryPoint, once in the 32-bit DLL
		/// and once in the 64-bit DLL, and all imports use Cdecl, UTF-16 strings, exact entry names
		/// and SetLastError capture.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class Native {

			/// <summary>
			/// With SetLastError the runtime saves the native last-error code after the call, and
			/// Marshal.GetLastWin32Error can read it afterwards.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_FreeData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void FreeData_32(IntPtr context, IntPtr data);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_FreeData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void FreeData_64(IntPtr context, IntPtr data);

			/// <summary>
			/// The type argument is the int value of an AtomType.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewFromType", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewFromType_32(IntPtr context, int type);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewFromType", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewFromType_64(IntPtr context, int type);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewFromString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewFromString_32(IntPtr context, string text);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewFromString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewFromString_64(IntPtr context, string text);

			/// <summary>
			/// The callback may be null, as in the overload without positions.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewArrayFromStream", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewArrayFromStream_32(IntPtr context, byte[] data, int length, IntCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_NewArrayFromStream", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr NewArrayFromStream_64(IntPtr context, byte[] data, int length, IntCallback callback);

			/// <summary>
			/// The single argument is the atom pointer to delete.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_Delete", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void Delete_32(IntPtr atom);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_Delete", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void Delete_64(IntPtr atom);

			/// <summary>
			/// Returns a pointer that NativeSame compares directly and never wraps.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_UnwrappedAtom", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_UnwrappedAtom_32(IntPtr atom);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_UnwrappedAtom", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_UnwrappedAtom_64(IntPtr atom);

			/// <summary>
			/// mode is 0 from Compare and 1 from ValueEquals.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_Compare", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int Compare_32(IntPtr atom, IntPtr other, int mode);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_Compare", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int Compare_64(IntPtr atom, IntPtr other, int mode);

			/// <summary>
			/// Receives two raw atom pointers: the target and the source.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_InsertRange", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void InsertRange_32(IntPtr atom, int index, IntPtr source, int start, int count);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_InsertRange", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void InsertRange_64(IntPtr atom, int index, IntPtr source, int start, int count);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int get_PropInt32_32(IntPtr atom, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int get_PropInt32_64(IntPtr atom, int method, int index);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropInt32_32(IntPtr atom, int method, int index, int value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropInt32_64(IntPtr atom, int method, int index, int value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropInt64", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static long get_PropInt64_32(IntPtr atom, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropInt64", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static long get_PropInt64_64(IntPtr atom, int method, int index);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropInt64", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropInt64_32(IntPtr atom, int method, int index, long value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropInt64", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropInt64_64(IntPtr atom, int method, int index, long value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static double get_PropDouble_32(IntPtr atom, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static double get_PropDouble_64(IntPtr atom, int method, int index);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropDouble_32(IntPtr atom, int method, int index, double value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropDouble_64(IntPtr atom, int method, int index, double value);

			/// <summary>
			/// The BStr attribute makes the marshaller take ownership of the returned native string
			/// and free it.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_32(IntPtr atom, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_64(IntPtr atom, int method, int index);

			/// <summary>
			/// The string parameter is marshalled as a UTF-16 pointer that is valid only during the
			/// call.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropString_32(IntPtr atom, int method, int index, string value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropString_64(IntPtr atom, int method, int index, string value);

			/// <summary>
			/// Both out parameters are written by the native side; the runtime copies them back
			/// after the call returns.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void get_PropData_32(IntPtr atom, int method, int index, out IntPtr data, out int length);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void get_PropData_64(IntPtr atom, int method, int index, out IntPtr data, out int length);

			/// <summary>
			/// byte[] is marshalled as a pointer to the array data for the duration of the call.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropData_32(IntPtr atom, int method, int index, byte[] data, int length);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropData", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropData_64(IntPtr atom, int method, int index, byte[] data, int length);

			/// <summary>
			/// Returns the raw pointer that get_PropAtom wraps.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_PropIntPtr_32(IntPtr atom, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_PropIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_PropIntPtr_64(IntPtr atom, int method, int index);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropIntPtr_32(IntPtr atom, int method, int index, IntPtr value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_PropIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_PropIntPtr_64(IntPtr atom, int method, int index, IntPtr value);

			/// <summary>
			/// The named counterpart of get_PropIntPtr; the name is passed as UTF-16.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_NamedIntPtr_32(IntPtr atom, int method, string name);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static IntPtr get_NamedIntPtr_64(IntPtr atom, int method, string name);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedIntPtr_32(IntPtr atom, int method, string name, IntPtr value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedIntPtr", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedIntPtr_64(IntPtr atom, int method, string name, IntPtr value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int get_NamedInt32_32(IntPtr atom, int method, string name);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static int get_NamedInt32_64(IntPtr atom, int method, string name);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedInt32_32(IntPtr atom, int method, string name, int value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedInt32_64(IntPtr atom, int method, string name, int value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static double get_NamedDouble_32(IntPtr atom, int method, string name);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static double get_NamedDouble_64(IntPtr atom, int method, string name);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedDouble_32(IntPtr atom, int method, string name, double value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedDouble_64(IntPtr atom, int method, string name, double value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_NamedString_32(IntPtr atom, int method, string name);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_get_NamedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_NamedString_64(IntPtr atom, int method, string name);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedString_32(IntPtr atom, int method, string name, string value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_set_NamedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void set_NamedString_64(IntPtr atom, int method, string name, string value);
			
			/// <summary>
			/// With no MarshalAs, the bool return is read as a 4-byte BOOL and the ref int is
			/// passed as a pointer.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetInt32_32(IntPtr atom, IntPtr soup, int method, ref int value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetInt32_64(IntPtr atom, IntPtr soup, int method, ref int value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetDouble_32(IntPtr atom, IntPtr soup, int method, ref double value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetDouble_64(IntPtr atom, IntPtr soup, int method, ref double value);

			/// <summary>
			/// Returns a BSTR that is converted and freed by the marshaller.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetString_32(IntPtr atom, IntPtr soup, int method);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetString_64(IntPtr atom, IntPtr soup, int method);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetIndexedItemInt32_32(IntPtr atom, IntPtr soup, int method, int index, ref int value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetIndexedItemInt32_64(IntPtr atom, IntPtr soup, int method, int index, ref int value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetIndexedItemDouble_32(IntPtr atom, IntPtr soup, int method, int index, ref double value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetIndexedItemDouble_64(IntPtr atom, IntPtr soup, int method, int index, ref double value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetIndexedItemString_32(IntPtr atom, IntPtr soup, int method, int index);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetIndexedItemString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetIndexedItemString_64(IntPtr atom, IntPtr soup, int method, int index);

			/// <summary>
			/// The callback is the delegate that wraps PinnedArray.Alloc; native code calls it to
			/// get a buffer to write into.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetArrFromIndexedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void GetArrFromIndexedInt32_32(IntPtr atom, IntPtr soup, int method, int defaultValue, AllocCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetArrFromIndexedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void GetArrFromIndexedInt32_64(IntPtr atom, IntPtr soup, int method, int defaultValue, AllocCallback callback);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetArrFromIndexedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void GetArrFromIndexedDouble_32(IntPtr atom, IntPtr soup, int method, double defaultValue, AllocCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetArrFromIndexedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void GetArrFromIndexedDouble_64(IntPtr atom, IntPtr soup, int method, double defaultValue, AllocCallback callback);

			/// <summary>
			/// Reports each string through the callback during this call only.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumIndexedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumIndexedString_32(IntPtr atom, IntPtr soup, int method, IndexedStringCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumIndexedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumIndexedString_64(IntPtr atom, IntPtr soup, int method, IndexedStringCallback callback);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetMappedItemInt32_32(IntPtr atom, IntPtr soup, int method, string key, ref int value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetMappedItemInt32_64(IntPtr atom, IntPtr soup, int method, string key, ref int value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetMappedItemDouble_32(IntPtr atom, IntPtr soup, int method, string key, ref double value);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static bool GetMappedItemDouble_64(IntPtr atom, IntPtr soup, int method, string key, ref double value);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetMappedItemString_32(IntPtr atom, IntPtr soup, int method, string key);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_GetMappedItemString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string GetMappedItemString_64(IntPtr atom, IntPtr soup, int method, string key);

			/// <summary>
			/// The defaultValue argument and the callback are both forwarded from ToInt32Dict.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedInt32_32(IntPtr atom, IntPtr soup, int method, int defaultValue, MappedValueCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedInt32", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedInt32_64(IntPtr atom, IntPtr soup, int method, int defaultValue, MappedValueCallback callback);

			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedDouble_32(IntPtr atom, IntPtr soup, int method, double defaultValue, MappedValueCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedDouble", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedDouble_64(IntPtr atom, IntPtr soup, int method, double defaultValue, MappedValueCallback callback);

			/// <summary>
			/// Uses the string-pair callback shape, with separate lengths for key and value.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedString_32(IntPtr atom, IntPtr soup, int method, MappedStringCallback callback);
			[DllImport("ABCpdf12-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="NAtom_EnumMappedString", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
			public extern static void EnumMappedString_64(IntPtr atom, IntPtr soup, int method, MappedStringCallback callback);

			/// <summary>
			/// The one caller ignores p and records only value.
			/// </summary>
			public delegate void IntCallback(IntPtr p, int value);

			/// <summary>
			/// size is used by PinnedArray as an element count, and the return value is the address
			/// native code writes to.
			/// </summary>
			public delegate IntPtr AllocCallback(int size);

			/// <summary>
			/// ToStringArr sizes its array from count and stores each string at index.
			/// </summary>
			public delegate bool IndexedStringCallback(int count, int index, int length, IntPtr value, IntPtr param);

			/// <summary>
			/// The dictionary readers use length and key for the key and read the value at value;
			/// index and param are unused.
			/// </summary>
			public delegate bool MappedValueCallback(int index, int length, IntPtr key, IntPtr value, IntPtr param);

			/// <summary>
			/// ToStringDict uses both lengths and both pointers to copy the key and the value.
			/// </summary>
			public delegate bool MappedStringCallback(int index, int keyLength, int valueLength, IntPtr key, IntPtr value, IntPtr param);
		}
	}
}
