/*
 * Wraps a raw native object pointer in a value type and forwards each operation to the matching
 * 32- or 64-bit extern in NativeMethods, chosen on each call by Product.Uses32Bit. Most forwarding
 * methods call NativeInvoke.NI first. Construction registers the pointer with
 * ManagedInvoke.AddRef, and Delete balances that with DecRef after the native delete. The array,
 * string and dictionary readers pass small helper objects whose methods act as callbacks; native
 * code fills them during one call, and the method then returns what they collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;
namespace WebAlvetor.ABCpdf13.Internal {
/// <summary>
///  Generic handle to an internal object or a Nil pointer.
/// </summary>
	[SecuritySafeCritical]
	[StructLayout(LayoutKind.Auto)]
	internal partial struct NAtom :INOwnedPtr, INPtr {
		/// <summary>
		/// The struct's only field: a native pointer, possibly zero. Copies of the struct share it,
		/// so after Delete through one copy the others still hold the released pointer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IntPtr ptr;
    /// <summary>
    /// Stores p and registers it with ManagedInvoke.AddRef, which Delete later balances with
    /// DecRef. default(NAtom) bypasses this constructor and holds a zero pointer.
    /// </summary>
    internal NAtom(IntPtr p) {
      ptr = p;
      ManagedInvoke.AddRef(ptr); }
    /// <summary>
    /// Static, so no atom is needed: the context passed to native code is ManagedInvoke.Data, not
    /// ptr.
    /// </summary>
    public static void FreeData(IntPtr data) {
			NativeInvoke.NI();
      if (Product.Uses32Bit)  NativeMethods.FreeDataX86(ManagedInvoke.Data, data); 
      else NativeMethods.FreeDataX64(ManagedInvoke.Data, data); 
		}
		#region Atom Casting Support
    public bool IsNull { get { return ptr==IntPtr.Zero; } }
    public string AddressString { get { return Utilities.GetAddressString(ptr); } }
		internal IntPtr P { get { return ptr; } }
    /// <summary>
    /// Boxed equality mirrors ==, comparing only the wrapper pointer; any object that is not an
    /// NAtom, including null, gives false. GetHashCode uses the same pointer, so equal atoms hash
    /// alike.
    /// </summary>
    public override bool Equals(object obj) { return obj is NAtom&&this==(NAtom)obj; }
    public override int GetHashCode() { return ptr.GetHashCode(); }
		public static bool operator == (NAtom v0, NAtom v1) { return v0.ptr==v1.ptr; }
    /// <summary>
    /// Compares the underlying objects rather than the wrappers. Two null atoms match, and a null
    /// never matches a non-null. Otherwise both pointers are unwrapped natively and the results
    /// compared, so two wrappers at different addresses over one object differ under == but match
    /// here.
    /// </summary>
    public static bool NativeSame(NAtom v0, NAtom v1) {
      if (v0.IsNull) return v1.IsNull;
      return !v1.IsNull&&v0.UnwrappedAtom==v1.UnwrappedAtom; }
		/// <summary>
		/// The native delete runs before DecRef, so the pointer is still registered with
		/// ManagedInvoke while native code releases it.
		/// </summary>
		public void Delete() { 
			if (Product.Uses32Bit) NativeMethods.DeleteX86(ptr); 
      else NativeMethods.DeleteX64(ptr); 
      ManagedInvoke.DecRef(ptr); }
    public IntPtr UnwrappedAtom { get { return Product.Uses32Bit ? NativeMethods.GetUnwrappedAtomX86(ptr) : NativeMethods.GetUnwrappedAtomX64(ptr); } }
    /// <summary>
    /// Non-zero from the native comparison in mode 1 counts as equal. Unlike ==, the native side
    /// decides, not a comparison of pointers.
    /// </summary>
    public bool ValueEquals(NAtom other) { return (Product.Uses32Bit ? NativeMethods.CompareX86(ptr, other.ptr, 1) : NativeMethods.CompareX64(ptr, other.ptr, 1)) !=0; }
    public void InsertRange(int index, NAtom source, int sourceIndex, int count) {
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.InsertRangeX86(ptr, index, source.ptr, sourceIndex, count); 
      else NativeMethods.InsertRangeX64(ptr, index, source.ptr, sourceIndex, count); }
    /// <summary>
    /// The setters below share one pattern: NativeInvoke.NI, then the extern for the current
    /// bitness, with ptr as the target, type as the property selector and index or name as the
    /// position.
    /// </summary>
    public void set_PropInt32(int type, int index, int val) { 
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetPropInt32X86(ptr, type, index, val); 
      else NativeMethods.SetPropInt32X64(ptr, type, index, val); }
    public void set_PropInt64(int type, int index, long val) { 
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetPropInt64X86(ptr, type, index, val); 
      else NativeMethods.SetPropInt64X64(ptr, type, index, val); }
    public void set_PropDouble(int type, int index, double val) { 
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetPropDoubleX86(ptr, type, index, val); 
      else NativeMethods.SetPropDoubleX64(ptr, type, index, val); }
    public void set_PropString(int type, int index, string val) { 
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.SetPropStringX86(ptr, type, index, val); 
      else NativeMethods.SetPropStringX64(ptr, type, index, val); }
    public void get_PropData(int type, int index, out IntPtr outData, out int outLen) { 
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.GetPropDataX86(ptr, type, index, out outData, out outLen); 
      else NativeMethods.GetPropDataX64(ptr, type, index, out outData, out outLen); }
    public void set_PropData(int type, int index, Byte[] data, int len) { 
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.SetPropDataX86(ptr, type, index, data, len); 
      else NativeMethods.SetPropDataX64(ptr, type, index, data, len); }
    /// <summary>
    /// Stores another atom by its raw pointer. No AddRef is made for val here, so val's
    /// registration is unchanged.
    /// </summary>
    public void set_PropAtom(int type, int index, NAtom val) { 
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.SetPropIntPtrX86(ptr, type, index, val.ptr); 
      else NativeMethods.SetPropIntPtrX64(ptr, type, index, val.ptr); }
    public void set_NamedAtom(int type, string name, NAtom val) { 
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetNamedIntPtrX86(ptr, type, name, val.ptr); 
      else NativeMethods.SetNamedIntPtrX64(ptr, type, name, val.ptr); }
    public void set_NamedInt32(int type, string name, int val) { 
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetNamedInt32X86(ptr, type, name, val); 
      else NativeMethods.SetNamedInt32X64(ptr, type, name, val); }
    public void set_NamedDouble(int type, string name, double val) { 
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.SetNamedDoubleX86(ptr, type, name, val); 
      else NativeMethods.SetNamedDoubleX64(ptr, type, name, val); }
    public void set_NamedString(int inType, string name, string val) { 
      NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.SetNamedStringX86(ptr, inType, name, val); 
      else NativeMethods.SetNamedStringX64(ptr, inType, name, val); }
    /// <summary>
    /// Callback contracts for native code. CreateArray returns the address at which len elements
    /// are written, SetIndexedString receives one batch of strings, and AddItem receives count
    /// packed items.
    /// </summary>
    public delegate IntPtr CreateArray(int len); 
    public delegate bool SetIndexedString(int len, int i, int count, IntPtr vList, IntPtr vLens);
    public delegate void AddItem(IntPtr vList, int count);
    /// <summary>
    /// Holds the array and its pin handle across the native call. Create serves as the CreateArray
    /// callback, and Final must run afterwards to unpin.
    /// </summary>
    public sealed class ArrCreator<T> {
      public T[] Arr; public GCHandle Handle;
      /// <summary>
      /// Only the first call allocates (unless Arr was set beforehand) and pins; later calls ignore
      /// len and return the same address. For example, Create(3) makes int[3], pins it and returns
      /// the address of element 0.
      /// </summary>
      public IntPtr Create(int len) {
        if (!Handle.IsAllocated) {
          if (Arr==null) Arr = new T[len];
          Handle = SafeUtils.GCHandle_Alloc(Arr, GCHandleType.Pinned); }
        return SafeUtils.GCHandle_AddrOfPinnedObject(ref Handle); }
      public void Final() { if (Handle.IsAllocated) SafeUtils.GCHandle_Free(ref Handle); } }
    public sealed class Int32Adder {
      public List<int> List;
      public void Add(IntPtr vList, int count) {
        // A non-positive count adds nothing. Items are read as packed 4-byte ints, so count 3
        // reads offsets 0, 4 and 8. List must be assigned before the callback runs.
        if (count<=0) return;
        int i4 = Marshal.SizeOf(typeof(Int32));
        for (int i=0; i<count; i++) {
          int val = SafeUtils.Marshal_ReadInt32(vList, i4*i);
          List.Add(val); } } }
    /// <summary>
    /// Returns null if native code never calls Create; otherwise the length is the len given to the
    /// first Create. The finally block unpins even when the native call throws.
    /// </summary>
    public int[] ToInt32Arr(NSoup soup, int type, int def) {
      var a = new ArrCreator<int>();
			NativeInvoke.NI();
      try { if (Product.Uses32Bit) NativeMethods.GetArrFromIndexedInt32X86(ptr, soup.P, type, def, a.Create); 
        else NativeMethods.GetArrFromIndexedInt32X64(ptr, soup.P, type, def, a.Create); }
			finally { a.Final(); }
      return a.Arr; }
    public double[] ToDoubleArr(NSoup soup, int type, double def) { 
      var a = new ArrCreator<double>();
			NativeInvoke.NI();
			try { if (Product.Uses32Bit) NativeMethods.GetArrFromIndexedDoubleX86(ptr, soup.P, type, def, a.Create); 
        else NativeMethods.GetArrFromIndexedDoubleX64(ptr, soup.P, type, def, a.Create); }
			finally { a.Final(); }
      return a.Arr; }
    public sealed class StringArrSetter {
      public string[] Arr;
      /// <summary>
      /// The first call sizes Arr to len, and each call stores one batch at positions i through
      /// i+count-1, so i+count must not exceed len. Pointers are read pointer-size apart and
      /// lengths 4 bytes apart, each length counting UTF-16 chars, and a zero pointer gives a null
      /// entry. For example, len 5, i 2 and count 2 fill Arr[2] and Arr[3]. The method always
      /// returns true.
      /// </summary>
      public bool Set(int len, int i, int count, IntPtr vList, IntPtr vLens) {
        if (Arr==null) Arr = new string[len];
        if (count>0) {
          int i4 = Marshal.SizeOf(typeof(IntPtr)), il = Marshal.SizeOf(typeof(Int32));
          for (int j=0; j<count; j++) {
            IntPtr ptr = SafeUtils.Marshal_ReadIntPtr(vList, i4*j);
            string val = ptr==IntPtr.Zero?null:SafeUtils.Marshal_PtrToStringUni(ptr, SafeUtils.Marshal_ReadInt32(vLens, il*j));
            Arr[i+j] = val; } }
        return true; } }
    /// <summary>
    /// Nothing is pinned here, so no try/finally is needed. The result is null if native code never
    /// calls Set.
    /// </summary>
    public string[] ToStringArr(NSoup soup, int type) { 
			var a = new StringArrSetter();
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.EnumIndexedStringX86(ptr, soup.P, type, a.Set); 
        else NativeMethods.EnumIndexedStringX64(ptr, soup.P, type, a.Set);
      return a.Arr; }
    /// <summary>
    /// The builder's Set method is the callback, and Dict is returned once the native enumeration
    /// ends. def is passed to native code along with the request.
    /// </summary>
    public Dictionary<string, int> ToInt32Dict(NSoup soup, int type, int def) { 
      var a = new Int32DictBuilder();
			NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.EnumMappedInt32X86(ptr, soup.P, type, def, a.Set); 
      else NativeMethods.EnumMappedInt32X64(ptr, soup.P, type, def, a.Set); 
      return a.Dict; }
    public Dictionary<string, double> ToDoubleDict(NSoup soup, int type, double def) { 
      var a = new DoubleDictBuilder();
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.EnumMappedDoubleX86(ptr, soup.P, type, def, a.Set); 
      else NativeMethods.EnumMappedDoubleX64(ptr, soup.P, type, def, a.Set); 
      return a.Dict; }
    public Dictionary<string, string> ToStringDict(NSoup soup, int type) { 
      var a = new StringDictBuilder();
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.EnumMappedStringX86(ptr, soup.P, type, a.Set); 
      else NativeMethods.EnumMappedStringX64(ptr, soup.P, type, a.Set); 
      return a.Dict; }
    /// <summary>
    /// Reads the type code through get_PropInt32 with selector AtomMethod.Type and index 0, then
    /// casts it to AtomType.
    /// </summary>
    public AtomType Type { get { return (AtomType)get_PropInt32(AtomMethod.Type, 0); } }
		#endregion
		#region Other Methods
    /// <summary>
    /// Static, and keyed by ManagedInvoke.Data instead of an atom. Results come back through the
    /// callback and through outData and outLen, which are passed by ref.
    /// </summary>
    public static void GetListData(int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, int flags, int itemsPerLine, 
			ref WTuple<IntPtr, IntPtr> outData, ref int outLen) {
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.GetListDataX86(ManagedInvoke.Data, count, callWithAtoms, callContext, flags, itemsPerLine, ref outData, ref outLen);
      else NativeMethods.GetListDataX64(ManagedInvoke.Data, count, callWithAtoms, callContext, flags, itemsPerLine, ref outData, ref outLen); }
    public static void FindOpAtoms(int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, string matches) {
			NativeInvoke.NI();
			if (Product.Uses32Bit) NativeMethods.FindOpAtomsX86(ManagedInvoke.Data, count, callWithAtoms, callContext, matches);
      else NativeMethods.FindOpAtomsX64(ManagedInvoke.Data, count, callWithAtoms, callContext, matches); }
		#endregion
    sealed partial class DoubleDictBuilder {
      public Dictionary<string, double> Dict;
    }
    sealed partial class StringDictBuilder {
      public Dictionary<string, string> Dict;
    }
    sealed partial class Int32DictBuilder {
      public Dictionary<string, int> Dict;
    }
  }
}
