/*
 * Wraps a native object handle in a small value-type proxy and forwards each operation to a flat C
 * export in the native ABCpdf12 library. Every call tests Product.Uses32Bit to choose between the
 * 32-bit and 64-bit DLL. The only state is the field ptr, which every instance member passes as
 * the first native argument, so copies of the struct all address one native object. Results that
 * are new objects go through the constructor that calls ManagedInvoke.AddRef, and Delete makes the
 * matching ManagedInvoke.DecRef call after the native delete. CallExporter turns a numbered
 * message into a call on an IExporter through the Message type.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal
{
  /// <summary>
  /// Proxy for calling methods on ObjectThing.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  [SecuritySafeCritical]
  internal partial struct NIndirectObject : INOwnedPtr, INPtr
  {
    /// <summary>
    /// Native address of the wrapped object, with zero meaning no object (see IsNull); the debugger
    /// attribute keeps it out of watch windows. Copying the struct copies this address without any
    /// AddRef call, so every copy shares the same native object and the same lifetime.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IntPtr ptr;

    /// <summary>
    /// New proxy using initial address. 
    /// </summary>
    /// <param name="a">Unmanaged handle to the underlying object.
    /// </param>
    internal NIndirectObject(System.IntPtr a)
    {
      // Stores the address and then calls ManagedInvoke.AddRef on it. NewFromString,
      // NewFromTypeCode, Clone and Transcode all build their results through this constructor, so
      // every proxy they return has had that call made. Delete makes the matching
      // ManagedInvoke.DecRef call on the same address.
      ptr = a;
      ManagedInvoke.AddRef(ptr);
    }

    /// <summary>
    /// Raw access constructor.
    /// </summary>
    internal NIndirectObject(bool raw, System.IntPtr initAddr)
    {
      // Takes the address as is, with no AddRef call. The bool argument only selects this overload
      // and its value is never read, so true and false behave the same. Delete still calls DecRef
      // on such a proxy.
      ptr = initAddr;
    }

    /// <summary>
    /// Free data allocated by the native library.
    /// </summary>
    /// <param name="data">Address of the data to free.
    /// </param>
    public static void FreeData(System.IntPtr data)
    {
      // Static because it works on a data block rather than on ptr. It binds to the
      // NThing_FreeData export and passes ManagedInvoke.Data first, as the two factory methods
      // also do. The bitness test picks the DLL whose width matches the process, since a process
      // cannot load a native DLL of the other width.
      if (Product.Uses32Bit) NativeMethods.a(ManagedInvoke.Data, data); else NativeMethods.b(ManagedInvoke.Data, data);
    }

    /// <summary>
    /// Does the proxy contain a valid reference.
    /// </summary>
    public bool IsNull { get => ptr == System.IntPtr.Zero; }

    /// <summary>
    /// Does the proxy contain MinusOne?
    /// </summary>
    public bool IsMinusOne { get => ptr == Utilities.MinusOnePtr; }

    /// <summary>
    /// Passes only the address value to Utilities.GetAddressString; no native export is called
    /// here.
    /// </summary>
    public string AddressString => Utilities.GetAddressString(ptr);

    /// <summary>
    /// Readonly access to the underlying managed handle.
    /// </summary>
    internal System.IntPtr P { get => ptr; }

    /// <summary>
    /// Equality comparison.
    /// </summary>
    public override bool Equals(object a) { return a is NIndirectObject && this == (NIndirectObject)a; }


    /// <summary>
    /// Hashcode.
    /// </summary>
    public override int GetHashCode() 
    { 
      // Hashes the address alone, matching operator ==: two proxies that are equal by address
      // always give the same hash. Proxies that NativeSame reports as the same object can still
      // hash differently, so a dictionary keyed on this struct tracks proxy addresses, not wrapped
      // objects.
      return ptr.GetHashCode(); 
    }


    /// <summary>
    /// Equality comparison.
    /// </summary>
    public static bool operator ==(NIndirectObject a, NIndirectObject b)
    {
      // Compares raw addresses only, with no native call, so two zero proxies are equal. Equals
      // goes through this operator after its type test, and that test makes it return false for
      // null or for any boxed value of another type.
      return a.ptr == b.ptr;
    }


    /// <summary>
    /// Compare native objects.
    /// </summary>
		public static bool NativeSame(NIndirectObject a, NIndirectObject b)
		{
      // Compares the wrapped objects rather than the handles. Trace: both null gives true; a null
      // with b non-null gives false via b.IsNull; a non-null with b null gives false through
      // !b.IsNull, which also stops UnwrappedObject being read on a zero handle; two non-null
      // proxies at different addresses with equal UnwrappedObject values give true, while == gives
      // false for them.
      return (a.IsNull == true) ? b.IsNull : (!b.IsNull && a.UnwrappedObject == b.UnwrappedObject); 
    }


    // Constructors -----------------------------------------------------
    /// <summary>
    /// New managed proxy created from a .Net string that is then interned by ABCpdf12.dll.
    /// </summary>
    /// <param name="v">String from which to construct the object.
    /// </param>
    public static NIndirectObject NewFromString(string v)
    {
      // The string is marshalled as a null-terminated UTF-16 pointer for the duration of the call
      // only. The returned address is wrapped with the AddRef constructor, so the result pairs
      // with a later Delete. A zero return yields a proxy whose IsNull is true.
      return new NIndirectObject(Product.Uses32Bit ? NativeMethods.a(ManagedInvoke.Data, v) : NativeMethods.b(ManagedInvoke.Data, v));
    }


    /// <summary>
    /// New managed proxy created from a type-code.
    /// </summary>
    /// <param name="v">Type of the newly created object..
    /// </param>
    public static NIndirectObject NewFromTypeCode(ObjectType v)
    {
      // The enum is cast to int before it crosses into native code, so ObjectType member values
      // must match the codes the export expects. The result is wrapped with AddRef, just like
      // NewFromString.
      return new NIndirectObject(Product.Uses32Bit ? NativeMethods.a(ManagedInvoke.Data, (int)v) : NativeMethods.b(ManagedInvoke.Data, (int)v));
    }


    /// <summary>
    /// Delete an ObjectData.
    /// </summary>
    public void Delete()
    {
      // The native delete runs first and ManagedInvoke.DecRef second, both on the same address.
      // The field is not cleared, so afterwards this proxy and any copies still hold the address
      // and IsNull stays false.
      if (Product.Uses32Bit) NativeMethods.a(ptr); else NativeMethods.b(ptr);
      ManagedInvoke.DecRef(ptr);

    }


    /// <summary>
    /// Compare objects for equality.
    /// </summary>
    /// <param name="r">Object to compare against.
    /// </param>
    public bool DataEquals(NIndirectObject r)
    {
      // The NThing_Compare export returns an int where zero means equal, so this is true only for
      // a zero result, and the third argument is always 0. Unlike ==, the comparison is made by
      // the native side, so two different addresses can compare equal.
      return (Product.Uses32Bit ? NativeMethods.a(ptr, r.ptr, 0) : NativeMethods.b(ptr, r.ptr, 0)) == 0;
    }


    /// <summary>
    /// Get the wrapped native object.
    /// </summary>
    public System.IntPtr UnwrappedObject
    {
      // Reads the address of the object this handle wraps. NativeSame relies on it to match two
      // proxies by their wrapped object instead of by their own address.
      get => Product.Uses32Bit ? NativeMethods.e(ptr) : NativeMethods.f(ptr);
    }


    /// <summary>
    /// Clone an ObjectData.
    /// </summary>
    public NIndirectObject Clone()
    {
      // The address returned by NThing_Clone is wrapped with the AddRef constructor, like the
      // factory results. It is therefore balanced by its own Delete call, separate from this
      // proxy's.
      return new NIndirectObject(Product.Uses32Bit ? NativeMethods.g(ptr) : NativeMethods.h(ptr));

    }


    /// <summary>
    /// Transcode an ObjectData.
    /// </summary>
    public NIndirectObject Transcode()
    {
      // Wrapped the same way as Clone, through NThing_Transcode. If the export hands back the same
      // address as ptr, the new proxy compares equal to this one under ==, and both would go
      // through Delete and DecRef.
      return new NIndirectObject(Product.Uses32Bit ? NativeMethods.i(ptr) : NativeMethods.j(ptr));

    }


    /// <summary>
    /// ID of the indirect object.
    /// </summary>
    public int ID
    {
      // Nothing is cached: each read of ID, Gen or Version crosses into native code and returns
      // whatever the object holds at that moment.
      get => Product.Uses32Bit ? NativeMethods.o(ptr) : NativeMethods.p(ptr);
    }


    /// <summary>
    /// Generation of the indirect object.
    /// </summary>
    public int Gen
    {
      // Read the same way as ID, through the q/r pair bound to NThing_get_Gen.
      get => Product.Uses32Bit ? NativeMethods.q(ptr) : NativeMethods.r(ptr);
    }


    /// <summary>
    /// Version of the indirect object.
    /// </summary>
    public int Version
    {
      // The getter reads through the s/t pair and the setter writes through the c/d pair.
      get => Product.Uses32Bit ? NativeMethods.s(ptr) : NativeMethods.t(ptr);

      set
      {
        // The call binds to NThing_set_Version only because it uses the name c or d with an
        // (IntPtr, int) list. The a/b pair with that same list is NThing_NewFromTypeCode, so
        // renaming this call would silently call another export.
        if (Product.Uses32Bit) NativeMethods.c(ptr, value); else NativeMethods.d(ptr, value);
      }
    }


    /// <summary>
    /// AcroForm extension keys.
    /// </summary>
    public bool get_AdbeExtLevel(ref int outLevel, ref int outRevision)
    {
      // Both values are passed by ref, so the caller's values go in and the native results come
      // back in the same variables. The bool comes from a 4-byte int because of the I4 return
      // marshalling, and any nonzero value reads as true.
      return Product.Uses32Bit ? NativeMethods.a(ptr, ref outLevel, ref outRevision) : NativeMethods.b(ptr, ref outLevel, ref outRevision);

    }

    /// <summary>
    /// Level and revision are written together in one call to NThing_set_AdbeExtLevel; there is no
    /// member that sets one of them alone.
    /// </summary>
    public void set_AdbeExtLevel(int inLevel, int inRevision)
    {
      if (Product.Uses32Bit) NativeMethods.a(ptr, inLevel, inRevision); else NativeMethods.b(ptr, inLevel, inRevision);

    }


    /// <summary>
    /// Is the indirect object alive?.
    /// </summary>
    public int Alive
    {
      // Kept as the export's raw int rather than mapped to bool, so callers see the value exactly
      // as returned.
      get => Product.Uses32Bit ? NativeMethods.u(ptr) : NativeMethods.v(ptr);
    }


    /// <summary>
    /// Type of the object.
    /// </summary>
    public ObjectType Type
    {
      // Casts the export's int straight to ObjectType with no range check, so a code with no
      // matching enum member still comes through as an unnamed ObjectType value.
      get => (ObjectType)(Product.Uses32Bit ? NativeMethods.w(ptr) : NativeMethods.x(ptr));
    }


    /// <summary>
    /// Hash of an ObjectData.
    /// </summary>
    public int Hash
    {
      // This is the native object's own hash from NThing_get_Hash. It is separate from
      // GetHashCode, which hashes only the proxy's address, so the two differ in general.
      get => Product.Uses32Bit ? NativeMethods.y(ptr) : NativeMethods.z(ptr);
    }


    /// <summary>
    /// Atom name of an ObjectData.
    /// </summary>
    public NAtom get_Atom()
    {
      // Wraps the returned address in a new NAtom. This method itself makes no ManagedInvoke call,
      // unlike the constructor used for NIndirectObject results.
      return new NAtom(Product.Uses32Bit ? NativeMethods.k(ptr) : NativeMethods.l(ptr));
    }

    public void set_Atom(NAtom i)
    {
      // The atom is passed by its P value. Among the imports that take two IntPtr arguments, c/d
      // bind to NThing_set_Atom, a/b to NThing_FreeData and e/f to NThing_CopyData, so the letter
      // alone decides which export runs.
      if (Product.Uses32Bit) NativeMethods.c(ptr, i.P); else NativeMethods.d(ptr, i.P);
    }


    /// <summary>
    /// Copy one ObjectData into another.
    /// </summary>
    /// <param name="r">ObjectData to copy from.
    /// </param>
    public bool CopyData(NIndirectObject r)
    {
      // ptr goes first and r.ptr second, matching r as the source, and a zero native result
      // becomes true. Any other code becomes false and is otherwise lost.
      return (Product.Uses32Bit ? NativeMethods.e(ptr, r.ptr) : NativeMethods.f(ptr, r.ptr)) == 0;
    }


    /// <summary>
    /// Get the info string associated with a Doc.
    /// </summary>
    /// <param name="key">Info key.
    /// </param>
    public string GetInfo(string key)
    {
      // The key goes out as a UTF-16 pointer and the reply comes back as a BSTR, which the
      // marshaller turns into a managed string and then frees.
      return Product.Uses32Bit ? NativeMethods.c(ptr, key) : NativeMethods.d(ptr, key);

    }


    /// <summary>
    /// Set an info string associated with a Doc.
    /// </summary>
    /// <param name="key">Info key.
    /// </param>
    /// <param name="val">Info value.
    /// </param>
    public void SetInfo(string key, string val)
    {
      // Key and value are both marshalled as UTF-16 pointers that stay valid only for the call.
      if (Product.Uses32Bit) NativeMethods.a(ptr, key, val); else NativeMethods.b(ptr, key, val);

    }


    /// <summary>
    /// Get the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    public int get_PropInt32(int sel, int pid)
    {
      // sel and pid are forwarded unchanged. get_PropBool and set_PropBool are built on this pair,
      // so a property read as a bool is stored natively as an int.
      return Product.Uses32Bit ? NativeMethods.c(ptr, sel, pid) : NativeMethods.d(ptr, sel, pid);
    }


    /// <summary>
    /// Set the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    /// <param name="v">New value.
    /// </param>
    public void set_PropInt32(int sel, int pid, int v)
    {
      if (Product.Uses32Bit) NativeMethods.a(ptr, sel, pid, v); else NativeMethods.b(ptr, sel, pid, v);
    }


    /// <summary>
    /// Get the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    public bool get_PropBool(int sel, int pid)
    {
      // Any nonzero int reads as true; for example, a stored 2 gives true, while set_PropBool only
      // ever writes 1 or 0. A bool written and then read round-trips, but an int written through
      // set_PropInt32 collapses to true or false here.
      return get_PropInt32(sel, pid) != 0;
    }


    /// <summary>
    /// Set the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    /// <param name="v">New value.
    /// </param>
    public void set_PropBool(int sel, int pid, bool v)
    {
      // Maps true to 1 and false to 0, then writes through set_PropInt32 with the same sel and
      // pid.
      set_PropInt32(sel, pid, v ? 1 : 0);
    }


    /// <summary>
    /// Get the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    public string get_PropString(int sel, int pid)
    {
      // wsProp 0, a null WriteStreamDelegate and a zero pointer are passed. No callback is
      // supplied, so the value is taken only from the BSTR return, which the marshaller converts
      // and frees. A null delegate reaches native code as a null function pointer.
      System.IntPtr wo = System.IntPtr.Zero;
      WriteStreamDelegate wf = null;
      int wsProp = 0;
      return Product.Uses32Bit ? NativeMethods.a(ptr, sel, pid, wsProp, wf, wo) : NativeMethods.b(ptr, sel, pid, wsProp, wf, wo);

    }

    /// <summary>
    /// Uses the same NThing_get_PropString export as get_PropString but supplies crw.Write as the
    /// WriteStreamDelegate, so data reaches the Writer through callbacks during the call and the
    /// BSTR return is ignored. bSwitch goes to the Writer's constructor and wsProp to the native
    /// call.
    /// </summary>
    public CompressibleString get_PropCompressibleString(int sel, int pid, int wsProp, int bSwitch)
    {
        // The using block disposes the Writer on every path out, including when the native call,
        // Flush or NewCompressibleString throws.
        using (var crw = new CompressibleString.Writer(bSwitch))
        {
          // A new delegate instance is made for each call. The marshaller keeps it reachable while
          // the call runs, because it is one of the call's own arguments.
          if (Product.Uses32Bit)
            NativeMethods.a(ptr, sel, pid, wsProp, new WriteStreamDelegate(crw.Write), System.IntPtr.Zero);
          else
            NativeMethods.b(ptr, sel, pid, wsProp, new WriteStreamDelegate(crw.Write), System.IntPtr.Zero);
          // Flush is called after the native call returns and before the result is built, all
          // inside the using block, so both steps come before the Writer is disposed.
          crw.Flush();
          return crw.NewCompressibleString();
        }
    }

    /// <summary>
    /// Set the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    /// <param name="v">New value.
    /// </param>
    public void set_PropString(int sel, int pid, string v)
    {
      // a(IntPtr, int, int, string) differs from InvokeMethod's a(IntPtr, int, int, int, string)
      // only by the extra int. Adding or dropping an argument here would bind the call to
      // NThing_InvokeMethod instead of NThing_set_PropString.
      if (Product.Uses32Bit) NativeMethods.a(ptr, sel, pid, v); else NativeMethods.b(ptr, sel, pid, v);
    }


    /// <summary>
    /// Get the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    /// <param name="outData">Raw data.
    /// </param>
    /// <param name="inSize">Size of raw data in bytes.
    /// </param>
    public void get_PropData(int sel, int pid, out System.IntPtr outData, out int inSize)
    {
      // nSwitch is always 0, so callers cannot choose a mode.
      int nSwitch = 0;
      // The export fills both outputs with an address and a size. This method neither copies nor
      // frees that block; FreeData is the static release export available here.
      if (Product.Uses32Bit) NativeMethods.a(ptr, sel, pid, nSwitch, out outData, out inSize); else NativeMethods.b(ptr, sel, pid, nSwitch, out outData, out inSize);

    }


    /// <summary>
    /// Set the value of an object property.
    /// </summary>
    /// <param name="sel">Object selector.
    /// </param>
    /// <param name="pid">Property identifier.
    /// </param>
    /// <param name="inData">Raw data.
    /// </param>
    /// <param name="inSize">Size of raw data in bytes.
    /// </param>
    public void set_PropData(int sel, int pid, byte[] inData, int inSize)
    {
      // The marshaller pins or copies the managed array only for the duration of the call. inSize
      // is passed separately and is not checked against inData.Length here.
      if (Product.Uses32Bit) NativeMethods.a(ptr, sel, pid, inData, inSize); else NativeMethods.b(ptr, sel, pid, inData, inSize);

    }

    /// <summary>
    /// This overload is for memory the caller already holds outside the managed heap.
    /// </summary>
    public void set_PropData(int sel, int pid, System.IntPtr inData, int inSize)
    {
      // Binds to the same export as the byte[] overload. Which overload the compiler picks depends
      // only on whether inData is declared as byte[] or IntPtr.
      if (Product.Uses32Bit) NativeMethods.a(ptr, sel, pid, inData, inSize); else NativeMethods.b(ptr, sel, pid, inData, inSize);

    }


    /// <summary>
    /// Invoke a method on an object.
    /// </summary>
    /// <param name="nMethod">Index of the method.
    /// </param>
    /// <param name="nSwitch">Modifier (context-dependent) for getting the property.
    /// </param>
    /// <param name="nContinuation">Continuation value (method-dependent).
    /// </param>
    /// <param name="pIn">String to pass into the method.
    /// </param>
    public string InvokeMethod(int nMethod, int nSwitch, int nContinuation, string pIn)
    {
      // The three ints pass through untouched and pIn goes out as UTF-16. The reply is a BSTR that
      // becomes a managed string, so a null reply arrives as null.
      return Product.Uses32Bit ? NativeMethods.a(ptr, nMethod, nSwitch, nContinuation, pIn) : NativeMethods.b(ptr, nMethod, nSwitch, nContinuation, pIn);
    }


    /// <summary>
    /// Enumerate the content in a page.
    /// </summary>
    public string EnumeratePageContent(IExporter iex, NRender rd, int pag)
    {
      // Passes the exporter object itself to native code under default interface marshalling,
      // together with the render proxy's P value and the page number pag. The string result is
      // returned unchanged.
      return Product.Uses32Bit ? NativeMethods.a(ptr, iex, rd.P, pag) : NativeMethods.b(ptr, iex, rd.P, pag);
    }


    /// <summary>
    /// Get the Raw stream data associated with the indirect object.
    /// </summary>
    /// <param name="data">Raw stream data.
    /// </param>
    /// <param name="size">Stream data size.
    /// </param>
    public bool GetStreamRawData(out System.IntPtr data, out uint size)
    {
      // The export reports an address and an unsigned length through the two outputs. Both refer
      // to native memory that this method neither copies nor frees, and the bool comes from a
      // 4-byte int.
      return Product.Uses32Bit ? NativeMethods.a(ptr, out data, out size) : NativeMethods.b(ptr, out data, out size);
    }

    public bool TestStreamRawData()
    {
      // Calls the same NThing_GetStreamRawData export through the overload that takes two IntPtr
      // values, passing zero for both output addresses so that only the bool result is used.
      return Product.Uses32Bit ? NativeMethods.a(ptr, System.IntPtr.Zero, System.IntPtr.Zero) : NativeMethods.b(ptr, System.IntPtr.Zero, System.IntPtr.Zero);
    }

    public void ClearStreamRawData()
    {
      // The c/d pair with a single IntPtr binds to NThing_ClearStreamRawData. The a/b pair with
      // the same list is NThing_Delete, so changing the letter here would delete the object
      // instead.
      if (Product.Uses32Bit) NativeMethods.c(ptr); else NativeMethods.d(ptr);

    }


    /// <summary>
    /// Get the CID annotation values associated with a font.
    /// </summary>
    /// <param name="dic">Font dictionary.
    /// </param>
    /// <param name="at">Atom for the font subtype.
    /// </param>
    /// <param name="cod">Text-showing operator code.
    /// </param>
    /// <param name="wid">Missing CID width.
    /// </param>
    /// <param name="dft">Default vertical adjustment.
    /// </param>
    /// <param name="vecs">CID width and vertical adjustments.
    /// </param>
    public void GetFontInfo(NIndirectObject dic, NAtom at, int cod, out int wid, out int dft, out string vecs)
    {

      // Sends this object, the font dictionary's address, the atom's P value and the operator
      // code. wid and dft come back as ints, and vecs comes back as a BSTR that the marshaller
      // converts to a managed string.
      if (Product.Uses32Bit) NativeMethods.a(ptr, dic.ptr, at.P, cod, out wid, out dft, out vecs); else NativeMethods.b(ptr, dic.ptr, at.P, cod, out wid, out dft, out vecs);

    }


    /// <summary>
    /// Get the MediaBox for a page item.
    /// </summary>
    public bool get_MediaBox(NRect outRct)
    {
      // Each box getter follows the same pattern. The NRect's P value is handed to the export, and
      // the only thing returned is a bool read from a 4-byte int, so the box itself arrives
      // through the rectangle that outRct addresses.
      return Product.Uses32Bit ? NativeMethods.g(ptr, outRct.P) : NativeMethods.h(ptr, outRct.P);
    }


    /// <summary>
    /// Get the CropBox for a page item.
    /// </summary>
    public bool get_CropBox(NRect outRct)
    {
      // Same pattern as get_MediaBox, through the i/j pair bound to NThing_get_CropBox.
      return Product.Uses32Bit ? NativeMethods.i(ptr, outRct.P) : NativeMethods.j(ptr, outRct.P);
    }


    /// <summary>
    /// Get the TrimBox for a page item.
    /// </summary>
    public bool get_TrimBox(NRect outRct)
    {
      // Same pattern, through the k/l pair bound to NThing_get_TrimBox.
      return Product.Uses32Bit ? NativeMethods.k(ptr, outRct.P) : NativeMethods.l(ptr, outRct.P);
    }


    /// <summary>
    /// Get the ArtBox for a page item.
    /// </summary>
    public bool get_ArtBox(NRect outRct)
    {
      // Same pattern, through the m/n pair bound to NThing_get_ArtBox.
      return Product.Uses32Bit ? NativeMethods.m(ptr, outRct.P) : NativeMethods.n(ptr, outRct.P);
    }


    /// <summary>
    /// Get the BleedBox for a page item.
    /// </summary>
    public bool get_BleedBox(NRect outRct)
    {
      // Same pattern, through the o/p pair bound to NThing_get_BleedBox.
      return Product.Uses32Bit ? NativeMethods.o(ptr, outRct.P) : NativeMethods.p(ptr, outRct.P);
    }


    /// <summary>
    /// Get the UserUnit for a page item.
    /// </summary>
    public double UserUnit
    {
      // Returns the export's double unchanged. A and B are the only imports here with a double
      // return, which is why they have letters of their own.
      get => Product.Uses32Bit ? NativeMethods.A(ptr) : NativeMethods.B(ptr);
    }


    /// <summary>
    /// Create a new rendering proxy.
    /// </summary>
    public NRenderOpts RenderInit()
    {
      // Wraps the returned address in a new NRenderOpts. RenderSave, RenderData,
      // GetRenderBitmapInfo and RenderBitmap then take it back as their render argument through
      // its P value.
      return new NRenderOpts(Product.Uses32Bit ? NativeMethods.m(ptr) : NativeMethods.n(ptr));

    }


    /// <summary>
    /// Save the rendered document.
    /// </summary>
    /// <param name="fileName">File name for saving the document.
    /// </param>
    /// <param name="render">Rendering flags.
    /// </param>
    public string RenderSave(string fileName, NRenderOpts render)
    {
      // fileName goes out as UTF-16, the options are passed only by address, and the string result
      // is the converted BSTR reply.
      return Product.Uses32Bit ? NativeMethods.a(ptr, fileName, render.P) : NativeMethods.b(ptr, fileName, render.P);

    }


    /// <summary>
    /// Start rendering the document to a data stream.
    /// </summary>
    /// <param name="mimeKey">Image type to create.
    /// </param>
    /// <param name="render">Rendering flags.
    /// </param>
    public string RenderData(string mimeKey, NRenderOpts render, out int size, out System.IntPtr data, out NRenderRef rr)
    {
      // disposer starts at zero so it has a defined value before the call. The export's out values
      // then replace it, along with size and data.
      System.IntPtr disposer = System.IntPtr.Zero;
      string s = Product.Uses32Bit ? NativeMethods.a(ptr, mimeKey, render.P, out size, out data, out disposer) : NativeMethods.b(ptr, mimeKey, render.P, out size, out data, out disposer);
      // Only the disposer output is wrapped, in an NRenderRef for the caller. data and size are
      // handed back raw, so the caller needs the NRenderRef to deal with that buffer.
      rr = new NRenderRef(disposer);
      return s;

    }


    /// <summary>
    /// Get information about the rendered bitmap.
    /// </summary>
    /// <param name="render">Rendering flags.
    /// </param>
    /// <param name="width">Bitmap width.
    /// </param>
    /// <param name="height">Bitmap height.
    /// </param>
    public string GetRenderBitmapInfo(NRenderOpts render, out int width, out int height, out int bpp)
    {
      // The export fills width, height and bpp through out parameters, and its string reply is
      // returned as is.
      return Product.Uses32Bit ? NativeMethods.a(ptr, render.P, out width, out height, out bpp) : NativeMethods.b(ptr, render.P, out width, out height, out bpp);

    }


    /// <summary>
    /// Render into a specified bitmap.
    /// </summary>
    public string RenderBitmap(string clid, NRenderOpts render, int cols, int rows, int bpp, int stride, IntPtr pixels)
    {
      // clid is marshalled as UTF-16, and pixels is a caller-supplied buffer. cols, rows, bpp and
      // stride describe that buffer and pass to native code unchecked, so they must match the
      // memory that pixels addresses.
      return Product.Uses32Bit ? NativeMethods.a(ptr, clid, render.P, cols, rows, bpp, stride, pixels) : NativeMethods.b(ptr, clid, render.P, cols, rows, bpp, stride, pixels);

    }


    /// <summary>
    /// Is the page from a vertical document?
    /// </summary>
    public bool Vertical
    {
      // The export returns a 4-byte int, which is read as bool, so any nonzero value means true.
      get => Product.Uses32Bit ? NativeMethods.E(ptr) : NativeMethods.F(ptr);
    }


    /// <summary>
    /// Delegate whose parameters match CallExporter's. The U1 return attribute marshals its bool as
    /// a single byte when native code calls it, unlike the 4-byte I4 bool returns declared on the
    /// imports.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool CallExporterDelegate(WebAlvetor.ABCpdf12.Exporters.IExporter p0, int p1, System.IntPtr p2, int p3);

    /// <summary>
    /// A method to provide to <c>_ABCpdf12.SaveW</c>.
    /// </summary>
    /// <param name="p">Stream being compressed
    /// </param>
    /// <param name="offset">Byte offset into stream being compressed.
    /// </param>
    /// <param name="size">Size of buffer being used to pass data, in bytes.
    /// </param>
    /// <param name="buffID">The unmanaged address of a buffer owned by ABCpdf12.
    /// </param>
    public delegate int WriteStreamDelegate(
        System.IntPtr p,
        long offset,
        int size,
        System.IntPtr buffID);
    /// <summary>
    /// Handles one numbered message. The bytes at pMessage are wrapped in a Message, and the type
    /// code picks the matching Message method to call with the exporter. Every code from -1 to 14
    /// has a case; any other value, such as 15, falls out of the switch and returns false.
    /// </summary>
    public static bool CallExporter(
        WebAlvetor.ABCpdf12.Exporters.IExporter exporter,
        int type,
        System.IntPtr pMessage,
        int bytes)
    {
      var msg = new Message(pMessage, bytes);
      try
      {
        // Each handler's own bool is returned directly, so the caller receives exactly what the
        // Message method reported.
        switch (type)
        {
          case -1: return msg.Initialize(exporter);
          case 0: return msg.StartPage(exporter);
          case 1: return msg.EndPage(exporter);
          case 2: return msg.AddText(exporter);
          case 3: return msg.AddPath(exporter);
          case 4: return msg.AddBitmap(exporter);
          // Code 5 is acknowledged with true, and no handler runs.
          case 5: return true;
          case 6: return msg.AddClip(exporter);
          case 7: return msg.SaveGraphicsState(exporter);
          case 8: return msg.RestoreGraphicsState(exporter);
          case 9: return msg.SetCurrentFont(exporter);
          case 10: return msg.PaintShade(exporter);
          case 11: return msg.SetCurrentColor(exporter);
          case 12: return msg.PushTransparencyGroup(exporter);
          case 13: return msg.PopTransparencyGroup(exporter);
          // Code 14, like code 5, returns true without reading the message.
          case 14: return true;
        }
      }
      catch
      {
      }
      // Reached for unknown codes, and after any exception from a handler, which the empty catch
      // swallows. Either way the caller gets false and no exception from a handler propagates out
      // of this method.
      return false;
    }


    /// <summary>
    /// Unmanaged methods from the native ABCpdf12 libraries.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    static class NativeMethods
    {
      /// <summary>
      /// Every import below comes as a pair with the same entry point in ABCpdf12-32.dll and
      /// ABCpdf12-64.dll, all declared Cdecl with Unicode strings and SetLastError. Overloads that
      /// share a letter are told apart by their parameter lists alone, and entries with identical
      /// lists get different letters, so changing a wrapper's argument types can silently rebind it
      /// to another export.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_FreeData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_FreeData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_NewFromString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr a(System.IntPtr p1, [MarshalAs(UnmanagedType.LPWStr)] string p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_NewFromString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr b(System.IntPtr p1, [MarshalAs(UnmanagedType.LPWStr)] string p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_NewFromTypeCode",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr a(System.IntPtr p1, int p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_NewFromTypeCode",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr b(System.IntPtr p1, int p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_Delete",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_Delete",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p);

      /// <summary>
      /// The int third argument is what separates this a/b pair from the (IntPtr, IntPtr) pair
      /// bound to NThing_FreeData.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_Compare",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int a(System.IntPtr p, System.IntPtr p1, int p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_Compare",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int b(System.IntPtr p, System.IntPtr p1, int p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_UnwrappedObject",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr e(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_UnwrappedObject",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr f(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_Clone",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr g(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_Clone",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr h(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_Transcode",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr i(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_Transcode",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr j(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_ID",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int o(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_ID",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int p(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Gen",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int q(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Gen",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int r(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Version",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int s(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Version",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int t(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_Version",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void c(System.IntPtr p, int i);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_Version",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void d(System.IntPtr p, int i);

      /// <summary>
      /// The I4 return attribute reads the native result as a 4-byte int, with nonzero meaning
      /// true; the other bool-returning imports use the same rule.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_AdbeExtLevel",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool a(System.IntPtr p, ref int i1, ref int i2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_AdbeExtLevel",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool b(System.IntPtr p, ref int i1, ref int i2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_AdbeExtLevel",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_AdbeExtLevel",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Alive",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int u(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Alive",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int v(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int w(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int x(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Hash",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int y(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Hash",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int z(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_Atom",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr k(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Atom",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr l(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_Atom",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void c(System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_Atom",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void d(System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_CopyData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int e(System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_CopyData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int f(System.IntPtr p1, System.IntPtr p2);

      /// <summary>
      /// The BStr return attribute makes the marshaller copy the reply into a managed string and
      /// then free the native BSTR; every string-returning import here uses it.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string c(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] String s);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string d(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] String s);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_SetInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, [MarshalAs(UnmanagedType.LPWStr)] string s2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_SetInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, [MarshalAs(UnmanagedType.LPWStr)] string s2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_PropInt32",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int c(System.IntPtr p, int i1, int i2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_PropInt32",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static int d(System.IntPtr p, int i1, int i2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_PropInt32",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2, int i3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_PropInt32",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2, int i3);

      /// <summary>
      /// The delegate parameter is marshalled as a native function pointer, and p1 is passed
      /// alongside it; both wrappers in the struct pass zero for p1.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_PropString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, int i1, int i2, int i3, WriteStreamDelegate wfa, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_PropString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, int i1, int i2, int i3, WriteStreamDelegate wfa, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_PropString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2, [MarshalAs(UnmanagedType.LPWStr)] string s);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_PropString",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2, [MarshalAs(UnmanagedType.LPWStr)] string s);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2, int i3, out System.IntPtr p1, out int i4);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2, int i3, out System.IntPtr p1, out int i4);

      /// <summary>
      /// There are two set_PropData imports with the same entry point: this one marshals a managed
      /// byte array, and the one below passes a raw address.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2, byte[] ba, int i3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2, byte[] ba, int i3);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_set_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, int i1, int i2, System.IntPtr p1, int i3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_set_PropData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, int i1, int i2, System.IntPtr p1, int i3);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_InvokeMethod",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, int i1, int i2, int i3, [MarshalAs(UnmanagedType.LPWStr)] string s);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_InvokeMethod",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, int i1, int i2, int i3, [MarshalAs(UnmanagedType.LPWStr)] string s);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_EnumeratePageContent",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, WebAlvetor.ABCpdf12.Exporters.IExporter ex, System.IntPtr p1, int i);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_EnumeratePageContent",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, WebAlvetor.ABCpdf12.Exporters.IExporter ex, System.IntPtr p1, int i);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool a(System.IntPtr p, out System.IntPtr p1, out uint i);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool b(System.IntPtr p, out System.IntPtr p1, out uint i);

      /// <summary>
      /// This second binding of NThing_GetStreamRawData takes plain IntPtr values instead of out
      /// parameters, so TestStreamRawData can pass zero for both.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool a(System.IntPtr p, System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool b(System.IntPtr p, System.IntPtr p1, System.IntPtr p2);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_ClearStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void c(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_ClearStreamRawData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void d(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetFontInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void a(System.IntPtr p, System.IntPtr p1, System.IntPtr p2, int i1, out int i2, out int i3, [MarshalAs(UnmanagedType.BStr)] out string s);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetFontInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static void b(System.IntPtr p, System.IntPtr p1, System.IntPtr p2, int i1, out int i2, out int i3, [MarshalAs(UnmanagedType.BStr)] out string s);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_MediaBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool g(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_MediaBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool h(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_CropBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool i(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_CropBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool j(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_TrimBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool k(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_TrimBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool l(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_ArtBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool m(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_ArtBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool n(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_BleedBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool o(System.IntPtr p, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_BleedBox",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool p(System.IntPtr p, System.IntPtr p1);

      /// <summary>
      /// A and B are uppercase because they need a name of their own for the double-returning
      /// NThing_get_UserUnit export.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_get_UserUnit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static double A(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_UserUnit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static double B(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderInit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr m(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderInit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      internal extern static System.IntPtr n(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderSave",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s, System.IntPtr p1);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderSave",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s, System.IntPtr p1);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, System.IntPtr p1, out int i, out System.IntPtr p2, out System.IntPtr p3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderData",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, System.IntPtr p1, out int i, out System.IntPtr p2, out System.IntPtr p3);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetRenderBitmapInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, System.IntPtr p1, out int i1, out int i2, out int i3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetRenderBitmapInfo",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, System.IntPtr p1, out int i1, out int i2, out int i3);

      [DllImport("ABCpdf12-32.dll", EntryPoint="NThing_RenderBitmap", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string clid, System.IntPtr ptr, int cols, int rows, int bpp, int stride, System.IntPtr pixels);

      [DllImport("ABCpdf12-64.dll", EntryPoint="NThing_RenderBitmap", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string clid, System.IntPtr ptr, int cols, int rows, int bpp, int stride, System.IntPtr pixels);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_GetRenderBitmapInfoDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, System.IntPtr p1, System.IntPtr p2, out int i1, out int i2, out int i3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_GetRenderBitmapInfoDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, System.IntPtr p1, System.IntPtr p2, out int i1, out int i2, out int i3);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderCaptureDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, System.IntPtr p1, out System.IntPtr p2);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderCaptureDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, System.IntPtr p1, out System.IntPtr p2);

      /// <summary>
      /// C and D are separate names because a and b with a single IntPtr are already NThing_Delete.
      /// A different return type alone cannot tell overloads apart in C#.
      /// </summary>
      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderDisposeDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string C(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderDisposeDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string D(System.IntPtr p);

      [DllImport("ABCpdf12-32.dll",EntryPoint="NThing_RenderBitmapFromDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string a(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, System.IntPtr p1, System.IntPtr p2, int i1, int i2, int i3, int i4, System.IntPtr p3);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_RenderBitmapFromDL",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.BStr)]
      internal extern static string b(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string s1, System.IntPtr p1, System.IntPtr p2, int i1, int i2, int i3, int i4, System.IntPtr p3);

      /// <summary>
      /// E and F return a bool read from a 4-byte int and bind to NThing_get_Vertical, which the
      /// Vertical property calls.
      /// </summary>
      [DllImport("ABCpdf12-32.dll", EntryPoint="NThing_get_Vertical", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool E(System.IntPtr p);

      [DllImport("ABCpdf12-64.dll",EntryPoint="NThing_get_Vertical",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode,ExactSpelling=true,SetLastError=true)]
      [return: MarshalAs(UnmanagedType.I4)]
      internal extern static bool F(System.IntPtr p);
    }
  
  }
}
